/*
 * Lets a user pick one of two object trees, builds a fixed tree of configuration keys for that
 * choice, and, for a selected leaf, lists the SysObjectUICfg records whose InnerName equals the
 * leaf key. Enabled records (IsEnable "1") go to listBox1 and the others (IsEnable "0") go to
 * listBox2. The buttons move a record between the two lists or reorder enabled records by
 * exchanging ids, each through a persistence graph sent in one BatchDo call. A context menu on
 * listBox2 adds, edits, deletes or copies records. After every change, ultraTree_AfterSelect is
 * called directly as a refresh, so a single leaf must still be selected in the tree. Other members
 * trigger server-side initialisation or a save to the factory setting, or store hard-coded record
 * sets built by _CreateUI and then reload SingleFormUICfg.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.Global;
using Briteza.Base.SecDevControl;
using Briteza.Base.Object;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.Configuration;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.Configuration;
using HZH_Controls.Controls;
using HZH_Controls.Forms;
using Newtonsoft.Json;

namespace Briteza.Pdm.Assistant
{
    public partial class FormObjectTreeUIMgrCfg_Old : BritezaForm
    {
        /// <summary>
        /// The wait cursor covers InitializeComponent and the combo filling, and the finally block
        /// restores it whether or not an exception was shown.
        /// </summary>
        public FormObjectTreeUIMgrCfg_Old()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                InitializeComponent();
                // These two texts are compared with Equals in LoadTree, so they must stay
                // identical to the strings there, or the tree stays empty.
                cbType.Items.Add("产品结构树");
                cbType.Items.Add("文件夹结构树");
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
        /// Runs on any text change, including a text typed by hand; a non-empty text that matches
        /// neither tree name shows panel1 with an empty tree.
        /// </summary>
        private void cbType_TextChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(cbType.Text))
            {
                panel1.Visible = true;
                // The lists are cleared and panel2 is hidden before the reload so that records
                // from the previously chosen tree are not left showing without a matching selected
                // leaf.
                listBox1.Items.Clear();
                listBox2.Items.Clear();
                panel2.Visible = false;
                LoadTreeFromComboBox();
            }
        }

        //从comobox控件中加载树形结构
        private void LoadTreeFromComboBox()
        {
            // The tree must be cleared first because LoadTree adds a new root and then reaches
            // children through Nodes[0]; without the clear, a second load would append another
            // root while the indexed adds still went to the old one.
            ultraTree.Nodes.Clear();
            LoadTree(cbType.Text);
        }
        /// <summary>
        /// 记载树结构
        /// </summary>
        private void LoadTree(string _strType)
        {
            // Branches on cbType.Text. Each leaf gets a key, which later becomes the InnerName
            // filter in _GetData, plus a display text; ultraTree_AfterSelect tells leaves from the
            // grouping nodes by comparing Key with Text.
            if (cbType.Text.Equals("产品结构树"))
            {
                // The layout is positional: root at Nodes[0], the first area group at
                // Nodes[0].Nodes[0] and the second at Nodes[0].Nodes[1], so the order of these
                // adds must match the indexes used below.
                ultraTree.Nodes.Add(new UltraTreeNode("对象界面配置"));
                ultraTree.Nodes[0].Nodes.Add(new UltraTreeNode("关联区域"));
                ultraTree.Nodes[0].Nodes[0].Nodes.Add(new UltraTreeNode("PDM_PrdTree_Area_Default", "通用"));
                ultraTree.Nodes[0].Nodes[0].Nodes.Add(new UltraTreeNode("PDM_PrdTree_Area_Folder", "文件夹"));
                ultraTree.Nodes[0].Nodes[0].Nodes.Add(new UltraTreeNode("PDM_PrdTree_Area_ProductClassification", "产品大类"));
                ultraTree.Nodes[0].Nodes[0].Nodes.Add(new UltraTreeNode("PDM_PrdTree_Area_Product", "产品"));
                ultraTree.Nodes[0].Nodes[0].Nodes.Add(new UltraTreeNode("PDM_PrdTree_Area_Part", "零件"));
                ultraTree.Nodes[0].Nodes[0].Nodes.Add(new UltraTreeNode("PDM_PrdTree_Area_Folder_Type1", "产品文件夹"));
                ultraTree.Nodes[0].Nodes[0].Nodes.Add(new UltraTreeNode("PDM_PrdTree_Area_Drawing", "图纸"));
                ultraTree.Nodes[0].Nodes[0].Nodes.Add(new UltraTreeNode("PDM_PrdTree_Area_CappDocument", "工艺文档"));
                ultraTree.Nodes[0].Nodes[0].Nodes.Add(new UltraTreeNode("PDM_PrdTree_Area_3DDocument", "3D文档"));

                // Added after the first group's leaves, so it becomes Nodes[0].Nodes[1], the index
                // the following lines rely on.
                ultraTree.Nodes[0].Nodes.Add(new UltraTreeNode("属性区域"));
                ultraTree.Nodes[0].Nodes[1].Nodes.Add(new UltraTreeNode("PDM_PrdTree_Prop_Default", "通用"));
                ultraTree.Nodes[0].Nodes[1].Nodes.Add(new UltraTreeNode("PDM_PrdTree_Prop_Document", "文档"));
                ultraTree.Nodes[0].Nodes[1].Nodes.Add(new UltraTreeNode("PDM_PrdTree_Prop_Part", "零件"));
                ultraTree.Nodes[0].Nodes[1].Nodes.Add(new UltraTreeNode("PDM_PrdTree_Prop_Drawing", "图纸"));
                ultraTree.Nodes[0].Nodes[1].Nodes.Add(new UltraTreeNode("PDM_PrdTree_Prop_CappDocument", "工艺文档"));
                ultraTree.Nodes[0].Nodes[1].Nodes.Add(new UltraTreeNode("PDM_PrdTree_Prop_3DDocument", "3D文档"));
            }
            else if (cbType.Text.Equals("文件夹结构树"))
            {
                // Same positional layout as the product tree, with fewer leaves; every key here
                // starts with PDM_FolderTree_.
                ultraTree.Nodes.Add(new UltraTreeNode("对象界面配置"));
                ultraTree.Nodes[0].Nodes.Add(new UltraTreeNode("关联区域"));
                ultraTree.Nodes[0].Nodes[0].Nodes.Add(new UltraTreeNode("PDM_FolderTree_Area_Default", "通用"));
                ultraTree.Nodes[0].Nodes[0].Nodes.Add(new UltraTreeNode("PDM_FolderTree_Area_Folder", "文件夹"));
                ultraTree.Nodes[0].Nodes.Add(new UltraTreeNode("属性区域"));
                ultraTree.Nodes[0].Nodes[1].Nodes.Add(new UltraTreeNode("PDM_FolderTree_Prop_Default", "通用"));
                ultraTree.Nodes[0].Nodes[1].Nodes.Add(new UltraTreeNode("PDM_FolderTree_Prop_Folder", "文件夹"));
                ultraTree.Nodes[0].Nodes[1].Nodes.Add(new UltraTreeNode("PDM_FolderTree_Prop_Document", "文档"));
                ultraTree.Nodes[0].Nodes[1].Nodes.Add(new UltraTreeNode("PDM_FolderTree_Prop_Drawing", "图纸"));
                ultraTree.Nodes[0].Nodes[1].Nodes.Add(new UltraTreeNode("PDM_FolderTree_Prop_CappDocument", "工艺文档"));
                ultraTree.Nodes[0].Nodes[1].Nodes.Add(new UltraTreeNode("PDM_FolderTree_Prop_3DDocument", "3D文档"));
            }
            // Expands every level so the leaves are visible at once after a load.
            ultraTree.ExpandAll();
        }


        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="_key">对象树key值</param>
        /// <param name="_isEnablea">是否启用（true：已启用配置，false：未启用（备用配置））</param>
        /// <returns></returns>
        private IList<BritezaObject> _GetData(string _key = null, bool _isEnablea = true)
        {
            try
            {
                // Both branches build an IsEnable filter of "1" or "0" from _isEnablea. A null or
                // empty key queries every record with that flag; a key also adds an InnerName
                // equality filter. For example, key "PDM_PrdTree_Area_Part" with false returns the
                // records for that leaf with IsEnable "0".
                WebQueryMgr lMgr = new WebQueryMgr(null);
                if (string.IsNullOrEmpty(_key))
                {
                    string lIsEnable;
                    if (_isEnablea)
                    {
                        lIsEnable = "1";
                    }
                    else
                    {
                        lIsEnable = "0";
                    }
                    // Only the IsEnable condition applies here, so records of every InnerName are
                    // returned.
                    BritezaFilterItem lFilter = BritezaFilterItem.CreateFilterItem(1, "SysObjectUICfg", "IsEnable", emCONDITIONOP.EQUAL, lIsEnable);
                    return lMgr.QueryObject<BritezaObject>("SysObjectUICfg", new List<BritezaFilterItem>() { lFilter });
                }
                else
                {
                    string lIsEnable;
                    if (_isEnablea)
                    {
                        lIsEnable = "1";
                    }
                    else
                    {
                        lIsEnable = "0";
                    }
                    BritezaFilterItem lFilterIsEnable = BritezaFilterItem.CreateFilterItem(1, "SysObjectUICfg", "IsEnable", emCONDITIONOP.EQUAL, lIsEnable);
                    // Both filters are passed in one list, and QueryObject receives them together
                    // with the key filter first.
                    BritezaFilterItem lFilterKey = BritezaFilterItem.CreateFilterItem(1, "SysObjectUICfg", "InnerName", emCONDITIONOP.EQUAL, _key);
                    return lMgr.QueryObject<BritezaObject>("SysObjectUICfg", new List<BritezaFilterItem>() { lFilterKey, lFilterIsEnable });
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Puts the BritezaObject instances themselves into the lists, so the handlers below can
        /// cast SelectedItem back with "as".
        /// </summary>
        private void _FillData(IList<BritezaObject> _lstEnableData, IList<BritezaObject> _lstUnenableData)
        {
            try
            {
                // Clearing first makes the method a full replace, which lets each refresh call it
                // without duplicating entries.
                listBox1.Items.Clear();
                listBox2.Items.Clear();
                for (int i = 0; i < _lstEnableData.Count(); i++)
                {
                    listBox1.Items.Add(_lstEnableData[i]);
                }
                for (int i = 0; i < _lstUnenableData.Count(); i++)
                {
                    listBox2.Items.Add(_lstUnenableData[i]);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Serves both as the tree event handler and as the refresh routine: it reads neither
        /// sender nor e, only ultraTree.SelectedNodes, which is why the other handlers can call it
        /// with two nulls. With no selected node it does nothing.
        /// </summary>
        private void ultraTree_AfterSelect(object sender, SelectEventArgs e)
        {
            if (ultraTree.SelectedNodes.Count == 1)
            {
                // A node whose Key equals its Text, ignoring case, is treated as a grouping node:
                // the lists are emptied and panel2, which holds the lists and buttons, is hidden,
                // so no button can act without a leaf.
                if (string.Equals(ultraTree.SelectedNodes[0].Key, ultraTree.SelectedNodes[0].Text, StringComparison.CurrentCultureIgnoreCase))
                {
                    listBox1.Items.Clear();
                    listBox2.Items.Clear();
                    panel2.Visible = false;
                    return;
                }
                // panel2 is shown only in this branch, so the handlers inside it can rely on
                // SelectedNodes[0] being a leaf in normal use.
                panel2.Visible = true;
                // Two separate queries are made for the same key, one per IsEnable value, and each
                // result fills one list.
                IList<BritezaObject> lListlEnableData = _GetData(ultraTree.SelectedNodes[0].Key, true);
                IList<BritezaObject> lListUnenableData = _GetData(ultraTree.SelectedNodes[0].Key, false);
                _FillData(lListlEnableData, lListUnenableData);
            }
            else if (ultraTree.SelectedNodes.Count != 0)
            {
                // More than one selected node is treated as an error and thrown rather than shown.
                throw new Exception("当前选中了树的多个节点，有问题，请联系开发！");
            }
        }

        private void btnEnable_Click(object sender, EventArgs e)
        {
            try
            {
                // Only listBox2, the not-enabled list, is read here, and the SelectedValueChanged
                // handlers keep at most one list with a selection.
                if (listBox2.SelectedItem != null)
                {
                    BritezaObject lBritezaObject = listBox2.SelectedItem as BritezaObject;
                    //先保存该条配置模块的数据
                    BritezaGraph lGraphSaveDoc = new BritezaGraph();
                    BritezaGraphNode lGraphNodeSaveDoc = new BritezaGraphNode();
                    BritezaObject lBritezaObject1 = new BritezaObject(lBritezaObject);
                    lGraphNodeSaveDoc.entity = lBritezaObject1;
                    // The first graph node carries a copy of the chosen record with its own id and
                    // strategy 68, with no property changes.
                    lGraphNodeSaveDoc.strategy = 68;
                    lGraphSaveDoc.roots.Add(lGraphNodeSaveDoc);
                    BritezaGraphNode lGraphLinkSaveDoc = new BritezaGraphNode();
                    BritezaObject lBritezaObject2 = new BritezaObject(lBritezaObject);
                    // The second node, with id 0 and IsEnable "1", is stored with
                    // PS_INSERT_IF_NOT_EXISTENT, so after the batch the leaf has an enabled record
                    // with the same other properties.
                    lBritezaObject2.id = 0;
                    lBritezaObject2.SetPropVal("IsEnable", "1");
                    lGraphLinkSaveDoc.entity = lBritezaObject2;
                    lGraphLinkSaveDoc.strategy = emSTRATEGY.PS_INSERT_IF_NOT_EXISTENT;
                    lGraphSaveDoc.roots.Add(lGraphLinkSaveDoc);
                    WebPersistenceMgr lMgrPer = new WebPersistenceMgr(null);
                    // Both nodes go in a single BatchDo call. The refresh that follows reloads
                    // both lists from the server instead of moving the item locally.
                    lMgrPer.BatchDo(null, lGraphSaveDoc, true);
                    //保存完了刷新界面
                    ultraTree_AfterSelect(null, null);
                }
                else
                {
                    // Reached when nothing is selected in listBox2; the message names the
                    // right-hand list, which is where listBox2 sits in the layout.
                    BritezaFormMessage.Show(this, "请先在右边的列表中选择一个配置模块！", emMessageType.Info);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void btnUnenable_Click(object sender, EventArgs e)
        {
            try
            {
                // Mirror of btnEnable_Click: it reads listBox1 and writes IsEnable "0", so the
                // record moves from the enabled list to the not-enabled list.
                if (listBox1.SelectedItem != null)
                {
                    BritezaObject lBritezaObject = listBox1.SelectedItem as BritezaObject;
                    //先保存该条配置模块的数据
                    BritezaGraph lGraphSaveDoc = new BritezaGraph();
                    BritezaGraphNode lGraphNodeSaveDoc = new BritezaGraphNode();
                    BritezaObject lBritezaObject1 = new BritezaObject(lBritezaObject);
                    lGraphNodeSaveDoc.entity = lBritezaObject1;
                    lGraphNodeSaveDoc.strategy = 68;
                    lGraphSaveDoc.roots.Add(lGraphNodeSaveDoc);
                    BritezaGraphNode lGraphLinkSaveDoc = new BritezaGraphNode();
                    BritezaObject lBritezaObject2 = new BritezaObject(lBritezaObject);
                    lBritezaObject2.id = 0;
                    // The only difference from btnEnable_Click is this flag value, which decides
                    // which list the new record lands in after the refresh.
                    lBritezaObject2.SetPropVal("IsEnable", "0");
                    lGraphLinkSaveDoc.entity = lBritezaObject2;
                    lGraphLinkSaveDoc.strategy = emSTRATEGY.PS_INSERT_IF_NOT_EXISTENT;
                    lGraphSaveDoc.roots.Add(lGraphLinkSaveDoc);
                    WebPersistenceMgr lMgrPer = new WebPersistenceMgr(null);
                    // The graph has the same two-node shape as in btnEnable_Click and goes in one
                    // BatchDo call.
                    lMgrPer.BatchDo(null, lGraphSaveDoc, true);
                    //保存完了刷新界面
                    ultraTree_AfterSelect(null, null);
                }
                else
                {
                    BritezaFormMessage.Show(this, "请先在左边的列表中选择一个配置模块！", emMessageType.Info);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Selecting in one list clears the other. Setting the other list's SelectedItem to null
        /// raises its own handler, but its SelectedItem is then null, so the two handlers do not
        /// loop.
        /// </summary>
        private void listBox1_SelectedValueChanged(object sender, EventArgs e)
        {
            if (listBox1.SelectedItem != null)
            {
                listBox2.SelectedItem = null;
            }
        }

        /// <summary>
        /// Together with listBox1_SelectedValueChanged, this keeps the enable and disable buttons
        /// from acting on a stale selection in the opposite list.
        /// </summary>
        private void listBox2_SelectedValueChanged(object sender, EventArgs e)
        {
            if (listBox2.SelectedItem != null)
            {
                listBox1.SelectedItem = null;
            }
        }
        /// <summary>
        /// Moves the selected enabled record one place up by exchanging its id with that of its
        /// upper neighbour, instead of editing any order property.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            try
            {
                if (listBox1.SelectedItem != null)
                {
                    // The enabled list is queried again from the server, and the position is taken
                    // from this fresh list rather than from listBox1.
                    IList<BritezaObject> lListlEnableData = _GetData(ultraTree.SelectedNodes[0].Key, true);
                    // lIndex is -1 when IndexOf finds no match for the selected object.
                    int lIndex = lListlEnableData.IndexOf(listBox1.SelectedItem as BritezaObject);
                    // Index 0 is already at the top, and -1 means no match; both cases do nothing,
                    // and no message is shown.
                    if (lIndex > 0)
                    {
                        BritezaObject lBritezaObject0 = new BritezaObject(listBox1.SelectedItem as BritezaObject);
                        BritezaObject lBritezaObject1 = new BritezaObject(lListlEnableData[lIndex - 1]);
                        // Example: A has id 10 at index 0 and B has id 12 at index 1, and B is
                        // selected. The copy of B gets id 10 and the copy of A gets id 12, and
                        // both are saved.
                        long lA = lBritezaObject1.id;
                        lBritezaObject1.id = lBritezaObject0.id;
                        lBritezaObject0.id = lA;
                        BritezaGraph lGraphSaveDoc = new BritezaGraph();
                        BritezaGraphNode lGraphLinkSaveDoc0 = new BritezaGraphNode();
                        lGraphLinkSaveDoc0.entity = lBritezaObject0;
                        // Both copies use strategy 66 and are sent together in one BatchDo call,
                        // so the two ids change in a single request.
                        lGraphLinkSaveDoc0.strategy = 66;
                        lGraphSaveDoc.roots.Add(lGraphLinkSaveDoc0);
                        BritezaGraphNode lGraphLinkSaveDoc1 = new BritezaGraphNode();
                        lGraphLinkSaveDoc1.entity = lBritezaObject1;
                        lGraphLinkSaveDoc1.strategy = 66;
                        lGraphSaveDoc.roots.Add(lGraphLinkSaveDoc1);
                        WebPersistenceMgr lMgrPer = new WebPersistenceMgr(null);
                        lMgrPer.BatchDo(null, lGraphSaveDoc, true);
                        //保存完了刷新界面
                        ultraTree_AfterSelect(null, null);
                        // After the reload, the item at lIndex - 1 is selected, so the selection
                        // follows the moved record when the reloaded list is in id order.
                        listBox1.SelectedItem = listBox1.Items[lIndex - 1];
                    }
                }
                else
                {
                    BritezaFormMessage.Show(this, "请先在列表中选择一个配置模块！", emMessageType.Info);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            try
            {
                if (listBox1.SelectedItem != null)
                {
                    IList<BritezaObject> lListlEnableData = _GetData(ultraTree.SelectedNodes[0].Key, true);
                    // As in btnUp_Click, the position comes from a fresh server query, not from
                    // listBox1.
                    int lIndex = lListlEnableData.IndexOf(listBox1.SelectedItem as BritezaObject);
                    // The last item cannot move further down, so nothing happens when lIndex
                    // equals Count - 1, nor when it is -1 because the record is no longer enabled.
                    if (lIndex >= 0 && lIndex < lListlEnableData.Count - 1)
                    {
                        BritezaObject lBritezaObject0 = new BritezaObject(listBox1.SelectedItem as BritezaObject);
                        // Example: with three enabled records and index 1 selected, the selected
                        // copy takes the id of the record at index 2 and that copy takes the
                        // selected id.
                        BritezaObject lBritezaObject1 = new BritezaObject(lListlEnableData[lIndex + 1]);
                        long lA = lBritezaObject1.id;
                        lBritezaObject1.id = lBritezaObject0.id;
                        lBritezaObject0.id = lA;
                        BritezaGraph lGraphSaveDoc = new BritezaGraph();
                        BritezaGraphNode lGraphLinkSaveDoc0 = new BritezaGraphNode();
                        lGraphLinkSaveDoc0.entity = lBritezaObject0;
                        lGraphLinkSaveDoc0.strategy = 66;
                        lGraphSaveDoc.roots.Add(lGraphLinkSaveDoc0);
                        BritezaGraphNode lGraphLinkSaveDoc1 = new BritezaGraphNode();
                        lGraphLinkSaveDoc1.entity = lBritezaObject1;
                        lGraphLinkSaveDoc1.strategy = 66;
                        lGraphSaveDoc.roots.Add(lGraphLinkSaveDoc1);
                        WebPersistenceMgr lMgrPer = new WebPersistenceMgr(null);
                        lMgrPer.BatchDo(null, lGraphSaveDoc, true);
                        //保存完了刷新界面
                        ultraTree_AfterSelect(null, null);
                        // The selection moves to lIndex + 1, where the record sits after the
                        // exchange when the reloaded list is in id order.
                        listBox1.SelectedItem = listBox1.Items[lIndex + 1];

                    }


                }
                else
                {
                    BritezaFormMessage.Show(this, "请先在列表中选择一个配置模块！", emMessageType.Info);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds the context menu only for right clicks on listBox2, so edit, delete and copy are
        /// offered for not-enabled records only.
        /// </summary>
        private void listBox2_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // The menu is detached first, so a right click that fits neither case below shows
                // no menu.
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    //首先清空快捷菜单
                    listBox2.ContextMenuStrip = null;
                    //检查光标是否在数据项上并且被选中
                    int error_code = this.listBox2.IndexFromPoint(new Point(e.X, e.Y));
                    // IndexFromPoint returns ListBox.NoMatches when the point is not over an item.
                    // Over an item, that item is selected first, so the menu handlers act on the
                    // row that was clicked.
                    if (error_code != ListBox.NoMatches && error_code >= 0 && error_code < listBox2.Items.Count)
                    {
                        // The menu item indexes follow the AddRange order in the designer: 0 is
                        // 添加, then 修改, 删除 and 生成副本. Over a row, all but 添加 are shown.
                        listBox2.SelectedIndex = error_code;
                        contextMenuStrip1.Items[0].Visible = false;
                        contextMenuStrip1.Items[1].Visible = true;
                        contextMenuStrip1.Items[2].Visible = true;
                        contextMenuStrip1.Items[3].Visible = true;
                        listBox2.ContextMenuStrip = contextMenuStrip1;
                    }
                    // A click on empty space clears the selection and offers only 添加, because the
                    // other three items need a selected record.
                    if (error_code == -1)
                    {
                        //执行自定义操作
                        listBox2.SelectedIndex = -1;
                        contextMenuStrip1.Items[0].Visible = true;
                        contextMenuStrip1.Items[1].Visible = false;
                        contextMenuStrip1.Items[2].Visible = false;
                        contextMenuStrip1.Items[3].Visible = false;
                        listBox2.ContextMenuStrip = contextMenuStrip1;
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void 添加ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The new record is tied to the selected leaf key. The lists are refreshed after the
            // dialog closes, whatever the dialog returned.
            FormAddObjectUIData lForm = new FormAddObjectUIData(ultraTree.SelectedNodes[0].Key);
            lForm.ShowDialog();
            ultraTree_AfterSelect(null, null);
        }

        private void 修改ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This item is only visible after listBox2_MouseDown selected a row, so SelectedItem
            // holds the record to edit.
            FormAddObjectUIData lForm = new FormAddObjectUIData(listBox2.SelectedItem as BritezaObject);
            lForm.ShowDialog();
            ultraTree_AfterSelect(null, null);
        }

        private void 删除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BritezaMessageBox lForm = new BritezaMessageBox("确定要删除该配置模块吗？", emMessageType.Question);
            // Nothing is deleted unless the confirmation returns Yes.
            if (lForm.ShowDialog() == DialogResult.Yes)
            {
                // The delete goes through WebObjectUICfgMgr, not through WebPersistenceMgr, and
                // the lists are then reloaded from the server.
                BritezaObject lBritezaObject = new BritezaObject(listBox2.SelectedItem as BritezaObject);
                WebObjectUICfgMgr lMgr = new WebObjectUICfgMgr();
                lMgr.ObjectUICfgDelete(new List<BritezaObject>() { lBritezaObject });
                ultraTree_AfterSelect(null, null);
            }
        }

        private void 生成副本ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BritezaMessageBox lForm = new BritezaMessageBox("即将生成所选项的副本，是否继续？", emMessageType.Question);
            if (lForm.ShowDialog() == DialogResult.Yes)
            {
                // The source is the row that listBox2_MouseDown selected before the menu opened.
                BritezaObject lBritezaObject = listBox2.SelectedItem as BritezaObject;
                // The base name is the source name with the suffix "-副本".
                string lDeleteName = lBritezaObject.GetPropVal("name") + "-副本";
                List<string> lName = new List<string>();
                // Only names in listBox2 are collected, so the uniqueness check below does not
                // look at enabled records.
                foreach (var item in listBox2.Items)
                {
                    lName.Add((item as BritezaObject).GetPropVal("name"));
                }
                // Numbering starts at 1 after the plain suffix. Example: if "X-副本" and "X-副本1" are
                // already listed, the loop tries "X-副本", then "X-副本1", then settles on "X-副本2".
                int lCount = 1;
                string lDeleteNameCheck = lDeleteName;
                // Ends at the first free name; because every round tries a new number, it stops
                // once the number passes the count of listed names.
                while (lName.Contains(lDeleteNameCheck))
                {
                    lDeleteNameCheck = lDeleteName + lCount;
                    lCount++;
                }
                // The copy is a new record with id 0. It keeps the source's InnerName, so it
                // belongs to the same tree node, and it starts with IsEnable set to 0.
                BritezaObject lBritezaObjec1 = new BritezaObject(0, "SysObjectUICfg");
                // Copies name, description, assemblyname, assemblyclass and param from the source,
                // under the property keys written here.
                lBritezaObjec1.SetPropVal("name", lDeleteNameCheck);
                lBritezaObjec1.SetPropVal("description", lBritezaObject.GetPropVal("description"));
                lBritezaObjec1.SetPropVal("assemblyname", lBritezaObject.GetPropVal("assemblyname"));
                lBritezaObjec1.SetPropVal("assemblyclass", lBritezaObject.GetPropVal("assemblyclass"));
                lBritezaObjec1.SetPropVal("param", lBritezaObject.GetPropVal("param"));
                lBritezaObjec1.SetPropVal("IsEnable", "0");
                // Keeping InnerName is what makes the copy appear under the same leaf after the
                // refresh.
                lBritezaObjec1.SetPropVal("InnerName", lBritezaObject.GetPropVal("InnerName"));
                BritezaGraphNode lDocNode1 = new BritezaGraphNode();
                lDocNode1.entity = lBritezaObjec1;
                // A single-node graph with PS_INSERT_IF_NOT_EXISTENT, sent in one BatchDo call.
                lDocNode1.strategy = emSTRATEGY.PS_INSERT_IF_NOT_EXISTENT;
                BritezaGraph lGraph = new BritezaGraph();
                lGraph.roots.Add(lDocNode1);
                WebPersistenceMgr lMgr = new WebPersistenceMgr(null);
                // The lists are reloaded afterwards, so the copy appears in listBox2 because its
                // IsEnable is "0".
                lMgr.BatchDo(null, lGraph, true);
                ultraTree_AfterSelect(null, null);
            }
        }

        private void btnInitial_Click(object sender, EventArgs e)
        {
            try
            {
                // A Yes/No box with a warning icon guards the server-side reset, because the
                // message says custom data will be deleted.
                DialogResult lStrRet = MessageBox.Show("初始化配置将会删除自定义数据，请谨慎操作！\n" +
                                                "                     您确定要初始化吗？", "提示",
                                                MessageBoxButtons.YesNo, MessageBoxIcon.Hand);
                if (lStrRet == DialogResult.Yes)
                {
                    WebObjectUICfgMgr lMgr = new WebObjectUICfgMgr();
                    // Initialisation runs on the server through ObjectUICfgInit. The lists are not
                    // reloaded here, so they show old data until another leaf selection or a
                    // refresh.
                    lMgr.ObjectUICfgInit();
                    MessageBox.Show("初始化完成！");
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex.Message);
            }
        }

        /// <summary>
        /// 初始化旧界面
        /// </summary>
        public void _InitUI()
        {
            //清除旧数据
            IList<BritezaObject> lListAllData = new WebQueryMgr(null).QueryObject<BritezaObject>("SysObjectUICfg", null);
            // Every SysObjectUICfg record whose innername, lower-cased, contains "pdm_" is removed
            // one by one with Remove; any other record is kept.
            WebPersistenceMgr lMgr = new WebPersistenceMgr(null);
            foreach (BritezaObject item in lListAllData)
            {
                // The ToLower makes the "pdm_" test ignore case, so keys starting with "PDM_"
                // match.
                if (item.GetPropVal("innername").ToLower().Contains("pdm_"))
                {
                    lMgr.Remove<BritezaObject>(item);
                }
            }
            //创建新数据
            lListAllData.Clear();
            // Each _CreateUI record is enabled. The InnerName values used here, such as
            // PDM_Area_DocTree and PDM_ObjProp_文档, are not keys of either tree built by LoadTree.
            lListAllData.Add(_CreateUI("文档树", "文档树状显示窗口", "PDM_Area_DocTree", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormDocAreaTree"));
            lListAllData.Add(_CreateUI("BOM", "BOM的树状结构", "PDM_Area_BOM", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormBomTree"));
            lListAllData.Add(_CreateUI("文档列表", "文档平铺显示窗口", "PDM_Area_DocList", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormDocAreaGrid"));
            lListAllData.Add(_CreateUI("属性", "默认的", "PDM_ObjProp_Default", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectProp"));
            lListAllData.Add(_CreateUI("视图管理", "BOM视图管理", "PDM_ObjProp_文件夹", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectBomSnapshot"));
            lListAllData.Add(_CreateUI("关联流程", "文件夹所在流程", "PDM_ObjProp_文件夹", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectFlow"));
            lListAllData.Add(_CreateUI("历史版本", "历史版本", "PDM_ObjProp_文档", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectDocHistory"));
            lListAllData.Add(_CreateUI("历史发布版本", "历史发布版本", "PDM_ObjProp_文档", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectDocRevHistory"));
            lListAllData.Add(_CreateUI("预览", "预览", "PDM_ObjProp_文档", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectDocView"));
            lListAllData.Add(_CreateUI("参考文档", "参考文档", "PDM_ObjProp_文档", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectDocAssociation"));
            lListAllData.Add(_CreateUI("2D/3D关联", "双向引用关系", "PDM_ObjProp_文档", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectDocDrawingModel"));
            lListAllData.Add(_CreateUI("关联流程", "文件所在流程", "PDM_ObjProp_文档", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectFlow"));
            lListAllData.Add(_CreateUI("借用件查看", "查看文件或零件被借用的位置", "PDM_ObjProp_文档", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectReference"));
            lListAllData.Add(_CreateUI("借用件查看", "查看文件或零件被借用的位置", "PDM_ObjProp_零件", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectReference"));
            lListAllData.Add(_CreateUI("关联图纸", "查看零件对应的模型和图纸文件", "PDM_ObjProp_零件", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectPartDrawing"));
            lListAllData.Add(_CreateUI("关联文档", "查看零件关联的文档", "PDM_ObjProp_零件", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectPartDocument"));
            foreach (var lObj in lListAllData)
            {
                // Each record is stored on its own, and the returned id and properties are written
                // back into the local object.
                var l = lMgr.Store<BritezaObject>(lObj);
                lObj.id = l.id;
                lObj.AppendProp(l.properties, true);
            }
            // Reloads the SingleFormUICfg singleton after all stores, so it picks up the new
            // records.
            SingleFormUICfg.GetInstance().ReloadCfg();
        }
        /// <summary>
        /// 初始化新界面
        /// </summary>
        public void _InitUINewObjectTree()
        {
            // Unlike _InitUI, this method removes nothing on the server; the queried list is
            // emptied and only holds the new records.
            IList<BritezaObject> lListAllData = new WebQueryMgr(null).QueryObject<BritezaObject>("SysObjectUICfg", null);
            WebPersistenceMgr lMgr = new WebPersistenceMgr(null);
            lListAllData.Clear();
            // The InnerName values match leaf keys from LoadTree, so each record appears in
            // listBox1 under its leaf. The same name may repeat for one key, as "文档" does for
            // several keys.
            lListAllData.Add(_CreateUI("文档"        , "文档树状显示窗口1", "PDM_PrdTree_Area_Folder", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUIDocList"));
            lListAllData.Add(_CreateUI("图纸"        , "文档树状显示窗口1", "PDM_PrdTree_Area_Folder", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUIDrawingTree"));
            lListAllData.Add(_CreateUI("工艺"        , "文档树状显示窗口1", "PDM_PrdTree_Area_Folder", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUICappDocList"));
            lListAllData.Add(_CreateUI("文档树_层次" , "文档树状显示窗口1", "PDM_PrdTree_Area_Folder", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUIDocTree_Folder"));
            lListAllData.Add(_CreateUI("文档树_列表" , "文档树状显示窗口1", "PDM_PrdTree_Area_Folder", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUIDocList_Folder"));
            lListAllData.Add(_CreateUI("3D"          , "文档树状显示窗口1", "PDM_PrdTree_Area_Folder", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUI3DDocTree"));
            lListAllData.Add(_CreateUI("文档"        , "文档树状显示窗口1", "PDM_PrdTree_Area_Folder_Type1", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUIDocList"));
            lListAllData.Add(_CreateUI("文档2"       , "文档树状显示窗口1", "PDM_PrdTree_Area_Folder_Type1", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUIDocList"));
            lListAllData.Add(_CreateUI("工艺"        , "文档树状显示窗口1", "PDM_PrdTree_Area_Folder_Type1", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUICappDocList"));
            lListAllData.Add(_CreateUI("3D"          , "文档树状显示窗口1", "PDM_PrdTree_Area_Folder_Type1", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUI3DDocTree"));
            lListAllData.Add(_CreateUI("文档"        , "文档树状显示窗口1", "PDM_PrdTree_Area_Part", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUIDocList"));
            lListAllData.Add(_CreateUI("图纸"        , "文档树状显示窗口1", "PDM_PrdTree_Area_Part", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUIDrawingTree"));
            lListAllData.Add(_CreateUI("工艺"        , "文档树状显示窗口1", "PDM_PrdTree_Area_Part", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUICappDocList"));
            lListAllData.Add(_CreateUI("3D"          , "文档树状显示窗口1", "PDM_PrdTree_Area_Part", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUI3DDocTree"));
            lListAllData.Add(_CreateUI("文档"        , "文档树状显示窗口1", "PDM_PrdTree_Area_Product", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUIDocList"));
            lListAllData.Add(_CreateUI("BOM版本"     , "文档树状显示窗口1", "PDM_PrdTree_Area_Product", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUISnapshot_Product"));
            lListAllData.Add(_CreateUI("统计"        , "文档树状显示窗口1", "PDM_PrdTree_Area_ProductClassification", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUIStatistics_ProductClassification"));
            lListAllData.Add(_CreateUI("属性X"       , "文档树状显示窗口1", "PDM_PrdTree_Prop_Default", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUIProp"));
            lListAllData.Add(_CreateUI("文档2"       , "文档树状显示窗口1", "PDM_PrdTree_Prop_Default", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUIDrawingTree"));
            lListAllData.Add(_CreateUI("浏览"        , "文档树状显示窗口1", "PDM_PrdTree_Prop_Document", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUIView_DocAll"));
            lListAllData.Add(_CreateUI("文档"        , "文件夹树_文件夹_文档" , "PDM_FolderTree_Area_Folder", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUIDocList"));
            lListAllData.Add(_CreateUI("图纸"        , "文件夹树_文件夹_图纸", "PDM_FolderTree_Area_Folder", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUIDrawingTree"));
            lListAllData.Add(_CreateUI("工艺"        , "文件夹树_文件夹_工艺", "PDM_FolderTree_Area_Folder", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUICappDocList"));
            lListAllData.Add(_CreateUI("3D"          , "文件夹树_文件夹_3D"  , "PDM_FolderTree_Area_Folder", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUI3DDocTree"));
            lListAllData.Add(_CreateUI("BOM"         , "文件夹树_文件夹_BOM", "PDM_FolderTree_Area_Folder", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUIBOM_Folder"));
            lListAllData.Add(_CreateUI("属性"        , "文件夹树_通用_属性", "PDM_FolderTree_Prop_Default", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUIProp"));
            lListAllData.Add(_CreateUI("浏览"        , "文件夹树_文档_浏览", "PDM_FolderTree_Prop_Document", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUIView_DocAll"));
            lListAllData.Add(_CreateUI("演示2"       , "文件夹树_文件夹_BOM", "PDM_FolderTree_Prop_Folder", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUIBOM_Folder"));
            lListAllData.Add(_CreateUI("演示1"       , "文件夹树_文件夹_BOM", "PDM_FolderTree_Prop_Folder", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormObjectUIBOM_Folder"));
            // The same store-and-write-back loop as in _InitUI, followed by the same singleton
            // reload.
            foreach (var lObj in lListAllData)
            {
                var l = lMgr.Store<BritezaObject>(lObj);
                lObj.id = l.id;
                lObj.AppendProp(l.properties, true);
            }
            SingleFormUICfg.GetInstance().ReloadCfg();
        }
        private BritezaObject _CreateUI(string _name, string _descript, string _innername, string _assemblyname, string _assemblyclass)
        {
            // Only type and six properties are set; with no id assigned here, Store decides the
            // id, and the loops above copy it back.
            BritezaObject lBritezaObject = new BritezaObject() { type = "SysObjectUICfg" };
            lBritezaObject.SetPropVal("name", _name);
            lBritezaObject.SetPropVal("Description", _descript);
            lBritezaObject.SetPropVal("InnerName", _innername);
            // Every record built here starts enabled, so it lands in listBox1 for its key.
            lBritezaObject.SetPropVal("IsEnable", "1");
            lBritezaObject.SetPropVal("assemblyname", _assemblyname);
            lBritezaObject.SetPropVal("assemblyclass", _assemblyclass);
            return lBritezaObject;
        }

        private void btnSaveToFactorySetting_Click(object sender, EventArgs e)
        {
            try
            {
                // An information-style Yes/No box; nothing is sent unless the answer is Yes.
                DialogResult lStrRet = MessageBox.Show("确定要将当前配置保存到初始化吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                if (lStrRet == DialogResult.Yes)
                {
                    WebObjectUICfgMgr lMgr = new WebObjectUICfgMgr();
                    // The save runs on the server through WebObjectUICfgMgr, the same manager
                    // btnInitial uses for ObjectUICfgInit. Any exception is shown by its message
                    // only.
                    lMgr.ObjectUICfgUpdateFactorySetting();
                    BritezaFormMessage.Show(this, "保存到初始化成功!", emMessageType.Info);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex.Message);
            }
        }

        #region
        /// <summary>
        /// Subscribed to label1.Click in InitializeComponent; removing this method requires
        /// removing that subscription there too, or the form will not compile.
        /// </summary>
        private void label1_Click(object sender, EventArgs e)
        {

        }
        #endregion
    }
}
