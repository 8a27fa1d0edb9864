/*
 * Turns a flat, ordered list of nodes into a tree by reading each node's "*indexno*".
 * Lst2GraphModeFactory picks the reading: mode 1 treats the number as a depth level, and mode 2
 * treats it as a dotted outline number such as "1.2.3". Excute first validates the sequence, then
 * converts it. Validation rewrites bad numbers in place, collects their rows, and throws once with
 * all of them. Conversion relies on that check, because it climbs parent links that exist only
 * when depth grows by at most one step at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Global;
using Briteza.Base.Object;

namespace Briteza.Pdm.Assistant
{
    class Lst2GraphModeFactory
    {

        public LstJnode2Graph GetMode(int _mode)
        {
            if (_mode == 1)
            {
                return new LstJnode2Graph_NumMode();
            }
            else if (_mode == 2)
            {
                return new LstJnode2Graph_DotMode();
            }
            else
            {
                throw new ITMException(emErrorCodeLevel.cnUndefinedError, string.Format("未定义模式{0}", _mode));
            }
        }
    }
    abstract class LstJnode2Graph
    {
        public abstract void VaildData(IList<BritezaGraphNode> _lstJnode);
        protected abstract BritezaGraph LstJnodeConvertToGraph(IList<BritezaGraphNode> _lstJnode);
        /// <summary>
        /// A single node is never checked, since both validation loops only compare adjacent pairs.
        /// </summary>
        public BritezaGraph Excute(IList<BritezaGraphNode> _lstJnode)
        {
            VaildData(_lstJnode);
            return LstJnodeConvertToGraph(_lstJnode);
        }
    }
    class LstJnode2Graph_DotMode : LstJnode2Graph
    {
        public override void VaildData(IList<BritezaGraphNode> _lstJnode)
        {
            var re = new HashSet<int>();
            for (int i = 0; i < _lstJnode.Count - 1; ++i)
            {
                var curNo = _lstJnode[i].entity.GetPropVal("*indexno*");
                var nextNo = _lstJnode[i + 1].entity.GetPropVal("*indexno*");

                if (i == 0 && !curNo.Equals("1"))
                {
                    re.Add(_lstJnode[i].entity.GetIntPropVal("*row*"));
                    // Writing the expected number back means the next pair is compared against it
                    // rather than against the bad value.
                    _lstJnode[i].entity.SetPropVal("*indexno*", "1");
                }
                // Length is compared in parts, not characters.
                if (nextNo.Split('.').Count() > curNo.Split('.').Count() && !nextNo.Equals(curNo + ".1"))
                {
                    re.Add(_lstJnode[i + 1].entity.GetIntPropVal("*row*"));
                    _lstJnode[i + 1].entity.SetPropVal("*indexno*", curNo + ".1");
                }
                if (nextNo.Split('.').Count() <= curNo.Split('.').Count())
                {
                    int nTemp;
                    // Unlike the other checks, a non-numeric number throws at once instead of
                    // being collected.
                    if (!int.TryParse(nextNo.Replace(".", string.Empty), out nTemp))
                    {
                        throw new ITMException(emErrorCodeLevel.cnUndefinedError, string.Format("第{0}行序号不正确，请检查！", _lstJnode[i + 1].entity.GetIntPropVal("*row*")));
                    }
                    // For cur "1.2.3" and next "1.3", splitIndex is 1. Both prefixes are "1", and
                    // 2 + 1 = 3, so the pair passes.
                    var splitIndex = nextNo.Split('.').Count() - 1;
                    var strcurLeftNo = string.Join(".", curNo.Split('.').Take(splitIndex));
                    var strnextLeftNo = string.Join(".", nextNo.Split('.').Take(splitIndex));
                    // The part at splitIndex is read as a whole number, so a part may have
                    // several digits.
                    var ncurRightNo = int.Parse(curNo.Split('.')[splitIndex]);
                    var nnextRightNo = int.Parse(nextNo.Split('.')[splitIndex]);
                    if (strcurLeftNo != strnextLeftNo || ncurRightNo + 1 != nnextRightNo)
                    {
                        re.Add(_lstJnode[i + 1].entity.GetIntPropVal("*row*"));
                        _lstJnode[i + 1].entity.SetPropVal("*indexno*", strcurLeftNo + "." + (ncurRightNo + 1));
                    }
                }
            }
            // All recorded rows are reported together, even though they were already rewritten.
            if (re.Count != 0)
            {
                string strMessage = string.Format("序号不正确或者与导入模式不匹配，错误发生在以下行:{0}",
                    string.Join(",", re));
                throw new ITMException(emErrorCodeLevel.cnUndefinedError, strMessage);
            }
        }
        /// <summary>
        /// Each single-part number becomes a root. The loop stops before the last node, which is
        /// handled after it. A next node with one part gets no parent link.
        /// </summary>
        protected override BritezaGraph LstJnodeConvertToGraph(IList<BritezaGraphNode> _lstJnode)
        {
            var grh = new BritezaGraph();
            for (int i = 0; i < _lstJnode.Count - 1; ++i)
            {
                var curNo = _lstJnode[i].entity.GetPropVal("*indexno*");
                var nextNo = _lstJnode[i + 1].entity.GetPropVal("*indexno*");
                if (curNo.Split('.').Count() == 1)
                {
                    grh.roots.Add(_lstJnode[i]);
                }
                // One part deeper means the next node is a direct child of the current one.
                if (nextNo.Split('.').Count() > curNo.Split('.').Count())
                {
                    _lstJnode[i].AddChildNode(_lstJnode[i + 1]);
                    _lstJnode[i + 1].SetParentObjLink(_lstJnode[i]);
                }
                else if (nextNo.Split('.').Count() != 1)
                {
                    int loopSign = curNo.Split('.').Count();
                    var Parent = _lstJnode[i].GetParentObjLink();
                    // Climbs one ancestor per level lost. For cur "1.2.3" and next "1.3", it
                    // starts at "1.2", takes one step to "1", and attaches "1.3" there. At equal
                    // depth there are no steps, so the node becomes a sibling.
                    for (var j = loopSign - nextNo.Split('.').Count(); j > 0; j--)
                    {
                        Parent = Parent.GetParentObjLink();
                    }
                    _lstJnode[i + 1].SetParentObjLink(Parent);
                    Parent.AddChildNode(_lstJnode[i + 1]);
                }
            }
            if (_lstJnode.Count > 0)
            {
                // The last node is never the current node in the loop, so it becomes a root here
                // if it has one part.
                var lastNo = _lstJnode[_lstJnode.Count - 1].entity.GetPropVal("*indexno*");
                if (lastNo != null && lastNo.Split('.').Count() == 1)
                {
                    grh.roots.Add(_lstJnode[_lstJnode.Count - 1]);
                }
            }
            return grh;
        }
    }
    class LstJnode2Graph_NumMode : LstJnode2Graph
    {
        /// <summary>
        /// Each number is a depth level. The first must be 1, and each next level must be at least
        /// 1 and at most one deeper than the current.
        /// </summary>
        public override void VaildData(IList<BritezaGraphNode> _lstJnode)
        {
            var re = new HashSet<int>();
            for (int i = 0; i < _lstJnode.Count - 1; ++i)
            {
                var curNo = _lstJnode[i].entity.GetIntPropVal("*indexno*");
                var nextNo = _lstJnode[i + 1].entity.GetIntPropVal("*indexno*");
                if (i == 0 && curNo != 1)
                {
                    re.Add(_lstJnode[i].entity.GetIntPropVal("*row*"));
                    _lstJnode[i].entity.SetIntPropVal("*indexno*", 1);
                }
                // Levels 1, 3 flag the second row and rewrite it to 2; a next value of 0 is
                // likewise rewritten.
                if (nextNo < 1 || nextNo > curNo + 1)
                {
                    re.Add(_lstJnode[i + 1].entity.GetIntPropVal("*row*"));
                    _lstJnode[i + 1].entity.SetIntPropVal("*indexno*", curNo + 1);
                }
            }
            if (re.Count != 0)
            {
                string strMessage = string.Format("序号不正确或者与导入模式不匹配，错误发生在以下行:{0}",
                    string.Join(",", re));
                throw new ITMException(emErrorCodeLevel.cnUndefinedError, strMessage);
            }
        }
        /// <summary>
        /// Level 1 nodes become roots. A deeper level attaches to the current node, and a shallower
        /// level, other than 1, climbs up from the current node's parent.
        /// </summary>
        protected override BritezaGraph LstJnodeConvertToGraph(IList<BritezaGraphNode> _lstJnode)
        {
            var grh = new BritezaGraph();
            for (int i = 0; i < _lstJnode.Count - 1; ++i)
            {
                var curNo = _lstJnode[i].entity.GetIntPropVal("*indexno*");
                var nextNo = _lstJnode[i + 1].entity.GetIntPropVal("*indexno*");
                if (curNo == 1)
                {
                    grh.roots.Add(_lstJnode[i]);
                }
                if (nextNo > curNo)
                {
                    _lstJnode[i].AddChildNode(_lstJnode[i + 1]);
                    _lstJnode[i + 1].SetParentObjLink(_lstJnode[i]);
                }
                else if (nextNo != 1)
                {
                    // For levels 1, 2, 3 then 2, it climbs 3 - 2 = 1 step from the level-2 parent
                    // to the level-1 node and attaches there.
                    int loopSign = curNo - nextNo;
                    var Parent = _lstJnode[i].GetParentObjLink();
                    for (var j = loopSign; j > 0; j--)
                    {
                        Parent = Parent.GetParentObjLink();
                    }
                    _lstJnode[i + 1].SetParentObjLink(Parent);
                    Parent.AddChildNode(_lstJnode[i + 1]);
                }
            }
            // The last node is never the current node in the loop, so it becomes a root here if it
            // is level 1.
            if (_lstJnode.Count > 0 && _lstJnode[_lstJnode.Count - 1].entity.GetIntPropVal("*indexno*") == 1)
            {
                grh.roots.Add(_lstJnode[_lstJnode.Count - 1]);
            }
            return grh;
        }
    }

}
