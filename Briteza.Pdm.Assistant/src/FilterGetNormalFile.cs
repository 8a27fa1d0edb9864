/*
 * Keeps, in input order, only the paths whose real extension is PDF or an Office document type.
 * Matching is an exact, case-sensitive list lookup, so the extension must equal an entry's
 * lowercase form with its dot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.CommonUI;
using Briteza.Base.DataHandler;
using Briteza.Base.Global;

namespace Briteza.Pdm.Assistant
{
    public class FilterGetNormalFile : IUploadFileFilter
    {
        //无需处理Creo文件扩展名
        private IList<string> lstDesignExt = new List<string>{ ".pdf", ".xls", ".xlsx", ".doc", ".docx", ".ppt", ".pptx"};
        public IList<string> Execute(IList<string> _lstStrPath)
        {
            IList<string> lstRst = new List<string>();
            foreach (string strPath in _lstStrPath)
            {
                string realExt = FileHelper.GetFileRealExtention(strPath);
                if (lstDesignExt.Contains(realExt))
                {
                    lstRst.Add(strPath);
                }
            }
            return lstRst;
        }
    }
}
