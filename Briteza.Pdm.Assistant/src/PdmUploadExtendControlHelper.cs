/*
 * Runs a configured chain of methods over a graph, loading each by reflection. Each method takes
 * the graph returned by the step before it and returns the next one. The rule list is fetched
 * once, in the constructor. ExtendControl walks the list in order. A step that returns null leaves
 * the graph unchanged and adds its error text to the combined message, which stays empty when
 * every step succeeds.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Pdm.Configuration;
using Briteza.Base.DataHandler;

namespace Briteza.Pdm.Assistant
{
    /// <summary>
    /// 后台扩展
    /// </summary>
    public class PdmUploadExtendControlHelper
    {
        /// <summary>
        /// 定义者配置列表
        /// </summary>
        IList<BritezaObject> m_lstCfg;

        /// <summary>
        /// 构造函数
        /// </summary>
        public PdmUploadExtendControlHelper()
        {
            this._Init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void _Init()
        {
            //获取定义者配置
            m_lstCfg = SingleImportExtendControlCfg.GetInstance().GetRule();
        }

        /// <summary>
        /// _strMsg : 返回位置信息，如果为空，则无异常
        /// </summary>
        /// <param name="_jgraph"></param>
        /// <param name="_strMsg"></param>
        /// <returns></returns>
        public BritezaGraph ExtendControl(BritezaGraph _jgraph, out string _strMsg)
        {
            _strMsg = "";

            // With no rules, the input graph comes back unchanged and the message stays empty.
            if (m_lstCfg == null || m_lstCfg.Count == 0)
            {
                return _jgraph;
            }

            BritezaGraph jgraphPro = _jgraph;
            foreach (BritezaObject jobjCurCfg in m_lstCfg)
            {
                string strMsg="";

                //当前执行结果
                jgraphPro = this._DoExtendAction(jgraphPro, jobjCurCfg, out strMsg);

                // Messages are joined with no separator, so failing steps with texts A and B give
                // AB.
                _strMsg += strMsg;
            }

            return jgraphPro;
        }

        /// <summary>
        /// 调用规则配置项
        /// </summary>
        /// <param name="_jgraph"></param>
        /// <param name="_jobjCfg"></param>
        /// <returns></returns>
        private BritezaGraph _DoExtendAction(BritezaGraph _jgraph, BritezaObject _jobjCfg, out string _strMsg)
        {
            _strMsg = "";

            object[] parameters = { _jgraph };

            // The graph is the only argument. The cast throws InvalidCastException if the invoked
            // method returns a non-null object that is not a BritezaGraph.
            BritezaGraph jgraphNew = (BritezaGraph)ReflectHelper.InvokeAssemblyMethod(_jobjCfg.GetPropVal("AssemblyName"),
                                                                            _jobjCfg.GetPropVal("AssemblyClass"),
                                                                            _jobjCfg.GetPropVal("AssemblyMethod"),
                                                                             parameters);
            if (jgraphNew == null)
            {
                _strMsg = _jobjCfg.GetPropVal("errMessage");
                if (string.IsNullOrEmpty(_strMsg))
                {
                    _strMsg = string.Format("{0}的配置，未能正确执行！", _jobjCfg.GetPropVal("AssemblyClass"));
                }
                // A failed step is skipped: the caller keeps the graph that was passed in, and
                // later steps still run.
                return _jgraph;
            }
      
            return jgraphNew;
        }
    }
}
