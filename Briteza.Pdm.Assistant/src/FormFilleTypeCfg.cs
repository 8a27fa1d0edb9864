/*
 * Loads the file type configuration objects of type "SysFileTypeCfg" into a grid, one row per
 * object, with each object kept in its row's Tag. Cell edits, added rows and removed rows set
 * m_isConfigChanged, and removing a row that holds an object also queues that object in
 * m_listDeleteConfig. Saving checks every cell, updates rows that have a Tag, stores rows that do
 * not, removes the queued objects, then reloads the shared file type configuration. Closing with
 * unsaved changes asks whether to save, and two further buttons re-query the list after a module
 * init call or pass the grid's objects to a save-to-init call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Briteza.Base.Object;
using Briteza.Base.Global;
using Briteza.Base.FormsEx;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.DataHandler;
using Briteza.Pdm.Configuration;

namespace Briteza.Pdm.Assistant
{
    /// <summary>
    /// 电子提资配置-文件类型配置
    /// </summary>
    public partial class FormFilleTypeCfg : BritezaForm
    {
        //配置是否改变
        private bool m_isConfigChanged = false;
        //文件类型配置列表
        private IList<BritezaObject> m_listFileTypeConfig = new List<BritezaObject>();
        //待删除对象
        private IList<BritezaObject> m_listDeleteConfig = new List<BritezaObject>();
        public FormFilleTypeCfg()
        {
            InitializeComponent();
        } 
        public override bool IsRibbonItemShow()
        {
            return true;
        }
 
        /// <summary>
        /// The tips label and grid are filled first; the change handler is attached only at the end
        /// so that filling cells here does not mark the configuration as changed.
        /// </summary>
        private void FormFilleTypeCfg_Load(object sender, EventArgs e)
        {
            try
            {
                lbTips.Text = "设置说明：";
                lbTips.Text += "\r\n【类型】作为文件的类型的一种描述，格式如：AutoCAD图纸 ";
                lbTips.Text += "\r\n【文件后缀】里面多个后缀之间用分号（;）分隔，后缀要包含点号（.）， 格式如: .dwg";
                lbTips.Text += "\r\n【支持签名】支持图纸或相关2D工程图签名";
                //查询所有系统默认文件类型列表
                WebQueryMgr webQueryMgr = new WebQueryMgr(null);
                // The query result replaces the empty list the field starts with.
                m_listFileTypeConfig = webQueryMgr.QueryObject<BritezaObject>("SysFileTypeCfg", null, null);
                foreach (BritezaObject objFileCfg in m_listFileTypeConfig)
                {
                    //为每一个对象添加一行数据
                    int addPos = dataGridFileType.Rows.Add();
                    // A non-null Tag is what _Save uses to choose Update over Store, and what the
                    // delete button uses to queue a server-side removal.
                    dataGridFileType.Rows[addPos].Tag = objFileCfg;
                    dataGridFileType.Rows[addPos].Cells["ColumnFileName"].Value = objFileCfg.GetPropVal("Name");
                    dataGridFileType.Rows[addPos].Cells["ColumnFileType"].Value = objFileCfg.GetPropVal("Type");
                    dataGridFileType.Rows[addPos].Cells["ColumnFileExtension"].Value = objFileCfg.GetPropVal("FileExt");
                    // The stored flags are turned into bool values for the checkbox columns;
                    // _SetFileTypeConfig writes them back as text.
                    dataGridFileType.Rows[addPos].Cells["ColumnIsSupportSignature"].Value = CommonFunction.ConvertToBool(objFileCfg.GetPropVal("IsSupportSignature"));
                    dataGridFileType.Rows[addPos].Cells["ColIsSupportWrite"].Value = CommonFunction.ConvertToBool(objFileCfg.GetPropVal("IsSupportWrite"));
                    dataGridFileType.Rows[addPos].Cells["ColIsSupportExtract"].Value = CommonFunction.ConvertToBool(objFileCfg.GetPropVal("IsSupportExtract"));

                }
                dataGridFileType.CellValueChanged += dataGridFileType_CellValueChanged;
            }
            catch (Exception ex) { BritezaFormMessage.Show(this, ex); }

        }
        /// <summary>
        /// This also fires when _SetFileTypeConfig appends ";" to an extension cell, so building
        /// objects can set the flag again; _Save clears it only after everything has succeeded.
        /// </summary>
        private void dataGridFileType_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            m_isConfigChanged = true;
        }
        /// <summary>
        /// 添加新的文件类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // The new row has a null Tag, so the next save stores it as a new object.
            dataGridFileType.Rows.Add();
            m_isConfigChanged = true;
        }
        /// <summary>
        /// 删除已有的文件类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonDataGridDelete_Click(object sender, EventArgs e)
        {
            // The grid allows only single selection, so only the row of the first selected cell is
            // removed.
            if (dataGridFileType.SelectedCells.Count > 0)
            {
                // A row added with the Add button has no Tag, so it is simply dropped with no
                // server call.
                if (dataGridFileType.SelectedCells[0].OwningRow.Tag != null)
                {
                    // The removal is deferred until _Save, so closing without saving leaves the
                    // server object in place.
                    m_listDeleteConfig.Add(dataGridFileType.SelectedCells[0].OwningRow.Tag as BritezaObject);
                }
                dataGridFileType.Rows.Remove(dataGridFileType.SelectedCells[0].OwningRow);
                m_isConfigChanged = true;
            }
        }
        /// <summary>
        /// The cursor is reset in finally even when _Save throws, and the exception is shown to the
        /// user.
        /// </summary>
        private void buttonDataGridSave_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                //保存数据
                _Save();
            }
            catch (Exception ex) { BritezaFormMessage.Show(this, ex); }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        private void _Save()
        {
            //检测数据完整性
            if (!IsConfigComplete())
            {
                // Returning here leaves m_isConfigChanged set, which FormFilleTypeCfg_FormClosing
                // reads to keep the form open.
                return;
            }
            BritezaObject objStatismethod;
            WebPersistenceMgr webPresistenceMgr = new WebPersistenceMgr(null);
            // Every row is sent whether or not it was edited: tagged rows through Update and
            // untagged rows through Store.
            foreach (DataGridViewRow row in dataGridFileType.Rows)
            {

                if (row.Tag != null)
                {

                    BritezaObject obj = row.Tag as BritezaObject;
                    obj = _SetFileTypeConfig(obj, row);
                    //对象已存在则更新
                    objStatismethod = webPresistenceMgr.Update<BritezaObject>(obj);
                }
                else
                {
                    BritezaObject obj = new BritezaObject();
                    // New objects get the same type name that the load query passes to
                    // QueryObject.
                    obj.type = "SysFileTypeCfg";
                    obj = _SetFileTypeConfig(obj, row);
                    //添加对象
                    objStatismethod = webPresistenceMgr.Store<BritezaObject>(obj);
                }
                // The Tag is replaced by the returned object, so a row stored by this save is
                // updated instead of stored again on the next save.
                row.Tag = objStatismethod;
            }

            // Removals run after all updates and stores; if any call throws, the queue clearing,
            // the reload and the flag reset below are skipped.
            foreach (BritezaObject objRemove in m_listDeleteConfig)
            {
                //删除对象
                webPresistenceMgr.Remove<BritezaObject>(objRemove);
            }
            m_listDeleteConfig.Clear();

            //提示保存成功
            BritezaFormMessage.Show(this, "保存成功！", emMessageType.Success);
            // The shared configuration instance is reloaded so that other code reads the saved
            // values.
            SingleFileTypeCfg.GetInstance().ReloadData();
            m_isConfigChanged = false;
        }
        /// <summary>
        /// 检测配置列表完整性
        /// </summary>
        /// <returns></returns>
        private bool IsConfigComplete()
        {
            // Every cell of every row is checked, and the first empty one stops the check.
            foreach (DataGridViewRow row in dataGridFileType.Rows)
            {
                foreach (DataGridViewCell viewCell in row.Cells)
                {
                    if (string.IsNullOrEmpty(viewCell.EditedFormattedValue.ToString()))
                    {
                        // RowIndex is zero-based, so a gap in the first row reports row 1.
                        MessageBox.Show("第" + (viewCell.RowIndex + 1) + "行数据不全！");
                        viewCell.Selected = true;
                        return false;
                    }
                }

            }
            return true;
        }

        /// <summary>
        /// 构造配置对象
        /// </summary>
        /// <param name="_objectConfig"></param>
        /// <returns>返回文件类型配置对象</returns>
        private BritezaObject _SetFileTypeConfig(BritezaObject _objectConfig, DataGridViewRow _row)
        {

            // EditedFormattedValue includes text still open in a cell editor, not only committed
            // values.
            _objectConfig.SetPropVal("Name", _row.Cells["ColumnFileName"].EditedFormattedValue.ToString());
            _objectConfig.SetPropVal("Type", _row.Cells["ColumnFileType"].EditedFormattedValue.ToString());
            string fileExt = _row.Cells["ColumnFileExtension"].EditedFormattedValue.ToString();
            // Example: ".dwg" becomes ".dwg;" and is written back to the cell, while ".dwg;.dxf;"
            // is left as it is.
            if (!fileExt.EndsWith(";"))
            {
                fileExt += ";";
                _row.Cells["ColumnFileExtension"].Value = fileExt;
            }
            _objectConfig.SetPropVal("FileExt", fileExt);
            // The checkbox flags are stored as their text form, which the load code turns back
            // into bool values with ConvertToBool.
            _objectConfig.SetPropVal("IsSupportSignature", _row.Cells["ColumnIsSupportSignature"].EditedFormattedValue.ToString());
            _objectConfig.SetPropVal("IsSupportWrite", _row.Cells["ColIsSupportWrite"].EditedFormattedValue.ToString());
            _objectConfig.SetPropVal("IsSupportExtract", _row.Cells["ColIsSupportExtract"].EditedFormattedValue.ToString());
            return _objectConfig;
        }
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// EndEdit commits any open editor first, so a pending edit raises CellValueChanged before
        /// the flag is read.
        /// </summary>
        private void FormFilleTypeCfg_FormClosing(object sender, FormClosingEventArgs e)
        {
            //保存编辑中的单元格
            dataGridFileType.EndEdit();
            try
            {
                if (m_isConfigChanged)
                {
                    DialogResult result = BritezaFormMessage.Show(this, "是否保存配置？", emMessageType.Question);
                    // Yes saves; No falls through and lets the form close without saving.
                    if (result == DialogResult.Yes)
                    {
                        this.Cursor = Cursors.WaitCursor;
                        //保存配置
                        _Save();
                        // Yes saves and lets the form close; an incomplete row, which leaves the
                        // configuration marked changed, or an exception caught below keeps it open.
                        e.Cancel = m_isConfigChanged;
                        return;
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        // Cancel keeps the form open and saves nothing.
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception ex) { BritezaFormMessage.Show(this, ex); e.Cancel = true; }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The change handler is detached while the grid is refilled so that reloading does not
        /// mark changes; m_isConfigChanged keeps whatever value it had before.
        /// </summary>
        private void btnInit_Click(object sender, EventArgs e)
        {

            // The module call runs before the re-query, so the grid shows the list as it stands
            // after that call.
            Briteza.Pdm.WebServiceMgr.PdmWebCommonModuleMgr.FileTypeSoftInit();
            dataGridFileType.CellValueChanged -= dataGridFileType_CellValueChanged;
            // Queued removals are dropped because the rows they came from are replaced by the
            // fresh query.
            m_listDeleteConfig.Clear();
            dataGridFileType.Rows.Clear();
            WebQueryMgr webQueryMgr = new WebQueryMgr(null);
            m_listFileTypeConfig = webQueryMgr.QueryObject<BritezaObject>("SysFileTypeCfg", null, null);
            foreach (BritezaObject objFileCfg in m_listFileTypeConfig)
            {
                //为每一个对象添加一行数据
                int addPos = dataGridFileType.Rows.Add();
                dataGridFileType.Rows[addPos].Tag = objFileCfg;
                dataGridFileType.Rows[addPos].Cells["ColumnFileName"].Value = objFileCfg.GetPropVal("Name");
                dataGridFileType.Rows[addPos].Cells["ColumnFileType"].Value = objFileCfg.GetPropVal("Type");
                dataGridFileType.Rows[addPos].Cells["ColumnFileExtension"].Value = objFileCfg.GetPropVal("FileExt");
                dataGridFileType.Rows[addPos].Cells["ColumnIsSupportSignature"].Value = CommonFunction.ConvertToBool(objFileCfg.GetPropVal("IsSupportSignature"));
                dataGridFileType.Rows[addPos].Cells["ColIsSupportWrite"].Value = CommonFunction.ConvertToBool(objFileCfg.GetPropVal("IsSupportWrite"));
                dataGridFileType.Rows[addPos].Cells["ColIsSupportExtract"].Value = CommonFunction.ConvertToBool(objFileCfg.GetPropVal("IsSupportExtract"));

            }
            dataGridFileType.CellValueChanged += dataGridFileType_CellValueChanged;
            BritezaFormMessage.Show(this, "初始化成功！", emMessageType.Information);
        }

        /// <summary>
        /// Objects are built from every row the same way as in _Save, but without the completeness
        /// check and without touching the server through Store, Update or Remove.
        /// </summary>
        private void btnSveInit_Click(object sender, EventArgs e)
        {
            IList<BritezaObject> filleTypelist = new List<BritezaObject>();
            foreach (DataGridViewRow row in dataGridFileType.Rows)
            {

                if (row.Tag != null)
                {

                    // A tagged row's object is changed in place, so its Tag now carries the grid
                    // values even though nothing was saved.
                    BritezaObject obj = row.Tag as BritezaObject;
                    obj = _SetFileTypeConfig(obj, row);
                    filleTypelist.Add(obj);
                }
                else
                {
                    // The object for an untagged row is not put into the row's Tag, so a later
                    // _Save still stores that row as new.
                    BritezaObject obj = new BritezaObject();
                    obj.type = "SysFileTypeCfg";
                    obj = _SetFileTypeConfig(obj, row);
                    //添加对象
                    filleTypelist.Add(obj);
                }
            }

            // The whole list is passed in one call, and neither the delete queue nor
            // m_isConfigChanged is changed.
            Briteza.Pdm.WebServiceMgr.PdmWebCommonModuleMgr.FileTypeSaveInit(filleTypelist);

            //提示保存成功
            BritezaFormMessage.Show(this, "保存到初始化成功！", emMessageType.Information);
        }
    }
}
