/*
 * Parses a semicolon-separated list of target=source property pairs, read from a configuration
 * object, into rewrite items.
 */
using System.Collections.Generic;
using Briteza.Base.Object;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>选中编码后的反写：编码对象的 codeProp 写到 rewriteProp</summary>
    public class ObjCodeQueryRewritePropItem
    {
        public string rewriteProp;
        public string codeProp;
    }

    /// <summary>编码查询配置的反写项（MCS 编码查询配置的 RewriteProps："写入属性=编码属性;..."）</summary>
    public class ObjCodeQueryRewriteProp
    {
        public List<ObjCodeQueryRewritePropItem> lstItem = new List<ObjCodeQueryRewritePropItem>();

        public ObjCodeQueryRewriteProp(BritezaObject _objCfg)
        {
            foreach (string strPair in (_objCfg.GetPropVal("RewriteProps") ?? "").Split(';'))
            {
                // Splits at the first '=' only, so a=b=c gives target a and source b=c. A bare
                // name such as spec maps spec to itself. Segments with a blank target are dropped,
                // and both names are trimmed.
                string[] arr = strPair.Split(new[] { '=' }, 2);
                if (arr[0].Trim().Length == 0)
                {
                    continue;
                }
                lstItem.Add(new ObjCodeQueryRewritePropItem { rewriteProp = arr[0].Trim(), codeProp = (arr.Length > 1 ? arr[1] : arr[0]).Trim() });
            }
        }
    }
}
