/*
 * Edits the server's list of SysObjectUICfg records, each of which ties a name and an inner name
 * to an assembly and a class in it. Load fills the assembly combo and calls RefreshData, which
 * queries every record and rebuilds both the grid and a tree grouped by inner name. Picking a grid
 * row or tree leaf stores the record in the jobj field and shows it in the editor fields. Add,
 * update, delete and the two move buttons write to the server straight away and then refresh. Init
 * replaces the records whose inner name contains "pdm_" with a fixed default set, and OK reloads
 * SingleFormUICfg before closing.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System;
using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.Global;
using Briteza.Pdm.Configuration;
using Briteza.Base.DataHandler;
using Infragistics.Win.UltraWinTree;
using Briteza.Pdm.ObjectRef;

namespace Briteza.Pdm.Assistant
{
    public partial class FormObjectUIMgrCfg : BritezaForm
    {
        public FormObjectUIMgrCfg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Prepares the editor once: the init button for the system account, the assembly list and
        /// the deletion list, then the first data load. Any failure is shown in a message and the
        /// form stays open.
        /// </summary>
        private void FormObjectUIMgrCfg_Load(object sender, EventArgs e)
        {
            try
            {
                // The name is lower-cased first, so "System" or "SYSTEM" also disables the init
                // button.
                if (Briteza.Base.CommonDataInfo.BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("name").ToLower().Equals("system"))
                {
                    this.btnRemark.Enabled = false;
                }
                // Only the assembly names are loaded here. The class combo is filled later by
                // cmbAssemblyname_SelectedIndexChanged, once an assembly is picked.
                AssemblyHandler cl = new AssemblyHandler();
                List<string> assembly = cl.GetAssemblyName();
                foreach (string assembl in assembly)
                {
                    this.cmbAssemblyname.Items.Add(assembl);
                }
                // _Save reads this list, so it is created before any save can run.
                this.m_lstJobjDeleted = new List<BritezaObject>();
                RefreshData();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// When true, cancel and closing ask whether to save, and _Save sets it back to false.
        /// </summary>
        private bool m_bChanged;
        /// <summary>
        /// Records queued for _Save to remove from the server. _Save skips entries whose id is 0
        /// and replaces the list after a successful pass.
        /// </summary>
        private IList<BritezaObject> m_lstJobjDeleted;
        /// <summary>
        /// The record currently selected from the grid or the tree, or null. Update and delete act
        /// on it, and clearing the editor fields leaves it unchanged.
        /// </summary>
        BritezaObject jobj = null;         
        /// <summary>
        /// The tree node last selected. The move buttons act only when it has a parent, and they
        /// reset it to null afterwards.
        /// </summary>
        UltraTreeNode m_node=null;
        /// <summary>
        /// Re-queries the server and rebuilds the grid and the tree from the same list, so the two
        /// views always show the same records. Errors are shown here and not passed on to the
        /// caller.
        /// </summary>
        public void RefreshData()
        {
            try
            {
                IList<BritezaObject> _lstData = _GetData();
                _FillData(_lstData);
                _GetTree(_lstData); 
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <returns></returns>
        private IList<BritezaObject> _GetData()
        {
            try
            {
                // Fetches every record of type SysObjectUICfg. Any exception goes to the caller
                // unchanged.
                WebQueryMgr wqmgr = new WebQueryMgr(null);
                return wqmgr.QueryObject<BritezaObject>("SysObjectUICfg");
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary> 
        /// 对象界面配置
        /// </summary>
        /// <param name="_lstData"></param>
        private void _FillData(IList<BritezaObject> _lstData)
        {
            try
            {
                // Existing rows are removed first, so each refresh shows exactly one row per
                // record returned.
                this.dataObjectUI.Rows.Clear();
                foreach (BritezaObject jobj in _lstData)
                {
                    int index = this.dataObjectUI.Rows.Add();
                    // The row keeps the record itself, and dataObjectUI_CellClick reads it back
                    // from here.
                    this.dataObjectUI.Rows[index].Tag = jobj;
                    this.dataObjectUI.Rows[index].Cells["名称"].Value = jobj.GetPropVal("name");
                    this.dataObjectUI.Rows[index].Cells["描述"].Value = jobj.GetPropVal("Description");
                    this.dataObjectUI.Rows[index].Cells["内部名称"].Value = jobj.GetPropVal("InnerName");
                    this.dataObjectUI.Rows[index].Cells["程序集名称"].Value = jobj.GetPropVal("assemblyname");
                    this.dataObjectUI.Rows[index].Cells["程序集类名"].Value = jobj.GetPropVal("assemblyclass");
                    // Read with ConvertToBool, as the editor does, so "1" and "True" show "是".
                    if (CommonFunction.ConvertToBool(jobj.GetPropVal("IsEnable")))
                    {
                        this.dataObjectUI.Rows[index].Cells["是否可用"].Value = "是";
                    }
                    else
                    {
                        this.dataObjectUI.Rows[index].Cells["是否可用"].Value = "否";
                    }
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary> 
        ///Tree区对象界面配置
        /// </summary>
        /// <param name="_lstData"></param>
        private void _GetTree(IList<BritezaObject> _lstData)
        {
            // The tree has three levels under the root: an upper-cased prefix group, then the full
            // inner name, then one leaf per record.
            this.ultraTree.Nodes.Clear();
            // The root and the group nodes carry a null Tag, so selecting them clears the editor
            // through _GetObj.
            UltraTreeNode My = new UltraTreeNode("对象界面配置");
            My.Tag = null;
            this.ultraTree.Nodes.Add(My);
            My.Expanded = true;
            foreach (BritezaObject jobj in _lstData)
            {
                // The prefix is the text before the last underscore, upper-cased. "Pdm_文档" gives
                // "PDM", and "Pdm_ObjProp_Default" gives "PDM_OBJPROP". An inner name with no
                // underscore makes Substring throw, and RefreshData shows the error with the tree
                // only partly built.
                string s = jobj.GetPropVal("InnerName").Substring(0, jobj.GetPropVal("InnerName").LastIndexOf("_")).ToUpper();
                UltraTreeNode _node = _ContainObj(s, My);
                UltraTreeNode _Node2 = _ContainObj(jobj.GetPropVal("InnerName"), _node);
                // Leaves are keyed by the record id and show the record's Name. Only leaves carry
                // a record in their Tag.
                UltraTreeNode node = _Node2.Nodes.Add(jobj.id.ToString(), jobj.GetPropVal("Name"));
                node.Tag = jobj;  
            }
        }

        /// <summary>
        /// 界面选择显示
        /// </summary>
        /// <param name="_jobj"></param>
        private void _GetObj(BritezaObject _jobj)
        {
            // A null record means a root or group node, or an empty selection, so every editor
            // field is blanked.
            if (_jobj == null)
            {
                this.textname.Text = "";
                this.textdescript.Text = "";
                this.cmbInner.Text = "";
                this.cmbInner2.Text = "";
                this.textInnername.Text = "";
                this.cmbAssemblyclass.Text = "";
                this.cmbAssemblyname.Text = "";
                this.cmbIsEnable.Text = "";
                return;
            }
            this.textname.Text = jobj.GetPropVal("name");
            this.textdescript.Text = jobj.GetPropVal("Description");
            string  innername = jobj.GetPropVal("InnerName");
            string[] spit = innername.Split(new string[] { "_" }, StringSplitOptions.RemoveEmptyEntries);
            // Only three-part names fill the two inner-name combos. "Pdm_ObjProp_Default" gives
            // "Pdm" and "ObjProp_Default", while the default "Pdm_default" has two parts and leaves
            // them empty; the full name and the other fields are shown for every record.
            this.cmbInner.Text = spit.Length == 3 ? spit[0] : "";
            this.cmbInner2.Text = spit.Length == 3 ? spit[1]+"_"+spit[2] : "";
            // This runs after both combos are set, because changing their selection fires the
            // SelectedIndexChanged handlers, which rebuild this text from the combos. Setting it
            // last keeps the stored full name.
            this.textInnername.Text = innername;
            this.cmbAssemblyname.Text = jobj.GetPropVal("assemblyname");
            this.cmbAssemblyclass.Text = jobj.GetPropVal("assemblyclass");
            if (CommonFunction.ConvertToBool(jobj.GetPropVal("IsEnable")))
            {
                this.cmbIsEnable.Text = "是";
            }
            else
            {
                this.cmbIsEnable.Text = "否";
            }
        }

        private void _UpdateObj(BritezaObject _jobj)
        {
            List<BritezaObject> lstjobj = new List<BritezaObject>();
            // Copies the editor fields onto the record and sends it to the server. The validation
            // in btnUpdate_Click runs before this is called.
            _jobj.SetPropVal("Name", this.textname.Text);
            _jobj.SetPropVal("Description", this.textdescript.Text);
            _jobj.SetPropVal("InnerName", this.textInnername.Text);
            _jobj.SetPropVal("AssemblyName", this.cmbAssemblyname.Text);
            _jobj.SetPropVal("AssemblyClass",this.cmbAssemblyclass.Text );
            // The enabled flag is saved as the text of the converted value for "True" or "False",
            // chosen by whether the combo reads "是".
            if (this.cmbIsEnable.Text == "是")
            {
                this.jobj.SetPropVal("IsEnable", CommonFunction.ConvertToBool("True").ToString());
            }
            else
            {
                this.jobj.SetPropVal("IsEnable", CommonFunction.ConvertToBool("False").ToString());
            }
            lstjobj.Add(_jobj);
            foreach (BritezaObject j in lstjobj)
            {
                // Update returns the server's copy, whose id and properties are written back onto
                // the local record.
                WebPersistenceMgr wmgr = new WebPersistenceMgr(null);
                BritezaObject _jobjj = wmgr.Update<BritezaObject>(j);
                j.id = _jobjj.id;
                j.AppendProp(_jobjj.properties, true ); 
            }
        }
        /// <summary>
        /// 判断文件夹是存在和以及是否增加
        /// </summary>
        /// <param name="str"></param>
        /// <param name="_treeNode"></param>
        /// <returns></returns>
        private UltraTreeNode _ContainObj(string str, UltraTreeNode _treeNode)
        {
            // Returns the child of _treeNode whose text equals str, adding one when none matches,
            // so records that share a prefix or inner name share one node. The comparison is exact
            // and case-sensitive.
            UltraTreeNode _node = null;
            foreach(UltraTreeNode  _SNode in _treeNode.Nodes)
            {
                if (str == _SNode.Text)
                {
                    _node = _SNode;
                    break; 
                }
            }
            if (_node == null)
            {
                _node = _treeNode.Nodes.Add(str);

            }
            // The Tag is reset to null even on a node that already existed, so group nodes never
            // hold a record.
            _node.Tag = null;
            _node.Expanded = true;
            return _node;
        }
        /// <summary>
        /// 批量提交
        /// </summary>
        private void _Save()
        {
            // With nothing queued there is nothing to send, and the refresh is skipped too.
            if (m_lstJobjDeleted == null) return;
            if (m_lstJobjDeleted.Count == 0) return;
            try
            {
                WebPersistenceMgr wmgr = new WebPersistenceMgr(null);
                foreach (BritezaObject jobj in m_lstJobjDeleted)
                {
                    // An id of 0 means the record was never stored, so there is nothing on the
                    // server to remove.
                    if (jobj.id != 0)
                        wmgr.Remove<BritezaObject>(jobj);
                }
                // The flag is cleared and the data reloaded only after every remove has succeeded.
                // A failure propagates to the caller and leaves the list as it was.
                m_bChanged = false;
                this.RefreshData();
                m_lstJobjDeleted = new List<BritezaObject>();
            }
            catch
            {
                throw;
            }
        }

        //创建
        private BritezaObject _CreateUI(string _name, string _descript, string _innername, string _isenable, string _assemblyname, string _assemblyclass)
        {
            // Builds an unsaved record for _InitUI. The id is left unset until Store returns one.
            BritezaObject _jobj = new BritezaObject();
            _jobj.type = "SysObjectUICfg";
            _jobj.SetPropVal("name", _name);
            _jobj.SetPropVal("Description", _descript);
            _jobj.SetPropVal("InnerName", _innername);
            _jobj.SetPropVal("IsEnable", _isenable);
            _jobj.SetPropVal("assemblyname", _assemblyname);
            _jobj.SetPropVal("assemblyclass", _assemblyclass);
            return _jobj;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        private void _InitUI()
        {
            // First removes every stored record whose inner name, lower-cased, contains "pdm_".
            // This also matches "Pdm_default" and "Pdm_文档", the inner names of the defaults added
            // below.
            WebQueryMgr qm = new WebQueryMgr(null);
            IList<BritezaObject> lstobj = qm.QueryObject<BritezaObject>("SysObjectUICfg");
            WebPersistenceMgr p = new WebPersistenceMgr(null);
            foreach (BritezaObject jobj in lstobj)
            {
                if (jobj.GetPropVal("innername").ToLower().Contains("pdm_"))
                {
                    p.Remove<BritezaObject>(jobj);
                }
            }
            // The list is reused to hold the new defaults, so the removed records are dropped from
            // it.
            lstobj.Clear();
            WaitHelper wait = new WaitHelper();
            try
            {
                
                //属性
                lstobj.Add(_CreateUI("属性", "默认的", "Pdm_default", "1", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectProp"));
                //历史版本
                lstobj.Add(_CreateUI("历史版本", "历史版本", "Pdm_文档", "1", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectDocHistory"));
                //预览
                lstobj.Add(_CreateUI("预览", "预览", "Pdm_文档", "1", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectDocView"));
           
                #region lstobj
               
                foreach (BritezaObject jobj in lstobj)
                {
                    // Each default is stored, given the returned id and properties, and counted on
                    // the wait indicator.
                    BritezaObject _jobj = p.Store<BritezaObject>(jobj);
                    jobj.id = _jobj.id;
                    jobj.AppendProp(_jobj.properties, true);
                    wait.StepIt();
                }
                #endregion
                // The shared configuration is reloaded so the new defaults take effect.
                SingleFormUICfg.GetInstance().ReloadCfg();

            }
            finally
            {
                wait.Finish();
            }            
        }

        #region 事件

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // When there are changes, the user may save them. The form closes whether or not
                // they save.
                if (m_bChanged)
                {
                    if (MessageBox.Show("内容有改动，是否保存？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        _Save();
                    }
                    // The flag is cleared before Close so that FormObjectUIMgrCfg_FormClosing does
                    // not ask a second time. If _Save throws, Close is never reached and the form
                    // stays open.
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
                // Queued removals are sent first, and then the shared configuration is reloaded.
                _Save();
                SingleFormUICfg.GetInstance().ReloadCfg();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                // The form closes even when saving or reloading fails, after the error has been
                // shown.
                this.Close();
            }
        }

        private void 新建ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the editor fields are blanked. The jobj field still holds the previous
                // selection.
                _clear();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void FormObjectUIMgrCfg_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Repeats the save prompt for closes not made through the cancel button.
                if (m_bChanged)
                {
                    if (MessageBox.Show("内容有改动，是否保存？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        _Save();
                    }
                }
            }
            catch (ITMException iex)
            {
                // An ITMException during the save cancels the close. Any other exception is shown,
                // and the form still closes.
                e.Cancel = true;
                BritezaFormMessage.Show(this, iex);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// 对象界面配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void dataObjectUI_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // The record comes from the Tag of the first selected cell's row, which _FillData
                // set.
                jobj = dataObjectUI.SelectedCells[0].OwningRow.Tag as BritezaObject;
                _GetObj(jobj);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void btnRemark_Click(object sender, EventArgs e)
        {
            try
            {
                // Server records are replaced first, and then the views are rebuilt from the new
                // data.
                this._InitUI();
                this.RefreshData();
                MessageBox.Show("初始化完成");
            }
            catch (Exception ex )
            {
                BritezaFormMessage.Show(this, ex); 
            }
        }
        /// <summary>
        /// Tree 选择项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void ultraTree_AfterSelect(object sender, SelectEventArgs e)
        {
            try
            {
                // Only the first newly selected node is used. Any exception, such as one from an
                // empty selection, is ignored.
                m_node = e.NewSelections[0];
                jobj = m_node.Tag as BritezaObject;
                _GetObj(jobj);
            }
            catch { }
            return;
        }
        /// <summary>
        /// 清空
        /// </summary>
        private void _clear()
        {
            // Blanks the same fields as the null case of _GetObj.
            this.textname.Text = "";
            this.textdescript.Text = "";
            this.cmbInner.Text = "";
            this.cmbInner2.Text = "";
            this.textInnername.Text = "";
            this.cmbAssemblyclass.Text = "";
            this.cmbAssemblyname.Text = "";
            this.cmbIsEnable.Text = "";
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                WebPersistenceMgr wmgr = new WebPersistenceMgr(null);
                // The selected record is removed from the server at once, without a confirmation
                // and without the deletion list. If nothing is selected, jobj is null and the
                // resulting exception is shown as a message.
                if (jobj.id != 0)
                    wmgr.Remove<BritezaObject>(jobj);
                // Refreshing removes the deleted entry from both views, and the editor fields are
                // then blanked.
                RefreshData(); 
                _clear();
            }
            catch (Exception ex)
            {
                BritezaFormMessage .Show(this, ex); 
            }
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Name, assembly name and assembly class are required. The first empty one is reported
            // as a warning and nothing is sent.
            if (this.textname.Text == "")
            {
                BritezaFormMessage.Show(this, "名称不能为空!", emMessageType.Warning);
                return;
            }
            else if (this.cmbAssemblyname .Text == "")
            {
                BritezaFormMessage.Show(this, "程序集名称不能为空!", emMessageType.Warning);
                return;
            }
            else if (this.cmbAssemblyclass.Text == "")
            {
                BritezaFormMessage.Show(this, "程序集类名不能为空!", emMessageType.Warning);
                return;
            }
            try
            {
                // The change is written to the record held in jobj, and then both views are
                // reloaded from the server.
                _UpdateObj(jobj);
                RefreshData();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
             // Same required fields as an update plus the inner name, which the tree groups by,
             // reported with a plain message box.
             if (this.textname.Text == "")
            {
                MessageBox.Show("名称不能为空！！！");
                return;

            }
            else if (this.cmbAssemblyname.Text == "")
            {
                MessageBox.Show("程序集名称不能为空！！！");
                return;
            }
            else if (this.cmbAssemblyclass.Text == "")
            {
                MessageBox.Show("程序集类名不能为空！！！");
                return; 
            }
            else if (this.textInnername.Text == "")
            {
                MessageBox.Show("内部名称不能为空！！！");
                return;
            }
            try
            {
                List<BritezaObject> lstjobj = new List<BritezaObject>();
                // Builds a new record from the editor fields. Nothing here ties it to the current
                // selection, so adding never changes an existing record.
                BritezaObject _jobj = new BritezaObject();
                _jobj.type = "SysObjectUICfg";
                 _jobj.SetPropVal("Name", this.textname.Text);
               _jobj.SetPropVal("Description", this.textdescript.Text);
                _jobj.SetPropVal("InnerName", this.textInnername.Text);
                _jobj.SetPropVal("AssemblyName", this.cmbAssemblyname.Text);
                _jobj.SetPropVal("AssemblyClass", this.cmbAssemblyclass.Text);
                if (this.cmbIsEnable.Text == "是")
                {
                    _jobj.SetPropVal("IsEnable", CommonFunction.ConvertToBool("True").ToString());
                }
                else
                {
                    _jobj.SetPropVal("IsEnable", CommonFunction.ConvertToBool("False").ToString());
                }
                lstjobj.Add(_jobj);
                foreach (BritezaObject j in lstjobj)
                {
                    WebPersistenceMgr wmgr = new WebPersistenceMgr(null);
                    // Store returns the server's copy, whose id and properties are copied back
                    // before the views refresh.
                    BritezaObject _jobjj = wmgr.Store<BritezaObject>(j);
                    j.id = _jobjj.id;
                    j.AppendProp(_jobjj.properties, true);
                }
                RefreshData();  
               
            }
            catch(Exception ex )
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void cmbInner_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The inner name is the two combos joined by an underscore, for example "Pdm" and
                // "ObjProp_Default" give "Pdm_ObjProp_Default". The text box is read-only, so the
                // combos are the only way to edit it.
                this.textInnername.Text = this.cmbInner.Text + "_" + this.cmbInner2.Text;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            } 
        }

        private void cmbInner1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs for the second combo and builds the same joined name, so changing either
                // combo updates it. An empty combo still leaves its underscore, for example
                // "Pdm_".
                this.textInnername.Text = this.cmbInner.Text + "_" + this.cmbInner2.Text;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            } 
        }

        private void cmbAssemblyname_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The old class list is cleared first, so classes of the previously chosen assembly
            // never remain.
            this.cmbAssemblyclass.Items.Clear();
            try
            {
                AssemblyHandler cl = new AssemblyHandler();
                // If the assembly cannot be read, the exception is swallowed and the class list
                // stays empty.
                List<string> classname = cl.GetClassName(this.cmbAssemblyname.Text).ClassName;
                foreach (string classnm in classname)
                {
                    this.cmbAssemblyclass.Items.Add(classnm);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 如果是要排序  树形控件不能任意位置      只能同类型的位置移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                WebPersistenceMgr webmgr = new WebPersistenceMgr(null);

                // Acts only on a node below the root. The list of records sharing the selected
                // record's inner name is taken from a fresh server query.
                if (m_node != null && m_node.Parent != null)
                {
                    BritezaObject M_node = m_node.Tag as BritezaObject;

                    IList<BritezaObject> dataobjectui = _GetData();

                    IList<BritezaObject> lstNode = new List<BritezaObject>();

                    foreach (BritezaObject jobj in dataobjectui)
                    {

                        // The records that can trade places are those whose "InnerName" matches,
                        // compared case-insensitively under the current culture. Their order is
                        // the order the server query returns.
                        if (string.Equals(jobj.GetPropVal("InnerName"), M_node.GetPropVal("InnerName"), StringComparison.CurrentCultureIgnoreCase))
                        {
                            lstNode.Add(jobj);
                        }
                    }

                  

                    // IndexOf returns -1 when the record is not found, and 0 means it is already
                    // first. In both cases the next check returns with nothing changed.
                    int index = lstNode.IndexOf(m_node.Tag as BritezaObject);

                    if (index <= 0)
                    { return; }

                 
                    // The move swaps contents, not ids: both records are removed, then stored
                    // again, each with the other's id.
                    webmgr.Remove<BritezaObject>(M_node);

                    {
                       
                        BritezaObject lastNode = lstNode[index - 1];

                        webmgr.Remove<BritezaObject>(lastNode);//上个节点删除

                        {
                            //加入一个新的节点到相同的位置
                            BritezaObject newtemp_SrotCode = new BritezaObject();
                            newtemp_SrotCode.type = "SysObjectUICfg";
                            // The earlier record's id now carries the selected record's
                            // properties, which places the selected record earlier in the query
                            // order.
                            newtemp_SrotCode.id = lastNode.id;
                            newtemp_SrotCode.AppendProp(M_node.properties, true);
                            webmgr.Store<BritezaObject>(newtemp_SrotCode);

                            //把上个添加到新的节点上
                            BritezaObject templastNode = new BritezaObject();
                            templastNode.type = "SysObjectUICfg";
                            // The selected record's id now carries the earlier record's
                            // properties, which completes the swap.
                            templastNode.id = M_node.id;
                            templastNode.AppendProp(lastNode.properties, true);
                            webmgr.Store<BritezaObject>(templastNode);

                        }
                    }
                }
          
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                // Always reloads the views, blanks the editor and drops the node selection, even
                // after an early return or an error.
                RefreshData();
                _clear();
                m_node = null;
            }
        }

        private void buttonMoveDown_Click(object sender, EventArgs e)
        {
            try
            {
                WebPersistenceMgr webmgr = new WebPersistenceMgr(null);

                // Mirrors buttonMoveUp_Click, but swaps with the following record in the same
                // inner-name group.
                if (m_node != null && m_node.Parent != null)
                {
                    BritezaObject M_node = m_node.Tag as BritezaObject;

                    IList<BritezaObject> dataobjectui = _GetData();

                    IList<BritezaObject> lstNode = new List<BritezaObject>();

                    foreach (BritezaObject jobj in dataobjectui)
                    {

                        if (string.Equals(jobj.GetPropVal("InnerName"), M_node.GetPropVal("InnerName"), StringComparison.CurrentCultureIgnoreCase))
                        {
                            lstNode.Add(jobj);
                        }
                    }



                    int index = lstNode.IndexOf(m_node.Tag as BritezaObject);

                    // The last item cannot move down, and -1 means IndexOf found no match. Either
                    // way nothing is changed.
                    if (index < 0 || index >= lstNode.Count - 1)
                    { return; }


                    // Both records are removed and then stored again, with their properties
                    // exchanged between the two ids.
                    webmgr.Remove<BritezaObject>(M_node);

                    {

                        // The following record in the query order is the one that changes places.
                        BritezaObject lastNode = lstNode[index + 1];

                        webmgr.Remove<BritezaObject>(lastNode);//下个节点删除

                        {
                            //加入一个新的节点到相同的位置
                            BritezaObject newtemp_SrotCode = new BritezaObject();
                            newtemp_SrotCode.type = "SysObjectUICfg";
                            // The selected record's id now holds the following record's
                            // properties, and the following id gets the selected record's
                            // properties below.
                            newtemp_SrotCode.id = M_node.id;
                            newtemp_SrotCode.AppendProp(lastNode.properties, true);
                            webmgr.Store<BritezaObject>(newtemp_SrotCode);

                            //把下个添加到新的节点上
                            BritezaObject templastNode = new BritezaObject();
                            templastNode.type = "SysObjectUICfg";
                            templastNode.id = lastNode.id;
                            templastNode.AppendProp(M_node.properties, true);
                            webmgr.Store<BritezaObject>(templastNode);

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                // Always reloads the views and resets the editor and the node selection, so
                // another move needs a fresh tree selection.
                RefreshData();
                _clear();
                m_node = null;
            }
        }
      
    #endregion
       
    }
}
