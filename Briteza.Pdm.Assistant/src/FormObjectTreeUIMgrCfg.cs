/*
 * Builds the structure-tree UI configuration window. On Load it fills three shared collections: a
 * fixed catalogue of list items keyed by "tree area", a list of three structure trees, and a map
 * from each tree to its two areas. It then creates one FormObjectTreeArea per tree inside a new
 * tab and hands the same collections to each one. The tab change handler records the selected
 * tab's caption. Save walks the sub forms and sends each one's m_allOperation graph through
 * WebPersistenceMgr.BatchDo, and Cancel only closes. Two more buttons, after a Yes confirmation,
 * ask WebObjectUICfgMgr to store the current configuration as the initial setting or to reset to
 * it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.CommonUI;
using Briteza.Base.SecDevControl;
using Briteza.Base.FormsEx;
using Briteza.Base.ObjectRef;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.WebServiceMgr;

using Briteza.Pdm.Global;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Pdm.EngineIntegration;
using Briteza.Pdm.WebServiceMgr.UserMgrWeb;
using Briteza.Pdm.FormsEx;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.Configuration;

using Briteza.Workflow.CommonDataInfo;

using HZH_Controls;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Briteza.Pdm.Assistant
{
    /// <summary>
    /// Administration window with one tab per structure tree, each holding a FormObjectTreeArea sub
    /// form for its relation and property areas.
    /// </summary>
    public class FormObjectTreeUIMgrCfg : BritezaForm
    {
        #region 属性与构造函数
        /// <summary>
        /// 结构树集合
        /// </summary>
        public List<string> m_structures;

        /// <summary>
        /// 结构树与区域的对应关系
        /// </summary>
        public Dictionary<string, List<string>> m_structure2Areas;

        /// <summary>
        /// 区域中的列表项数据
        /// </summary>
        /// <remarks>  Key = "结构树 区域"  </remarks>
        public Dictionary<string, List<ListNode>> m_dic;

        /// <summary>
        /// 各标签中的子窗体
        /// </summary>
        private List<FormObjectTreeArea> m_subForms;

        /// <summary>
        /// 当前选中的标签
        /// </summary>
        private string m_selectedTabPage = "产品结构树";
        #endregion

        #region Form事件
        /// <summary>
        /// 构造函数
        /// </summary>
        public FormObjectTreeUIMgrCfg()
        {
            try
            {
                // The wait cursor covers designer setup, and finally restores it even when setup
                // fails.
                this.Cursor = Cursors.WaitCursor;
                InitializeComponent();
                // Returning here does not skip the finally block; the cursor is reset before the
                // constructor ends.
                return;
            }
            catch (Exception ex)
            {
                // The error is shown and not rethrown, so the form can still be created with
                // incomplete setup.
                BritezaFormMessage.Show(this, ex);
                return;
            }
            finally
            {
                // The cursor is set to Default rather than to whatever it was before the
                // constructor changed it.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 窗口初始化
        /// </summary>
        private void FormObjectTreeUIMgrCfgTest_Load(object sender, EventArgs e)
        {
            // Order matters: _InitializeStructure2Areas iterates m_structures, and
            // _InitializeTabPage hands m_dic and m_structure2Areas to every sub form, so each step
            // needs the ones before it.
            _InitializeDic();                           // 初始化区域中的列表项数据
            // This builds m_structures, which both later steps loop over, so the number and order
            // of tabs come from this list.
            _InitializeStructures();                    // 初始化结构树集合
            _InitializeStructure2Areas();               // 初始化结构树与区域的对应关系
            _InitializeTabPage();                       // 初始化标签
        }
        #endregion

        #region 数据成员
        /// <summary>
        /// 初始化区域中的列表项数据
        /// </summary>
        private void _InitializeDic()
        {
            // 重复添加
            if (m_dic != null)
            {
                // A second call returns quietly, while the two initializers after it throw on a
                // repeat. A second Load would still fail at _InitializeStructures.
                return;
            }

            // 初始化产品结构树区域
            m_dic = new Dictionary<string, List<ListNode>>();

            //关联区域
            string key = "产品结构树 关联区域";
            // Keys are a structure name from _InitializeStructures, one space, then an area name
            // from _InitializeStructure2Areas. Dictionary.Add throws on a duplicate key, so each
            // pair may appear only once.
            m_dic.Add(key, new List<ListNode>());
            // Each ListNode gets three strings: an identifier, a caption, and a value such as
            // PdmFolder or PlmPart. The general row uses "*通用" in that third place. This relation
            // area of the product tree has 9 rows.
            m_dic[key].Add(new ListNode("PDM_PrdTree_Area_Default", "通用", "*通用"));
            m_dic[key].Add(new ListNode("PDM_PrdTree_Area_Folder", "文件夹", "PdmFolder"));
            m_dic[key].Add(new ListNode("PDM_PrdTree_Area_ProductClassification", "产品大类", "PlmProductClassification"));
            m_dic[key].Add(new ListNode("PDM_PrdTree_Area_Product", "产品", "PlmProduct"));
            m_dic[key].Add(new ListNode("PDM_PrdTree_Area_Part", "零件", "PlmPart"));
            m_dic[key].Add(new ListNode("PDM_PrdTree_Area_Folder_Type1", "产品文件夹", "PdmDocumentRev"));
            m_dic[key].Add(new ListNode("PDM_PrdTree_Area_Drawing", "图纸", "PdmDrawingRev"));
            m_dic[key].Add(new ListNode("PDM_PrdTree_Area_CappDocument", "工艺文档", "PdmCappDocumentRev"));
            m_dic[key].Add(new ListNode("PDM_PrdTree_Area_3DDocument", "3D文档", "Pdm3DDocumentRev"));
            //属性区域
            key = "产品结构树 属性区域";
            // The product tree's property area has 6 rows, which is fewer than its relation area.
            m_dic.Add(key, new List<ListNode>());
            m_dic[key].Add(new ListNode("PDM_PrdTree_Prop_Default", "通用", "*通用"));
            m_dic[key].Add(new ListNode("PDM_PrdTree_Prop_Document", "文档", "PdmDocumentRev"));
            m_dic[key].Add(new ListNode("PDM_PrdTree_Prop_Part", "零件", "PlmPart"));
            m_dic[key].Add(new ListNode("PDM_PrdTree_Prop_Drawing", "图纸", "PdmDrawingRev"));
            m_dic[key].Add(new ListNode("PDM_PrdTree_Prop_CappDocument", "工艺文档", "PdmCappDocumentRev"));
            m_dic[key].Add(new ListNode("PDM_PrdTree_Prop_3DDocument", "3D文档", "Pdm3DDocumentRev"));

            // 初始化文件夹结构树区域
            //关联区域
            key = "文件夹结构树 关联区域";
            // The folder tree's relation area has only the general row and the folder row.
            m_dic.Add(key, new List<ListNode>());
            m_dic[key].Add(new ListNode("PDM_FolderTree_Area_Default", "通用", "*通用"));
            m_dic[key].Add(new ListNode("PDM_FolderTree_Area_Folder", "文件夹", "PdmFolder"));
            //属性区域
            key = "文件夹结构树 属性区域";
            // The folder tree's property area has 6 rows. It covers folders and documents and has
            // no part row.
            m_dic.Add(key, new List<ListNode>());
            m_dic[key].Add(new ListNode("PDM_FolderTree_Prop_Default", "通用", "*通用"));
            m_dic[key].Add(new ListNode("PDM_FolderTree_Prop_Folder", "文件夹", "PdmFolder"));
            m_dic[key].Add(new ListNode("PDM_FolderTree_Prop_Document", "文档", "PdmDocumentRev"));
            m_dic[key].Add(new ListNode("PDM_FolderTree_Prop_Drawing", "图纸", "PdmDrawingRev"));
            m_dic[key].Add(new ListNode("PDM_FolderTree_Prop_CappDocument", "工艺文档", "PdmCappDocumentRev"));
            m_dic[key].Add(new ListNode("PDM_FolderTree_Prop_3DDocument", "3D文档", "Pdm3DDocumentRev")); 

            // 初始化文档结构树区域
            //关联区域
            key = "文档结构树 关联区域";
            // The document tree's identifiers lack the tree prefix the other two use. Its relation
            // area has 2 rows.
            m_dic.Add(key, new List<ListNode>());
            m_dic[key].Add(new ListNode("PDM_Area_Default", "通用", "*通用"));
            m_dic[key].Add(new ListNode("PDM_Area_Folder", "文件夹", "PdmFolder"));
            //属性区域
            key = "文档结构树 属性区域";
            // This is the last of the 6 keys, which is 3 trees times 2 areas. These are exactly
            // the pairs _InitializeStructure2Areas produces from m_structures and its area array.
            m_dic.Add(key, new List<ListNode>());
            m_dic[key].Add(new ListNode("PDM_ObjProp_Default", "通用", "*通用"));
            m_dic[key].Add(new ListNode("PDM_ObjProp_文件夹", "文件夹", "PdmFolder"));
            m_dic[key].Add(new ListNode("PDM_ObjProp_文档", "文档", "PdmDocumentRev"));
            m_dic[key].Add(new ListNode("PDM_ObjProp_零件", "零件", "PlmPart"));
        }
 
        /// <summary>
        /// 初始化结构树集合
        /// </summary>
        private void _InitializeStructures()
        {
            if ( m_structures != null )
            {
                // Runs once per form. A second call would rebuild the list that tabs and area
                // mappings were built from.
                throw new Exception("重复添加结构树，请联系开发人员");
            }

            // 结构树集合
            m_structures = new List<string>();
            // The first entry must be "产品结构树", because m_selectedTabPage starts with that value
            // before any tab change event runs.
            m_structures.Add( "产品结构树" );
            m_structures.Add( "文件夹结构树" );
            m_structures.Add( "文档结构树" );
        }

        /// <summary>
        /// 初始化结构树与区域的对应关系
        /// </summary>
        private void _InitializeStructure2Areas()
        {
            // Like _InitializeStructures, this throws on a second call instead of rebuilding the
            // map the sub forms already hold.
            if (m_structure2Areas != null)
            {
                throw new Exception("重复添加结构树与区域的对应关系，请联系开发人员");
            }

            // 结构树与区域的对应关系
            m_structure2Areas = new Dictionary<string, List<string>>();

            // 需要添加的区域
            string[] areas = new string[] { "关联区域", "属性区域" };

            // 添加
            foreach( string structure in m_structures )
            {
                // Each structure gets its own copy of the area list, so changing one structure's
                // areas leaves the others unchanged.
                m_structure2Areas.Add( structure, new List<string>( areas ) );
            }
        }

        /// <summary>
        /// 初始化标签
        /// </summary>
        private void _InitializeTabPage()
        {
            // Sub forms are stored in the same order as m_structures and the tabs, one per
            // structure.
            m_subForms = new List<FormObjectTreeArea>();

            // 遍历结构树
            foreach ( string structure in m_structures )
            {
                // 添加新标签
                UltraTab tab = this.ultraTabControl1.Tabs.Add();

                // 添加子窗体
                FormObjectTreeArea subForm = new FormObjectTreeArea( structure, m_dic, m_structure2Areas );

                // Fill makes the sub form take the whole tab page once it is added to that page's
                // controls.
                subForm.Dock = DockStyle.Fill;
                subForm.Show();
                // A form added to a control's Controls must not be top level, otherwise
                // Controls.Add throws. This assignment has to stay before the tab page add.
                subForm.TopLevel = false;
                // Appending here keeps m_subForms in tab order, and btnSaveChange_Click relies on
                // that order when it sends batches.
                m_subForms.Add( subForm );
                tab.TabPage.Controls.Add( subForm );
                // The tab caption is the structure name itself, which the tab change handler
                // stores as the selected structure.
                tab.Text = structure;
            }
        }

        /// <summary>
        /// 标签切换事件
        /// </summary>
        private void ultraTabControl1_SelectedTabChanged( object sender, SelectedTabChangedEventArgs e )
        {
            // Holds a structure name, because each tab's text was set to its structure at
            // creation.
            this.m_selectedTabPage = e.Tab.Text;
        }

        /// <summary>
        /// Asks the server to store the current configuration as the new initial setting.
        /// </summary>
        private void btnSaveToFactorySetting_Click(object sender, EventArgs e)
        {
            // A server error is caught below and shown, so a failed call never leaves this handler
            // as an exception.
            try
            {
                // Nothing is sent unless the user answers Yes.
                if (MessageBox.Show("确定要将当前配置保存到初始化吗?", "提示", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    // The manager is created without a role argument for this one call.
                    new WebObjectUICfgMgr().ObjectUICfgUpdateFactorySetting();

                    // The success message is shown only if the server call returned without
                    // throwing.
                    BritezaFormMessage.Show(this, "保存到初始化成功!", emMessageType.窗口消息);         
                }
            }
            catch (Exception ex)
            {
                // Only the exception's message text is shown here. The constructor, by contrast,
                // passes the whole exception object.
                BritezaFormMessage.Show(this, ex.Message, emMessageType.窗口异常);
            }
        }

        /// <summary>
        /// Asks the server to reset the UI configuration to its initial setting.
        /// </summary>
        private void btnInitial_Click(object sender, EventArgs e)
        {
            // Same pattern as the save-to-initial button: confirm, call the server, and turn any
            // exception into a message.
            try
            {              
                // Initialization removes custom data, so it runs only after an explicit Yes.
                if (MessageBox.Show(
                    "初始化配置将会删除自定义数据，请谨慎操作！\n                     您确定要初始化吗？",
                    "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                {
                    // This is a server-side reset. It does not reload the tabs or collections
                    // already built in this window.
                    new WebObjectUICfgMgr().ObjectUICfgInit();
                    // Confirmation here uses a plain MessageBox, while the save-to-initial button
                    // uses BritezaFormMessage.
                    MessageBox.Show("初始化完成！");
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex.Message, emMessageType.窗口异常);
            }
        }
    
        /// <summary>
        /// Sends every tab's collected changes to the server as batches.
        /// </summary>
        private void btnSaveChange_Click(object sender, EventArgs e)
        {
            // One manager, created with a null role, is shared by every tab's BatchDo call below.
            WebPersistenceMgr webPersistenceMgr = new WebPersistenceMgr(null);

            // Unlike the other buttons, this handler has no try/catch and shows no result, so an
            // exception from BatchDo leaves the handler.
            foreach (FormObjectTreeArea subForm in m_subForms)
            {
                // The sub form's graph is read directly from its public field, and its contents
                // are whatever that sub form has collected so far.
                BritezaGraph allOperation = subForm.m_allOperation;
                // Each tab's pending operations go out in a separate BatchDo call, in tab order.
                // If one call throws, the loop stops and the tabs before it have already been
                // sent.
                webPersistenceMgr.BatchDo(null, allOperation, true);
            }
        }

        /// <summary>
        /// The window closes without asking for confirmation, even if sub forms hold operations
        /// that were never sent.
        /// </summary>
        private void btnNotSaveChange_Click(object sender, EventArgs e)
        {
            // Closes without sending any sub form's pending operations.
            this.Close();
        }
        #endregion

        #region 窗体设计器生成的代码
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelButton;
        private System.Windows.Forms.Button btnSaveToFactorySetting;
        private System.Windows.Forms.Button btnInitial;
        private System.Windows.Forms.Button btnNotSaveChange;
        private System.Windows.Forms.Button btnSaveChange;
        private System.Windows.Forms.Panel panelTop;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
        /// <summary>
        /// This shared page belongs to the designer. The per-structure tab pages are added at run
        /// time in _InitializeTabPage.
        /// </summary>
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose (disposing true), not during
            // finalization. base.Dispose runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// panelTop (Fill) is added before panelButton (Bottom). The control added later docks
        /// first, so the button bar takes the bottom 44 pixels and the tab control fills the rest.
        /// The Load handler is wired here, which means tabs appear only after Load runs.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.panelButton = new System.Windows.Forms.Panel();
            this.btnNotSaveChange = new System.Windows.Forms.Button();
            this.btnSaveChange = new System.Windows.Forms.Button();
            this.btnInitial = new System.Windows.Forms.Button();
            this.btnSaveToFactorySetting = new System.Windows.Forms.Button();
            this.panelTop = new System.Windows.Forms.Panel();
            this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.panelButton.SuspendLayout();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButton
            // 
            this.panelButton.AutoSize = true;
            this.panelButton.Controls.Add(this.btnNotSaveChange);
            this.panelButton.Controls.Add(this.btnSaveChange);
            this.panelButton.Controls.Add(this.btnInitial);
            this.panelButton.Controls.Add(this.btnSaveToFactorySetting);
            this.panelButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButton.Location = new System.Drawing.Point(0, 455);
            this.panelButton.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.panelButton.Name = "panelButton";
            this.panelButton.Size = new System.Drawing.Size(913, 44);
            this.panelButton.MinimumSize = new System.Drawing.Size(0, 44);   // Mono 计算 AutoSize 面板大小时不计只锚定在底边的按钮，面板会缩成 0 高
            this.panelButton.TabIndex = 8;
            // 
            // btnNotSaveChange
            // 
            this.btnNotSaveChange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNotSaveChange.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.btnNotSaveChange.Font = new System.Drawing.Font("宋体", 12F);
            this.btnNotSaveChange.Location = new System.Drawing.Point(787, 5);
            this.btnNotSaveChange.Margin = new System.Windows.Forms.Padding(4);
            this.btnNotSaveChange.Name = "btnNotSaveChange";
            this.btnNotSaveChange.Size = new System.Drawing.Size(120, 36);
            this.btnNotSaveChange.TabIndex = 9;
            this.btnNotSaveChange.Text = "取消";
            this.btnNotSaveChange.UseVisualStyleBackColor = false;
            this.btnNotSaveChange.Click += new System.EventHandler(this.btnNotSaveChange_Click);
            // 
            // btnSaveChange
            // 
            this.btnSaveChange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveChange.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.btnSaveChange.Font = new System.Drawing.Font("宋体", 12F);
            this.btnSaveChange.Location = new System.Drawing.Point(649, 5);
            this.btnSaveChange.Margin = new System.Windows.Forms.Padding(4);
            this.btnSaveChange.Name = "btnSaveChange";
            this.btnSaveChange.Size = new System.Drawing.Size(120, 36);
            this.btnSaveChange.TabIndex = 8;
            this.btnSaveChange.Text = "保存";
            this.btnSaveChange.UseVisualStyleBackColor = false;
            this.btnSaveChange.Click += new System.EventHandler(this.btnSaveChange_Click);
            // 
            // btnInitial
            // 
            this.btnInitial.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnInitial.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.btnInitial.Font = new System.Drawing.Font("宋体", 12F);
            this.btnInitial.Location = new System.Drawing.Point(-7, 4);
            this.btnInitial.Margin = new System.Windows.Forms.Padding(4);
            this.btnInitial.Name = "btnInitial";
            this.btnInitial.Size = new System.Drawing.Size(127, 36);
            this.btnInitial.TabIndex = 7;
            this.btnInitial.Text = "初始化";
            this.btnInitial.UseVisualStyleBackColor = false;
            this.btnInitial.Click += new System.EventHandler(this.btnInitial_Click);
            // 
            // btnSaveToFactorySetting
            // 
            this.btnSaveToFactorySetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSaveToFactorySetting.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.btnSaveToFactorySetting.Font = new System.Drawing.Font("宋体", 12F);
            this.btnSaveToFactorySetting.Location = new System.Drawing.Point(126, 5);
            this.btnSaveToFactorySetting.Margin = new System.Windows.Forms.Padding(4);
            this.btnSaveToFactorySetting.Name = "btnSaveToFactorySetting";
            this.btnSaveToFactorySetting.Size = new System.Drawing.Size(120, 36);
            this.btnSaveToFactorySetting.TabIndex = 6;
            this.btnSaveToFactorySetting.Text = "保存初始化";
            this.btnSaveToFactorySetting.UseVisualStyleBackColor = false;
            this.btnSaveToFactorySetting.Click += new System.EventHandler(this.btnSaveToFactorySetting_Click);
            // 
            // panelTop
            // 
            this.panelTop.AutoSize = true;
            this.panelTop.Controls.Add(this.ultraTabControl1);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(913, 455);
            this.panelTop.TabIndex = 9;
            // 
            // ultraTabControl1
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTabControl1.Appearance = appearance1;
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabControl1.Font = new System.Drawing.Font("宋体", 12F);
            this.ultraTabControl1.ImageTransparentColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.ultraTabControl1.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControl1.Size = new System.Drawing.Size(913, 455);
            this.ultraTabControl1.TabIndex = 0;
            this.ultraTabControl1.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.Office2007;
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Font = new System.Drawing.Font("宋体", 12F);
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(1, 20);
            this.ultraTabSharedControlsPage1.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(911, 434);
            // 
            // FormObjectTreeUIMgrCfg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(913, 499);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelButton);
            this.Margin = new System.Windows.Forms.Padding(2, 1, 2, 1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(539, 413);
            this.Name = "FormObjectTreeUIMgrCfg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "对象树界面配置";
            this.Load += new System.EventHandler(this.FormObjectTreeUIMgrCfgTest_Load);
            this.panelButton.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
