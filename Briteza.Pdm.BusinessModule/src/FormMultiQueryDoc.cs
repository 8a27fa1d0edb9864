/*
 * Lets the user pick a document type, read an Excel file mapped by that type's saved column
 * configuration, query matching documents through the web service, show them in the grid, then
 * download or export them. The parallel lists built in _InitUI are all indexed by the combo box's
 * selected index, so the query, the grid layout and the export template follow the same choice.
 * m_lstQueryDoc is the shared state: the query button fills it, and the grid, download and export
 * steps read it. The download step marks each object as a plain file and passes it to the shared
 * downloader, whose callback rewrites and signs each saved file.
 */
using System;
using System.IO;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

using Briteza.Base.Object;
using Briteza.Base.Global;
using Briteza.Base.FormsEx;
using Briteza.Base.CommonUI;
using Briteza.Base.DataHandler;
using Briteza.Base.Configuration;
using Briteza.Base.ReportPrint;
using Briteza.Integration.Office;
using Briteza.Base.FunctionAssistant;
using Briteza.Pdm.FormsEx;
using Briteza.Pdm.Global;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.Assistant;
using Briteza.Integration.Office_NPOI;

namespace Briteza.Pdm.BusinessModule
{
    public partial class FormMultiQueryDoc : BritezaForm
    {
        /// <summary>
        /// Index-aligned lists: entry i of each one belongs to combo item i. A new type must be
        /// added to every list at the same position.
        /// </summary>
        IList<MultiQueryDocExcelConfigHelper.emDocType> m_lstDocTypeOrder;
        IList<string> m_lstDocDisplayOrder;
        IList<string> m_lstClassOrder;
        IList<string> m_lstGridXml;
        IList<string> m_lstGridXls;

        /// <summary>
        /// Results of the last query. It is null until a query succeeds, and each query replaces
        /// it.
        /// </summary>
        IList<BritezaObject> m_lstQueryDoc;

        public FormMultiQueryDoc()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the lookup lists and the combo box. Setting SelectedIndex to 0 means every later
        /// read of the index has a valid value from 0 to 3, since the drop-down list allows no free
        /// text.
        /// </summary>
        void _InitUI()
        {
            m_lstDocDisplayOrder = new List<string>();
            m_lstDocDisplayOrder.Add("文档");
            m_lstDocDisplayOrder.Add("图纸");
            m_lstDocDisplayOrder.Add("工艺文档");
            m_lstDocDisplayOrder.Add("3D文档");

            m_lstClassOrder = new List<string>();
            m_lstClassOrder.Add("PdmDocumentRev");
            m_lstClassOrder.Add("PdmDrawingRev");
            m_lstClassOrder.Add("PdmCappDocumentRev");
            m_lstClassOrder.Add("Pdm3DDocumentRev");

            m_lstDocTypeOrder = new List<MultiQueryDocExcelConfigHelper.emDocType>();
            m_lstDocTypeOrder.Add(MultiQueryDocExcelConfigHelper.emDocType.emType_Doc);
            m_lstDocTypeOrder.Add(MultiQueryDocExcelConfigHelper.emDocType.emType_Drawing);
            m_lstDocTypeOrder.Add(MultiQueryDocExcelConfigHelper.emDocType.emType_Drawing);
            m_lstDocTypeOrder.Add(MultiQueryDocExcelConfigHelper.emDocType.emType_Drawing);

            m_lstGridXml = new List<string>();
            m_lstGridXml.Add("PDM_Excel批量查询_Doc.xml");
            m_lstGridXml.Add("PDM_Excel批量查询_Drawing.xml");
            m_lstGridXml.Add("PDM_Excel批量查询_CappDoc.xml");
            m_lstGridXml.Add("PDM_Excel批量查询_3DDoc.xml");

            m_lstGridXls = new List<string>();
            m_lstGridXls.Add("PDM_Excel批量查询_Doc.xlsx");
            m_lstGridXls.Add("PDM_Excel批量查询_Drawing.xlsx");
            m_lstGridXls.Add("PDM_Excel批量查询_CappDoc.xlsx");
            m_lstGridXls.Add("PDM_Excel批量查询_3DDoc.xlsx");

            foreach (string strVal in m_lstDocDisplayOrder)
            {
                comboBoxDocType.Items.Add(strVal);
            }

            comboBoxDocType.SelectedIndex = 0;
        }

        /// <summary>
        /// Chooses the grid layout xml and the export template by the current selection, then binds
        /// m_lstQueryDoc. If the selection changes after a query, the layout follows the new index
        /// while the rows still come from the earlier query.
        /// </summary>
        void _InitGrid()
        {
            ugQueryResult.InitialGrid(m_lstGridXml[comboBoxDocType.SelectedIndex], m_lstGridXls[comboBoxDocType.SelectedIndex]);
            ugQueryResult.FillDataTable(m_lstQueryDoc, true);
        }

        /// <summary>
        /// Throws on the first problem found, so the query never runs on bad input. The order is
        /// empty sheet, then empty config, then each row against each column whose AllowEmpty is
        /// false. Example: if column "编号" disallows empties and the row tagged *ExcelRow = 5 leaves
        /// it blank, the message names row 5 and that column.
        /// </summary>
        void _VaildInfo(IList<BritezaObject> _lstInfo,IList<BritezaObject> _lstConfig)
        {
            if(_lstInfo.Count==0)
            {
                throw new System.Exception("未读取到excel信息，请检查文件!");
            }
            if(_lstConfig.Count==0)
            {
                throw new System.Exception("配置未指定任何一行配置信息，请配置!");
            }

            foreach(BritezaObject objInfo in _lstInfo)
            {
                foreach(BritezaObject objConfig in _lstConfig)
                {
                    if(!objConfig.GetBoolPropVal("AllowEmpty"))
                    {
                        string strProp=objConfig.GetPropVal("ExcelColName");
                        if(string.IsNullOrEmpty(objInfo.GetPropVal(strProp)))
                        {
                            throw new System.Exception(string.Format(@"excel 第" + objInfo.GetPropVal("*ExcelRow") + @"行，列:" + strProp + @",信息为空，但是配置指定不允许为空!请检查文件!"));
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Builds the download list from the query results. A null input counts as empty and ends
        /// in the "nothing to download" exception. Objects with id 0 are dropped, and a repeated id
        /// keeps only its first object. Example: ids 0, 7, 7, 9 give 7 and 9. Each kept object gets
        /// a unique *downloadfile_name.
        /// </summary>
        IList<BritezaObject> _VaildDownloadObjs(IList<BritezaObject> _lstDoc)
        {
            IList<BritezaObject> lstDoc=new List<BritezaObject>();
            Dictionary<long,BritezaObject> dictId=new Dictionary<long,BritezaObject>();
            Dictionary<string,BritezaObject> dictName=new Dictionary<string,BritezaObject>(StringComparer.OrdinalIgnoreCase);
            foreach(BritezaObject doc in _lstDoc ?? new List<BritezaObject>())
            {
                if(doc.id==0)
                {
                    continue;
                }
                if(dictId.ContainsKey(doc.id))
                {
                    continue;
                }
                dictId.Add(doc.id,doc);
                lstDoc.Add(doc);
                //文件名不能重复
                string strName=doc.GetPropVal("name");
                // Names are compared ignoring case. Each clash adds another suffix, e.g. "A.pdf",
                // "a.pdf" gives "A.pdf", then "a[~副本~].pdf"; a third gives "a[~副本~][~副本~].pdf". The
                // loop ends because the name grows on every pass. The name found is the one downloaded.
                while (dictName.ContainsKey(strName))
                {
                    strName=Path.GetFileNameWithoutExtension(strName)+@"[~副本~]"+Path.GetExtension(strName);
                }
                dictName.Add(strName,doc);
                doc.SetPropVal(@"*downloadfile_name",strName);
            }

            if(lstDoc.Count==0)
            {
                throw new System.Exception("当前没有可下载的文档!");
            }

            return lstDoc;
        }

        /// <summary>
        /// If set-up fails, the form closes instead of staying open with empty lookup lists.
        /// </summary>
        private void FormMultiQueryDoc_Load(object sender, EventArgs e)
        {
            try
            {
                _InitUI();
            }
            catch(System.Exception ex)
            {
                BritezaFormMessage.Show(this,ex);
                this.Close();
            }
        }

        private void btnSettingConfig_Click(object sender, EventArgs e)
        {
            try
            {
                FormMultiQueryDocExcelConfigSetting frmSettingConfig=new FormMultiQueryDocExcelConfigSetting();
                frmSettingConfig.ShowDialog();
            }
            catch(System.Exception ex)
            {
                BritezaFormMessage.Show(this,ex);
            }
        }

        private void btnOpenConfigDir_Click(object sender, EventArgs e)
        {
            try
            {
                MultiQueryDocExcelConfigHelper.OpenConfigDir();
            }
            catch (System.Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Loads the mapping config before opening the file dialog, so a missing config stops the
        /// query early. If the dialog is cancelled, the method returns while objWaitHelper is still
        /// null, and the finally block then does nothing.
        /// </summary>
        private void btnSelectAndQuery_Click(object sender, EventArgs e)
        {
            WaitHelper objWaitHelper=null;

            try
            {
                int iSelIndex = comboBoxDocType.SelectedIndex;
                // The config is looked up by m_lstDocTypeOrder at the selected index.
                MultiQueryDocExcelConfigHelper.ExcelConfigData objConfig=MultiQueryDocExcelConfigHelper.LoadConfig(m_lstDocTypeOrder[iSelIndex]);
                if(objConfig==null)
                {
                    throw new System.Exception(string.Format(@"请先配置[" + m_lstDocDisplayOrder[iSelIndex] + @"]的Excel映射!"));
                }
 
                OpenFileDialog objOpenFileDialog = new OpenFileDialog();
                objOpenFileDialog.Filter = "Excel 文件|*.xls;*.xlsx";
                objOpenFileDialog.RestoreDirectory = true;
                objOpenFileDialog.FilterIndex = 1;
				if (objOpenFileDialog.ShowDialog() != DialogResult.OK) 
                    return;

                string strPathFileName = objOpenFileDialog.FileName;
                textBoxExcelPathFile.Text = strPathFileName;

                objWaitHelper = new WaitHelper();
                objWaitHelper.ResetMsg(@"请稍候，正在读取Excel...");
                objWaitHelper.AutoScroll(100, 50);

                // Reads from the configured first row onward, and only the columns named by each
                // config item's ExcelColName.
                IList<BritezaObject> objInfo=(new ExcelHelper()).ReadExcelInfo(strPathFileName, objConfig.nBeginRow, objConfig.lstItem.Select(o => o.GetPropVal("ExcelColName")).ToList());
                _VaildInfo(objInfo,objConfig.lstItem);

                objWaitHelper.ResetMsg(@"请稍候，正在查询数据...");
                // The query gets the Excel rows, the same config items and the class name at the
                // selected index.
                m_lstQueryDoc = WebServiceMgr.DrawingAndRelease.PdmWebDRDocAllMgr.DocAllMultiQuery(objInfo, objConfig.lstItem, m_lstClassOrder[iSelIndex]);
                foreach(BritezaObject objDoc in m_lstQueryDoc)
                {
                    // An id of 0 is how a row with no match shows up. The row stays in the grid
                    // with a note, and _VaildDownloadObjs later leaves it out.
                    if(objDoc.id==0)
                    {
                        objDoc.SetPropVal("*ShowQueryResult",@"系统中该文件不存在");
                    }
                }

                _InitGrid();
            }
            catch(System.Exception ex)
            {
                // The wait display is closed before the error message appears. The IsFinish check
                // keeps the finally block from closing it a second time.
                if(objWaitHelper!=null && !objWaitHelper.IsFinish)
                {
                    objWaitHelper.Finish();
                }
                BritezaFormMessage.Show(this,ex);
            }
            finally
            {
                if(objWaitHelper!=null && !objWaitHelper.IsFinish)
                {
                    objWaitHelper.Finish();
                }
            }
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            try
            {
                //#1查询符合条件的文档记录
                IList<BritezaObject> lstDoc = _VaildDownloadObjs(m_lstQueryDoc);

                //#2下载
                //# 一：构建对象
                BritezaGraph objGraph = new BritezaGraph();
                // Each download becomes its own root node, so the graph holds one flat level of
                // entries.
                foreach (BritezaObject objDoc in lstDoc)
                {
                    BritezaGraphNode objGraphNode = new BritezaGraphNode();
                    BritezaObject obj = new BritezaObject(objDoc);
                    // *RawType keeps the real type, because the type field is overwritten with
                    // "file" below.
                    obj.SetPropVal("*RawType", obj.type);
                    // Gives the downloader the id of the document's current file.
                    obj.SetPropVal("sysfile_objid", ((new PdmDocumentRevRef(objDoc, null, null)).currentFile.id).ToString());   //文件关系对象id
                    obj.SetPropVal(@"downloadfile_name",obj.GetPropVal(@"*downloadfile_name"));
                    // Puts the permission check result in right_flag as "1" or "0", one for each
                    // document.
                    if (RightObjDocumentHelper.Documentation.CheckDownload(objDoc, null))
                    {
                        obj.SetPropVal(@"right_flag", @"1");   //下载权限
                    }
                    else
                    {
                        obj.SetPropVal(@"right_flag", @"0");   //下载权限
                    }

                    //# 一：构建临时的伪装对象层次关系【强制2层】， 说明： 因为Downloader涉及熔炼，DocAll对象无法重铸，只能伪装，不够理想，但是无其他办法
                    obj.type = @"file";
                    objGraphNode.entity = obj;
                    objGraph.roots.Add(objGraphNode);
                }

                //# 二：获取下载参数实体
                FormCommonDownloader frmDownLoader = new FormCommonDownloader(objGraph);
                //# 三：调用通用下载器
                frmDownLoader.Briteza_EventAfterDownload += new FormCommonDownloader.delegateAfterDownload(Downloader_Briteza_EventAfterDownload);
                // Downloader_Briteza_EventAfterDownload is subscribed before the dialog opens, so
                // it runs for the files saved during the dialog.
                frmDownLoader.ShowDialog();
            }
            catch (System.Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }


        #region Downloader事件处理函数
        /// <summary>
        /// 下载完成后处理
        /// </summary>
        /// <param name="_strPathFile">目标文件路径</param>
        /// <param name="_objRaw">原始nodeEntityObj对象（注意：是程序中本来的node.entity，不是Download传回引用对象，因为引用对象强制伪装成file了，这里需要传递原始真是对象）</param>
        /// <returns>文件路径</returns>
        string Downloader_Briteza_EventAfterDownload(string _strPathFile, BritezaObject _objRaw)
        {
            //# 得到当前版本
            BritezaObject objDoc=new PdmDocumentRevRef(_objRaw, null, null).currentItr;

            //文档后处理：嵌入文档身份，如果是内部版本则加入水印
            PdmDocumentHelper.RewriteDoc(objDoc, _strPathFile, PdmDocumentHelper.emDownloadType.下载);
            //文档后处理：给文档加入数字签名
            PdmDocumentHelper.SignatureDoc(objDoc, _strPathFile, PdmDocumentHelper.emDownloadType.下载);
                        
            return _strPathFile;
        }
        #endregion

        /// <summary>
        /// Exports the grid's rows through an Excel template chosen by the grid's m_strXls. An
        /// empty value falls back to "空模板.xlsx" in the app template folder.
        /// </summary>
        private void btnExcelOutput_Click(object sender, EventArgs e)
        {
            try
            {
                if(ugQueryResult.Rows.Count<=0)
                {
                    BritezaFormMessage.Show(this, @"至少有一条记录才能导出Excel!",emMessageType.emInfo);
                    return;
                }

                string strExcelDrawingFile = GlobalMgr.GetInstance().GetTemplatePath_App() + "\\";  //定位到模板目录下
                if (ugQueryResult.m_strXls.Length <= 0)
                {
                    strExcelDrawingFile = strExcelDrawingFile + "空模板.xlsx";
                }
                else
                {
                    strExcelDrawingFile = strExcelDrawingFile + ugQueryResult.m_strXls;
                }

                // A missing template stops the export before the save-file choice is offered.
                if (!File.Exists(strExcelDrawingFile))
                {
                    throw (new Exception(@"模板文件不存在:" + strExcelDrawingFile));
                }

                CommonStatiscsAnalysisReport objReport = new CommonStatiscsAnalysisReport();
                string strSaveFile = "";
                // When SelectXlsFile returns false, the method returns without writing anything or
                // showing a message.
                if (!objReport.SelectXlsFile(strExcelDrawingFile, ref strSaveFile))
                {
                    return;
                }

                // After writing the file, the method shows a completion message and opens the
                // folder with the file selected.
                objReport.BritezaUltraGridOutputToExcel(ugQueryResult, strSaveFile,true);
                BritezaFormMessage.Show(this, "输出完成！", emMessageType.emInfo);
                FileHelper.OpenFolderAndSelectFile(strSaveFile);
            }
            catch (System.Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
    }
}
