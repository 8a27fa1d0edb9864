/*
 * Reads and writes a batch-query Excel configuration as UTF-8 JSON, one file per document type, in
 * the application's default path. LoadConfig and SaveConfig both locate the file through
 * _GetConfigPathFile, so a saved configuration is found again by loading with the same type.
 * SaveConfig validates the data before touching the file, and OpenConfigDir opens that same
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Newtonsoft.Json;

namespace Briteza.Pdm.BusinessModule
{
    /// <summary>
    /// 批量查询数据配置Excel
    /// </summary>
   public static class MultiQueryDocExcelConfigHelper
    {
       /// <summary>
       /// 文件类型
       /// </summary>
       public enum emDocType { 
            emType_Doc = 0,
           /// <summary>
           /// The CAD process document and 3D document types share the drawing value 1, so all
           /// three read and write the same file.
           /// </summary>
           emType_Drawing,emType_CappDoc=emType_Drawing,emType_3DDoc=emType_Drawing
       }

       /// <summary>
       /// The file name embeds the enum name; for example, emType_Doc gives
       /// "批量查询Excel配置_emType_Doc.json".
       /// </summary>
       private static string _GetConfigPathFile(emDocType _docType) {
           return Path.Combine(Briteza.Base.Configuration.SinglePathMgr.GetInstance().
                GetDefaultPath_App(), "批量查询Excel配置_" + _docType.ToString() + ".json");
        }

       /// <summary>
       /// 加载配置
       /// </summary>
       /// <returns></returns>
       public static ExcelConfigData LoadConfig(emDocType _docType)
       {
           ExcelConfigData configData = null;
           var pathFile = _GetConfigPathFile( _docType);
           // A missing file yields null rather than an exception, so callers must handle null.
           if (!File.Exists(pathFile)) { return null; }
           using (StreamReader sr = new StreamReader(pathFile, Encoding.UTF8))
           {
               string fileStr = sr.ReadToEnd();
               configData = JsonConvert.DeserializeObject<ExcelConfigData>(fileStr);
               // Empty or "null" JSON deserializes to null, which is reported as a format error.
               if (configData == null) { 
                    throw new Exception(string.Format("配置文件数据格式不正确，无法解析!\r\n:{0}",pathFile));
               }
               return configData;
           }
       }

       /// <summary>
       /// 存储配置
       /// </summary>
       /// <param name="_data"></param>
       public static void SaveConfig(emDocType _docType, ExcelConfigData _data)
       {
           if (_data == null) { 
                throw new Exception("存储的数据不能为空!");
           }
           // The accepted range is 1 to 100 inclusive, so the default of 0 and values such as 101
           // are rejected.
           if (_data.nBeginRow < 1||_data.nBeginRow>100) {
               throw new Exception(string.Format(string.Format("开始读取行数必须位于[1-100]之间.当前:{0}", _data.nBeginRow)));
           }
           if (_data.lstItem == null || _data.lstItem.Count == 0) { 
                throw new Exception("请至少输入一条配置!");
           }

           // The count is 1-based, so a blank value in the first item is reported as row 1.
           int nCnt = 0;
           foreach (var item in _data.lstItem)
           {
               nCnt++;
               if (string.IsNullOrWhiteSpace( item.GetPropVal("ExcelColName")) ||
                   string.IsNullOrWhiteSpace(item.GetPropVal("MatchProp")) ||
                   string.IsNullOrWhiteSpace(item.GetPropVal("OP"))
                   ) { 
                   throw new Exception(string.Format(string.Format("不允许空值!空值出现在第{0}行", nCnt)));
               }
           }

           // FileMode.Create overwrites an existing file, and it runs only after every check has
           // passed.
           var fs = new FileStream(_GetConfigPathFile(_docType), FileMode.Create, FileAccess.ReadWrite);
           StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);
           sw.WriteLine(JsonConvert.SerializeObject(_data));
           sw.Close();
       }

       /// <summary>
       /// 打开配置目录
       /// </summary>
       public static void OpenConfigDir() {
           Briteza.Base.DataHandler.FileHelper.OpenFolder(Briteza.Base.Configuration.SinglePathMgr.GetInstance().GetDefaultPath_App());
       }

       /// <summary>
       /// 配置对象
       /// </summary>
       public class ExcelConfigData {
           /// <summary>
           /// The default of 0 must be changed before SaveConfig will accept the object.
           /// </summary>
           public int nBeginRow = 0;
           public IList<Briteza.Base.Object.BritezaObject> lstItem = new List<Briteza.Base.Object.BritezaObject>();
       }

    }
}
