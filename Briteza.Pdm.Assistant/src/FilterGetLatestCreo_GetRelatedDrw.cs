/*
 * Extends the latest-version selection with drawings. For each assembly or part path it looks in
 * the same folder for a matching drawing and adds the highest-numbered one found. It then groups
 * all paths by real name and keeps the highest numeric last extension. Grouping ignores case, and
 * because the map is a field, entries from earlier calls on the instance carry into later ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.DataHandler;
using System.Text.RegularExpressions;
using System.IO;
using Briteza.Base.CommonUI;

namespace Briteza.Pdm.Assistant
{
    public class FilterGetLatestCreo_GetRelatedDrw : IUploadFileFilter
    {
        private Dictionary<string, string> m_dctMapPath = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Each pattern matches the type suffix with an optional trailing number, so for
        /// "gear.asm.3" Replace strips ".asm.3" and leaves the base name "gear".
        /// </summary>
        private Regex m_asmRg = new Regex(@".[Aa][Ss][Mm](.\d*)?$");//.asm 或 asm.1
        private Regex m_prtRg = new Regex(@".[Pp][Rr][Tt](.\d*)?$");//.prt 或 prt.1
        private Regex m_drwRg = new Regex(@".[Dd][Rr][Ww](.\d*)?$");
        /// <summary>
        /// Captures the trailing digits of a name: "gear.drw.5" yields "5", and a name ending in
        /// letters yields an empty match.
        /// </summary>
        private Regex m_verRg = new Regex(@"(\d*)?$");

        public IList<string> Execute(IList<string> _lstStrPath)
        {
            foreach (string strPath in _lstStrPath)
            {
                string fileRealName = FileHelper.GetFileRealName(strPath);
                string folderPath = Path.GetDirectoryName(strPath);
                if (m_asmRg.IsMatch(strPath))
                {
                    string fileName = Path.GetFileName(m_asmRg.Replace(strPath, ""));
                    string strDrwPath = _GetRelatedDrw(folderPath, fileName);
                    string drwRealName = FileHelper.GetFileRealName(strDrwPath);
                    // The drawing is stored without a version comparison, because _GetRelatedDrw
                    // has already chosen the highest-numbered file.
                    if (File.Exists(strDrwPath))
                        m_dctMapPath[drwRealName]= strDrwPath;
                }
                else if (m_prtRg.IsMatch(strPath))
                {
                    string fileName = Path.GetFileName(m_prtRg.Replace(strPath, ""));
                    string strDrwPath = _GetRelatedDrw(folderPath, fileName);
                    string drwRealName = FileHelper.GetFileRealName(strDrwPath);
                    if (File.Exists(strDrwPath))
                        m_dctMapPath[drwRealName] = strDrwPath;
                }
                // The input path itself is then merged under its real name, and the higher version
                // wins when that name is already present.
                if (!m_dctMapPath.ContainsKey(fileRealName))
                {
                    m_dctMapPath.Add(fileRealName, strPath);
                }
                else
                {
                    m_dctMapPath[fileRealName] = _GetLastestFile(m_dctMapPath[fileRealName], strPath);
                }
            }

            return m_dctMapPath.Values.ToList();
        }

        /// <summary>
        /// Lists the files named base + ".drw*" and returns the one with the largest trailing
        /// number, with later files winning ties. Names without trailing digits fail to parse and
        /// are skipped, so when no numbered drawing exists the plain ".drw" path is returned,
        /// whether or not that file exists.
        /// </summary>
        private string _GetRelatedDrw(string _folderPath, string _drwName)
        {
            DirectoryInfo di = new DirectoryInfo(_folderPath);
            FileInfo[] fs = di.GetFiles(_drwName + ".drw*");
            int lastVersion = 0;
            string lastPath = Path.Combine(_folderPath, _drwName + ".drw");
            foreach (FileInfo fi in fs)
            {
                if (m_drwRg.IsMatch(fi.Name))
                {
                    Match m = m_verRg.Match(fi.Name);
                    int version;
                    if (m.Success && int.TryParse(m.Value, out version) && version >= lastVersion)
                    {
                        lastVersion = version;
                        lastPath = fi.FullName;
                    }
                }
            }

            return lastPath;
        }

        private string _GetLastestFile(string _file1, string _file2)
        {
            int version1;
            int.TryParse(Path.GetExtension(_file1).Remove(0, 1), out version1);
            int version2;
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
