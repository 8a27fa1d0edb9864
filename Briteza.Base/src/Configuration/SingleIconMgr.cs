/*
 * Produces square images from PNG files in the Image directory and caches each result under the
 * requested names and size, so later calls get the same Image object back. GetImageByName uses the
 * first name whose file exists, then falls back to unknown.png, then to an empty bitmap.
 * GetImageByFileExt tries a PNG named after the extension, then the system icon associated with
 * the file, then the same fallback through GetImageByName. GetImageByIndex maps a number to its
 * 16-pixel PNG.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Briteza.Base.Configuration
{
    /// <summary>
    /// 图标：程序目录下 Image 文件夹中的图片（&lt;名称&gt;.png），没有时用 unknown.png；按边长缩放并缓存。
    /// </summary>
    public class SingleIconMgr
    {
        static SingleIconMgr m_instance;
        /// <summary>
        /// The key is the names joined by | plus #size, e.g. dwg|folder#16; the images stored here
        /// are shared by all callers.
        /// </summary>
        readonly Dictionary<string, Image> m_dicCache = new Dictionary<string, Image>(StringComparer.OrdinalIgnoreCase);

        public static SingleIconMgr GetInstance()
        {
            return m_instance ?? (m_instance = new SingleIconMgr());
        }

        public string GetImagePath()
        {
            return SinglePathMgr.GetInstance().GetImagePath_App();
        }

        /// <summary>
        /// Image 下第一个存在的 &lt;名称&gt;.png，缩放为 _nSize 见方；都不存在时为 unknown.png（也不存在时为空白图）。
        /// </summary>
        public Image GetImageByName(int _nSize, params string[] _arrName)
        {
            lock (m_dicCache)
            {
                // Name order matters: a|b and b|a are separate entries even when both resolve to
                // the same file.
                string key = string.Join("|", _arrName) + "#" + _nSize;
                Image img;
                if (m_dicCache.TryGetValue(key, out img))
                {
                    return img;
                }
                string file = null;
                foreach (string name in _arrName)
                {
                    string path = Path.Combine(GetImagePath(), name + ".png");
                    // Empty names are skipped. A file added after its key was cached is not picked
                    // up, because the cache hit returns first.
                    if (!string.IsNullOrEmpty(name) && File.Exists(path))
                    {
                        file = path;
                        break;
                    }
                }
                file = file ?? Path.Combine(GetImagePath(), "unknown.png");
                // A new Bitmap starts fully transparent, so the result is blank when neither a
                // named file nor unknown.png exists.
                img = new Bitmap(_nSize, _nSize);
                if (File.Exists(file))
                {
                    // Disposing the source releases the file, which Image.FromFile otherwise keeps
                    // open.
                    using (Image src = Image.FromFile(file))
                    using (Graphics g = Graphics.FromImage(img))
                    {
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.DrawImage(src, 0, 0, _nSize, _nSize);
                    }
                }
                m_dicCache[key] = img;
                return img;
            }
        }

        /// <summary>
        /// 文件类型的图标：Image 下的 &lt;扩展名&gt;.png（如 dwg.png），否则为文件关联的系统图标，再否则为 unknown.png。
        /// </summary>
        /// <param name="_bSmall">16 见方，否则 32 见方</param>
        public Image GetImageByFileExt(string _strPath, bool _bSmall)
        {
            int size = _bSmall ? 16 : 32;
            // Example: C:\a\Plan.DWG gives dwg, while a null or extension-less path gives an empty
            // string.
            string ext = Path.GetExtension(_strPath ?? "").TrimStart('.').ToLowerInvariant();
            if (ext.Length > 0 && File.Exists(Path.Combine(GetImagePath(), ext + ".png")))
            {
                return GetImageByName(size, ext);
            }
            if (File.Exists(_strPath))
            {
                try
                {
                    using (Icon icon = Icon.ExtractAssociatedIcon(_strPath))
                    {
                        if (icon != null)
                        {
                            // System icons are scaled to size but not cached, so each call returns
                            // a new Bitmap.
                            return new Bitmap(icon.ToBitmap(), size, size);
                        }
                    }
                }
                catch (Exception)
                {
                    // 取不到系统图标时用 unknown.png
                }
            }
            // At this point ext.png was found missing, so this resolves to unknown.png (or a blank
            // image), cached under the extension's key.
            return GetImageByName(size, ext);
        }

        /// <summary>
        /// 按序号取图标：Image 下的 &lt;序号&gt;.png（16 见方）。
        /// </summary>
        public Image GetImageByIndex(int _nIndex)
        {
            return GetImageByName(16, _nIndex.ToString());
        }
    }
}
