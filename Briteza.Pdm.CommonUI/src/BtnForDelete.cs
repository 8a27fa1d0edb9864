/*
 * Handles a grid button that permanently purges a recycle-bin row and everything recycled with it.
 * DoAction copies the clicked row's entity and checks the delete right with _CheckDeleteRight.
 * DeleteRecycleData then queries Pdm_RecycleBin and sends cascading deletes in one batch, and
 * afterwards the current grid row is removed. Any exception, including a refused right or an
 * unsupported type, ends as a message box. DoAction reads CurRowData and JGrid, so both must be
 * set before it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.SecDevControl;
using System.Drawing;
using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using Briteza.Base.WebServiceMgr;
using System.Windows.Forms;
using Briteza.Pdm.Assistant;
using Briteza.Base.CommonDataInfo;

namespace Briteza.Pdm.CommonUI
{
    public class BtnForDelete : IBritezaGridScript_Button  
    {
        /// <summary>
        /// Backing field for BtnImage, the icon shown on the button.
        /// </summary>
        private Image m_img;

        #region 显示在按钮上的图标
        /// <summary>
        /// Recycle-bin record of the clicked row; its entity supplies GroupID, Cur_Objid, Cur_Type
        /// and Person_Id.
        /// </summary>
        public BritezaGraphNode CurRowData { get; set; }

        public BritezaGrid JGrid { get; set; }

        public BritezaGridColumnCfg JGridCurColCfg { get; set; }

        public object CurVal { get; set; }

        public int CurCellRowIndex { get; set; }

        public int CurCellColumnIndex { get; set; }

        public object ReturnVal
        {
            get { throw new NotImplementedException(); }
        }

        public Image BtnImage
        {
            get
            {
                return m_img;
            }
            set
            {
                m_img = value;
            }
        }
        #endregion

        public void DoAction()
        {
            try
            {
                // A null CurRowData throws here, and the exception is shown by the catch below.
                BritezaObject jobjCurObj = new BritezaObject(CurRowData.entity);

                //检测权限
                if (!_CheckDeleteRight(jobjCurObj))
                {
                    // Nothing has been deleted yet when this is thrown.
                    throw new Exception("您没有对象彻底删除权限");
                }

                // The grid row is removed only after the purge succeeds; on failure the row stays.
                DeleteRecycleData(jobjCurObj);

                object tagData = JGrid.Grid.CurrentCell.OwningRow.Tag;
                //删除界面行
                JGrid.Grid.Rows.Remove(JGrid.Grid.CurrentRow);
            }
            catch(Exception _exp)
            {
                // The method never rethrows; query, rights and batch errors all reach the user
                // only as this message.
                BritezaFormMessage.Show(_exp.Message);
            }
        }

        /// <summary>
        /// 转义SQL字符串值中的单引号
        /// </summary>
        /// <param name="_strVal"></param>
        /// <returns></returns>
        private static string _SqlValue(string _strVal)
        {
            // Doubling single quotes keeps a value inside its SQL string literal, e.g. ab'c
            // becomes ab''c; null returns null, which concatenates as empty text.
            return _strVal == null ? null : _strVal.Replace("'", "''");
        }

        /// <summary>
        /// 删除回收版数据
        /// </summary>
        /// <param name="_objCurData"></param>
        private void DeleteRecycleData(BritezaObject _objCurData)
        {
            // Purges the whole group plus every record of the same object left over from other
            // groups, so no stale copy of it remains.
            string strSql = @"
select * from Pdm_RecycleBin where GroupId='" + _SqlValue(_objCurData.GetPropVal("GroupID"))+@"'
union 
select *  from Pdm_RecycleBin where GroupId!='" + _SqlValue(_objCurData.GetPropVal("GroupID")) +@"' and Cur_Objid='"+_SqlValue(_objCurData.GetPropVal("Cur_Objid"))+@"' and Cur_Type='"+_SqlValue(_objCurData.GetPropVal("Cur_Type"))+@"'";

            // If the query returns no records, an empty graph is still built and passed to
            // BatchDo.
            IList<BritezaObject> lstObjDeletes = new WebExecuteSqlMgr().ExecuteSql("PDM", strSql);


            IList<BritezaGraphNode> lstnode = new List<BritezaGraphNode>();
            // Each record is deleted cascading, all in one batch call.
            lstObjDeletes.ToList().ForEach(o =>
            {
                lstnode.Add(new BritezaGraphNode() {
                    entity=o,
                    strategy=(int)WebPersistenceMgr.DoActionType.DELETE_CASADING,
                });
            });

            // Every node becomes a root of one graph, so a single BatchDo call carries them all.
            BritezaGraph graph = new BritezaGraph();
            graph.roots.AddRange(lstnode);

          
            WebPersistenceMgr mgr = new WebPersistenceMgr(null);
            // An exception from the batch call propagates to DoAction's catch, so the grid row is
            // kept.
            mgr.BatchDo(null, graph, true);
        }

        /// <summary>
        /// 检测当前对象是否有彻底删除权限
        /// 彻底删除权限，即该对象的删除权限
        /// </summary>
        /// <param name="_objCurData"></param>
        private bool _CheckDeleteRight(BritezaObject _objCurData)
        {
            // Rights are checked on the recycled object's own id and type, not on the recycle
            // record.
            BritezaObject jobj = new BritezaObject();
            jobj.id = _objCurData.GetLongPropVal("Cur_Objid");
            jobj.type = _objCurData.GetPropVal("Cur_Type");

            string strType = _objCurData.GetPropVal("Cur_Type");

            #region 是否为创建者
            // The user recorded in Person_Id may always purge, and this test runs before the type
            // switch, so even an unsupported type passes for them.
            if (BritezaBaseLoginInfo.m_objLoginUser.id == _objCurData.GetLongPropVal("Person_Id"))
            {
                return true;
            }
            #endregion

            #region 是否有删除权限
            // Each of the four revision types asks its own helper's CheckRemove; a known type that
            // is refused falls through to return false.
            if (strType.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                if (RightObjDocumentHelper.Base.CheckRemove(jobj, null))
                {
                    return true;
                }
            }
            else if (strType.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                if (RightObjCappDocumentHelper.Base.CheckRemove(jobj, null))
                {
                    return true;
                }
            }
            else if (strType.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
            {
                if (RightObjDrawingHelper.Base.CheckRemove(jobj, null))
                {
                    return true;
                }
            }
            else if (strType.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                if (RightObj3DDocumentHelper.Base.CheckRemove(jobj, null))
                {
                    return true;
                }
            }
            else
            {
                // Any other Cur_Type throws instead of returning false, so DoAction shows this
                // message rather than the no-rights one.
                throw new Exception("对象彻底删除的权限未控制，请联系开发处理");
            }
            #endregion
            return false;
        }
    }
}
