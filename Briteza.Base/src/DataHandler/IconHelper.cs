/*
 * Returns system icons for files at a fixed size, 16 or 32 pixels square, through the shared _Size
 * step; each returned icon is a new object the caller owns.
 */
using System;
using System.Drawing;
using System.IO;

namespace Briteza.Base.DataHandler
{
    /// <summary>
    /// 文件的系统图标。
    /// </summary>
    public static class IconHelper
    {
        /// <summary>
        /// 文件关联的系统图标；取不到时为 null。
        /// </summary>
        /// <param name="_bSmall">16 见方，否则 32 见方</param>
        public static Icon GetIconByPathFile(string _strPathFile, bool _bSmall)
        {
            if (string.IsNullOrEmpty(_strPathFile) || !File.Exists(_strPathFile))
            {
                return null;
            }
            try
            {
                // Any failure while extracting yields null; the extracted icon is disposed when
                // the block ends, and the caller gets the resized one from _Size.
                using (Icon icon = Icon.ExtractAssociatedIcon(_strPathFile))
                {
                    return icon == null ? null : _Size(icon, _bSmall);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 系统默认的文件图标。
        /// </summary>
        public static Icon GetSystemDefaultIcon(bool _bSmall)
        {
            return _Size(SystemIcons.Application, _bSmall);
        }

        static Icon _Size(Icon _icon, bool _bSmall)
        {
            int size = _bSmall ? 16 : 32;
            return new Icon(_icon, size, size);
        }
    }
}
