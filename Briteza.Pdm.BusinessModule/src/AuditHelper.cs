/*
 * Records audit entries for operations on business objects. Each call builds one SysAudit object
 * per audited item and fills it with the machine's IPv4 address and host name, the item's type,
 * key and name, the logged-in operator, the operation, the application's inner name and an
 * optional description. It then persists the records through WebPersistenceMgr. The single-object
 * overload stores its record directly, while the list and graph-node overloads collect their
 * records as STORE roots in one BritezaGraph and submit them in one BatchDo call. Host details are
 * resolved once per call, so every record in a batch shares the same Computer value.
 */
using System.Collections.Generic;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using System.Net;

namespace Briteza.Pdm.BusinessModule
{
    /// <summary> 
    /// 操作审计功能帮助类。
    /// </summary>
    public class AuditHelper
    {
        #region 操作审计功能方法。

        /// <summary>
        /// 操作审计功能方法。
        /// </summary>
        /// <param name="_obj">需要操作审计的对象。</param>
        /// <param name="_strOperation">操作。</param>
        /// <param name="_strDescription">描述。</param>
        public static void Audit(BritezaObject _obj, string _strOperation, string _strDescription = "")
        {
            #region 获取当前系统的局域网IP地址和计算机名

            // The host name is resolved through DNS to its address list. A lookup failure surfaces
            // as an exception from Dns and ends the audit before anything is stored.
            string strComputerName = Dns.GetHostName();
            string ip = "未获取到IP";
            IPAddress[] addressList = Dns.GetHostEntry(strComputerName).AddressList;
            foreach (IPAddress ipa in addressList)
            {
                // "InterNetwork" is the name of AddressFamily.InterNetwork, so only IPv4 addresses
                // match and the first one found wins. If the list holds only IPv6 addresses, the
                // fallback text set above is kept.
                if (ipa.AddressFamily.ToString() == "InterNetwork")
                {
                    ip = ipa.ToString();
                    break;
                }
            }
            // Produces the form "[ip]:host", for example "[a.b.c.d]:PC01" when the first IPv4
            // address is a.b.c.d and the host is PC01.
            string strComputer = "[" + ip + "]:" + strComputerName;

            #endregion

            #region 获取操作对象参数。

            // These values are read from the audited object before the record is built. A null
            // object makes this line throw, so nothing is stored.
            string strObjtype = _obj.type;
            string strObjkey = _obj.GetKeyString();
            string strObjname = _obj.GetPropVal("name");

            #endregion

            #region 获取操作员。

            // The operator comes from the shared login user, not from the audited object, as the
            // name followed by the staff number in parentheses: name X and staff number 12 give
            // "X(12)".
            string strOperator = BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("name") + "("
                + BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("staffno") + ")";

            #endregion

            #region 操作类型和操作系统名称。

            string strOperation = _strOperation;
            string strAppname = BritezaBaseAppInfo.m_strAppInnerName;

            #endregion

            #region 保存SysAudit对象。

            // Each property set below fills one field of the audit record. The description is an
            // empty string when the caller omits it.
            BritezaObject objAudit = new BritezaObject(0, "SysAudit");
            objAudit.SetPropVal("Computer", strComputer);//操作电脑IP+名称
            objAudit.SetPropVal("Objtype", strObjtype);//涉及对象类型
            objAudit.SetPropVal("Objkey", strObjkey);
            objAudit.SetPropVal("Objname", strObjname);
            objAudit.SetPropVal("Operator", strOperator);
            objAudit.SetPropVal("Operation", strOperation);//操作类型
            objAudit.SetPropVal("Appname", strAppname);
            objAudit.SetPropVal("Description", _strDescription);

            // Unlike the list overloads, this single record is persisted on its own with Store
            // rather than through a graph batch.
            WebPersistenceMgr mgr = new WebPersistenceMgr(null);
            mgr.Store<BritezaObject>(objAudit);

            #endregion
        }

        /// <summary>
        /// 操作审计功能方法。
        /// </summary>
        /// <param name="_lstObj">需要操作审计的对象集合。</param>
        /// <param name="_strOperation">操作。</param>
        /// <param name="_strDescription">描述。</param>
        public static void Audit(IList<BritezaObject> _lstObj, string _strOperation, string _strDescription = "")
        {
            #region 获取当前系统的局域网IP地址和计算机名

            string strComputerName = Dns.GetHostName();
            string ip = "未获取到IP";
            IPAddress[] addressList = Dns.GetHostEntry(strComputerName).AddressList;
            foreach (IPAddress ipa in addressList)
            {
                if (ipa.AddressFamily.ToString() == "InterNetwork")
                {
                    ip = ipa.ToString();
                    break;
                }
            }
            string strComputer = "[" + ip + "]:" + strComputerName;

            #endregion

            // One graph collects all the records, so the whole list is persisted in one call
            // instead of one Store per object.
            BritezaGraph graph = new BritezaGraph();
            // A null list throws here before any record is stored. An empty list adds no roots,
            // yet the batch call below is still made.
            foreach (BritezaObject _obj in _lstObj)
            {
                #region 获取操作对象参数。

                string strObjtype = _obj.type;
                string strObjkey = _obj.GetKeyString();
                string strObjname = _obj.GetPropVal("name");

                #endregion

                #region 获取操作员。

                string strOperator = BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("name") + "("
                    + BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("staffno") + ")";

                #endregion

                #region 操作类型和操作系统名称。

                string strOperation = _strOperation;
                string strAppname = BritezaBaseAppInfo.m_strAppInnerName;

                #endregion

                #region 保存SysAudit对象。

                BritezaObject objAudit = new BritezaObject(0, "SysAudit");
                objAudit.SetPropVal("Computer", strComputer);//操作电脑IP+名称
                objAudit.SetPropVal("Objtype", strObjtype);//涉及对象类型
                objAudit.SetPropVal("Objkey", strObjkey);
                objAudit.SetPropVal("Objname", strObjname);
                objAudit.SetPropVal("Operator", strOperator);
                objAudit.SetPropVal("Operation", strOperation);//操作类型
                objAudit.SetPropVal("Appname", strAppname);
                objAudit.SetPropVal("Description", _strDescription);

                // Each record is added as its own root with the STORE strategy, matching the
                // single Store used by the first overload.
                graph.roots.Add(new BritezaGraphNode { entity = objAudit, strategy = Strategy.STORE});
                #endregion
            }

            WebPersistenceMgr mgr = new WebPersistenceMgr(null);
            // The graph is submitted with the same arguments as in the graph-node overload, so
            // both list forms persist their records the same way.
            mgr.BatchDo(null, graph, true);
        }

        /// <summary>
        /// 操作审计功能方法。
        /// </summary>
        /// <param name="_lstNode">需要操作审计的对象图节点集合。</param>
        /// <param name="_strOperation">操作。</param>
        /// <param name="_strDescription">描述。</param>
        public static void Audit(IList<BritezaGraphNode> _lstNode, string _strOperation, string _strDescription = "")
        {
            #region 获取当前系统的局域网IP地址和计算机名

            string strComputerName = Dns.GetHostName();
            string ip = "未获取到IP";
            IPAddress[] addressList = Dns.GetHostEntry(strComputerName).AddressList;
            foreach (IPAddress ipa in addressList)
            {
                if (ipa.AddressFamily.ToString() == "InterNetwork")
                {
                    ip = ipa.ToString();
                    break;
                }
            }
            string strComputer = "[" + ip + "]:" + strComputerName;

            #endregion

            BritezaGraph graph = new BritezaGraph();
            // Only each node's entity is audited, and no other part of the node is read. A node
            // with a null entity throws on the next line.
            foreach (BritezaGraphNode _node in _lstNode)
            {
                #region 获取操作对象参数。

                string strObjtype = _node.entity.type;
                string strObjkey = _node.entity.GetKeyString();
                string strObjname = _node.entity.GetPropVal("name");

                #endregion

                #region 获取操作员。

                string strOperator = BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("name") + "("
                    + BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("staffno") + ")";

                #endregion

                #region 操作类型和操作系统名称。

                string strOperation = _strOperation;
                string strAppname = BritezaBaseAppInfo.m_strAppInnerName;

                #endregion

                #region 保存SysAudit对象。

                BritezaObject objAudit = new BritezaObject(0, "SysAudit");
                objAudit.SetPropVal("Computer", strComputer);//操作电脑IP+名称
                objAudit.SetPropVal("Objtype", strObjtype);//涉及对象类型
                objAudit.SetPropVal("Objkey", strObjkey);
                objAudit.SetPropVal("Objname", strObjname);
                objAudit.SetPropVal("Operator", strOperator);
                objAudit.SetPropVal("Operation", strOperation);//操作类型
                objAudit.SetPropVal("Appname", strAppname);
                objAudit.SetPropVal("Description", _strDescription);

                // The audit record goes into a new node, so the caller's nodes and their
                // strategies are not placed in this graph.
                graph.roots.Add(new BritezaGraphNode { entity = objAudit, strategy = Strategy.STORE });
                #endregion
            }

            WebPersistenceMgr mgr = new WebPersistenceMgr(null);
            mgr.BatchDo(null, graph, true);
        }
        #endregion
    }
}
