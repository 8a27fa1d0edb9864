/*
 * Keeps, in input order, only the paths whose real extension from FileHelper.GetFileRealExtention
 * is in a fixed set of design and image types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Global;
using Briteza.Base.DataHandler;
using Briteza.Base.CommonUI;

namespace Briteza.Pdm.Assistant
{
    public class FilterGetDesignFile : IUploadFileFilter
    {
        /// <summary>
        /// The set uses the default ordinal comparer, so an extension matches only in this exact
        /// lowercase form with its leading dot.
        /// </summary>
        private HashSet<string> DesignExt = new HashSet<string>{ ".dwg", ".prt", ".frm", ".asm", ".drw",".pdf", ".tiff", ".bmp"};
        public IList<string> Execute(IList<string> _lstStrPath)
        {
            IList<string> lstRst = new List<string>();
            foreach (string strPath in _lstStrPath)
            {
                string realExt = FileHelper.GetFileRealExtention(strPath);
                if (DesignExt.Contains(realExt))
                {
                    lstRst.Add(strPath);
                }
            }
            return lstRst;
        }
    }
}
