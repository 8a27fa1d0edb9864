using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Pdm.WebServiceMgr.Service;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.WebServiceMgr
{
    /// <summary>
    /// 产品：BOM 版本、某版本的 BOM、产品下的零件与文件夹、新增基线、EBOM 导入。每个方法是一次同名的服务器调用。
    /// 快照 id 0 为空版本（不属于任何版本的 BOM 关系）。
    /// </summary>
    public static class PdmWebDRProductMgr
    {
        const string SERVICE = "PdmWebDRProductMgr";

        /// <summary>产品的全部 BOM 版本（SysSnapshot：name、currentSN、type 11）</summary>
        public static List<BritezaObject> ProductGetAllSnapshot(long _lProductId)
        {
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "ProductGetAllSnapshot", _lProductId) ?? new List<BritezaObject>();
        }

        /// <summary>产品在某 BOM 版本下的 BOM 图：根为产品，零件逐级展开（relation 为 BOM 行）</summary>
        public static BritezaGraph ProductGetBom(long _lProductId, long _lSnapshotId)
        {
            return PdmWebDRHelper.Graph(SERVICE, "ProductGetBom", _lProductId, _lSnapshotId);
        }

        /// <summary>产品当前 BOM 的顶层零件（带 *SubPartCount、*currentSN）与产品下的文件夹（带 *SubFolderCount）</summary>
        public static List<BritezaGraphNode> ProductGetSubPartAndFolder(long _lProductId)
        {
            return PdmWebDRHelper.Nodes(SERVICE, "ProductGetSubPartAndFolder", _lProductId);
        }

        /// <summary>新增基线：复制 _lFromSnapshotId（0 为空版本）的 BOM 为新版本；_bSetCurrent 时置为当前。返回新版本</summary>
        public static BritezaObject ProductUpgradeBOM(long _lProductId, long _lFromSnapshotId, bool _bSetCurrent)
        {
            return WebServiceHelper.Call<BritezaObject>(SERVICE, "ProductUpgradeBOM", _lProductId, _lFromSnapshotId, _bSetCurrent);
        }

        /// <summary>把提取的 BOM（顶层零件节点）导入产品在某版本（0 为空版本）的 BOM；零件按比对规则借用已有的。返回结果图（根为产品）</summary>
        public static BritezaGraph ProductInputEBom(long _lProductId, long _lSnapshotId, IList<BritezaGraphNode> _lstTopNode, emGraphMergeMode _mode)
        {
            return PdmWebDRHelper.Graph(SERVICE, "ProductInputEBom", _lProductId, _lSnapshotId, _lstTopNode, (int)_mode);
        }

        /// <summary>把提取的 BOM 导入产品当前的 BOM（没有当前版本时为空版本）。_bAttachDrawing 时零件节点上 *docCount*、*docID*i、*docType*i
        /// 所指文档挂到零件（无图合并不挂）；_refMode 为 UPDATE 时借用的已有零件按提取值更新属性。返回结果图（节点带 *InputAction）</summary>
        public static BritezaGraph ProductInputEBomEx(long _lProductId, IList<BritezaGraphNode> _lstTopNode, bool _bAttachDrawing, emGraphMergeMode _mode, emInputReferenceMode _refMode)
        {
            return PdmWebDRHelper.Graph(SERVICE, "ProductInputEBomEx", _lProductId, _lstTopNode, _bAttachDrawing, (int)_mode, (int)_refMode);
        }

        /// <summary>同 ProductInputEBomEx，但只演算不保存：结果图中新零件 id 为 0，*InputAction 为 新增/借用/更新，替换掉的行为 删除</summary>
        public static BritezaGraph ProductInputEBomPreview(long _lProductId, IList<BritezaGraphNode> _lstTopNode, bool _bAttachDrawing, emGraphMergeMode _mode, emInputReferenceMode _refMode)
        {
            return PdmWebDRHelper.Graph(SERVICE, "ProductInputEBomPreview", _lProductId, _lstTopNode, _bAttachDrawing, (int)_mode, (int)_refMode);
        }
    }
}
