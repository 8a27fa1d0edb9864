/*
 * Reshapes an upload graph after extraction so that 3D drawings are linked to their models and
 * documents nested under a part's documents become the part's own structure. _DoExecute runs
 * _ConnectModelAndDrawing and then _BuildStructure on the same graph, and both change it in place.
 * The first pass gives each drawing found directly under a model the model-drawing relation type,
 * and _ReAttachProp copies configured properties from model to drawing. The second pass lifts
 * nested documents up to the part and then empties the nested child lists. The part class,
 * document class and relation are looked up lazily and cached in the three properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Pdm.Configuration;
using Briteza.Base.Global;
using Briteza.Base.ObjectRef;
using Briteza.Base.Object;
using Briteza.Pdm.DataHandler;
using Briteza.Base.DataHandler;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.FormsEx;
using Briteza.Base.CommonUI;

namespace Briteza.Pdm.CommonUI
{
    public class DoUpload_Prev_AfterExtractBuildStructure : BaseStepDoUpload
    {
        private bool m_bExtract;
        private bool m_bExtractBom;
        /// <summary>
        /// 部件类
        /// </summary>
        private MetaClass m_parentClass;
        /// <summary>
        /// 文档类
        /// </summary>
        private MetaClass m_docClass;
        /// <summary>
        /// 3D文档与图纸文档的关系类
        /// </summary>
        private MetaRelation m_modelDrawingRelation;

        /// <summary>
        ///  部件类
        /// </summary>
        private MetaClass ParentClass
        {
            get
            {
                // The part class is looked up by folder type and cached. A failed lookup leaves
                // the field null, so it is tried again on the next access.
                if (m_parentClass == null)
                {
                    MetaDictionary.GetInstance().GetMetaClass(m_strFolderType, out m_parentClass);
                }
                return m_parentClass;
            }
        }

        /// <summary>
        /// 文档类
        /// </summary>
        private MetaClass DocClass
        {
            get
            {
                if (m_docClass == null)
                {
                    MetaDictionary.GetInstance().GetMetaClass(m_strDocType, out m_docClass);
                }
                // This check runs on every access, not only on the first lookup. Any use of
                // DocClass therefore fails unless the document type resolves to Pdm3DDocumentRev
                // (in any case), so both passes work only for 3D document uploads.
                if (m_docClass == null || !m_docClass.internalName.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    throw new ITMException(emErrorCodeLevel.Unknown, "配置错误,组成结构操作仅允许在3D文档页签中导入时执行！");
                }
                return m_docClass;
            }
        }

        /// <summary>
        /// 3D文档与图纸文档的关系类
        /// </summary>
        private MetaRelation ModelDrawingRelation
        {
            get
            {
                if (m_modelDrawingRelation == null)
                {
                    MetaDictionary.GetInstance().GetMetaRelation("Pdm3DDocumentRevModelDrawing", out m_modelDrawingRelation);
                }
                if (m_modelDrawingRelation == null)
                {
                    throw new ITMException(emErrorCodeLevel.Unknown, "配置错误,组成模型与图纸操作仅允许在3D文档页签中导入时执行！");
                }
                return m_modelDrawingRelation;
            }
        }

        public DoUpload_Prev_AfterExtractBuildStructure(BritezaForm _frm, string _strFolderType, string _strDocType, object _controlResult,
                                                        Dictionary<string, object> _dctParam, string _strExtendFlag, string _strParam)
            : base(_frm, _strFolderType, _strDocType, _controlResult, _dctParam, _strExtendFlag, _strParam)
        {
            //从Form的ControlResult中获取对象
            if (_controlResult != null)
            {
                // The control result is read through dynamic, so a result type without Extract or
                // ExtractBom throws at run time. The catch leaves the flags false instead of
                // failing the step.
                try
                {
                    dynamic controlResult = _controlResult;
                    m_bExtract = controlResult.Extract;
                    m_bExtractBom = controlResult.ExtractBom;
                }
                catch
                {
                    //忽略异常
                }
            }
        }
        /// <summary>
        /// 建立模型与图纸的关系，并在部件下组成结构
        /// </summary>
        /// <param name="_jgraph">需要处理的图数据</param>
        /// <returns></returns>
        protected override BritezaGraph _DoExecute(BritezaGraph _jgraph, WaitHelper _waitHelper)
        {
            if (_jgraph == null || _jgraph.roots.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Error, "需要勾选上传的对象！");
            }
            // 1.使模型文档与图纸文档建立（属性关联）关系
            // 2.在部件下建立组成结构(文档之间的包含关系)
            BritezaGraph result = new BritezaGraph();

            // This must run before _BuildStructure, which clears the child lists of documents
            // nested under a part's documents. In the other order, drawings under such nested
            // models would no longer be found.
            result = _ConnectModelAndDrawing(_jgraph);
            result = _BuildStructure(result);

            return result;
        }

        private BritezaGraph _ConnectModelAndDrawing(BritezaGraph _jgraph)
        {
            var nodeClzs = _jgraph.GetNodesByClass(ParentClass.internalName);
            var lstAllClzDocNodes = new List<BritezaGraphNode>();
            foreach (var node in nodeClzs)
            {
                var allChildNodesByType = node.GetAllChildNodesByType(DocClass.internalName);
                lstAllClzDocNodes.AddRange(allChildNodesByType);
            }

            // Each document is classified by its *fullpath* property: a path that Is3DDrawing
            // accepts makes it a drawing, and any other path makes it a model.
            var lstClzDraw = lstAllClzDocNodes.Where(o =>
                                                     PdmFileHelper.Is3DDrawing(o.entity.GetPropVal("*fullpath*"))).Select(
                                                         o => o).ToList();
            var lstClzModel = lstAllClzDocNodes.Where(o =>
                                                      !PdmFileHelper.Is3DDrawing(o.entity.GetPropVal("*fullpath*"))).
                Select(
                    o => o).ToList();

            //1.建立模型与图纸的关系
            //没有图文档不执行与模型的绑定关系
            if (lstClzDraw.Count == 0)
            {
                return _jgraph;
            }
            //没有模型不执行与图纸的绑定关系
            if (lstClzModel.Count == 0)
            {
                return _jgraph;
            }
            var webPersistenceMgr = new WebPersistenceMgr(null);

            //绑定时取第一个模型的路径获取配置，如果不相同提示选择正确的文件
            string strModelPath = lstClzModel[0].entity.GetPropVal("*fullpath*");
            var lstCfg = new List<BritezaObject>();
            // The extraction configuration is chosen once, from the real extension of the first
            // model's path. It is used for every model-drawing pair, and an empty path leaves the
            // list empty, so no properties are copied.
            if (!string.IsNullOrWhiteSpace(strModelPath))
            {
                lstCfg = SingleFileExtractCfg.GetInstance().GetExtractCfg(FileHelper.GetFileRealExtention(strModelPath),
                                                                          "Pdm3DDocumentRev");   //通用
            }

            var hsDrawPath = new Dictionary<string, BritezaObject>(StringComparer.OrdinalIgnoreCase);
            foreach (var jnodeModel in lstClzModel)
            {
                // Only direct children of each model are examined, and a child is kept only if its
                // own path is a drawing. A drawing nested deeper under a model is not linked here.
                var childClzDrawNodes = jnodeModel.children;
                foreach (var jnodeDraw in childClzDrawNodes)
                {
                    string strPath = jnodeDraw.entity.GetPropVal("*fullpath*");

                    if (!PdmFileHelper.Is3DDrawing(strPath))
                    {
                        continue;
                    }

                    // The drawing's link to its parent model is replaced by a new link of the
                    // model-drawing relation type.
                    jnodeDraw.relation = new BritezaLink
                                             {
                                                 lType = ModelDrawingRelation.internalName
                                             };
                    _ReAttachProp(jnodeDraw, jnodeModel, lstCfg);
                    hsDrawPath[strPath] = jnodeDraw.entity;
                }
            }

            return _jgraph;
        }

        private BritezaGraph _BuildStructure(BritezaGraph _jgraph)
        {
            //2.在部件下组成组成结构
            var nodeClzs = _jgraph.GetNodesByClass(ParentClass.internalName);
            foreach (var node in nodeClzs)
            {
                // Files are indexed by *fullpath* over the part's direct document children only.
                // Empty paths are left out, and a repeated path keeps the last node.
                var children1 = node.GetChildByType(DocClass.internalName);
                var dctFiles = new Dictionary<string, BritezaGraphNode>(StringComparer.OrdinalIgnoreCase);
                foreach (var jnode in children1)
                {
                    if (string.IsNullOrEmpty(jnode.entity.GetPropVal("*fullpath*")))
                    {
                        continue;
                    }
                    dctFiles[jnode.entity.GetPropVal("*fullpath*")] = jnode;
                }
                // Example: part P has documents A (a.asm) and B (b.prt), and A contains b.prt and
                // c.prt. b.prt matches B, so its properties are appended to B. c.prt has no match,
                // so a new node is created under P with A's relation type and the combined
                // strategy flags, and it carries copies of c.prt's children.
                foreach (var jnode in children1)
                {
                    BritezaLink lik = jnode.relation;
                    var Children = jnode.GetAllChildNodesByType(DocClass.internalName);
                    foreach (var jchild in Children)
                    {
                        string strKey = jchild.entity.GetPropVal("*fullpath*");
                        if (dctFiles.ContainsKey(jchild.entity.GetPropVal("*fullpath*")))
                        {
                            dctFiles[strKey].entity.AppendProp(jchild.entity.properties, true);
                        }
                        else
                        {
                            BritezaGraphNode part = new BritezaGraphNode(jchild);
                            part.relation = new BritezaLink { lType = lik.lType };
                            part.strategy = BritezaGraphOpStrategy.QueryOrCreateAndCreatePartRev | BritezaGraphOpStrategy.CheckOut |
                                            BritezaGraphOpStrategy.UpdatePartRev | BritezaGraphOpStrategy.CheckIn;
                            foreach (var subjchild in jchild.children)
                            {
                                part.AddChildNode(new BritezaGraphNode(subjchild));
                            }

                            node.AddChildNode(part);
                        }
                    }
                }
            }

            // Each document found under a part's document now has its children cleared. This also
            // reaches nodes added above, because they are now direct children of the part.
            foreach (var node in nodeClzs)
            {
                foreach (var jnode in node.GetChildByType(DocClass.internalName))
                {
                    foreach (var jnodeModel in jnode.GetChildByType(DocClass.internalName))
                    {
                        jnodeModel.children.Clear();
                    }
                }
            }
            return _jgraph;
        }

        /// <summary>
        /// 重新绑定属性值
        /// 图纸绑定模型的方式发生调整：图纸通过文件配置的属性综合匹配模型文档。配置表根据模型格式只允许维护一条配置。
        /// </summary>
        /// <param name="_jnodeDraw"></param>
        /// <param name="_jnodeModel"></param>
        /// <param name="_lstCfg"></param>
        private void _ReAttachProp(BritezaGraphNode _jnodeDraw, BritezaGraphNode _jnodeModel, IList<BritezaObject> _lstCfg)
        {
            if (_lstCfg.Count == 0)
            {
                return;
            }

            foreach (BritezaObject jobjCfg in _lstCfg)
            {
                string strLocType = jobjCfg.GetPropVal("LocationType");
                // MatchProp is lowered before use, so a configured "PartNo" reads and writes the
                // property "partno".
                string strMatchProp = jobjCfg.GetPropVal("MatchProp").ToLower();

                int n = -1;
                // Only rows whose LocationType parses to 0 copy a value, and the name property is
                // never copied. Example: LocationType "0" with MatchProp "Material" sets the
                // drawing's "material" to the model's value, while LocationType "1" or a
                // non-numeric value is skipped.
                if (int.TryParse(strLocType, out n) && n == 0 && !strMatchProp.Equals("name", StringComparison.CurrentCultureIgnoreCase))
                {
                    _jnodeDraw.entity.SetPropVal(strMatchProp, _jnodeModel.entity.GetPropVal(strMatchProp));
                }
            }
        }
    }
}
