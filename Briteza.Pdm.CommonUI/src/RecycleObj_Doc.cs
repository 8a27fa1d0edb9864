/*
 * Builds the recycle-bin records for a document revision and rebuilds the graph that restores it,
 * with subclasses supplying the per-type queries through the abstract members. On recycling,
 * _AssemblyData takes one of two paths. If the revision is referenced more than once, it records
 * only the parent link. Otherwise it records the revision, its earlier and later revisions, every
 * iteration of each and the first file of each iteration, then lets _GetOtherRelation append more
 * links. On restore, _AssemblyRestoreData checks the stored records against live data, refuses a
 * restore that would duplicate an existing match, and rebuilds a revision → iteration → file graph
 * while inserting the revision objects.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using System.Linq;
using Briteza.Pdm.WebServiceMgr;
using Newtonsoft.Json;
using Briteza.Pdm.DataHandler;
using BRITEZA.Base.Configuration;

namespace Briteza.Pdm.CommonUI
{
    public abstract class RecycleObj_Doc : BaseRecycleObj
    {
        protected abstract int _DocGetReferenceInfoCount(BritezaGraphNode _CurNode);
        protected abstract IList<BritezaGraphNode> _DocGetPrevRev(BritezaGraphNode _CurNode);
        protected abstract IList<BritezaGraphNode> _DocGetPostRev(BritezaGraphNode _CurNode);
        protected abstract IList<BritezaGraphNode> _DocGetAllItr(BritezaGraphNode _nodeRev);
        protected abstract string _GetRoleA_DocItrFile();
        protected abstract IList<string> _GetMatchRelation(string _strParentType);
        protected abstract string _GetType();

        public RecycleObj_Doc(BritezaGraphNode _ParNode, BritezaGraphNode _CurNode, string _strExtend)
            : base(_ParNode, _CurNode, _strExtend)
        {

        }

        /// <summary>
        /// Returns the records in the order they were made: one node on the link-only branch;
        /// otherwise the current revision, then the other revisions, then iteration and file pairs,
        /// then whatever _GetOtherRelation appends to the same list.
        /// </summary>
        protected override IList<BritezaGraphNode> _AssemblyData(BritezaGraphNode _ParNode, BritezaGraphNode _CurNode)
        {
            IList<BritezaGraphNode> m_lstDevAndRev = new List<BritezaGraphNode>();
            if (!_CheckRevRelation(_CurNode))
            {
                // Other revisions, iterations and files are left out here, and the fixed
                // "Recycle_onlyLink" value replaces m_strExtend.
                BritezaGraphNode nodeData = RecycleObjectHelper.Recycle(_ParNode, _CurNode, _CurNode.relation, m_strGroupId, "Recycle_onlyLink", false, true);
                m_lstDevAndRev.Add(nodeData);
            }
            else
            {
                m_lstDevAndRev = _GetRev(_ParNode, _CurNode);
                _GetOtherRelation(_CurNode, m_lstDevAndRev);
            }
            return m_lstDevAndRev;
        }

        /// <summary>
        /// True for a reference count of 0 or 1; a count of 2 returns false and sends _AssemblyData
        /// down the link-only branch.
        /// </summary>
        private bool _CheckRevRelation(BritezaGraphNode _CurNode)
        {
            bool bReturn = true;
            if (_DocGetReferenceInfoCount(_CurNode) > 1)
            {
                return false;
            }
            return bReturn;
        }
        private IList<BritezaGraphNode> _GetRev(BritezaGraphNode _ParNode, BritezaGraphNode _CurNode)
        {
            IList<BritezaGraphNode> lstReturn = new List<BritezaGraphNode>();
            // Only the current revision keeps its parent and relation; the other revisions below
            // are recorded with neither.
            BritezaGraphNode nodeRev = RecycleObjectHelper.Recycle(_ParNode, _CurNode, _CurNode.relation, m_strGroupId, m_strExtend, true, true);
            lstReturn.Add(nodeRev);
            IList<BritezaGraphNode> lstPrev = _DocGetPrevRev(_CurNode);
            // Union drops nodes that appear twice, by the node type's own equality, and ToList
            // makes a fresh list, so adding _CurNode below leaves the subclass results untouched.
            IList<BritezaGraphNode> lstRev = _DocGetPostRev(_CurNode).Union(lstPrev).ToList();
            foreach (BritezaGraphNode prevRev in lstRev)
            {
                BritezaGraphNode nodePrev = RecycleObjectHelper.Recycle(null, prevRev, null, m_strGroupId, m_strExtend, true, false);
                lstReturn.Add(nodePrev);
            }
            // Added after the loop so the current revision is not recorded a second time without a
            // parent, yet its iterations are still collected.
            lstRev.Add(_CurNode);
            _GetItr(lstRev, lstReturn);
            return lstReturn;
        }
        /// <summary>
        /// Each iteration is recorded under its revision and is followed directly by its file
        /// recorded under the iteration, so the list grows in pairs; a revision with no iterations
        /// adds nothing.
        /// </summary>
        private void _GetItr(IList<BritezaGraphNode> _lstRev, IList<BritezaGraphNode> _lstReturn)
        {
            foreach (BritezaGraphNode nodeRev in _lstRev)
            {
                foreach (BritezaGraphNode nodeItr in _DocGetAllItr(nodeRev))
                {
                    BritezaGraphNode newItr = RecycleObjectHelper.Recycle(nodeRev, nodeItr, nodeItr.relation, m_strGroupId, m_strExtend, true, false);
                    BritezaGraphNode newFile = _GetFile(nodeItr);
                    BritezaGraphNode newOtherRelInFile = RecycleObjectHelper.Recycle(nodeItr, newFile, newFile.relation, m_strGroupId, m_strExtend, false, false);
                    _lstReturn.Add(newItr);
                    _lstReturn.Add(newOtherRelInFile);
                }
            }
        }

        /// <summary>
        /// Takes the first file found through the subclass role and ignores any others; if none is
        /// found, the whole recycle fails with the iteration's key in the message.
        /// </summary>
        private BritezaGraphNode _GetFile(BritezaGraphNode _nodeItr)
        {
            WebQueryMgr service = new WebQueryMgr(null);
            IList<BritezaGraphNode> lstIni = service.QueryRelatedGraphNode(null, _nodeItr.entity, _GetRoleA_DocItrFile());
            if (lstIni == null || lstIni.Count == 0)
            {
                throw new System.Exception(string.Format("文档版次({0}找不到当前文件!)", _nodeItr.GetKeyString()));
            }
            return lstIni[0];
        }
        /// <summary>
        /// Extension point for extra links; it runs only on the branch where the revision is
        /// referenced at most once.
        /// </summary>
        protected virtual void _GetOtherRelation(BritezaGraphNode _CurNode, IList<BritezaGraphNode> _lstReturn)
        {
        }
        /// <summary>
        /// Only the first record with CanRestore set is checked, and First throws if there is none;
        /// the restore stops before building anything if that object already exists, its parent is
        /// gone, or _CheckMatchObj finds a match.
        /// </summary>
        protected override IList<BritezaGraphNode> _AssemblyRestoreData(IList<BritezaObject> _lstObj)
        {
            IList<BritezaGraphNode> lstRevRestore = new List<BritezaGraphNode>();
            //搜索当前节点信息
            BritezaObject objCurNow = _lstObj.Where(o => o.GetBoolPropVal("CanRestore")).First();
            BritezaObject oldNode = RecycleObjectHelper.CheckObjExist(objCurNow.GetLongPropVal("Cur_Objid"), objCurNow.GetPropVal("Cur_Type"));
            if (oldNode != null)
            {
                throw new System.Exception("当前对象已存在");
            }
            //判断父是否存在
            BritezaObject oldParentNode = RecycleObjectHelper.CheckObjExist(objCurNow.GetLongPropVal("Par_Objid"), objCurNow.GetPropVal("Par_Type"));
            if (oldParentNode == null)
            {
                throw new System.Exception("父对象不存在");
            }
            //匹配对象
            _CheckMatchObj(objCurNow);

            lstRevRestore = _GetRevRestore(_lstObj);

            return lstRevRestore;
        }

        /// <summary>
        /// Rebuilds the stored parent and current objects as a one-link graph and asks for an exact
        /// match over the relation names the subclass gives for the parent type. Restore is refused
        /// when a child diff result has a matched object whose right side equals the rebuilt
        /// current node.
        /// </summary>
        private void _CheckMatchObj(BritezaObject _CurObj)
        {
            BritezaGraphNode nodeRev = new BritezaGraphNode();
            nodeRev.entity = new BritezaObject();
            nodeRev.entity.id = _CurObj.GetLongPropVal("Par_Objid");
            nodeRev.entity.type = _CurObj.GetPropVal("Par_Type");
            nodeRev.entity.properties = JsonConvert.DeserializeObject<Dictionary<string, string>>(_CurObj.GetPropVal("Par_Props"));
            BritezaGraphNode nodeRevToken = new BritezaGraphNode();
            nodeRevToken.entity = new BritezaObject();
            nodeRevToken.entity.id = _CurObj.GetLongPropVal("Cur_Objid");
            nodeRevToken.entity.type = _CurObj.GetPropVal("Cur_Type");
            nodeRevToken.entity.properties = JsonConvert.DeserializeObject<Dictionary<string, string>>(_CurObj.GetPropVal("Cur_Props"));
            BritezaGraph graph = new BritezaGraph();
            graph.roots.Add(nodeRev);
            nodeRev.AddChildNode(nodeRevToken);
            WebPersistenceMgr service = new WebPersistenceMgr(null);
            BritezaGraphDiffResult diffResult = service.TryBatchDo(null, graph, Briteza.Base.Global.emTryBatchDoStrategy.ExactMatch, _GetMatchRelation(nodeRev.entity.type));
            foreach (BritezaGraphDiffResult nextDiffResult in diffResult.nextDiffResult)
            {
                if (nextDiffResult.matchedObj != null && nextDiffResult.right.Equals(nodeRevToken))
                {
                    throw new System.Exception("系统已存在匹配对象，不可还原");
                }
            }
        }
        /// <summary>
        /// Roots are records whose Cur_Type equals _GetType(), ignoring case. Children and
        /// grandchildren are found by Par_Objid and Par_Type, so the graph goes exactly two levels
        /// down and deeper records are not attached.
        /// </summary>
        private IList<BritezaGraphNode> _GetRevRestore(IList<BritezaObject> _lstAllObj)
        {
            IList<BritezaGraphNode> lstRevRestore = new List<BritezaGraphNode>();
            IList<BritezaObject> lstRevRestoreObj = new List<BritezaObject>();
            //还原最上层对象
            foreach (BritezaObject objCur in _lstAllObj.Where(o => o.GetPropVal("Cur_Type").Equals(_GetType(), System.StringComparison.CurrentCultureIgnoreCase)).ToList())
            {
                BritezaGraphNode nodeRev = _GetNode(objCur);
                lstRevRestoreObj.Add(nodeRev.entity);
                // A root without a stored link is force-created even if an equal object exists.
                if (nodeRev.relation == null)
                {
                    nodeRev.strategy = (int)SaveEntityStrategy.DontCareAndForceCreateEvenSame;
                }
                else
                {
                    nodeRev.strategy = (int)SaveEntityStrategy.DontCareAndCreateIfNoSame;
                }
                lstRevRestore.Add(nodeRev);
                //搜索此对象下面对象信息
                foreach (BritezaObject objChild in _lstAllObj.Where(o => o.GetLongPropVal("Par_Objid").Equals(nodeRev.entity.id) && o.GetPropVal("Par_Type").Equals(nodeRev.entity.type, System.StringComparison.CurrentCultureIgnoreCase)).ToList())
                {
                    BritezaGraphNode nodeItr = _GetNode(objChild);
                    nodeItr.strategy = (int)SaveEntityStrategy.ExactMatch;
                    nodeRev.AddChildNode(nodeItr);
                    foreach (BritezaObject objItrChild in _lstAllObj.Where(o => o.GetLongPropVal("Par_Objid").Equals(nodeItr.entity.id) && o.GetPropVal("Par_Type").Equals(nodeItr.entity.type, System.StringComparison.CurrentCultureIgnoreCase)).ToList())
                    {
                        BritezaGraphNode nodeItrChild = _GetNode(objItrChild);
                        nodeItrChild.strategy = (int)SaveEntityStrategy.DontCareAndCreateIfNoSame;
                        nodeItr.AddChildNode(nodeItrChild);
                    }
                }
            }
            //还原版次对象
            if(lstRevRestoreObj.Count > 0)
            {
                // Only root entities are inserted here; iterations and files reach the caller
                // inside the returned graph.
                Briteza.Pdm.WebServiceMgr.WebInsertObjectMgr.InsertObject(lstRevRestoreObj);
            }
            return lstRevRestore;
        }

        /// <summary>
        /// Entity fields come from the Cur_ values; a link from the Par_ object (side A) to the
        /// Cur_ object (side B) is attached only when Restore_Link is true, and otherwise relation
        /// stays null, which _GetRevRestore uses to choose the force-create strategy.
        /// </summary>
        private BritezaGraphNode _GetNode(BritezaObject _obj)
        {
            BritezaGraphNode objCurNode = new BritezaGraphNode();
            objCurNode.entity = new BritezaObject();
            objCurNode.entity.id = _obj.GetLongPropVal("Cur_Objid");
            objCurNode.entity.type = _obj.GetPropVal("Cur_Type");
            objCurNode.entity.properties = JsonConvert.DeserializeObject<Dictionary<string, string>>(_obj.GetPropVal("Cur_Props"));
            if (_obj.GetBoolPropVal("Restore_Link"))
            {
                BritezaLink l = new BritezaLink();
                l.lId = _obj.GetLongPropVal("Link_Objid");
                l.lType = _obj.GetPropVal("Link_Type");
                l.properties = JsonConvert.DeserializeObject<Dictionary<string, string>>(_obj.GetPropVal("Link_Props"));
                l.aClassType = _obj.GetPropVal("Par_Type");
                l.objIdA = _obj.GetLongPropVal("Par_Objid");
                l.bClassType = _obj.GetPropVal("Cur_Type");
                l.objIdB = _obj.GetLongPropVal("Cur_Objid");
                objCurNode.relation = l;
            }
            return objCurNode;
        }
    }
}
