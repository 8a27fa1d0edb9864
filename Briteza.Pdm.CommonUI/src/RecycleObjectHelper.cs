/*
 * Static helpers for recycle handlers. Recycle turns a current node, an optional parent node and
 * an optional link into one PdmRecycleBin record marked for insert. The record stores each side's
 * id, type, name and properties as JSON, together with the group id, recycle type and current
 * login user. CheckObjExist loads an object by id and type and reports any failure as null; the
 * download button uses this to choose between the live object and the recycle bin. GetProps
 * flattens a string dictionary into key:value pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Object;
using Newtonsoft.Json;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.CommonDataInfo;


namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 回收对象帮助类
    /// </summary>
    public class RecycleObjectHelper
    {
        /// <summary>
        /// 回收数据
        /// </summary>
        /// <param name="_ParNode"></param>
        /// <param name="_CurNode"></param>
        /// <param name="_objLink"></param>
        /// <param name="_strGroupId"></param>
        /// <param name="_strExtend"></param>
        /// <param name="_bObjRecycle">是否回收对象</param>
        /// <param name="_bCanRestore">是否能还原：判断比如：主docRev有一个辅文挡：doc1  会存在两次doc1在回收站，及时首次删除后，还原无显示标志，因此特殊处理</param>
        /// <returns></returns>
        public static BritezaGraphNode Recycle(BritezaGraphNode _ParNode, BritezaGraphNode _CurNode, BritezaLink _objLink, string _strGroupId, string _strExtend,bool _bObjRecycle=true,bool _bCanRestore=false)
        {
            // A new record is built on every call, and nothing here looks for an earlier record of
            // the same object. Recycling an object twice therefore gives two records, which is the
            // case _bCanRestore describes.
            BritezaObject node = new BritezaObject(0,"PdmRecycleBin");
            node.SetPropVal("name", _CurNode.entity.GetPropVal("name"));
            node.SetPropVal("Cur_Objid", _CurNode.entity.id.ToString());
            node.SetPropVal("Cur_Type", _CurNode.entity.type);
            // Properties are stored as JSON text. Link_Props written the same way is what the
            // download button's LIKE '%"currentitr":"YES%' query searches.
            node.SetPropVal("Cur_Props", JsonConvert.SerializeObject(_CurNode.entity.properties));
            node.SetBoolPropVal("Restore_Object", true);
            node.SetBoolPropVal("CanRestore", _bCanRestore);               
            node.SetPropVal("GroupId", _strGroupId);
            node.SetBoolPropVal("Restore_Object", _bObjRecycle);
            node.SetPropVal("RecycleType", _strExtend);


            // Without a parent, the Par_ fields are not set at all.
            if (_ParNode != null)
            {
                node.SetPropVal("Par_name", _ParNode.entity.GetPropVal("name"));
                node.SetPropVal("Par_Objid", _ParNode.entity.id.ToString());
                node.SetPropVal("Par_Type", _ParNode.entity.type);
                node.SetPropVal("Par_Props", JsonConvert.SerializeObject(_ParNode.entity.properties));
            }

            if (_objLink != null)
            {
                // Restore_Link is set only when a link is given.
                node.SetPropVal("Link_Objid", _objLink.lId.ToString());
                node.SetPropVal("Link_Type", _objLink.lType);
                node.SetPropVal("Link_Props", JsonConvert.SerializeObject(_objLink.properties));
                node.SetBoolPropVal("Restore_Link", true);
            }
            // Records the current login user; the download button grants rights to this user.
            node.SetLongPropVal("Person_Id", BritezaBaseLoginInfo.m_objLoginUser.id);

            return new BritezaGraphNode()
            {
                entity = node,
                strategy = (int)WebPersistenceMgr.DoActionType.INSERT,
            };


            
        }

        /// <summary>
        /// 拼接数据
        /// </summary>
        /// <param name="_dictProps"></param>
        /// <returns></returns>
        public static string GetProps(Dictionary<string, string> _dictProps)
        {
            IList<string> lstProps = new List<string>();
            foreach (KeyValuePair<string, string> kp in _dictProps)
            {
                // Example: {a: 1, b: 2} gives "a:1;b:2", and an empty dictionary gives an empty
                // string. A ':' or ';' inside a key or value is kept as it is.
                string strPropAndVal = string.Format("{0}:{1}", kp.Key, kp.Value);
                lstProps.Add(strPropAndVal);
            }
            return string.Join(";", lstProps);
        }

        /// <summary>
        /// 检测数据是否已经存在
        /// </summary>
        /// <param name="_lId"></param>
        /// <param name="_strType"></param>
        public static BritezaObject CheckObjExist(long _lId, string _strType)
        {
            BritezaObject jobj = null;
            try
            {
                WebPersistenceMgr mgr = new WebPersistenceMgr();

                jobj = mgr.Load<BritezaObject>(new BritezaObject() { id = _lId, type = _strType });
            }
            catch (Exception)
            {
                // Any exception from Load, not only one for a missing object, is reported as null.
                return null;
            }
            return jobj;
        }

    }
}
