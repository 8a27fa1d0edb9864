/*
 * Serialises each root of a graph, together with its subtree, into its own numbered JSON file in a
 * given folder, adding the caller's string parameters to every file. The returned list holds one
 * path per root, in root order.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Briteza.Base.Object;
using Newtonsoft.Json;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 大图数据写成参数文件，由集成工具（如 DRS 同步工具）读取，免得经 webservice 传大数据：
    /// 图的每个根节点（含全部子节点）一个文件 &lt;序号&gt;.json（序号从 1 起），
    /// 内容为 {其他参数（user、pwd、staffno、ip、iis ...）, "lstJnode": [根节点]}，UTF-8。
    /// </summary>
    public class LargeGraphHelper
    {
        /// <summary>写参数文件到文件夹（文件夹要已存在），返回写出的文件</summary>
        public IList<string> Convert2Files(BritezaGraph _graph, string _strFolder, Dictionary<string, string> _dicOtherParam)
        {
            IList<string> lstFile = new List<string>();
            // The counter is incremented before use, so the first root writes 1.json, the second
            // 2.json, and so on.
            int nIndex = 0;
            foreach (BritezaGraphNode jnodeRoot in _graph.roots)
            {
                nIndex++;
                Dictionary<string, object> dicParam = new Dictionary<string, object>();
                // A null parameter map counts as empty, and each file gets its own dictionary, so
                // entries never carry over from one file to the next.
                foreach (KeyValuePair<string, string> kv in _dicOtherParam ?? new Dictionary<string, string>())
                {
                    dicParam[kv.Key] = kv.Value;
                }
                // Set after the caller's parameters are copied, so a caller parameter named
                // lstJnode is overwritten by the one-root list.
                dicParam["lstJnode"] = new List<BritezaGraphNode> { jnodeRoot };
                string strFile = Path.Combine(_strFolder, nIndex + ".json");
                // 不覆盖已有文件
                using (StreamWriter sw = new StreamWriter(new FileStream(strFile, FileMode.CreateNew, FileAccess.Write), new UTF8Encoding(false)))
                {
                    // FileMode.CreateNew throws IOException when the file already exists, which
                    // stops the loop; files written earlier stay on disk but are not returned.
                    // UTF8Encoding(false) writes no byte order mark.
                    sw.Write(JsonConvert.SerializeObject(dicParam));
                }
                lstFile.Add(strFile);
            }
            return lstFile;
        }
    }
}
