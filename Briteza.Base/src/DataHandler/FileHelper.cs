/*
 * Handles file names that carry a trailing numeric version, such as a.prt.3. m_rgVersion strips
 * that suffix, and the real name, real extension, 3D type and extension test all build on
 * GetFileRealName; CreoFileHelper.GetLastFile uses the same stripped name to pick the
 * highest-numbered copy in a folder. The rest replaces characters unusable in file names and hands
 * folders, files or other targets to the desktop: the shell or Explorer on Windows, xdg-open
 * elsewhere.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace Briteza.Base.DataHandler
{
    /// <summary>
    /// 本地文件辅助。Creo 的文件带数字版本后缀（如 a.prt.3），“真实”名称/扩展名指去掉该后缀后的名称/扩展名。
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// Group 1 must end in a dot followed by a character that is neither a digit nor a dot, so
        /// x.prt.3 gives x.prt and version 3, while lib.1.2 or a name without a numeric tail does
        /// not match and is kept whole.
        /// </summary>
        static readonly Regex m_rgVersion = new Regex(@"^(.+\.[^.\d][^.]*)\.(\d+)$");
        /// <summary>
        /// Stored lower-case because Is3DFile_Creo lowers the extension before an exact lookup.
        /// </summary>
        static readonly string[] m_arrCreoExt = { ".prt", ".asm", ".drw", ".frm" };

        /// <summary>
        /// 文件名（不含目录），去掉数字版本后缀：C:\a\x.prt.3 得 x.prt。
        /// </summary>
        public static string GetFileRealName(string _strPath)
        {
            // A null path becomes an empty name, and the directory is dropped first so the regex
            // only sees the file name.
            string name = Path.GetFileName(_strPath ?? "");
            Match m = m_rgVersion.Match(name);
            return m.Success ? m.Groups[1].Value : name;
        }

        /// <summary>
        /// 去掉数字版本后缀后的扩展名（含点，保持大小写）：x.prt.3 得 .prt。
        /// </summary>
        public static string GetFileRealExtention(string _strPath)
        {
            return Path.GetExtension(GetFileRealName(_strPath));
        }

        /// <summary>
        /// 3D 文件类型：真实扩展名的小写、不含点（prt、asm、drw、sldprt ...）。
        /// </summary>
        public static string GetFileType_3D(string _strPath)
        {
            // Example: C:\a\x.PRT.3 gives .PRT, then prt; a name with no extension gives an empty
            // string.
            return GetFileRealExtention(_strPath).TrimStart('.').ToLowerInvariant();
        }

        /// <summary>
        /// 是否 Creo 文件（.prt/.asm/.drw/.frm，可带数字版本后缀）。
        /// </summary>
        public static bool Is3DFile_Creo(string _strPath)
        {
            string ext = GetFileRealExtention(_strPath).ToLowerInvariant();
            return Array.IndexOf(m_arrCreoExt, ext) >= 0;
        }

        /// <summary>
        /// 把文件名中不能使用的字符换成“_”。
        /// </summary>
        public static string ReplaceInvaildCharOfFileName(string _strName)
        {
            if (string.IsNullOrEmpty(_strName))
            {
                return _strName;
            }
            char[] arr = _strName.ToCharArray();
            for (int i = 0; i < arr.Length; i++)
            {
                // The explicit list keeps these nine characters replaced whatever the platform's
                // own invalid set holds; each bad character becomes one underscore, so the length
                // is unchanged.
                if (Array.IndexOf(Path.GetInvalidFileNameChars(), arr[i]) >= 0 || "\\/:*?\"<>|".IndexOf(arr[i]) >= 0)
                {
                    arr[i] = '_';
                }
            }
            return new string(arr);
        }

        /// <summary>
        /// 在文件管理器中打开目录。
        /// </summary>
        public static void OpenFolder(string _strPath)
        {
            if (!Directory.Exists(_strPath))
            {
                throw new DirectoryNotFoundException("目录不存在：" + _strPath);
            }
            ShellOpen(_strPath);
        }

        /// <summary>
        /// 交给桌面打开（目录、网址）：Windows 由外壳打开；其他系统交给 xdg-open（Mono 的外壳打开在那里找不到处理程序）。
        /// </summary>
        public static void ShellOpen(string _strTarget)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // Shell execution opens a folder or address in its associated program instead of
                // starting it as an executable.
                Process.Start(new ProcessStartInfo(_strTarget) { UseShellExecute = true });
            }
            else
            {
                Process.Start("xdg-open", "\"" + _strTarget + "\"");
            }
        }

        /// <summary>
        /// 打开文件所在目录并选中该文件（Windows 资源管理器）；其他系统只打开目录。
        /// </summary>
        public static void OpenFolderAndSelectFile(string _strFile)
        {
            if (!File.Exists(_strFile))
            {
                throw new FileNotFoundException("文件不存在：" + _strFile);
            }
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // The /select, switch makes Explorer open the containing folder with the file
                // highlighted.
                Process.Start("explorer.exe", "/select,\"" + _strFile + "\"");
            }
            else
            {
                // GetFullPath gives a bare file name its directory, resolved against the current
                // directory.
                OpenFolder(Path.GetDirectoryName(Path.GetFullPath(_strFile)));
            }
        }
    }

    /// <summary>
    /// Creo 文件：同名文件按数字版本后缀保存多份（a.prt.1、a.prt.2 ...）。
    /// </summary>
    public static class CreoFileHelper
    {
        /// <summary>
        /// 给定 目录\a.prt（或带版本后缀），返回该目录下版本号最大的那个文件；没有带版本的文件时原样返回。
        /// </summary>
        public static string GetLastFile(string _strPath)
        {
            string dir = Path.GetDirectoryName(_strPath);
            string real = FileHelper.GetFileRealName(_strPath);
            // A bare name has an empty directory part, so the input comes back unchanged, as it
            // does when the folder is missing.
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
            {
                return _strPath;
            }
            string last = null;
            int nMax = -1;
            foreach (string file in Directory.GetFiles(dir, real + ".*"))
            {
                string name = Path.GetFileName(file);
                int n;
                // The text after the real name and one dot must parse as an integer, and the
                // prefix must equal the real name ignoring case; unversioned a.prt fails the
                // length check, and a.prt.12 beats a.prt.9 because numbers are compared, not
                // strings.
                if (name.Length > real.Length + 1 && int.TryParse(name.Substring(real.Length + 1), out n)
                    && string.Equals(name.Substring(0, real.Length), real, StringComparison.OrdinalIgnoreCase) && n > nMax)
                {
                    nMax = n;
                    last = file;
                }
            }
            return last ?? _strPath;
        }
    }
}
