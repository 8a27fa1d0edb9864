/*
 * Works out what should happen to each document the current user has checked out, then checks in
 * the selected records grouped by document type. _GetCheckoutDoc fetches the checked-out records
 * of the kinds enabled by a system parameter. It labels every node and its descendants with an
 * action code and two description texts. It does this by looking at the lock flag, whether the
 * local file exists and whether that file's MD5 matches the one stored at checkout. _DoCheckin
 * takes the chosen nodes, skips those without a parent link and passes each type group to the
 * check-in object built by NewDoCheckinMgr.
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
using System.IO;
using Briteza.Base.DataHandler;
using Briteza.Base.FunctionAssistant;
using Briteza.Pdm.WebServiceMgr;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 自动入库工厂
    /// </summary>
    public class Factory_AutoCheckin : AbstractFactory_AutoCheckin
    {
        #region 自动入库标准

        /// <summary>
        /// Written into *DocStateDescription*; each state text is set together with one action code
        /// and one action text below.
        /// </summary>
        private string m_strLockState = "文档锁定";
        private string m_strNoFileState = "本地无文件";
        private string m_strMD5NotChangeState = "文件无变化";
        private string m_strCheckinState = "正常状态";

        #endregion

        /// <summary>
        /// Written into *AutoCheckinActionDescription*, always paired with the matching action
        /// code.
        /// </summary>
        private string m_strLock = "不允许入库/升版入库";
        private string m_strAbortCheckout = "可取消出库/取消升版出库";
        private string m_strCheckin = "可以入库/升版入库";

        //入库动作
        private const int m_iActionLock = -1;
        /// <summary>
        /// Code 1 is chosen when the local file is missing or its MD5 equals the checkout MD5; code
        /// 0 is chosen when the file exists and its hash differs.
        /// </summary>
        private const int m_iActionAbortCheckout = 1;
        private const int m_iActionCheckin = 0;

        public Factory_AutoCheckin(BritezaForm _frm, string _strExtend)
            : base(_frm, _strExtend)
        {
        }

        /// <summary>
        /// Returns true with an empty error when nothing can be checked in. Returns false with the
        /// exception message as soon as one type group fails.
        /// </summary>
        protected override bool _DoCheckin(IList<BritezaGraphNode> _lstJnode, out string _strErr)
        {
            _strErr = "";

            // A null or empty selection counts as success, so callers need no special case.
            if ((_lstJnode == null) || (_lstJnode.Count == 0))
                return true;

            //1、零件为顶层的，父对象丢失 
            
                var v_notFoundLink = _lstJnode.Where(o => o.GetParentObjLink() == null);

                // The Where query is deferred, so it is evaluated again for the log text after
                // Count.
                int iParentLostCount = v_notFoundLink.Count();

                if (iParentLostCount > 0) 
                {
                    ExportLogHelper.ExprotLog("自动入库异常数据", "父对象丢失：" + string.Join("、", v_notFoundLink.Select(o => o.entity.GetKeyString())), true);    
                }

                // Example: 3 selected nodes, all without a parent link, are logged and the call
                // reports success without checking anything in.
                if (iParentLostCount == _lstJnode.Count)
                    return true; //如果记录都是父对象丢失，则返回自动入库成功  
            
            //2、循环方式调用各自的入库
            var v_lstByType = _lstJnode
                .Where(o => o.GetParentObjLink() != null)
                .GroupBy(o => o.entity.type, StringComparer.OrdinalIgnoreCase); //按单据类型分组

            // Example: two PdmDrawingRev nodes and one pdmdocumentrev node make two groups, since
            // type names are compared ignoring case; each group goes to its own check-in object in
            // one DoExecture call.
            foreach (var v_group in v_lstByType)
            {
                try
                {
                    // An unknown type makes GetCheckinAction throw, which is caught below like any
                    // check-in failure.
                    AbstractCheckin v_checkinObj = new NewDoCheckinMgr(v_group.Key).GetCheckinAction(m_frm);

                    v_checkinObj.DoExecture(v_group.ToList());
                }
                catch (Exception ex)
                {
                    // Groups handled before the failing one stay checked in, and groups after it
                    // are not attempted.
                    _strErr = ex.Message; 

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 获取当前用户出库文件
        /// </summary>
        /// <returns></returns>
        protected override IList<BritezaGraphNode> _GetCheckoutDoc()
        {
            // The parameter is read as bit flags, so for example 6 (2|4) loads drawings and
            // process documents, and 0 returns an empty list.
            int iDocType = SysSystemParameterHelper.GetAppIntParameter("PDM", "AutoCheckinDocType"); //1=文档；2=图纸；4=工艺文件；8=三维；15=所有上述文件

            var v_returnDocs = new List<BritezaGraphNode>();

            if ((iDocType & 1) != 0)
            {
                v_returnDocs.AddRange(PdmWebDRDocumentLifeStateMgr.DocumentGetCurrentUserCheckout());
            }

            if ((iDocType & 2) != 0)
            {
                v_returnDocs.AddRange(PdmWebDRDrawingLifeStateMgr.DrawingGetCurrentUserCheckout());
            }

            if ((iDocType & 4) != 0)
            {
                v_returnDocs.AddRange(PdmWebDRDocumentCappLifeStateMgr.DocumentCappGetCurrentUserCheckout());
            }

            if ((iDocType & 8) != 0)
            {
                v_returnDocs.AddRange(PdmWebDRDocument3DLifeStateMgr.Document3DGetCurrentUserCheckout());
            }

            //给入库对象赋入库状态属性
            foreach (BritezaGraphNode v_jnode in v_returnDocs)
            {
                // A locked record forces lock on its whole subtree, whatever the children's own
                // state is.
                if (v_jnode.entity.GetBoolPropVal("lock"))
                {
                    //错误的主对象记录，或则其子孙节点，置入库动作＝-1，状态＝锁定
                    v_jnode.entity.SetIntPropVal("*AutoCheckinAction*", m_iActionLock);
                    v_jnode.entity.SetPropVal("*DocStateDescription*", m_strLockState);
                    v_jnode.entity.SetPropVal("*AutoCheckinActionDescription*", m_strLock);

                    _SetActionStrategy(v_jnode.children, m_iActionLock);
                    
                    continue;
                }

                //文档未锁定，则获取01图框的名称进行判断
                string v_str01File = CreoFileHelper.GetLastFile(Path.Combine(v_jnode.entity.GetPropVal("*path"), v_jnode.entity.GetPropVal("name")));

                // The file checked is the one CreoFileHelper.GetLastFile returns for *path
                // combined with name, not necessarily that exact name.
                if (!File.Exists(v_str01File))
                {
                    v_jnode.entity.SetIntPropVal("*AutoCheckinAction*", m_iActionAbortCheckout);
                    v_jnode.entity.SetPropVal("*DocStateDescription*", m_strNoFileState);
                    v_jnode.entity.SetPropVal("*AutoCheckinActionDescription*", m_strAbortCheckout);

                    _SetActionStrategy(v_jnode.children, m_iActionAbortCheckout);

                    continue;
                }

                //MD5一致，则入库动作＝1，从未修改，可取消出库；MD5不一致，则入库动作＝0，默认入库  
                //文档内md5没取的话，默认为入库
                string v_strCheckoutMD5 = v_jnode.entity.GetPropVal("md5");

                // The hash comparison ignores case, so upper- and lower-case hex forms of the same
                // MD5 count as unchanged.
                if (CommonFunction.GetMD5HashFromFile(v_str01File).Equals(v_strCheckoutMD5, StringComparison.CurrentCultureIgnoreCase))
                {
                    v_jnode.entity.SetIntPropVal("*AutoCheckinAction*", m_iActionAbortCheckout);
                    v_jnode.entity.SetPropVal("*DocStateDescription*", m_strMD5NotChangeState);
                    v_jnode.entity.SetPropVal("*AutoCheckinActionDescription*", m_strAbortCheckout);

                    _SetActionStrategy(v_jnode.children, m_iActionAbortCheckout);
                }
                else
                {
                    v_jnode.entity.SetIntPropVal("*AutoCheckinAction*", m_iActionCheckin);
                    v_jnode.entity.SetPropVal("*DocStateDescription*", m_strCheckinState);
                    v_jnode.entity.SetPropVal("*AutoCheckinActionDescription*", m_strCheckin);

                    _SetActionStrategy(v_jnode.children, m_iActionCheckin);
                }
            }

            return v_returnDocs;
        }

        /// <summary>
        /// 根据主对象关系，设置子孙节点动作属性
        /// </summary>
        /// <param name="_lstJnode"></param>
        /// <param name="_parentStrategy"></param>
        private void _SetActionStrategy(IList<BritezaGraphNode> _lstJnode, int _parentStrategy)
        {
            // Only the lock code is inherited. For parent code 0 or 1, each child is judged by its
            // own lock flag, file and MD5, exactly as a top-level record. The method recurses down
            // to the leaves.
            foreach (BritezaGraphNode v_jnode in _lstJnode)
            {
                // Under a locked parent, a child is marked locked even if its own lock flag is
                // false and its file has changed.
                if (_parentStrategy == m_iActionLock)
                {
                    v_jnode.entity.SetIntPropVal("*AutoCheckinAction*", m_iActionLock);
                    v_jnode.entity.SetPropVal("*DocStateDescription*", m_strLockState);
                    v_jnode.entity.SetPropVal("*AutoCheckinActionDescription*", m_strLock);

                    _SetActionStrategy(v_jnode.children, m_iActionLock);
                    
                    continue;
                }

                // A locked child below an unlocked parent still blocks its own descendants.
                if (v_jnode.entity.GetBoolPropVal("lock"))
                {
                    v_jnode.entity.SetIntPropVal("*AutoCheckinAction*", m_iActionLock);
                    v_jnode.entity.SetPropVal("*DocStateDescription*", m_strLockState);
                    v_jnode.entity.SetPropVal("*AutoCheckinActionDescription*", m_strLock);

                    _SetActionStrategy(v_jnode.children, m_iActionLock);

                    continue;
                }

                //文档未锁定，则获取01图框的名称进行判断
                string v_str01File = CreoFileHelper.GetLastFile(Path.Combine(v_jnode.entity.GetPropVal("*path"), v_jnode.entity.GetPropVal("name")));

                // A missing file here gives code 1 for this child only; its descendants are then
                // judged on their own state.
                if (!File.Exists(v_str01File))
                {
                    v_jnode.entity.SetIntPropVal("*AutoCheckinAction*", m_iActionAbortCheckout);
                    v_jnode.entity.SetPropVal("*DocStateDescription*", m_strNoFileState);
                    v_jnode.entity.SetPropVal("*AutoCheckinActionDescription*", m_strAbortCheckout);

                    _SetActionStrategy(v_jnode.children, m_iActionAbortCheckout);

                    continue;
                }

                //MD5一致，则入库动作＝1，从未修改，可取消出库；MD5不一致，则入库动作＝0，默认入库  
                //文档内md5没取的话，默认为入库
                string v_strCheckoutMD5 = v_jnode.entity.GetPropVal("md5");

                if (CommonFunction.GetMD5HashFromFile(v_str01File).Equals(v_strCheckoutMD5, StringComparison.CurrentCultureIgnoreCase))
                {
                    v_jnode.entity.SetIntPropVal("*AutoCheckinAction*", m_iActionAbortCheckout);
                    v_jnode.entity.SetPropVal("*DocStateDescription*", m_strMD5NotChangeState);
                    v_jnode.entity.SetPropVal("*AutoCheckinActionDescription*", m_strAbortCheckout);

                    _SetActionStrategy(v_jnode.children, m_iActionAbortCheckout);
                }
                else
                {
                    v_jnode.entity.SetIntPropVal("*AutoCheckinAction*", m_iActionCheckin);
                    v_jnode.entity.SetPropVal("*DocStateDescription*", m_strCheckinState);
                    v_jnode.entity.SetPropVal("*AutoCheckinActionDescription*", m_strCheckin);

                    _SetActionStrategy(v_jnode.children, m_iActionCheckin);
                }
            }
        }
    }
}
