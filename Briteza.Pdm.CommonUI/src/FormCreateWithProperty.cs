/*
 * Dialog for entering the properties of one object about to be imported: either a document
 * revision built from a file path or a folder built from a name. The constructor fixes the object
 * type and a type code. The Load handler picks a property-grid configuration from that code and
 * shows the object. OK copies the grid values back into the object and validates them before
 * closing with DialogResult.OK, and callers then read the object through JobjProp.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.Assistant;
using Briteza.Base.SecDevControl;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.FunctionAssistant;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 导入对象时窗口
    /// </summary>
    public partial class FormCreateWithProperty : BritezaForm
    {
        /// <summary>
        /// Created in the constructor with its type and name set; btnOK_Click appends the grid's
        /// edited properties into it.
        /// </summary>
        private BritezaObject m_jobjProp;
        /// <summary>
        /// 属性
        /// </summary>
        public BritezaObject JobjProp
        {
            get { return m_jobjProp; }
        }

        private string m_strPath = "";
        /// <summary>
        /// 0 means document and 1 means folder. The constructor throws for any other type, so -1 is
        /// only the starting value.
        /// </summary>
        private int m_nType = -1;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_strFolderNameOrFilePath">文件夹名字或者文件路径</param>
        /// <param name="_strType">对象类型</param>
        public FormCreateWithProperty(string _strFolderNameOrFilePath, string _strType)
        {
            // Types are compared ignoring case. A document takes the real file name of the path as
            // its name and keeps the path for the title and extension lookup. A folder takes the
            // given string unchanged as its name and leaves the path empty.
            if (_strType.Equals("PdmDocumentRev", System.StringComparison.CurrentCultureIgnoreCase))
            {
                m_jobjProp = new BritezaObject();
                m_jobjProp.type = "PdmDocumentRev";
                m_strPath = _strFolderNameOrFilePath;
                m_jobjProp.SetPropVal("name", FileHelper.GetFileRealName(_strFolderNameOrFilePath));
                m_nType = 0;
            }
            else if (_strType.Equals("PdmFolder", System.StringComparison.CurrentCultureIgnoreCase))
            {
                m_jobjProp = new BritezaObject();
                m_jobjProp.type = "PdmFolder";
                m_jobjProp.SetPropVal("name", _strFolderNameOrFilePath);
                m_nType = 1;
            }
            else
            {
                //类型不支持
                throw new ITMException(emErrorCodeLevel.ERROR_LEVEL_PINALTY, string.Format("不支持的对象类型，请联系开发人员！"));
            }
            // Runs after the object is prepared, and wires up the Load handler that reads m_nType.
            InitializeComponent();
        }
        /// <summary>
        /// Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormInputDocByProperty_Load(object sender, EventArgs e)
        {
            try
            {
                // For a folder m_strPath is empty, so the window title is blank.
                this.Text = m_strPath;
                _InitProp();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// 初始化属性
        /// </summary>
        private void _InitProp()
        {
            switch (m_nType)
            {
                case 0:
                    _InitDocPorp();
                    break;
                case 1:
                    _InitFolderPorp();
                    break;
                default:
                    //类型不支持
                    this.Close();
                    throw new ITMException(emErrorCodeLevel.ERROR_LEVEL_PINALTY, string.Format("不支持的对象类型，请联系开发人员！"));
            }
        }




        /// <summary>
        /// 初始化文档属性
        /// </summary>
        private void _InitDocPorp()
        {
            string strExt = FileHelper.GetFileRealExtention(m_strPath);
            // Holds two config names separated by a semicolon: the default document config and one
            // keyed on the extension as returned. An extension "x" gives
            // "Pdm_doc_default;Pdm_Doc_x".
            string strCfgName = "Pdm_doc_default;Pdm_Doc_" + strExt;

            propertyGrid.Initialize("SysObjectPropCfg", "Innername", strCfgName, null);
            propertyGrid.FillData(m_jobjProp);
        }
        /// <summary>
        /// 初始化文件夹属性
        /// </summary>
        private void _InitFolderPorp()
        {
            string strCfgName = "Pdm_folder_default";
            propertyGrid.Initialize("SysObjectPropCfg", "Innername", strCfgName, null);
            propertyGrid.FillData(m_jobjProp);
        }
        /// <summary>
        /// btnOK
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // When DetectIsPropertyEmpty returns false, the click does nothing and the dialog
                // stays open.
                if (!propertyGrid.DetectIsPropertyEmpty())
                {
                    return;
                }

                var lstObj = propertyGrid.GetListResultOfPropGrid();
                if (lstObj == null || lstObj.Count == 0)
                {
                    throw new ITMException(emErrorCodeLevel.ERROR_LEVEL_PINALTY, "数据异常，请联系开发人员！");
                }
                else
                {
                    // Only the first object returned by the grid is merged into the result.
                    m_jobjProp.AppendProp(lstObj[0].properties, true);
                }

                string strValidateError;
                // A validation failure is thrown as a warning and shown by the catch below. The
                // dialog stays open, so the user can correct the values.
                if (!PdmUploadValidateHelper.ValidateProp(new List<BritezaObject>() { m_jobjProp }, out strValidateError))
                {
                    throw new ITMException(emErrorCodeLevel.ERROR_LEVEL_WARNING, strValidateError);
                }
           
                this.DialogResult = DialogResult.OK;
                this.Close();

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// btnCancel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Cancel asks for confirmation, and any answer other than Yes keeps the dialog
                // open.
                if (BritezaFormMessage.Show(this, "是否确定取消？", emMessageType.Information_YESNO) != DialogResult.Yes)
                {
                    return;
                }
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
    }
}
