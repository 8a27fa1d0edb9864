/*
 * Adds sibling Creo files to each folder in the upload graph. First it finds the folder's child
 * documents whose "fullPath" matches the part or assembly patterns. It then scans the directory of
 * the first of these for other part or assembly files that are not already in the upload, keeping
 * one file per real name. DrawingIntegration.Extract_SameExt turns the kept files into nodes. Each
 * node and its children are retyped to the document type and marked for adding. The nodes are
 * attached under the folder, and the graph is changed in place and returned.
 */
using Infragistics.Win.UltraWinTree;
using Briteza.Base.CommonUI;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.EngineIntegration;
using Briteza.Workflow.WebServiceMgr;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;


namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// creo的外挂附件
    /// </summary>
    public class DoUpload_Prev_AttachCreoMergeFiles : BaseStepDoUpload
    {
        /// <summary>
        /// Matches names ending in prt in any letter case, with an optional suffix of one character
        /// plus digits. For example, both "bracket.prt" and "bracket.prt.12" match.
        /// </summary>
        private Regex m_prtRg = new Regex(@".[Pp][Rr][Tt](.\d*)?$");
        private Regex m_asmRg = new Regex(@".[Aa][Ss][Mm](.\d*)?$");
        public DoUpload_Prev_AttachCreoMergeFiles(BritezaForm _frm, string _strFolderType, string _strDocType, object _controlResult, Dictionary<string, object> _dctParam, string _strExtendFlag, string _strParam)
                    : base(_frm, _strFolderType, _strDocType, _controlResult, _dctParam, _strExtendFlag, _strParam)
        {
        }
        protected override BritezaGraph _DoExecute(BritezaGraph _jgraph, WaitHelper _waitHelper)
        {
            // An empty graph from the previous step is treated as an error, not as nothing to do.
            if (_jgraph == null || _jgraph.roots == null || _jgraph.roots.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.错误, "链式数据异常，在步骤[DoUpload_Prev_AttachCreoMergeFiles]的前置步骤返回结果为空！请联系开发人员！");
            }
            // With no folder nodes of the configured type the graph is returned untouched.
            var lstFolder = _jgraph.GetNodesByClass(m_strFolderType);
            if (lstFolder.Count == 0)
            {
                return _jgraph;
            }

            foreach (var foloder in lstFolder)
            {
                var lstDoc = foloder.GetChildByType(m_strFolderType);
                // Only documents whose fullPath matches the assembly or part pattern count as
                // primary; other document types under the folder are ignored here.
                var lstPrimaryDoc = foloder.GetChildByType(m_strDocType).Where(o => m_asmRg.IsMatch(o.entity.GetPropVal("fullPath")) || m_prtRg.IsMatch(o.entity.GetPropVal("fullPath"))).ToList();
                if (lstPrimaryDoc.Count > 0)
                {
                    // The first primary document's link is copied so its lType can be reused for
                    // every attached root node.
                    var firstRelation = new BritezaLink(lstPrimaryDoc[0].relation) ;

                    // Names are compared case-insensitively after FileHelper.GetFileRealName, so
                    // any directory file that maps to a name already in the upload is left out.
                    var lstFile = new HashSet<string>(lstPrimaryDoc.Select(o => FileHelper.GetFileRealName(o.entity.GetPropVal("fullPath"))), StringComparer.OrdinalIgnoreCase);
                    // Only the directory of the first primary document is scanned, not the
                    // directories of the other primary documents.
                    DirectoryInfo directory = new DirectoryInfo(Path.GetFullPath(Path.GetDirectoryName(lstPrimaryDoc[0].entity.GetPropVal("fullPath"))));
                    // GetFiles lists the top level only, so subfolders are not searched.
                    var lstAllPrtBystring = directory.GetFiles().Where(o => m_prtRg.IsMatch(o.Name) || m_asmRg.IsMatch(o.Name));
                    Dictionary<string, string> dcLastestFiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var file in lstAllPrtBystring)
                    {
                        var realFile = FileHelper.GetFileRealName(file.Name);
                        if (!lstFile.Contains(realFile))
                        {
                            if (!dcLastestFiles.ContainsKey(realFile))
                            {
                                dcLastestFiles.Add(realFile, Path.GetFullPath(file.FullName));
                            }
                            else
                            {
                                // When several files share a real name, only the winner of
                                // _GetLastestFile is kept.
                                dcLastestFiles[realFile] = _GetLastestFile(dcLastestFiles[realFile], Path.GetFullPath(file.FullName));
                            }
                        }
                    }
                    var lstAttachNode = DrawingIntegration.Extract_SameExt(dcLastestFiles.Values.ToList(), m_strDocType);
                    foreach (var attachNode in lstAttachNode)
                    {
                        // Children get the Pdm3DDocumentRevHierarchy link type, while the root
                        // node below takes the primary document's link type.
                        var childs = attachNode.GetAllChildNodes();
                        foreach (var child in childs)
                        {
                            child.entity.type = m_strDocType;
                            child.relation = new BritezaLink();
                            child.relation.lType = "Pdm3DDocumentRevHierarchy";
                            child.strategy = EngineIntegration.EmOperStrategy.add;
                        }

                        attachNode.entity.type = m_strDocType;
                        attachNode.relation = new BritezaLink();
                        attachNode.relation.lType = firstRelation.lType;
                        attachNode.strategy = EngineIntegration.EmOperStrategy.add;
                        // Attached nodes are added under the folder being processed, not under the
                        // primary document.
                        foloder.AddChildNode(attachNode);
                    }
                }
            }
            return _jgraph;
        }
        /// <summary>
        /// Picks the file whose extension, without its dot, parses to the larger integer. A
        /// non-numeric extension counts as 0, and ties keep the first argument. For example,
        /// "a.prt.3" against "a.prt.12" compares 3 with 12 and returns "a.prt.12", while "a.prt"
        /// against "a.prt.1" compares 0 with 1.
        /// </summary>
        private string _GetLastestFile(string _file1,string _file2)
        {
            var ext1 = Path.GetExtension(_file1);
            var ext2 = Path.GetExtension(_file2);
            int extVal1, extVal2;
            int.TryParse(ext1.Remove(0, 1), out extVal1);
            int.TryParse(ext2.Remove(0, 1), out extVal2);
            if (extVal1 >= extVal2)
            {
                return _file1;
            }
            return _file2;
        }
      
    }
}
