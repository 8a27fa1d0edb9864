/*
 * Edits one object's properties in a property grid and saves them through the web persistence
 * layer. The constructor stores the object and the grid's configuration name. On load, the grid is
 * configured from that name and filled from the object. On OK, each grid property is copied back
 * onto the object as a string. The object is then stored when its id is 0 or updated otherwise,
 * and the dialog closes with OK; any failure shows a message and leaves it open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.ObjectRef;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.CommonUI;
using Briteza.Base.Object;

namespace Briteza.Pdm.BusinessModule
{
    public partial class FormPersonInfoMgr : BritezaForm
    {
        /// <summary>
        /// This is the same instance the caller passed in, so the values and id written on save are
        /// visible to the caller after the dialog closes.
        /// </summary>
        private BritezaObject m_objCur = null;
        private string m_strXmlCfgName = null;

        public FormPersonInfoMgr(BritezaObject _objCur, string _strXmlCfgName)
        {
            InitializeComponent();
            m_objCur = _objCur;
            m_strXmlCfgName = _strXmlCfgName;
        }

        private void FormPersonInfoMgr_Load(object sender, EventArgs e)
        {
            try
            {
                string strName = "";
                MetaDictionary.GetInstance().GetClassDisplayName(m_objCur.type, ref strName);
                // An id of 0 marks an object not yet persisted; both the title here and the save
                // path in btnOK_Click branch on it.
                if (m_objCur.id == 0)
                {
                    this.Text = "【" + strName + "】 - 新建";
                }
                else
                {
                    this.Text = "【" + strName + "】 - 更新";
                }
                _InitPropGrid();
                propertyGrid.FillData(m_objCur,null);
            }
            catch (ITMException eItm)
            {
                BritezaFormMessage.Show(this, eItm);
                // A load failure closes the dialog with Cancel, so the caller sees it as not
                // saved.
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.Close();
            }
        }

        private void _InitPropGrid()
        {
            propertyGrid.Initialize(m_strXmlCfgName, null);
            propertyGrid.LineColor = Color.LightBlue;
            propertyGrid.AutoScaleMode = AutoScaleMode.Dpi;
            propertyGrid.PropertySort = PropertySort.NoSort;
            propertyGrid.setDefaultValue();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // When this check returns false, the click ends without saving and the dialog
                // stays open.
                if (!propertyGrid.DetectIsPropertyEmpty())
                    return;

                foreach (BritezaProperty _britezaProperty in (propertyGrid.SelectedObject as BritezaPropertyManageCls))
                {
                    m_objCur.SetPropVal(_britezaProperty.Name, _britezaProperty.GetKeyValue().ToString());
                }

                WebPersistenceMgr _webPersistenceMgr = new WebPersistenceMgr(null);
                if ( m_objCur.id == 0 )
                {
                    // The id returned by Store replaces 0, so the caller's object carries the new
                    // id.
                    m_objCur.id = _webPersistenceMgr.Store<BritezaObject>(m_objCur).id;
                    MessageBox.Show("新建成功!", "提示");
                }
                else
                {
                    m_objCur.id = _webPersistenceMgr.Update<BritezaObject>(m_objCur).id;
                    MessageBox.Show("更新成功!", "提示");
                }
            }
            catch (ITMException eItm)
            {
                BritezaFormMessage.Show(this, eItm);
                // A failed save keeps the dialog open with the edited values, so the user can
                // retry or cancel.
                return;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                return;
            }

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
    }
}
