/*
 * Holds one BritezaObject and builds on it the text and icon shown for it. It also does round
 * trips to the server through the current login role's persistence and query managers. Restore and
 * Update replace rawObject with the instance the server returns, so code still holding the old
 * instance does not see the new values. Static helpers build id/type-only objects and wrap query
 * results as references.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Configuration;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Base.ObjectRef
{
    /// <summary>
    /// 对象的引用：显示文本、图标，以及从服务器读入（Restore）、写回（Update）。
    /// </summary>
    public class BritezaObjectRef
    {
        public BritezaObject rawObject;

        public BritezaObjectRef(BritezaObject _obj)
        {
            rawObject = _obj;
        }

        /// <summary>
        /// 显示文本：名称（人员为“姓名(工号)”）；没有名称时为“类显示名[id]”。
        /// </summary>
        public string GetLabel()
        {
            if (rawObject == null)
            {
                return "";
            }
            string name = rawObject.GetPropVal("name");
            if (name.Length == 0)
            {
                // display is preset to the raw type and passed by ref, so the dictionary can
                // overwrite it with the class display name. The label then reads that name
                // followed by the id in brackets, e.g. "...[42]".
                string display = rawObject.type ?? "";
                MetaDictionary.GetInstance().GetClassDisplayName(rawObject.type ?? "", ref display);
                return string.Format("{0}[{1}]", display, rawObject.id);
            }
            string staffno = rawObject.GetPropVal("staffno");
            // Only SysPerson objects with a non-empty staffno get the suffix. For example, name A
            // with staffno 1001 gives "A(1001)". Other types show the bare name.
            if (string.Equals(rawObject.type, "SysPerson", System.StringComparison.OrdinalIgnoreCase) && staffno.Length > 0)
            {
                return string.Format("{0}({1})", name, staffno);
            }
            return name;
        }

        /// <summary>
        /// 图标：Image 下的 &lt;类名&gt;.png；文档等有扩展名的对象其次用扩展名的图标；否则 unknown.png。
        /// </summary>
        public Image GetImage(emImageSize _size = emImageSize.Small)
        {
            string type = rawObject?.type ?? "";
            // The extension is taken from the name, with the dot stripped and lowercased, e.g.
            // "Plan.DWG" gives "dwg". A null object yields an empty type and extension.
            string ext = Path.GetExtension(rawObject?.GetPropVal("name") ?? "").TrimStart('.').ToLowerInvariant();
            return SingleIconMgr.GetInstance().GetImageByName((int)_size, type, ext);
        }

        public string GetPropVal(string _strName)
        {
            return rawObject == null ? "" : rawObject.GetPropVal(_strName);
        }

        public string GetKeyString()
        {
            return rawObject == null ? "" : rawObject.GetKeyString();
        }

        public override string ToString()
        {
            return GetLabel();
        }

        /// <summary>
        /// 从服务器重新读入对象（按 id、type）；对象不存在时抛出异常。
        /// </summary>
        public void Restore()
        {
            // Loads through a new object carrying only the current id and type, so only the key is
            // sent, not the local property values. A null rawObject throws here.
            BritezaObject obj = new WebPersistenceMgr(BritezaBaseLoginInfo.m_objCurUseRole).Load(new BritezaObject(rawObject.id, rawObject.type));
            if (obj == null)
            {
                throw new ITMException(emErrorCodeLevel.Error, string.Format("对象[{0}]不存在或已被删除", rawObject.GetKeyString()));
            }
            rawObject = obj;
        }

        /// <summary>
        /// 把对象的属性写回服务器，并换成更新后的对象。
        /// </summary>
        public void Update()
        {
            rawObject = new WebPersistenceMgr(BritezaBaseLoginInfo.m_objCurUseRole).Update(rawObject);
        }

        /// <summary>
        /// 只有 id、type 的对象（用 Restore 读入其属性）。
        /// </summary>
        public static BritezaObject GetObjByIDClass(long _nId, string _strClass)
        {
            return new BritezaObject(_nId, _strClass);
        }

        /// <summary>
        /// 按条件查询某类的对象。
        /// </summary>
        public static IList<BritezaObjectRef> QueryObjectRef(string _strClass, IList<BritezaFilterItem> _lstFilter)
        {
            // A null filter list, as QueryAllObjectRef passes, goes straight to the query manager.
            // Each result is wrapped in a new reference.
            return new WebQueryMgr(BritezaBaseLoginInfo.m_objCurUseRole).QueryObject<BritezaObject>(_strClass, _lstFilter)
                .Select(o => new BritezaObjectRef(o)).ToList();
        }

        /// <summary>
        /// 某类的全部对象。
        /// </summary>
        public static IList<BritezaObjectRef> QueryAllObjectRef(string _strClass)
        {
            return QueryObjectRef(_strClass, null);
        }
    }
}
