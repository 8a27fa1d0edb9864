/*
 * Restores a recycle-bin group from a grid button. DoAction copies the clicked row's entity and
 * checks the restore right with _CheckRestoreRight. It then loads every Pdm_RecycleBin record
 * sharing the row's GroupID and hands them to a RecycleBin chosen by the row's RecycleType and
 * Cur_Type. The current grid row is removed only if that succeeds. Any exception, including a
 * refused right, is shown as a message box and leaves the row in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.SecDevControl;
using System.Drawing;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using System.Windows.Forms;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.ObjectRef;
using Briteza.Base.CommonDataInfo;

namespace Briteza.Pdm.CommonUI
{
    public class BtnForRestore : IBritezaGridScript_Button  
    {
        /// <summary>
        /// Backing field for BtnImage, the icon shown on the button.
        /// </summary>
        private Image m_img;

        #region 显示在按钮上的图标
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
                if (!_CheckRestoreRight(jobjCurObj))
                {
                    // Nothing has been restored when this is thrown.
                    throw new Exception("您没有对象还原权限");
                }

                #region 还原对象构造
                // The whole group is restored together, not just the clicked record.
                string strSql = @"select * from Pdm_RecycleBin where GroupId='" + _SqlValue(jobjCurObj.GetPropVal("GroupID")) + "'";

                // The result is passed to RestoreData as it is, even when it is empty.
                IList<BritezaObject> lstObjDatas = new WebExecuteSqlMgr().ExecuteSql("PDM", strSql);

                // The row's recycle type and object type pick the same configured handler that
                // recycled the group.
                RecycleBin bin = new RecycleBin(jobjCurObj.GetPropVal("RecycleType"), jobjCurObj.GetPropVal("Cur_Type"));
                // If RestoreData throws, the grid row removal is skipped and the message is shown
                // instead.
                bin.RestoreData(lstObjDatas);

                #endregion

                //删除界面行
                JGrid.Grid.Rows.Remove(JGrid.Grid.CurrentRow);
            }
            catch (Exception _exp)
            {
                // The method never rethrows; every failure ends as this message.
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
            // becomes ab''c; null returns null.
            return _strVal == null ? null : _strVal.Replace("'", "''");
        }

        /// <summary>
        /// 检测当前对象是否有还原对象权限
        /// 还原权限，即该对象目录的创建权限
        ///             
        /// </summary>
        /// <param name="_objCurData"></param>
        private bool _CheckRestoreRight(BritezaObject _objCurData)
        {
            // Unlike the purge check, this builds the rights object from the parent (Par_Objid,
            // Par_Type), so restoring needs the create right on the container the object came
            // from.
            BritezaObject jobj = new BritezaObject();
            jobj.id = _objCurData.GetLongPropVal("Par_Objid");
            jobj.type = _objCurData.GetPropVal("Par_Type");

            // The type switch uses the recycled object's own type while the checked object is its
            // parent, e.g. a PdmDrawingRev row asks RightObjDrawingHelper whether the user may
            // create under that parent.
            string strType = _objCurData.GetPropVal("Cur_Type");

            #region 是否为创建者
            // The user who recycled the group may always restore it.
            if (BritezaBaseLoginInfo.m_objLoginUser.id == _objCurData.GetLongPropVal("Person_Id"))
            {
                return true;
            }
            #endregion

            #region 是否有创建权限
            // Each of the four revision types asks its own helper's CheckCreate; a known type that
            // is refused falls through to return false.
            if (strType.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                if (RightObjDocumentHelper.Base.CheckCreate(jobj, null))
                {
                    return true;
                }
            }
            else if (strType.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                if (RightObjCappDocumentHelper.Base.CheckCreate(jobj, null))
                {
                    return true;
                }
            }
            else if (strType.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
            {
                if (RightObjDrawingHelper.Base.CheckCreate(jobj, null))
                {
                    return true;
                }
            }
            else if (strType.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                if (RightObj3DDocumentHelper.Base.CheckCreate(jobj, null))
                {
                    return true;
                }
            }
            else
            {
                // Unknown types throw, so an unconfigured type is reported instead of being
                // silently refused.
                throw new Exception("对象还原的权限未控制，请联系开发处理");
            }
            #endregion
            // Reached only when one of the four known types is refused.
            return false;
        }
    }
}
