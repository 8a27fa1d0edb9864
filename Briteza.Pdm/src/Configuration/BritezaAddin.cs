/*
 * Describes an add-in record for the current application. GetLogo finds the add-in's Logo.png on
 * the server by its location. It then downloads the file in 1 MiB Base64 chunks into memory and
 * returns the image, or null when no logo exists.
 */
using System;
using System.Drawing;
using System.IO;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// 插件包：服务器上的插件记录（SysAddin）；文件在服务器位置 ..\AddinInstall\{App}\{Name}\Logo.png 与 ..\{VersionNo}\StaticPath|SelectPath\...
    /// </summary>
    public class BritezaAddin
    {
        public string Name { get; set; }
        public string VersionNo { get; set; }
        public string Description { get; set; }
        /// <summary>所属应用（程序内部名称）</summary>
        public string App { get; set; }

        public BritezaAddin()
        {
            // A new add-in belongs to the application running now, unless App is set later.
            App = BritezaBaseAppInfo.m_strAppInnerName;
        }

        /// <summary>服务器上的插件图标；没有上传过时 null</summary>
        public Image GetLogo()
        {
            string strLocation = @"..\AddinInstall\" + App + @"\" + Name + @"\Logo.png";
            BritezaObject objFile = WebServiceHelper.Call<BritezaObject>("WebFileUpDownMgr", "FileGetByLocation", strLocation);
            if (objFile == null)
            {
                return null;
            }
            long lSize = objFile.GetLongPropVal("filesize");
            using (MemoryStream ms = new MemoryStream())
            {
                // Chunks are requested from the current stream length until filesize is reached.
                // Example: a 2,500,000-byte file takes calls at offsets 0, 1,048,576 and
                // 2,097,152.
                while (ms.Length < lSize)
                {
                    // A null reply is read as an empty string, which decodes to no bytes and ends
                    // the loop.
                    byte[] data = Convert.FromBase64String(WebServiceHelper.Call<string>("WebFileUpDownMgr", "DownloadChunk", objFile.id, ms.Length, 1 << 20) ?? "");
                    if (data.Length == 0)
                    {
                        break;
                    }
                    ms.Write(data, 0, data.Length);
                }
                ms.Position = 0;
                // Image.FromStream needs its stream to stay open for the image's life. Copying
                // into a new Bitmap frees the image from the stream, which is disposed here.
                using (Image img = Image.FromStream(ms))
                {
                    return new Bitmap(img);
                }
            }
        }
    }
}
