/*
 * Merges properties from one object list into another, pairing objects by their key string
 * compared ignoring case.
 */
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Object;

namespace Briteza.Base.Global
{
    /// <summary>
    /// 对象列表的辅助。
    /// </summary>
    public static class ListObjectHelper
    {
        /// <summary>
        /// 把 _lstSrc 中对象的属性并入 _lstTar 中同一对象（类与 id 相同）；_bOverwrite 为真时覆盖已有的属性值。
        /// </summary>
        public static void ListObjectPropAppend(IList<BritezaObject> _lstTar, IList<BritezaObject> _lstSrc, bool _bOverwrite)
        {
            if (_lstTar == null || _lstSrc == null)
            {
                return;
            }
            Dictionary<string, BritezaObject> dicSrc = new Dictionary<string, BritezaObject>();
            // Null entries are skipped; when two source objects share a key, the later one is
            // used.
            foreach (BritezaObject obj in _lstSrc.Where(o => o != null))
            {
                dicSrc[obj.GetKeyString().ToLowerInvariant()] = obj;
            }
            foreach (BritezaObject obj in _lstTar.Where(o => o != null))
            {
                BritezaObject src;
                // A target that is the same instance as its source is left alone, and targets
                // without a match are unchanged; a null list makes the method do nothing.
                if (dicSrc.TryGetValue(obj.GetKeyString().ToLowerInvariant(), out src) && !ReferenceEquals(src, obj))
                {
                    obj.AppendProp(src.properties, _bOverwrite);
                }
            }
        }
    }
}
