/*
 * A WinForms maintenance tool that finds document revisions with no folder link and no place in
 * the revision hierarchy, lists them as root nodes in a tree, and removes the ones the user picks
 * through a persistence manager. Load and Refresh both run _InitData and then _InitUIByData, so
 * the shared list m_lstObjPdmDelectedDoc is filled before the tree and the total counter read it.
 * The clean handlers take each tree node's Tag as a BritezaGraphNode, remove its entity, mark the
 * node green and log a line. Selecting a single node queries its related revisions and folders and
 * shows them in the info box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using System.Collections;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.ObjectRef;
using Briteza.Base.SecDevControl;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.Global;

namespace Briteza.Pdm.CommonUI
{

    public partial class FormPdmDelectedDocCleaner : BritezaForm
    {
        public FormPdmDelectedDocCleaner()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Candidate revisions from the last _InitData call; each call replaces the list, and
        /// cleaning never shrinks it, so its Count stays the total that the unfixed counter
        /// subtracts from until Refresh.
        /// </summary>
        private IList<BritezaObject> m_lstObjPdmDelectedDoc;
        /// <summary>
        /// Manager that _CleanNode removes objects through; it is created in the Load handler, so
        /// no clean can run before Load has set it.
        /// </summary>
        private WebPersistenceMgr m_mgr;


        #region 窗体基础调用，不用修改

        #region 载入
        private void FormPdmDelectedDocCleaner_Load(object sender, EventArgs e)
        {
            try
            {
                // The three counters are read-only outputs, so the user cannot type over them.
                textBoxAllNum.ReadOnly = true;
                textBoxAllNum.ForeColor = Color.Black;
                textBoxAllNum.BackColor = Color.White;

                textBoxFixedNum.ReadOnly = true;
                textBoxFixedNum.ForeColor = Color.Lime;
                textBoxFixedNum.BackColor = Color.White;

                textBoxUnFixNum.ReadOnly = true;
                textBoxUnFixNum.ForeColor = Color.Red;
                textBoxUnFixNum.BackColor = Color.White;

                // Must be created before the data load below, since a failure there jumps to the
                // catch and leaves the rest of Load undone.
                m_mgr = new WebPersistenceMgr(null);

                // Data first, then UI: _InitUIByData counts and lists m_lstObjPdmDelectedDoc,
                // which _InitData assigns.
                _InitData();
                _InitUIByData();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        #endregion

        #endregion

        #region 方法

        /// <summary>
        /// Builds the candidate list in two passes. The first SQL keeps revisions whose OBJID is
        /// absent from PDM_FOLDERDOCUMENT.b_objid and from both sides of Pdm_DocumentRevHierarchy.
        /// The second SQL keeps every revision absent from the folder table, whatever its hierarchy
        /// links, and adds one only if it is not already listed and IsParentDocExist reports no
        /// location.
        /// </summary>
        private void _InitData()
        {
            //孤立文件的查询条件;
            string strSql = " select * from PDM_DOCUMENTREV ";
            strSql += " where ( ";
            strSql += " (PDM_DOCUMENTREV.OBJID not in (select b_objid from PDM_FOLDERDOCUMENT))";
            strSql += " and  ";
            strSql += " (PDM_DOCUMENTREV.OBJID not in (select b_objid from Pdm_DocumentRevHierarchy)) ";
            strSql += "  and ";
            strSql += "(PDM_DOCUMENTREV.OBJID not in (select A_ObjID from Pdm_DocumentRevHierarchy)) ";
            strSql += " ) ";

            WebExecuteSqlMgr WebSqlMgr = new WebExecuteSqlMgr(null);
            // The returned list becomes the shared field itself, so the Add calls below extend the
            // same list that the UI reads.
            m_lstObjPdmDelectedDoc = WebSqlMgr.ExecuteSql("PDM", strSql);

            //查询异常文件夹关系
            string strSql1 = "select * from Pdm_DocumentRev where objid  not in (select B_OBJID from PDM_FOLDERDOCUMENT)";
            IList<BritezaObject> lstObjPdmDocument = WebSqlMgr.ExecuteSql("PDM", strSql1);
            if (lstObjPdmDocument != null && lstObjPdmDocument.Count > 0)
            {
                foreach (BritezaObject jobj in lstObjPdmDocument)
                {
                    // Any is a linear scan of the growing list, so this pass costs about rows
                    // times list size. A revision already listed is never looked up again.
                    if (!m_lstObjPdmDelectedDoc.Any(o => o.id == jobj.id) && !IsParentDocExist(jobj))
                    {
                        m_lstObjPdmDelectedDoc.Add(jobj);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false only when the location lookup gives a null or empty list. A lookup that
        /// throws proves nothing, so it returns true and the revision is not treated as orphaned.
        /// </summary>
        private bool IsParentDocExist(BritezaObject _jobj)
        {
            IList<BritezaGraphNode> LstNode = null;
            try
            {
                LstNode = Briteza.Pdm.WebServiceMgr.PdmWebDRDocumentMgr.DocumentGetLocation(_jobj.id, false);
            }
            catch (Exception)
            {
                return true;
            }

            // A list with at least one node means a location was found, so the revision is kept
            // out of the candidates.
            if (LstNode != null)
                return LstNode.Count>0;
           return false;
        }
        /// <summary>
        /// Resets the UI to a fresh state: total equals the list count, fixed and unfixed go back
        /// to zero, and the info box is cleared. Each revision is wrapped in a BritezaGraphNode
        /// whose entity the handlers read back from a node's Tag.
        /// </summary>
        private void _InitUIByData()
        {
            textBoxShowSelPath.Text = "";
            textBoxAllNum.Text = m_lstObjPdmDelectedDoc.Count.ToString();//数据表统计
            textBoxFixedNum.Text = "0";
            textBoxUnFixNum.Text = "0";

            // Clearing first keeps a Refresh from showing old roots beside the new ones.
            this.ultraTreeFalseDoc.Nodes.Clear();
            //显示树形结构
            foreach (var obj in m_lstObjPdmDelectedDoc)
            {
                Briteza.Base.Object.BritezaGraphNode tmpGraphNode = new Briteza.Base.Object.BritezaGraphNode()
                {
                    entity = obj,
                };

                BritezaUltraTreeHelper.AddRootNode(tmpGraphNode, this.ultraTreeFalseDoc, true);
            }

        }

        /// <summary>
        /// Removes only the selected nodes. Each success is marked in the tree, but the node and
        /// the list entry stay until Refresh.
        /// </summary>
        private void btnClean_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.ultraTreeFalseDoc.SelectedNodes.Count <= 0)
                {
                    BritezaFormMessage.Show(this, "选择需要清理的节点！", emMessageType.Warning);
                    return;
                }

                // Nothing is removed unless the user answers Yes to the warning.
                if (BritezaFormMessage.Show(this, "确定是否清理选定节点？操作可能会造成严重后果！请务必先备份数据库！", emMessageType.YesOrNo) != System.Windows.Forms.DialogResult.Yes)
                {
                    return;
                }

                int cleanNum = 0;

                this.textBoxLog.Text = "";
                // An exception outside _CleanNode, such as a Tag that is not a BritezaGraphNode,
                // ends the loop in the catch, and the counters keep their earlier values.
                foreach (UltraTreeNode utn in this.ultraTreeFalseDoc.SelectedNodes)
                {
                    BritezaObject jobjTemp = (utn.Tag as BritezaGraphNode).entity;
                    // The log number is the running success count, not the position. If the first
                    // node is removed and the second fails, both lines show 【1】.
                    if (_CleanNode(jobjTemp))
                    {
                        cleanNum++;
                        utn.Text = "【已修复】" + utn.Text;
                        utn.Override.NodeAppearance.BackColor = Color.Green;
                        utn.Override.NodeAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
                    }

                    //日志
                    this.textBoxLog.Text += @"
【" + cleanNum.ToString() + "】:（id:" + jobjTemp.id.ToString() + ")(名称:" + (new BritezaObjectRef(jobjTemp)).GetLabel() + ")";
                }

                this.textBoxLog.Text += @"
========修复结束=========
";
                this.textBoxFixedNum.Text = cleanNum.ToString();
                // The unfixed count is the total minus this run's successes, so unselected nodes
                // count as unfixed. With 10 listed, 3 selected and 2 removed, it shows 8.
                int num = m_lstObjPdmDelectedDoc.Count - cleanNum;
                this.textBoxUnFixNum.Text = num.ToString();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Same loop, marking and counter update as the clean buttons, applied to whatever nodes
        /// the caller passes.
        /// </summary>
        private void _DoClean(IEnumerable<UltraTreeNode> _lstTreeNode)
        {
            int cleanNum = 0;

            this.textBoxLog.Text = "";
            foreach (UltraTreeNode utn in _lstTreeNode)
            {
                BritezaObject jobjTemp = (utn.Tag as BritezaGraphNode).entity;
                if (_CleanNode(jobjTemp))
                {
                    cleanNum++;
                    utn.Text = "【已修复】" + utn.Text;
                    utn.Override.NodeAppearance.BackColor = Color.Green;
                    utn.Override.NodeAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
                }

                //日志
                this.textBoxLog.Text += @"
【" + cleanNum.ToString() + "】:（id:" + jobjTemp.id.ToString() + ")(名称:" + (new BritezaObjectRef(jobjTemp)).GetLabel() + ")";
            }

            this.textBoxLog.Text += @"
========修复结束=========
";
            this.textBoxFixedNum.Text = cleanNum.ToString();
            int num = m_lstObjPdmDelectedDoc.Count - cleanNum;
            this.textBoxUnFixNum.Text = num.ToString();
        }

        /// <summary>
        /// Reports success as a bool. Any exception from Remove is caught and turned into false, so
        /// one failing revision does not stop the loop in the caller.
        /// </summary>
        private bool _CleanNode(BritezaObject _jobj)
        {
            try
            {
                m_mgr.Remove<BritezaObject>(_jobj);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private string _RecursiveGetFolderPath()
        {
            return "";
        }
        #endregion

        /// <summary>
        /// 刷新界面数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // Rerunning both steps replaces the list and the tree and sets the counters back to
            // zero, so nodes marked as fixed disappear if the server no longer returns them.
            try
            {
                _InitData();
                _InitUIByData();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Writes the label of every listed revision into the log box, replacing its text.
        /// Revisions already removed are still listed, because cleaning does not change the list.
        /// </summary>
        private void btnOutput_Click(object sender, EventArgs e)
        {
            try
            {
                string logInfo = "异常文件列表\r\n【文件名称】\r\n";

                foreach (BritezaObject jobjFile in m_lstObjPdmDelectedDoc)
                {
                    logInfo += (new BritezaObjectRef(jobjFile)).GetLabel() + "\r\n";
                }
                logInfo += "=============================";
                this.textBoxLog.Text = logInfo;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Details are shown only when exactly one node is selected; no selection or several clears
        /// the box.
        /// </summary>
        private void ultraTreeFalseDoc_AfterSelect(object sender, SelectEventArgs e)
        {
            try
            {
                if (this.ultraTreeFalseDoc.SelectedNodes.Count == 1)
                {
                    this.textBoxShowSelPath.Text = "";
                    BritezaGraphNode tmpGraphNode = this.ultraTreeFalseDoc.SelectedNodes[0].Tag as BritezaGraphNode;
                    if (tmpGraphNode != null)
                    {
                        WebQueryMgr webQueryMgr = new WebQueryMgr(null);
                        // Relation "PdmParentDocumentRev" fills lstchild and "PdmChildDocumentRev"
                        // fills lstParrent. The text below labels them as child and parent objects
                        // in that way.
                        var lstchild = webQueryMgr.QueryRelatedGraphNode(null, tmpGraphNode.entity, "PdmParentDocumentRev", null, null, false);

                        var lstParrent = webQueryMgr.QueryRelatedGraphNode(null, tmpGraphNode.entity, "PdmChildDocumentRev", null, null, false);
                        // Folder links are the related nodes whose type equals "PdmFolder",
                        // ignoring case.
                        var lstDocFolderNodes = lstParrent.Where(o => o.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase)).ToList();

                        #region 信息
                        string showInfo = "【文件版本ID】" + tmpGraphNode.entity.id.ToString();
                        showInfo += "\r\n【文件版本名称】" + tmpGraphNode.entity.GetPropVal("name");
                        showInfo += "\r\n【是否有文件夹关系】" + (lstDocFolderNodes.Count > 0 ? "是" : "否");
                        showInfo += "\r\n【是否有父对象】" + (lstParrent.Count > 0 ? "是" : "否");
                        if (lstParrent.Count > 0)
                        {
                            showInfo += "\r\n-------父对象-------------\r\n";
                            // Entries are numbered from 1 and show the related id and label, so
                            // the second parent appears as 【2_[id]label】.
                            for (int index = 0; index < lstParrent.Count; index++)
                            {
                                showInfo += string.Format(@"
【{0}_[{1}]{2}】", index+1,lstParrent[index].entity.id, (new BritezaObjectRef(lstParrent[index].entity)).GetLabel());
                            }
                            showInfo += "\r\n-------------------------\r\n";
                        }

                        showInfo += "\r\n【是否有子对象】" + (lstchild.Count > 0 ? "是" : "否");
                        if (lstchild.Count > 0)
                        {
                            showInfo += "\r\n-------子对象-------------\r\n";
                            for (int index = 0; index < lstchild.Count; index++)
                            {
                                showInfo += string.Format(@"
【{0}_[{1}]{2}】", index + 1, lstchild[index].entity.id, (new BritezaObjectRef(lstchild[index].entity)).GetLabel());
                            }
                            showInfo += "\r\n-------------------------\r\n";
                        }
                        this.textBoxShowSelPath.Text = showInfo;

                        #endregion
                    }
                }
                else
                {
                    this.textBoxShowSelPath.Text = "";
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Runs over every root node in the tree, selected or not, with the same marking and
        /// counting as btnClean_Click. Entries removed earlier are still in the tree and are tried
        /// again.
        /// </summary>
        private void btnCleanAll_Click(object sender, EventArgs e)
        {
            try
            {
                // The whole run is skipped unless the user confirms with Yes.
                if (BritezaFormMessage.Show(this, "确定是否全部清理？操作可能会造成严重后果！请务必先备份数据库！", emMessageType.YesOrNo) != System.Windows.Forms.DialogResult.Yes)
                {
                    return;
                }

                int cleanNum = 0;

                this.textBoxLog.Text = "";
                foreach (UltraTreeNode utn in this.ultraTreeFalseDoc.Nodes)
                {
                    BritezaObject jobjTemp = (utn.Tag as BritezaGraphNode).entity;
                    if (_CleanNode(jobjTemp))
                    {
                        cleanNum++;
                        utn.Text = "【已修复】" + utn.Text;
                        utn.Override.NodeAppearance.BackColor = Color.Green;
                        utn.Override.NodeAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
                    }

                    //日志
                    this.textBoxLog.Text += @"
【" + cleanNum.ToString() + "】:（id:" + jobjTemp.id.ToString() + ")(名称:" + (new BritezaObjectRef(jobjTemp)).GetLabel() + ")";
                }

                this.textBoxLog.Text += @"
========修复结束=========
";
                this.textBoxFixedNum.Text = cleanNum.ToString();
                // When all listed nodes are removed, the unfixed count is 0; each failed removal
                // adds one.
                int num = m_lstObjPdmDelectedDoc.Count - cleanNum;
                this.textBoxUnFixNum.Text = num.ToString();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
    }
}
