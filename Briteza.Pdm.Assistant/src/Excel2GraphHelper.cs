/*
 * Builds a parent/child graph from an Excel sheet, driven by a named configuration. Excel2LstJnode
 * loads the configuration into two static fields and turns the column letters into numbers. It
 * then reads every row into a flat list of nodes, each with an entity, a relation, a 1-based
 * "*row*" and a "*indexno*" taken from the configured column. ExcelExport2Graph runs that list
 * through any subscribed filter and picks a mode by the "mode" setting to nest the nodes. Finally
 * it numbers siblings and sets relation types using the "relationtype" setting. Because the
 * configuration lives in static fields, Excel2LstJnode must run before the mode and relation
 * settings are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Integration.Office;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.DataHandler;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.Global;
using Newtonsoft.Json;

namespace Briteza.Pdm.Assistant
{
    public class Excel2GraphHelper
    {
        /// <summary>
        /// Filled through the ref argument of GetCfg on each Excel2LstJnode call and read later for
        /// "mode", "beginrow" and "relationtype", so every call overwrites the settings used by the
        /// next graph build.
        /// </summary>
        private static BritezaObject m_objCfg;
        /// <summary>
        /// Per-column items; after loading, each item's "column" holds a column number rather than
        /// a letter.
        /// </summary>
        private static IList<BritezaObject> m_lstCfgItem;

        #region 委托
        public delegate IList<BritezaGraphNode> delegateFilterLstJnode(IList<BritezaGraphNode> _lstOriJnode);
        /// <summary>
        /// A subscriber gets the full node list and returns the list to use instead; with several
        /// subscribers, the multicast call keeps only the last one's return value.
        /// </summary>
        public static event delegateFilterLstJnode Briteza_EventFilterLstJnode;
        #endregion

        #region public

        public static BritezaGraph ExcelExport2Graph(string _fileName, string _cfgName = "Excel2Graph")
        {
            var lstJnode = Excel2LstJnode(_fileName, _cfgName);
            if (Briteza_EventFilterLstJnode != null)
            {
                lstJnode = Briteza_EventFilterLstJnode(lstJnode);
            }
            // Read from m_objCfg as Excel2LstJnode left it; the factory throws for any mode other
            // than 1 or 2.
            int nGraphMode = m_objCfg.GetIntPropVal("mode");
            var gh = new Lst2GraphModeFactory().GetMode(nGraphMode);
            var oGraph = gh.Excute(lstJnode);
            // Runs after the graph is built, because sibling numbering and relation types depend
            // on the parent links the mode created.
            _RecurseSetRelIndexNo(oGraph.roots);
            return oGraph;
        }
        public static IList<BritezaGraphNode> Excel2LstJnode(string _fileName, string _cfgName)
        {
            try
            {
                //获取相关配置,并转换列名
                m_lstCfgItem = new SingleExcel2GraphCfg().GetCfg(_cfgName, ref m_objCfg);
                m_lstCfgItem.ToList().ForEach(o =>
                {
                    // Turns a letter like "C" into 3 so the cell lookups below can use the number.
                    o.SetIntPropVal("column", Letter2Number(o.GetPropVal("column")));
                });

                if (null == m_lstCfgItem || null == m_objCfg)
                {
                    throw new Exception(string.Format("未找到Excel2GraphCfg.xml中有关{0}的配置!请修改配置文件！", _cfgName));
                }
                List<BritezaObject> lstRowObj = ExcelHelper.ExcelToListObject(_fileName, "").ToList();
                IList<BritezaGraphNode> lstJnode = new List<BritezaGraphNode>();
                //根据配置文件中的配置，分别获取每行数据中的相关信息
                lstRowObj.ForEach(o =>
                {
                    var entity = new BritezaObject();
                    // Row number is the 1-based position of the first row whose properties Equals
                    // this row's, so for the first row it is 1.
                    entity.SetIntPropVal("*row*", lstRowObj.FindIndex(item => item.properties.Equals(o.properties)) + 1);
                    var relation = new BritezaLink();
                    var jnode = new BritezaGraphNode() { entity = entity, relation = relation };
                    lstJnode.Add(jnode);
                    foreach (var item in m_lstCfgItem)
                    {
                        if (item.GetBoolPropVal("isindexno"))
                        {
                            entity.SetPropVal("*indexno*", o.GetPropVal(item.GetPropVal("column")));
                        }
                        var strNameValue = "";
                        //如果columnname中同时存在名数据和匹配的名字则根据顺序依次进行匹配
                        if (!string.IsNullOrEmpty(item.GetPropVal("columnname")) &&
                        !string.IsNullOrEmpty(item.GetPropVal("matchname")))
                        {
                            // Maps a cell value to the matchname entry at the same position:
                            // columnname "A,B,C" with matchname "X,Y,Z" turns "B" into "Y". A
                            // value that isn't listed gets index -1 and leaves the value empty.
                            // With matchname "X,Y", the value "C" gives index 2 >= 2 and throws.
                            var index = item.GetPropVal("columnname").Split(',').ToList().IndexOf(o.GetPropVal(item.GetPropVal("column")));
                            if (index >= item.GetPropVal("matchname").Split(',').ToList().Count())
                            {
                                throw new Exception("columnname或matchname配置不正确");
                            }
                            if (index != -1)
                            {
                                strNameValue = item.GetPropVal("matchname").Split(',')[index];
                            }
                        }
                        else
                        {
                            strNameValue = o.GetPropVal(item.GetPropVal("column"));
                        }
                        //向JrjLink或JrjObject相应属性中插入数值
                        if (item.GetBoolPropVal("islink"))
                        {
                            relation.SetPropVal(item.GetPropVal("innername"), strNameValue);
                        }
                        else
                        {
                            entity.SetPropVal(item.GetPropVal("innername"), strNameValue);
                        }
                        //对JrjGRaphNode的type属性进行赋值
                        if (item.GetBoolPropVal("istype"))
                        {
                            entity.type = strNameValue;
                        }
                    }
                });

                //从标题行到beginrow之间的数据认为是标题行
                int nBeginRow = m_objCfg.GetIntPropVal("beginrow");
                // Rows are in ascending "*row*" order, so SkipWhile drops exactly the rows before
                // beginrow; with beginrow 3, rows 1 and 2 are dropped.
                lstJnode = lstJnode.SkipWhile(o => o.entity.GetIntPropVal("*row*") < nBeginRow).ToList();
                return lstJnode;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
      
        /// <summary>
        /// Reads letters as a bijective base-26 number after removing digits: "A"=1, "Z"=26,
        /// "AA"=27, "AB"=28, and "B2" becomes "B"=2. A string of only digits is returned as that
        /// number. An empty string, or a digits-only string that doesn't parse, gives 0.
        /// </summary>
        public static int Letter2Number(string _strName)
        {
            string result = Regex.Replace(_strName, "[0-9]", "", RegexOptions.IgnoreCase);
            int sum = 0;
            if (result.Length == 0)
            {
                int.TryParse(_strName, out  sum);
                return sum;
            }
            result = result.ToUpper();

            for (int i = 0; i < result.Length; i++)
            {
                if (result[i] >= 'A' && result[i] <= 'Z')
                {
                    // Other characters still count toward the place value of the letters before
                    // them.
                    sum += (result[i] - 65 + 1) * (int)Math.Pow(26, result.Length - 1 - i);
                }
            }
            return sum;
        }
        #endregion

        #region private


        /// <summary>
        /// Builds the key "parentType,childType" and looks it up in relationtype, which has the
        /// form "key:value;key:value". Matching ignores case, and the last matching entry sets
        /// lType. If no entry matches, lType stays unchanged.
        /// </summary>
        private static void _SetRelation(BritezaGraphNode _jnode, BritezaGraphNode _parentNode)
        {
            try
            {
                string strKey = "";
                strKey += _parentNode.entity.type;
                strKey += ",";
                strKey += _jnode.entity.type;
                foreach (var item in m_objCfg.GetPropVal("relationtype").Split(';').ToList().Select(o =>
                                                                        new KeyValuePair<string, string>(o.Split(':')[0],
                                                                            o.Split(':')[1])))
                {
                    if (item.Key.Equals(strKey, StringComparison.CurrentCultureIgnoreCase))
                    {
                        _jnode.relation.lType = item.Value;
                    }
                }
            }
            catch
            {
                throw new Exception("配置文件中relationtype的配置不正确");
            }
        }
        /// <summary>
        /// Walks the graph depth first and numbers each sibling list 1, 2, 3 in its own order into
        /// relation "indexno". A relation type is set only for nodes that have a parent.
        /// </summary>
        private static void _RecurseSetRelIndexNo(IList<BritezaGraphNode> _lstJnode)
        {
            long lIndexNo = 1;
            foreach (var item in _lstJnode)
            {
                var parentNode = item.GetParentObjLink();
                if (null != parentNode)
                {
                    _SetRelation(item, parentNode);
                }
                item.relation.SetLongPropVal("indexno", lIndexNo);
                if (null != item.children)
                {
                    _RecurseSetRelIndexNo(item.children);
                }
                lIndexNo++;
            }
        }

        
        #endregion

    }
}
