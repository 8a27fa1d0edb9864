/*
 * Collects the documents of a product classification that match a folder template and shows each
 * one with its completion state, a percentage and a progress bar. _InitData runs the web queries:
 * from m_nodeData.entity it finds the product folders, loads each folder's own sub-graph and walks
 * it beside the matching template folder, keeping only documents whose names line up. _FillData
 * then turns that list into grid rows, with _DocState coloring each state cell and counting
 * finished documents for the percentage. Clicking a row stores its entity, which the 定位
 * context-menu item then locates.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Pdm.Global;
using Briteza.Base.CommonUI;
using Briteza.Pdm.FormsEx;
using System.Threading;
using System.Drawing;

using Briteza.Pdm.CommonUI;
using Briteza.Base.ReportPrint;

namespace Briteza.Pdm.BusinessModule
{
    public partial class FormObjectUISchedule_ProductClassification : FormObjectUIBase
    {
        //文档进度
        private IList<BritezaGraphNode> m_lstgnodeTmpDoc = new List<BritezaGraphNode>();//模板所有文档对象
        /// <summary>
        /// Entity of the last clicked grid row, set by dataTemplateDoc_CellClick and read by the
        /// locate menu item; null until a row is clicked.
        /// </summary>
        private BritezaObject m_jobjSelectDoc;
        /// <summary>
        /// Counted up by _DocState while _FillData runs and reset at the start of each fill;
        /// decimal so the percentage division keeps its fraction.
        /// </summary>
        private decimal m_nFinishedDoc = 0;//模板已完成文档数
        private decimal m_nAllDoc = 0;//模板所有文档数
        /// <summary>
        /// Created once with the form and added to panel1 by _FillData, where its Value is set to
        /// the whole-number percentage.
        /// </summary>
        MyProgressBar myProgressBar = new MyProgressBar();//复写进度条控件方法

        public FormObjectUISchedule_ProductClassification()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The list object is kept, not copied; _GetTemplateDocument clears and refills this same
        /// object when the form loads.
        /// </summary>
        public FormObjectUISchedule_ProductClassification(IList<BritezaGraphNode> _lstDocGraphNode)
        {
            InitializeComponent();
            this.m_lstgnodeTmpDoc = _lstDocGraphNode;
        }


        //加载数据
        public void FormObjectUISchedule_ProductClassification_Load(object sender, EventArgs e)
        {
            // Errors from the web queries or from filling the grid are shown in a message box
            // instead of escaping the Load event.
            try
            {
                //数据
                _InitData();
                _FillData();
            }
            catch (Exception excep)
            {
                BritezaFormMessage.Show(this, excep);
            }
        }

        #region 自动继承需要继承的方法

        /// <summary>
        /// Only the queries run here; the grid is rebuilt separately through Virtual_RefreshOnlyUI.
        /// </summary>
        protected override void Virtual_RefreshOnlyData(BritezaWaitHelper _waitHelper, CancellationToken _tokenCancel)
        {
            _InitData();

        }

        protected override void Virtual_RefreshOnlyUI()
        {
            _FillData();

        }
        protected override void Virtual_RefreshShow_Memory()
        {
            _InitData();
            _FillData();


        }
        /// <summary>
        /// Node-based refreshes do nothing, so only the other refresh paths rebuild the document
        /// list.
        /// </summary>
        protected override void Virtual_RefreshData_Reload(BritezaGraphNode _nodeData)
        {
        }
        protected override void Virtual_RefreshData_Memory(BritezaGraphNode _nodeData)
        {
        }
        #endregion

        public  void _InitData()
        {
            _GetTemplateDocument();
        }

        private void _GetTemplateDocument()//获取模板所有文件夹及文件 存储
        {
            // Clearing first stops a refresh from listing the same documents twice.
            m_lstgnodeTmpDoc.Clear();

            BritezaObject _jobj = null;

            Briteza.Base.WebServiceMgr.WebQueryMgr _WebQueryMgr = new Base.WebServiceMgr.WebQueryMgr(_jobj);

            //获取产品分类下所有产品
            List<string> _lstRelation = new List<string> { "PlmProductClassProduct", "PdmProductFolderLink" };
            // Follows classification-to-product and product-to-folder relations from
            // m_nodeData.entity; the parent links that _FillData later climbs come from
            // RecurseSetParent.
            BritezaGraph _graph = _WebQueryMgr.QueryObjectGraph(_jobj, m_nodeData.entity, _lstRelation, null, false);
            _graph.RecurseSetParent();


            //遍历产品
            IList<BritezaGraphNode> _lst = new List<BritezaGraphNode>();
            foreach (BritezaGraphNode _node in _graph.GetAllNodes())
            {
                // Only folder nodes are kept here; each one is expanded below by its own query.
                if (_node.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                {
                    _lst.Add(_node);
                }
            }

            //文件夹子节点
            List<string> _lstRelation1 = new List<string> { "PdmFolderHierarchy", "PdmFolderDocument" };

            //遍历产品文件夹
            foreach (BritezaGraphNode _node in _lst)
            {
                //遍历产品下所有文件夹
                BritezaGraph _graph1 = _WebQueryMgr.QueryObjectGraph(_jobj, _node.entity, _lstRelation1, null, false);
                _graph1.RecurseSetParent();
                // Attaches the folder sub-graph's root to the folder node's parent from the first
                // graph, so that climbing up from a document in _FillData crosses into the product
                // graph and reaches the PlmProduct node.
                _graph1.roots[0].SetParentObjLink(_node.GetParentObjLink());

                // Each product folder is paired with the template root whose text equals its
                // fromTemplateName property, ignoring case.
                foreach (BritezaGraphNode _node1 in Briteza.Pdm.Configuration.SingleFolderTemplateCfg.GetInstance().m_graphFolder.roots)
                {
                    //产品下文件夹名字等于产品分类下文件夹名字
                    if (_node.entity.GetPropVal("fromTemplateName").Equals(_node1.ToString(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        _RecursiveAddDoc(_graph1.roots[0].children, _node1.children);
                    }
                }
            }
        }
        /// <summary>
        /// Walks one real folder level beside the matching template level; a real node counts only
        /// if a template node at that level has the same ToString text. Documents are collected,
        /// matched folders are descended into together with their template folder, and other types
        /// are ignored. If two template nodes share a text, a matching document is added once per
        /// match.
        /// </summary>
        private void _RecursiveAddDoc(IList<BritezaGraphNode> jgnode, IList<BritezaGraphNode> jgnodeTemplate)
        {
            // An empty level on either side ends that branch.
            if (jgnode.Count <= 0) return;
            if (jgnodeTemplate.Count <= 0) return;

            foreach (BritezaGraphNode _node in jgnode)
            {
                foreach (BritezaGraphNode _node1 in jgnodeTemplate)
                {
                    //节点下资源对象与模板下资源对象相同
                    if (_node.ToString().Equals(_node1.ToString()))
                    {
                        //如果节点为文件类型 保存节点 
                        if (_node.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase) && _node.ToString().Equals(_node1.ToString()))
                        {
                            m_lstgnodeTmpDoc.Add(_node);

                        }

                        //如果文档下类型仍是文件夹，在次遍历
                        else if (_node.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase) && _node.ToString().Equals(_node1.ToString()))
                        {
                            _RecursiveAddDoc(_node.children, _node1.children);
                        }

                    }

                }

            }
        }

        public void _FillData()//已完成为绿色，未完成为红色
        {
            // Returning on an empty list keeps m_nAllDoc from being zero in the division below;
            // the grid and label then keep whatever they showed before.
            if (m_lstgnodeTmpDoc == null || m_lstgnodeTmpDoc.Count == 0) return;

            m_nAllDoc = m_lstgnodeTmpDoc.Count;
            m_nFinishedDoc = 0;
            dataTemplateDoc.Rows.Clear();
            foreach (BritezaGraphNode _node in m_lstgnodeTmpDoc)
            {
                int nRow = dataTemplateDoc.Rows.Add();
                // This Tag is what dataTemplateDoc_CellClick later reads as the selected document.
                dataTemplateDoc.Rows[nRow].Tag = _node.entity;

                // The product is the first PlmProduct up the parent links set while the documents
                // were collected; the folder is the parent.
                BritezaGraphNode nodeProduct = _node.GetParentObjLink();
                while (!nodeProduct.entity.type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase)) nodeProduct = nodeProduct.GetParentObjLink();
                dataTemplateDoc.Rows[nRow].Cells[所属产品.Name].Value = nodeProduct.entity.GetPropVal("name");
                dataTemplateDoc.Rows[nRow].Cells[所属文件夹.Name].Value = _node.GetParentObjLink().entity.GetPropVal("name");
                dataTemplateDoc.Rows[nRow].Cells[文件名称.Name].Value = _node.entity.GetPropVal("name");

                // _DocState also colors this cell and counts finished documents, so it must run
                // after the row is added and exactly once per row.
                dataTemplateDoc.Rows[nRow].Cells[完成进度.Name].Value = _DocState(_node, nRow);
            }
            dataTemplateDoc.ClearSelection();


            //获取已完成百分比

            decimal setmm = m_nFinishedDoc / m_nAllDoc;
            // With 3 of 7 finished, 0.428571… is formatted as "0.429", rounded to 0.43 and
            // multiplied to 43. Math.Round rounds half to even, so 1 of 8 gives "0.125", then
            // 0.12, shown as 12%.
            decimal decmm=System.Math.Floor(Math.Round(decimal.Parse(setmm.ToString("0.000")), 2) * 100);
            string result = decmm.ToString();
            // The same whole-number text later sets the progress bar, whose default Maximum of 100
            // matches a percentage.
            lbPercent.Text = result + "%";

            

            

            //进度条滚动
            panel1.Controls.Add(myProgressBar);
            //进度条位置
            myProgressBar.Location = new System.Drawing.Point(100, 32);
            //进度条大小
            myProgressBar.Size = new System.Drawing.Size(430, 24);
            //进度条锚定属性
            myProgressBar.Anchor = System.Windows.Forms.AnchorStyles.Bottom
                          | System.Windows.Forms.AnchorStyles.Left
                          | System.Windows.Forms.AnchorStyles.Right;

                   
            //文件夹进度条的值
            myProgressBar.Value = int.Parse(result);

            

        }


        /// <summary>
        /// LifeState equal to emVsRelease.已完成 gives 已完成 with a green cell and one more finished
        /// count; any other value gives 未完成 with a red cell.
        /// </summary>
        private string _DocState(BritezaGraphNode _britezaGraphNode,int _nRow)
        {
            string strState = "";

            //文件生命周期状态为已完成
            if (_britezaGraphNode.entity.GetIntPropVal("LifeState") == (int)emVsRelease.已完成)
            {
                strState = "已完成";
            }
            else
            {
                strState = "未完成";
            }

            if (strState=="已完成")
            {
                this.dataTemplateDoc.Rows[_nRow].Cells[完成进度.Name].Style.BackColor = Color.Green;//已完成单元格为绿色
                m_nFinishedDoc++;
            }
            else
            {
                this.dataTemplateDoc.Rows[_nRow].Cells[完成进度.Name].Style.BackColor = Color.Red;//未完成单元格为红色
            }

            return strState;
        }

        //行号
        private void dataTemplateDoc_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // The rectangle spans the row header minus 4 pixels, so the right-aligned number stays
            // clear of the header's edge.
            Rectangle rect = new Rectangle(
                        e.RowBounds.Location.X,
                        e.RowBounds.Location.Y,
                        this.dataTemplateDoc.RowHeadersWidth - 4,
                        e.RowBounds.Height);
            // Numbers are 1-based: RowIndex 0 is drawn as "1".
            TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(),
                                  this.dataTemplateDoc.RowHeadersDefaultCellStyle.Font,
                                  rect,
                                  this.dataTemplateDoc.RowHeadersDefaultCellStyle.ForeColor,
                                  TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
            this.dataTemplateDoc.RowHeadersDefaultCellStyle.Padding = new Padding(this.dataTemplateDoc.RowHeadersWidth);
        }

        //进度条
        public class MyProgressBar : ProgressBar
        {
            public MyProgressBar()
            {
                // UserPaint makes the control draw through the OnPaint below instead of the system
                // drawing; the other two flags paint through a buffer inside WM_PAINT, which
                // avoids flicker.
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            }
            protected override void OnPaint(PaintEventArgs e)
            {
                Rectangle rec = new Rectangle();
                Graphics g = e.Graphics;
                rec = ClientRectangle;
                g = e.Graphics;
                ProgressBarRenderer.DrawHorizontalBar(g, rec);
                // The track is drawn at full size, then the chunk area is shrunk 3 pixels on each
                // side. For a 430-pixel bar that leaves 424 pixels, and Value 43 of Maximum 100
                // fills 182 of them.
                rec.Inflate(-3, -3);
                // At Value 0 only the empty track is drawn.
                if (Value > 0)
                {
                    Rectangle clip = new Rectangle(rec.X, rec.Y, (int)(((float)Value / Maximum) * rec.Width), rec.Height);
                    ProgressBarRenderer.DrawHorizontalChunks(g, clip);
                }
            }
        }

        //定位
        private void 定位ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                //检查是否选择文件节点
                if (m_jobjSelectDoc == null)
                {
                    // Shown when no row has been clicked since the form opened.
                    BritezaFormMessage.Show(this, "没有选择文档！", Briteza.Base.Global.emMessageType.Error);
                    return;
                }

                Briteza.Pdm.CommonUI.DocContextHelper _ContextHelper = new Briteza.Pdm.CommonUI.DocContextHelper(this);
                _ContextHelper.Location_WithoutDocHierachy(m_jobjSelectDoc);//定位文档
            }
            catch (Exception excep)
            {
                Briteza.Base.FormsEx.BritezaFormMessage.Show(this, excep);
            }
        }

        private void dataTemplateDoc_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex > -1)
                {
                    // The clicked row's Tag holds the entity set in _FillData. Header clicks
                    // (index -1) are ignored.
                    m_jobjSelectDoc = this.dataTemplateDoc.Rows[e.RowIndex].Tag as BritezaObject;
                }
            }
            catch (Exception excep)
            {
                Briteza.Base.FormsEx.BritezaFormMessage.Show(this, excep);
            }          

        }

      
    }
}
