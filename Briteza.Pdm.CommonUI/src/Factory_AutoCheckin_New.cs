/*
 * Supplies the per-type check-in objects used by the auto check-in factory. NewDoCheckinMgr maps a
 * document type name to a check-in class and gives it the form. Each class supplies configuration
 * names, the lifecycle calls for check-in, revision check-in and cancel checkout, and a merge
 * strategy chosen by parent type. The 3D class replaces the data step. It wraps the nodes under
 * synthetic parent roots and runs each parent type's steps. It then reloads the lifecycle state to
 * pick ordinary or revision check-in, and saves the combined graph in one batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;
using System.Windows.Forms;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.DataHandler;
using Briteza.Base.DataHandler;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.WebServiceMgr;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// Built per type group. GetCheckinAction returns a new check-in object on each call.
    /// </summary>
    public class NewDoCheckinMgr
    {
        private string m_docType;
        public NewDoCheckinMgr(string _docType)
        {
            m_docType = _docType;
        }
        public AbstractCheckin GetCheckinAction(BritezaForm _frm)
        {
            AbstractCheckin abstractCheckin;
            // Type names are matched ignoring case with current-culture rules; any name other than
            // the four listed throws.
            if (m_docType.Equals("PdmDocumentRev",StringComparison.CurrentCultureIgnoreCase))
            {
                abstractCheckin = new DocumentCheckin();
            }
            else if (m_docType.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
            {
                abstractCheckin = new DrawingCheckin();
            }
            else if (m_docType.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                abstractCheckin = new DocumentCappCheckin();
            }
            else if (m_docType.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                abstractCheckin = new Document3DCheckin();
            }
            else
                throw new ITMException(emErrorCodeLevel.Error, "未知的文件类型[" + m_docType + "]！");

            // The form is assigned after construction, so the constructors of the check-in classes
            // cannot rely on it.
            abstractCheckin.m_frm = _frm;

            return abstractCheckin;
        }
    }
    public class Document3DCheckin:AbstractCheckin
    {
        /// <summary>
        /// Names of the configurations used for plain check-in and for check-in with extraction.
        /// </summary>
        protected override string m_autoCheckinCfg
        {
            get { return "Document3D_CheckIn"; }
        }

        protected override string m_autoCheckin_WithExtractCfg
        {
            get { return "Document3D_CheckIn_WithExtract"; }
        }
        protected override string m_strDocType
        {
            get { return "Pdm3DDocumentRev"; }
        }

        /// <summary>
        /// 三维因为无法入库上层目录，所以特殊处理
        /// </summary>
        /// <param name="_lstJnode"></param>
        protected override void _DoDataExecuteForCheckin(IList<BritezaGraphNode> _lstJnode)
        {
            // The flag passed to _GetSteps is always true here.
            bool bCreoDll = true;
            //第一步根据父对象分组
            HashSet<long> hsJnodeID = new HashSet<long>(_lstJnode.Select(o => o.entity.id));
            // Only nodes with a parent link are kept, grouped by the parent's type ignoring case.
            var v_groupByParentType = _lstJnode
                .Where(o => o.GetParentObjLink() != null)
                .GroupBy(o => o.GetParentObjLink().entity.type, StringComparer.OrdinalIgnoreCase); //按单据类型分组 
            var v_group1 = new Dictionary<string, IList<BritezaGraphNode>>(StringComparer.OrdinalIgnoreCase);
            foreach (var v_group in v_groupByParentType)
            {
                var v_strParentType = v_group.Key;
                // A node whose parent is also in this batch gets no synthetic root. Example: A and
                // B under folder 10 and D under A give a folder group with root 10 and children A,
                // B. The 3D-parent group is then empty and skipped.
                var v_groups = v_group.Where(o=>!hsJnodeID.Contains(o.GetParentObjLink().entity.id)).GroupBy(o => o.GetParentObjLink().entity.id);
                if (v_groups.Count() == 0)
                    continue;
                IList<BritezaGraphNode> v_lstJnew = new List<BritezaGraphNode>();
                foreach (var v_group2 in v_groups)
                {
                    var v_jnode = new BritezaGraphNode();
                    // The root carries only the parent id and type; its other properties are not
                    // loaded.
                    v_jnode.entity = new BritezaObject(v_group2.Key, v_strParentType);
                    v_jnode.children = v_group2.ToList();
                    v_lstJnew.Add(v_jnode);
                }
                v_group1[v_strParentType] = v_lstJnew;
            }
            //这里是三种情况；目录，零件，三维
            var v_jgraph = new BritezaGraph();
            foreach (var kv in v_group1)
            {
           
                // Each step receives the graph returned by the previous one, so step order
                // matters; only the final roots join the combined graph.
                var v_stepDos = _GetSteps(bCreoDll, kv.Key);
                var v_graph = new BritezaGraph();
                v_graph.roots = kv.Value.ToList();
                foreach(var stepDo in v_stepDos)
                    v_graph = stepDo.DoExecute(v_graph, null);
                v_jgraph.roots.AddRange(v_graph.roots);
            }

            var v_webObjMgr = new WebQueryMgr(null);
            // Only 3D nodes with a non-empty md5 are reloaded and checked in; the others are only
            // saved by the batch below.
            var v_jnodes3d = v_jgraph.GetNodesByClass(m_strDocType).Distinct().Where(o => !string.IsNullOrEmpty(o.entity.GetPropVal("md5"))).ToList();
            if (v_jnodes3d.Count > 0)
            {
                // ToDictionary throws on a repeated id, and the lookup below throws if an id is
                // not returned by MultiLoad.
                var v_dic_3d = v_webObjMgr.MultiLoad(v_jnodes3d.Select(o => new BritezaObject(o.entity.id, o.entity.type)).ToList()).ToDictionary(o => o.id, o => o.GetIntPropVal("lifestate"));
                foreach (var v_jnode3d in v_jnodes3d)
                {
                    var v_id = v_jnode3d.entity.id;
                    v_jnode3d.entity.SetIntPropVal("lifestate", v_dic_3d[v_id]);
                    // revno and itrno are removed from the local entities before they are passed
                    // to the check-in calls and saved.
                    v_jnode3d.entity.DelProp("revno");
                    v_jnode3d.entity.DelProp("itrno");
                }
                // State 1 goes to design check-in and state 3 to revision check-in; nodes in any
                // other state are neither.
                var checkins = v_jnodes3d.Where(o => o.entity.GetIntPropVal("lifestate") == 1).ToList();
                if (checkins.Count > 0)
                    _DoCheckin(checkins);

                var releaserevs = v_jnodes3d.Where(o => o.entity.GetIntPropVal("lifestate") == 3).ToList();
                if (releaserevs.Count > 0)
                    _DoCheckinRev(releaserevs);
                // The lifecycle state is dropped so the save below keeps the state set by checkin.
                foreach (var v_jnode3d in v_jnodes3d)
                    v_jnode3d.entity.DelProp("lifestate");
             }
            var v_pisistenceMgr = new WebPersistenceMgr(null);
            // Saves every root and descendant collected from all parent types in one call.
            v_jgraph = v_pisistenceMgr.BatchDo(null,v_jgraph,true);
        }

        protected override void _DoCheckin(IList<BritezaGraphNode> _lstJnode)
        {
           
            // Sends only the entities; the empty string is passed as the second argument.
            PdmWebDRDocument3DLifeStateMgr.Document3DCheckin_Design(_lstJnode.Select(o => o.entity).ToList(), "");
        }

        protected override void _DoCheckinRev(IList<BritezaGraphNode> _lstJnode)
        {
            PdmWebDRDocument3DLifeStateMgr.Document3DCheckinRev_Design(_lstJnode.Select(o => o.entity).ToList(), "");
        }

        protected override void _DoAbortCheckout(IList<BritezaGraphNode> _lstJnode)
        {
            PdmWebDRDocument3DLifeStateMgr.Document3DCancelCheckout_Design(_lstJnode.Select(o => o.entity).ToList());
        }

        protected override void _DoAbortCheckoutRev(IList<BritezaGraphNode> _lstJnode)
        {
            PdmWebDRDocument3DLifeStateMgr.Document3DCancelCheckout_Release(_lstJnode.Select(o => o.entity).ToList());
        }
        /// <summary>
        /// Folder and part parents get their own strategies, and a 3D parent uses the hierarchy
        /// strategy; any other parent type throws.
        /// </summary>
        protected override AbstractDoCheckin_MegerStrategy _GetCheckinMergeStrategy(string _strParentType)
        {
            if (_strParentType.Equals("PdmFolder", StringComparison.OrdinalIgnoreCase))
            {
                return new DoCheckin_MegerStrategy_FolderDocument3D(m_frm);
            }
            else if (_strParentType.Equals("PlmPart", StringComparison.OrdinalIgnoreCase))
            {
                return new DoCheckin_MegerStrategy_PartDocument3D(m_frm);
            }
            else if (_strParentType.Equals(m_strDocType, StringComparison.OrdinalIgnoreCase))
            {
                return new DoCheckin_MegerStrategy_Document3DHierarchy(m_frm);
            }
            else
            {
                throw new ITMException(emErrorCodeLevel.Error, "不支持的父对象类型[" + _strParentType + "]");
            }
        }
    }
    /// <summary>
    /// Uses the inherited data step and supports only folder and part parents.
    /// </summary>
    public class DocumentCappCheckin : AbstractCheckin
    {
        protected override string m_autoCheckinCfg
        {
            get { return "DocumentCapp_CheckIn"; }
        }

        protected override string m_autoCheckin_WithExtractCfg
        {
            get { return "DocumentCapp_CheckIn_WithExtract"; }
        }
        protected override string m_strDocType
        {
            get { return "PdmCappDocumentRev"; }
        }
        protected override void _DoCheckin(IList<BritezaGraphNode> _lstJnode)
        {
            PdmWebDRDocumentCappLifeStateMgr.DocumentCappCheckin_Design(_lstJnode.Select(o => o.entity).ToList(), "");
        }

        protected override void _DoCheckinRev(IList<BritezaGraphNode> _lstJnode)
        {
            PdmWebDRDocumentCappLifeStateMgr.DocumentCappCheckinRev_Design(_lstJnode.Select(o => o.entity).ToList(), "");
        }

        protected override void _DoAbortCheckout(IList<BritezaGraphNode> _lstJnode)
        {
            PdmWebDRDocumentCappLifeStateMgr.DocumentCappCancelCheckout_Design(_lstJnode.Select(o => o.entity).ToList());
        }

        protected override void _DoAbortCheckoutRev(IList<BritezaGraphNode> _lstJnode)
        {
            PdmWebDRDocumentCappLifeStateMgr.DocumentCappCancelCheckout_Release(_lstJnode.Select(o => o.entity).ToList());
        }
        /// <summary>
        /// A process document under another process document has no strategy and throws.
        /// </summary>
        protected override AbstractDoCheckin_MegerStrategy _GetCheckinMergeStrategy(string _strParentType)
        {
            if (_strParentType.Equals("PdmFolder", StringComparison.OrdinalIgnoreCase))
            {
                return new DoCheckin_MegerStrategy_FolderDocumentCapp(m_frm);
            }
            else if (_strParentType.Equals("PlmPart", StringComparison.OrdinalIgnoreCase))
            {
                return new DoCheckin_MegerStrategy_PartDocumentCapp(m_frm);
            }
            else
            {
                throw new ITMException(emErrorCodeLevel.Error, "不支持的父对象类型[" + _strParentType + "]");
            }
        }
    }
    
}
