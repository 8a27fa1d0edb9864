/*
 * Shows a list of products with a completion percentage for each, and a paged grid of the
 * documents behind the selected product. On load, _InitialGrid binds the detail grid to
 * m_dataTableDoc, and _InitData queries the products. For each product it matches the folders that
 * came from a template against the template tree, which gives a document list stored in
 * m_dictProductLstTemplateDoc. _FillData then fills the left list. A cell click stores
 * m_jobjSelectProduct, resets paging and fills page one. The page buttons change tbCurPage.Text,
 * and its TextChanged handler refills the page from m_nCurPage, so all paging shares m_nCurPage
 * and m_MaxPage.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Briteza.Base.Global;
using Briteza.Base.Object;
using System.Linq;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.FormsEx;
using Briteza.Base.SecDevControl;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.CommonUI;
using Briteza.Base.Configuration;
using Briteza.Integration.Office_NPOI;
using Briteza.Pdm.Global;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Base.DataHandler;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.EngineIntegration;
using Briteza.Pdm.PdmFormsEx;
using Infragistics.Win.UltraWinGrid;
namespace Briteza.Pdm.BusinessModule
{
    public partial class FormObjectUIProductShedule_ProductClassification : FormObjectUIBase
    {
        /// <summary>
        /// Set from the clicked row's Tag in dataGridProductList_CellClick and used as the key into
        /// m_dictProductLstTemplateDoc for the detail grid and page count.
        /// </summary>
        BritezaObject m_jobjSelectProduct = null;
        #region -- 属性 --
        /// <summary>
        /// 重新载入时所有存在的数据
        /// </summary>
        protected override void Virtual_RefreshOnlyData(BritezaWaitHelper _waitHelper, CancellationToken _tokenCancel)
        {
            // Rebuilds the product list and every product's document list, but does not touch the
            // grids; the wait helper and cancellation token are not used.
            _InitData();
        }
        /// <summary>
        /// 刷新时不载入
        /// </summary>
        protected override void Virtual_RefreshOnlyUI()
        {
            _FillData();
        }
        /// <summary>
        /// 刷新内存中数据（重新将UI上的数据体现在内存数据中）
        /// </summary>
        protected override void Virtual_RefreshShow_Memory()
        {
            // Reloads the data and then redraws the product list, so the percentages match the
            // freshly queried documents.
            _InitData();
            _FillData();
        }
        /// <summary>
        /// 将载入的数据体现在Tab界面上
        /// </summary>
        protected override void Virtual_RefreshData_Reload(BritezaGraphNode _nodeData)
        {

        }
        /// <summary>
        /// 将内存的数据体现在Tab界面上
        /// </summary>
        protected override void Virtual_RefreshData_Memory(BritezaGraphNode _nodeData)
        {

        }
        #endregion
        IList<BritezaGraphNode> m_lstgnodeProduct = new List<BritezaGraphNode>();
        IList<BritezaGraphNode> m_lstgnodeTmpDoc = new List<BritezaGraphNode>();
        /// <summary>
        /// Maps each product entity to the documents matched from its template folders, plus
        /// placeholder nodes for template documents that had no match; both the percentage and the
        /// detail pages read from it.
        /// </summary>
        private Dictionary<BritezaObject, IList<BritezaGraphNode>> m_dictProductLstTemplateDoc = new Dictionary<BritezaObject, IList<BritezaGraphNode>>();
        /// <summary>
        /// Created by the detail grid from its XML column configuration; its rows are replaced on
        /// every page change.
        /// </summary>
        DataTable m_dataTableDoc;
        public FormObjectUIProductShedule_ProductClassification()
        {
            InitializeComponent();
        }

        private void FormObjectUIProductShedule_ProductClassification_Load(object sender, EventArgs e)
        {
            // Order matters: the grid and its DataTable must exist before any detail fill, and
            // _FillData reads what _InitData built; failures are shown to the user, not rethrown.
            try
            {
                _InitialGrid();
                _InitData();
                _FillData();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void _InitialGrid()
        {
            ugridTmplateDoc.Initialize("PDM_项目统计文档.xml");
            // If the table cannot be created, the grid is left unbound and no column style is
            // applied.
            if (!ugridTmplateDoc.CreateDataTable(out m_dataTableDoc))
            {
                return;
            }
            ugridTmplateDoc.DataSource = m_dataTableDoc;
            ugridTmplateDoc.CreateColumnStyle(true);
        }

        public void _InitData()
        {
            BritezaObject jobjFolder = null;
            WebQueryMgr wqMgr = new WebQueryMgr();
            List<string>lstBritezaFieldClassName = new List<string>()
            {
                "PlmProductClassProduct"
            };
            // The folder argument is null; the graph's first root is expected to hold the products
            // as its children.
            BritezaGraph jgraph = wqMgr.QueryObjectGraph(jobjFolder, m_nodeData.entity, lstBritezaFieldClassName);
            jgraph.RecurseSetParent();
            m_lstgnodeProduct = jgraph.roots[0].children;
            // Cleared before refilling because Dictionary.Add throws when a key is already
            // present.
            m_dictProductLstTemplateDoc.Clear();
            foreach (BritezaGraphNode jgnodeProduct in m_lstgnodeProduct)
            {
                IList<BritezaGraphNode> lstResult = _GetTemplateDocument(jgnodeProduct);
                m_dictProductLstTemplateDoc.Add(jgnodeProduct.entity, lstResult);
            }

        }

        private IList<BritezaGraphNode> _GetTemplateDocument(BritezaGraphNode _jobjProduct)
        {
            IList<BritezaGraphNode> lstReturn = new List<BritezaGraphNode>();
            // The full template tree is fetched again for every product, together with that
            // product's own folder tree.
            BritezaGraph jgraphTemplateDoc = PDMWebTemplateDocSchdule.TemplateDocSchduleGet();
            BritezaGraph jgraphTemplateDocFolder = PDMWebTemplateDocSchdule.TemplateDocSchduleFolderGet(_jobjProduct.entity);
            jgraphTemplateDocFolder.RecurseSetParent();
            IList<BritezaGraphNode> lstFolder = new List<BritezaGraphNode>();
            foreach (BritezaGraphNode jgnode in jgraphTemplateDocFolder.GetAllNodes())
            {
                // Only folders that carry a non-empty fromTemplateName take part; other folders
                // and their contents are ignored.
                if (jgnode.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase)
                    && !(string.IsNullOrEmpty(jgnode.entity.GetPropVal("fromTemplateName"))))
                {
                    lstFolder.Add(jgnode);
                }
            }
            foreach (BritezaGraphNode jgNode in lstFolder)
            {

                BritezaGraph jgraphDoc = PDMWebTemplateDocSchdule.TemplateDocSchduleFolderDocGet(jgNode.entity);
                jgraphDoc.RecurseSetParent();
                // Links the folder's documents back to the folder node, so the path and product
                // lookups in _FillProductDetailData can walk upward from them.
                foreach(BritezaGraphNode child in jgraphDoc.roots[0].children)
                {
                    child.SetParentObjLink(jgNode);
                }
                foreach (BritezaGraphNode jgchild in jgraphTemplateDoc.roots)
                {
                    // The folder's fromTemplateName is compared, ignoring case, with each template
                    // root's text; every matching root adds its documents again.
                    if (jgNode.entity.GetPropVal("fromTemplateName").Equals(jgchild.ToString(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        _RecursiveAddDoc(jgNode,jgraphDoc.roots[0].children,jgchild.children, lstReturn);
                    }
                }
            }
            return lstReturn;

        }
        /// <summary>
        /// 递归添加文档对象
        /// </summary>
        /// <param name="lstjgnode"></param>基础文档
        /// <param name="jgnode"></param>可选文档
        void _RecursiveAddDoc(BritezaGraphNode jgnodeParent, IList<BritezaGraphNode> lstjgnode, IList<BritezaGraphNode> lstjgnodeTemplate, IList<BritezaGraphNode> lstResult)
        {
            // For each template child, the actual children are searched for a match. Document
            // templates that find none are replaced by a placeholder, so the result holds one
            // entry or more per expected document.
            if (lstjgnodeTemplate.Count == 0)
            {
                return;
            }
            foreach (BritezaGraphNode jgchildTemplate in lstjgnodeTemplate)
            {
                bool bHasFind = false;
                foreach (BritezaGraphNode jgchild in lstjgnode)
                {
                    // A document template matches an actual child of the same type when one
                    // extension contains the other and the actual name contains the template name.
                    // Example: actual "Spec-A.docx" against template "Spec.doc": ".docx" contains
                    // ".doc" and "Spec-A" contains "Spec", so it matches. An empty template
                    // extension matches any extension, since Contains("") is true.
                    if (jgchildTemplate.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                        || jgchildTemplate.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                        || jgchildTemplate.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                        || jgchildTemplate.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (jgchildTemplate.entity.type.Equals(jgchild.entity.type, StringComparison.CurrentCultureIgnoreCase))
                        {
                            string strFileName = Path.GetFileNameWithoutExtension(jgchild.ToString());
                            string strExtend = Path.GetExtension(jgchild.ToString());
                            string strTemplateName = Path.GetFileNameWithoutExtension(jgchildTemplate.ToString());
                            string strTemplateExtend = Path.GetExtension(jgchildTemplate.ToString());
                            if(( strExtend.Contains(strTemplateExtend) || strTemplateExtend.Contains(strExtend))
                                && strFileName.Contains(strTemplateName))
                            {
                                bHasFind = true;
                                 // Every matching actual child is added, so one template entry can
                                 // add several documents.
                                 lstResult.Add(jgchild);
                            }

                            
                        }
                    }
                    else if (jgchildTemplate.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase)
                      && jgchild.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase)
                      && jgchild.ToString().Equals(jgchildTemplate.ToString()))
                    {
                        // Folders match only by exact text, and matching folders recurse one level
                        // deeper using that folder's children and the template folder's children.
                        bHasFind = true;


                        _RecursiveAddDoc(jgchild, jgchild.children, jgchildTemplate.children, lstResult);


                    }
                    else
                    {
                        // Any pairing that is neither a document template nor a matching folder
                        // pair counts as found, so only document templates can end up without a
                        // match.
                        bHasFind = true;
                    }
                }
                // With no actual children the inner loop never runs, so every document template at
                // this level becomes a placeholder.
                if (!bHasFind)
                {
                    if (jgchildTemplate.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                        || jgchildTemplate.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                        || jgchildTemplate.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                        || jgchildTemplate.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
                    {
                        BritezaGraphNode jgNode = _EmptyDocNode(jgchildTemplate);
                        lstResult.Add(jgNode);
                        // The placeholder's parent is the folder being scanned, which keeps the
                        // upward walks for the path and product columns working for it.
                        jgNode.SetParentObjLink(jgnodeParent);
                    }
                   
                }
            }

        }
        /// <summary>
        /// Builds a placeholder with id 0 and the template's name, always typed PdmDocumentRev
        /// whatever the template's type; LifeState is not set here.
        /// </summary>
        BritezaGraphNode  _EmptyDocNode(BritezaGraphNode _node)
        {
            BritezaObject jobjDoc = new BritezaObject();
            jobjDoc.type = "PdmDocumentRev";
            jobjDoc.id = 0;
            jobjDoc.SetPropVal("name", _node.entity.GetPropVal("name"));
            return new BritezaGraphNode()
            {
                entity = jobjDoc,
            }; 
        }

        public void _FillData()
        {
            // With no products the method returns before clearing, so the grid keeps whatever rows
            // it already had.
            if (m_lstgnodeProduct == null || m_lstgnodeProduct.Count == 0)
            {
                return;
            }
            dataGridProductList.Rows.Clear();

            foreach (var jgproductNode in m_lstgnodeProduct)
            {
                // Products whose document list is empty are left out of the list entirely.
                if (m_dictProductLstTemplateDoc.ContainsKey(jgproductNode.entity))
                {
                    if (m_dictProductLstTemplateDoc[jgproductNode.entity].Count == 0)
                    {
                        continue;
                    }
                }
                int nIndex = dataGridProductList.Rows.Add();
                // The Tag carries the product entity that the click handler uses as the dictionary
                // key.
                dataGridProductList.Rows[nIndex].Tag = jgproductNode.entity;
                dataGridProductList.Rows[nIndex].Cells["产品名称"].Value = jgproductNode.entity.GetPropVal("name");
                dataGridProductList.Rows[nIndex].Cells["产品进度"].Value = _FinishedPercent(jgproductNode.entity);

            }
            dataGridProductList.ClearSelection();


        }


        /// <summary>
        /// Counts documents with LifeState 2 as finished, placeholders included in the total, and
        /// returns a whole-number percentage string.
        /// </summary>
        private string _FinishedPercent(BritezaObject _jobjProduct)
        {
            string strPercent = "0";
            if (m_dictProductLstTemplateDoc.ContainsKey(_jobjProduct))
            {
                IList<BritezaGraphNode> lstTemplateDoc = m_dictProductLstTemplateDoc[_jobjProduct];

                int nFinishedCount = 0;
                foreach (var jgTemplateObj in lstTemplateDoc)
                {
                    if (jgTemplateObj.entity.GetIntPropVal("LifeState") == 2)
                    {
                        nFinishedCount++;
                    }
                }
                decimal nAllCount =(decimal)lstTemplateDoc.Count;
                if (nFinishedCount != 0 && nAllCount != 0)
                {
                    // Example: 1 of 3 gives 0.3333…, formatted to "0.333", rounded to 0.33, times
                    // 100 and floored gives 33. Math.Round on decimal rounds halves to even, so 1
                    // of 8 gives 0.125, then 0.12, then 12.
                    decimal nRate = nFinishedCount / nAllCount;
                    decimal nPercent = Math.Floor(Math.Round(decimal.Parse(nRate.ToString("0.000")), 2) * 100);
                    strPercent = nPercent.ToString();
                }
            }

            return strPercent ;

        }



        private void dataGridProductList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // A RowIndex of -1 is the column header, which is ignored.
                if (e.RowIndex > -1)
                {
                    m_jobjSelectProduct = dataGridProductList.Rows[e.RowIndex].Tag as BritezaObject;
                    
                    // Paging is reset before filling so the new product starts on page one; the
                    // maximum page is worked out only after the fill.
                    _Clear();
                    _FillProductDetailData();
                    _GetMaxPage();
                }
            }
            catch(Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        public void _Clear()
        {
             m_MaxPage = 1;
            m_nCurPage = 1;
            tbCurPage.Text = "1";
        }

        public void _FillProductDetailData()
        {
            if (m_jobjSelectProduct == null || !m_dictProductLstTemplateDoc.ContainsKey(m_jobjSelectProduct ))
            {
                return;
            }
            IList<BritezaGraphNode> lstDoc = m_dictProductLstTemplateDoc[m_jobjSelectProduct ];
            m_dataTableDoc.Rows.Clear();
            List<XmlConfigColumnItem> lstItem = ugridTmplateDoc.GetConfigReport().GetListConfigReport();
            ugridTmplateDoc.BeginUpdate();
            // Shows 20 documents per page. Example: page 2 covers indices 20 to 39, and indices
            // past the end of the list are skipped.
            for (int i = (m_nCurPage-1) * 20; i <= (m_nCurPage) * 20 - 1; i++)
            {
                if (i < lstDoc.Count)
                {
                    DataRow dr = m_dataTableDoc.NewRow();
                    m_dataTableDoc.Rows.Add(dr);

                    foreach (var item in lstItem)
                    {
                        if (item.m_strClassName.Equals("PlmProduct"))
                        {
                            BritezaGraphNode jpNode = lstDoc[i];
                            // Walks up the parent links, starting at the document's parent, until
                            // a PlmProduct entity is reached; a document with no PlmProduct
                            // ancestor through those links would fail here.
                            do
                            {
                                jpNode = jpNode.GetParentObjLink();
                                
                            } while (!jpNode.entity.type.Equals("PlmProduct"));
                                dr[item.m_strDisplayName] = item.GetObjVal(jpNode.entity);
                        }
                        else if (item.m_strPropName.Equals("*fullPath"))
                        {
                            BritezaGraphNode jgnodeParent = lstDoc[i].GetParentObjLink();
                            BritezaGraphNode jgParetTemp;
                            string strFullPath = "";
                            // Names are prepended, each followed by a backslash, so the path ends
                            // in "\". The immediate parent is always included. The walk goes up
                            // through the PdmFolder ancestors and stops below the product.
                            do
                            {
                                // Example: a document in folder B inside folder A under the
                                // product gives "A\B\".
                                jgParetTemp = jgnodeParent;
                                strFullPath = jgnodeParent.entity.GetPropVal("name")+"\\"+ strFullPath ;
                                jgnodeParent = jgParetTemp.GetParentObjLink();
                            } while (jgnodeParent != null && jgnodeParent.entity.type.Equals("PdmFolder"));
                            dr[item.m_strDisplayName] = strFullPath;
                        }
                        else if (item.m_strPropName.Equals("完成状态"))
                        {
                            // The text written here is what _SetColor later compares, so the two
                            // must agree.
                            dr[item.m_strDisplayName] = _DocState(lstDoc[i]);
                        }
                        else
                        {
                            dr[item.m_strDisplayName] = item.GetObjVal(lstDoc[i].entity);
                        }
                    }
                }
            }
            ugridTmplateDoc.EndUpdate();
            // Colouring runs after EndUpdate, on the rows the grid now shows.
            _SetColor();
        }
        #region 分页
        /// <summary>
        /// Current page, starting at 1; changed by the buttons and by Return in tbCurPage, and
        /// reset by _Clear.
        /// </summary>
        private int m_nCurPage=1;
        /// <summary>
        /// Last page for the selected product, set by _GetMaxPage and used as the upper bound for
        /// Next and for typed page numbers.
        /// </summary>
        private int m_MaxPage=1;

        #endregion
        private void _GetMaxPage()
        {
            if (!m_dictProductLstTemplateDoc.ContainsKey(m_jobjSelectProduct))
            {
                return;
            }
            IList<BritezaGraphNode> lstDoc = m_dictProductLstTemplateDoc[m_jobjSelectProduct];
            // An empty list leaves m_MaxPage at the value _Clear gave it, 1, and does not update
            // lbAllPage.
            if (lstDoc == null || lstDoc.Count == 0)
            {
                return;
            }
            //获取最大的页数
            if (lstDoc.Count % 20 == 0)
            {
                m_MaxPage = lstDoc.Count / 20;
            }
            else
            {
                m_MaxPage = lstDoc.Count / 20 + 1;
            }
            lbAllPage.Text = m_MaxPage.ToString();
        }
        private string _DocState(BritezaGraphNode _britezaGraphNode)
        {
            string strResult = "";
            // LifeState 2 means finished, the same rule _FinishedPercent uses; every other value,
            // placeholders included, reads as not finished.
            if (_britezaGraphNode.entity.GetIntPropVal("LifeState")==2)
            {
              strResult = "已完成";
            }
            
            else 
            {
                strResult = "未完成";
            }
            return strResult;
        }
   
        /// <summary>
        /// 根据行号的情况修改显示色
        /// </summary>
        private void _SetColor()
        {
            foreach (UltraGridRow row in ugridTmplateDoc.Rows)
            {
                // Reads the "完成状态" cell, so the detail configuration must define a column with
                // that name.
                if (row.Cells["完成状态"].Value.Equals("已完成"))
                {
                    row.Cells["完成状态"].Appearance.BackColor = Color.Green;
                }
                else
                {
                    row.Cells["完成状态"].Appearance.BackColor = Color.Red;
                }
            }
        }

        private void dataGridProductList_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Draws the 1-based row number right-aligned inside the row header, keeping 4 pixels
            // clear of the header's right edge.
            Rectangle rectangle = new Rectangle(e.RowBounds.Location.X, e.RowBounds.Location.Y, dataGridProductList.RowHeadersWidth - 4, e.RowBounds.Height);
            TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(),
                 dataGridProductList.RowHeadersDefaultCellStyle.Font, rectangle, dataGridProductList.RowHeadersDefaultCellStyle.ForeColor,
                 TextFormatFlags.VerticalCenter | TextFormatFlags.Right);

            dataGridProductList.RowHeadersDefaultCellStyle.Padding = new Padding(dataGridProductList.RowHeadersWidth);
        }

        private void btnPre_Click(object sender, EventArgs e)
        {
            if (m_nCurPage == 1)
            {
                MessageBox.Show("当前已是最前一页");
                return;
            }
            // Changing the text box fires its TextChanged handler, which refills the detail grid
            // for the new page.
            m_nCurPage--;
            tbCurPage.Text = m_nCurPage.ToString();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // This is an equality test against m_MaxPage, so Next stops on the last page computed
            // for the selected product.
            if (m_nCurPage == m_MaxPage)
            {
                MessageBox.Show("当前已是最末页");
                return;
            }
            m_nCurPage++;
            tbCurPage.Text = m_nCurPage.ToString();
        }

        private void tbCurPage_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                int nCurPage = 0;
                // KeyDown fires before the key's own character reaches the box, so this parses the
                // text as it stood before the keypress. While it does not parse, the box turns red
                // and Return is ignored.
                bool bAble = int.TryParse(tbCurPage.Text, out nCurPage);
                if (!bAble)
                {
                    tbCurPage.ForeColor = Color.Red;
                    return;
                }
                tbCurPage.ForeColor = Color.Black;
                if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
                {

                    // Accepts only pages from 1 to m_MaxPage; anything else raises an error that
                    // the catch below shows.
                    if (nCurPage > 0 && nCurPage <= m_MaxPage)
                    {
                        m_nCurPage = nCurPage;
                        _FillProductDetailData();
                    }
                    else
                    {
                        throw new ITMException(emErrorCodeLevel.Error, string.Format("输入的页数[{0}]不在范围内！",nCurPage));
                    }
                }
            }
            catch(Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            
        }

        private void tbCurPage_TextChanged(object sender, EventArgs e)
        {
            // Uses m_nCurPage, not the typed text, so typing alone redraws the current page until
            // Return or a page button changes m_nCurPage.
            _FillProductDetailData();

        }
    }
}
