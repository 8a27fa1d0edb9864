using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.SecDevControl;
using System.Drawing;
using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using Briteza.Base.WebServiceMgr;
using System.Windows.Forms;

namespace Briteza.Pdm.CommonUI
{
    public class BtnForDelete : IBritezaGridScript_Button  
    {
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
                BritezaObject jobjCurObj = new BritezaObject(CurRowData.entity);
                // The grid row is removed only after the purge succeeds; on failure the row stays.
                DeleteRecycleData(jobjCurObj);

                object tagData = JGrid.Grid.CurrentCell.OwningRow.Tag;
                //删除界面行
                JGrid.Grid.Rows.Remove(JGrid.Grid.CurrentRow);
            }
            catch(Exception _exp)
            {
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

            BritezaGraph graph = new BritezaGraph();
            graph.roots.AddRange(lstnode);

          
            WebPersistenceMgr mgr = new WebPersistenceMgr(null);
            mgr.BatchDo(null, graph, true);
        }
    }
}
