/*
 * Reads the signature records for an object id and type from the electronic signature service.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.WebServiceMgr
{
    /// <summary>电子签名服务</summary>
    public static class PdmWebESignatureMgr
    {
        const string SERVICE = "PdmWebESignatureMgr";

        /// <summary>
        /// 文档版本或迭代（及其对应的迭代/版本）的签名记录 SysESignature（name 签名项、SignPerson、SignDate、SignNode、indexno），
        /// 每条带签名人的 signContent、font、signPicture、staffno
        /// </summary>
        public static IList<BritezaObject> SignatureRead(long _lId, string _strType)
        {
            // A null reply becomes an empty list, so callers can iterate without a null check.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "SignatureRead", _lId, _strType) ?? new List<BritezaObject>();
        }
    }
}
