/*
 * Turns extraction results into BOM graphs in three ways: 2D drawings, where each title block is a
 * part and its detail rows are sub-parts; 3D models, where the assembly tree is the BOM; and
 * documents. Each way identifies items with _GetKey (the first non-blank key property) or
 * _GetKey3D (the model file name). Duplicate children are merged, with assemblyquantity summed
 * through _AddQty. Items referenced by no other item become roots. The output nodes are then built
 * recursively, with a set of keys or nodes on the current path so that loops stop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Briteza.Base.Object;

namespace Briteza.Pdm.EngineIntegration
{
    /// <summary>
    /// 由提取结果（DrawingIntegration.Extract_SameExt，每个文件一个节点）生成 BOM。
    /// 提取节点：entity 为标题栏/模型属性并带 *fullpath*；children 为明细表行（2D）或子装配、零件（3D），数量等关系属性在 relation 上。
    /// 同一零件/文档按 m_arrKeyProps 中第一个有值的属性识别（3D 按模型文件名）。
    /// </summary>
    public static class BomIntegration
    {
        /// <summary>零件 BOM 关系</summary>
        private const string m_strPartLink = "PdmPartPartLink";
        /// <summary>数量（关系属性）：合并同一子项时相加，没有时按 1 计</summary>
        private const string m_strQtyProp = "assemblyquantity";
        /// <summary>识别零件/文档的属性，取第一个有值的</summary>
        private static readonly string[] m_arrKeyProps = { "IdentityNo", "MaterialNo", "itemno", "drawno", "name", "itemname" };

        #region 2D 零件 BOM

        /// <summary>
        /// 由图纸提取结果生成零件 BOM：每个标题栏一个零件（PlmPart），明细表行为子零件（PdmPartPartLink）；
        /// 明细表中的零件另有图纸时展开为该图纸的零件；不被其他图纸引用的零件为根。
        /// </summary>
        /// <param name="_lstExtractNode">图纸提取结果</param>
        /// <param name="_dicRepeat">标题栏相同（同一零件）的多张图纸：识别值 → 这些图纸的提取节点；它们的明细表已合并、数量相加</param>
        /// <param name="_strRepeatRelation">同一张图纸明细表中重复的子项（已合并、数量相加），每行一条</param>
        public static BritezaGraph GeneralPartBomFromExtractInfo(IList<BritezaGraphNode> _lstExtractNode, out Dictionary<string, IList<BritezaGraphNode>> _dicRepeat, out string _strRepeatRelation)
        {
            // All maps ignore case, so keys "abc" and "ABC" are treated as the same part.
            _dicRepeat = new Dictionary<string, IList<BritezaGraphNode>>(StringComparer.OrdinalIgnoreCase);
            StringBuilder sbRepeat = new StringBuilder();
            // dicPart maps key -> merged part node whose children are the detail rows;
            // dicFirstDrawing keeps the first drawing per key to start _dicRepeat; lstKey keeps
            // first-seen order, which becomes the root order.
            Dictionary<string, BritezaGraphNode> dicPart = new Dictionary<string, BritezaGraphNode>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, BritezaGraphNode> dicFirstDrawing = new Dictionary<string, BritezaGraphNode>(StringComparer.OrdinalIgnoreCase);
            List<string> lstKey = new List<string>();
            foreach (BritezaGraphNode nodeDrawing in _lstExtractNode)
            {
                string strKey = _GetKey(nodeDrawing.entity);
                // A drawing without any key value gets a key made from its path and a new GUID. It
                // is never merged with another drawing and no row ever matches it.
                if (strKey == "")
                {
                    strKey = nodeDrawing.entity.GetPropVal("*fullpath*") + "|" + Guid.NewGuid().ToString("N");
                }
                // Rows are merged within this drawing first, and repeats are written to sbRepeat.
                IList<BritezaGraphNode> lstRow = _MergeRows(nodeDrawing, sbRepeat);
                BritezaGraphNode nodePart;
                if (dicPart.TryGetValue(strKey, out nodePart))
                {
                    // 标题栏重复：明细表并入已有零件，图纸挂接信息(*docKey*n)追加
                    if (!_dicRepeat.ContainsKey(strKey))
                    {
                        // On the first repeat the list starts with the earlier drawing, so three
                        // drawings with one key give a list of three.
                        _dicRepeat[strKey] = new List<BritezaGraphNode> { dicFirstDrawing[strKey] };
                    }
                    _dicRepeat[strKey].Add(nodeDrawing);
                    foreach (BritezaGraphNode row in lstRow)
                    {
                        string strRowKey = _GetKey(row.entity);
                        // A row without a key is always appended. A keyed row merges with an
                        // existing child of the same key, across drawings.
                        BritezaGraphNode rowExist = strRowKey == "" ? null : nodePart.children.FirstOrDefault(o => string.Equals(_GetKey(o.entity), strRowKey, StringComparison.OrdinalIgnoreCase));
                        if (rowExist != null)
                            _AddQty(rowExist.relation, row.relation);
                        else
                            nodePart.children.Add(row);
                    }
                    _AppendDocSlots(nodePart.entity, nodeDrawing.entity);
                    continue;
                }
                // The first drawing for a key supplies the part's properties from its title block.
                nodePart = new BritezaGraphNode { entity = new BritezaObject(nodeDrawing.entity) };
                nodePart.children.AddRange(lstRow);
                dicPart[strKey] = nodePart;
                dicFirstDrawing[strKey] = nodeDrawing;
                lstKey.Add(strKey);
            }
            _strRepeatRelation = sbRepeat.ToString();

            // 被其他零件的明细表引用的零件不作根
            HashSet<string> setChild = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, BritezaGraphNode> kv in dicPart)
            {
                foreach (string strRowKey in kv.Value.children.Select(o => _GetKey(o.entity)))
                {
                    // A row that names its own part does not stop that part from being a root.
                    if (strRowKey != "" && dicPart.ContainsKey(strRowKey) && !string.Equals(strRowKey, kv.Key, StringComparison.OrdinalIgnoreCase))
                        setChild.Add(strRowKey);
                }
            }
            BritezaGraph graph = new BritezaGraph();
            foreach (string strKey in lstKey.Where(o => !setChild.Contains(o)))
            {
                // A new visiting set for each root lets the same part appear under several roots.
                graph.roots.Add(_BuildPart(strKey, null, dicPart, new HashSet<string>(StringComparer.OrdinalIgnoreCase)));
            }
            return graph;
        }

        /// <summary>
        /// Builds a PlmPart node for a key. Each detail row becomes a child under a PdmPartPartLink
        /// relation built from the row's relation. A row whose key names another drawn part expands
        /// into that part's own subtree. _setVisiting holds the keys on the current path; they are
        /// added on entry and removed on exit. A part met again on its own path is therefore
        /// emitted as a plain row instead of recursing forever, while sibling branches can still
        /// expand it.
        /// </summary>
        private static BritezaGraphNode _BuildPart(string _strKey, BritezaLink _relation, Dictionary<string, BritezaGraphNode> _dicPart, HashSet<string> _setVisiting)
        {
            BritezaGraphNode nodeSrc = _dicPart[_strKey];
            BritezaGraphNode node = new BritezaGraphNode { entity = new BritezaObject(nodeSrc.entity) { type = "PlmPart" }, relation = _relation, strategy = EmOperStrategy.add };
            _setVisiting.Add(_strKey);
            foreach (BritezaGraphNode row in nodeSrc.children)
            {
                // Built from the row's relation so quantity and other link properties carry over;
                // only the type is forced.
                BritezaLink relation = new BritezaLink(row.relation) { lType = m_strPartLink };
                string strRowKey = _GetKey(row.entity);
                BritezaGraphNode nodeChild;
                if (strRowKey != "" && _dicPart.ContainsKey(strRowKey) && !_setVisiting.Contains(strRowKey))
                {
                    // 子零件有自己的图纸：用其标题栏属性，明细表行只补充缺少的属性
                    nodeChild = _BuildPart(strRowKey, relation, _dicPart, _setVisiting);
                    nodeChild.entity.AppendProp(row.entity.properties, false);
                }
                else
                {
                    nodeChild = new BritezaGraphNode { entity = new BritezaObject(row.entity) { type = "PlmPart" }, relation = relation, strategy = EmOperStrategy.add };
                }
                node.AddChildNode(nodeChild);
            }
            _setVisiting.Remove(_strKey);
            return node;
        }

        #endregion

        #region 3D 零件 BOM

        /// <summary>
        /// 由 3D 模型提取结果生成零件 BOM：模型的装配结构即 BOM；同一父项下的同一模型合并为一项，数量相加；
        /// 被其他顶层模型包含的模型不作根；忽略的(*isIgnore)与图纸(*drawing_3d)节点不进 BOM。
        /// </summary>
        public static BritezaGraph GeneralPartBomFromExtractInfo_3D(IList<BritezaGraphNode> _lstExtractNode)
        {
            // The key of every descendant of every input node counts as a child key, ignored and
            // drawing nodes included. A top-level model found here is not a root.
            HashSet<string> setChild = new HashSet<string>(_lstExtractNode.SelectMany(o => o.GetAllChildNodes())
                .Where(o => o.entity != null).Select(o => _GetKey3D(o.entity)).Where(o => o != ""), StringComparer.OrdinalIgnoreCase);
            BritezaGraph graph = new BritezaGraph();
            foreach (BritezaGraphNode node in _lstExtractNode)
            {
                // Ignored top-level models are left out entirely.
                if (node.entity.GetBoolPropVal("*isIgnore") || setChild.Contains(_GetKey3D(node.entity)))
                    continue;
                graph.roots.Add(_Convert3D(node, null));
            }
            return graph;
        }

        /// <summary>
        /// Builds a PlmPart node for one model. Children with the same key under the same parent
        /// merge: the first keeps its subtree and gets the later quantities added, and later ones
        /// are dropped with their subtrees. Children without a key are never merged. Two instances
        /// with no quantity give "2".
        /// </summary>
        private static BritezaGraphNode _Convert3D(BritezaGraphNode _nodeSrc, BritezaLink _relation)
        {
            BritezaGraphNode node = new BritezaGraphNode { entity = new BritezaObject(_nodeSrc.entity) { type = "PlmPart" }, relation = _relation, strategy = EmOperStrategy.add };
            Dictionary<string, BritezaGraphNode> dicChild = new Dictionary<string, BritezaGraphNode>(StringComparer.OrdinalIgnoreCase);
            foreach (BritezaGraphNode child in _nodeSrc.children ?? new List<BritezaGraphNode>())
            {
                // Ignored children and drawing children are skipped together with their subtrees.
                if (child.entity == null || child.entity.GetBoolPropVal("*isIgnore") || child.entity.GetBoolPropVal("*drawing_3d"))
                    continue;
                string strKey = _GetKey3D(child.entity);
                // A missing relation becomes a new link, so its quantity counts as 1.
                BritezaLink relation = new BritezaLink(child.relation ?? new BritezaLink()) { lType = m_strPartLink };
                BritezaGraphNode nodeExist;
                if (strKey != "" && dicChild.TryGetValue(strKey, out nodeExist))
                {
                    _AddQty(nodeExist.relation, relation);
                    continue;
                }
                BritezaGraphNode nodeChild = _Convert3D(child, relation);
                if (strKey != "")
                    dicChild[strKey] = nodeChild;
                node.AddChildNode(nodeChild);
            }
            return node;
        }

        /// <summary>3D 节点的识别值：模型文件名（不含 Creo 版本号），没有路径时按属性</summary>
        private static string _GetKey3D(BritezaObject _obj)
        {
            string strPath = _obj.GetPropVal("*fullpath*");
            if (strPath == "")
                return _GetKey(_obj);
            // Splits on both slash kinds and keeps the last part as the file name.
            string strName = strPath.Split('\\', '/').Last();
            string strExt = BritezaFileType.GetRealExt(strName);
            // If GetRealExt gives ".prt" for "Box.prt.3", the lower-cased name is cut after
            // ".prt", giving "box.prt". When the extension is not found, the whole lower-cased
            // name is used.
            int nPos = strExt == "" ? -1 : strName.ToLowerInvariant().LastIndexOf(strExt, StringComparison.Ordinal);
            return (nPos < 0 ? strName : strName.Substring(0, nPos + strExt.Length)).ToLowerInvariant();
        }

        #endregion

        #region 文档 BOM

        /// <summary>
        /// 由文档提取结果生成文档结构：明细表行引用的文档若也在本批文件中，则挂为其子文档（带 *fullpath*，新建）；
        /// 否则作为不带路径的子文档（已有文档，沿用或新建）；不被其他文档引用的文档为根。
        /// 关系类型由调用方按父节点类型设置（relation 不为 null）。
        /// </summary>
        public static BritezaGraph GeneralDocBomFromExtractInfo(IList<BritezaGraphNode> _lstExtractNode)
        {
            // The first node per key wins. A later document with the same key is still built, but
            // rows never point to it.
            Dictionary<string, BritezaGraphNode> dicDoc = new Dictionary<string, BritezaGraphNode>(StringComparer.OrdinalIgnoreCase);
            foreach (BritezaGraphNode node in _lstExtractNode)
            {
                string strKey = _GetKey(node.entity);
                if (strKey != "" && !dicDoc.ContainsKey(strKey))
                    dicDoc[strKey] = node;
            }
            // Children are tracked by node reference rather than by key.
            HashSet<BritezaGraphNode> setChild = new HashSet<BritezaGraphNode>();
            foreach (BritezaGraphNode node in _lstExtractNode)
            {
                foreach (BritezaGraphNode row in node.children ?? new List<BritezaGraphNode>())
                {
                    BritezaGraphNode nodeDoc;
                    // Keyless rows never match, because "" keys are left out of dicDoc. A row
                    // pointing back to its own document does not make that document a child.
                    if (row.entity != null && dicDoc.TryGetValue(_GetKey(row.entity), out nodeDoc) && !ReferenceEquals(nodeDoc, node))
                        setChild.Add(nodeDoc);
                }
            }
            BritezaGraph graph = new BritezaGraph();
            foreach (BritezaGraphNode node in _lstExtractNode.Where(o => !setChild.Contains(o)))
            {
                // Each root gets a new link built from its own relation, or an empty one when it
                // has none.
                graph.roots.Add(_BuildDoc(node, new BritezaLink(node.relation ?? new BritezaLink()), dicDoc, new HashSet<BritezaGraphNode>()));
            }
            return graph;
        }

        /// <summary>
        /// Builds a node for one document with the given relation. For each merged row it either
        /// expands the in-batch document that the row names, passing the row's relation, or adds a
        /// plain child. _setVisiting holds the source nodes on the current path, so a document
        /// reached again on its own path becomes a plain child.
        /// </summary>
        private static BritezaGraphNode _BuildDoc(BritezaGraphNode _nodeSrc, BritezaLink _relation, Dictionary<string, BritezaGraphNode> _dicDoc, HashSet<BritezaGraphNode> _setVisiting)
        {
            BritezaGraphNode node = new BritezaGraphNode { entity = new BritezaObject(_nodeSrc.entity), relation = _relation };
            _setVisiting.Add(_nodeSrc);
            // Passing null skips the repeat report; rows are still merged with their quantities
            // summed.
            foreach (BritezaGraphNode row in _MergeRows(_nodeSrc, null))
            {
                BritezaGraphNode nodeDoc;
                BritezaGraphNode nodeChild;
                if (_dicDoc.TryGetValue(_GetKey(row.entity), out nodeDoc) && !_setVisiting.Contains(nodeDoc))
                    nodeChild = _BuildDoc(nodeDoc, row.relation, _dicDoc, _setVisiting);
                else
                    nodeChild = new BritezaGraphNode { entity = new BritezaObject(row.entity) { type = _nodeSrc.entity.type }, relation = row.relation };
                node.AddChildNode(nodeChild);
            }
            _setVisiting.Remove(_nodeSrc);
            return node;
        }

        #endregion

        #region 公共

        /// <summary>识别值：m_arrKeyProps 中第一个有值的属性（去空白），都没有时为 ""</summary>
        private static string _GetKey(BritezaObject _obj)
        {
            // IdentityNo "  " with MaterialNo "M-1" gives "M-1".
            return m_arrKeyProps.Select(o => _obj.GetPropVal(o).Trim()).FirstOrDefault(o => o != "") ?? "";
        }

        /// <summary>
        /// 图纸的明细表行（复制，relation 不为 null）；同一子项的多行合并为一行，数量相加，并记入 _sbRepeat
        /// </summary>
        private static IList<BritezaGraphNode> _MergeRows(BritezaGraphNode _nodeDrawing, StringBuilder _sbRepeat)
        {
            List<BritezaGraphNode> lstRow = new List<BritezaGraphNode>();
            Dictionary<string, BritezaGraphNode> dicRow = new Dictionary<string, BritezaGraphNode>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, int> dicCount = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            // Rows with no entity or marked *isIgnore are dropped.
            foreach (BritezaGraphNode row in _nodeDrawing.children ?? new List<BritezaGraphNode>())
            {
                if (row.entity == null || row.entity.GetBoolPropVal("*isIgnore"))
                    continue;
                // Each row gets a new link, so summing quantities never changes the source
                // relation.
                BritezaGraphNode rowCopy = new BritezaGraphNode(row) { relation = new BritezaLink(row.relation ?? new BritezaLink()) };
                string strKey = _GetKey(row.entity);
                BritezaGraphNode rowExist;
                // Rows A qty 2, A qty 3 and B give [A qty 5, B] with a count of 2 for A. The first
                // row keeps its place, and keyless rows are never merged.
                if (strKey != "" && dicRow.TryGetValue(strKey, out rowExist))
                {
                    _AddQty(rowExist.relation, rowCopy.relation);
                    dicCount[strKey]++;
                    continue;
                }
                if (strKey != "")
                {
                    dicRow[strKey] = rowCopy;
                    dicCount[strKey] = 1;
                }
                lstRow.Add(rowCopy);
            }
            if (_sbRepeat != null)
            {
                string strFile = _nodeDrawing.entity.GetPropVal("*fullpath*").Split('\\', '/').Last();
                foreach (KeyValuePair<string, int> kv in dicCount.Where(o => o.Value > 1))
                {
                    // One line per repeated key, showing the file name, the key, how often it
                    // appeared and the merged quantity.
                    _sbRepeat.AppendFormat("{0}：明细【{1}】出现{2}次，数量已合并为{3}\r\n", strFile, kv.Key, kv.Value, dicRow[kv.Key].relation.GetPropVal(m_strQtyProp));
                }
            }
            return lstRow;
        }

        /// <summary>_relTo 的数量加上 _relFrom 的数量（没有或不是数字时按 1 计）</summary>
        private static void _AddQty(BritezaLink _relTo, BritezaLink _relFrom)
        {
            // Format "0.######" writes 2 + 1.5 as "3.5" and 1 + 1 as "2", with at most six
            // decimals.
            _relTo.SetPropVal(m_strQtyProp, (_GetQty(_relTo) + _GetQty(_relFrom)).ToString("0.######", CultureInfo.InvariantCulture));
        }

        private static decimal _GetQty(BritezaLink _rel)
        {
            decimal dQty;
            // NumberStyles.Float accepts a sign, a decimal point and an exponent but no thousands
            // separator, so "1,000" counts as 1.
            return decimal.TryParse(_rel.GetPropVal(m_strQtyProp), NumberStyles.Float, CultureInfo.InvariantCulture, out dQty) ? dQty : 1;
        }

        /// <summary>把 _objFrom 挂接的图纸（*docID*n、*docType*n、*docKey*n，共 *docCount* 个）追加到 _objTo</summary>
        private static void _AppendDocSlots(BritezaObject _objTo, BritezaObject _objFrom)
        {
            // If _objTo has 2 slots and _objFrom has 1, _objFrom's *docID*1 is written to *docID*3
            // and *docCount* becomes 3. When _objFrom has no slots, *docCount* is left unchanged.
            int nCount = _objTo.GetIntPropVal("*docCount*");
            int nFrom = _objFrom.GetIntPropVal("*docCount*");
            for (int i = 1; i <= nFrom; i++)
            {
                nCount++;
                foreach (string strProp in new[] { "*docID*", "*docType*", "*docKey*" })
                {
                    _objTo.SetPropVal(strProp + nCount, _objFrom.GetPropVal(strProp + i));
                }
            }
            if (nFrom > 0)
                _objTo.SetIntPropVal("*docCount*", nCount);
        }

        #endregion
    }
}
