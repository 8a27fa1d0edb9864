/*
 * Edits folder templates stored as one XML configuration. On load, each Root/Template element and
 * everything nested under it is read recursively into a BritezaGraph, and every root becomes a
 * combo item whose Tag is that graph node. Choosing a template rebuilds the folder tree from its
 * PdmFolder children. Clicking a folder sets m_CurFolder, fills the file grid with its document
 * children and fills the right-hand tree with its role, person and non-participant entries. Button
 * and menu handlers change the graph nodes in place and set m_bChanged, and _SaveXml writes every
 * combo item's graph back out as a new document.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.DataHandler;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.CommonUI;
using Briteza.Base.Global;

using System.IO;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using Briteza.Integration.Office;
using Briteza.Integration.Office_NPOI;
using System.Xml;
using Briteza.Pdm.Configuration;
using Briteza.Base.FunctionAssistant;
using Infragistics.Win.Misc;
using Briteza.Pdm.FormsEx;
using Briteza.Base.ObjectRef;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.CommonUI;
using Briteza.Base.SecDevControl;

namespace Briteza.Pdm.BusinessModule
{
    /// <summary>
    /// 文件夹配置模板窗口
    /// </summary>
    public partial class FormFolderTemplateCfg : BritezaForm
    {
        #region data
        /// <summary>
        /// 全局图形图
        /// </summary>
        BritezaGraph m_graph = null;
        /// <summary>
        /// 当前选择模板
        /// </summary>
        ValueListItem m_CurTemplate = null;
        /// <summary>
        /// 当前选择文件夹
        /// </summary>
        UltraTreeNode m_CurFolder = null;
        /// <summary>
        /// 是否已更改
        /// </summary>
        bool m_bChanged = false;
        /// <summary>
        /// 是否重新保存
        /// </summary>
        bool m_ReSave = false;
        /// <summary>
        /// 模板
        /// </summary>
        string m_template = "Template";
        /// <summary>
        /// Element names shared by both directions: RecGetNode compares incoming XML node names to
        /// them without regard to case, and ReAddXmlElement writes them as element names, so
        /// changing one changes both the format read and the format written.
        /// </summary>
        string m_folder = "Folder";
        string m_file = "File";
        string m_role = "Role";
        string m_person = "Person";
        string m_nonMgr = "NonMgr";
        #endregion

        #region ctor
        public FormFolderTemplateCfg()
        {
            InitializeComponent();
        }
        #endregion

        #region event
        /// <summary>
        /// Order matters here. The graph must exist before the combo is filled, and m_ReSave is
        /// only known after _LoadXml has walked every File element. A config whose File elements
        /// lack bCreate or bSchedule is therefore rewritten at once with the filled-in defaults,
        /// and _SaveXml's success message also appears during load.
        /// </summary>
        private void FormFolderTemplateCfg_Load(object sender, EventArgs e)
        {
            try
            {
                //初始化模板数据
                m_graph = _LoadXml();
                // Each template root is wrapped in a combo item. The Tag holds the same graph
                // node, so later renames, additions and deletions through the Tag reach what
                // _SaveXml writes.
                ultracbTemps.Items.AddRange(m_graph.roots.Select(o =>
                {
                    ValueListItem item = new ValueListItem(o);
                    item.Tag = o;
                    item.DisplayText = o.entity.GetPropVal("name");
                    return item;
                }).ToArray());

                // Selecting the first template drives ultracbTemps_SelectionChanged, which builds
                // the folder tree. With no Template elements in the config, the combo and tree
                // stay empty.
                if (ultracbTemps.Items.Count > 0)
                {
                    ultracbTemps.SelectedIndex = 0;
                }

                //初始化文件gridview
                this.ultraGridFile.InitialGrid("PDM_模板文件.xml", "", "", true, true);

                // Only RecGetNode sets m_ReSave, when a File element is missing bCreate or
                // bSchedule.
                if (m_ReSave)
                {
                    this._SaveXml();
                }
            }
            catch (Exception ex)
            {
                // An exception at any step is shown and loading stops there, so the combo or grid
                // may be only partly set up.
                BritezaFormMessage.Show(this, ex);
            }
            
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                this._SaveXml();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// 加载全局图形图
        /// </summary>
        /// <returns></returns>
        private BritezaGraph _LoadXml()
        {
            // Only Template elements directly under Root are read, and each needs a name
            // attribute. Without one, Attributes["name"] is null and the exception surfaces in the
            // load handler.
            XmlNodeList nodeTemplates = SingleFolderTemplateCfg.GetInstance().GetConfig().SelectNodes("Root/Template");
            BritezaGraph graph = new BritezaGraph();
            foreach (XmlNode nodeTemplate in nodeTemplates)
            {
                // Template roots get only a name property and no type. ReAddXmlElement is called
                // with them as parents and never writes them as children, so they do not need a
                // type.
                BritezaGraphNode gNode = new BritezaGraphNode();
                gNode.entity = new BritezaObject();
                gNode.entity.SetPropVal("name", nodeTemplate.Attributes["name"].Value);
                graph.roots.Add(gNode);
                // The whole subtree under the template is converted before the next template is
                // read.
                IList<BritezaGraphNode> lstChildGN = this.RecGetNode(nodeTemplate);
                gNode.children.AddRange(lstChildGN);
            }

            return graph;
        }

        /// <summary>
        /// Converts every child node of _rootNode into a graph node and recurses into it, so the
        /// graph has the same nesting as the XML. The element name picks the entity type and which
        /// attributes are read. For example, &lt;File name="a"/&gt; becomes type PdmDocumentRev,
        /// with fileType PdmDocumentRev, bCreate "1", bSchedule "1" and lifestate "0", and it sets
        /// m_ReSave.
        /// </summary>
        private IList<BritezaGraphNode> RecGetNode(XmlNode _rootNode)
        {
            IList<BritezaGraphNode> lstgn = new List<BritezaGraphNode>();
            foreach (XmlNode node in _rootNode.ChildNodes)
            {
                //节点名称
                string strNodeName = node.Name;
                //定义图形图节点
                BritezaGraphNode gnode = new BritezaGraphNode();
                //创建对象实例
                gnode.entity = new BritezaObject();

                //读取名称属性
                string strName = node.Attributes["name"].Value;
                // Every child element must carry a name attribute, whatever its kind.
                gnode.entity.SetPropVal("name", strName);

                // Folders get only lifestate "0" and the PdmFolder type. This type is what
                // _LoadTemplate and ReAddXmlElement test for.
                if (strNodeName.Equals(m_folder, StringComparison.CurrentCultureIgnoreCase))
                {
                    gnode.entity.SetPropVal("lifestate", "0");
                    gnode.entity.type = "PdmFolder";
                }
                // A File element's type attribute, if present, becomes the entity type, such as a
                // 3D or drawing document type. fileType copies whichever type results.
                if (strNodeName.Equals(m_file, StringComparison.CurrentCultureIgnoreCase))
                {
                    gnode.entity.SetPropVal("lifestate", "0");
                    if (node.Attributes["type"] == null)
                    {
                        gnode.entity.type = "PdmDocumentRev";
                    }
                    else
                    {
                        gnode.entity.type = node.Attributes["type"].Value;
                    }
                    gnode.entity.SetPropVal("fileType", gnode.entity.type);
                    long lFileId;
                    // The id is kept only when it parses as a long. Otherwise the entity keeps its
                    // default id, which ReAddXmlElement later writes back.
                    if (node.Attributes["id"] != null && long.TryParse(node.Attributes["id"].Value, out lFileId))
                    {
                        gnode.entity.id = lFileId;
                    }
                    // A missing flag defaults to "1" and marks the config for rewriting, so the
                    // defaults are written to the file on load.
                    if (node.Attributes["bCreate"] == null)
                    {
                        m_ReSave = true;
                        gnode.entity.SetPropVal("bCreate", "1");
                    }
                    else
                    {
                        gnode.entity.SetPropVal("bCreate", node.Attributes["bCreate"].Value);
                    }
                    if (node.Attributes["bSchedule"] == null)
                    {
                        m_ReSave = true;
                        gnode.entity.SetPropVal("bSchedule", "1");
                    }
                    else
                    {
                        gnode.entity.SetPropVal("bSchedule", node.Attributes["bSchedule"].Value);
                    }
                }
                // Role elements require an id attribute. An id that does not parse as an int
                // leaves the entity's default id.
                if (strNodeName.Equals(m_role, StringComparison.CurrentCultureIgnoreCase))
                {
                    gnode.entity.type = "SysRole";
                    int lId;
                    if (int.TryParse(node.Attributes["id"].Value, out lId))
                    {
                        gnode.entity.id = lId;
                    }
                    // Validity dates are kept only as a pair. If one date is missing, both are
                    // dropped, and the write side likewise writes neither unless both are
                    // non-empty.
                    if (node.Attributes["validstartdate"] != null && node.Attributes["validenddate"] != null)
                    {
                        gnode.entity.SetPropVal("validstartdate", node.Attributes["validstartdate"].Value);
                        gnode.entity.SetPropVal("validenddate", node.Attributes["validenddate"].Value);
                    }
                }
                // Person elements require id, rolename and roleid attributes. A missing one throws
                // when its Value is read.
                if (strNodeName.Equals(m_person, StringComparison.CurrentCultureIgnoreCase))
                {
                    gnode.entity.type = "SysPerson";
                    int lId;
                    if (int.TryParse(node.Attributes["id"].Value, out lId))
                    {
                        gnode.entity.id = lId;
                    }
                    gnode.entity.SetPropVal("rolename", node.Attributes["rolename"].Value);
                    gnode.entity.SetPropVal("roleid", node.Attributes["roleid"].Value);
                    if (node.Attributes["validstartdate"] != null && node.Attributes["validenddate"] != null)
                    {
                        gnode.entity.SetPropVal("validstartdate", node.Attributes["validstartdate"].Value);
                        gnode.entity.SetPropVal("validenddate", node.Attributes["validenddate"].Value);
                    }
                }
                // Non-participant entries keep every attribute verbatim as a property, including
                // name. ReAddXmlElement writes every property back, so unknown attributes on
                // NonMgr elements round-trip.
                if (strNodeName.Equals(m_nonMgr, StringComparison.CurrentCultureIgnoreCase))
                {
                    gnode.entity.type = "SysNonObjMgr";
                    foreach (XmlAttribute xmla in node.Attributes)
                    {
                        gnode.entity.SetPropVal(xmla.Name, xmla.Value);
                    }
                }
                
                

                // The node is added before recursing. Any element kind, not only Folder, can hold
                // nested elements, and those nested elements are kept as its children.
                lstgn.Add(gnode);

                IList<BritezaGraphNode> lChildgn = this.RecGetNode(node);
                gnode.children.AddRange(lChildgn);
            }
            return lstgn;
        }

        /// <summary>
        /// 保存xml
        /// </summary>
        private void _SaveXml()
        {
            //实例化配置xmldocument对象
            XmlDocument xmlDoc = new XmlDocument();
            //创建节点
            XmlElement xmlEle = xmlDoc.CreateElement("Root");
            //加入配置节
            xmlDoc.AppendChild(xmlEle);

            //重置配置节下的子节点
            XmlNode rootNode = xmlDoc.SelectSingleNode("Root");
            //清除所有自节点
            rootNode.RemoveAll();

            // The output follows the combo's item order. Templates added with btnAdd appear at the
            // end, and templates deleted from the combo are absent. Nothing from the previous file
            // survives unless the graph still holds it.
            foreach (ValueListItem listItem in ultracbTemps.Items)
            {
                // Both loaded items and btnAdd items carry a BritezaGraphNode in their Tag, which
                // this cast relies on.
                BritezaGraphNode gnodeTemplate = listItem.Tag as BritezaGraphNode;
                XmlElement xmlEleTempalte =  xmlDoc.CreateElement(m_template);
                XmlAttribute xmlAttri = xmlDoc.CreateAttribute("name");
                xmlAttri.InnerText = gnodeTemplate.entity.GetPropVal("name");
                xmlEleTempalte.SetAttributeNode(xmlAttri);
                // Writes the template's children beneath its element before the element is
                // attached to Root.
                ReAddXmlElement(xmlDoc, gnodeTemplate, xmlEleTempalte);
                rootNode.AppendChild(xmlEleTempalte);
            }
            
            //保存
            SingleFolderTemplateCfg.GetInstance().SaveConfig(xmlDoc);
            //提示
            BritezaFormMessage.Show(this, "保存成功！", emMessageType.Information);
            // Reached only when SaveConfig did not throw. A failed save leaves m_bChanged set, so
            // closing still prompts.
            m_bChanged = false;
        }

        /// <summary>
        /// Writes each child of _nodeRoot as an XML element chosen by its entity type, compared
        /// without regard to case, and then recurses depth-first. Any type other than folder, role,
        /// person or non-participant is written as a File element with its type in a type
        /// attribute. For example, a Pdm3DDocumentRev node becomes &lt;File id=.. bCreate=..
        /// bSchedule=.. type="Pdm3DDocumentRev" name=..&gt;, which RecGetNode reads back with the
        /// same type.
        /// </summary>
        private void ReAddXmlElement(XmlDocument _xmlDoc, BritezaGraphNode _nodeRoot, XmlElement _xmlElement)
        {
            foreach (BritezaGraphNode graphNode in _nodeRoot.children)
            {
                XmlElement xmlEle;
                #region 根据对象分类，创建不同的xml元素
                // Folders are written with only their name. Their lifestate is not stored and is
                // set again to "0" on load.
                if (graphNode.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                {
                    xmlEle = _xmlDoc.CreateElement(m_folder);
                }
                else if (graphNode.entity.type.Equals("SysRole", StringComparison.CurrentCultureIgnoreCase))
                {
                    xmlEle = _xmlDoc.CreateElement(m_role);
                    XmlAttribute xmlPersonid = _xmlDoc.CreateAttribute("id");
                    xmlPersonid.InnerText = graphNode.entity.id.ToString();
                    xmlEle.SetAttributeNode(xmlPersonid);
                    // Writes the dates only when both are non-empty, which matches RecGetNode
                    // reading them only as a pair.
                    if (!string.IsNullOrEmpty(graphNode.entity.GetPropVal("validstartdate")) && !string.IsNullOrEmpty(graphNode.entity.GetPropVal("validenddate")))
                    {
                        XmlAttribute xmlValidstartdate = _xmlDoc.CreateAttribute("validstartdate");
                        xmlValidstartdate.InnerText = graphNode.entity.GetPropVal("validstartdate");
                        xmlEle.SetAttributeNode(xmlValidstartdate);
                        XmlAttribute xmlValidenddate = _xmlDoc.CreateAttribute("validenddate");
                        xmlValidenddate.InnerText = graphNode.entity.GetPropVal("validenddate");
                        xmlEle.SetAttributeNode(xmlValidenddate);
                    }
                }
                else if (graphNode.entity.type.Equals("SysPerson", StringComparison.CurrentCultureIgnoreCase))
                {
                    xmlEle = _xmlDoc.CreateElement(m_person);
                    XmlAttribute xmlPersonid = _xmlDoc.CreateAttribute("id");
                    xmlPersonid.InnerText = graphNode.entity.id.ToString();
                    xmlEle.SetAttributeNode(xmlPersonid);
                    XmlAttribute xmlRoleName = _xmlDoc.CreateAttribute("rolename");
                    xmlRoleName.InnerText = graphNode.entity.GetPropVal("rolename");
                    xmlEle.SetAttributeNode(xmlRoleName);
                    XmlAttribute xmlRoleId = _xmlDoc.CreateAttribute("roleid");
                    xmlRoleId.InnerText = graphNode.entity.GetPropVal("roleid");
                    xmlEle.SetAttributeNode(xmlRoleId);
                    // Same pairing rule as for roles. rolename and roleid are written even when
                    // empty, because RecGetNode requires both attributes.
                    if (!string.IsNullOrEmpty(graphNode.entity.GetPropVal("validstartdate")) && !string.IsNullOrEmpty(graphNode.entity.GetPropVal("validenddate")))
                    {
                        XmlAttribute xmlValidstartdate = _xmlDoc.CreateAttribute("validstartdate");
                        xmlValidstartdate.InnerText = graphNode.entity.GetPropVal("validstartdate");
                        xmlEle.SetAttributeNode(xmlValidstartdate);
                        XmlAttribute xmlValidenddate = _xmlDoc.CreateAttribute("validenddate");
                        xmlValidenddate.InnerText = graphNode.entity.GetPropVal("validenddate");
                        xmlEle.SetAttributeNode(xmlValidenddate);
                    }
                }
                else if (graphNode.entity.type.Equals("SysNonObjMgr", StringComparison.CurrentCultureIgnoreCase))
                {
                    xmlEle = _xmlDoc.CreateElement(m_nonMgr);
                    // Every property becomes an attribute. When a property is named name, the name
                    // attribute set below replaces it, because SetAttributeNode replaces an
                    // attribute of the same name.
                    foreach (var pair in graphNode.entity.properties)
                    {
                        XmlAttribute xmlAttr = _xmlDoc.CreateAttribute(pair.Key);
                        xmlAttr.InnerText = pair.Value;
                        xmlEle.SetAttributeNode(xmlAttr);
                    }
                }
                else
                {
                    // Files added through FormSelectFile reach here with whatever type the dialog
                    // gave them. The type attribute keeps that type for the next load.
                    xmlEle = _xmlDoc.CreateElement(m_file);
                    XmlAttribute xmlFileId = _xmlDoc.CreateAttribute("id");
                    xmlFileId.InnerText = graphNode.entity.id.ToString();
                    xmlEle.SetAttributeNode(xmlFileId);
                    XmlAttribute xmlFileCreate = _xmlDoc.CreateAttribute("bCreate");
                    xmlFileCreate.InnerText = graphNode.entity.GetPropVal("bCreate");
                    xmlEle.SetAttributeNode(xmlFileCreate);
                    XmlAttribute xmlFileSchedule = _xmlDoc.CreateAttribute("bSchedule");
                    xmlFileSchedule.InnerText = graphNode.entity.GetPropVal("bSchedule");
                    xmlEle.SetAttributeNode(xmlFileSchedule);
                    XmlAttribute xmlFileType = _xmlDoc.CreateAttribute("type");
                    xmlFileType.InnerText = graphNode.entity.type;
                    xmlEle.SetAttributeNode(xmlFileType);
                }
                #endregion
                
                #region 从节点属性中取name赋值 所有元素都有此属性 故不用判断 
                // Every element gets its name last, so it overrides any name written above.
                XmlAttribute xmlAttri = _xmlDoc.CreateAttribute("name");
                xmlAttri.InnerText = graphNode.entity.GetPropVal("name");
                xmlEle.SetAttributeNode(xmlAttri);
                #endregion

                _xmlElement.AppendChild(xmlEle);
                // Recursion follows the graph's children, so File and Role nodes with children of
                // their own are nested in the output as well.
                ReAddXmlElement(_xmlDoc, graphNode, xmlEle);
            }
        }

        /// <summary>
        /// Closing triggers FormFolderTemplateCfg_FormClosing, which asks whether to save if
        /// m_bChanged is set.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Rebuilds the folder tree for the newly selected template. m_CurFolder is reset after
        /// loading because the previous node belonged to the tree that was just cleared.
        /// </summary>
        private void ultracbTemps_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                //清空treeview当前选项
                ultraTreeFolder.Nodes.Clear();
                //更改当前模板
                m_CurTemplate = ultracbTemps.SelectedItem;
                // Deleting the selected template leaves no selection until another is selected.
                if (m_CurTemplate == null) return;
                //模板对象转换
                IList<UltraTreeNode> lst = this._LoadTemplate(m_CurTemplate.Tag as BritezaGraphNode);
                // Only the top level goes in here. _LoadTemplate has already attached the deeper
                // folders to their parent tree nodes.
                ultraTreeFolder.Nodes.AddRange(lst.ToArray());
                m_CurFolder = null;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// 加载模板
        /// </summary>
        /// <param name="_gnodeTemp"></param>
        /// <returns></returns>
        private IList<UltraTreeNode> _LoadTemplate(BritezaGraphNode _gnodeTemp)
        {
            // Turns only PdmFolder children into tree nodes, recursively. Documents and rights
            // stay in the graph and are shown in the grid and right tree. The text is name(count),
            // with count from _SetFileCount over direct children only. For example, a folder with
            // two PdmDocumentRev, one PdmDrawingRev and one subfolder shows "Design(3)".
            IList<UltraTreeNode> lst = new List<UltraTreeNode>();
            foreach (BritezaGraphNode gnode in _gnodeTemp.children)
            {
                if (gnode.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                {
                    UltraTreeNode node = new UltraTreeNode();
                    node.Tag = gnode;
                    int iCount = _SetFileCount(gnode);
                    node.Text = string.Format("{0}({1})", gnode.entity.GetPropVal("name"), iCount.ToString());
                    // The icon comes from BritezaObjectRef for the folder entity.
                    node.LeftImages.Add(new BritezaObjectRef(gnode.entity).GetImage(emImageSize.Small));
                    lst.Add(node);
                    IList<UltraTreeNode> lstChildUTN = _LoadTemplate(gnode);
                    node.Nodes.AddRange(lstChildUTN.ToArray());
                }
            }
            return lst;
        }

        /// <summary>
        /// Passes the current template names, a title and an empty start text to FormFolderDeal,
        /// and reads the accepted name from m_strContentName.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                IList<string> lstName = new List<string>();
                foreach (ValueListItem item in ultracbTemps.Items)
                {
                    lstName.Add(item.DisplayText);
                }
                FormFolderDeal frmAdd = new FormFolderDeal(lstName, "添加模板", "");
                if (frmAdd.ShowDialog() == DialogResult.OK)
                {
                    // A new template starts with no children and no type, like loaded roots. It is
                    // saved because _SaveXml walks the combo items.
                    BritezaGraphNode gnodeAdd = new BritezaGraphNode();
                    gnodeAdd.entity = new BritezaObject();
                    gnodeAdd.entity.SetPropVal("name", frmAdd.m_strContentName);
                    ValueListItem itemAdd = new ValueListItem();
                    itemAdd.Tag = gnodeAdd;
                    itemAdd.DisplayText = frmAdd.m_strContentName;

                    ultracbTemps.Items.Add(itemAdd);
                    // Selecting the new item drives ultracbTemps_SelectionChanged, which clears
                    // the folder tree and fills it with the template's (empty) folder list.
                    ultracbTemps.SelectedItem = itemAdd;
                    m_CurFolder = null;
                    m_bChanged = true;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Renames the selected template in two places: the graph entity that _SaveXml writes and
        /// the item's display text shown in the combo. The name list passed to the dialog includes
        /// the template's current name.
        /// </summary>
        private void btnChange_Click(object sender, EventArgs e)
        {
            try
            {
                // With no template selected the button does nothing and shows no message.
                if (m_CurTemplate != null)
                {
                    IList<string> lstName = new List<string>();
                    foreach (ValueListItem item in ultracbTemps.Items)
                    {
                        lstName.Add(item.DisplayText);
                    }
                    FormFolderDeal frmChange = new FormFolderDeal(lstName, "修改模板", m_CurTemplate.DisplayText);
                    if (frmChange.ShowDialog() == DialogResult.OK)
                    {
                        (m_CurTemplate.Tag as BritezaGraphNode).entity.SetPropVal("name", frmChange.m_strContentName);
                        m_CurTemplate.DisplayText = frmChange.m_strContentName;
                        m_bChanged = true;
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Removes the template only from the combo. Since _SaveXml rebuilds the file from the
        /// combo's items, the template disappears from the config at the next save.
        /// </summary>
        private void btnDel_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_CurTemplate == null)
                {
                    BritezaFormMessage.Show(this, "请选择一个模板！", emMessageType.Warn);
                    return;
                }
                // The grid and folder tree are emptied along with the template. Selecting index 0
                // afterwards loads the next remaining template, if one is left.
                ultracbTemps.Items.Remove(m_CurTemplate);
                m_CurTemplate = null;
                ultraGridFile.FillDataTable(new List<BritezaGraphNode>(), true);
                ultraTreeFolder.Nodes.Clear();
                if (ultracbTemps.Items.Count > 0)
                    ultracbTemps.SelectedIndex = 0;
                m_bChanged = true;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        
        /// <summary>
        /// Adds a folder under m_CurFolder, or at the template's top level when no folder is
        /// chosen. The sibling names for the dialog are read from the tree nodes, which hold
        /// folders only.
        /// </summary>
        private void 添加ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_CurTemplate == null)
                {
                    BritezaFormMessage.Show(this, "请先选择模板！", emMessageType.Warn);
                    return;
                }
                IList<string> lstName = new List<string>();
                foreach (UltraTreeNode node in m_CurFolder == null ? ultraTreeFolder.Nodes : m_CurFolder.Nodes)
                {
                    lstName.Add((node.Tag as BritezaGraphNode).entity.GetPropVal("name"));
                }
                FormFolderDeal frmAdd = new FormFolderDeal(lstName, "添加文件夹", "");
                if (frmAdd.ShowDialog() == DialogResult.OK)
                {
                    BritezaGraphNode gnodeAdd = new BritezaGraphNode();
                    gnodeAdd.entity = new BritezaObject();
                    gnodeAdd.entity.type = "PdmFolder";
                    gnodeAdd.entity.SetPropVal("name", frmAdd.m_strContentName);
                    UltraTreeNode node = new UltraTreeNode();
                    node.Tag = gnodeAdd;
                    node.Text = frmAdd.m_strContentName + "(0)";
                    node.LeftImages.Add(new BritezaObjectRef(gnodeAdd.entity).GetImage(emImageSize.Small));
                    // The parent's caption is rebuilt with its file count. Adding a folder does
                    // not change that count, because folders are not counted.
                    if (m_CurFolder != null)
                    {
                        (m_CurFolder.Tag as BritezaGraphNode).children.Add(gnodeAdd);
                        int iCount = _SetFileCount(m_CurFolder.Tag as BritezaGraphNode);
                        m_CurFolder.Nodes.Add(node);
                        m_CurFolder.Text = string.Format("{0}({1})", (m_CurFolder.Tag as BritezaGraphNode).entity.GetPropVal("name"), iCount.ToString());
                        // The parent is expanded so the new child is visible.
                        m_CurFolder.Expanded = true;
                    }
                    else
                    {
                        (m_CurTemplate.Tag as BritezaGraphNode).children.Add(gnodeAdd);
                        ultraTreeFolder.Nodes.Add(node);
                    }
                    // This only highlights the node. m_CurFolder changes only on mouse-down in the
                    // tree or through the resets, so later actions still target the previously
                    // chosen folder.
                    node.Selected = true;
                    m_bChanged = true;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Renames m_CurFolder. The dialog's name list is built from every child of the parent
        /// graph node, including files and rights, not just the sibling folders. At the top level
        /// the template node is the parent.
        /// </summary>
        private void 修改ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_CurFolder == null)
                {
                    BritezaFormMessage.Show(this, "请选择文件夹！", emMessageType.Warn);
                    return;
                }
                string strName = (m_CurFolder.Tag as BritezaGraphNode).entity.GetPropVal("name");
                FormFolderDeal frmAlter = new FormFolderDeal(m_CurFolder.Parent == null ? (m_CurTemplate.Tag as BritezaGraphNode).children.Select(o => { return o.entity.GetPropVal("name"); }).ToList() :
                     (m_CurFolder.Parent.Tag as BritezaGraphNode).children.Select(o => { return o.entity.GetPropVal("name"); }).ToList(), "修改文件夹", strName);
                if (frmAlter.ShowDialog() == DialogResult.OK)
                {
                    (m_CurFolder.Tag as BritezaGraphNode).entity.SetPropVal("name", frmAlter.m_strContentName);
                    // The count is recomputed only to rebuild the caption. Renaming does not
                    // change it.
                    int iCount = _SetFileCount(m_CurFolder.Tag as BritezaGraphNode);
                    m_CurFolder.Text = string.Format("{0}({1})", frmAlter.m_strContentName, iCount.ToString());
                    m_bChanged = true;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Removes the chosen folder from its parent graph node, and from the tree with its whole
        /// subtree.
        /// </summary>
        private void 删除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_CurFolder == null)
                {
                    BritezaFormMessage.Show(this, "请选择文件夹！", emMessageType.Warn);
                    return;
                }
                BritezaGraphNode gnodeFolder = m_CurFolder.Tag as BritezaGraphNode;
                BritezaGraphNode gnodeParent = m_CurFolder.Parent == null ? m_CurTemplate.Tag as BritezaGraphNode : m_CurFolder.Parent.Tag as BritezaGraphNode;
                // The match is by PdmFolder type and by name without regard to case, not by
                // reference. Of two sibling folders named "A" and "a", the one earlier in the
                // children list is removed, whichever was clicked.
                for (int i = 0; i < gnodeParent.children.Count; i++)
                {
                    if (gnodeParent.children[i].entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase) &&
                        gnodeParent.children[i].entity.GetPropVal("name").Equals(gnodeFolder.entity.GetPropVal("name"), StringComparison.CurrentCultureIgnoreCase))
                    {
                        gnodeParent.children.RemoveAt(i);
                        break;
                    }
                }
                // The parent's caption is not rebuilt, because removing a folder does not change
                // its file count.
                m_CurFolder.Remove();
                m_CurFolder = null;
                m_bChanged = true;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Replaces the chosen folder's rights with the result of FormRightManagement. Cancelling
        /// the dialog or having no folder chosen leaves everything unchanged.
        /// </summary>
        private void 权限管理ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_CurFolder == null)
            {
                return;
            }
            
            FormRightManagement frm = new FormRightManagement(m_CurFolder.Tag as BritezaGraphNode, true, null);
            if (frm.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // Each returned entry is converted by _ConvertObjMgr2Obj, so SysObjMgr entries become
            // SysRole or SysPerson objects loaded by id.
            IList<BritezaGraphNode> lstgn = frm.GetLstObjMgr().Select(o =>
            {
                return new BritezaGraphNode { entity = _ConvertObjMgr2Obj(o) };
            }).ToList();
            // Keeps the document and folder children and drops all other children, such as roles,
            // persons and non-participant entries. The new entries follow the kept ones. For
            // example, children [doc A, folder B, role R] with a dialog result [person P] become
            // [A, B, P].
            IList<BritezaGraphNode> lstFile = ((m_CurFolder.Tag as BritezaGraphNode).children.Where(o =>
                o.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase) ||
                 o.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase) ||
                o.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase) ||
                 o.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase) ||
                o.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase)
                )).ToList();
            (m_CurFolder.Tag as BritezaGraphNode).children = lstFile.Union(lstgn).ToList();

            // The right tree then shows only the new rights.
            this._InitUltraTreeSelRight(lstgn);
            m_bChanged = true;
            
        }

        /// <summary>
        /// Adds documents chosen in FormSelectFile to m_CurFolder. The dialog receives the grid's
        /// current files grouped as type to list of names.
        /// </summary>
        private void 添加ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_CurFolder == null)
                {
                    BritezaFormMessage.Show(this, "请选择文件夹！", emMessageType.Warn);
                    return;
                }
                Dictionary<string, IList<string>> dict = new Dictionary<string, IList<string>>();
                foreach (UltraGridRow row in this.ultraGridFile.Rows)
                { 
                    // Each row's 绑定对象 cell holds the graph node for that file.
                    BritezaGraphNode gn =  row.Cells["绑定对象"].Value as BritezaGraphNode;
                    if (dict.ContainsKey(gn.entity.type))
                    {
                        dict[gn.entity.type].Add(gn.entity.GetPropVal("name"));
                    }
                    else
                    {
                        dict.Add(gn.entity.type, new List<string>() { gn.entity.GetPropVal("name") });
                    }
                }
                
                FormSelectFile frm = new FormSelectFile(dict);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    IList<BritezaGraphNode> lstAdd = frm.ListSelectFile;
                    foreach (BritezaGraphNode gn in lstAdd)
                    {
                        // New files default to both flags on and get fileType from their type, as
                        // loaded File elements do.
                        gn.entity.SetBoolPropVal("bCreate", true);
                        gn.entity.SetBoolPropVal("bSchedule", true);
                        gn.entity.SetPropVal("fileType", gn.entity.type);
                    }
                    (m_CurFolder.Tag as BritezaGraphNode).children.AddRange(lstAdd);
                    // Only the newly chosen nodes are passed to the grid here, with false. The
                    // other grid refills in this form pass the full file list with true.
                    this.ultraGridFile.FillDataTable(lstAdd, false);
                    // For example, a folder with two documents and three added PdmDocumentRev
                    // files is captioned name(5). A chosen type outside the four counted types is
                    // still saved but is not counted.
                    int iCount = _SetFileCount(m_CurFolder.Tag as BritezaGraphNode);
                    m_CurFolder.Text = string.Format("{0}({1})", (m_CurFolder.Tag as BritezaGraphNode).entity.GetPropVal("name"), iCount.ToString());
                    m_bChanged = true;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// 创建文件事件
        /// </summary>
        /// <param name="_listgnodeFile"></param>
        /// <returns></returns>
        private IList<UltraTreeNode> _CreateFile(IList<BritezaGraphNode> _listgnodeFile)
        {
            // Builds one tree node per graph node, with the node's name as text and its small icon
            // as image, keeping the graph node in Tag.
            IList<UltraTreeNode> lst = new List<UltraTreeNode>();
            foreach (BritezaGraphNode gn in _listgnodeFile)
            {
                UltraTreeNode node = new UltraTreeNode();
                node.Tag = gn;
                node.Text = gn.entity.GetPropVal("name");
                node.LeftImages.Add(new BritezaObjectRef(gn.entity).GetImage(emImageSize.Small));
                lst.Add(node);
            }
            return lst;
        }

        /// <summary>
        /// Builds PdmDocumentRev graph nodes from plain names, with lifestate "0" and both flags
        /// on, the same defaults used for loaded and added files.
        /// </summary>
        private IList<BritezaGraphNode> _CreateFile(IList<string> _listFilename)
        {
            IList<BritezaGraphNode> lst = new List<BritezaGraphNode>();
            foreach (string _strName in _listFilename)
            {
                BritezaGraphNode gn = new BritezaGraphNode();
                gn.entity = new BritezaObject();
                gn.entity.type = "PdmDocumentRev";
                gn.entity.SetPropVal("name", _strName);
                gn.entity.SetPropVal("lifestate", "0");
                gn.entity.SetBoolPropVal("bCreate", true);
                gn.entity.SetBoolPropVal("bSchedule", true);
                lst.Add(gn);
            }
            return lst;
        }

        private void 删除ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_CurFolder == null)
                {
                    BritezaFormMessage.Show(this, "请选择文件夹！", emMessageType.Warn);
                    return;
                }
                // Selection is read from the grid helper. An empty selection warns and stops
                // before anything changes.
                IList<UltraGridRow> lst = BritezaUltraGridHelper.GetSelectedRows(ultraGridFile);
                if (lst == null || lst.Count == 0)
                {
                    BritezaFormMessage.Show(this, "请选择文件！", emMessageType.Warn);
                    return;
                }
                BritezaGraphNode gnodeFolder = m_CurFolder.Tag as BritezaGraphNode;
                if (lst != null && lst.Count > 0)
                {
                    // Each selected row removes only the first child whose type and name both
                    // match, compared without case. The grid is then refilled once from the
                    // remaining document children, after every selected row has been read.
                    for(int i = lst.Count - 1; i >=0;i--)
                    {
                        BritezaGraphNode gnFile = lst[i].Cells["绑定对象"].Value as BritezaGraphNode;
                        // The inner scan runs from the end of the children list, so among several
                        // children matching type and name without regard to case, the one nearest
                        // the end is removed. For example, children [a, A, b] with a selected row
                        // named a lose A at index 1.
                        for (int j = gnodeFolder.children.Count - 1; j >= 0; j--)
                        {
                            if (gnodeFolder.children[j].entity.type.Equals(gnFile.entity.type, StringComparison.CurrentCultureIgnoreCase) &&
                                gnodeFolder.children[j].entity.GetPropVal("name").Equals(gnFile.entity.GetPropVal("name"), StringComparison.CurrentCultureIgnoreCase))
                            {
                                gnodeFolder.children.RemoveAt(j);
                                break;
                            }
                        }
                    }
                    // Only the four document types are shown in the grid, matching the types
                    // ultraTree_MouseDown shows.
                    IList<BritezaGraphNode> listgn = gnodeFolder.children.Where(o =>
                    {
                        return o.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase) ||
                               o.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase) ||
                               o.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase) ||
                               o.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase);
                    }).ToList();

                    this.ultraGridFile.FillDataTable(listgn, true);
                    // The caption is recomputed from what remains. For example, three files with
                    // one deleted becomes name(2).
                    int iCount = _SetFileCount(gnodeFolder);
                    m_CurFolder.Text = string.Format("{0}({1})", gnodeFolder.entity.GetPropVal("name"), iCount.ToString());
                    m_bChanged = true;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 设置gridview显示为文件的计数
        /// </summary>
        /// <param name="_node"></param>
        /// <returns></returns>
        private int _SetFileCount(BritezaGraphNode _node)
        {
            // Counts direct children of the four document types. Subfolders, rights and files
            // inside subfolders are not counted. This count is what the folder captions show.
            return _node.children.Where(o =>
                {
                    return o.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase) ||
                           o.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase) ||
                           o.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase) ||
                           o.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase);
                }).Count();
        }

        /// <summary>
        /// Edits the rights of the first selected file only. No selection does nothing.
        /// </summary>
        private void 权限管理ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            IList<UltraGridRow> lstUltraGridRow = BritezaUltraGridHelper.GetSelectedRows(ultraGridFile);
            if (lstUltraGridRow == null || lstUltraGridRow.Count == 0)
            {
                return;
            }
            BritezaGraphNode gn = lstUltraGridRow.First().Cells["绑定对象"].Value as BritezaGraphNode;
            FormRightManagement frm = new FormRightManagement(gn, true, null);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                IList<BritezaGraphNode> lstgn = frm.GetLstObjMgr().Select(o =>
                {
                    return new BritezaGraphNode { entity = _ConvertObjMgr2Obj(o) };
                }).ToList();
                // Unlike the folder version, this replaces all of the file node's children with
                // the dialog's entries.
                gn.children = lstgn.ToList();
                // The right tree shows the new rights of this file, while the label still names
                // the last clicked folder.
                this._InitUltraTreeSelRight(lstgn);
                m_bChanged = true;
            }
        }
        #endregion

        #region mothod

        /// <summary>
        /// Any mouse button pressed on a node makes it m_CurFolder, so a right-click sets the
        /// target of the context menu that then opens. The grid shows the folder's documents and
        /// the right tree its rights.
        /// </summary>
        private void ultraTree_MouseDown(object sender,MouseEventArgs e)
        {
            try
            {
                UltraTree ultraTree = sender as UltraTree;
                UltraTreeNode node = ultraTree.GetNodeFromPoint(e.Location);
                if (node != null)
                {
                    node.Selected = true;
                    m_CurFolder = node;
                    ultraTreeSelRight.Nodes.Clear();
                    IList<BritezaGraphNode> lstSelTreeNode = new List<BritezaGraphNode>();
                    foreach (BritezaGraphNode gn in (m_CurFolder.Tag as BritezaGraphNode).children)
                    {
                        // Everything except SysDocumentRev is passed on. _InitUltraTreeSelRight
                        // keeps only SysRole, SysPerson and SysNonObjMgr and skips the rest, such
                        // as subfolders and PdmDocumentRev files.
                        if (!gn.entity.type.Equals("SysDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                        {
                            lstSelTreeNode.Add(gn);
                        }
                    }
                    this.ultraLabelRole.Text = string.Empty;
                    this._InitUltraTreeSelRight(lstSelTreeNode);
                    this._SetUTlabelText((m_CurFolder.Tag as BritezaGraphNode).entity);
                    IList<BritezaGraphNode> lstFile = ((m_CurFolder.Tag as BritezaGraphNode).children.Where(o =>
                        o.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase) ||
                         o.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase) ||
                        o.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase) ||
                         o.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase)
                        )).ToList();
                    this.ultraGridFile.FillDataTable(lstFile, true);
                }
                else
                {
                    (sender as UltraTree).SelectedNodes.Clear();
                    if ((sender as UltraTree).Name == ultraTreeFolder.Name)
                    {
                        m_CurFolder = null;

                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// If there are unsaved changes, the user is asked whether to save. Yes saves and closes,
        /// No closes without saving, and Cancel keeps the form open.
        /// </summary>
        private void FormFolderTemplateCfg_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (m_bChanged)
                {
                    DialogResult result = BritezaFormMessage.Show(this, "是否保存？", emMessageType.Question);
                    if (result == DialogResult.Yes)
                    {
                        this._SaveXml();
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // If _SaveXml throws, the error is shown here. e.Cancel stays false, so the form
                // still closes.
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// Builds the label text: a heading line, then the name cut to its first 10 characters plus
        /// an ellipsis when it is longer, and a folder marker for PdmFolder entities. For example,
        /// "ABCDEFGHIJKL" shows as "ABCDEFGHIJ…". A name of exactly 10 characters is shown whole.
        /// </summary>
        private void _SetUTlabelText(BritezaObject _selItem)
        {
            string aa = "";
            aa = "当前选择：";
            aa += "\r\n";
            if (_selItem.GetPropVal("name").Length > 10)
            {
                aa += _selItem.GetPropVal("name").Substring(0, 10);
                aa += "…";
            }
            else
            {
                aa += _selItem.GetPropVal("name");
            }
            if (_selItem.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
            {
                aa += "【文件夹】";
            }

            this.ultraLabelRole.Text = aa;
        }

        /// <summary>
        /// Turns a SysObjMgr entry from FormRightManagement into the entity it refers to, keeping
        /// its validity dates. An entry with both personid and classtype empty becomes the SysRole
        /// with id roleid. Any other entry becomes the SysPerson with id personid, and keeps
        /// rolename and roleid, which ReAddXmlElement writes. Entries of other types, such as
        /// SysNonObjMgr, are returned unchanged.
        /// </summary>
        private BritezaObject _ConvertObjMgr2Obj(BritezaObject _objMgr)
        {
            if (_objMgr.type.Equals("SysObjMgr", StringComparison.CurrentCultureIgnoreCase))
            {
                BritezaObject obj = new BritezaObject();
                WebPersistenceMgr webMTemp = new WebPersistenceMgr(null);
                if (string.IsNullOrEmpty(_objMgr.GetPropVal("personid")) && string.IsNullOrEmpty(_objMgr.GetPropVal("classtype")))
                {
                    obj.type = "SysRole";
                    obj.id = _objMgr.GetLongPropVal("roleid");
                    // The loaded object replaces obj, so the properties set afterwards go onto the
                    // loaded entity.
                    obj = webMTemp.Load<BritezaObject>(obj);
                }
                else
                {
                    obj.type = "SysPerson";
                    obj.id = _objMgr.GetLongPropVal("personid");
                    obj = webMTemp.Load<BritezaObject>(obj);
                    obj.SetPropVal("rolename", _objMgr.GetPropVal("rolename"));
                    obj.SetLongPropVal("roleid", _objMgr.GetLongPropVal("roleid"));
                }
                obj.SetPropVal("validstartdate", _objMgr.GetPropVal("validstartdate"));
                obj.SetPropVal("validenddate", _objMgr.GetPropVal("validenddate"));
                return obj;
            }
            else
            {
                return _objMgr;
            }
        }
        /// <summary>
        /// Rebuilds the right tree as three group nodes, for roles, persons and non-participant
        /// entries, each captioned with its count. Entries of any other type are skipped. The
        /// groups are filled through Nodes[0], [1] and [2], so the order in which they are added
        /// must match those indexes.
        /// </summary>
        private void _InitUltraTreeSelRight(IList<BritezaGraphNode> _lstSelRight)
        {
            IList<UltraTreeNode> lstRole = new List<UltraTreeNode>();
            IList<UltraTreeNode> lstPerson = new List<UltraTreeNode>();
            IList<UltraTreeNode> lstNonRight = new List<UltraTreeNode>();
            foreach (BritezaGraphNode _o in _lstSelRight)
            {
                UltraTreeNode node = new UltraTreeNode();
                node.Tag = _o;
                node.Text = _o.entity.GetPropVal("name");
                if (_o.entity.type.Equals("SysRole", StringComparison.CurrentCultureIgnoreCase))
                {
                    node.LeftImages.Add(new BritezaObjectRef(_o.entity).GetImage(emImageSize.Small));
                    lstRole.Add(node);
                    
                }
                if (_o.entity.type.Equals("SysPerson", StringComparison.CurrentCultureIgnoreCase))
                {
                    node.LeftImages.Add(new BritezaObjectRef(_o.entity).GetImage(emImageSize.Small));
                    lstPerson.Add(node);
                }
                if (_o.entity.type.Equals("SysNonObjMgr", StringComparison.CurrentCultureIgnoreCase))
                {
                    // Non-participant entries take their icon from a stand-alone object typed
                    // "*非参与人*", not from the entry itself.
                    node.LeftImages.Add(new BritezaObjectRef(new BritezaObject { type = "*非参与人*" }).GetImage(emImageSize.Small));
                    lstNonRight.Add(node);
                }
            }
            ultraTreeSelRight.Nodes.Clear();
            ultraTreeSelRight.Nodes.Add(new UltraTreeNode { Text = string.Format("已选角色({0})", lstRole.Count.ToString()) });
            ultraTreeSelRight.Nodes[0].Nodes.AddRange(lstRole.ToArray());
            ultraTreeSelRight.Nodes.Add(new UltraTreeNode { Text = string.Format("已选人员({0})", lstPerson.Count.ToString()) });
            ultraTreeSelRight.Nodes[1].Nodes.AddRange(lstPerson.ToArray());
            ultraTreeSelRight.Nodes.Add(new UltraTreeNode { Text = string.Format("已选非参与者权限({0})", lstNonRight.Count.ToString()) });
            ultraTreeSelRight.Nodes[2].Nodes.AddRange(lstNonRight.ToArray());
            ultraTreeSelRight.ExpandAll();
        }

        /// <summary>
        /// Shows a clicked node's children in the right tree and its name in the label, without
        /// changing m_CurFolder or the grid.
        /// </summary>
        private void ultraTreeFile_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                UltraTree ultraTree = sender as UltraTree;
                UltraTreeNode node = ultraTree.GetNodeFromPoint(e.Location);
                if (node != null)
                {
                    node.Selected = true;
                    this._InitUltraTreeSelRight((node.Tag as BritezaGraphNode).children);
                    this._SetUTlabelText((node.Tag as BritezaGraphNode).entity);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// On a right-click, selects the row under the pointer before showing contextMFile, so the
        /// delete and rights items act on the clicked row. The EventArgs is cast to MouseEventArgs,
        /// so this expects to be raised by a mouse click.
        /// </summary>
        private void ultraGridFile_Click(object sender, EventArgs e)
        {
            if ((e as MouseEventArgs).Button == MouseButtons.Right)
            {
                // Hit-tests the grid's element tree at the current mouse position. Only a cell
                // with a row changes the selection.
                Infragistics.Win.UIElement forRClick = this.ultraGridFile.DisplayLayout.UIElement.ElementFromPoint(new Point(ultraGridFile.DisplayLayout.UIElement.CurrentMousePosition.X,
                    ultraGridFile.DisplayLayout.UIElement.CurrentMousePosition.Y));

                if (forRClick.SelectableItem is Infragistics.Win.UltraWinGrid.UltraGridCell && ((forRClick.SelectableItem as Infragistics.Win.UltraWinGrid.UltraGridCell).Row != null))
                {
                    (forRClick.SelectableItem as Infragistics.Win.UltraWinGrid.UltraGridCell).Row.Selected = true;
                }

                this.contextMFile.Show(Control.MousePosition);
            }
        }
        /// <summary>
        /// UltraGrid MouseUp点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGridFile_MouseUp(object sender, MouseEventArgs e)
        {
            Infragistics.Win.UIElement forRClick = this.ultraGridFile.DisplayLayout.UIElement.ElementFromPoint(new Point(ultraGridFile.DisplayLayout.UIElement.CurrentMousePosition.X,
                ultraGridFile.DisplayLayout.UIElement.CurrentMousePosition.Y));
            if (forRClick != null)
            {
                if (forRClick.SelectableItem is Infragistics.Win.UltraWinGrid.UltraGridCell && ((forRClick.SelectableItem as Infragistics.Win.UltraWinGrid.UltraGridCell).Row != null))
                {
                    UltraGridRow row = (forRClick.SelectableItem as Infragistics.Win.UltraWinGrid.UltraGridCell).Row;
                    BritezaGraphNode gn = row.Cells["绑定对象"].Value as BritezaGraphNode;
                    // The two flags are joined before and after the update, so a change to either
                    // one shows as a different string.
                    string strOldFlags = gn.entity.GetPropVal("bCreate") + gn.entity.GetPropVal("bSchedule");
                    gn.entity.SetBoolPropVal("bCreate", Convert.ToBoolean((row.Cells.GetItem(0) as UltraGridCell).Text));
                    gn.entity.SetBoolPropVal("bSchedule", Convert.ToBoolean((row.Cells.GetItem(1) as UltraGridCell).Text));
                    // A changed tick marks the form changed, so closing asks to save.
                    m_bChanged |= strOldFlags != gn.entity.GetPropVal("bCreate") + gn.entity.GetPropVal("bSchedule");
                }
            }
        }

        #endregion

        
    }
}
