/*
 * Writes audit records: for each graph node it builds a new SysAudit object that describes the
 * entity, the operation, the logged-in operator and this computer. All the records are stored in a
 * single persistence batch. The host name and IP lookup run once per call and are shared by every
 * record.
 */
using System.Collections.Generic;
using System.Net;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.Print
{
    /// <summary>
    /// 操作审计：为每个图节点的对象存一条 SysAudit（与 Briteza.Pdm.BusinessModule.AuditHelper 相同的属性），一次批量保存。
    /// 打印日志也是 SysAudit，操作为 "打印" / "打印[流程中]"。
    /// </summary>
    public static class AuditHelper
    {
        /// <param name="_lstNode">需要操作审计的对象图节点集合（只取 entity）</param>
        /// <param name="_strOperation">操作</param>
        /// <param name="_strDescription">描述</param>
        public static void Audit(IList<BritezaGraphNode> _lstNode, string _strOperation, string _strDescription = "")
        {
            //局域网IP地址和计算机名
            string strComputerName = Dns.GetHostName();
            // This placeholder is kept when the host entry has no IPv4 address.
            string ip = "未获取到IP";
            foreach (IPAddress ipa in Dns.GetHostEntry(strComputerName).AddressList)
            {
                // InterNetwork is the IPv4 address family; the first IPv4 address is used and IPv6
                // entries are skipped.
                if (ipa.AddressFamily.ToString() == "InterNetwork")
                {
                    ip = ipa.ToString();
                    break;
                }
            }
            // The computer text has the form "[ip]:hostname".
            string strComputer = "[" + ip + "]:" + strComputerName;
            // The operator reads as name(staffno) of the logged-in user.
            string strOperator = BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("name") + "("
                + BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("staffno") + ")";

            BritezaGraph graph = new BritezaGraph();
            foreach (BritezaGraphNode node in _lstNode)
            {
                // Id 0 together with the STORE strategy marks each record as a new object to save.
                BritezaObject objAudit = new BritezaObject(0, "SysAudit");
                objAudit.SetPropVal("Computer", strComputer);//操作电脑IP+名称
                objAudit.SetPropVal("Objtype", node.entity.type);//涉及对象类型
                objAudit.SetPropVal("Objkey", node.entity.GetKeyString());
                objAudit.SetPropVal("Objname", node.entity.GetPropVal("name"));
                objAudit.SetPropVal("Operator", strOperator);
                objAudit.SetPropVal("Operation", _strOperation);//操作类型
                objAudit.SetPropVal("Appname", BritezaBaseAppInfo.m_strAppInnerName);
                objAudit.SetPropVal("Description", _strDescription);
                graph.roots.Add(new BritezaGraphNode { entity = objAudit, strategy = Strategy.STORE });
            }
            // All records go into one BatchDo call, which is made even when the node list is
            // empty.
            new WebPersistenceMgr(null).BatchDo(null, graph, true);
        }
    }
}
