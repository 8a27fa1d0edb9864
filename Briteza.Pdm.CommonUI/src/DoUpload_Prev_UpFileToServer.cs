/*
 * Copies the Creo 3D files of an upload into a server-mapped folder. The folder comes from
 * UpFileDownCfg.xml in the application's default path: it is the "name" value read from the first
 * child of the ServerPath element. If the file is missing the step does nothing, and if the folder
 * does not exist it throws. The graph itself is returned unchanged.
 */
using Briteza.Base.CommonUI;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.FormsEx;
using Briteza.Base.DataHandler;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 中转方式上传。降低服务器压力
    /// </summary>
    public class DoUpload_Prev_UpFileToServer : BaseStepDoUpload
    {
        public DoUpload_Prev_UpFileToServer(BritezaForm _frm, string _strFolderType, string _strDocType, object _controlResult, Dictionary<string, object> _dctParam, string _strExtendFlag, string _strParam) : base(_frm, _strFolderType, _strDocType, _controlResult, _dctParam, _strExtendFlag, _strParam)
        {
        }
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="_jgraph"></param>
        /// <param name="_waitHelper"></param>
        /// <returns></returns>
        protected override BritezaGraph _DoExecute(BritezaGraph _jgraph, WaitHelper _waitHelper)
        {
            // Any graph with no roots is rejected before the configuration file is read.
            if (_jgraph == null || _jgraph.roots.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.错误, "导入数据异常");
            }
            SaveFileInServer(_jgraph);
            return _jgraph;
        }
        private void SaveFileInServer(BritezaGraph _jgraph)
        {
            string path = SinglePathMgr.GetInstance().GetDefaultPath_App();
            path += "\\UpFileDownCfg.xml";
            if (!File.Exists(path))
                return;
            //获取UpFileDownCfg.xml文件中ServerPath的路径
            XmlDocument xml = new XmlDocument();
            // Setting XmlResolver to null keeps external DTDs and entities from being fetched
            // while the file loads.
            xml.XmlResolver = null;
            xml.Load(path);
            // SelectSingleNode("ServerPath") is relative to the document, so it finds the element
            // only when it is the root element.
            string serPath = XmlNodeToObject.XmlNodeToBritezaObject(xml.SelectSingleNode("ServerPath").ChildNodes[0]).GetPropVal("name");
            if (!Directory.Exists(serPath))
                throw new Exception("映射的服务端的下载地址不存在，请检查本地映射" + serPath);
            // Only the direct children of the first root are looked at; deeper nodes and other
            // roots are not copied.
            foreach (var node in _jgraph.roots[0].children)
            {
                var _strPath = node.entity.GetPropVal("fullPath");
                if (string.IsNullOrWhiteSpace(_strPath) || !FileHelper.Is3DFile_Creo(_strPath))
                    continue;
                // Files land by file name alone, so two sources with the same name end up as one
                // file, the later copy replacing the earlier.
                var destPath = Path.Combine(serPath, Path.GetFileName(_strPath));
                File.Copy(_strPath, destPath, true);
            }
        }
       
    }
}
