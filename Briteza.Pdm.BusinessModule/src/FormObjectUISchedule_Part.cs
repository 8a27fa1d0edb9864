/*
 * Shows how far a project's documents have progressed against their templates.
 * _GetTemplateDocument fetches the template structure and the project's folders, and
 * _RecursiveAddDoc matches each template-derived folder's documents against the template tree. The
 * result fills m_lstgnodeTmpDoc with real documents plus placeholders for template documents that
 * have no match. Every later step reads that list: _FinishedPercent counts entries with LifeState
 * 2 for the label and progress bar, _FillData shows 20 per page in the grid, and btnExport_Click
 * hands all of them to the report. On load, the progress bar and the grid's table are set up
 * before the first _InitData and _FillData.
 */
using Infragistics.Win.UltraWinGrid;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Pdm.Report;
using Briteza.Pdm.WebServiceMgr;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Briteza.Base.DataHandler;


namespace Briteza.Pdm.BusinessModule
{
    //PLMV5-746:【产品绩效】项目统计项目进度个性化需求
    public class FormObjectUISchedule_Part : FormObjectUIBase
    {
        /// <summary>
        /// Set from the bound object of the last clicked grid row; the as-cast leaves it null when
        /// that object is not a BritezaObject.
        /// </summary>
        private BritezaObject                           m_jobjSelectDoc;                        //选中数据对象
        /// <summary>
        /// Both counts are decimal, so _FinishedPercent divides them without integer truncation,
        /// and they are refreshed only while the document list is non-empty.
        /// </summary>
        private decimal                             m_nFinishedDoc;                         //完成文档数

        private decimal                             m_nAllDoc;                              //全部文档数
        private DataTable                           m_dataTableDoc             = null;      //Datatable记录文档信息
        /// <summary>
        /// Documents and placeholders in the order _RecursiveAddDoc adds them. Paging, the
        /// percentage and the export all index or walk this one list, and _GetTemplateDocument
        /// clears it before each rebuild.
        /// </summary>
        private IList<BritezaGraphNode>                 m_lstgnodeTmpDoc           = new List<BritezaGraphNode>();

        MyProgressBar myProgressBar = new MyProgressBar(); //进度条
        /// <summary>
        /// One-based page shown in the grid; page n covers list indexes (n-1)*20 through n*20-1.
        /// </summary>
        private int m_nCurPage = 1;                        //当前页码
        /// <summary>
        /// Last valid page, recomputed from the list size in _InitData; the Next button and the
        /// typed-page check both stop at it.
        /// </summary>
        private int m_MaxPage = 1;                         //最大页码

        //刷新——仅数据
        protected override void Virtual_RefreshOnlyData(BritezaWaitHelper _waitHelper, CancellationToken _tokenCancel)
        {
            // This only reloads data and the percentage. The grid is redrawn separately by
            // Virtual_RefreshOnlyUI.
            _InitData();
        }

        //刷新——仅显示
        protected override void Virtual_RefreshOnlyUI()
        {
            // Redraws the current page from the list already built, without fetching again.
            _FillData();
        }

        //刷新——仅显示(从缓存获取数据)
        protected override void Virtual_RefreshShow_Memory()
        {
            // Runs the full fetch and redraw, the same steps as form load minus the progress-bar
            // and grid setup.
            _InitData();
            _FillData();
        }

        /// <summary>
        /// This and Virtual_RefreshData_Memory ignore the node passed in; _GetTemplateDocument
        /// reads m_nodeData each time _InitData runs.
        /// </summary>
        protected override void Virtual_RefreshData_Reload(BritezaGraphNode _nodeData)
        {

        }

        protected override void Virtual_RefreshData_Memory(BritezaGraphNode _nodeData)
        {

        }

        public FormObjectUISchedule_Part()
        {
            InitializeComponent();
        }

        //窗体加载
        private void FormObjectUISchedule_Part_Load(object sender, EventArgs e)
        {
            // A failure in any step is shown to the user and skips the steps after it, so a failed
            // fetch leaves the grid without rows.
            try
            {
                //加载进度条
                _LoadProgressBar();
                //绑定Grid
                _InitialGrid();
                //初始化数据
                _InitData();
                //填充Grid
                _FillData();
                
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }

        }

        private void _LoadProgressBar()
        {
            this.panel1.Controls.Add(myProgressBar);
            myProgressBar.Location = new System.Drawing.Point(127, 23);
            myProgressBar.Size = new System.Drawing.Size(447, 23);
            // The bar is added in code rather than in InitializeComponent. The anchor stretches it
            // with panel1's width.
            myProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        }

        //绑定Grid
        private void _InitialGrid()
        {
            // Column layout comes from the named XML configuration; _FillData writes each cell by
            // the config column's display name, so the created table's columns must carry those
            // names.
            ugridTmplateDoc.Initialize("PDM_项目统计文档.xml");
            if (!ugridTmplateDoc.CreateDataTable(out m_dataTableDoc))
            {
                // When the table cannot be created, the grid is left unbound and m_dataTableDoc
                // stays null.
                return;
            }
            ugridTmplateDoc.DataSource = m_dataTableDoc;
            ugridTmplateDoc.CreateColumnStyle();
        }

        //初始化数据，填充进度百分比
        private void _InitData()
        {
            //后台从数据库获取指定数据
            _GetTemplateDocument();

            if (m_lstgnodeTmpDoc == null || m_lstgnodeTmpDoc.Count == 0)
            {
                // With no documents, the page count, the total and the percentage keep whatever
                // they held before.
                return;
            }

            //总文档数
            m_nAllDoc = m_lstgnodeTmpDoc.Count;

            //计算页码
            if (m_lstgnodeTmpDoc.Count % 20 == 0)
            {
                // Ceiling division by the page size of 20: 40 documents give 40/20 = 2 pages, 45
                // give 45/20+1 = 3.
                m_MaxPage = m_lstgnodeTmpDoc.Count / 20;
            }
            else
            {
                m_MaxPage = m_lstgnodeTmpDoc.Count / 20 + 1;
            }
            // tbCurPage is not reset here, so m_nCurPage keeps its value across refreshes.
            lbAllPage.Text = m_MaxPage.ToString();

            //计算并填充完成百分比
            _FinishedPercent();

        }

        //获取模板文档中关联的最新版次对象
        private void _GetTemplateDocument()
        {
            //获取最新项目结构树
            BritezaGraph jgraphAllStru = PDMWebTemplateDocSchdule.TemplateDocSchduleGet();
            jgraphAllStru.RecurseSetParent();
            //选中项目下的全部文档
            m_lstgnodeTmpDoc.Clear();
            // Fetches the folder tree of the form's own object; every PdmFolder in it with a
            // fromTemplateName is collected below.
            BritezaGraph jgraphTmpDoc = PDMWebTemplateDocSchdule.TemplateDocSchduleFolderGet(m_nodeData.entity);
            jgraphTmpDoc.RecurseSetParent();

            //查找项目结构树中的任务书文件夹所有子文件

            IList<BritezaGraphNode> lstBritezaGraphNodeTender = new List<BritezaGraphNode>();
            foreach (var britezaGraphNode in jgraphTmpDoc.GetAllNodes())
            {
                if (britezaGraphNode.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                {
                    // Only folders created from a template carry fromTemplateName. Other folders
                    // take no part in the progress.
                    if (!string.IsNullOrEmpty(britezaGraphNode.entity.GetPropVal("fromTemplateName")))
                    {
                        lstBritezaGraphNodeTender.Add(britezaGraphNode);
                    }
                   
                }

            }

            foreach (var OneBritezaGraphNode in lstBritezaGraphNodeTender)
            {
            // For each collected folder, fetches its documents and reads them from the first
            // root's children, so this graph is expected to have at least one root.
            BritezaGraph jgraphFolderDoc = PDMWebTemplateDocSchdule.TemplateDocSchduleFolderDocGet(OneBritezaGraphNode.entity);
            jgraphFolderDoc.RecurseSetParent();
            foreach (BritezaGraphNode jgnodeRel in jgraphFolderDoc.roots[0].children)
            {
                // The folder's documents are linked to the project folder node, so path building
                // and placeholder parentage start from that folder.
                jgnodeRel.SetParentObjLink(OneBritezaGraphNode);
            }

            //遍历每个文件夹
            foreach (var jgnodeTmp in jgraphAllStru.roots)
            {
                //匹配项目结构树中的文件夹
                if (OneBritezaGraphNode.entity.GetPropVal("fromTemplateName").Equals(jgnodeTmp.ToString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    // Template roots are matched to the folder by name, ignoring case. Each
                    // matching root runs its own pass, so two roots with the same name add the
                    // folder's documents twice.
                    _RecursiveAddDoc(OneBritezaGraphNode, jgraphFolderDoc.roots[0].children, jgnodeTmp.children);
                }
            }
            }

            


        }

        //递归处理每个文件夹。把最新结构树中有的文档添加至文档集合。没有的按照新建的方式添加。
        private void _RecursiveAddDoc(BritezaGraphNode jgnodeParent, IList<BritezaGraphNode> lstjgnode, IList<BritezaGraphNode> lstjgnodeTemplate)
        {
            // An empty template level adds nothing, including no placeholders.
            if (lstjgnodeTemplate.Count == 0)
            {
                return;
            }
            // Each template entry is compared with every actual node at this level before deciding
            // whether it needs a placeholder.
            foreach (var jgnodeTmp in lstjgnodeTemplate)
            {
                // Stays false only when this actual level is empty or a document template finds no
                // name match. A folder template compared with any node that is not its same-named
                // folder falls to the last branch and sets it true.
                bool success = false;
                foreach (var jgnode in lstjgnode)
                {
                    //匹配项目结构树中的文档
                    if (jgnodeTmp.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                        || jgnodeTmp.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                        || jgnodeTmp.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                        || jgnodeTmp.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Types must be equal, so a template drawing matches only actual drawings,
                        // even though all four document types enter this branch.
                        if (jgnodeTmp.entity.type.Equals(jgnode.entity.type, StringComparison.CurrentCultureIgnoreCase))
                        {
                            //判断文档名称是否匹配
                            String t1 = System.IO.Path.GetFileNameWithoutExtension(jgnode.ToString());
                            String t2 = System.IO.Path.GetExtension(jgnode.ToString());
                            String z1 = System.IO.Path.GetFileNameWithoutExtension(jgnodeTmp.ToString());
                            String z2 = System.IO.Path.GetExtension(jgnodeTmp.ToString());
                            // The extensions may contain each other either way, and the actual
                            // base name must contain the template base name. A template "Plan.doc"
                            // therefore matches "Plan_v2.docx".
                            if ((t2.Contains(z2) || z2.Contains(t2)) && t1.Contains(z1))
                            {
                                // Every matching actual document is added. One template entry can
                                // add several rows, and one document can be added under several
                                // template entries.
                                m_lstgnodeTmpDoc.Add(jgnode);
                                success = true;
                            }
                        }
                    }
                    else if (jgnodeTmp.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase)
                        && jgnode.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase)
                        && jgnode.ToString().Equals(jgnodeTmp.ToString()))
                    {
                        // Folder names use the default String.Equals, which is ordinal and
                        // case-sensitive, unlike the type checks. A matched folder is descended
                        // into with itself as the parent, so placeholders below it attach to the
                        // actual subfolder.
                        success = true;
                        _RecursiveAddDoc(jgnode, jgnode.children, jgnodeTmp.children);
                    }
                    else
                    {
                        //其他模板的对象，不用匹配
                        success = true;
                    }
                }
                //没有成功匹配，按照新建的策略添加态。不过任务书中之前不会有文件夹类型，此处不用设置
                if (!success)
                {
                    // Only document-type templates get a placeholder. For example, a template
                    // Plan.doc at a level holding only Report.doc of the same type adds one
                    // placeholder carrying the template's name.
                    if (jgnodeTmp.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                        || jgnodeTmp.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                        || jgnodeTmp.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                        || jgnodeTmp.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
                    {
                        var objNodeDoc = _EmptyDocNode(jgnodeTmp);
                        m_lstgnodeTmpDoc.Add(objNodeDoc);
                        // The placeholder is linked under the folder being matched, so the
                        // full-path column can walk up from it like from a real document.
                        objNodeDoc.SetParentObjLink(jgnodeParent);
                    }
                }
            }
        }

        //创建一个空的文档
        private BritezaGraphNode _EmptyDocNode(BritezaGraphNode _node)
        {
            BritezaObject jobjDoc = new BritezaObject();
            // Every placeholder is typed PdmDocumentRev with id 0, whatever document type the
            // template entry had.
            jobjDoc.type = "PdmDocumentRev";
            jobjDoc.id = 0;
            // The returned node wraps this new empty object, which takes only the template's name,
            // so the placeholder stays unfinished whatever the template object holds.
            jobjDoc.SetPropVal("name", _node.entity.GetPropVal("name"));
            return new BritezaGraphNode() { entity = jobjDoc };
        }

        /// <summary>
        ///  填充Grid
        /// </summary>
        private void _FillData()
        {

            // With no documents the method returns before clearing the table, so rows from an
            // earlier draw stay in the grid.
            if (m_lstgnodeTmpDoc == null || m_lstgnodeTmpDoc.Count == 0)
            {
                return;
            }

            m_dataTableDoc.Rows.Clear();

            List<XmlConfigColumnItem> lstConfigReportColumn = ugridTmplateDoc.GetConfigReport().GetListConfigReport();

            // Painting is suspended while the page's rows are added and resumed before the status
            // cells are coloured.
            ugridTmplateDoc.BeginUpdate();

            // For page 3 of 45 documents the loop runs i = 40 to 59, and the bounds check below
            // adds only rows 40 to 44.
            for (int i = (m_nCurPage -1) * 20; i <= m_nCurPage * 20 - 1; i++)
            {
                if (i < m_lstgnodeTmpDoc.Count)
                {
                    DataRow rowDocPrj = m_dataTableDoc.NewRow();
                    m_dataTableDoc.Rows.Add(rowDocPrj);

                    foreach (XmlConfigColumnItem configColumnItem in lstConfigReportColumn)
                    {
                        // PlmProduct columns are filled only when the form's own node is a
                        // PlmProduct. Otherwise they stay empty.
                        if (configColumnItem.m_strClassName.Equals("PlmProduct"))
                        {
                            if (m_nodeData.entity.type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase))
                            {
                                rowDocPrj[configColumnItem.m_strDisplayName] = configColumnItem.GetObjVal(m_nodeData.entity);
                            }
                        }
                        else
                        {
                            if (configColumnItem.m_strPropName.Equals("*fullPath"))
                            {
                                // Walks up the parent links from the entry's folder, putting each
                                // folder name and a backslash in front. A document in Design under
                                // Tender, with a non-folder above Tender, gives Tender\Design\
                                // with a trailing backslash. The do-while reads the first link
                                // before any null check, so each entry must carry a parent link;
                                // the folder's direct documents and every placeholder get one in
                                // this file.
                                BritezaGraphNode jgnodeFolder = m_lstgnodeTmpDoc[i].GetParentObjLink();
                                BritezaGraphNode jgnodeLastFolder;
                                string strName = "";
                                do
                                {
                                    jgnodeLastFolder = jgnodeFolder;
                                    strName = jgnodeFolder.entity.GetPropVal("name") + "\\" + strName;
                                    jgnodeFolder = jgnodeLastFolder.GetParentObjLink();
                                }
                                while (jgnodeFolder != null && jgnodeFolder.entity.type.Equals("PdmFolder"));
                                rowDocPrj[configColumnItem.m_strDisplayName] = strName;
                            }
                            else if (configColumnItem.m_strPropName.Equals("完成状态"))
                            {
                                // The status text is written into the cell so that _SetColor can
                                // read it back after the page is built.
                                rowDocPrj[configColumnItem.m_strDisplayName] = _DocState(m_lstgnodeTmpDoc[i]);
                            }
                            else
                            {
                                // Other columns read from the entry's own object; for a
                                // placeholder, that object has only the name copied from the
                                // template set on it.
                                rowDocPrj[configColumnItem.m_strDisplayName] = configColumnItem.GetObjVal(m_lstgnodeTmpDoc[i].entity);
                            }
                        }
                    }

                }
                
            }

            ugridTmplateDoc.EndUpdate();

            //设置颜色
            _SetColor();
        }

        //获取文档是否完成
        private string _DocState(BritezaGraphNode _britezaGraphNode)
        {
            // LifeState 2 is the same finished test that _FinishedPercent counts, so the status
            // column and the percentage agree.
            String strState = "";
            if (_britezaGraphNode.entity.GetIntPropVal("LifeState") == 2)
            {
                // _SetColor compares against these exact strings, so both places must change
                // together.
                strState = "已完成";
            }
            else
            {
                strState = "未完成";
            }

            return strState;
        }

        /// <summary>
        ///  计算percent并显示
        /// </summary>
        private void _FinishedPercent()
        {

            // Recounted from zero on each call, so repeated refreshes do not accumulate.
            m_nFinishedDoc = 0;

            String strdis = "0";
            foreach (var jgnode in m_lstgnodeTmpDoc)
            {
                if (jgnode.entity.GetIntPropVal("LifeState") == 2)
                {
                    m_nFinishedDoc++;
                }
            }

            // With zero documents or none finished, strdis stays "0". This avoids dividing by zero
            // and shows 0%.
            if (m_nAllDoc != 0 && m_nFinishedDoc != 0)
            {
                // Both counts are decimal, so this is not integer division. With ints, 7/9 would
                // be 0.
                decimal dleTmp = m_nFinishedDoc / m_nAllDoc;
                // Rounds to three places as text, then to two, then scales to a whole percent.
                // Seven of 9 gives 0.7777…, then 0.778, then 0.78, then 78; 1 of 3 gives 0.333,
                // 0.33, then 33.
                dleTmp = Math.Floor(Math.Round(decimal.Parse(dleTmp.ToString("0.000")),2) * 100);
                strdis = dleTmp.ToString();
            }

            lbPercent.Text = strdis + "%";
            // strdis holds a whole number from 0 to 100 here, which fits the bar's range because
            // that range is left at its default.
            myProgressBar.Value = int.Parse(strdis); //加载进度条
        }

        //设置颜色
        private void _SetColor()
        {
            // Only rows of the current page exist in the grid, so only they are coloured: green
            // for finished, red for anything else.
            foreach (var UltraGridRow in ugridTmplateDoc.Rows)
            {
                // This relies on a grid column keyed "完成状态" that holds the text from _DocState.
                if (UltraGridRow.Cells["完成状态"].Value.Equals("已完成"))
                {
                    UltraGridRow.Cells["完成状态"].Appearance.BackColor = Color.Green;
                }
                else
                {
                    UltraGridRow.Cells["完成状态"].Appearance.BackColor = Color.Red;
                }
            }
        }

        //记录选中的文档
        private void ugridTmplateDoc_ClickCell(object sender, ClickCellEventArgs e)
        {
            try
            {
                // Only rows with a non-negative index are recorded.
                if (e.Cell.Row.Index > -1)
                {
                    m_jobjSelectDoc = ugridTmplateDoc.GetRowBindObj(e.Cell.Row) as BritezaObject;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        //输出报表
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_lstgnodeTmpDoc == null || m_lstgnodeTmpDoc.Count == 0)
                {
                    return;
                }

                // A new graph with one root is built for the report, instead of passing either
                // fetched graph.
                BritezaGraph jgraphDoc = new BritezaGraph();
                BritezaGraphNode jgnodePrj = new BritezaGraphNode(m_nodeData);
                jgraphDoc.roots.Add(jgnodePrj);
                // The report gets all matched documents under the project node, not only the
                // current page.
                foreach (var jgnode in m_lstgnodeTmpDoc)
                {
                    jgnodePrj.children.Add(jgnode);
                }

                ReportHandler reporthandler = new ReportHandler();
                string strPath = reporthandler.ReportPrint(jgraphDoc, null, "ScheduleTemplateDoc");

                // An empty path means no file was written, so no prompt is shown.
                if (!String.IsNullOrEmpty(strPath))
                {
                    // Answering Yes opens the containing folder with the written file selected.
                    DialogResult drTmp = BritezaFormMessage.Show("输出报表成功，是否查看！", Base.Global.emMessageType.Question);
                    if (drTmp == DialogResult.Yes)
                    {
                        FileHelper.OpenFolderAndSelectFile(strPath);
                    }
                }
            }
            catch (Exception ex)
            {
                // This handler shows only the exception message, whereas the other handlers pass
                // the whole exception.
                BritezaFormMessage.Show(this, ex.Message);
            }
        }

        //完成百分比进度条
        public class MyProgressBar : ProgressBar
        {
            /// <summary>
            /// OptimizedDoubleBuffer with AllPaintingInWmPaint draws through a buffer, so
            /// repainting on each Value change does not flicker.
            /// </summary>
            public MyProgressBar()
            {
                // UserPaint is required for OnPaint to be called in place of the system-drawn bar.
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
                this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            }
            /// <summary>
            /// Draws the themed track, then the themed chunks and a solid fill over the same width:
            /// orange below 100 and green at 100.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                Rectangle rect = this.ClientRectangle;
                System.Drawing.Graphics g = e.Graphics;
                SolidBrush brush = new SolidBrush(System.Drawing.Color.FromArgb(255, 153, 0));

                //底部
                ProgressBarRenderer.DrawHorizontalBar(g, rect);
                // Shrinks the fill area by 3 pixels on every side, so the track border stays
                // visible around it.
                rect.Inflate(-3, -3);
                if (Value > 0)
                {
                    // The filled width is scaled by Value/Maximum inside a 3-pixel inset. At Value
                    // 78, Maximum 100 and an inner width of 441, it is 343 pixels.
                    Rectangle rect_1 = new Rectangle(rect.X, rect.Y, (int)((float)Value / Maximum * rect.Width), rect.Height);

                    ProgressBarRenderer.DrawHorizontalChunks(g, rect_1);
                    //底部，完成了显示绿色
                    if (Value.Equals(100))
                    {
                        // Only exactly 100 turns green; 99 stays orange.
                        brush = new SolidBrush(System.Drawing.Color.FromArgb(6, 176, 37));
                    }
                    e.Graphics.FillRectangle(brush, rect.X, rect.Y, (int)((float)Value / Maximum * rect.Width), rect.Height);
                }
            }
        }

        private void btnPre_Click(object sender, EventArgs e)
        {
            // Page 1 is the lower bound, so the message shows and the page is unchanged.
            if (m_nCurPage == 1)
            {
                MessageBox.Show("当前已是最前一页");
                return;
            }
            m_nCurPage = m_nCurPage - 1;
            // Changing the text fires tbCurPage_TextChanged, which redraws the grid. The buttons
            // therefore never call _FillData themselves.
            tbCurPage.Text = m_nCurPage.ToString();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // Stops at m_MaxPage, which is 1 until documents have been loaded.
            if (m_nCurPage == m_MaxPage)
            {
                MessageBox.Show("当前已是最末页");
                return;
            }
            m_nCurPage = m_nCurPage + 1;
            tbCurPage.Text = m_nCurPage.ToString();
        }

        //指定页码加载
        private void tbCurPage_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                int nCurrentPage = 0; 
                // Text that is not a number turns red and is ignored for every key, Return
                // included.
                if (!int.TryParse(tbCurPage.Text, out nCurrentPage)) {
                    tbCurPage.ForeColor = Color.Red;
                    return;
                }
                tbCurPage.ForeColor = Color.Black;
                if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
                {
                    // Valid pages run from 1 to m_MaxPage. With 3 pages, typing 4 and pressing
                    // Return is rejected.
                    if (nCurrentPage > 0 && nCurrentPage <= m_MaxPage)
                    {
                        m_nCurPage = nCurrentPage;
                        _FillData();
                    }
                    else
                    {
                        // Out-of-range pages are reported through the catch below, and the current
                        // page stays unchanged.
                        throw new Base.Global.ITMException(Base.Global.emErrorCodeLevel.PopMessage, string.Format("输入的页数[{0}]不在范围内！", nCurrentPage));
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }

        }

        private void tbCurPage_TextChanged(object sender, EventArgs e)
        {
            // This redraws with m_nCurPage as stored. Typed text takes effect only when Return is
            // pressed in tbCurPage_KeyDown.
            _FillData();
        }

        private void ugridTmplateDoc_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                //控件没有占满全格，屏蔽了右键最后的响应
                Rectangle displayRect = (sender as BritezaUltraGrid).DisplayRectangle;
                // Clicks outside the grid's display rectangle are ignored, so they do not open the
                // menu.
                if (e.X <= displayRect.X || e.X >= displayRect.X + displayRect.Width || e.Y <= displayRect.Y || e.Y >= (displayRect.Y + displayRect.Height))
                {
                    return;
                }

                if (e.Button == MouseButtons.Right && e.Clicks == 1)
                {
                    // Hit-tests the click point: a click on a cell takes that cell's row,
                    // otherwise the element's own row if it is one. On a header or empty area the
                    // row is null, _SelectRow clears the selection, and the count check below
                    // returns without a menu.
                    Infragistics.Win.UIElement uiele = ugridTmplateDoc.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));
                    UltraGridRow row = null;
                    UltraGridCell cell = uiele.SelectableItem as UltraGridCell;
                    if (cell != null)
                    {
                        row = cell.Row;
                    }
                    else
                    {
                        row = uiele.SelectableItem as UltraGridRow;
                    }
                    // A right-click on an unselected row selects only that row, so the menu acts
                    // on the clicked row. A click inside an existing selection keeps it.
                    if (!BritezaUltraGridHelper.GetSelectedRows(this.ugridTmplateDoc).Contains(row))
                    {
                        this._SelectRow(row);
                    }
                    // The selection is read again after any change, so the menu receives the row
                    // just selected.
                    IList<UltraGridRow> selectedRows = BritezaUltraGridHelper.GetSelectedRows(ugridTmplateDoc);
                    string strContextKey = "";
                    if (selectedRows.Count > 0)
                    {
                        strContextKey = "个人工作区_项目统计进度_选中";
                    }
                    else
                    {
                        return;
                    }
                    IList<object> lstObject = new List<object>();
                    // The menu handlers receive this form first and the selected rows second.
                    lstObject.Add(this);
                    lstObject.Add(selectedRows);
                    // The menu is cleared first, so an empty menu does not leave an earlier
                    // click's menu in place.
                    this.ContextMenuStrip = null;
                    BritezaContextMenuStrip jrjcmsMenu = BritezaContextMenuStripHelper.GetInstance().LoadContextMenu(BritezaBaseAppInfo.m_strAppInnerName, strContextKey, lstObject);
                    if (jrjcmsMenu.Items.Count > 0)
                    {
                        this.ContextMenuStrip = jrjcmsMenu;
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        //grid选中
        private void _SelectRow(UltraGridRow _row)
        {
            // Clears the selection first, so at most one row stays selected; a null row leaves
            // nothing selected.
            ugridTmplateDoc.Selected.Rows.Clear();
            if (_row != null)
            {
                _row.Selected = true;
            }
        }

        /// <summary>
        /// Stays null unless a component is added to it; Dispose disposes it only when it is set.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds three docked panels: the top one with the percent label and export button, the
        /// filling one with the grid, and the bottom one with the paging controls. panel2 is added
        /// first, so docking places it last and the grid takes only the space left by the top and
        /// bottom panels. tbCurPage's text is set to 1 before its TextChanged handler is attached,
        /// so no _FillData runs during construction.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnExport = new System.Windows.Forms.Button();
            this.lbPercent = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ugridTmplateDoc = new Briteza.Base.SecDevControl.BritezaUltraGrid();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tbCurPage = new System.Windows.Forms.TextBox();
            this.lbAllPage = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnNext = new Briteza.Base.SecDevControl.BritezaButton();
            this.btnPre = new Briteza.Base.SecDevControl.BritezaButton();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugridTmplateDoc)).BeginInit();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.btnExport);
            this.panel1.Controls.Add(this.lbPercent);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(692, 67);
            this.panel1.TabIndex = 1;
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExport.Location = new System.Drawing.Point(603, 23);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 2;
            this.btnExport.Text = "输出清单";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // lbPercent
            // 
            this.lbPercent.AutoSize = true;
            this.lbPercent.Location = new System.Drawing.Point(83, 28);
            this.lbPercent.Name = "lbPercent";
            this.lbPercent.Size = new System.Drawing.Size(41, 12);
            this.lbPercent.TabIndex = 1;
            this.lbPercent.Text = "百分比";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "当前进度：";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ugridTmplateDoc);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 67);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(692, 247);
            this.panel2.TabIndex = 2;
            // 
            // ugridTmplateDoc
            // 
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.BackColor2 = System.Drawing.Color.White;
            this.ugridTmplateDoc.DisplayLayout.Appearance = appearance1;
            this.ugridTmplateDoc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugridTmplateDoc.Location = new System.Drawing.Point(0, 0);
            this.ugridTmplateDoc.Name = "ugridTmplateDoc";
            this.ugridTmplateDoc.Size = new System.Drawing.Size(692, 247);
            this.ugridTmplateDoc.TabIndex = 0;
            this.ugridTmplateDoc.ClickCell += new Infragistics.Win.UltraWinGrid.ClickCellEventHandler(this.ugridTmplateDoc_ClickCell);
            this.ugridTmplateDoc.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ugridTmplateDoc_MouseDown);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.SystemColors.Window;
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.lbAllPage);
            this.panel3.Controls.Add(this.tbCurPage);
            this.panel3.Controls.Add(this.label2);
            this.panel3.Controls.Add(this.btnNext);
            this.panel3.Controls.Add(this.btnPre);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 314);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(692, 44);
            this.panel3.TabIndex = 2;
            // 
            // tbCurPage
            // 
            this.tbCurPage.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.tbCurPage.Location = new System.Drawing.Point(320, 12);
            this.tbCurPage.Name = "tbCurPage";
            this.tbCurPage.Size = new System.Drawing.Size(30, 21);
            this.tbCurPage.TabIndex = 2;
            this.tbCurPage.Text = "1";
            this.tbCurPage.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbCurPage.TextChanged += new System.EventHandler(this.tbCurPage_TextChanged);
            this.tbCurPage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbCurPage_KeyDown);
            // 
            // lbAllPage
            // 
            this.lbAllPage.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lbAllPage.AutoSize = true;
            this.lbAllPage.Location = new System.Drawing.Point(373, 15);
            this.lbAllPage.Name = "lbAllPage";
            this.lbAllPage.Size = new System.Drawing.Size(11, 12);
            this.lbAllPage.TabIndex = 4;
            this.lbAllPage.Text = "1";
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(356, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(11, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "/";
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnNext.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnNext.Location = new System.Drawing.Point(569, 5);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(90, 30);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "下一页";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPre
            // 
            this.btnPre.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnPre.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnPre.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnPre.Location = new System.Drawing.Point(29, 7);
            this.btnPre.Name = "btnPre";
            this.btnPre.Size = new System.Drawing.Size(90, 30);
            this.btnPre.TabIndex = 0;
            this.btnPre.Text = "上一页";
            this.btnPre.UseVisualStyleBackColor = true;
            this.btnPre.Click += new System.EventHandler(this.btnPre_Click);
            // 
            // FormObjectUISchedule_Part
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(692, 358);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.Name = "FormObjectUISchedule_Part";
            this.Text = "项目进度";
            this.Load += new System.EventHandler(this.FormObjectUISchedule_Part_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugridTmplateDoc)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// panel1 also receives myProgressBar at load; lbPercent and lbAllPage are rewritten by
        /// _FinishedPercent and _InitData.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lbPercent;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private Briteza.Base.SecDevControl.BritezaUltraGrid ugridTmplateDoc;
        private System.Windows.Forms.Button btnExport;
        private Briteza.Base.SecDevControl.BritezaButton btnNext;
        private Briteza.Base.SecDevControl.BritezaButton btnPre;
        private System.Windows.Forms.TextBox tbCurPage;
        private System.Windows.Forms.Label lbAllPage;
        private System.Windows.Forms.Label label2;
    }

    
}
