/*
 * Imports a folder hierarchy from an Excel sheet under a given parent folder, for a form that must
 * be built with the constructor taking that parent node, since the import reads its entity. The
 * user picks a file, and btnSync_Click reads the "Excel2PDM" settings, keeps the rows whose level
 * column is filled, and hands them to _RecursionGeneralSavaFolderGraph, which nests new PdmFolder
 * nodes by their dotted level strings. WebPersistenceMgr.TryBatchDo compares that graph with what
 * is stored. _RecurseResetGraphNodeStrategy turns the comparison into nodes with per-node
 * strategies, and BatchDo saves them.
 */
using System;
using System.Collections.Generic;
using Briteza.Base.Object;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Data.OleDb;
using Briteza.Pdm.Configuration;
using Briteza.Integration.Office;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.Global;
using Briteza.Base.DataHandler;

namespace Briteza.Pdm.CommonUI
{
    public partial class FormFolderFormExcel : Form
    {
        /// <summary>
        /// Parent folder whose entity becomes the root of the graph to compare; set only by the
        /// constructor that takes a node.
        /// </summary>
        private Briteza.Base.Object.BritezaGraphNode m_jnodeFolderParent;

        public FormFolderFormExcel()
        {
            InitializeComponent();
        }

        public FormFolderFormExcel(Briteza.Base.Object.BritezaGraphNode _nodeFolderParent)
        {
            InitializeComponent();
            m_jnodeFolderParent = _nodeFolderParent;
        }

        private void btnSelExcel_Click(object sender, EventArgs e)
        {
            // The text box is read-only, so this dialog is the only way the path gets set, and
            // only when the user confirms with OK.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Excel 2003|*.xls|Excel 2007|*.xlsx";
            ofd.RestoreDirectory = true;
            ofd.FilterIndex = 1;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                textBoxExcelPathFile.Text = ofd.FileName;
            }
        }

        private void btnSync_Click(object sender, EventArgs e)
        {
            // File.Exists is false for an empty path, so pressing import before choosing a file
            // ends here.
            if (!System.IO.File.Exists(textBoxExcelPathFile.Text))
            {
                MessageBox.Show("请选择一个有效的excel文件!", "提示");
                return;
            }
            try
            {
                #region 准备待比较的JrjGraph
                // The root is a fresh node carrying the parent's entity with eBatchNothing, so the
                // parent folder itself is not saved; only the nodes added under it are.
                BritezaGraph graphToDiff = new BritezaGraph();
                BritezaGraphNode nodeSelFolder = new BritezaGraphNode();
                graphToDiff.roots.Add(nodeSelFolder);
                nodeSelFolder.entity = m_jnodeFolderParent.entity;
                nodeSelFolder.strategy = emBatchDoStrategy.eBatchNothing;
                #endregion

                #region 获取excel配置，过滤excel数据
                //取出配置信息
                BritezaObject objCfgItem = null;
                // objCfgItem is filled through ref; its levelColumn and beginrow values are read
                // below, while the returned list holds one item per mapped column.
                IList<BritezaObject> lstCfgItem = SingleExcel2GraphCfg.GetInstance().GetCfg("Excel2PDM", ref objCfgItem);
                if (lstCfgItem == null || objCfgItem == null)
                {
                    throw new System.Exception("未找到Excel2GraphCfg.xml中有关Excel2PDM的配置!请修改配置文件！");
                }
                IList<Briteza.Base.Object.BritezaObject> lstAllRow = ExcelHelper.ExcelToListObject(textBoxExcelPathFile.Text, "");
                //取出excel里用于标识层级的列
                string strLevelColForConfig = objCfgItem.GetPropVal("levelColumn");
                // The level column is given as a letter in the settings; a converted value of zero
                // or less is rejected.
                int nLevelCol = ExcelHelper.Letter2Number(strLevelColForConfig);
                if (nLevelCol <= 0)
                {
                    throw new System.Exception(string.Format("Excel2GraphCfg.xml中有关Excel2PDM的配置层级列无效[值:{0}]!请修改配置文件！", strLevelColForConfig));
                }
                //开始的行数（默认为1）
                string strBeginIndex = objCfgItem.GetPropVal("beginrow");
                int nBeginIndex = 1;
                // TryParse leaves 0 on failure, so an empty or non-numeric beginrow falls back to
                // 1.
                if (!int.TryParse(strBeginIndex, out nBeginIndex))
                {
                    nBeginIndex = 1;
                }
                //需要同步的行数据列表
                IList<BritezaObject> lstHandleRow = new List<BritezaObject>();
                // beginrow is 1-based: beginrow 3 starts at index 2 and skips the first two rows.
                for (int i = nBeginIndex - 1; i < lstAllRow.Count; i++)
                {
                    BritezaObject objRow = lstAllRow[i];
                    // Row values are keyed by column number as a string, e.g. key "2" for the
                    // level column when it converts to 2.
                    string str = objRow.GetPropVal(nLevelCol.ToString());
                    //筛选出有层级标识的行（层级列不为空的行）
                    if (!string.IsNullOrWhiteSpace(str))
                    {
                        lstHandleRow.Add(objRow);
                    }
                }
                //取出配置文件关心的列
                IList<BritezaObject> lstHandleCfgitem = new List<BritezaObject>();
                foreach (BritezaObject objCfg in lstCfgItem)
                {
                    // Items whose column does not convert are dropped; kept items get their column
                    // rewritten as the number string, so the recursion can read row values with it
                    // as the key.
                    int nColumn = ExcelHelper.Letter2Number(objCfg.GetPropVal("column"));
                    if (nColumn > 0)
                    {
                        objCfg.SetPropVal("column", nColumn.ToString());
                        lstHandleCfgitem.Add(objCfg);
                    }
                }
                #endregion

                #region 递归生成待比较的文件夹结构
                // Fills nodeSelFolder with the folder tree built from the filtered rows.
                _RecursionGeneralSavaFolderGraph(nodeSelFolder, lstHandleCfgitem, lstHandleRow, nLevelCol);
                #endregion

                #region 计算增量
                //初始化WebPersistenceMgr
                Briteza.Base.WebServiceMgr.WebPersistenceMgr pdmMgr = new WebPersistenceMgr(null);

                //批量保存成功后返回的差异对象（图增量）
                BritezaGraph jgraphFinalResult = new BritezaGraph();

                //对比后的差异结果
                BritezaGraphDiffResult pSaveResultDiffResult = null;
                //排序方式（文件和文件夹排序）
                IList<string> lstSortStyle = new List<string>();
                // Sort keys handed to TryBatchDo for ordering documents and hierarchy links.
                lstSortStyle.Add("PdmFolderDocument");
                lstSortStyle.Add("PdmFolderHierarchy");
                // If the result is null nothing is saved, yet the success message is still shown.
                pSaveResultDiffResult = pdmMgr.TryBatchDo(null, graphToDiff, emTryBatchDoStrategy.eTryEqual, lstSortStyle);
                if (pSaveResultDiffResult != null)
                {
                    BritezaGraphNode nodeFinalResult = new BritezaGraphNode();
                    // Rebuilds the comparison result as a node tree with a save strategy on each
                    // node.
                    _RecurseResetGraphNodeStrategy(nodeFinalResult, pSaveResultDiffResult);
                    jgraphFinalResult.roots.Add(nodeFinalResult);
                    // A root with id 0 is not matched to a stored object; setting eBatchNothing
                    // keeps BatchDo from adding it.
                    if (nodeFinalResult.entity.id == 0)
                    {
                        nodeFinalResult.strategy = emBatchDoStrategy.eBatchNothing;
                    }

                    #region 刷新文件夹同步图
                    // Saves the rebuilt graph, applying each node's strategy.
                    pdmMgr.BatchDo(null, jgraphFinalResult, true);
                    #endregion
                }
                #endregion

                MessageBox.Show("导入成功!", "提示");
                this.Close();
            }
            catch (Briteza.Base.Global.ITMException itmExp)
            { BritezaFormMessage.Show(this, itmExp); }
            catch (System.Exception exp)
            { MessageBox.Show(exp.Message, "提示"); }
        }

        /// <summary>
        /// 递归生成文件夹结构
        /// </summary>
        /// <param name="_node"></param>
        /// <param name="_lstHandleCfgItem"></param>
        /// <param name="_lstAllHandleRow"></param>
        /// <param name="_nLevelCol"></param>
        private void _RecursionGeneralSavaFolderGraph(Briteza.Base.Object.BritezaGraphNode _node
            , IList<Briteza.Base.Object.BritezaObject> _lstHandleCfgItem
            , IList<Briteza.Base.Object.BritezaObject> _lstAllHandleRow
            , int _nLevelCol)
        {
            // Every call scans the whole row list and attaches the rows that are direct children
            // of _node, then recurses into _node's children, so the tree is built one level below
            // each node per call.
            foreach (Briteza.Base.Object.BritezaObject britezaRowInfo in _lstAllHandleRow)
            {
                //处理过的行不再处理
                if (britezaRowInfo.IsPropDefine("*hasAdd")) continue;
                // Rows are marked with "*hasAdd" when attached; the list is shared by all calls,
                // so a marked row is skipped in every later call.
                string strLevel = britezaRowInfo.GetPropVal(_nLevelCol.ToString());
                bool bAdd = false;
                string strParentLevelFlag = _node.entity.GetPropVal("*level");
                if (string.IsNullOrEmpty(strParentLevelFlag))
                {
                    // Without a parent level only dot-free levels such as "1" or "2" attach to
                    // this node.
                    if (strLevel.IndexOf('.') == -1)
                    {//不包含'.'的是根层级，直接添加
                        bAdd = true;
                    }
                }
                else if (strLevel.IndexOf(strParentLevelFlag + ".") == 0
                    && strLevel.Substring(strParentLevelFlag.Length + 1, strLevel.Length - (strParentLevelFlag.Length + 1)).IndexOf('.') == -1)
                {//当前行是当前父节点的直接子节点（更深层级的后代不在此处理）
                    bAdd = true;
                }
                if (bAdd)
                {
                    // Marked before the node is built so deeper calls never attach this row again.
                    britezaRowInfo.SetPropVal("*hasAdd", "1");
                    Briteza.Base.Object.BritezaGraphNode nodeChild = new Briteza.Base.Object.BritezaGraphNode();
                    _node.AddChildNode(nodeChild);
                    // eRefreshAdd marks the node as a new folder; "*level" keeps its level string
                    // so the next call can find its children.
                    nodeChild.strategy = Briteza.Base.Global.emBatchDoStrategy.eRefreshAdd;
                    nodeChild.entity = new Briteza.Base.Object.BritezaObject();
                    nodeChild.entity.type = "PdmFolder";
                    nodeChild.entity.SetPropVal("*level", strLevel);
                    // The PdmFolderHierarchy link is what ties the new folder to its parent node.
                    nodeChild.relation = new Briteza.Base.Object.BritezaLink();
                    nodeChild.relation.lType = "PdmFolderHierarchy";
                    foreach (BritezaObject objCfgItem in _lstHandleCfgItem)
                    {
                         // When isLink converts to true the value goes on the link, otherwise on
                         // the folder entity; the name comes from innername and the value from the
                         // row via the numeric column key.
                         if(CommonFunction.ConvertToBool( objCfgItem.GetPropVal("isLink")))
                              nodeChild.relation.SetPropVal(objCfgItem.GetPropVal("innername"), britezaRowInfo.GetPropVal(objCfgItem.GetPropVal("column")));
                         else
                             nodeChild.entity.SetPropVal(objCfgItem.GetPropVal("innername"), britezaRowInfo.GetPropVal(objCfgItem.GetPropVal("column")));
                    }
                }
            }
            // For the root, the children are only the folders just attached, since nodeSelFolder
            // starts empty.
            foreach (Briteza.Base.Object.BritezaGraphNode graphNode in _node.children)
            {
                _RecursionGeneralSavaFolderGraph(graphNode, _lstHandleCfgItem, _lstAllHandleRow, _nLevelCol);
            }
        }

        /// <summary>
        /// 重置文件夹图对比后的策略
        /// </summary>
        /// <param name="_node"></param>
        /// <param name="_pDiffResult"></param>
        /// <returns></returns>
        private bool _RecurseResetGraphNodeStrategy(BritezaGraphNode _node, BritezaGraphDiffResult _pDiffResult)
        {
            // Only a right side: a matched object is updated in place; otherwise the right entity
            // is added as new with id 0. The link id is cleared either way so the link is created
            // again.
            if (_pDiffResult.left == null && _pDiffResult.right != null)
            {
                if (_pDiffResult.matchedObj != null)
                {//用匹配上的对象去更新
                    _node.entity = _pDiffResult.matchedObj;
                    _node.strategy = Briteza.Base.Global.emBatchDoStrategy.eRefreshUpdate;
                }
                else
                {//用右边对象去替换
                    _node.entity = _pDiffResult.right.entity;
                    _node.entity.id = 0;
                    _node.strategy = Briteza.Base.Global.emBatchDoStrategy.eRefreshAdd;
                }
                _node.relation = _pDiffResult.right.relation;
                if (_node.relation != null)
                {
                    _node.relation.lId = 0;
                }
            }
            else if (_pDiffResult.left != null && _pDiffResult.right == null)
            {
                // Only a left side: its entity and link are kept with eBatchNothing, so the node
                // is left as stored.
                _node.entity = _pDiffResult.left.entity;
                _node.strategy = Briteza.Base.Global.emBatchDoStrategy.eBatchNothing;
                _node.relation = _pDiffResult.left.relation;
            }
            else if (_pDiffResult.left != null && _pDiffResult.right != null)
            {
                // Both sides: the right side's values are written under the left side's ids, so
                // the save updates existing records instead of adding copies.
                _node.entity = _pDiffResult.right.entity;
                _node.entity.id = _pDiffResult.left.entity.id;
                _node.relation = _pDiffResult.right.relation;
                if (_pDiffResult.left.relation != null)
                {
                    _node.relation.lId = _pDiffResult.left.relation.lId;
                }

                // Change kind picks the update strategy: entity only gives eRefreshUpdateDirect,
                // link only gives eRefreshUpdateLink, both give eRefreshUpdateAll, and anything
                // else gives eBatchNothing.
                if (_pDiffResult.change == Briteza.Base.Global.emDiffResultNodeChange.eDiffEntity)
                {
                    _node.strategy = Briteza.Base.Global.emBatchDoStrategy.eRefreshUpdateDirect;
                }
                else if (_pDiffResult.change == Briteza.Base.Global.emDiffResultNodeChange.eDiffLink)
                {
                    _node.strategy = Briteza.Base.Global.emBatchDoStrategy.eRefreshUpdateLink;
                }
                else if (_pDiffResult.change == Briteza.Base.Global.emDiffResultNodeChange.eDiffEntityAndLink)
                {
                    _node.strategy = Briteza.Base.Global.emBatchDoStrategy.eRefreshUpdateAll;
                }
                else
                {
                    _node.strategy = Briteza.Base.Global.emBatchDoStrategy.eBatchNothing;
                }
            }

            // Child nodes follow nextDiffResult order; since this method returns true on every
            // path, every child result is appended.
            foreach (BritezaGraphDiffResult diffResult in _pDiffResult.nextDiffResult)
            {
                BritezaGraphNode child = new BritezaGraphNode();
                if (!_RecurseResetGraphNodeStrategy(child, diffResult))
                {
                    break;
                }

                _node.children.Add(child);
            }
            return true;
        }
    }
}
