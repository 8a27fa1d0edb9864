/*
 * Shows a role in three embedded tabs (its properties, its member persons and its rights) and
 * writes membership changes back as relation edits. Loading builds the tab control and embeds a
 * property form, a member form filled with persons outside and inside the role, and a rights form,
 * each as a borderless child form. When the member form adds or removes persons, a graph rooted at
 * the role is sent in one batch call. After that, and after a property edit, EventUIUpdate is
 * raised with the tree node given at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;
using Infragistics.Win.UltraWinTabControl;
using Briteza.Pdm.CommonUI;
using Briteza.Pdm.FormsEx;
using Briteza.Base.Object;

namespace Briteza.Pdm.BusinessModule
{
    public partial class FormRole : BritezaFormInUltralTab, IRoleUser
    {
        private UltraTabControl m_tabControl = null;
        private BritezaGraphNode m_jnodeRole = null;
        private UltraTreeNode m_curTreeNode = null;
        private FormRoleRightMgr m_formRightMgr = null;

        /// <summary>
        /// Raised with m_curTreeNode after membership is saved or properties change; with no
        /// subscriber, nothing happens.
        /// </summary>
        public event DelegateUIUpdate EventUIUpdate;
        public delegate void DelegateUIUpdate(UltraTreeNode _treeNode);

        public FormRole(BritezaGraphNode _jnodeRole, UltraTreeNode _treeNode)
        {
            InitializeComponent();
            m_jnodeRole = _jnodeRole;
            m_curTreeNode = _treeNode;
            this.BackColor = base.BackColor;
        }

        private void FormRoleMgr_Load(object sender, EventArgs e)
        {
            try
            {
                // Errors while building the tabs are shown, and the form stays open with whatever
                // tabs were added before the failure.
                _InitControl("PDM_角色属性配置.xml");
            }
            catch (ITMException eItm)
            {
                BritezaFormMessage.Show(this, eItm);
                return;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                return;
            }
        }

        private void _InitControl(string _strXmlCfg)
        {
            m_tabControl = new UltraTabControl{Dock = DockStyle.Fill, Visible = true};
            m_tabControl.TabHeaderAreaAppearance.BackColor = this.BackColor;
            this.panelRoleCommon.Controls.Add(m_tabControl);

            FormProperty _formProperty = new FormProperty(m_jnodeRole, _strXmlCfg);
            _formProperty.Visible = true;
            _formProperty.Dock = DockStyle.Fill;
            // TopLevel must be false before a Form can be placed in another control's Controls
            // collection, since WinForms rejects a top-level form there.
            _formProperty.TopLevel = false;
            _formProperty.FormBorderStyle = FormBorderStyle.None;
            _formProperty.EventUpdateJnode += new FormProperty.delegateUpdateJnode(formProp_EventUpdateJnode);
            m_tabControl.Tabs.Add("tabProp", "属性").TabPage.Controls.Add(_formProperty);

            FormMemberMgr _formMem = new FormMemberMgr(m_jnodeRole, "PDM_人员列表.xml", "PDM_人员列表.layout");
            _formMem.Visible = true;
            _formMem.Dock = DockStyle.Fill;
            _formMem.TopLevel = false;
            _formMem.FormBorderStyle = FormBorderStyle.None;
            m_tabControl.Tabs.Add("tabMember", "成员").TabPage.Controls.Add(_formMem);
            // Add and remove actions in the member form come back through
            // formMember_EventUpdateRelation, which persists them.
            _formMem.EventUpdateRelation += new FormMemberMgr.DelegateUpdateRelation(formMember_EventUpdateRelation);
            _FillDataMember(ref _formMem, m_jnodeRole);

            m_formRightMgr = new FormRoleRightMgr(m_jnodeRole, "PDM_角色权限管理.xml", "PDM_角色权限管理.layout");
            m_formRightMgr.Visible = true;
            m_formRightMgr.Dock = DockStyle.Fill;
            m_formRightMgr.TopLevel = false;
            m_formRightMgr.FormBorderStyle = FormBorderStyle.None;
            m_tabControl.Tabs.Add("tabRoleRight", "权限").TabPage.Controls.Add(m_formRightMgr);
        }

        private void formRoleRight_EventUpdateDate(BritezaGraphNode _jnode, IList<BritezaObject> _lstJobj)
        {
        }

        private void _FillDateRight(ref FormRoleRightMgr _form, BritezaGraphNode _jnode)
        {
        }

        private void _FillDataMember(ref FormMemberMgr _form, BritezaGraphNode _jnode)
        { 
             // A null form or node leaves both grids unfilled, without a message.
             if (_form == null || _jnode == null)
             { 
                 return; 
             } 
             try 
             { 
                 WebQueryMgr _webQueryMgr = new WebQueryMgr(null);

                 // These are the persons linked to the role; their entities are extracted so the
                 // full person list can be split into members and non-members.
                 IList<BritezaGraphNode> lstPerInRole = _webQueryMgr.QueryRelatedGraphNode(null, _jnode.entity, "SysRoleOfPerson", null, null, false);
                 IList<BritezaObject> lstUserInRole = lstPerInRole.Select(o =>
                     {
                         return o.entity;
                     }).ToList(); 
 
                 // Every SysPerson object not among the members is wrapped in a fresh graph node
                 // carrying only the entity, with no relation set. For example, 10 persons of whom
                 // 3 are members give 7 new nodes for the left grid, while the 3 related nodes go
                 // to the right.
                 IList<BritezaGraphNode> lstPerNotInRole = _webQueryMgr.QueryObject<BritezaObject>("SysPerson", null, null).Where(o =>
                     {
                         // Membership is decided by List.Contains, that is, by
                         // BritezaObject.Equals. The cost is linear per person, so n persons
                         // against m members take n*m checks.
                         return !lstUserInRole.Contains(o);
                     }).Select(o =>
                     {
                         return o;
                     }).ToList().Select(o =>
                     {
                         return new BritezaGraphNode { entity = o };
                     }).ToList();
 
                 // Non-members go to the left grid and members to the right.
                 _form.FillDataLeftGrid(lstPerNotInRole); 
                 _form.FillDataRightGrid(lstPerInRole); 
             } 
             catch (ITMException eItm) 
             { 
                 BritezaFormMessage.Show(this, eItm); 
                 return; 
             } 
             catch (Exception ex) 
             { 
                 BritezaFormMessage.Show(this, ex); 
                 return; 
             } 
         }

        private IList<BritezaGraphNode> formMember_EventUpdateRelation(IList<BritezaGraphNode> _lstJnodeUserChanged, BritezaGraphNode _jnodeRole, bool _isAdd)
        {
            // Returns null without saving for an empty or null change list, a null role or any
            // failure; otherwise it returns the list of nodes that were sent.
            if (_lstJnodeUserChanged == null || _lstJnodeUserChanged.Count == 0)
            {
                return null;
            }

            if (_jnodeRole == null)
            {
                return null;
            }

            IList<BritezaGraphNode> lstJnodeRole = new List<BritezaGraphNode>();
            emGRAPHNODE_OPERATION_STRATEGY _operType = _isAdd ? emGRAPHNODE_OPERATION_STRATEGY.GRAPHNODE_OPERATION_RELATION_CREATE : emGRAPHNODE_OPERATION_STRATEGY.GRAPHNODE_OPERATION_RELATION_REMOVE;
            
            try
            {
                BritezaGraph _graph = new BritezaGraph();
                BritezaGraphNode _rootJnode = new BritezaGraphNode(_jnodeRole);
                // The root is a copy of the role node flagged with only the entity-ignore and
                // attribute-ignore strategies; only its children carry a relation operation.
                _rootJnode.strategy = (int)(emGRAPHNODE_OPERATION_STRATEGY.GRAPHNODE_OPERATION_ENTITY_IGNORE
                    | emGRAPHNODE_OPERATION_STRATEGY.GRAPHNODE_OPERATION_ATTR_IGNORE);
                _graph.roots.Add(_rootJnode);

                foreach (var jNode in _lstJnodeUserChanged)
                {
                    BritezaGraphNode _jNode = new BritezaGraphNode(jNode);
                    if (_isAdd)
                    {
                        // An added person gets a new link of type SysRolePerson, while a removed
                        // person reuses the relation held by the incoming node.
                        _jNode.relation = new BritezaLink();
                        _jNode.relation.lType = "SysRolePerson";
                    }
                    else
                    {
                        _jNode.relation = jNode.relation;
                    }
                    // Each child combines entity-ignore with either relation-create or
                    // relation-remove. Adding two persons yields two children under the root, each
                    // flagged entity-ignore plus relation-create.
                    _jNode.strategy = (int)(emGRAPHNODE_OPERATION_STRATEGY.GRAPHNODE_OPERATION_ENTITY_IGNORE | _operType);
                    _rootJnode.AddChildNode(_jNode);

                    lstJnodeRole.Add(_jNode);
                }

                WebPersistenceMgr _webPerMgr = new WebPersistenceMgr(null);
                // All changes go to the server in one BatchDo call on the graph.
                _webPerMgr.BatchDo(null, _graph, true);

                if (EventUIUpdate != null)
                { 
                    // The UI update fires only after BatchDo returns; if BatchDo throws, the catch
                    // below shows the error and no update is raised.
                    EventUIUpdate(m_curTreeNode); 
                }

                return lstJnodeRole;
            }
            catch (ITMException eItm)
            {
                BritezaFormMessage.Show(this, eItm);
                return null;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                return null;
            }
        }

        private void formProp_EventUpdateJnode(BritezaGraphNode _jnode)
        {
            // The edited node is not passed on; subscribers get the tree node stored at
            // construction.
            if (EventUIUpdate != null)
            {
                EventUIUpdate(m_curTreeNode);
            }
        }

        #region IRoleUser接口的实现
        void IRoleUser.ShowDetail()
        {
            // Turns this form into a borderless, filling child so a host can embed it in its own
            // container.
            Dock = DockStyle.Fill;
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Visible = true;
        }

        UltraTreeNode IRoleUser.GeTreeNode()
        {
            // Returns the tree node given to the constructor.
            return m_curTreeNode;
        }
        #endregion
    }
}
