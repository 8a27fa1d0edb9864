/*
 * Turns the tab, panel and item lists held in mgr into a ribbon, and offers menu commands to edit,
 * back up and save that configuration. On load, mgr reads RibbonSetting.xml, InitData creates
 * fresh button lists, and InitRibbon walks each tab's panels and items, building a RibbonTab,
 * RibbonPanel and RibbonButton for each. A panel is attached only if it produced a button, and a
 * tab only if it gained a panel. Each button keeps its RibbonItemData in Tag and opens
 * FormUpdateDelete when clicked. Closing the form asks whether to save mgr back to the XML file.
 */
using Briteza.Base.CommonUI;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Pdm.Configuration;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Briteza.Pdm.CommonUI
{
    public partial class MainForm : BritezaForm
    {
        /// <summary>
        /// Holds the configuration being edited; InitRibbon reads mgr.m_lstRibbonTab, so a
        /// ReadRibbonSettingXml call must come first.
        /// </summary>
        public MainMgr mgr = new MainMgr();
        public MainForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Set to the clicked button just before FormUpdateDelete opens, so while that dialog runs
        /// it refers to the button whose Tag holds the item being edited.
        /// </summary>
        public RibbonButton ribbonBtn;
        /// <summary>
        /// Rebuilds the ribbon after mgr's data changes. Clearing Tabs first keeps the old tabs
        /// from staying beside the new ones. InitData must come before InitRibbon, because building
        /// buttons appends to the lists that InitData creates.
        /// </summary>
        public void RefreshData()
        {
            ribbonMain.Tabs.Clear();
            InitData();
            InitRibbon(ribbonMain, this);
        }
        public void InitData()
        {
            m_lstInitTriggerRibbonBtn = new List<RibbonButton>();
            m_lstAllRibbonBtn = new List<RibbonButton>();
        }

        /// <summary>
        /// Buttons whose item has both IsEmbedTab and InitShow set; m_lstAllRibbonBtn receives
        /// every button, but separators go into neither list.
        /// </summary>
        IList<RibbonButton> m_lstInitTriggerRibbonBtn;
        IList<RibbonButton> m_lstAllRibbonBtn;
        // RibbonPanels 和他们配对的RibbonTab的集合
        Dictionary<RibbonPanel, RibbonTab> m_dicMatchPanelTab;

        /// <summary>
        /// Adds one tab per entry of mgr.m_lstRibbonTab while the wait helper steps per item.
        /// Finish runs before each rethrow and after the loop, so the wait display closes whether
        /// building succeeds or fails.
        /// </summary>
        public void InitRibbon(Ribbon _ribbon, Form _form)
        {
            m_bMainRibbon = _ribbon;

            WaitHelper m_waitHelper = new WaitHelper();
            m_waitHelper.ResetMsg("请稍候，正在加载界面...");
            try
            {
                m_dicMatchPanelTab = new Dictionary<RibbonPanel, RibbonTab>();

                foreach (RibbonTabData _tab in mgr.m_lstRibbonTab)
                {
                    _AddRibbonTab(_tab, _ribbon, m_waitHelper);
                }
                m_bMainRibbon.ActivateNextTab();

            }
            catch (ITMException)
            {
                m_waitHelper.Finish();
                throw;
            }
            catch (Exception)
            {
                m_waitHelper.Finish();
                throw;
            }

            m_waitHelper.Finish();
        }



        /// <summary>
        /// Adds the tab to the ribbon only if at least one of its panels was added, and returns
        /// that flag; a tab whose panels all end up empty is discarded with them.
        /// </summary>
        bool _AddRibbonTab(RibbonTabData _tabData, Ribbon _ribbon,
            WaitHelper _waitHelper)
        {
            bool bAnyTabPanelAdd = false;

            // 创建tab
            RibbonTab _newTab = new RibbonTab();
            _newTab.Tag = _tabData;
            _newTab.Text = _tabData.m_strDisplayName;

            // 创建相应的tab的panel
            foreach (RibbonPanelData _tabpanelData in _tabData.m_lstRibbonPanel)
            {
                if (_AddRibbonTabPanel(_tabData, _tabpanelData, _ribbon, _newTab, _waitHelper))
                {
                    if (!bAnyTabPanelAdd)
                    {
                        bAnyTabPanelAdd = true;
                    }
                }
            }

            if (bAnyTabPanelAdd)
            {
                _ribbon.Tabs.Add(_newTab);
            }

            return bAnyTabPanelAdd;
        }

        // 创建tab下的panel，放panel对应的按钮
        bool _AddRibbonTabPanel(RibbonTabData _tabData, RibbonPanelData _tabpanelData, Ribbon _ribbon,
            RibbonTab _ribbonTab, WaitHelper _waitHelper)
        {
            bool bAnyItemAdd = false;

            // 创建panel
            RibbonPanel _newPanel = new RibbonPanel();
            _newPanel.Tag = _tabpanelData;
            _newPanel.ButtonMoreVisible = false;
            _newPanel.Text = _tabpanelData.m_strDisplayName;

            // 创建相应的panel下的按钮
            foreach (RibbonItemData _tabPanelItemData in _tabpanelData.m_lstRibbonItem)
            {
                if (_AddRibbonTabPanelItem(_tabData, _tabPanelItemData, _ribbon, _newPanel))
                {
                    if (!bAnyItemAdd)
                    {
                        bAnyItemAdd = true;
                    }
                }
                // Steps once per item, separators included, so progress tracks the item count
                // rather than the number of buttons made.
                _waitHelper.StepIt();
            }

            // 添加panel
            if (bAnyItemAdd)
            {
                // A panel whose items were all separators got false from every item and is dropped
                // here, separators and all; for items [分隔符, A] the A button sets the flag and the
                // panel is kept.
                _ribbonTab.Panels.Add(_newPanel);
            }

            return bAnyItemAdd;
        }

        /// <summary>
        /// An item whose InterName is 分隔符 becomes a separator and returns false; any other item
        /// becomes a 32×32 button with an icon, the shared click handler and its data in Tag, and
        /// returns true.
        /// </summary>
        bool _AddRibbonTabPanelItem(RibbonTabData _tabData, RibbonItemData _tabPanelItemData, Ribbon _ribbon,
            RibbonPanel _ribbonPanel)
        {
            if (_tabPanelItemData.m_strInterName.Equals("分隔符"))
            {
                RibbonSeparator separa = new RibbonSeparator();
                _ribbonPanel.Items.Add(separa);
                return false;
            }
            // Icons are looked up per tab: with image path P, tab InterName Base and item
            // InterName Open, the file sought is P\Ribbon\Base\Open.png; if it is absent,
            // unknown.png from the icon manager's path is used.
            string imagePathExt = SinglePathMgr.GetInstance().GetImagePath_App() + "\\Ribbon\\" + _tabData.m_strInterName + "\\";
            RibbonButton _newbutton = new RibbonButton();
            _newbutton.Text = _tabPanelItemData.m_strDisplayName;
            _newbutton.Tag = _tabPanelItemData;// 此按钮的配置信息
            string _strImagePath = _tabPanelItemData.m_strInterName;
            _ = _tabPanelItemData.m_strInterName;
            string imagePath = imagePathExt + _strImagePath + ".png";
            FileStream fs;
            if (!File.Exists(imagePath))
            {
                fs = new FileStream(SingleIconMgr.GetInstance().GetImagePath() + "\\unknown.png", FileMode.Open, FileAccess.Read);
            }
            else
            {
                fs = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
            }
            // The file is copied into memory and its stream closed before decoding from a
            // MemoryStream, because GDI+ keeps the source stream for the image's lifetime;
            // decoding from the copy leaves the file unlocked.
            int byteLen = (int)fs.Length;
            byte[] btImgF = new byte[byteLen];
            fs.Read(btImgF, 0, byteLen);
            fs.Close();
            System.Drawing.Image img = System.Drawing.Image.FromStream(new MemoryStream(btImgF));
            Size mysize = new Size(32, 32);
            Bitmap mynewimg = new Bitmap(img, mysize);
            _newbutton.Image = mynewimg;
            _newbutton.SmallImage = mynewimg;

            _newbutton.Click += new EventHandler(RibbonBtnCommon_Click);
            _ribbonPanel.Items.Add(_newbutton);
            if (_tabPanelItemData.m_bIsEmbedTab && _tabPanelItemData.m_bInitShow)
            {
                m_lstInitTriggerRibbonBtn.Add(_newbutton);
            }
            m_lstAllRibbonBtn.Add(_newbutton);

            return true;
        }

        /// RibbonButton 点击，弹出修改删除窗口
        void RibbonBtnCommon_Click(object sender, EventArgs e)
        {
            try
            {
                // The cast uses as, so ribbonBtn is null if the click came from something other
                // than a RibbonButton.
                ribbonBtn = sender as RibbonButton;
                frm = new FormUpdateDelete();
                frm.Owner = this;
                frm.ShowDialog();
            }
            catch (Base.Global.ITMException ex)
            {
                BritezaFormMessage.Show(this, ex.Message);
            }
            catch (System.Exception ex)
            {
                BritezaFormMessage.Show(this, ex.Message);
            }
        }

        private FormUpdateDelete frm;

        /// <summary>
        /// A missing file makes ReadRibbonSettingXml return false with an empty list, and the
        /// return value is not checked here, so the form opens with no tabs. Any exception is shown
        /// as a message rather than stopping the load.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                string path = SinglePathMgr.GetInstance().GetBasePath_App();
                path += "\\RibbonSetting.xml";
                mgr.ReadRibbonSettingXml(path);
                InitData();
                InitRibbon(ribbonMain, this);
                this.ribbonMain.Show();
            }
            catch (System.Exception ex)
            {
                BritezaFormMessage.Show(this, ex.Message);
            }
        }

        /// <summary>
        /// Answering No skips the save. An exception from saving is shown, and because e.Cancel is
        /// never set, the form still closes.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (MessageBox.Show("退出前是否保存数据", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.Yes)
                {
                    mgr.SaveRibbonSettingXml();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void 退出_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show("是否退出系统", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.Yes)
                {
                    System.Windows.Forms.Application.Exit();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void 预览_Click(object sender, EventArgs e)
        {
            try
            {
                SingleRibbonMgr.GetInstance().ReloadData();
                FormMainRibbon frm = new FormMainRibbon();
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex.Message);
            }
        }

        private void 切换模块_Click(object sender, EventArgs e)
        {
            // Closing goes through MainForm_FormClosing, so the save prompt appears here too.
            this.Close();
        }

        private void 切换用户_Click(object sender, EventArgs e)
        {
            try
            {
                FormLogin frm = new FormLogin(false, null);
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// RibbonSetting.backup holds the file as it was before the last SaveRibbonSettingXml call.
        /// Loading it replaces mgr's lists, so a later save writes that older data back to
        /// RibbonSetting.xml.
        /// </summary>
        private void 读取备份文件_Click(object sender, EventArgs e)
        {
            try
            {
                string path = SinglePathMgr.GetInstance().GetCachePath_App();
                path += "\\RibbonSetting.backup";
                mgr.ReadRibbonSettingXml(path);
                RefreshData();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void 添加项目_Click(object sender, EventArgs e)
        {
            try
            {
                Form frm = new FormAdd();
                frm.Owner = this;
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Saves without a prompt; each save first overwrites the backup with the current file.
        /// </summary>
        private void 保存_Click(object sender, EventArgs e)
        {
            try
            {
                mgr.SaveRibbonSettingXml();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
    }
}
