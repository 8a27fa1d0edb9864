/*
 * Shows two snapshot versions of a product's structure side by side and marks the parts that
 * differ. On load, both combo boxes are filled with the product's snapshots, plus an added entry
 * with id 0, ordered by "*index". Compare reads the two selections and fetches each structure
 * graph through product-part and part-part links. It then builds both trees in step, so each row
 * on one side has a partner row on the other, with a "[无]" placeholder where a part exists on one
 * side only. Every pair is stored in both directions in m_dictLeftRightNode, which the expand,
 * collapse and scroll handlers use to keep the trees aligned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.ObjectRef;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.Object.Sys;
using Briteza.Base.ObjectRef;
using Briteza.Base.FormsEx;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.Assistant;
using Briteza.Base.Configuration;
using Briteza.Pdm.Configuration;

namespace Briteza.Pdm.CommonUI
{
    public partial class FormProductBomVerCompare : BritezaForm
    {
        /// <summary>
        /// Product whose snapshots fill both combo boxes; every structure query is rooted at it.
        /// </summary>
        BritezaObject _jobjProduct = null;
        /// <summary>
        /// The two snapshots currently chosen for comparison; CompareBom does nothing unless both
        /// are non-null.
        /// </summary>
        BritezaObject _leftSnapShot = null;
        BritezaObject _rightSnapShot = null;

        /// <summary>
        /// Maps each tree node to its partner in the other tree. Each pair is added in both
        /// directions, so a lookup works from either side.
        /// </summary>
        Dictionary<UltraTreeNode, UltraTreeNode> m_dictLeftRightNode;

        /// <summary>
        /// Opens with nothing preselected; the user picks both versions and presses Compare.
        /// </summary>
        public FormProductBomVerCompare(BritezaObject _jobjProduct)
        {
            InitializeComponent();


            this._jobjProduct = _jobjProduct;

            m_dictLeftRightNode = new Dictionary<UltraTreeNode, UltraTreeNode>();
        }

        /// <summary>
        /// Opens with both versions preselected; _InitBomVersions selects and highlights them only
        /// when both are non-null.
        /// </summary>
        public FormProductBomVerCompare(BritezaObject _jobjProduct,BritezaObject _leftSnapShot,BritezaObject _rightSnapShot)
        {
            InitializeComponent();
            this._jobjProduct = _jobjProduct;
            this._leftSnapShot = _leftSnapShot;
            this._rightSnapShot = _rightSnapShot;
            this.m_dictLeftRightNode = new Dictionary<UltraTreeNode, UltraTreeNode>();
        }

        /// <summary>
        /// Exceptions from loading the version lists are shown in a message box rather than closing
        /// the form.
        /// </summary>
        private void FormBomVerCompare_Load(object sender, EventArgs e)
        {
            try
            {
                _InitBomVersions(_jobjProduct);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Both combo boxes receive the same ordered snapshot list, built as two separate sets of
        /// ValueListItem objects.
        /// </summary>
        private void _InitBomVersions(BritezaObject _jobjFolder)
        {
            var webSnap = new WebSnapshotMgr();
            //获取当前配置
            BritezaObject jobjCurrentSnapShot = webSnap.GetCurrentSnapshot((Int16)XDObjType.product, _jobjProduct);

            ucombLeft.Items.Clear();
            ucombRight.Items.Clear();

            // The returned list is extended below, so its Count includes the added entry.
            IList<BritezaObject> ilistSnapShot = webSnap.GetAllSnapshot((Int16)XDObjType.product, _jobjProduct);

            // The added entry has id 0 and "*index" -3. _GetBom turns id 0 into a null snapshot.
            // If ExcelColToNum rejects its name, it keeps -3 and sorts ahead of entries given -2.
            var jobjEmpty = new BritezaObject(0, "SysSnapshot");
            jobjEmpty.SetPropVal("name", "空版本");
            jobjEmpty.SetLongPropVal("*index", -3);

            ilistSnapShot.Add(jobjEmpty);

            if (ilistSnapShot.Count > 0)
            {
                // Sorting also writes "*index" onto these same snapshot objects.
                var ilistOrderSnap = _SortSnapShotRev(ilistSnapShot);

                ucombLeft.Items.AddRange(ilistOrderSnap.Select(o => new Infragistics.Win.ValueListItem
                    {
                        DataValue = o,
                        DisplayText = new BritezaObjectRef(o).GetLabel(),
                    }).ToArray());
                ucombRight.Items.AddRange(ilistOrderSnap.Select(o => new Infragistics.Win.ValueListItem
                    {
                        DataValue = o,
                        DisplayText = new BritezaObjectRef(o).GetLabel(),
                    }).ToArray());

                // Replaces the "无版本信息" placeholder text set in the designer, now that the lists
                // are filled.
                ucombLeft.NullText = ""; ucombRight.NullText = "";
                if (this._leftSnapShot != null && this._rightSnapShot != null)
                {
                    // The preselected snapshots arrive from the caller and select the listed
                    // entries with the same id. Text is set afterwards so the chosen labels appear
                    // in the boxes.
                    ucombLeft.Value = _leftSnapShot;
                    ucombRight.Value = _rightSnapShot;
                    ucombLeft.Text = new BritezaObjectRef(_leftSnapShot).GetLabel();
                    ucombRight.Text = new BritezaObjectRef(_rightSnapShot).GetLabel();

                    // The preselected pair is highlighted GreenYellow; the SelectionChanged
                    // handlers reset the box colour to white once the user picks again.
                    ucombLeft.SelectedItem.Appearance.BackColor = Color.GreenYellow;
                    ucombLeft.Appearance.BackColor = Color.GreenYellow;
                    ucombRight.SelectedItem.Appearance.BackColor = Color.GreenYellow;
                    ucombRight.Appearance.BackColor = Color.GreenYellow;
                }
            }
            else
            {
                ucombLeft.Enabled = false;
                ucombRight.Enabled = false;
            }
        }

        /// <summary>
        /// Keeps _leftSnapShot in step with the box and clears the left tree, so results shown
        /// always match the current selection.
        /// </summary>
        private void ucombLeft_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (ucombLeft.SelectedItem != null)
                {
                    _leftSnapShot = ucombLeft.SelectedItem.DataValue as BritezaObject;
                }
                else
                {
                    _leftSnapShot = null;
                }

                // Only the tree is cleared here; pressing Compare rebuilds both sides.
                utreeLeft.Nodes.Clear();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void ucombRight_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (ucombRight.SelectedItem != null)
                {
                    _rightSnapShot = ucombRight.SelectedItem.DataValue as BritezaObject;
                }
                else
                {
                    _rightSnapShot = null;
                }
                utreeRight.Nodes.Clear();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Rereads both selections at click time. If either box has no item, both snapshots are set
        /// to null and CompareBom only clears the node map.
        /// </summary>
        private void btnCompare_Click(object sender, EventArgs e)
        {
            try
            {
                if (ucombRight.SelectedItem != null && ucombLeft.SelectedItem != null)
                {
                    _rightSnapShot = ucombRight.SelectedItem.DataValue as BritezaObject;
                    _leftSnapShot = ucombLeft.SelectedItem.DataValue as BritezaObject;
                }
                else
                {
                    _rightSnapShot = null;
                    _leftSnapShot = null;
                }
                CompareBom();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }


        /// <summary>
        /// Both graphs are fetched before either tree is cleared, so a failing query leaves the
        /// previous result on screen.
        /// </summary>
        private void CompareBom()
        {
            // Drops the pairs from the previous comparison, whose nodes are about to be removed
            // from the trees.
            m_dictLeftRightNode.Clear();
            if (_leftSnapShot != null && _rightSnapShot != null)
            {
                BritezaGraph jgphLeft = _GetBom(_leftSnapShot, _jobjProduct);
                BritezaGraph jgphRight = _GetBom(_rightSnapShot, _jobjProduct);
                utreeLeft.Nodes.Clear();
                utreeRight.Nodes.Clear();
                // Builds both trees together, starting from the root nodes of each graph.
                _CreateTree(jgphLeft.roots, jgphRight.roots, utreeLeft, utreeRight);
                utreeLeft.ExpandAll();
                utreeRight.ExpandAll();
            }
        }
        #region 函数

        /// <summary>
        /// Creates one root row per position in each tree and then fills the children of the first
        /// root pair. Because the loop indexes both lists at i, each position needs an entry in
        /// both lists.
        /// </summary>
        private void _CreateTree(IList<BritezaGraphNode> _listgnodeLeft, IList<BritezaGraphNode> _listgnodeRight, UltraTree _ultraLeft, UltraTree _ultraRight)
        {
            // The loop bound is the larger of the two root counts; for one root on each side it
            // runs once.
            int iGnodeCount = _listgnodeLeft.Count >= _listgnodeRight.Count ? _listgnodeLeft.Count : _listgnodeRight.Count;
            for (int i = 0; i < iGnodeCount; i++)
            {
                
                // Text is the entity's "name". Tag holds the entity only until it is replaced by
                // the graph node below.
                UltraTreeNode treeLeft = new UltraTreeNode() { Tag = _listgnodeLeft[i].entity, Text = _listgnodeLeft[i].entity.GetPropVal("name") };
                UltraTreeNode treeRight = new UltraTreeNode() { Tag = _listgnodeRight[i].entity, Text = _listgnodeRight[i].entity.GetPropVal("name") };
                // The node built from the right entry goes into utreeLeft, and the one built from
                // the left entry into utreeRight.
                utreeLeft.Nodes.Add(treeRight);
                utreeRight.Nodes.Add(treeLeft);
                // _addLeftImage expects a BritezaGraphNode in Tag, so the graph nodes are stored
                // before it is called.
                treeRight.Tag = _listgnodeRight[i];
                treeLeft.Tag = _listgnodeLeft[i];

                _addLeftImage(treeLeft);
                _addLeftImage(treeRight);

                // Root rows are paired the same way as child rows, so the handlers can sync them
                // too.
                m_dictLeftRightNode.Add(treeLeft, treeRight);
                m_dictLeftRightNode.Add(treeRight, treeLeft);

                if (_listgnodeLeft[i].children.Count > 0 || _listgnodeRight[i].children.Count > 0)
                {
                    // Children are attached under the first root node of each tree, built just
                    // above in this same call.
                    _CreateTreeNode(_listgnodeLeft[i].children, _listgnodeRight[i].children, utreeLeft.Nodes[0], utreeRight.Nodes[0]);
                }


            }
        
        
        }

        /// <summary>
        /// Adds one child row to each parent for every part. Common parts come first, then parts
        /// only on the left, then parts only on the right. Both parents therefore end up with the
        /// same number of children in the same order. Example: left [A,B,C], right [B,C,D] give
        /// common B,C, left-only A and right-only D, so both sides get four rows in the order
        /// B,C,A,D. Except yields distinct elements, so a part listed twice under one parent
        /// appears once.
        /// </summary>
        private void _CreateTreeNode(IList<BritezaGraphNode> _listgnodeLeft, IList<BritezaGraphNode> _listgnodeRight, UltraTreeNode _ultraLeftNode, UltraTreeNode _ultraRightNode)
        {
            
            // Matching uses BritezaGraphNodeListComparer, not reference equality, so the same
            // part read from two snapshots counts as common.
            IList<BritezaGraphNode> ilistJg6 = _listgnodeLeft.Except(_listgnodeRight, new BritezaGraphNodeListComparer()).ToList(); //左边的节点
            IList<BritezaGraphNode> ilistJg7 = _listgnodeRight.Except(_listgnodeLeft, new BritezaGraphNodeListComparer()).ToList(); //右边的节点
            // ilistJg8 holds the common parts in left list order, and ilistJg9 holds the matching
            // right entry for each, so the entries paired by position k are the same part.
            IList<BritezaGraphNode> ilistJg8 = _listgnodeLeft.Except(ilistJg6, new BritezaGraphNodeListComparer()).ToList(); //差值为：0的节点（两者都有）
            // First takes the first right entry the comparer matches, so each common row pairs
            // with that entry's subtree.
            IList<BritezaGraphNode> ilistJg9 = ilistJg8.Select(o => _listgnodeRight.First(r => new BritezaGraphNodeListComparer().Equals(o, r))).ToList();//差值为：0的节点（两者都有）
            // i counts the children added in this call. Nodes[i] is then the node just created,
            // provided the parents start with no children, which holds for freshly built nodes.
            int i = 0;
            for (int k = 0; k < ilistJg8.Count; k++)
            {
                // The final false, false arguments are passed the same way to every AddChildNode
                // call in this method.
                UltraTreeNode treeLeft = BritezaUltraTreeHelper.AddChildNode(ilistJg8[k], _ultraLeftNode, false, false);
                UltraTreeNode treeRight = BritezaUltraTreeHelper.AddChildNode(ilistJg9[k], _ultraRightNode, false, false);

                // Row backgrounds are cleared on both sides; differences are shown only by
                // foreground colour.
                treeRight.Override.NodeAppearance.BackColor = Color.Empty;
                treeLeft.Override.NodeAppearance.BackColor = Color.Empty;

                m_dictLeftRightNode.Add(treeLeft, treeRight);
                m_dictLeftRightNode.Add(treeRight, treeLeft);

                if (ilistJg8[k].children.Count > 0 || ilistJg9[k].children.Count > 0)
                {
                    IList<BritezaGraphNode> _list1 = ilistJg8[k].children;
                    IList<BritezaGraphNode> _ulist2 = ilistJg9[k].children;
                    // Recurses with both child lists, so common parts are compared again at every
                    // level below.
                    _CreateTreeNode(_list1, _ulist2, _ultraLeftNode.Nodes[i], _ultraRightNode.Nodes[i]);
                }
                i++;
            }
            for (int k = 0; k < ilistJg6.Count; k++)
            {
                UltraTreeNode treeLeft = BritezaUltraTreeHelper.AddChildNode(ilistJg6[k], _ultraLeftNode, false, false);
                
                // The placeholder carries only the type of the missing part; its text is then
                // replaced with "[无]".
                Briteza.Base.Object.BritezaObject _jrobj = new BritezaObject();
                _jrobj.type = ilistJg6[k].entity.type;
                UltraTreeNode treeRight = BritezaUltraTreeHelper.AddChildNode(new BritezaGraphNode()
                    {
                        entity=_jrobj
                    }, _ultraRightNode, false, false);
                treeRight.Text = "[无]";
                // Parts present only in the left version are shown in green.
                treeLeft.Override.NodeAppearance.ForeColor = Color.Green;

                treeRight.Override.NodeAppearance.BackColor = Color.Empty;
                treeLeft.Override.NodeAppearance.BackColor = Color.Empty;

                m_dictLeftRightNode.Add(treeLeft, treeRight);
                m_dictLeftRightNode.Add(treeRight, treeLeft);


                // The right list passed down is empty, so the whole subtree shows as left-only
                // against "[无]" placeholders.
                if (ilistJg6[k].children.Count > 0 )
                {
                    IList<BritezaGraphNode> _list1 = ilistJg6[k].children;
                     IList<BritezaGraphNode> _ulist2= new List<BritezaGraphNode>();
                    _CreateTreeNode(_list1, _ulist2, _ultraLeftNode.Nodes[i], _ultraRightNode.Nodes[i]);
                }

                i++;
            }
            // Mirror of the left-only loop: the placeholder goes on the left and the real part on
            // the right.
            for (int k = 0; k < ilistJg7.Count; k++)
            {
                Briteza.Base.Object.BritezaObject _jrobj = new BritezaObject();
                _jrobj.type = ilistJg7[k].entity.type;
                UltraTreeNode treeLeft = BritezaUltraTreeHelper.AddChildNode(new BritezaGraphNode()
                    {
                        entity=_jrobj
                    }, _ultraLeftNode, false, false);
                treeLeft.Text = "[无]";
                UltraTreeNode treeRight = BritezaUltraTreeHelper.AddChildNode(ilistJg7[k], _ultraRightNode, false, false);
                // Parts present only in the right version are shown in red.
                treeRight.Override.NodeAppearance.ForeColor = Color.Red;
                treeRight.Override.NodeAppearance.BackColor = Color.Empty;
                treeLeft.Override.NodeAppearance.BackColor = Color.Empty;

                m_dictLeftRightNode.Add(treeLeft, treeRight);
                m_dictLeftRightNode.Add(treeRight, treeLeft);


                if (ilistJg7[k].children.Count > 0 )
                {
                    IList<BritezaGraphNode> _list1 = new List<BritezaGraphNode>();
                    IList<BritezaGraphNode> _ulist2 = ilistJg7[k].children;
                    // The left list passed down is empty, so every descendant shows as right-only.
                    _CreateTreeNode(_list1, _ulist2, _ultraLeftNode.Nodes[i], _ultraRightNode.Nodes[i]);
                }
                i++;
            }
        
        }

        /// <summary>
        /// Sets a node's single left image. A graph node in Tag gives the image of its entity; any
        /// other Tag gives a fixed icon from SingleIconMgr.
        /// </summary>
        private void _addLeftImage(UltraTreeNode _nodeTree)
        {
            BritezaGraphNode jgraphNode = new BritezaGraphNode();
            jgraphNode = _nodeTree.Tag as BritezaGraphNode;
            if (jgraphNode != null)
            {
                BritezaObjectRef jrefTest = new BritezaObjectRef(jgraphNode.entity);

                _nodeTree.LeftImages.Clear();
                _nodeTree.LeftImages.Add(jrefTest.GetImage());
            }
            else
            {
                _nodeTree.LeftImages.Clear();
                _nodeTree.LeftImages.Add(SingleIconMgr.GetInstance().GetImageByIndex(107));
            }
        }

        /// <summary>
        /// Fetches the product's structure graph as stored in the given snapshot.
        /// </summary>
        BritezaGraph _GetBom(BritezaObject _jobjSnapshot, BritezaObject _jrobjProduct)
        {
            WebQueryMgr mgrQuery = new WebQueryMgr();

            // Only these two link types are followed, so the graph holds the product, its parts
            // and their sub-parts.
            IList<string> ilistStructLinkType = new List<string>();
            ilistStructLinkType.Add("PdmProductPartLink");
            ilistStructLinkType.Add("PdmPartPartLink");

            // The added entry with id 0 is sent as a null snapshot.
            if (_jobjSnapshot.id == 0)
            {
                _jobjSnapshot = null;
            }

            return mgrQuery.QueryObjectGraph(_jobjSnapshot, _jrobjProduct, ilistStructLinkType, null);
        }
        #endregion

        private void btnClose_Click(object sender, EventArgs e)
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
        /// Orders the snapshots by the "*index" property. For each name that ExcelColToNum accepts,
        /// "*index" is set from the result. Entries it rejects keep whatever "*index" they already
        /// had, or get -2 if they had none.
        /// </summary>
        private IList<BritezaObject> _SortSnapShotRev(IList<BritezaObject>  listSnap)
        {
            IList<BritezaObject> ilistSnapShot1 = new List<BritezaObject>();
            foreach (BritezaObject _jrobj in listSnap)
            {
                BritezaObject _jrobjtest = new BritezaObject();
                // This is the same object as in the input list, so "*index" is written onto the
                // caller's snapshots.
                _jrobjtest = _jrobj;

                int _index = -1;
                try
                {
                   // Accepted names overwrite any "*index" already set, including the -3 given to
                   // the added entry.
                   _index= Briteza.Base.DataHandler.CommonFunction.ExcelColToNum(_jrobjtest.GetPropVal("name"));
                   _jrobjtest.SetPropVal("*index", _index.ToString());
                }
                catch
                {
                    // Rejected names keep an existing "*index" and get -2 only when none is set.
                    _index = -2;
                    if (string.IsNullOrEmpty(_jrobjtest.GetPropVal("*index")))
                    {
                        _jrobjtest.SetPropVal("*index", _index.ToString());
                    }
                }
                
                ilistSnapShot1.Add(_jrobjtest);
            }
            // Ascending sort on the integer value. Every "*index" must parse as an int, or
            // int.Parse throws and the load shows an error.
            ilistSnapShot1 = ilistSnapShot1.OrderBy(o => int.Parse(o.GetPropVal("*index"))).ToList();

            return ilistSnapShot1;
        }

        /// <summary>
        /// Every node is stored both as a key and as a value, so ContainsValue here simply checks
        /// that the node was paired. The indexer then finds its partner.
        /// </summary>
        private void utreeLeft_AfterCollapse(object sender, NodeEventArgs e)
        {
            // Rows added outside CompareBom have no partner and are skipped.
            if (m_dictLeftRightNode.ContainsValue(e.TreeNode))
            {
                m_dictLeftRightNode[e.TreeNode].Expanded = false;
            }
        }

        private void utreeLeft_AfterExpand(object sender, NodeEventArgs e)
        {
            if (m_dictLeftRightNode.ContainsValue(e.TreeNode))
            {
                m_dictLeftRightNode[e.TreeNode].Expanded = true;
            }
        }

        private void utreeRight_AfterCollapse(object sender, NodeEventArgs e)
        {
            if (m_dictLeftRightNode.ContainsValue(e.TreeNode))
            {
                m_dictLeftRightNode[e.TreeNode].Expanded = false;
            }
        }

        private void utreeRight_AfterExpand(object sender, NodeEventArgs e)
        {
            if (m_dictLeftRightNode.ContainsValue(e.TreeNode))
            {
                m_dictLeftRightNode[e.TreeNode].Expanded = true;
            }
        }

        /// <summary>
        /// Drops the highlight from a preselected version once the user changes the selection.
        /// </summary>
        private void ucombLeft_SelectionChanged(object sender, EventArgs e)
        {
            this.ucombLeft.Appearance.BackColor = Color.White;
        }

        private void ucombRight_SelectionChanged(object sender, EventArgs e)
        {
            this.ucombRight.Appearance.BackColor = Color.White;
        }

        /// <summary>
        /// Scrolls the right tree so that the partner of the left tree's top row is at its top,
        /// keeping paired rows level.
        /// </summary>
        private void utreeLeft_Scroll(object sender, TreeScrollEventArgs e)
        {
            if (m_dictLeftRightNode.ContainsValue(utreeLeft.TopNode))
            {
                UltraTreeNode _tn = m_dictLeftRightNode[utreeLeft.TopNode];
                utreeRight.TopNode = _tn;
            }
        }

        private void utreeRight_Scroll(object sender, TreeScrollEventArgs e)
        {
            if (m_dictLeftRightNode.ContainsValue(utreeRight.TopNode))
            {
                UltraTreeNode _tn = m_dictLeftRightNode[utreeRight.TopNode];

                utreeLeft.TopNode = _tn;
            }
        }






    }
}
