/*
 * Prepares PDM graph data and hands it to an external DRS sync tool, which it runs as a child
 * process and waits on. Each SendToDRS variant follows one path. It checks that the configured
 * tool exists, optionally downloads each revision's file and records its local path on the entity,
 * and builds a DRS-shaped copy of the graph. It then writes the PDM graph and the DRS connection
 * settings into a new cache folder through LargeGraphHelper.Convert2Files and starts the tool with
 * that folder as its argument. The DRS connection values are read from the SingleIntegrationDrsCfg
 * singleton each time a send runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

using Newtonsoft.Json;

using Briteza.Base.CommonDataInfo;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.FormsEx;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// DRS发图集成助手
    /// </summary>
    public class DRSIntegrationHelper
    {
        #region 集成参数
        /// <summary>
        /// Win32 import used to bring the started sync tool's main window to the front.
        /// </summary>
        [DllImport("USER32.DLL")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);//使窗口获取焦点



        /// <summary>
        /// 发送到DRS
        /// </summary>
        /// <param name="_graphPdmNeedSend"></param>
        /// <param name="_formCur"></param>
        /// <param name="_bSend2Root">检入同时发图到根目录下，无论通知单是否指定默认目录</param>
        public static void SendToDRS(BritezaGraph _graphPdmNeedSend, Form _formCur, bool _bSend2Root = false)
        {
            // Every send stops here with an exception before any download or folder work if the
            // configured tool path does not point at an existing file.
            string strExe = SingletonBase<SingleIntegrationDrsCfg>.Instance.GetDrsSyncToolPathFile();
            if (!File.Exists(strExe))
            {
                throw new Exception(string.Format("找不到发图集成系统：\r\n{0}", strExe));
            }
            // Declared outside the try so the finally block can close whichever progress bar is
            // current when an exception escapes.
            WaitHelper whBar = null;
            try
            {
                whBar = new WaitHelper();
                whBar.SetFormAssign(_formCur);
                whBar.ResetMsg("正在构造数据...");
                // Downloads must finish before Convert2Files, because they write the local file
                // path into the same entities that are later written to the parameter folder.
                _DownloadFileSetPath(_graphPdmNeedSend, whBar);
                whBar.Finish();

                // The download bar was just finished, so a fresh WaitHelper is created for the
                // conversion and file-writing stages.
                whBar = new WaitHelper();
                whBar.SetFormAssign(_formCur);
                whBar.ResetMsg("正在生成DRS数据...");
                whBar.AutoScroll(100, 100);
                BritezaGraph graphDrsDesign;
                _ConvertGraphPdmToDrs(_graphPdmNeedSend, out graphDrsDesign);
                whBar.AutoScroll(100, 100);

                string strSourceFolder = SinglePathMgr.GetInstance().GetCacheIntegrationPath_App();
                string strParamFolderName = "IntegDrsParam" + DateTime.Now.ToString("yyyyMMddHHmmss");
                string strParamFolder = System.IO.Path.Combine(strSourceFolder, strParamFolderName);
                // Collision handling for the timestamped folder name: suffixes accumulate, so a
                // taken name becomes name_2, then name_2_3, and so on; once i reaches 101 with the
                // name still taken, it throws.
                int i = 1;
                while (Directory.Exists(strParamFolder))
                {
                    if (i > 100)
                    {
                        throw new Exception("无法创建集成临时数据文件，已尝试100次不同文件名,建议手工删除Jridge缓存目录再试!");
                    }
                    i++;
                    strParamFolder += "_" + i;
                }
                Directory.CreateDirectory(strParamFolder);
                LargeGraphHelper graphHelper = new LargeGraphHelper();
                Dictionary<string, string> dicOtherParam = new Dictionary<string, string>();
                dicOtherParam["user"] = SingletonBase<SingleIntegrationDrsCfg>.Instance.GetDrsStrUser();
                // The password is passed Base64-encoded, so the sync tool has to decode it before
                // use; the other four values are copied as read from the configuration.
                dicOtherParam["pwd"] = Base64.EncodeBase64(SingletonBase<SingleIntegrationDrsCfg>.Instance.GetDrsStrPsw());
                dicOtherParam["staffno"] = SingletonBase<SingleIntegrationDrsCfg>.Instance.GetbStaffNo();
                dicOtherParam["ip"] = SingletonBase<SingleIntegrationDrsCfg>.Instance.GetDrsServerIP();
                dicOtherParam["iis"] = SingletonBase<SingleIntegrationDrsCfg>.Instance.GetDrsServerIIS();
                whBar.AutoScroll(100, 100);
                // The folder is filled from the PDM graph passed in, with the download paths
                // already set, plus these five connection values.
                graphHelper.Convert2Files(_graphPdmNeedSend, strParamFolder, dicOtherParam);
                whBar.ResetMsg("正在启动同步工具...");
                // The call blocks until the sync tool exits, so the bar stays open and this method
                // does not return until the whole send has finished.
                _StartDrsSync(strParamFolder, strExe, _bSend2Root);
                whBar.Finish();
            }
            finally
            {
                // Covers the exception path: a bar left open by a failed step is closed here,
                // while a bar already finished by normal flow is left alone.
                if (whBar != null && whBar.IsFinish == false)
                {
                    whBar.Finish();
                }
            }
        }

        /// <summary>
        /// Same sequence as the first overload, except that the tool receives identity values from
        /// _objCfg in place of the send-to-root flag. The progress bar is finished straight after
        /// conversion, so the folder writing and the tool run happen with no bar shown.
        /// </summary>
        public static void SendToDRS(BritezaGraph _graphPdmNeedSend, Form _formCur, BritezaObject _objCfg)
        {
            string strExe = SingletonBase<SingleIntegrationDrsCfg>.Instance.GetDrsSyncToolPathFile();
            if (!File.Exists(strExe))
            {
                throw new Exception(string.Format("找不到发图集成系统：\r\n{0}", strExe));
            }
            WaitHelper whBar = null;
            try
            {
                whBar = new WaitHelper();
                whBar.SetFormAssign(_formCur);
                whBar.ResetMsg("正在构造数据...");
                _DownloadFileSetPath(_graphPdmNeedSend, whBar);
                whBar.Finish();

                whBar = new WaitHelper();
                whBar.SetFormAssign(_formCur);
                whBar.ResetMsg("正在生成DRS数据...");
                whBar.AutoScroll(100, 100);
                BritezaGraph graphDrsDesign;
                _ConvertGraphPdmToDrs(_graphPdmNeedSend, out graphDrsDesign);
                whBar.Finish();

                string strSourceFolder = SinglePathMgr.GetInstance().GetCacheIntegrationPath_App();
                string strParamFolderName = "IntegDrsParam" + DateTime.Now.ToString("yyyyMMddHHmmss");
                string strParamFolder = System.IO.Path.Combine(strSourceFolder, strParamFolderName);
                int i = 1;
                while (Directory.Exists(strParamFolder))
                {
                    if (i > 100)
                    {
                        throw new Exception("无法创建集成临时数据文件，已尝试100次不同文件名,建议手工删除Jridge缓存目录再试!");
                    }
                    i++;
                    strParamFolder += "_" + i;
                }
                Directory.CreateDirectory(strParamFolder);
                LargeGraphHelper graphHelper = new LargeGraphHelper();
                Dictionary<string, string> dicOtherParam = new Dictionary<string, string>();
                dicOtherParam["user"] = SingletonBase<SingleIntegrationDrsCfg>.Instance.GetDrsStrUser();
                dicOtherParam["pwd"] = Base64.EncodeBase64(SingletonBase<SingleIntegrationDrsCfg>.Instance.GetDrsStrPsw());
                dicOtherParam["staffno"] = SingletonBase<SingleIntegrationDrsCfg>.Instance.GetbStaffNo();
                dicOtherParam["ip"] = SingletonBase<SingleIntegrationDrsCfg>.Instance.GetDrsServerIP();
                dicOtherParam["iis"] = SingletonBase<SingleIntegrationDrsCfg>.Instance.GetDrsServerIIS();
                graphHelper.Convert2Files(_graphPdmNeedSend, strParamFolder, dicOtherParam);
                _StartDrsSync(strParamFolder, strExe, _objCfg);
            }
            finally
            {
                if (whBar != null && whBar.IsFinish == false)
                {
                    whBar.Finish();
                }
            }
        }

        /// <summary>
        /// For callers that have already placed files and paths on the graph: it skips the download
        /// and the DRS conversion, writes the parameter folder, and always starts the tool without
        /// the send-to-root flag.
        /// </summary>
        public static void SendToDRS_WithoutDownload(BritezaGraph _graphPdmNeedSend, Form _frmCur, WaitHelper _waitHelper)
        {
            string strExe = SingletonBase<SingleIntegrationDrsCfg>.Instance.GetDrsSyncToolPathFile();
            if (!File.Exists(strExe))
            {
                throw new Exception(string.Format("找不到发图集成系统：\r\n{0}", strExe));
            }
            WaitHelper whBar = null;
            try
            {
                // A caller-supplied WaitHelper is reused and stays owned by the caller; only one
                // created here is finished in the finally block below.
                whBar = _waitHelper ?? new WaitHelper();
                whBar.SetFormAssign(_frmCur);
                whBar.ResetMsg("正在构造数据...");
                whBar.AutoScroll(100, 100);

                string strSourceFolder = SinglePathMgr.GetInstance().GetCacheIntegrationPath_App();
                string strParamFolderName = "IntegDrsParam" + DateTime.Now.ToString("yyyyMMddHHmmss");
                string strParamFolder = System.IO.Path.Combine(strSourceFolder, strParamFolderName);
                int i = 1;
                while (Directory.Exists(strParamFolder))
                {
                    if (i > 100)
                    {
                        throw new Exception("无法创建集成临时数据文件，已尝试100次不同文件名,建议手工删除Jridge缓存目录再试!");
                    }
                    i++;
                    strParamFolder += "_" + i;
                }
                Directory.CreateDirectory(strParamFolder);
                LargeGraphHelper graphHelper = new LargeGraphHelper();
                Dictionary<string, string> dicOtherParam = new Dictionary<string, string>();
                dicOtherParam["user"] = SingletonBase<SingleIntegrationDrsCfg>.Instance.GetDrsStrUser();
                dicOtherParam["pwd"] = Base64.EncodeBase64(SingletonBase<SingleIntegrationDrsCfg>.Instance.GetDrsStrPsw());
                dicOtherParam["staffno"] = SingletonBase<SingleIntegrationDrsCfg>.Instance.GetbStaffNo();
                dicOtherParam["ip"] = SingletonBase<SingleIntegrationDrsCfg>.Instance.GetDrsServerIP();
                dicOtherParam["iis"] = SingletonBase<SingleIntegrationDrsCfg>.Instance.GetDrsServerIIS();
                graphHelper.Convert2Files(_graphPdmNeedSend, strParamFolder, dicOtherParam);
                _StartDrsSync(strParamFolder, strExe, false);
            }
            finally
            {
                if (whBar != null && _waitHelper == null && whBar.IsFinish == false)
                {
                    whBar.Finish();
                }
            }
        }

        /// <summary>
        /// Starts the sync tool with no shell and no redirected streams, then blocks the calling
        /// thread until the process exits.
        /// </summary>
        private static void _StartDrsSync(string _strParamFile, string _syncExe, bool _bSend2Root)
        {
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
            //运行程序的命令行/命令行参数
            startInfo.FileName = _syncExe;
            // With the flag set the argument string becomes the quoted folder path followed by
            // True, since bool.ToString gives "True"; without it only the quoted path is passed,
            // so the tool receives one argument instead of two.
            if (_bSend2Root)
            {
                startInfo.Arguments = "\"" + _strParamFile + "\" " + _bSend2Root.ToString();
            }
            else
            {
                startInfo.Arguments = "\"" + _strParamFile + "\"";
            }
            //添加信息
            System.Diagnostics.Process exep = new System.Diagnostics.Process();
            exep.StartInfo = startInfo;
            exep.StartInfo.UseShellExecute = false;
            // 不重定向输入流
            exep.StartInfo.RedirectStandardInput = false;
            // 不重定向输出流
            exep.StartInfo.RedirectStandardOutput = false;
            //不显示cmd窗口，只作为调度文件使用！
            exep.StartInfo.CreateNoWindow = true;
            // Focus and waiting happen only when Start reports that a new process was launched.
            if (exep.Start() == true)
            {
                SetForegroundWindow(exep.MainWindowHandle);//使窗口获取焦点        
                exep.WaitForExit();     //类modal窗口运行
            }
        }

        /// <summary>
        /// Passes three quoted arguments in a fixed order: the personid value, the personip value,
        /// then the parameter folder path.
        /// </summary>
        private static void _StartDrsSync(string _strParamFile, string _syncExe, BritezaObject _objCfg)
        {
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
            //运行程序的命令行/命令行参数
            startInfo.FileName = _syncExe;
            // A null property becomes an empty quoted argument, and any embedded double quote is
            // escaped as \" so the value stays one argument; for example a personid of a"b is
            // written as "a\"b".
            string strParam = "\"" + (_objCfg.GetPropVal("personid") ?? string.Empty).Replace("\"", "\\\"") + "\" ";
            strParam += "\"" + (_objCfg.GetPropVal("personip") ?? string.Empty).Replace("\"", "\\\"") + "\" ";
            strParam += "\"" + _strParamFile + "\"";
            startInfo.Arguments = strParam;

            //添加信息
            System.Diagnostics.Process exep = new System.Diagnostics.Process();
            exep.StartInfo = startInfo;
            exep.StartInfo.UseShellExecute = false;
            // 不重定向输入流
            exep.StartInfo.RedirectStandardInput = false;
            // 不重定向输出流
            exep.StartInfo.RedirectStandardOutput = false;
            //不显示cmd窗口，只作为调度文件使用！
            exep.StartInfo.CreateNoWindow = true;
            // Unlike the bool overload, the return value of Start is not checked and no window
            // focus is requested before waiting.
            exep.Start();
            exep.WaitForExit();     //类modal窗口运行
        }
        #endregion

        #region 数据转换
        /// <summary>
        /// 将PDM节点数据，转换为DRS发送的格式【PDM-->DRS】
        /// </summary>
        /// <param name="_graphPdm"></param>
        /// <param name="_graphDrs"></param>
        private static void _ConvertGraphPdmToDrs(BritezaGraph _graphPdm, out BritezaGraph _graphDrs)
        {
            // New roots are first attached under a temporary node so that each converted root has
            // a parent while the recursion runs; afterwards they are moved into the DRS graph's
            // root list.
            _graphDrs = new BritezaGraph();
            BritezaGraphNode nodeMockRoot = new BritezaGraphNode();
            foreach (BritezaGraphNode nodeRootPdm in _graphPdm.roots)
            {
                BritezaGraphNode nodeRootOfNew = new BritezaGraphNode();
                nodeMockRoot.AddChildNode(nodeRootOfNew);
                _RecursionGeneralGraphData(nodeRootPdm, nodeRootOfNew);
            }
            foreach (BritezaGraphNode node in nodeMockRoot.children)
            {
                _graphDrs.roots.Add(node);
            }
        }

        /// <summary>
        /// Builds the DRS counterpart of one PDM node into an already created, already attached
        /// node and recurses only through folder-like nodes. Any unsupported type throws, which
        /// aborts the whole conversion.
        /// </summary>
        private static void _RecursionGeneralGraphData(BritezaGraphNode _nodePdm, BritezaGraphNode _nodeDrs)
        {
            _nodeDrs.entity = new BritezaObject();
            _nodeDrs.relation = new BritezaLink();
            // Each generated node is marked with the eRefreshAdd batch strategy.
            _nodeDrs.strategy = emBatchDoStrategy.eRefreshAdd;

            _nodeDrs.entity.id = _nodePdm.entity.id;
            _nodeDrs.entity.id = 0;
            // The four container types, compared case-insensitively, all become the DRS folder
            // type and keep the full PDM property set.
            if (string.Equals(_nodePdm.entity.type, "PdmFolder", StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(_nodePdm.entity.type, "PlmPart", StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(_nodePdm.entity.type, "PlmProduct", StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(_nodePdm.entity.type, "PlmProductClassification", StringComparison.CurrentCultureIgnoreCase))
            {
                _nodeDrs.entity.type = "PlmFolder";//该类型是DRS抽象的虚拟数据
                _nodeDrs.entity.AppendProp(_nodePdm.entity.properties, true);
                _nodeDrs.relation.lType = "PlmFolderHierarchy";
                // Children keep their order and nesting; a child of any unsupported type throws
                // from inside this loop.
                foreach (BritezaGraphNode nodePdmChild in _nodePdm.children)
                {
                    BritezaGraphNode nodeDrsChild = new BritezaGraphNode();
                    _nodeDrs.AddChildNode(nodeDrsChild);
                    _RecursionGeneralGraphData(nodePdmChild, nodeDrsChild);
                }
            }
            else if (string.Equals(_nodePdm.entity.type, "PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(_nodePdm.entity.type, "PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(_nodePdm.entity.type, "Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(_nodePdm.entity.type, "PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                // Document revisions become SysDocumentRev. RevNo and ItrNo are copied again under
                // DRS-specific property names, alongside the full property copy.
                _nodeDrs.entity.type = "SysDocumentRev";
                _nodeDrs.entity.AppendProp(_nodePdm.entity.properties, true);//增加属性字段
                _nodeDrs.entity.SetPropVal("briteza_pdm_rev_no", _nodePdm.entity.GetPropVal("RevNo"));
                _nodeDrs.entity.SetPropVal("briteza_pdm_itr_no", _nodePdm.entity.GetPropVal("ItrNo"));


                _nodeDrs.entity.SetPropVal("Source_DocInfo", _nodePdm.entity.GetKeyString());//增加追溯字段,用于同步后更新

                _nodeDrs.relation.lType = "PlmFolderDocument";
                // A revision's descendants are not recursed. Only those whose type is exactly
                // PdmDocumentRev are kept, each as a flat SysDocumentRev copy that receives
                // properties only, without revision fields or a source key.
                IList<BritezaGraphNode> lstSubNodePdm = _nodePdm.GetAllChildNodes();
                foreach (BritezaGraphNode nodePdmDocRevSub in lstSubNodePdm)
                {
                    if (!string.Equals(nodePdmDocRevSub.entity.type, "PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                    {
                        continue;//忽略其他结构节点
                    }
                    BritezaGraphNode nodeDrsChild = new BritezaGraphNode();
                    nodeDrsChild.entity = new BritezaObject();
                    nodeDrsChild.relation = new BritezaLink();
                    nodeDrsChild.entity.type = "SysDocumentRev";
                    nodeDrsChild.entity.AppendProp(nodePdmDocRevSub.entity.properties, true);
                    nodeDrsChild.relation.lType = "PlmFolderDocument";
                    // Each sub-document is added through the node returned by GetParentObjLink
                    // instead of being added under the revision node itself.
                    _nodeDrs.GetParentObjLink().AddChildNode(nodeDrsChild);
                }
            }
            else
            {
                // Any type outside the two lists stops the conversion with an ITMException that
                // names the type.
                throw new ITMException(emErrorCodeLevel.Error, string.Format("{0}不是支持的对象类型，请联系开发人员！", _nodePdm.entity.type));
            }
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="_nodePdm"></param>
        private static void _DownloadFileSetPath(BritezaGraph _nodePdm, WaitHelper _waitHelper)
        {
            // Walks every node of the graph, downloads the file of each revision entity, and
            // stores the resulting local path on that entity.
            IList<BritezaGraphNode> lstAllNode = _nodePdm.GetAllNodes();
            IList<BritezaObject> lstJobjDesignRev = new List<BritezaObject>();
            foreach (BritezaGraphNode node in lstAllNode)
            {
                // The revision test is a case-insensitive suffix match, so PdmDrawingRev and
                // Pdm3DDocumentRev qualify, and so does any other type name ending in rev.
                if (node.entity.type.EndsWith("rev", StringComparison.CurrentCultureIgnoreCase))
                {
                    lstJobjDesignRev.Add(node.entity);
                }
            }
            // The bar maximum is set only when there is something to download; with zero revisions
            // the loop below does nothing.
            if (lstJobjDesignRev.Count > 0)
            {
                _waitHelper.SetMax(lstJobjDesignRev.Count);
            }
            int i = 0;
            foreach (BritezaObject objDocRev in lstJobjDesignRev)
            {
                i += 1;
                _waitHelper.StepIt();
                _waitHelper.ResetMsg(string.Format("[{0}/{1}]正在下载文件:\r\n{2}", i, lstJobjDesignRev.Count, objDocRev.GetPropVal("name")));

                PdmDocumentRevRef docRevRef = new PdmDocumentRevRef(objDocRev);
                //下载对象到全局缓存文件夹，因为发图是同步执行的，这里必须下载，否则在工具中写文件反而会耗费更多时间
                string strFilePath = docRevRef.DownloadFileForSend(_waitHelper);
                // The same path is stored under two property names, fullpath and *fullpath*, so
                // code reading either key finds it.
                objDocRev.SetPropVal("fullpath", strFilePath);
                objDocRev.SetPropVal("*fullpath*", strFilePath);
            }
        }

        /// <summary>
        /// 图数据放在文件中以减轻webservice交互负担
        /// </summary>
        /// <param name="_lstJnode"></param>
        /// <returns></returns>
        private static string _GeneralJsonParam(IList<BritezaGraphNode> _lstJnode)
        {
            // Builds one JSON object holding user, pwd, staffno, ip, iis and lstJnode. The
            // credentials come from the current login info, and the password is taken as stored
            // there, with no Base64 step.
            Dictionary<string, object> dicParam = new Dictionary<string, object>();
            dicParam.Add("user", BritezaBaseLoginInfo.m_strUser);
            dicParam.Add("pwd", BritezaBaseLoginInfo.m_strPassWord);
            dicParam.Add("staffno", BritezaBaseLoginInfo.m_bStaffno);
            // The server address and IIS folder come either from the PDM login session or from the
            // DRS configuration, depending on this setting.
            if (SingletonBase<SingleIntegrationDrsCfg>.Instance.IsUsePdmServerCfg())
            {
                dicParam.Add("ip", BritezaBaseLoginInfo.m_strServiceIP);
                dicParam.Add("iis", BritezaBaseLoginInfo.m_strServiceFolder);
            }
            else
            {
                dicParam.Add("ip", SingletonBase<SingleIntegrationDrsCfg>.Instance.GetDrsServerIP());
                dicParam.Add("iis", SingletonBase<SingleIntegrationDrsCfg>.Instance.GetDrsServerIIS());
            }
            dicParam.Add("lstJnode", _lstJnode);
            return JsonConvert.SerializeObject(dicParam);
        }

        private static string _WriteParamJsonInfoToFile(string _strJsonParam, int _nIndex, string strFolderPath)
        {
            // The file is named from the index alone, so index 3 writes 3.json inside the given
            // folder.
            string strFilePath = System.IO.Path.Combine(strFolderPath, _nIndex + ".json");

            // CreateNew throws an IOException when the file already exists, so each index can be
            // written only once per folder.
            StreamWriter sw = new StreamWriter(new FileStream(strFilePath, FileMode.CreateNew, FileAccess.ReadWrite));//创建新文件,可读可写
            sw.WriteLine(_strJsonParam);
            sw.Close();

            return strFilePath;
        }
        #endregion
    }
}
