/*
 * Reduces a list of paths to one per file name, keeping for each name the path whose last
 * extension is the highest version number. Names are lowercased before grouping. The map is a
 * field, so paths from earlier calls on the same instance stay in later results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.DataHandler;
using Briteza.Base.CommonUI;
using System.IO;

namespace Briteza.Pdm.Assistant
{
    public class FilterGetLatestCreo : IUploadFileFilter
    {
        private Dictionary<string, string> dctMapPath = new Dictionary<string, string>();
        public IList<string> Execute(IList<string> _lstStrPath)
        {
            foreach(string strPath in _lstStrPath)
            {
                string fileRealName = FileHelper.GetFileRealName(strPath).ToLower();
                if(!dctMapPath.ContainsKey(fileRealName))
                {
                    dctMapPath.Add(fileRealName, strPath);
                }
                else
                {
                    dctMapPath[fileRealName] = _GetLastestFile(dctMapPath[fileRealName], strPath);
                }
            }

            return dctMapPath.Values.ToList();
        }

        /// <summary>
        /// Parses the text after the last dot as an integer, with a non-numeric one counting as 0,
        /// and keeps the first path on a tie; for example, "a.prt.3" against "a.prt.12" gives
        /// "a.prt.12".
        /// </summary>
        private string _GetLastestFile(string _file1, string _file2)
        {
            int version1 = 0;
            int version2 = 0;
            int.TryParse(Path.GetExtension(_file1).Remove(0, 1), out version1);
            int.TryParse(Path.GetExtension(_file2).Remove(0, 1), out version2);
            if (version1 >= version2)
            {
                return _file1;
            }
            else
            {
                return _file2;
            }
        }
    }
}
