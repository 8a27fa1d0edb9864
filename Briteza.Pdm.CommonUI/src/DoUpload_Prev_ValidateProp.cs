/*
 * Blocks an upload when its 3D document revisions break naming and material-number rules. ValidDoc
 * sorts each Pdm3DDocumentRev node by the first two characters of "materialno" and collects
 * findings per category, keyed by file name. It then runs one UNION ALL query for stored documents
 * with the same material number and 3D file type but a different name. _CheckUploadFileReference
 * finds the same clash inside the upload itself. All findings are joined into one text, and
 * _DoExecute throws that text as a warning.
 */
using Briteza.Base.CommonUI;
using Briteza.Base.ObjectRef;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.EngineIntegration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.FormsEx;
using Briteza.Base.DataHandler;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 检查属性
    /// </summary>
    public class DoUpload_Prev_ValidateProp : BaseStepDoUpload
    {
        public DoUpload_Prev_ValidateProp(BritezaForm _frm, string _strFolderType, string _strDocType, object _controlResult, Dictionary<string, object> _dctParam, string _strExtendFlag, string _strParam) : base(_frm, _strFolderType, _strDocType, _controlResult, _dctParam, _strExtendFlag, _strParam)
        {
        }
        /// <summary>
        /// Checks run only when the system parameter CUSTOM_MODEL equals "draneza"; any finding
        /// blocks the upload as a warning.
        /// </summary>
        protected override BritezaGraph _DoExecute(BritezaGraph _jgraph, WaitHelper _waitHelper)
        {
            // A graph with no roots is an error whatever the CUSTOM_MODEL setting.
            if (_jgraph == null || _jgraph.roots.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.错误, "导入数据异常");
            }
            if (SysSystemParameterHelper.GetAppStringParameter("SYS", "CUSTOM_MODEL").Equals("draneza"))
            {
                // Any non-empty report stops the step; an empty string means every check passed.
                var strValidateInfo = ValidDoc(_jgraph);
                if (!string.IsNullOrEmpty(strValidateInfo))
                {
                    throw new ITMException(emErrorCodeLevel.警告, strValidateInfo);
                }
            }

            return _jgraph;
        }

        /// <summary>
        /// Builds the report text. Each of the four dictionaries is keyed by "name", so a file name
        /// listed several times is reported once per category. The SQL text is built up in the same
        /// loop as the rule checks.
        /// </summary>
        private string ValidDoc(BritezaGraph _jgraph)
        {
            var dict_matchName = new Dictionary<string, string>();
            var dict_notMatchName = new Dictionary<string, string>();
            var dict_06 = new Dictionary<string, string>();
            var dict_NullmaterialNo = new Dictionary<string, string>();
            var dict_notice = new Dictionary<string, string>();
            string strSql = "";
            var bIsFirst = false;
            foreach (var graphnode in _jgraph.GetNodesByClass("Pdm3DDocumentRev"))
            {
                //文件名
                var docName = Path.GetFileNameWithoutExtension(graphnode.entity.GetPropVal("name"));
                //料号
                var materialovalue = graphnode.entity.GetPropVal("materialno");
                //FileType_3D
                graphnode.entity.SetPropVal("FileType_3D", FileHelper.GetFileType_3D(graphnode.entity.GetPropVal("name")));
                // FileType_3D was just written onto the node; the SQL below and
                // _CheckUploadFileReference both read it back, so that write must come before
                // them.
                var vVal = graphnode.entity.GetPropVal("Material");
                //料号为空检测
                if (materialovalue.Length == 0)
                {
                    //验证文件重复
                    if (!dict_NullmaterialNo.ContainsKey(graphnode.entity.GetPropVal("name")))
                    {
                        // A node with an empty material number gets only this note; the prefix
                        // checks and the name checks are skipped for it.
                        var strValidate = string.Format("{0}；料号为空", graphnode);
                        dict_NullmaterialNo.Add(graphnode.entity.GetPropVal("name"), strValidate);
                    }
                }
                else if (materialovalue.Length >= 2)
                {
                    //06开头的标准件，校验料号长度
                    if (materialovalue.Substring(0, 2).Equals("06", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // For the "06" prefix the checks are: length exactly 10, the "IsPhonTom"
                        // flag not equal to "1", and Material free of '<' and '>'. The file name
                        // is not checked.
                        string sValidate = "";
                        if (graphnode.entity.GetPropVal("materialno").Length != 10)
                        {
                            sValidate += "料号长度不为10；";
                        }
                        if (graphnode.entity.GetPropVal("IsPhonTom").Equals("1"))
                        {
                            sValidate += "是虚拟件";
                        }
                        if (vVal.Contains("<") || vVal.Contains(">"))
                        {
                            sValidate += "材料(Material)中不能包含特殊符号<>";
                        }
                        if (!string.IsNullOrWhiteSpace(sValidate))
                        {
                            //验证文件重复
                            if (!dict_06.ContainsKey(graphnode.entity.GetPropVal("name")))
                            {
                                string strValidate = string.Format("{0}；", graphnode) + sValidate;
                                dict_06.Add(graphnode.entity.GetPropVal("name"), strValidate);
                            }
                        }
                    }
                    else if (materialovalue.Substring(0, 2).Equals("QS", StringComparison.CurrentCultureIgnoreCase) ||
                             materialovalue.Substring(0, 2).Equals("CS", StringComparison.CurrentCultureIgnoreCase) ||
                             materialovalue.Substring(0, 2).Equals("QL", StringComparison.CurrentCultureIgnoreCase) ||
                             materialovalue.Substring(0, 2).Equals("LS", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // For QS, CS, QL and LS prefixes, the file name without its extension must
                        // equal materialno + "_" + itemname, ignoring case. For example,
                        // materialno "QS1234" with itemname "Plate" expects "QS1234_Plate.prt".
                        string sValidate = "";
                        var matchName = graphnode.entity.GetPropVal("materialno") + "_" + graphnode.entity.GetPropVal("itemname");
                        if (!docName.Equals(matchName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            sValidate += "提取为：" + graphnode.entity.GetPropVal("materialno") + "_" + graphnode.entity.GetPropVal("itemname");
                        }
                        if (vVal.Contains("<") || vVal.Contains(">"))
                        {
                            sValidate += "材料(Material)中不能包含特殊符号<>";
                        }
                        if (!string.IsNullOrWhiteSpace(sValidate))
                        {
                            //验证文件重复
                            if (!dict_matchName.ContainsKey(graphnode.entity.GetPropVal("name")))
                            {
                                string strValidate = string.Format("{0}；", graphnode) + sValidate;
                                dict_matchName.Add(graphnode.entity.GetPropVal("name"), strValidate);
                            }
                        }
                    }
                    else
                    {
                        // Any other prefix is treated as a purchased part. Its name must equal
                        // itemname followed by Specification with no separator, and it also needs
                        // a length of 10, a non-blank "pingpai", no phantom flag, and no '<' or
                        // '>' in Material.
                        string sValidate = "";
                        var matchName = graphnode.entity.GetPropVal("itemname") + graphnode.entity.GetPropVal("Specification");
                        if (!docName.Equals(matchName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            sValidate += "提取为：" + graphnode.entity.GetPropVal("itemname") + graphnode.entity.GetPropVal("Specification") + "；";
                        }
                        if (graphnode.entity.GetPropVal("materialno").Length != 10)
                        {
                            sValidate += "料号长度不为10；";
                        }
                        if (string.IsNullOrWhiteSpace(graphnode.entity.GetPropVal("pingpai")))
                        {
                            sValidate += "外购件品牌为空；";
                        }
                        if (graphnode.entity.GetPropVal("IsPhonTom").Equals("1"))
                        {
                            sValidate += "是虚拟件";
                        }
                        if (vVal.Contains("<") || vVal.Contains(">"))
                        {
                            sValidate += "材料(Material)中不能包含特殊符号<>";
                        }
                        if (!string.IsNullOrWhiteSpace(sValidate))
                        {
                            //验证文件重复
                            if (!dict_notMatchName.ContainsKey(graphnode.entity.GetPropVal("name")))
                            {
                                string strValidate = string.Format("{0}；", graphnode) + sValidate;
                                dict_notMatchName.Add(graphnode.entity.GetPropVal("name"), strValidate);
                            }
                        }
                    }
                }
                else
                {
                    // A one-character material number lands here and gets the same checks as
                    // purchased parts, so its length-10 check always adds a note.
                    string sValidate = "";
                    var matchName = graphnode.entity.GetPropVal("itemname") + graphnode.entity.GetPropVal("Specification");
                    if (!docName.Equals(matchName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        sValidate += "提取为：" + graphnode.entity.GetPropVal("itemname") + graphnode.entity.GetPropVal("Specification") + "；";
                    }
                    if (graphnode.entity.GetPropVal("materialno").Length != 10)
                    {
                        sValidate += "料号长度不为10；";
                    }
                    if (string.IsNullOrWhiteSpace(graphnode.entity.GetPropVal("pingpai")))
                    {
                        sValidate += "外购件品牌为空；";
                    }
                    if (graphnode.entity.GetPropVal("IsPhonTom").Equals("1"))
                    {
                        sValidate += "是虚拟件";
                    }
                    if (vVal.Contains("<") || vVal.Contains(">"))
                    {
                        sValidate += "材料(Material)中不能包含特殊符号<>";
                    }
                    if (!string.IsNullOrWhiteSpace(sValidate))
                    {
                        //验证文件重复
                        if (!dict_notMatchName.ContainsKey(graphnode.entity.GetPropVal("name")))
                        {
                            string strValidate = string.Format("{0}；", graphnode) + sValidate;
                            dict_notMatchName.Add(graphnode.entity.GetPropVal("name"), strValidate);
                        }
                    }
                }

                // bIsFirst is false only for the first node, so "UNION all" goes only between
                // selects.
                if (bIsFirst)
                {
                    strSql += "UNION all ";
                }
                // Each node adds one select over stored documents with the same materialno and
                // FileType_3D that are linked from a folder or a part. A row gives '' when the
                // stored name matches too. Otherwise it gives "原文件：<upload name>；借用文件：<stored
                // name>".
                strSql += "select ( case when name = N'" + _SqlStr(graphnode.entity.GetPropVal("name")) + "' \r\n" +
                        "and materialno=N'" + _SqlStr(graphnode.entity.GetPropVal("materialno")) + "'";

                strSql += " then ''\r\n" +
                        "when materialno=N'" + _SqlStr(graphnode.entity.GetPropVal("materialno")) + "'";


                strSql += " then '原文件：" + _SqlStr(graphnode.entity.GetPropVal("name")) + "；借用文件：'+name end)notice \r\n" +
                        "from Pdm_3DDocumentRev where materialno=N'" + _SqlStr(graphnode.entity.GetPropVal("materialno")) + "' and FileType_3D=N'" + _SqlStr(graphnode.entity.GetPropVal("FileType_3D")) + "'\r\n" +
                        "and ObjID in (select b_objid from PDM_FOLDER3DDOCUMENT union select b_objid from Pdm_Part3DDocument)";
                bIsFirst = true;

            }
            string strOut = "";
            //验证料号和文件名是否全部相同
            WebExecuteSqlMgr webExecute = new WebExecuteSqlMgr(null);
            // The combined query runs once on the "PDM" source, not once per node.
            var lstObj = webExecute.ExecuteSql("PDM", strSql);
            // Blank notices come from stored rows with the same name, so only the renamed borrows
            // remain.
            lstObj = lstObj.Where(o => !string.IsNullOrWhiteSpace(o.GetPropVal("notice"))).ToList();
            if (lstObj.Count > 0)
            {
                strOut += "检测到原文件与借用件名称不一致。文件如下：\r\n";
                int i = 1;
                foreach (var britezaObj in lstObj)
                {
                    if (!string.IsNullOrWhiteSpace(britezaObj.GetPropVal("notice")))
                    {
                        strOut += $"[{i}]. {britezaObj.GetPropVal("notice")}\r\n";
                        i += 1;
                    }
                }
            }

            //检测全部上传的文件
            var strValidateInfo1 = _CheckUploadFileReference(_jgraph.GetNodesByClass("Pdm3DDocumentRev"));
            // Runs the same name-versus-material check within the uploaded files themselves.
            if (!string.IsNullOrWhiteSpace(strValidateInfo1))
            {
                strOut += "检测上传文件里存在借用，但文件名称不同。文件如下:\r\n";
                strOut += strValidateInfo1;
            }
            // The sections appear in this order: stored borrows, in-upload borrows, QS/CS/QL/LS
            // names, purchased parts, "06" standard parts, then empty material numbers. Numbering
            // starts again at 1 in each section.
            if (dict_matchName.Count > 0)
            {
                strOut += "检测到料号CS/QS/QL//LS开头的文件，无后缀文件名和料号_名称不一致。文件如下:\r\n";
                int i = 1;
                foreach (var strErrName in dict_matchName)
                {
                    strOut += $"[{i}]. {dict_matchName[strErrName.Key]}\r\n";
                    i += 1;
                }
            }
            if (dict_notMatchName.Count > 0)
            {
                strOut += "检测到外购件文件名（名称规格）问题、料号长度不为10、外购件品牌为空或是虚拟件问题。\r\n" +
                    "文件如下:\r\n";
                int i = 1;
                foreach (var strErrName in dict_notMatchName)
                {
                    strOut += $"[{i}]. {dict_notMatchName[strErrName.Key]}\r\n";
                    i += 1;
                }
            }
            if (dict_06.Count > 0)
            {
                strOut += "检测到06开头标准件不符合，料号长度为10或是虚拟件问题。\r\n" +
                    "文件如下:\r\n";
                int i = 1;
                foreach (var strErrName in dict_06)
                {
                    strOut += $"[{i}]. {dict_06[strErrName.Key]}\r\n";
                    i += 1;
                }
            }
            if (dict_NullmaterialNo.Count > 0)
            {
                strOut += "检测料号为空的文件。文件如下:\r\n";
                int i = 1;
                foreach (var strErrName in dict_NullmaterialNo)
                {
                    strOut += $"[{i}]. {dict_NullmaterialNo[strErrName.Key]}\r\n";
                    i += 1;
                }
            }
            return strOut;
        }
        /// <summary>
        /// Doubles single quotes so a value can sit inside an N'...' literal, with null becoming
        /// "". For example, "O'Ring" becomes "O''Ring".
        /// </summary>
        private static string _SqlStr(string _strVal)
        {
            return _strVal == null ? "" : _strVal.Replace("'", "''");
        }
        /// <summary>
        /// Reports uploaded files that share a material number and 3D file type but have different
        /// names. The key is the two values joined, and the first name seen under a key is kept and
        /// compared, ignoring case, with later ones. For example, A.prt then B.prt under one key
        /// gives "[1]. 文件：A.prt： 和文件：B.prt：".
        /// </summary>
        private string _CheckUploadFileReference(IList<BritezaGraphNode> _lstDoc)
        {
            var dctMatNameVersion = new Dictionary<string, string>();
            string strOut = "";
            var index = 1;
            foreach (var doc in _lstDoc)
            {
                var fileName = doc.entity.GetPropVal("name");
                var matNo = doc.entity.GetPropVal("materialno");
                //FileType_3D
                var FileType3D = doc.entity.GetPropVal("FileType_3D");

                if (dctMatNameVersion.ContainsKey(matNo + FileType3D))
                {
                    if (!dctMatNameVersion[matNo + FileType3D].Equals(fileName,StringComparison.CurrentCultureIgnoreCase))
                    {
                        strOut += $"[{index}]. 文件：{dctMatNameVersion[matNo + FileType3D]}： 和文件：{fileName}：\r\n";
                        index++;
                    }
                }
                else
                {
                    dctMatNameVersion.Add((matNo + FileType3D), fileName);
                }
            }
            return strOut;
        }

    }
}
