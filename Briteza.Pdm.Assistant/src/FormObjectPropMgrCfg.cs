/*
 * A Windows form for viewing and editing the server's property-configuration records, all of type
 * SysObjectPropCfg. On load it fills the editor's choice lists, then RefreshData queries every
 * record and shows the same object instances twice: as rows in the grid and as leaves in a
 * three-level tree. Clicking a grid row or a tree leaf stores that object in jobj and copies its
 * properties into the editor fields. Add, update, delete, move and the two reset buttons each
 * write to the server at once and then call RefreshData to redraw both views. The move buttons
 * work only from a tree selection, because only tree selection sets m_node.
 */
using System;
using System.Collections.Generic;
using Infragistics.Win.UltraWinTree;
using System.Windows.Forms;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.DataHandler;

namespace Briteza.Pdm.Assistant
{
    public partial class FormObjectPropMgrCfg : BritezaForm
    {
        /// <summary>
        /// InitializeComponent creates the controls and wires every handler, including Load and
        /// FormClosing. Nothing is read from the server until the Load handler runs.
        /// </summary>
        public FormObjectPropMgrCfg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When true, closing through the form or the close button asks whether to save before
        /// leaving.
        /// </summary>
        private bool m_bChanged = false;
        /// <summary>
        /// Holds objects queued for removal by _Save. It is created in Load and replaced with a
        /// fresh list after each successful save.
        /// </summary>
        private IList<BritezaObject> m_lstJobjDeleted; //删除的对象
        /// <summary>
        /// The object shown in the editor, set by a grid click or a tree selection. It is null when
        /// a root or group node is selected, because those nodes carry no tag. Update and Delete
        /// act on it.
        /// </summary>
        private BritezaObject jobj; //当前选中的对象
        
        /// <summary>
        /// Fills cmbType and the assembly list before the first RefreshData, so the editor has its
        /// choices ready when a record is first shown.
        /// </summary>
        private void FormPropMgrCfg_Load(object sender, EventArgs e)
        {
            try
            {
                cmbType.Items.Clear();

                // The items are added in Enum.GetValues order, which is ascending value order. A
                // list position can therefore serve as the WndType number when _GetObj sets
                // SelectedIndex.
                foreach (int i in Enum.GetValues(typeof(emPropertyGridValueType)))
                {
                    string val = Enum.GetName(typeof(emPropertyGridValueType), i);
                    cmbType.Items.Add(val);
                }

                // Only assembly names are listed here. Class names are added later by
                // cmbAssemblyname_SelectedIndexChanged, once an assembly has been picked.
                AssemblyHandler ah = new AssemblyHandler();
                foreach (string str in ah.GetAssemblyName())
                {
                    cmbAssemblyname.Items.Add(str);
                }

                // The deletion queue must exist before any save, because _Save returns early when
                // it is null.
                m_lstJobjDeleted = new List<BritezaObject>();
                RefreshData();
            }
            catch (Exception ex)
            {
				BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 刷新UI
        /// </summary>
        public void RefreshData()
        {
            try
            {
                // One query feeds both the grid and the tree. Each grid row's Tag and each tree
                // leaf's Tag therefore refer to the same object instance. Any exception is shown
                // to the user, and the views may then be left partly rebuilt.
                IList<BritezaObject> _lstJobj = _GetData();
                _FillData(_lstJobj);
                _GetTree(_lstJobj);
            }
            catch (Exception ex)
            {
				BritezaFormMessage.Show(this, ex);
            }

        }

        /// <summary>
        /// 查询获取表数据
        /// </summary>
        /// <returns></returns>
        private IList<BritezaObject> _GetData()
        {
            try
            {
                // Fetches every record of type SysObjectPropCfg, with no filter. The exception is
                // rethrown unchanged, so each caller decides how to report it.
                return (new WebQueryMgr()).QueryObject<BritezaObject>("SysObjectPropCfg");
            }
            catch (Exception)
            {
                
                throw;
            }
        }

        /// <summary>
        /// 将查询到的UI数据填充到界面
        /// </summary>
        /// <param name="_lstData"></param>
        private void _FillData(IList<BritezaObject> _lstData)
        {
            try
            {
                // The old rows are cleared first, so repeated refreshes never duplicate rows.
                dataObjectProp.Rows.Clear();
                foreach (var jobj in _lstData)
                {
                    int i = dataObjectProp.Rows.Add();
                    // The row keeps its source object in Tag. dataObjectProp_CellClick reads it
                    // back from there to select the record.
                    dataObjectProp.Rows[i].Tag = jobj;
                    dataObjectProp.Rows[i].Cells["名称"].Value = jobj.GetPropVal("name");
                    dataObjectProp.Rows[i].Cells["描述"].Value = jobj.GetPropVal("Description");
                    dataObjectProp.Rows[i].Cells["内部名称"].Value = jobj.GetPropVal("InnerName");
                    dataObjectProp.Rows[i].Cells["程序集名称"].Value = jobj.GetPropVal("assemblyname");
                    dataObjectProp.Rows[i].Cells["程序集类名"].Value = jobj.GetPropVal("assemblyclass");
                    dataObjectProp.Rows[i].Cells["程序集类自定义方法名"].Value = jobj.GetPropVal("AssemblyMethod");
                    dataObjectProp.Rows[i].Cells["程序集类自定义方法的参数"].Value = jobj.GetPropVal("AssemblyParam");
                    dataObjectProp.Rows[i].Cells["配置显示字段"].Value = jobj.GetPropVal("AssemblyDisName");
                    dataObjectProp.Rows[i].Cells["属性类"].Value = jobj.GetPropVal("ClassName");
                    dataObjectProp.Rows[i].Cells["字段"].Value = jobj.GetPropVal("PropName");
                    // The stored WndType number is used as a position in the array of enum names.
                    // For example, "9" picks the tenth name, which matches the value as long as
                    // the enum values run from 0 with no gaps. A value beyond the array raises an
                    // exception, which reaches RefreshData's handler.
                    string str = Enum.GetNames(typeof(emPropertyGridValueType))[System.Convert.ToInt32(jobj.GetPropVal("WndType"))];
                    dataObjectProp.Rows[i].Cells["文本框类型"].Value = str;
                    dataObjectProp.Rows[i].Cells["文本框内容"].Value = jobj.GetPropVal("WndMapData");
                    dataObjectProp.Rows[i].Cells["显示组名"].Value = jobj.GetPropVal("GroupName");
                    // Read with ConvertToBool, as the editor does, so "1" and "True" show 是.
                    if (CommonFunction.ConvertToBool(jobj.GetPropVal("IsEnable")))
                    {
                        dataObjectProp.Rows[i].Cells["是否可用"].Value = "是";
                    }
                    else { dataObjectProp.Rows[i].Cells["是否可用"].Value = "否"; }
                    if (CommonFunction.ConvertToBool(jobj.GetPropVal("IsReadOnly")))
                    {
                        dataObjectProp.Rows[i].Cells["是否只读"].Value = "是";
                    }
                    else { dataObjectProp.Rows[i].Cells["是否只读"].Value = "否"; }
                    if (CommonFunction.ConvertToBool(jobj.GetPropVal("IsAllowEmpty")))
                    {
                        dataObjectProp.Rows[i].Cells["是否可空"].Value = "是";
                    }
                    else { dataObjectProp.Rows[i].Cells["是否可空"].Value = "否"; }
                }
            }
            catch (Exception)
            {
                
                throw;
            }
        }

        /// <summary>
        /// 将UI数据展示在树状图上
        /// </summary>
        /// <param name="_lstData"></param>
        private void _GetTree(IList<BritezaObject> _lstData)
        {
            // The tree is rebuilt from scratch under one root node whose Tag is null. Selecting
            // the root therefore clears the editor.
            ultraTree.Nodes.Clear();
            // The level below the root comes from the part of InnerName before its first '_',
            // upper-cased. The next level is the full InnerName. For example, "Pdm_doc_default"
            // sits under "PDM", then under "Pdm_doc_default", then as a leaf named by the record's
            // Name. An InnerName with no '_' makes Substring throw, which RefreshData catches.
            UltraTreeNode _node = new UltraTreeNode("对象属性配置");            
            _node.Tag = null;
            ultraTree.Nodes.Add(_node);
            _node.Expanded = true;
            foreach (var obj in _lstData)
            {
                //扫描是否已存在该节点
                UltraTreeNode node = _ContainObj(obj.GetPropVal("InnerName").Substring(0,obj.GetPropVal("InnerName").IndexOf("_")).ToUpper(), _node);

                //扫描是否存在该节点
                UltraTreeNode _node1 = _ContainObj(obj.GetPropVal("InnerName"), node);

                // A leaf is keyed by the record id and carries the record in Tag. Only leaves lead
                // to a non-null jobj when selected.
                UltraTreeNode _node3 = _node1.Nodes.Add(obj.id.ToString(), obj.GetPropVal("Name"));
                _node3.Tag = obj;
            }            
        }

        /// <summary>
        /// 刷新节点
        /// </summary>
        /// <param name="_lstData"></param>
        /// <param name="_node"></param>
        private void _RefrashNode(IList<BritezaObject> _lstData, UltraTreeNode _node)
        {
            // Rebuilds one node's children from a list. It keeps only records whose innername
            // equals the node's text, compared without regard to case, and the node is left
            // expanded.
            _node.Nodes.Clear();
            _node.Expanded = true;

            foreach (var jobj in _lstData)
            {
                // Matching uses the node's Text. For this to work, the node must be an
                // InnerName-level node such as "Pdm_doc_default".
                if (string.Equals(_node.Text, jobj.GetPropVal("innername"), StringComparison.CurrentCultureIgnoreCase))
                {
                    UltraTreeNode _node1 = _node.Nodes.Add(jobj.id.ToString(), jobj.GetPropVal("Name"));
                    _node1.Tag = jobj;
                }
            }
        }

        /// <summary>
        /// 获取对象
        /// </summary>
        /// <param name="_jobj"></param>
        private void _GetObj(BritezaObject _jobj)
        {
            // A null object, which a root or group node gives, clears every editor field and
            // leaves the rest untouched.
            if (_jobj == null)
            {
                txtname.Text = "";
                txtdescript.Text = "";
                cmbInner1.Text = "";
                cmbInner2.Text = "";
                cmbInner3.Text = "";              
                cmbAssemblyname.Text = "";
                cmbAssemblyclass.Text = "";
                txtMethod.Text = "";
                txtAssemblyProp.Text = "";
                txtDisname.Text = "";
                txtClassName.Text = "";
                txtPropName.Text = "";
                cmbType.Text = "";
                txtData.Text = "";
                txtgroup.Text = "";
                cmbIsEnable.Text = "";
                cmbReadOnly.Text = "";
                cmbIsEmpty.Text = "";
                return;
            }

            // The fields are filled from jobj, the current selection that both callers set just
            // before the call.
            txtname.Text = jobj.GetPropVal("name");
            txtdescript.Text = jobj.GetPropVal("Description");
            string str = jobj.GetPropVal("InnerName");
            // InnerName must have at least three '_'-separated parts. With fewer, the index [2]
            // throws and the caller's handler reports it. Setting the three combos also fires
            // their change handlers, which rebuild txtInnername from them.
            cmbInner1.Text = str.Split('_')[0];
            cmbInner2.Text = str.Split('_')[1];
            cmbInner3.Text = str.Split('_')[2];            
            cmbAssemblyname.Text = jobj.GetPropVal("assemblyname");
            cmbAssemblyclass.Text = jobj.GetPropVal("assemblyclass");
            txtMethod.Text = jobj.GetPropVal("AssemblyMethod");
            txtAssemblyProp.Text = jobj.GetPropVal("AssemblyParam");
            txtDisname.Text = jobj.GetPropVal("AssemblyDisName");
            txtClassName.Text = jobj.GetPropVal("ClassName");
            txtPropName.Text = jobj.GetPropVal("PropName");
            // The WndType number is used directly as a list position, matching how Load filled
            // cmbType. A missing or non-numeric value either throws or selects the wrong entry.
            cmbType.SelectedIndex = System.Convert.ToInt32(jobj.GetPropVal("WndType"));
            txtData.Text = jobj.GetPropVal("WndMapData");
            txtgroup.Text = jobj.GetPropVal("GroupName");
            // Each flag is read through ConvertToBool and shown as 是 or 否, the only two items in
            // these drop-down lists.
            if (CommonFunction.ConvertToBool(jobj.GetPropVal("IsEnable")))
            {
                cmbIsEnable.Text = "是";
            }
            else
            {
                cmbIsEnable.Text = "否";
            }

            if (CommonFunction.ConvertToBool(jobj.GetPropVal("IsReadOnly")))
            {
                cmbReadOnly.Text = "是";
            }
            else
            {
                cmbReadOnly.Text = "否";
            }

            if (CommonFunction.ConvertToBool(jobj.GetPropVal("IsAllowEmpty")))
            {
                cmbIsEmpty.Text = "是";
            }
            else
            {
                cmbIsEmpty.Text = "否";
            }
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="_jobj"></param>
        private void _UpdateObj(BritezaObject _jobj)
        {
            // Copies the editor fields into jobj and then sends _jobj to the server. The only
            // caller, btnUpdate_Click, passes jobj, so both refer to the same selected object.
            List<BritezaObject> lstData = new List<BritezaObject>();


            jobj.SetPropVal("name", txtname.Text);
            jobj.SetPropVal("Description", txtdescript.Text);

            jobj.SetPropVal("assemblyname", cmbAssemblyname.Text);
            jobj.SetPropVal("assemblyclass", cmbAssemblyclass.Text);
            // InnerName comes from txtInnername, which the cmbInner handlers keep as the three
            // parts joined with '_'. The read-only text box is never typed into directly.
            jobj.SetPropVal("InnerName", txtInnername.Text);
            jobj.SetPropVal("AssemblyMethod", txtMethod.Text);
            jobj.SetPropVal("AssemblyParam", txtAssemblyProp.Text);
            jobj.SetPropVal("AssemblyDisName", txtDisname.Text);
            jobj.SetPropVal("ClassName", txtClassName.Text);
            jobj.SetPropVal("PropName", txtPropName.Text);

            // A type must be selected here, because SelectedItem is turned back into its enum
            // value by name. For example, the tenth name stores "9". btnAdd_Click, by contrast,
            // handles an empty selection.
            object objType = cmbType.SelectedItem;
            int val = (int)Enum.Parse(typeof(emPropertyGridValueType), objType.ToString(), true);
            jobj.SetPropVal("WndType", val.ToString());

            jobj.SetPropVal("WndMapData", txtData.Text);
            jobj.SetPropVal("GroupName", txtgroup.Text);

            // Anything other than 是, including an empty combo, stores the false form of the flag.
            if (cmbIsEnable.Text == "是")
            {
                jobj.SetPropVal("IsEnable", CommonFunction.ConvertToBool("True").ToString());
            }
            else
            {
                jobj.SetPropVal("IsEnable", CommonFunction.ConvertToBool("False").ToString());
            }

            if (cmbReadOnly.Text == "是")
            {
                jobj.SetPropVal("IsReadOnly", CommonFunction.ConvertToBool("True").ToString());
            }
            else
            {
                jobj.SetPropVal("IsReadOnly", CommonFunction.ConvertToBool("False").ToString());
            }

            if (cmbIsEmpty.Text == "是")
            {
                jobj.SetPropVal("IsAllowEmpty", CommonFunction.ConvertToBool("True").ToString());

            }
            else
            {
                jobj.SetPropVal("IsAllowEmpty", CommonFunction.ConvertToBool("False").ToString());
            }
            // The list holds just this one object. The loop below therefore makes one server
            // Update call.
            lstData.Add(_jobj);

            foreach (var jobj1 in lstData)
            {
                // After the update, the object takes the id and properties the server returns.
                // This keeps the local instance in step until RefreshData replaces it.
                var res2 = new WebPersistenceMgr().Update<BritezaObject>(jobj1);
                jobj1.id = res2.id;
                jobj1.AppendProp(res2.properties, true);
            }
        }

        /// <summary>
        /// 扫描list里是否包含某个节点，不包含则创建
        /// </summary>
        /// <param name="str"></param>
        /// <param name="_treeNode"></param>
        /// <returns></returns>
        private UltraTreeNode _ContainObj(string str, UltraTreeNode _treeNode)
        {
            // Finds a child of _treeNode whose text matches str without regard to case, and adds a
            // new child if none matches. _GetTree calls it twice per record, so records with the
            // same prefix and InnerName share group nodes.
            UltraTreeNode _node = null;
            foreach (var node in _treeNode.Nodes)
            {
                if (str.Equals(((UltraTreeNode)node).Text, StringComparison.CurrentCultureIgnoreCase))
                {
                    _node = ((UltraTreeNode)node);
                    break;
                }
            }
            // A new node gets str as its text, exactly as passed. At the first level that text is
            // already upper-cased by _GetTree.
            if (_node == null)
            {
                _node = _treeNode.Nodes.Add(str);
            }
            // Group nodes always end up with a null Tag, so selecting one clears the editor
            // instead of loading a record.
            _node.Tag = null;
            _node.Expanded = true;
            return _node;
        }

        private void _Save()
        {
            // With nothing queued, the method returns before resetting m_bChanged or refreshing.
            if (m_lstJobjDeleted == null) return;
            if (m_lstJobjDeleted.Count == 0) return;

            try
            {
                var msgMgr = new WebPersistenceMgr();
                foreach (var jobj in m_lstJobjDeleted)
                {
                    // Only objects with a non-zero id are sent for removal, the same test
                    // btnDelete_Click uses.
                    if (jobj.id != 0) msgMgr.Remove<BritezaObject>(jobj);
                }
                // The flag is cleared only after every removal has succeeded. If a removal throws,
                // the flag stays true and the next close asks again.
                m_bChanged = false;

                RefreshData();
                m_lstJobjDeleted = new List<BritezaObject>();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 创建属性对象
        /// </summary>
        /// <param name="_name"></param>
        /// <param name="_descript"></param>
        /// <param name="_innername"></param>
        /// <param name="_isenable"></param>
        /// <param name="_isreadonly"></param>
        /// <param name="_isempty"></param>
        /// <param name="_assemblyname"></param>
        /// <param name="_assemblyclass"></param>
        /// <param name="_assemblyMethod"></param>
        /// <param name="_assemblyParam"></param>
        /// <param name="_assemblyDisname"></param>
        /// <param name="_classname"></param>
        /// <param name="_propname"></param>
        /// <param name="_wndtype"></param>
        /// <param name="_wnddata"></param>
        /// <returns></returns>
        private BritezaObject _CreateProp(string _name, string _descript, string _innername,
            string _isenable, string _isreadonly, string _isempty,
            string _assemblyname, string _assemblyclass, string _assemblyMethod, string _assemblyParam, string _assemblyDisname,
            string _classname, string _propname, string _wndtype, string _wnddata,string _groupname)
        {
            // Builds an unsaved SysObjectPropCfg object from positional strings, with no id yet.
            // The flags are passed as "1" or "0", and WndType as a number in text form. The order
            // of the sixteen parameters must match the calls in _InitProp.
            BritezaObject jobj = new BritezaObject()
            {
                type = "SysObjectPropCfg"
            };
            jobj.SetPropVal("name", _name);
            jobj.SetPropVal("Description", _descript);
            jobj.SetPropVal("InnerName", _innername);
            jobj.SetPropVal("IsEnable", _isenable);
            jobj.SetPropVal("IsReadOnly", _isreadonly);
            jobj.SetPropVal("IsAllowEmpty", _isempty);
            jobj.SetPropVal("assemblyname", _assemblyname);
            jobj.SetPropVal("assemblyclass", _assemblyclass);
            jobj.SetPropVal("AssemblyMethod", _assemblyMethod);
            jobj.SetPropVal("AssemblyParam", _assemblyParam);
            jobj.SetPropVal("AssemblyDisName", _assemblyDisname);
            jobj.SetPropVal("ClassName", _classname);
            jobj.SetPropVal("PropName", _propname);
            jobj.SetPropVal("WndType", _wndtype);
            jobj.SetPropVal("WndMapData", _wnddata);
            jobj.SetPropVal("GroupName", _groupname);

            return jobj;
        }

        /// <summary>
        /// 初始化对象
        /// </summary>
        private void _InitProp()
        {
            // Every existing record whose lower-cased innername contains "pdm_" is removed before
            // the defaults are created. If a later Store fails, only the entries stored before the
            // failure remain.
            IList<BritezaObject> lstData = _GetData();
            WebPersistenceMgr msgMgr = new WebPersistenceMgr();
            foreach (var jobj in lstData)
            {
                // The "pdm_" test is a substring match, so it catches any InnerName containing
                // that text, not only ones starting with it.
                if (jobj.GetPropVal("innername").ToLower().Contains("pdm_"))
                {
                    msgMgr.Remove<BritezaObject>(jobj);
                }
            }
            lstData.Clear();

            // The wait indicator is stepped once for each stored record and finished after the
            // last one.
            WaitHelper _waitHelper = new WaitHelper();
            // The defaults cover three InnerNames: Pdm_doc_default, Pdm_folder_default and
            // Pdm_part_default. Each set maps fields of one property class, under the group name
            // 基本信息.
            lstData.Add(_CreateProp("名称*", "", "Pdm_doc_default", "1", "0", "0", "", "", "", "", "", "PdmDocumentRev", "name", "0", "","基本信息"));            
            lstData.Add(_CreateProp("文件代号", "", "Pdm_doc_default", "1", "0", "0", "", "", "", "", "", "PdmDocumentRev", "drawno", "0", "", "基本信息"));
            lstData.Add(_CreateProp("生命周期状态", "", "Pdm_doc_default", "1", "0", "0", "", "", "", "", "", "PdmDocumentRev", "LifeState", "0", "", "基本信息"));
            lstData.Add(_CreateProp("创建人", "", "Pdm_doc_default", "1", "1", "1", "", "", "", "", "", "PdmDocumentRev", "creator", "0", "", "基本信息"));
            lstData.Add(_CreateProp("创建时间", "", "Pdm_doc_default", "1", "1", "1", "", "", "", "", "", "PdmDocumentRev", "creationdate", "0", "", "基本信息"));
            lstData.Add(_CreateProp("描述", "", "Pdm_doc_default", "1", "0", "1", "", "", "", "", "", "PdmDocumentRev", "description", "9", "", "基本信息"));

            lstData.Add(_CreateProp("名称*", "", "Pdm_folder_default", "1", "0", "0", "", "", "", "", "", "PdmFolder", "name", "0", "", "基本信息"));
            lstData.Add(_CreateProp("文件代号", "", "Pdm_folder_default", "1", "0", "0", "", "", "", "", "", "PdmFolder", "drawno", "0", "", "基本信息"));
            lstData.Add(_CreateProp("图纸编号", "", "Pdm_folder_default", "1", "0", "0", "", "", "", "", "", "PdmFolder", "identityno", "0", "", "基本信息"));
            lstData.Add(_CreateProp("零件图号", "", "Pdm_folder_default", "1", "0", "0", "", "", "", "", "", "PdmFolder", "itemno", "0", "", "基本信息"));
            lstData.Add(_CreateProp("零件名称", "", "Pdm_folder_default", "1", "0", "0", "", "", "", "", "", "PdmFolder", "itemname", "0", "", "基本信息"));
            lstData.Add(_CreateProp("生命周期状态", "", "Pdm_folder_default", "1", "0", "0", "", "", "", "", "", "PdmFolder", "LifeState", "0", "", "基本信息"));
            lstData.Add(_CreateProp("创建人", "", "Pdm_folder_default", "1", "1", "1", "", "", "", "", "", "PdmFolder", "creator", "0", "", "基本信息"));
            lstData.Add(_CreateProp("创建时间", "", "Pdm_folder_default", "1", "1", "1", "", "", "", "", "", "PdmFolder", "creationdate", "0", "", "基本信息"));
            lstData.Add(_CreateProp("描述", "", "Pdm_folder_default", "1", "0", "1", "", "", "", "", "", "PdmFolder", "description", "9", "", "基本信息"));

            lstData.Add(_CreateProp("名称*", "", "Pdm_part_default", "1", "0", "0", "", "", "", "", "", "plmPart", "name", "0", "", "基本信息"));
            lstData.Add(_CreateProp("图号*", "", "Pdm_part_default", "1", "0", "0", "", "", "", "", "", "plmPart", "IdentityNo", "0", "", "基本信息"));
            lstData.Add(_CreateProp("规格", "", "Pdm_part_default", "1", "0", "1", "", "", "", "", "", "plmPart", "Specification", "0", "", "基本信息"));
            lstData.Add(_CreateProp("描述", "", "Pdm_part_default", "1", "0", "0", "", "", "", "", "", "plmPart", "Description", "9", "", "基本信息"));
            // This entry uses WndType "1" and gives WndMapData as a semicolon-separated list of
            // code:label pairs for the choices.
            lstData.Add(_CreateProp("零件类型", "", "Pdm_part_default", "1", "0", "0", "", "", "", "", "", "plmPart", "SourceType", "1", "A:外购件;B:自制件;C:标准件;D:外协件;", "基本信息"));
            lstData.Add(_CreateProp("创建人", "", "Pdm_part_default", "1", "1", "1", "", "", "", "", "", "plmPart", "creator", "0", "", "基本信息"));
            lstData.Add(_CreateProp("创建时间", "", "Pdm_part_default", "1", "1", "1", "", "", "", "", "", "plmPart", "creationdate", "0", "", "基本信息"));

            // Each default is stored one at a time. The id and properties the server returns are
            // merged back into the local object.
            foreach (var jobj in lstData)
            {
                var res2 = msgMgr.Store<BritezaObject>(jobj);
                jobj.id = res2.id;
                jobj.AppendProp(res2.properties, true);                
                _waitHelper.StepIt();
            }
            _waitHelper.Finish();
        }

        /// <summary>
        /// 界面关闭时触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormMaintainPackageDB_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // The prompt appears only when something has changed. Answering No closes the form
                // without saving.
                if (m_bChanged && MessageBox.Show("内容有改动，是否保存？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    _Save();
                }
            }
            catch (ITMException exc)
            {
                // Only an ITMException keeps the form open. Any other exception is shown, and the
                // form closes anyway.
                e.Cancel = true;
				BritezaFormMessage.Show(this, exc);
            }
            catch (Exception ex)
            {
				BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // The same question as in FormClosing. The flag is cleared before Close so that
                // FormClosing does not ask a second time.
                if (m_bChanged)
                {
                    if (MessageBox.Show("内容有改动，是否保存？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        _Save();
                    }
                    // If _Save threw, control has already jumped to the catch. The form then stays
                    // open with the flag still set.
                    m_bChanged = false;
                    this.Close();
                }
                else
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
				BritezaFormMessage.Show(this, ex);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Saves without asking. The finally block closes the form even when the save
                // fails, and FormClosing may then ask again because m_bChanged is still true.
                _Save();
            }
            catch (Exception ex)
            {
				BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                // Runs after both success and failure. Close still passes through FormClosing.
                this.Close();
            }
        }

        private void 新建ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The grid and the tree share this context menu. Choosing it empties the editor so
                // Add can start from blank fields, and it does not change jobj.
                _clear();
            }
            catch (Exception ex)
            {
				BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 新建属性配置（Ribbon 按钮）：按当前的属性配置打开 FormCreateNewPropCfg。
        /// 对象（属性类）-> 其属性配置行，条件（内部名称的最后一段）-> 属性配置行，属性配置（内部名称）-> 其属性行。
        /// </summary>
        public void CreateNewPropCfg()
        {
            // Groups the current records in three ways for FormCreateNewPropCfg. For example, the
            // record Pdm_doc_default / PdmDocumentRev goes under key "PdmDocumentRev" in the first
            // map, "default" in the second and "Pdm_doc_default" in the third. Null InnerName and
            // ClassName values become empty keys.
            Dictionary<string, BritezaGraphNode> dicObjectProp = new Dictionary<string, BritezaGraphNode>();
            Dictionary<string, IList<BritezaObject>> dictCondition = new Dictionary<string, IList<BritezaObject>>();
            Dictionary<string, IList<BritezaObject>> dictProp = new Dictionary<string, IList<BritezaObject>>();
            foreach (BritezaObject obj in _GetData())
            {
                string strInner = obj.GetPropVal("InnerName") ?? "", strClass = obj.GetPropVal("ClassName") ?? "";
                if (!dicObjectProp.ContainsKey(strClass))
                {
                    dicObjectProp[strClass] = new BritezaGraphNode();
                }
                // Each record becomes a child graph node of its class's node, with the record held
                // in entity.
                dicObjectProp[strClass].AddChildNode(new BritezaGraphNode { entity = obj });
                // Takes the text after the last '_'. With no '_', LastIndexOf gives -1, so the
                // start index is 0 and the whole InnerName is used.
                string strCondition = strInner.Substring(strInner.LastIndexOf('_') + 1);
                if (!dictCondition.ContainsKey(strCondition))
                {
                    dictCondition[strCondition] = new List<BritezaObject>();
                }
                dictCondition[strCondition].Add(obj);
                if (!dictProp.ContainsKey(strInner))
                {
                    dictProp[strInner] = new List<BritezaObject>();
                }
                dictProp[strInner].Add(obj);
            }
            // The dialog is modal. This method neither refreshes the grid nor reads anything back
            // afterwards.
            new FormCreateNewPropCfg(dicObjectProp, dictCondition, dictProp).ShowDialog();
        }


        /// <summary>
        /// 初始化 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRemark_Click(object sender, EventArgs e)
        {
            try
            {
                if(MessageBox.Show("初始化配置将会删除自定义数据，请谨慎操作！\n                     您确定要初始化吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Stop)== DialogResult.Yes)
                {
                    // The reset is done on the server, after which both views are reloaded from
                    // the new records.
                    new WebObjectPropCfgMgr().ObjectPropCfgInit();
                    RefreshData();
                    MessageBox.Show("初始化完成");
                }                
            }
            catch (Exception ex)
            {
				BritezaFormMessage.Show(this, ex);
            }
        }


        /// <summary>
        /// 单击数据获取数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataObjectProp_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Reads the object from the row's Tag, which _FillData set. If no cell is
                // selected, the index throws and the exception is shown.
                jobj = dataObjectProp.SelectedCells[0].OwningRow.Tag as BritezaObject;
                _GetObj(jobj);
            }
            catch (Exception ex)
            {
				BritezaFormMessage.Show(this, ex);
            }
        }

        //选择dll名后匹配类名
        private void cmbAssemblyname_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The old class list is cleared first so that classes from an earlier assembly never
            // remain. Failures are ignored, which leaves the list empty.
            cmbAssemblyclass.Items.Clear();
            try
            {                
                AssemblyHandler aa = new AssemblyHandler();
                foreach (string str in aa.GetClassName(cmbAssemblyname.Text).ClassName )
                {
                    cmbAssemblyclass.Items.Add(str);
                }
            }
            catch { }
        }

        //修改对象
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                // Requires jobj to hold a record, which means a grid row or a tree leaf must be
                // selected. The server is updated at once, before the views reload.
                _UpdateObj(jobj);
                RefreshData();
            }
            catch (Exception ex)
            {
				BritezaFormMessage.Show(this, ex);
            }

        }


        /// <summary>
        /// 删除对象
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {                
                // Deletion goes to the server right away and does not pass through the
                // m_lstJobjDeleted queue. A record with id 0 is skipped, but the views still
                // refresh.
                WebPersistenceMgr msgMgr = new WebPersistenceMgr();
                if (jobj.id != 0)
                {
                    msgMgr.Remove<BritezaObject>(jobj);
                }                
                // The views reload before the editor is cleared, so the deleted record no longer
                // appears in either view.
                RefreshData();                
                _clear();                
            }
            catch (Exception ex)
            {
				BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Unlike the null branch of _GetObj, this also clears txtInnername directly. It leaves
        /// jobj and m_node unchanged.
        /// </summary>
        private void _clear()
        {
            txtname.Text = "";
            txtdescript.Text = "";
            cmbInner1.Text = "";
            cmbInner2.Text = "";
            cmbInner3.Text = "";
            txtInnername.Text = "";
            cmbAssemblyname.Text = "";
            cmbAssemblyclass.Text = "";
            txtMethod.Text = "";
            txtAssemblyProp.Text = "";
            txtDisname.Text = "";
            txtClassName.Text = "";
            txtPropName.Text = "";
            cmbType.Text = "";
            txtData.Text = "";
            txtgroup.Text = "";
            cmbIsEnable.Text = "";
            cmbReadOnly.Text = "";
            cmbIsEmpty.Text = "";
        }

        //添加对象
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                List<BritezaObject> lstData = new List<BritezaObject>();

                // This local jobj hides the field of the same name. Adding a record therefore
                // leaves the current selection unchanged.
                BritezaObject jobj = new BritezaObject()
                {
                    type = "SysObjectPropCfg"
                };

                jobj.SetPropVal("name", txtname.Text);
                jobj.SetPropVal("Description", txtdescript.Text);
               
                jobj.SetPropVal("assemblyname", cmbAssemblyname.Text);
                jobj.SetPropVal("assemblyclass", cmbAssemblyclass.Text);
                jobj.SetPropVal("InnerName", txtInnername.Text);
                jobj.SetPropVal("AssemblyMethod", txtMethod.Text);
                jobj.SetPropVal("AssemblyParam", txtAssemblyProp.Text);
                jobj.SetPropVal("AssemblyDisName", txtDisname.Text);
                jobj.SetPropVal("ClassName", txtClassName.Text);
                jobj.SetPropVal("PropName", txtPropName.Text);
                // With no type chosen, WndType is stored as null. When read back, the grid and
                // editor use it as a list position.
                if (cmbType.SelectedItem == null)
                {
                    jobj.SetPropVal("WndType", null);
                }
                else {
                    object objType = cmbType.SelectedItem;
                    int val = (int)Enum.Parse(typeof(emPropertyGridValueType), objType.ToString(), true);
                    jobj.SetPropVal("WndType", val.ToString());
                }                
                jobj.SetPropVal("WndMapData", txtData.Text);
                jobj.SetPropVal("GroupName", txtgroup.Text);

                if (cmbIsEnable.Text == "是")
                {
                    jobj.SetPropVal("IsEnable", CommonFunction.ConvertToBool("True").ToString());
                }
                else
                {
                    jobj.SetPropVal("IsEnable", CommonFunction.ConvertToBool("False").ToString());
                }

                if (cmbReadOnly.Text == "是")
                {
                    jobj.SetPropVal("IsReadOnly", CommonFunction.ConvertToBool("True").ToString());
                }
                else
                {
                    jobj.SetPropVal("IsReadOnly", CommonFunction.ConvertToBool("False").ToString());
                }

                if (cmbIsEmpty.Text == "是")
                {
                    jobj.SetPropVal("IsAllowEmpty", CommonFunction.ConvertToBool("True").ToString());

                }
                else
                {
                    jobj.SetPropVal("IsAllowEmpty", CommonFunction.ConvertToBool("False").ToString());
                }
                lstData.Add(jobj);

                foreach (var jobj1 in lstData)
                {
                    // Store creates the record. The returned id and properties are merged into the
                    // local object, which RefreshData then replaces.
                    var res2 = new WebPersistenceMgr().Store<BritezaObject>(jobj1);
                    jobj1.id = res2.id;
                    jobj1.AppendProp(res2.properties, true);
                }
                // The new record is not selected afterwards, and the editor keeps the entered
                // values.
                RefreshData();
            }
            catch (Exception ex)
            {
				BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// The tree node last selected. Both move buttons need it, and both reset it to null when
        /// they finish.
        /// </summary>
        private UltraTreeNode m_node;
        /// <summary>
        /// 单击树状图获取数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraTree_AfterSelect(object sender, SelectEventArgs e)
        {
            try
            {                
                // Only the first selected node is used. If the selection is empty, the index
                // throws, and the empty catch ignores it.
                m_node = e.NewSelections[0];
                // A group node's null Tag makes jobj null, which clears the editor.
                jobj = m_node.Tag as BritezaObject;
                _GetObj(jobj);
            }
            catch { }
        }


        /// <summary>
        /// 下拉框选择拼接到属性类内部名称框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbInner1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try {
                // Joins the three parts with '_'. For example, Pdm, doc and default give
                // "Pdm_doc_default", and three empty parts give "__".
                txtInnername.Text = cmbInner1.Text + "_"+ cmbInner2.Text +"_"+ cmbInner3.Text;
                
            }
            catch (Exception ex)
            {
				BritezaFormMessage.Show(this, ex);
            }
        }

        private void cmbInner2_SelectedIndexChanged(object sender, EventArgs e)
        {
            try {
                
                txtInnername.Text = cmbInner1.Text + "_" + cmbInner2.Text + "_" + cmbInner3.Text;                
            }
            catch (Exception ex)
            {
				BritezaFormMessage.Show(this, ex);
            }
        }

        private void cmbInner3_SelectedIndexChanged(object sender, EventArgs e)
        {
            try {
                txtInnername.Text = cmbInner1.Text + "_" + cmbInner2.Text + "_" + cmbInner3.Text;                
            }
            catch (Exception ex)
            {
				BritezaFormMessage.Show(this, ex);
            }
        }

        private void cmbInner3_TextChanged(object sender, EventArgs e)
        {
            try {
                // cmbInner3 accepts free text, unlike the other two drop-down lists. Typing into
                // it therefore rebuilds txtInnername as well.
                txtInnername.Text = cmbInner1.Text + "_" + cmbInner2.Text + "_" + cmbInner3.Text;
            }
            catch (Exception ex)
            {
				BritezaFormMessage.Show(this, ex);
            }
        }



        /// <summary>
        /// 上移（与同属性类的前一条配置交换位置）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                // Moving needs a selected tree node that is not the root. Group nodes pass this
                // test but carry no object.
                WebPersistenceMgr msgMgr = new WebPersistenceMgr();
                //判断选中的节点是否是最外层节点
                if (m_node != null && m_node.Parent != null)
                {
                    // 拿到选中数据
                    var propCurrData = m_node.Tag as BritezaObject;
                    // 拿到所有配置数据
                    var propData = _GetData();
                    // Only entries with the same ClassName (ignoring case) take part, kept in
                    // query order, so a move changes order within one class only. The selected tag
                    // comes from an earlier query. IndexOf finds it only if BritezaObject
                    // compares equal across queries; otherwise index is -1 and nothing moves.
                    var propDataTemp = new List<BritezaObject>();
                    
                    // The records are filtered by classname, not by InnerName.
                    foreach (var objRef in propData)
                    {
                        if (string.Equals(objRef.GetPropVal("classname"), propCurrData.GetPropVal("classname"), StringComparison.CurrentCultureIgnoreCase))
                        {
                            propDataTemp.Add(objRef);
                        }
                    }
                    //拿到选中数据的下标
                    int index = propDataTemp.IndexOf(m_node.Tag as BritezaObject);
                    // 如果下标小于0，则表示没有找到；等于0时表示已经是第一条，无需上移
                    if (index <= 0) return;

                    //如果下标大于零，则执行上移操作
                    //先删除现有的数据
                    msgMgr.Remove<BritezaObject>(propCurrData);
                    // The swap removes both records and stores two new objects, each using the
                    // other's id. For example, if A has id 5 and the selected B has id 7, id 5
                    // then carries B's properties and id 7 carries A's properties.
                    var jobj = propDataTemp[index-1];
                    msgMgr.Remove<BritezaObject>(jobj);

                    // A fresh object is built rather than reusing the removed one. It gets only
                    // the id and a copy of the other record's properties.
                    var data = new BritezaObject()
                    {
                        type = "SysObjectPropCfg"
                    };
                    data.id = jobj.id;
                    data.AppendProp(propCurrData.properties, true);
                    //将交换后的数据更新到服务器
                    msgMgr.Store<BritezaObject>(data);

                    var dataOld = new BritezaObject()
                    {
                        type = "SysObjectPropCfg"
                    };
                    dataOld.id = propCurrData.id;
                    dataOld.AppendProp(jobj.properties, true);
                    //将交换后的数据更新到服务器
                    msgMgr.Store<BritezaObject>(dataOld);
                }
            }
            catch (Exception ex)
            {
				BritezaFormMessage.Show(this, ex);
            }
            finally{
                // The finally block runs even after the early return above. The views reload, the
                // editor clears and m_node resets, so another move needs a fresh tree selection.
                RefreshData();
                _clear();
                m_node = null;
            }
        }

        /// <summary>
        /// 下移（与同属性类的后一条配置交换位置）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonMoveDown_Click(object sender, EventArgs e)
        {
            try
            {
                WebPersistenceMgr msgMgr = new WebPersistenceMgr();
                //判断选中的节点是否是最外层节点
                if (m_node != null && m_node.Parent != null)
                {
                    // 拿到选中数据
                    var propCurrData = m_node.Tag as BritezaObject;
                    // 拿到所有配置数据
                    var propData = _GetData();
                    // Works like move up, restricted to records with the same classname. The
                    // selected record swaps with the one that follows it in query order.
                    var propDataTemp = new List<BritezaObject>();

                    foreach (var objRef in propData)
                    {
                        if (string.Equals(objRef.GetPropVal("classname"), propCurrData.GetPropVal("classname"), StringComparison.CurrentCultureIgnoreCase))
                        {
                            propDataTemp.Add(objRef);
                        }
                    }
                    //拿到选中数据的下标
                    int index = propDataTemp.IndexOf(propCurrData);
                    // 如果下标小于0，则表示没有找到；大于等于最后一条的下标，则表示已经是最后一条，无需下移
                    if (index < 0 || index >= propDataTemp.Count - 1) return;

                    // 如果下标小于propDataTemp.Count - 1 ，则执行下移操作
                    //先删除现有的数据
                    msgMgr.Remove<BritezaObject>(propCurrData);
                    // The bounds check above stops when index + 1 would pass the end. With three
                    // entries, index 2 returns early and index 1 swaps with 2.
                    var jobj = propDataTemp[index + 1];
                    msgMgr.Remove<BritezaObject>(jobj);

                    // The selected record's id now carries the next record's properties. The Store
                    // below gives the next record's id the selected record's properties.
                    var data = new BritezaObject()
                    {
                        type = "SysObjectPropCfg"
                    };
                    data.id = propCurrData.id;
                    data.AppendProp(jobj.properties, true);
                    //将交换后的数据更新到服务器
                    msgMgr.Store<BritezaObject>(data);

                    var dataNew = new BritezaObject()
                    {
                        type = "SysObjectPropCfg"
                    };
                    dataNew.id = jobj.id;
                    dataNew.AppendProp(propCurrData.properties, true);
                    //将交换后的数据更新到服务器
                    msgMgr.Store<BritezaObject>(dataNew);
                }
            }
            catch (Exception ex)
            {
				BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                // Reloads and clears in every case, including when no move was made.
                RefreshData();
                _clear();
                m_node = null;
            }
        }

        /// <summary>
        /// 当前服务器的配置保存为持久化配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaveToFactorySetting_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show("确定要将当前配置保存到初始化吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                {
                    // The server copies its current records into its reset set. btnRemark_Click
                    // later restores that set through ObjectPropCfgInit.
                    new WebObjectPropCfgMgr().ObjectPropCfgUpdateFactorySetting();
                    RefreshData();
                    MessageBox.Show("保存到初始化完成");
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
    }
}
