/*
 * Single wrapper over the product class service that returns the child classes and products under
 * a class id, as parent-linked nodes and never null.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Pdm.WebServiceMgr.Service;

namespace Briteza.Pdm.WebServiceMgr
{
    /// <summary>产品大类（服务 PdmWebDRProductClsMgr）</summary>
    public static class PdmWebDRProductClsMgr
    {
        const string SERVICE = "PdmWebDRProductClsMgr";

        /// <summary>子大类（带 *SubPrdClsCount、*SubProductCount）与产品；id 0 为顶层大类</summary>
        public static List<BritezaGraphNode> ProductClsGetSubProductClsAndProduct(long _lProductClsId)
        {
            return PdmWebDRHelper.Nodes(SERVICE, "ProductClsGetSubProductClsAndProduct", _lProductClsId);
        }
    }
}
