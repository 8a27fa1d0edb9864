/*
 * Edits who may act on one object node: participant roles or role persons with optional validity
 * dates, and per-function rights for non-participants. Load fills a role→person tree from all
 * roles, persons and role-person links, lists the node's existing participant records, and adds
 * one checkbox row per matching PDM right function, each tagged with a SysNonObjMgr link node.
 * Tree selections become unsaved SysObjMgr entries in the list. Saving persists the links and
 * refreshes participants, or in template mode only gathers them for GetLstObjMgr. Closing compares
 * the checked rows with a snapshot to decide whether to offer saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Briteza.Base.Global;
using Briteza.Base.ObjectRef;
using Briteza.Base.Object;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.FormsEx;
using Briteza.Base.CommonUI;
using Briteza.Base.WebServiceMgr;
using System.Data;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinListView;

namespace Briteza.Pdm.BusinessModule
{
    public partial class FormRightManagement : BritezaForm
    {
        /// <summary>
        /// Node whose rights are edited. Its entity id and type fill MgrOBJID and MgrOBJCLASSTYPE
        /// in every query filter and every new SysObjMgr or SysNonObjMgr object, and in template
        /// mode its children supply the existing participants and links.
        /// </summary>
        private BritezaGraphNode m_nodeCurData = null;
        /// <summary>
        /// Dataset and table behind ultraTreeAllRoleUser. _InitDataTable creates both during Load,
        /// before LoadAllRoleUser adds role and person rows.
        /// </summary>
        private DataSet m_dataSetAllRoleUser;
        private DataTable m_dataTableAllRoleUser;
        /// <summary>
        /// True selects the template paths: participants and checked links come from the node's
        /// children, and _Save builds results in memory instead of persisting them.
        /// </summary>
        private bool m_isTemplate;
        public int m_nKey = 0;//定位使用
        /// <summary>
        /// Set by the add and remove buttons and cleared after an OK save. Together with the
        /// checkbox comparison it decides whether closing asks to save.
        /// </summary>
        private bool m_bIsChanged = false;

        /// <summary>
        /// Receives list entries that already had an id (saved records) when the user removes them
        /// from the participant list.
        /// </summary>
        IList<BritezaObject> m_lstDelObjMgr = new List<BritezaObject>();

        /// <summary>
        /// Set only after the tree, the participant list and the rights grid have all loaded
        /// without a false return.
        /// </summary>
        private bool m_bFillFinished = false;

        /// <summary>
        /// Link nodes of the checked grid rows, taken after Load and after each OK save. FormClosed
        /// compares the current checked rows against this snapshot.
        /// </summary>
        private IList<BritezaGraphNode> m_lstFirstSelect = null;

        /// <summary>
        /// Rights of a parent model. When non-empty, the tree keeps only roles whose id appears as
        /// a ROLEID here, and persons are filtered by PERSONID in LoadAPerson.
        /// </summary>
        private IList<BritezaObject> m_lstParentRights;

        /// <summary>
        /// SysNonObjMgr records stored on the server for this object; CurFunInNoObjMgr matches each
        /// grid row against them.
        /// </summary>
        IList<BritezaObjectRef> m_lstNonObjMgr = new List<BritezaObjectRef>();

        /// <summary>
        /// Result handed out by GetLstObjMgr and SaveAndGetRight. It is assigned by the template
        /// path of _Save and by declining to save when the form closes.
        /// </summary>
        IList<BritezaObject> m_lstObjMgr = new List<BritezaObject>();

        /// <summary>
        /// In template mode, the node's SysNonObjMgr children; grid rows whose function and class
        /// names match one of them start checked.
        /// </summary>
        IList<BritezaGraphNode> m_lstSelNonMgr = new List<BritezaGraphNode>();
       
        /// <summary>
        /// 参与人员编辑器构造方法
        /// </summary>
        /// <param name="_jnode">
        /// 作用对象
        /// </param>
        public FormRightManagement(BritezaGraphNode _jnode)
        {
            // Stored before InitializeComponent; Load reads it later. This constructor leaves
            // template mode off and no parent rights, so Load queries the server for participants.
            m_nodeCurData = _jnode;

            InitializeComponent();
        }

        /// <summary>
        /// 参与人员编辑器构造方法
        /// </summary>
        /// <param name="_jnode">
        /// 作用对象
        /// </param>
        /// <param name="_isTemplate">
        /// 是否是模板库中的业务对象作用
        /// </param>
        public FormRightManagement(BritezaGraphNode _jnode, bool _isTemplate,IList<BritezaObject> _lstParentRights = null)
        {
            // A null or empty _lstParentRights means the role tree is not filtered.
            m_isTemplate = _isTemplate;
            m_nodeCurData = _jnode;
            m_lstParentRights = _lstParentRights;
            InitializeComponent();
        }

        /// <summary>
        /// The server links must be loaded first because every row built in
        /// NoObjMgrLoadFuncSecurity is matched against m_lstNonObjMgr. Returns false only if the
        /// filter cannot be built.
        /// </summary>
        private bool LoadNoObjMgrFuncSecurity()
        {
            if (!LoadAllNoObjMgr())  //查询出所有非参与者
            {
                return false;
            }

            NoObjMgrLoadFuncSecurity();
            
            return true;
        }

        private bool LoadAllNoObjMgr()
        { 
            IList<BritezaFilterItem> lstFilter = new List<BritezaFilterItem>();
            if (!CreateNoObjMgrFilter(ref lstFilter))
            { 
                return false;
            }
            // Runs in template mode too, so saved server links for the node are matched before
            // template children override the checkboxes.
            m_lstNonObjMgr = BritezaObjectRef.QueryObjectRef("SysNonObjMgr", lstFilter);
            return true;
        }

        private bool CreateNoObjMgrFilter(ref IList<BritezaFilterItem> _lstFilter)
        {
            // Two Equal conditions joined with AND select records whose MgrOBJID is the node's id
            // as text and whose MgrOBJCLASSTYPE is the node's type. Returns true on every path.
            BritezaFilterItem itemMgrObjId = new BritezaFilterItem();
            itemMgrObjId.classFlag = 1;
            itemMgrObjId.propName = "MgrOBJID";
            itemMgrObjId.op = emCONDITIONOP.Equal;
            itemMgrObjId.propValue = m_nodeCurData.entity.id.ToString();
            itemMgrObjId.logic = emCONDITIONLOGIC.AND;
            _lstFilter.Add(itemMgrObjId);

            BritezaFilterItem itemMgrObjType = new BritezaFilterItem();
            itemMgrObjType.classFlag = 1;
            itemMgrObjType.propName = "MgrOBJCLASSTYPE";
            itemMgrObjType.op = emCONDITIONOP.Equal;
            itemMgrObjType.propValue = m_nodeCurData.entity.type;
            itemMgrObjType.logic = emCONDITIONLOGIC.AND;
            _lstFilter.Add(itemMgrObjType);
            
            return true;
        }

        private void NoObjMgrLoadFuncSecurity()
        {
            //已有中间关系的
            if (m_isTemplate)
            {
                // The children collection is cast to IList of graph nodes and filtered by entity
                // type, ignoring case.
                m_lstSelNonMgr = ((IList<BritezaGraphNode>)m_nodeCurData.children).Where(o => o.entity.type.Equals("SysNonObjMgr", StringComparison.CurrentCultureIgnoreCase)).ToList();
            }

            //某类下的权限
            IList<BritezaObject> lstObjSelNonMgr = _GetNoMgrRightClass();

            // One attempt per right class object; _InsertRowBySysRightClass silently skips objects
            // whose class, function set or function cannot be resolved.
            foreach (BritezaObject sysRightClassObj in lstObjSelNonMgr)
            {//插入行
                _InsertRowBySysRightClass(sysRightClassObj);
            }
        }

        /// <summary>
        /// Gets every right class from the service and keeps those whose app is PDM and whose class
        /// appears in a map chosen by the node's type; each kept object gets its display name
        /// attached.
        /// </summary>
        private IList<BritezaObject> _GetNoMgrRightClass() 
        {
            //权限类
            IList<BritezaObject> lstRightClassObj = new WebRightsFunctionMgr(null).GetRightsClassList(null);

            // Keys are lowercase class names so they can be compared with the lowered "class"
            // value; values are the display names shown in the object type column.
            Dictionary<string, string> dicmetaClassName_DisplayName = new Dictionary<string, string>();

            // A PlmProductClassification node maps to eight classes, a PlmPart node to five (the
            // part plus four document kinds), a single document type maps only to itself, and any
            // type not listed leaves the map empty so no rows appear.
            if (m_nodeCurData.entity.type.Equals("PlmProductClassification", StringComparison.CurrentCultureIgnoreCase))
            {
                dicmetaClassName_DisplayName.Add("PlmProductClassification".ToLower(), "产品大类");
                dicmetaClassName_DisplayName.Add("PlmProduct".ToLower(), "产品");
                dicmetaClassName_DisplayName.Add("PlmPart".ToLower(), "零件");
                dicmetaClassName_DisplayName.Add("PdmFolder".ToLower(), "文件夹");
                dicmetaClassName_DisplayName.Add("PdmDocumentRev".ToLower(), "文档");
                dicmetaClassName_DisplayName.Add("PdmDrawingRev".ToLower(), "图纸");
                dicmetaClassName_DisplayName.Add("PdmCappDocumentRev".ToLower(), "工艺");
                dicmetaClassName_DisplayName.Add("Pdm3DDocumentRev".ToLower(), "3D文档");
            }
            else if (m_nodeCurData.entity.type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase)) 
            {
                dicmetaClassName_DisplayName.Add("PlmProduct".ToLower(), "产品");
                dicmetaClassName_DisplayName.Add("PlmPart".ToLower(), "零件");
                dicmetaClassName_DisplayName.Add("PdmFolder".ToLower(), "文件夹");
                dicmetaClassName_DisplayName.Add("PdmDocumentRev".ToLower(), "文档");
                dicmetaClassName_DisplayName.Add("PdmDrawingRev".ToLower(), "图纸");
                dicmetaClassName_DisplayName.Add("PdmCappDocumentRev".ToLower(), "工艺");
                dicmetaClassName_DisplayName.Add("Pdm3DDocumentRev".ToLower(), "3D文档");
            }
            else if (m_nodeCurData.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                dicmetaClassName_DisplayName.Add("PlmPart".ToLower(), "零件");
                dicmetaClassName_DisplayName.Add("PdmDocumentRev".ToLower(), "文档");
                dicmetaClassName_DisplayName.Add("PdmDrawingRev".ToLower(), "图纸");
                dicmetaClassName_DisplayName.Add("PdmCappDocumentRev".ToLower(), "工艺");
                dicmetaClassName_DisplayName.Add("Pdm3DDocumentRev".ToLower(), "3D文档");
            }
            else if (m_nodeCurData.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
            {
                dicmetaClassName_DisplayName.Add("PdmFolder".ToLower(), "文件夹");
                dicmetaClassName_DisplayName.Add("PdmDocumentRev".ToLower(), "文档");
                dicmetaClassName_DisplayName.Add("PdmDrawingRev".ToLower(), "图纸");
                dicmetaClassName_DisplayName.Add("PdmCappDocumentRev".ToLower(), "工艺");
                dicmetaClassName_DisplayName.Add("Pdm3DDocumentRev".ToLower(), "3D文档");
            }
            else if (m_nodeCurData.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                dicmetaClassName_DisplayName.Add("PdmDocumentRev".ToLower(), "文档");
            }
            else if (m_nodeCurData.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
            {
                dicmetaClassName_DisplayName.Add("PdmDrawingRev".ToLower(), "图纸");
            }
            else if (m_nodeCurData.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                dicmetaClassName_DisplayName.Add("PdmCappDocumentRev".ToLower(), "工艺");
            }
            else if (m_nodeCurData.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                dicmetaClassName_DisplayName.Add("Pdm3DDocumentRev".ToLower(), "3D文档");
            }

            IList<BritezaObject> lstNoMgrRightClass = new List<BritezaObject>();
            // The outer loop runs over the map, so the rows come out grouped by class; within one
            // class they follow the order returned by GetRightsClassList.
            foreach (KeyValuePair<string, string> kv in dicmetaClassName_DisplayName)
            {
                foreach(BritezaObject rightObj in lstRightClassObj)
                {
                    // The app check ignores case, while the class check lowers the property value
                    // and compares it exactly with the lowercase key.
                    if (rightObj.GetPropVal("app").Equals("PDM", StringComparison.CurrentCultureIgnoreCase)
                        && kv.Key.Equals(rightObj.GetPropVal("class").ToLower()))
                    {
                        // Written onto the object from the service list; _InsertRowBySysRightClass
                        // reads it back for the object type cell.
                        rightObj.SetPropVal("*ClassDisplayName", kv.Value);
                        lstNoMgrRightClass.Add(rightObj);
                    }
                }
            }
            
            return lstNoMgrRightClass;
        }


        private void _InsertRowBySysRightClass(BritezaObject _obj)
        {
            // Rows are added only for objects of the application named by
            // BritezaBaseAppInfo.m_strAppInnerName, compared without regard to case.
            if (!_obj.GetPropVal("app").Equals(BritezaBaseAppInfo.m_strAppInnerName, StringComparison.CurrentCultureIgnoreCase))
            {//不是PDM模型类
                return;
            }

            string strClass = _obj.GetPropVal("Class");
            string strFuncSet = _obj.GetPropVal("FuncSet");
            string strFunc = _obj.GetPropVal("Func");
            string strDomain = _obj.GetPropVal("domain");
            // Class, FuncSet and Func must all be non-empty; domain may be empty and is passed on
            // as the module name.
            if (strClass.Length <= 0 ||
                strFuncSet.Length <= 0 ||
                strFunc.Length <= 0)
            {
                return;
            }

            string strFuncShowName = "";//权限功能显示名称
            MetaClass mClass = null;
            // The metadata class supplies the function sets searched below and the internal class
            // name used for link matching.
            MetaDictionary.GetInstance().GetMetaClass(strClass, out mClass);
            bool isFind = false;
            // Only the first function set whose internal name matches is searched; the outer break
            // ends the loop there, so if the function is not in that set isFind stays false and no
            // row is added.
            foreach (MetaFunctionSet mFuncSet in mClass.functionSets)
            {
                if (!mFuncSet.internalName.Equals(strFuncSet, StringComparison.CurrentCultureIgnoreCase))
                {
                    continue;
                }
                foreach (MetaFunction mFunc in mFuncSet.functionSet)
                {
                    if (!mFunc.internalName.Equals(strFunc, StringComparison.CurrentCultureIgnoreCase))
                    {
                        continue;
                    }
                    // The shown name joins the class display name and the function display name
                    // with no separator.
                    strFuncShowName = mClass.displayName + mFunc.displayName;
                    isFind = true;
                    break;
                }

                break;
            }
            if (!isFind)
            {//没找到类对应的方法集
                return;
            }

            // Rows.Add() with no arguments appends an empty row and returns its index, which is
            // then used to fill the cells.
            int nRow = dataGridViewNonObjMgrFunction.Rows.Add();
            DataGridViewRow row = dataGridViewNonObjMgrFunction.Rows[nRow];

            row.Cells["ColumnFunctionName"].Value = strFuncShowName;
            row.Cells["ColumnClassType"].Value = _obj.GetPropVal("*ClassDisplayName");
            BritezaGraphNode nonObjMgrlink = null;

            // The checkbox starts from the EnableFlag of a matching server link, or false for a
            // newly built link. Either way the link node goes into row.Tag, which saving, the
            // snapshot and SelectNonObjMgr all read.
            row.Cells["ColumnSelectSecurity"].Value = CurFunInNoObjMgr(mClass.internalName, strFuncSet, strFunc, strDomain, out nonObjMgrlink);
            row.Tag = nonObjMgrlink;

            // Template children can only switch a row on, never off. Matching here uses function
            // name and class name only, not function set or module.
            foreach (BritezaGraphNode link in m_lstSelNonMgr) 
            {
                if(link.entity.GetPropVal("functionname").Equals(nonObjMgrlink.entity.GetPropVal("functionname"),StringComparison.CurrentCultureIgnoreCase) &&
                    link.entity.GetPropVal("classname").Equals(nonObjMgrlink.entity.GetPropVal("classname"),StringComparison.CurrentCultureIgnoreCase))
                {
                    row.Cells["ColumnSelectSecurity"].Value = true;
                }
            }
        }

        /// <summary>
        /// The first server record whose function set, function, class and module names all match,
        /// ignoring case, wins; its state is true only when EnableFlag is "Yes" or "1". Without a
        /// match a fresh SysNonObjMgr entity is built for the node and false is returned.
        /// </summary>
        private bool CurFunInNoObjMgr(string _strClassName, string _strFuncSet, string _strFunc, string _strDomain,out BritezaGraphNode _nonObjMgrlink)
        {
            foreach (BritezaObjectRef objNonMgr in m_lstNonObjMgr)
            {
                if (string.Equals(objNonMgr.GetPropVal("FunctionSetName"), _strFuncSet, StringComparison.CurrentCultureIgnoreCase)
                    && string.Equals(objNonMgr.GetPropVal("FunctionName"), _strFunc, StringComparison.CurrentCultureIgnoreCase)
                    && string.Equals(objNonMgr.GetPropVal("ClassName"), _strClassName, StringComparison.CurrentCultureIgnoreCase)
                    && string.Equals(objNonMgr.GetPropVal("ModuleName"), _strDomain, StringComparison.CurrentCultureIgnoreCase))
                {
                    // The node wraps the record's rawObject, so the name, EnableFlag and strategy
                    // set at save time apply to that record.
                    _nonObjMgrlink = new BritezaGraphNode();
                    _nonObjMgrlink.entity = objNonMgr.rawObject;

                    if (string.Equals(objNonMgr.GetPropVal("EnableFlag"), "Yes", StringComparison.CurrentCultureIgnoreCase)
                        || string.Equals(objNonMgr.GetPropVal("EnableFlag"), "1", StringComparison.CurrentCultureIgnoreCase))
                    {
                        return true;
                    }
                    return false;
                }
            }

            // No id is set on this new entity; CreateNonObjMgrGraph uses the entity id to choose
            // between update, insert and clear.
            _nonObjMgrlink = new BritezaGraphNode();
            _nonObjMgrlink.entity = new BritezaObject();
            _nonObjMgrlink.entity.type = "SysNonObjMgr";
            _nonObjMgrlink.entity.SetPropVal("MgrOBJID", m_nodeCurData.entity.id.ToString());
            _nonObjMgrlink.entity.SetPropVal("MgrOBJCLASSTYPE", m_nodeCurData.entity.type);
            _nonObjMgrlink.entity.SetPropVal("ClassName", _strClassName);
            _nonObjMgrlink.entity.SetPropVal("FunctionSetName", _strFuncSet);
            _nonObjMgrlink.entity.SetPropVal("FunctionName", _strFunc);
            // EnableFlag "1" is written even though the method returns false; at save
            // CreateNonObjMgrGraph overwrites it from the row's checkbox.
            _nonObjMgrlink.entity.SetPropVal("EnableFlag", "1");
            _nonObjMgrlink.entity.SetPropVal("ModuleName", _strDomain);
            _nonObjMgrlink.entity.SetPropVal("AppDomain", "Pdm");
            

            return false;
        }

        /// <summary>
        /// Steps run in a fixed order: the tree table must exist before LoadAllRoleUser adds rows,
        /// and the grid is built last. A false return from any step skips the rest, so
        /// m_bFillFinished stays false and no snapshot is taken.
        /// </summary>
        private void FormRightManagement_Load(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                _InitDataTable(ref m_dataSetAllRoleUser, ref m_dataTableAllRoleUser, ref ultraTreeAllRoleUser);
            

                // These widths replace the designer widths: role 80, person 80, validity 160.
                ultraListViewRoleInObjMgr.MainColumn.Width = 80;
                ultraListViewRoleInObjMgr.SubItemColumns[0].Width = 80;
                ultraListViewRoleInObjMgr.SubItemColumns[1].Width = 160;

                if (!LoadAllRoleUser())
                {
                    return;
                }

                if (!LoadObjMgrRolePerson())
                {
                    return;
                }

                if (!LoadNoObjMgrFuncSecurity())
                {
                    return;
                }
                m_bFillFinished = true;

                // Default cell colours are read from each root node's first cell; the last root
                // visited wins. The search handler restores unmatched cells to these colours.
                foreach (UltraTreeNode node in ultraTreeAllRoleUser.Nodes)
                { 
                    m_crDefaultBK = node.Cells[0].Appearance.BackColor;
                    m_crDefaultFont = node.Cells[0].Appearance.ForeColor;
                    node.ExpandAll();
                }

                // Snapshot of the checked rows as loaded, including template overrides, for the
                // comparison in FormClosed.
                m_lstFirstSelect = _GetSelectRow();
            }
            catch (ITMException ex)
            {
                // Both handlers show the error in a message box; the cursor is restored in finally
                // whatever happens.
                BritezaFormMessage.Show(this, ex);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }


        /// <summary>
        /// 初始化角色人员树的数据表
        /// </summary>
        /// <param name="_ds"></param>
        /// <param name="_dt"></param>
        /// <param name="_ultraTree"></param>
        private void _InitDataTable(ref DataSet _ds, ref DataTable _dt, ref UltraTree _ultraTree)
        {
            ////创建数据集
            _ds = new DataSet();
            // The table is added to the dataset before the relation is created, since a
            // DataRelation needs its columns to belong to the same dataset.
            _dt = new DataTable();
            _ds.Tables.Add(_dt);

            #region 角色表columns

            _dt.Columns.Add(new DataColumn("keyid", typeof(string)) { AllowDBNull = true });
            _dt.Columns.Add(new DataColumn("parentid", typeof(string)) { AllowDBNull = true });
            _dt.Columns.Add(new DataColumn("bindobj", typeof(object)) { AllowDBNull = true });//包含角色也包含人员SysRolePersonLink
            
            // Self-relation with keyid as parent and parentid as child and no constraints: a
            // person row whose parentid equals a role row's keyid appears under that role in the
            // bound tree.
            DataRelation relation =
                    new DataRelation("PartPartLink", _dt.Columns["keyid"],
                    _dt.Columns["parentid"], false);

            if (!_ds.Relations.Contains(relation.RelationName))
            {
                _ds.Relations.Add(relation);
            }

            // One string column per key, "角色" and "人员"; LoadAllRoleUser, LoadAPerson and the
            // search handler address cells by these names. The values are not read here.
            foreach (KeyValuePair<string, string> kv in m_dictMapRoleDisplayInnerName)
            {
                _dt.Columns.Add(new DataColumn(kv.Key, typeof(string)) { AllowDBNull = true });
            }
            #endregion

            // Binding the table creates ColumnSets[0], whose three technical columns are then
            // hidden so only role and person names show.
            _ultraTree.DataSource = _dt;

            _ultraTree.ColumnSettings.ColumnSets[0].Columns["keyid"].Visible = false;
            _ultraTree.ColumnSettings.ColumnSets[0].Columns["parentid"].Visible = false;
            _ultraTree.ColumnSettings.ColumnSets[0].Columns["bindobj"].Visible = false;

            // Single selection means the add button acts on at most one tree node.
            _ultraTree.Override.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
            _ultraTree.SelectionBehavior = Infragistics.Win.UltraWinTree.SelectionBehavior.OwnerDraw;
        }

        /// <summary>
        /// 查询出所有角色人员，并添加至角色人员列表中
        /// </summary>
        /// <returns></returns>
        private bool LoadAllRoleUser()
        {
            // All roles, all persons and all role-person links are fetched in full; with no roles
            // at all the method returns false and Load stops.
            IList<BritezaObjectRef> lstRole = BritezaObjectRef.QueryAllObjectRef("SysRole");
            IList<BritezaObjectRef> lstPerson = BritezaObjectRef.QueryAllObjectRef("SysPerson");

            var lstLink = new WebQueryMgr(null).QueryRelation<BritezaLink>(
                "SysRolePerson", null, null);

            if (lstRole.Count == 0) 
            {return false;}
            // Clearing first keeps a repeated call from duplicating rows.
            m_dataTableAllRoleUser.Rows.Clear();
            foreach (BritezaObjectRef role in lstRole)
            {
                //当前的角色不属于父模型
                if (m_lstParentRights != null && m_lstParentRights.Count > 0)
                {
                    // The parent ROLEID list is rebuilt for every role. A role is kept only when
                    // its id is in that list; for example with parent rights on roles 3 and 7,
                    // role 5 is skipped.
                    IList<long> parentRoleIDs = 
                        m_lstParentRights.Select(o => { return o.GetLongPropVal("ROLEID"); }).ToList();

                    if (!parentRoleIDs.Contains(role.rawObject.id))
                    {
                        continue;
                    }
                }


                // Role rows leave parentid null. Persons come from links whose objIdA is the role
                // id, taking objIdB as person id; a person linked to two roles gets one row under
                // each role, both with the same keyid.
                DataRow roleRow = m_dataTableAllRoleUser.NewRow();
                roleRow["keyid"] = role.GetKeyString();
                roleRow["bindobj"] = role.rawObject;
                roleRow["角色"] = role.GetLabel();
                m_dataTableAllRoleUser.Rows.Add(roleRow);

                //添加此角色所包含的人员
                IList<long> lstPersonId = (from o in lstLink where o.objIdA == role.rawObject.id select o.objIdB).ToList();

                (from oo in lstPerson where lstPersonId.Contains(oo.rawObject.id) select oo).ToList()
                                .ForEach(o => LoadAPerson(o.rawObject, role.rawObject, ref m_dataTableAllRoleUser));
            }

            // Everything is collapsed here; Load later expands each root node once loading has
            // finished.
            ultraTreeAllRoleUser.CollapseAll();
            return true;
        }

        /// <summary>
        /// 添加当前模型中已有的角色人员
        /// </summary>
        /// <returns></returns>
        private bool LoadObjMgrRolePerson()
        {
            // In template mode the node's SysRole and SysPerson children are converted into new
            // SysObjMgr objects without ids and listed; no server query is made.
            if (m_isTemplate)
            {
                foreach (BritezaObject lstObjMgr in (from o in m_nodeCurData.children where o.entity.type.Equals("SysRole", StringComparison.CurrentCultureIgnoreCase) || o.entity.type.Equals("SysPerson", StringComparison.CurrentCultureIgnoreCase) select o.entity).ToList().Select(o => { return _ConvertObj2ObjMgr(o); }).ToList())
                { 
                    if(!AddObjMgrTreeListByObjMgr(lstObjMgr))
                        return false;
                }
                return true;
            }

            // Outside template mode the node's SysObjMgr records are fetched with the same two
            // conditions as the link query; a null result stops Load.
            List<BritezaFilterItem> lstFilter = new List<BritezaFilterItem>();
            if (!CreateObjMgrFilter(ref lstFilter))
            { 
                return false;
            }

            IList<BritezaObjectRef> lstObjMgr1 = BritezaObjectRef.QueryObjectRef("SysObjMgr", lstFilter);
            if (lstObjMgr1 == null)
            {
                return false;
            }

            foreach (BritezaObjectRef lstObj in lstObjMgr1)
            {
                if(!AddObjMgrTreeListByObjMgr(lstObj.rawObject))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The list item shows the role label, the person label (empty for a role-only entry) and
        /// the raw ValidEndDate text. Tag holds the SysObjMgr object that duplicate checks, saving
        /// and removal read. GetPersonNameByObjMgr returns true on every path, so this returns true
        /// unless a call throws.
        /// </summary>
        private bool AddObjMgrTreeListByObjMgr(BritezaObject _objMgr)
        {
            string strPersonInfo = "";
            if (!GetPersonNameByObjMgr(_objMgr, out strPersonInfo))
            {
                return false;
            }
            UltraListViewItem lvItem = new UltraListViewItem(
                GetRoleNameByObjMgr(_objMgr), new object[] { strPersonInfo, _objMgr.GetPropVal("ValidEndDate") });
            lvItem.Tag = _objMgr;
            lvItem.Appearance.Image = null;
            ultraListViewRoleInObjMgr.Items.Add(lvItem);

            return true;
        }

        /// <summary>
        /// Returns an empty name when RoleID is empty, "0" or not an int, or when RoleCLASSTYPE is
        /// empty. Otherwise it restores the role object and uses its label, for example RoleID "12"
        /// with class "SysRole".
        /// </summary>
        private string GetRoleNameByObjMgr(BritezaObject _objMgr)
        {
            string strName = "";

            string strRoleID = _objMgr.GetPropVal("RoleID");
            {
                if (strRoleID.Length <= 0 || string.Equals(strRoleID, "0", StringComparison.CurrentCultureIgnoreCase))
                {
                    return strName;
                }
                int nRoleID = 0;
                if (!int.TryParse(strRoleID, out nRoleID))
                {//角色ID不为数字
                    return strName;
                }

                string strRoleClass = _objMgr.GetPropVal("RoleCLASSTYPE");//角色类型
                if (strRoleClass.Length <= 0)
                {
                    return strName;
                }

            // Restore runs once for every listed entry during Load and after each add.
            BritezaObjectRef roleRef = new BritezaObjectRef(BritezaObjectRef.GetObjByIDClass(nRoleID, strRoleClass));
            roleRef.Restore();
            strName = roleRef.GetLabel();
            }

            return strName;
        }


        /// <summary>
        /// 获取人员对应的对象管理器
        /// </summary>
        /// <param name="_objMgr"></param>
        /// <param name="_strPersonInfo"></param>
        /// <returns></returns>
        private bool GetPersonNameByObjMgr(BritezaObject _objMgr, out string _strPersonInfo)
        {
            #region 
            // Role-only entries (PersonID empty or "0"), non-numeric ids, a missing class and
            // departed persons all leave the person text empty and still return true, so loading
            // carries on with the later entries.
            _strPersonInfo = "";

            string strPersonID = _objMgr.GetPropVal("PersonID");
            if (strPersonID.Length <= 0 || string.Equals(strPersonID, "0", StringComparison.CurrentCultureIgnoreCase))
            {

                return true;
            }
            int nPersonID = 0;
            if (!int.TryParse(strPersonID, out nPersonID))
            {//ID不为数字
                return true;
            }

            string strPersonClass = _objMgr.GetPropVal("PersonCLASSTYPE");//人员类型
            if (strPersonClass.Length <= 0)
            {
                return true;
            }

           

            BritezaObjectRef personRef = new BritezaObjectRef(BritezaObjectRef.GetObjByIDClass(nPersonID, strPersonClass));
            personRef.Restore();
            // A departed person is not shown. The person text stays empty and loading goes on
            // with the later participants.
            if (personRef.GetPropVal("State").Equals("5") || personRef.GetPropVal("State").Equals("离职"))//离职人员不显示
            {
                return true;
            }
            _strPersonInfo = personRef.GetLabel();
            #endregion

            return true;
        }

        /// <summary>
        /// Same two conditions as CreateNoObjMgrFilter, built on a List for the SysObjMgr query.
        /// Returns true on every path.
        /// </summary>
        private bool CreateObjMgrFilter(ref List<BritezaFilterItem> _lstFilter)
        {
            BritezaFilterItem itemMgrObjId = new BritezaFilterItem();
            itemMgrObjId.classFlag = 1;
            itemMgrObjId.propName = "MgrOBJID";
            itemMgrObjId.propValue = m_nodeCurData.entity.id.ToString();//对象管理器中的ID
            itemMgrObjId.op = emCONDITIONOP.Equal;
            itemMgrObjId.logic = emCONDITIONLOGIC.AND;
            _lstFilter.Add(itemMgrObjId);

            BritezaFilterItem itemMgrObjType = new BritezaFilterItem();
            itemMgrObjType.classFlag = 1;
            itemMgrObjType.propName = "MgrOBJCLASSTYPE";//对象管理器中的对象类型
            itemMgrObjType.propValue = m_nodeCurData.entity.type;
            itemMgrObjType.op = emCONDITIONOP.Equal;
            itemMgrObjType.logic = emCONDITIONLOGIC.AND;
            _lstFilter.Add(itemMgrObjType);

            return true;
        }

        /// <summary>
        /// 添加一个人员
        /// </summary>
        /// <param name="_person">人员对象</param>
        /// <param name="_role">角色对像</param>
        /// <param name="_dataTable">数据集</param>
        private void LoadAPerson(BritezaObject _person, BritezaObject _role, ref DataTable _dataTable)
        {
            // A person whose State is "5" or "离职" gets no tree row, so they cannot be picked as a
            // new participant.
            if (_person.GetPropVal("State").Equals("5") || _person.GetPropVal("State").Equals("离职"))//离职人员不显示
            {
                return;
            }

            //属于父模型的优先级是：角色->角色人员
            if (m_lstParentRights != null && m_lstParentRights.Count > 0)
            {
                // Only parent entries for this role count. An entry with PERSONID 0 (the whole
                // role) or with this person's id admits the person and ends the scan; an entry for
                // another person marks exclusion, which a later entry can undo. Example: entries
                // (role 7, person 3) then (role 7, person 0) admit person 5.
                bool bPersonExcluded = false;
                foreach (BritezaObject parentRightObj in m_lstParentRights) 
                {
                    if (parentRightObj.GetLongPropVal("ROLEID") != _role.id)
                    {
                        continue;
                    }
                    if (parentRightObj.GetLongPropVal("PERSONID") == 0 ||
                        parentRightObj.GetLongPropVal("PERSONID") == _person.id)
                    {
                        bPersonExcluded = false;
                        break;
                    }
                    bPersonExcluded = true;
                }
                if (bPersonExcluded)
                {
                    return;
                }
              
            }

            // keyid is the person's key and parentid the role's key, so the relation places this
            // row under its role.
            DataRow row = _dataTable.NewRow();
            row["keyid"] = _person.GetKeyString();
            row["parentid"] = _role.GetKeyString();
            row["bindobj"] = _person;
            row["人员"] = new BritezaObjectRef(_person).GetLabel();
            _dataTable.Rows.Add(row);
        }

        /// <summary>
        /// Inverts every checkbox. Each row's value is set to a bool when the row is created, which
        /// the cast relies on.
        /// </summary>
        private void buttonAntiSelect_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridViewNonObjMgrFunction.Rows)
            {
                bool bConnect = (bool)row.Cells["ColumnSelectSecurity"].Value;
                row.Cells["ColumnSelectSecurity"].Value = !bConnect;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Close raises FormClosed, which may still ask whether to save.
            this.Close();
        }

        /// <summary>
        /// After saving, the change flag is cleared and the snapshot retaken so the close that
        /// follows does not prompt again. Setting DialogResult on a modal form closes it.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                _Save();

                m_bIsChanged = false;

                m_lstFirstSelect = _GetSelectRow();
                this.DialogResult = DialogResult.OK;
            }
            catch (ITMException ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                // _Save sets the wait cursor on its non-template path, so it is reset here even
                // when saving throws.
                this.Cursor = Cursors.Default;
            }
        }

        private void _Save()
        {
            // Template mode persists nothing. Enabled link entities are joined with the listed
            // SysObjMgr objects, each stamped with its displayed role name, and stored in
            // m_lstObjMgr for the caller.
            if (m_isTemplate)
            {
                BritezaGraph grap = new BritezaGraph();
                if (!CreateNonObjMgrGraph(ref grap))
                {
                    return;
                }

                // Unchecked links without an id are left out of the graph, and unchecked saved
                // links carry EnableFlag "0", so only links whose enableflag reads true remain.
                IList<BritezaObject> addedObj = grap.GetAllNodes().Where(o => o.entity.GetBoolPropVal("enableflag")).Select(o => o.entity).ToList();

                IList<BritezaObject> changedObj = new List<BritezaObject>();
                foreach (UltraListViewItem item in ultraListViewRoleInObjMgr.Items) 
                {
                    var nodeMgr = item.Tag as BritezaObject;
                    nodeMgr.SetPropVal("rolename", item.Text);
                    changedObj.Add(nodeMgr);
                }

                m_lstObjMgr = addedObj.Union(changedObj).ToList();
                
                BritezaFormMessage.Show(this, "保存成功!", emMessageType.Information);
                return;
            }

            // Links are saved before participants are refreshed; a false return from either step
            // skips the success message.
            this.Cursor = Cursors.WaitCursor;

            if (!_SetNotObjMgr())
            {
                return;
            }

            if (!RefreshObjMgr())
            {
                return;
            }

            BritezaFormMessage.Show(this, "保存成功!", emMessageType.Information);
        }

        /// <summary>
        /// BatchDo is called only when the graph has at least one root, for example when every
        /// unchecked row is new and nothing needs storing. Returns true otherwise.
        /// </summary>
        private bool _SetNotObjMgr()
        {
            BritezaGraph grap = new BritezaGraph();
            if (!CreateNonObjMgrGraph(ref grap))
            {
                return false;
            }

            if (grap != null && grap.roots.Count != 0)
            {
                WebPersistenceMgr objMgr = new WebPersistenceMgr(null);
                objMgr.BatchDo(null, grap, true);
            }

            return true;
        }

        /// <summary>
        /// For every row the link's name and EnableFlag are set from the row. Links with an id are
        /// saved as entities with relations ignored, checked or not; new checked links are inserted
        /// if not present; new unchecked links get PS_CLEAR and are not added to the graph. Returns
        /// true on every path.
        /// </summary>
        private bool CreateNonObjMgrGraph(ref BritezaGraph _graph)
        {
            foreach (DataGridViewRow row in dataGridViewNonObjMgrFunction.Rows)
            {
                bool bSelSecurity = (bool)row.Cells["ColumnSelectSecurity"].Value;
                BritezaGraphNode link =
                    row.Tag as BritezaGraphNode;
                // The last cell is the object type column, given the designer's column order:
                // checkbox, function name, object type.
                link.entity.SetPropVal("name", Convert.ToString(row.Cells[row.Cells.Count - 1].FormattedValue));//属性改名为name

                if (bSelSecurity)
                {
                    link.entity.SetPropVal("EnableFlag", "1");
                }
                else 
                {
                    link.entity.SetPropVal("EnableFlag", "0");
                }
                
                //已保存的行按勾选更新 EnableFlag
                if (link.entity.id != 0)
                {
                    link.strategy = BritezaStrategyCodes.EntitySave | BritezaStrategyCodes.RelationIgnore;
                }
                else if (bSelSecurity)
                {
                    link.strategy = emSTRATEGY.PS_INSERT_IF_NOT_EXISTENT;
                }
                else
                { 
                    link.strategy = emSTRATEGY.PS_CLEAR;
                    link = null;
                }

                if (link != null)
                {
                    _graph.roots.Add(link);
                }
            }



            return true;
        }

        /// <summary>
        /// Every list item whose Tag is a BritezaObject is passed with the node entity to
        /// RefreshObjMgr; removed items are simply absent from that list. Returns true on every
        /// path.
        /// </summary>
        private bool RefreshObjMgr()
        {
            WebRightsFunctionMgr objFuncMgr = new WebRightsFunctionMgr(null);
            IList<BritezaObject> lstRightMgr = ultraListViewRoleInObjMgr.Items.Cast<UltraListViewItem>().Where(o => o.Tag is BritezaObject).Select(o => o.Tag as BritezaObject).ToList();
            objFuncMgr.RefreshObjMgr(m_nodeCurData.entity, lstRightMgr);
            return true;
        }

        /// <summary>
        /// The change flag is set before the checks, so even a cancelled add makes closing ask
        /// about saving.
        /// </summary>
        private void buttonAddRoleOrPerson_Click(object sender, EventArgs e)
        {
            m_bIsChanged = true;
            if (ultraTreeAllRoleUser.SelectedNodes.Count <= 0)
            {
                MessageBox.Show("请在列表上至少选择一条记录！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }


            // The validity dates are used only when the forever box is unchecked; otherwise no
            // start or end date is stored.
            FormRightValidateDate frm = new FormRightValidateDate();
            if (frm.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            try
            {
                // A role node adds a role-only entry; a person node adds an entry for that person
                // under the role of its parent node.
                foreach (UltraTreeNode node in ultraTreeAllRoleUser.SelectedNodes)
                {
                    BritezaObject nodeObj = node.Cells["bindobj"].Value as BritezaObject;


                    if (string.Equals(nodeObj.type, "SysRole", StringComparison.CurrentCultureIgnoreCase))
                    {
                        AddRoleToObjMgr(nodeObj, !frm.checkBoxForever.Checked, frm.dateTimePickerStartDate.Value, frm.dateTimePickerEnd.Value);
                    }
                    else if (string.Equals(nodeObj.type, "SysPerson", StringComparison.CurrentCultureIgnoreCase))
                    {
                        BritezaObject nodeParent = node.Parent.Cells["bindobj"].Value as BritezaObject;//取父角色
                        AddPersonToObjMgr(nodeParent, nodeObj, !frm.checkBoxForever.Checked, frm.dateTimePickerStartDate.Value, frm.dateTimePickerEnd.Value);
                    }
                }
            }
            catch (ITMException ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }


        /// <summary>
        /// The duplicate check looks only at role-only entries, so a role already present through a
        /// person entry can still be added as a whole.
        /// </summary>
        private bool AddRoleToObjMgr(BritezaObject _role, bool _bValidateDate, DateTime _dtStart, DateTime _dtEnd)
        {
            if (IsRoleInObjMgr(_role))
            {
                MessageBox.Show(String.Format("角色:{0}已经是当前参与者了，不能再添加!", new BritezaObjectRef(_role).GetLabel()), "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            BritezaObject newObjMgr = null;
            if (!CreateNewObjMgr(_role, null, _bValidateDate, _dtStart, _dtEnd, out newObjMgr))
            {
                return false;
            }

            // The return value is ignored here because AddObjMgrTreeListByObjMgr returns true
            // unless it throws.
            AddObjMgrTreeListByObjMgr(newObjMgr);

            return true;
        }

        /// <summary>
        /// Duplicates are found by person id and class regardless of role, so the same person is
        /// refused under a second role.
        /// </summary>
        private bool AddPersonToObjMgr(BritezaObject _role, BritezaObject _person, bool _bValidateDate, DateTime _dtStart, DateTime _dtEnd)
        {
            if (IsPersonInObjMgr(_person))
            {
                MessageBox.Show(String.Format("人员:{0}已经是当前参与者了，不能再添加!", new BritezaObjectRef(_person).GetLabel()), "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }


            BritezaObject newObjMgr = null;
            if (!CreateNewObjMgr(_role, _person, _bValidateDate, _dtStart, _dtEnd, out newObjMgr))
            {
                return false;
            }

            return AddObjMgrTreeListByObjMgr(newObjMgr);
        }

        /// <summary>
        /// Builds a SysObjMgr for the node with no id, so it counts as unsaved. Dates are stored
        /// with DateTime.ToString in the current culture, and person fields only when a person is
        /// given. Returns true on every path.
        /// </summary>
        private bool CreateNewObjMgr(BritezaObject _role, BritezaObject _person, bool _bValidateDate, DateTime _dtStart, DateTime _dtEnd, out BritezaObject _newObjMgr)
        {
            _newObjMgr = new BritezaObject();
            _newObjMgr.type = "SysObjMgr";
            _newObjMgr.SetPropVal("MgrOBJID", m_nodeCurData.entity.id.ToString());
            _newObjMgr.SetPropVal("MgrOBJCLASSTYPE", m_nodeCurData.entity.type);
            _newObjMgr.SetPropVal("RoleID", _role.id.ToString());
            _newObjMgr.SetPropVal("RoleCLASSTYPE", _role.type);

            if (_bValidateDate)
            {//需要时间限定
                _newObjMgr.SetPropVal("ValidStartDate", _dtStart.ToString());
                _newObjMgr.SetPropVal("ValidEndDate", _dtEnd.ToString());
            }

            if (_person != null)
            { 
                _newObjMgr.SetPropVal("PersonID", _person.id.ToString());
                _newObjMgr.SetPropVal("PersonCLASSTYPE", _person.type);
            }
            return true;
        }

        private bool IsPersonInObjMgr(BritezaObject _person)
        {
            foreach (UltraListViewItem view in ultraListViewRoleInObjMgr.Items)
            {
                BritezaObject objMgr = view.Tag as BritezaObject;
                // Ids are compared as text, so PersonID "15" matches a person whose id is 15.
                if (string.Equals(objMgr.GetPropVal("PersonID"), _person.id.ToString(), StringComparison.CurrentCultureIgnoreCase) &&
                    string.Equals(objMgr.GetPropVal("PersonCLASSTYPE"), _person.type, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsRoleInObjMgr(BritezaObject _role)
        {
            foreach (UltraListViewItem view in ultraListViewRoleInObjMgr.Items)
            {
                BritezaObject objMgr = view.Tag as BritezaObject;
                // An entry counts as the role only when its PersonID is empty, which is how
                // CreateNewObjMgr leaves role-only entries.
                if (objMgr.GetPropVal("PersonID").Length <= 0 &&
                    string.Equals(objMgr.GetPropVal("RoleID"), _role.id.ToString(), StringComparison.CurrentCultureIgnoreCase) &&
                    string.Equals(objMgr.GetPropVal("RoleCLASSTYPE"), _role.type, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The selection is copied to a separate list first, since removing items while enumerating
        /// SelectedItems would alter the collection being walked.
        /// </summary>
        private void buttonDelRolePerson_Click(object sender, EventArgs e)
        {
            m_bIsChanged = true;
            if (ultraListViewRoleInObjMgr.SelectedItems.Count <= 0)
            {
                MessageBox.Show("请在已参与列表上至少选择一条记录!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }


            if (MessageBox.Show("您确定要移除当前选择的角色人员吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Information) != DialogResult.Yes)
            {
                return;
            }
            List<UltraListViewItem> lstSelItems = new List<UltraListViewItem>();
            foreach (UltraListViewItem pItem in ultraListViewRoleInObjMgr.SelectedItems)
            {
                lstSelItems.Add(pItem);
            }
            foreach (UltraListViewItem pItem in lstSelItems)
            {
                BritezaObject delObjMgr = pItem.Tag as BritezaObject;
                // Entries without an id were never stored and are just dropped from the list.
                if (delObjMgr.id != 0)//已保存的对象管理器
                {
                    m_lstDelObjMgr.Add(delObjMgr);
                }
                ultraListViewRoleInObjMgr.Items.Remove(pItem);
            }
        }

        /// <summary>
        /// A root-level node whose parentid is set is a person row that the binding also placed at
        /// root level; hiding it leaves persons visible only under their roles. Every other node is
        /// expanded.
        /// </summary>
        private void ultraTree_InitializeDataNode(object sender, Infragistics.Win.UltraWinTree.InitializeDataNodeEventArgs e)
        {
            UltraTreeNode node = e.Node;
            if (node.Parent == null && node.Cells["parentid"].Value != System.DBNull.Value)
            {//顶层节点，顶层父设置为不可见
                node.Visible = false;
                return;
            }
            node.Expanded = true;
        }

        /// <summary>
        /// Returns m_lstObjMgr as it stands; it holds results only after a template save or after
        /// declining to save on close.
        /// </summary>
        public IList<BritezaObject> GetLstObjMgr()
        {
            return m_lstObjMgr;
        }

        //SysRole/SysPerson->SysObjMgr
        private BritezaObject _ConvertObj2ObjMgr(BritezaObject _obj) 
        {
            // SysNonObjMgr objects are passed through unchanged. A SysRole becomes a role-only
            // entry; any other type is treated as a person whose role is built from its roleid and
            // rolename values. Validity dates apply only when both date strings are non-empty.
            if (!_obj.type.Equals("SysNonObjMgr", StringComparison.CurrentCultureIgnoreCase))
            {
                BritezaObject objObj = new BritezaObject();
                bool validateDateEnable = !string.IsNullOrEmpty(_obj.GetPropVal("validstartdate")) && !string.IsNullOrEmpty(_obj.GetPropVal("validenddate"));

                if (_obj.type.Equals("SysRole", StringComparison.CurrentCultureIgnoreCase))
                {
                    CreateNewObjMgr(_obj, null, validateDateEnable, _obj.GetDateTimeVal("validstartdate"), _obj.GetDateTimeVal("validenddate"), out objObj);
                }
                else
                {
                    BritezaObject roleObj = new BritezaObject();
                    roleObj.id = _obj.GetLongPropVal("roleid");
                    roleObj.type = "SysRole";
                    roleObj.SetPropVal("name", _obj.GetPropVal("rolename"));

                    CreateNewObjMgr(roleObj, _obj, validateDateEnable, _obj.GetDateTimeVal("validstartdate"), _obj.GetDateTimeVal("validenddate"), out objObj);
                }

                // The converted object is new and has no id.
                return objObj;
            }
            else
            { 
                return _obj;
            }
        }


        /// <summary>
        /// Each change restarts the search: hits are numbered from 1 in tree order, matching person
        /// cells turn yellow, all others return to the default colours, and the first hit is
        /// scrolled to the top. Matching ignores case; empty text matches nothing. Example: "li"
        /// matching three persons gives keys 1 to 3, shows key 1 and leaves m_nKey at 2.
        /// </summary>
        private void ultraTextEditorQuery_ValueChanged(object sender, EventArgs e)
        {
            string strPersonName = ultraTextEditorQuery.Text;

            int intkeyQuery = 0;//查询的数量作为key
            m_dictKeyQueryNode.Clear();
            m_nKey = 1;

            foreach (UltraTreeNode node in ultraTreeAllRoleUser.Nodes)
            {
                //将此节点的人员都放入一个list集合中
                List<Infragistics.Win.UltraWinTree.UltraTreeNodeCell> cells = new List<Infragistics.Win.UltraWinTree.UltraTreeNodeCell>();
                foreach (UltraTreeNode nodeChild in node.Nodes)
                {
                    // Only the person cell is searched; role names never match.
                    cells = new List<Infragistics.Win.UltraWinTree.UltraTreeNodeCell>();
                    cells.Add(nodeChild.Cells["人员"]);

                    foreach (UltraTreeNodeCell cell in cells)
                    {
                        if (cell.Text.ToLower().Contains(strPersonName.ToLower()) && !string.IsNullOrEmpty(strPersonName))
                        {
                            intkeyQuery = intkeyQuery + 1;
                            m_dictKeyQueryNode.Add(intkeyQuery, nodeChild);
                            cell.Appearance.BackColor = Color.Yellow;
                            cell.Appearance.ForeColor = Color.Black;

                        }
                        else
                        {
                            cell.Appearance.BackColor = m_crDefaultBK;
                            cell.Appearance.ForeColor = m_crDefaultFont;
                        }
                    }

                }

            }

            //定位出第一条查出的方法
            if (m_dictKeyQueryNode.Count > 0)
            {
                // After this m_nKey points at the second hit, which the next-button shows.
                m_dictKeyQueryNode[m_nKey].BringIntoView();
                ultraTreeAllRoleUser.TopNode = m_dictKeyQueryNode[m_nKey];
                m_nKey = m_nKey + 1;
            }
        }



        /// <summary>
        /// Search hits keyed 1 to n in tree order; rebuilt on every change of the search text.
        /// </summary>
        public Dictionary<int, UltraTreeNode> m_dictKeyQueryNode = new Dictionary<int, UltraTreeNode>();//查询到的属性类型



        /// <summary>
        /// Keys become the tree's role and person column names; the values are not read in this
        /// class.
        /// </summary>
        Dictionary<string,string> m_dictMapRoleDisplayInnerName = new Dictionary<string,string>(){{"角色","RoleName"},{"人员","PersonName"}};//角色树图中头对应的内部的名称


        /// <summary>
        /// Placeholder colours until Load reads the actual defaults from the tree.
        /// </summary>
        private Color m_crDefaultBK = Color.FromArgb(0, 0, 0, 0); 
        private Color m_crDefaultFont = Color.FromArgb(0, 0, 0, 0); 

        /// <summary>
        /// Shows the hit at m_nKey and moves to the next one, wrapping to 1 past the last. With
        /// three hits the keys shown after the first are 2, 3, then 1 again.
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            //判断查询的值是否为空
            if (String.IsNullOrWhiteSpace(ultraTextEditorQuery.Text))
            {
                return;
            }

            //定位出操作对象
            if (m_dictKeyQueryNode.Count == 0 || m_nKey == 0)
            {
                return;
            }

            //选中的值是否小于等于查询的数量，小于则等于1时代表又轮到第一个
            if (m_nKey > m_dictKeyQueryNode.Count)
            {
                m_nKey = 1;
            }

            m_dictKeyQueryNode[m_nKey].BringIntoView();
            ultraTreeAllRoleUser.TopNode = m_dictKeyQueryNode[m_nKey];
            m_nKey = m_nKey + 1;
        }

        /// <summary>
        /// The current checked rows are compared with the snapshot in both directions. With no
        /// change and no add or remove the form simply closes; otherwise the user is asked, and on
        /// No m_lstObjMgr is rebuilt from the node's children so edits in the dialog are not handed
        /// back.
        /// </summary>
        private void FormRightManagement_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                bool bIsNonObjMgr = false;

                IList<BritezaGraphNode> nowSelectNode = _GetSelectRow();

                // deleteMgr holds links checked in the snapshot but no longer checked; the
                // following Except finds links newly checked.
                IList<BritezaGraphNode> deleteMgr = m_lstFirstSelect.Except(nowSelectNode, new BritezaGraphNodeListComparer()).ToList();

                if (nowSelectNode.Except(m_lstFirstSelect, new BritezaGraphNodeListComparer()).ToList().Count > 0 || deleteMgr.Count > 0) 
                {
                    bIsNonObjMgr = true;
                }

                if (!m_bIsChanged && !bIsNonObjMgr)
                {
                    this.Close();
                    return;
                }

                if (BritezaFormMessage.Show(this, "是否保存设置？", emMessageType.Question) == DialogResult.Yes)
                {
                    this.Cursor = Cursors.WaitCursor;
                    _Save();
                }
                else 
                {
                    // Children of the three participant and link types are converted with
                    // _ConvertObj2ObjMgr, restoring the node's original rights as the result.
                    IList<BritezaObject> objMgr = ((IList <BritezaGraphNode>)m_nodeCurData.children).Where(o => o.entity.type.Equals("SysRole", StringComparison.CurrentCultureIgnoreCase) ||
                        o.entity.type.Equals("SysPerson", StringComparison.CurrentCultureIgnoreCase) || 
                        o.entity.type.Equals("SysNonObjMgr", StringComparison.CurrentCultureIgnoreCase)).Select(o => { return _ConvertObj2ObjMgr(o.entity); }).ToList();
                    
                    m_lstObjMgr = objMgr;
                }
                this.Close();

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Also writes the object type name onto every link, checked or not. It returns the row.Tag
        /// instances themselves, so a snapshot and a later call share the same node objects.
        /// </summary>
        private IList<BritezaGraphNode> _GetSelectRow()
        {
            IList<BritezaGraphNode> lstNowObjMgr = new List<BritezaGraphNode>();
            foreach (DataGridViewRow row in dataGridViewNonObjMgrFunction.Rows)
            {
                bool bSelSecurity = (bool)row.Cells["ColumnSelectSecurity"].Value;
                BritezaGraphNode link =
                    row.Tag as BritezaGraphNode;
                link.entity.SetPropVal("name", Convert.ToString(row.Cells[row.Cells.Count - 1].FormattedValue));//属性改名为name

                if (bSelSecurity)
                {
                    lstNowObjMgr.Add(link);
                }
            }

            return lstNowObjMgr;
        }

        /// <summary>
        /// Hides OK and Cancel. "1" checks every row, "2" checks only the Base/View row of the
        /// node's own class, and any other value unchecks all; the first two also drop the list's
        /// person and validity columns.
        /// </summary>
        public void SelectNonObjMgr(string strModel)
        {
            buttonOK.Visible = false;
            buttonCancel.Visible = false;
            if (strModel == "1")
            {
                foreach (DataGridViewRow row in dataGridViewNonObjMgrFunction.Rows)
                {
                    row.Cells["ColumnSelectSecurity"].Value = true;
                }

                ultraListViewRoleInObjMgr.SubItemColumns.Clear();
            }
            else if (strModel == "2")
            {
                foreach (DataGridViewRow row in dataGridViewNonObjMgrFunction.Rows)
                {
                    BritezaGraphNode link =
                        row.Tag as BritezaGraphNode;
                    if (link.entity.GetPropVal("classname").Equals(m_nodeCurData.entity.type,StringComparison.CurrentCultureIgnoreCase)
                        && link.entity.GetPropVal("functionsetname").Equals("Base",StringComparison.CurrentCultureIgnoreCase)
                        && link.entity.GetPropVal("functionname").Equals("View",StringComparison.CurrentCultureIgnoreCase))
                    {
                        row.Cells["ColumnSelectSecurity"].Value = true;
                    }
                    else 
                    {
                        row.Cells["ColumnSelectSecurity"].Value = false;
                    }

                }

                ultraListViewRoleInObjMgr.SubItemColumns.Clear();
            }
            else
            {
                foreach (DataGridViewRow row in dataGridViewNonObjMgrFunction.Rows)
                {
                    row.Cells["ColumnSelectSecurity"].Value = false;
                }
            }
        }

        /// <summary>
        /// Only the template path of _Save assigns m_lstObjMgr, so outside template mode this
        /// returns whatever the list held before.
        /// </summary>
        public IList<BritezaObject> SaveAndGetRight()
        {
            _Save();

            return m_lstObjMgr;
        }

        private class BritezaGraphNodeListComparer : IEqualityComparer<BritezaGraphNode>
        {
            /// <summary>
            /// The snapshot and current lists share the same row.Tag instances, so an unsaved link
            /// checked both times matches by reference, while two distinct nodes for the same saved
            /// record with id 42 also match.
            /// </summary>
            public bool Equals(BritezaGraphNode x, BritezaGraphNode y)
            {
                // Nodes match on entity.id. Unsaved links (id 0) match only when they are the
                // same node.
                if (x.entity.id == y.entity.id && (x.entity.id != 0 || ReferenceEquals(x, y)))
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// A constant hash puts every node in one bucket, so Except falls back to Equals for
            /// each pair. Equality is decided by Equals.
            /// </summary>
            public int GetHashCode(BritezaGraphNode obj)
            {
                return 1;
            }
        }
    }
}
