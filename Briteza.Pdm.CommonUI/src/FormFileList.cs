/*
 * Shows a given list of objects as rows in a tree grid whose columns come from the
 * "FormFileGraph_utFileGraph.xml" configuration, adding a row only for objects that pass a view
 * check. The host supplies the objects and the context menu through the constructor. Node
 * selection and mouse-down on the grid are passed on to the host through two events. A per-node
 * step puts the object's icon on the first visible column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Pdm.Print;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.SecDevControl;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.Configuration;
using Briteza.Base.XmlConfigForReportCommon;
using Briteza.Base.CommonUI;
using Briteza.Base.Assistant;
using Infragistics.Win;
using Briteza.Base.DataHandler;
using Briteza.Base.WebService;
using Briteza.Pdm.Report;
using Briteza.Base.Configuration.ExcelPrint;
using Briteza.Pdm.Configuration;
using Briteza.Base.ViewEx;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.CommonDataInfo;
namespace Briteza.Pdm.CommonUI
{
    public partial class FormFileList : BritezaForm
    {
        IList<BritezaObject> m_listObj;
        /// <summary>
        /// Stays null until the first Load. The check in FormFileList_Load keys on it, so setup and
        /// loading run only once.
        /// </summary>
        DataTable m_dataTableDoc = null;
        List<XmlConfigColumnItem> m_lstTreeXmlConfig;
        ContextMenuStrip m_menuStrip;
        public FormFileList(IList<BritezaObject> _listObj, ContextMenuStrip _menuStrip)
        {
            InitializeComponent();
            m_listObj = _listObj;
            m_menuStrip = _menuStrip;
        }
        public event EventHandler AfterFileSelect;
        public event EventHandler AfterFileAreaMouseDown;
        private void FormFileList_Load(object sender, EventArgs e)
        {
            try
            {
                if (m_dataTableDoc == null)
                {
                    utFileList.Initialize("FormFileGraph_utFileGraph.xml", "", true);//添加表头
                    // The table is taken from the control's DataSource after Initialize has built
                    // it, so this line must follow Initialize.
                    m_dataTableDoc = utFileList.DataSource as DataTable;
                    m_lstTreeXmlConfig = utFileList.GetConfigReport().GetListConfigReport();
                    utFileList.ContextMenuStrip = m_menuStrip;
                    // Runs last because it needs both the table and the column list set above.
                    _LoadFiles();
                }
            }
            catch (Exception _e)
            {
                BritezaFormMessage.Show(this, _e);
            }
        }
        private void _LoadFiles()
        {
            try
            {
                // Clearing first keeps a reload from duplicating rows.
                m_dataTableDoc.Rows.Clear();
                utFileList.BeginUpdate();

                foreach (BritezaObject _jobj in m_listObj)
                {
                    // Objects failing the view check get no row, so there can be fewer rows than
                    // objects.
                    if (!Briteza.Pdm.Assistant.RightObjDocumentHelper.Base.CheckView(_jobj, null))
                        continue;
                    DataRow _row = m_dataTableDoc.NewRow();
                    foreach (XmlConfigColumnItem _config in m_lstTreeXmlConfig)
                    {
                        // Each configured column is filled by display name, so the table needs a
                        // column of that name for every config item.
                        _row[_config.m_strDisplayName] = _config.GetObjVal(_jobj);
                    }
                    _row["keyid"] = _jobj.GetKeyString();
                    // No row is given a parent key.
                    _row["parentkeyid"] = null;
                    m_dataTableDoc.Rows.Add(_row);
                }
            }
            catch (Exception _e)
            {
                BritezaFormMessage.Show(this, _e);
            }
            finally
            {
                // EndUpdate sits in finally so it still pairs with BeginUpdate when a row throws.
                utFileList.EndUpdate();
            }
        }
        private void utFileList_InitializeDataNode(object sender, InitializeDataNodeEventArgs e)
        {
            try
            {
                UltraTreeNode _node = e.Node;
                // Only nodes whose "绑定对象" cell holds an object get an icon.
                if (_node.Cells["绑定对象"].Value is BritezaObject)
                {
                    BritezaObject _jobj = _node.Cells["绑定对象"].Value as BritezaObject;
                    // The icon goes on the first visible column of the first column set; with
                    // columns 0 and 1 hidden, it lands in cell 2.
                    for (int i = 0; i < _node.Cells.Count; i++)
                    {
                        if (utFileList.ColumnSettings.ColumnSets[0].Columns[i].Visible)
                        {
                            _node.Cells[i].Appearance.Image = new BritezaObjectRef(_jobj).GetImage(emImageSize._14);
                            break;
                        }
                    }
                }
                if (_node.Nodes.Count == 0)
                {
                    _node.Expanded = true;
                }
            }
            catch (Exception _e)
            {
                BritezaFormMessage.Show(this, _e);
            }
        }
        private void utFileList_AfterSelect(object sender, SelectEventArgs e)
        {
            if (AfterFileSelect != null)
            {
                // Passes on the grid's sender and SelectEventArgs unchanged, so handlers must cast
                // the args.
                AfterFileSelect(sender, e);
            }
        }

        private void utFileList_MouseDown(object sender, MouseEventArgs e)
        {
            if (AfterFileAreaMouseDown != null)
            {
                // Passes on the original MouseEventArgs, so handlers can read the button and
                // position.
                AfterFileAreaMouseDown(sender, e);
            }
        }


    }
}
