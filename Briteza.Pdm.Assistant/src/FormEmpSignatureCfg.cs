/*
 * Shows every person in a searchable list and lets the user edit one person's signature text, font
 * and picture, then save those three properties to the server. Load fills the list, and each
 * item's Tag holds the person object. When the selection changes, that object becomes
 * m_selEmploree and _ShowEmpSignCfgDetail fills the input, the preview and the picture. The
 * picture is found through a SysFile lookup by the stored md5. Text, font, reset and delete edits
 * write onto m_selEmploree. A picked picture stays only as the preview path until Save. The two
 * change flags drive the unsaved-change prompts on switching and closing, and Save clears them
 * once Update returns.
 */
namespace Briteza.Pdm.Assistant
{
    using Infragistics.Win;
    using Infragistics.Win.UltraWinEditors;
    using Infragistics.Win.UltraWinListView;
    using Briteza.Base.CommonUI;
    using Briteza.Base.Configuration;
    using Briteza.Base.DataHandler;
    using Briteza.Base.FormsEx;
    using Briteza.Base.FunctionAssistant;
    using Briteza.Base.Global;
    using Briteza.Base.Object;
    using Briteza.Base.ObjectRef;
    using Briteza.Base.SecDevControl;
    using Briteza.Base.WebServiceMgr;
    using Briteza.Pdm.ObjectRef;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog for editing one employee's signature text, font and picture at a time. Edits are held
    /// on the selected object until Save sends them to the server.
    /// </summary>
    public class FormEmpSignatureCfg : BritezaForm
    {
        /// <summary>
        /// Designer container. Dispose releases it only when it is non-null.
        /// </summary>
        private IContainer components = null;
        private CheckBox cbExist;
        private BritezaButton btnDelPic;
        private BritezaButton btnUpdatePic;
        private BritezaButton btnReturnDefault;
        private BritezaButton btnFontSet;
        private BritezaButton btnEnter;
        private BritezaButton buttonCancel;
        private Label label1;
        private TextBox tbInputSign;
        private GroupBox groupBox1;
        private TextBox tbShowSignContent;
        private Label label2;
        private Panel panel1;
        private Label lbName;
        private Panel panel3;
        private Panel panel2;
        private Panel panelDetails;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private PictureBox picBoxShow;
        private GroupBox groupBox2;
        private UltraListView ultraLVEmps;
        private UltraTextEditor ultraTextEditorSearch;
        /// <summary>
        /// Null until a person is selected in the list.
        /// </summary>
        private BritezaObject m_selEmploree = null;
        /// <summary>
        /// Set by text or font edits, and cleared only by a successful save.
        /// </summary>
        private bool isContentChange = false;
        /// <summary>
        /// Set by picking a picture file, or by deleting a stored one. Cleared only after a
        /// successful save.
        /// </summary>
        private bool isPicChange = false;
        private const string m_strFont = "font";
        private const string m_strSignContent = "signContent";
        private const string m_strSignPicture = "signPicture";
        private const string m_strCachePath = "CachePath";

        public FormEmpSignatureCfg()
        {
            this.InitializeComponent();
            // Hides the name header and panel2, which holds both the detail fields and the
            // save/cancel bar, so only the list and search box are usable until a person is
            // picked.
            this._ContorlPanelVisiable(false);
        }

        public override bool IsRibbonItemShow()
        {
            return true;
        }

        /// <summary>
        /// Shows or hides the three panels together. panel3 sits inside panel2, so hiding panel2
        /// already hides the button bar as well.
        /// </summary>
        private void _ContorlPanelVisiable(bool _visiable)
        {
            this.panel1.Visible = _visiable;
            this.panel2.Visible = _visiable;
            this.panel3.Visible = _visiable;
        }

        /// <summary>
        /// Fills the detail controls from m_selEmploree's properties. The text and font are set
        /// first, then the picture, so an error in the picture lookup still leaves the text and
        /// font shown. The change flags are not touched here.
        /// </summary>
        private void _ShowEmpSignCfgDetail()
        {
            try
            {
                // Detached while the fields are loaded so that filling them in does not count as
                // an edit or write signContent back to the object. The finally block reattaches
                // it.
                this.tbInputSign.TextChanged -= new EventHandler(this.tbInputSignContent_TextChanged);
                if (this.m_selEmploree == null)
                {
                    // Resets only the input text and the tick. The preview font, colour and
                    // picture keep their previous values.
                    this._ClearDetail();
                }
                else
                {
                    this.tbInputSign.Text = this.m_selEmploree.GetPropVal("signContent");
                    Font font = null;
                    Color color = Color.Empty;
                    // The font property packs font and colour into one string. The helper fills
                    // both ref locals, which start as null and Color.Empty.
                    FontColorHelper.String2FontColor(this.m_selEmploree.GetPropVal("font"), ref font, ref color);
                    // If font and color are still null and Color.Empty here, the preview falls
                    // back to the font and colour it inherits from its container.
                    this.tbShowSignContent.Font = font;
                    this.tbShowSignContent.ForeColor = color;
                    // Copied by hand because the TextChanged handler that normally mirrors the
                    // text is detached at this point.
                    this.tbShowSignContent.Text = this.tbInputSign.Text;
                    string propVal = this.m_selEmploree.GetPropVal("signPicture");
                    // Ticked when an md5 is stored, whether or not the file is later found.
                    this.cbExist.Checked = !string.IsNullOrEmpty(propVal);
                    if (this.cbExist.Checked)
                    {
                        // Cleared before the lookup, so a missing SysFile record or local file
                        // leaves the preview empty instead of showing the previous person's
                        // picture.
                        this.picBoxShow.ImageLocation = null;
                        BritezaFilterItem item = new BritezaFilterItem();
                        item.op = emCONDITIONOP.EQ;
                        item.propName = "md5";
                        item.propValue = propVal;
                        // One equality filter on md5. If several SysFile records match, only the
                        // first is used below.
                        IList<BritezaObject> objectList = new WebQueryMgr(null).QueryObject<BritezaObject>("SysFile", new List<BritezaFilterItem>(new BritezaFilterItem[] { item }), null);
                        // A missing SysFile record is thrown out of this method to the caller's
                        // handler.
                        if ((objectList == null) || (objectList.Count == 0))
                        {
                            // By this point the text and font are already displayed. Only the
                            // picture stays empty.
                            throw new ITMException(emErrorCodeLevel.Error, string.Format("签名文件[Sys_File:md5={0}]丢失！", propVal));
                        }
                        // A missing local file is reported here, and loading goes on with the rest
                        // of the fields.
                        try
                        {
                            string strLocalPath = PdmDocumentItrRef.GetPostilFile(objectList[0], null);
                            if (string.IsNullOrEmpty(strLocalPath) || !File.Exists(strLocalPath))
                            {
                                throw new ITMException(emErrorCodeLevel.Error, string.Format("签名文件[key:{0}]丢失！", objectList[0].GetKeyString()));
                            }
                            // The PictureBox loads the image from this path, and Zoom mode fits it
                            // to the box.
                            this.picBoxShow.ImageLocation = strLocalPath;
                        }
                        catch (Exception exception3)
                        {
                            BritezaFormMessage.Show(this, exception3);
                        }
                    }
                    else
                    {
                        this.picBoxShow.ImageLocation = null;
                    }
                }
            }
            finally
            {
                // Runs even when the SysFile lookup throws, so typing in the input box is tracked
                // again afterwards.
                this.tbInputSign.TextChanged += new EventHandler(this.tbInputSignContent_TextChanged);
            }
        }

        /// <summary>
        /// Clears the picture only on the local object and in the preview. The server keeps the old
        /// md5 until Save sends the emptied property.
        /// </summary>
        private void btnDelPic_Click(object sender, EventArgs e)
        {
            try
            {
                this._VaildSelPerson();
                this.m_selEmploree.SetPropVal("signPicture", "");
                // A pending change is recorded if a saved picture existed, and a change that is
                // already pending is kept.
                this.isPicChange = this.isPicChange || this.cbExist.Checked;
                this.cbExist.Checked = false;
                this.picBoxShow.ImageLocation = null;
            }
            catch (Exception exception)
            {
                BritezaFormMessage.Show(this, exception);
            }
        }

        /// <summary>
        /// Order matters. A pending picture is uploaded first, so its md5 is on m_selEmploree
        /// before the three properties are copied into the update object. With no pending edits, it
        /// only reports that there is nothing to save.
        /// </summary>
        private void btnEnter_Click(object sender, EventArgs e)
        {
            try
            {
                this._VaildSelPerson();
                if (!this.isContentChange && !this.isPicChange)
                {
                    MessageBox.Show("未检测到修改!无需保存");
                }
                else
                {
                    // Upload only happens when the preview points at an existing local file. After
                    // a delete, ImageLocation is null, File.Exists returns false, and the emptied
                    // signPicture is saved as it is.
                    if (this.isPicChange && File.Exists(this.picBoxShow.ImageLocation))
                    {
                        this.Cursor = Cursors.WaitCursor;
                        BritezaObject obj3 = FileUploadHelper.RawUpload(this.picBoxShow.ImageLocation, null);
                        // The picture is stored by the uploaded file's md5. The detail view later
                        // looks it up by that md5 in SysFile.
                        this.m_selEmploree.SetPropVal("signPicture", obj3.GetPropVal("md5"));
                        this.cbExist.Checked = true;
                        this.Cursor = Cursors.Default;
                    }
                    // A new object with only id and type, plus the three signature properties, so
                    // the update sends just these fields.
                    BritezaObject persistenceObj = new BritezaObject(this.m_selEmploree.id, this.m_selEmploree.type);
                    persistenceObj.SetPropVal("signPicture", this.m_selEmploree.GetPropVal("signPicture"));
                    persistenceObj.SetPropVal("signContent", this.m_selEmploree.GetPropVal("signContent"));
                    persistenceObj.SetPropVal("font", this.m_selEmploree.GetPropVal("font"));
                    // If Update throws, the catch shows the error and both flags stay set. The
                    // local object, and a freshly uploaded md5, remain as edited.
                    new WebPersistenceMgr(null).Update<BritezaObject>(persistenceObj);
                    BritezaFormMessage.Show(this, "保存完毕！", emMessageType.Information);
                    // The flags are cleared only after Update returns. If the save throws, they
                    // stay set and closing or switching still warns.
                    this.isContentChange = false;
                    this.isPicChange = false;
                }
            }
            catch (Exception exception)
            {
                BritezaFormMessage.Show(this, exception);
            }
        }

        /// <summary>
        /// Opens the font dialog preset with the preview's current font and colour. Only a real
        /// difference in the serialized result is written to the object.
        /// </summary>
        private void btnFontSet_Click(object sender, EventArgs e)
        {
            try
            {
                this._VaildSelPerson();
                FormFontSelect select = new FormFontSelect();
                select.SetFont(this.tbShowSignContent.Font);
                select.SetColor(this.tbShowSignContent.ForeColor);
                // Initialised because a ref argument must be definitely assigned before the call.
                string strFontStyle = "";
                // Snapshot of the current font and colour string, used to tell whether the dialog
                // actually changed anything.
                FontColorHelper.FontColor2String(this.tbShowSignContent.Font, this.tbShowSignContent.ForeColor, ref strFontStyle);
                if (select.ShowDialog() == DialogResult.OK)
                {
                    // The preview takes the chosen font even when the serialized string turns out
                    // unchanged.
                    this.tbShowSignContent.Font = select.GetFont();
                    this.tbShowSignContent.ForeColor = select.GetColor();
                    string newStrFontStyle = "";
                    FontColorHelper.FontColor2String(this.tbShowSignContent.Font, this.tbShowSignContent.ForeColor, ref newStrFontStyle);
                    // Font and isContentChange are touched only when the serialized string
                    // differs. Pressing OK without a change marks nothing.
                    if (strFontStyle != newStrFontStyle)
                    {
                        this.m_selEmploree.SetPropVal("font", newStrFontStyle);
                        this.isContentChange = true;
                    }
                }
            }
            catch (Exception exception)
            {
                BritezaFormMessage.Show(this, exception);
            }
        }

        /// <summary>
        /// Resets the font only. The signature text and the picture are left unchanged.
        /// </summary>
        private void btnReturnDefault_Click(object sender, EventArgs e)
        {
            try
            {
                this._VaildSelPerson();
                // Reloads the text from the selected object's properties, which already hold any
                // text edits made here, because TextChanged writes through.
                this.tbInputSign.Text = this.m_selEmploree.GetPropVal("signContent");
                // The default is no stored font: the preview falls back to the form's font and
                // colour. A change is marked only when a font was stored.
                this.isContentChange |= !string.IsNullOrEmpty(this.m_selEmploree.GetPropVal("font"));
                this.m_selEmploree.SetPropVal("font", "");
                this.tbShowSignContent.Font = null;
                this.tbShowSignContent.ForeColor = Color.Empty;
            }
            catch (Exception exception)
            {
                BritezaFormMessage.Show(this, exception);
            }
        }

        /// <summary>
        /// Lets the user pick an image file to preview. Cancelling the dialog changes nothing.
        /// </summary>
        private void btnUpdatePic_Click(object sender, EventArgs e)
        {
            try
            {
                this._VaildSelPerson();
                // The start folder is the one cached by the last pick, if any.
                OpenFileDialog dialog = new OpenFileDialog {
                    InitialDirectory = MemoryCacheHelper.GetMemoryCache<string>("CachePath")
                };
                // The dialog only accepts an existing file. Save checks File.Exists again before
                // uploading.
                dialog.CheckFileExists = true;
                dialog.Filter = "签名图片 (*.png)|*.png|签名图片 (*.jpg)|*.jpg|所有文件 (*.*)|*.*";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    string fileName = dialog.FileName;
                    // The picked file is only previewed. It is uploaded on save.
                    this.picBoxShow.ImageLocation = fileName;
                    // Remembers the folder so the next file dialog opens there.
                    MemoryCacheHelper.AddMemoryCache("CachePath", Path.GetDirectoryName(fileName), true);
                    // Set without comparing against the stored picture, so picking the same image
                    // again still counts as a change.
                    this.isPicChange = true;
                }
            }
            catch (Exception exception)
            {
                BritezaFormMessage.Show(this, exception);
            }
        }

        /// <summary>
        /// Close raises FormClosing, so unsaved edits still trigger the confirmation from there.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                base.Close();
            }
            catch (Exception exception)
            {
                BritezaFormMessage.Show(this, exception);
            }
        }

        /// <summary>
        /// Runs for every close path, including the Cancel button and the window's close box.
        /// </summary>
        private void FormEmpSignatureCfg_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Answering No cancels the close. Any other answer lets it close and loses the
                // edits.
                if ((this.isContentChange || this.isPicChange) && (BritezaFormMessage.Show(this, "配置未保存，是否关闭？", emMessageType.Question) == DialogResult.No))
                {
                    e.Cancel = true;
                }
            }
            catch (Exception exception)
            {
                BritezaFormMessage.Show(this, exception);
            }
        }

        /// <summary>
        /// Queries the server when the form loads, before any selection can happen.
        /// </summary>
        private void FormEmpSignatureCfg_Load(object sender, EventArgs e)
        {
            try
            {
                // Loads every SysPerson with no filter.
                IList<BritezaObject> list = new WebQueryMgr(null).QueryObject<BritezaObject>("SysPerson", null, null);
                // Cleared first, so the list holds exactly the rows from this query.
                this.ultraLVEmps.Items.Clear();
                // If the query returns null, foreach throws a NullReferenceException, which the
                // catch below shows.
                foreach (BritezaObject obj2 in list)
                {
                    // Tag carries the person object that the selection handler reads back.
                    UltraListViewItem item = new UltraListViewItem {
                        Value = new BritezaObjectRef(obj2).GetLabel(),
                        Tag = obj2,
                        Appearance = { Image = new BritezaObjectRef(obj2).GetImage(emImageSize.small) }
                    };
                    this.ultraLVEmps.Items.Add(item);
                }
            }
            catch (Exception exception)
            {
                BritezaFormMessage.Show(this, exception);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Besides placing controls, it attaches every handler this class relies
        /// on: list selection changing and changed, search ValueChanged, the button clicks, the
        /// input box's TextChanged, FormClosing and Load. cbExist is disabled here, so only code
        /// changes its tick.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            EditorButton editorButton1 = new EditorButton();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(FormEmpSignatureCfg));
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.splitContainer1 = new SplitContainer();
            this.ultraLVEmps = new UltraListView();
            this.ultraTextEditorSearch = new UltraTextEditor();
            this.panel2 = new Panel();
            this.panelDetails = new Panel();
            this.btnDelPic = new BritezaButton();
            this.cbExist = new CheckBox();
            this.btnUpdatePic = new BritezaButton();
            this.label1 = new Label();
            this.groupBox1 = new GroupBox();
            this.splitContainer2 = new SplitContainer();
            this.tbShowSignContent = new TextBox();
            this.groupBox2 = new GroupBox();
            this.picBoxShow = new PictureBox();
            this.tbInputSign = new TextBox();
            this.label2 = new Label();
            this.btnFontSet = new BritezaButton();
            this.btnReturnDefault = new BritezaButton();
            this.panel3 = new Panel();
            this.buttonCancel = new BritezaButton();
            this.btnEnter = new BritezaButton();
            this.panel1 = new Panel();
            this.lbName = new Label();
            ((ISupportInitialize)this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((ISupportInitialize)this.ultraLVEmps).BeginInit();
            ((ISupportInitialize)this.ultraTextEditorSearch).BeginInit();
            this.panel2.SuspendLayout();
            this.panelDetails.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)this.splitContainer2).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((ISupportInitialize)this.picBoxShow).BeginInit();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            base.SuspendLayout();
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.ultraLVEmps);
            this.splitContainer1.Panel1.Controls.Add(this.ultraTextEditorSearch);
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Panel2MinSize = 0x1ea;
            this.splitContainer1.Size = new Size(0x2ec, 0x1ec);
            this.splitContainer1.SplitterDistance = 0xa4;
            this.splitContainer1.TabIndex = 0;
            appearance1.BackColor = SystemColors.GradientActiveCaption;
            this.ultraLVEmps.Appearance = appearance1;
            this.ultraLVEmps.Dock = DockStyle.Fill;
            this.ultraLVEmps.ItemSettings.HideSelection = false;
            this.ultraLVEmps.Location = new Point(0, 0x15);
            this.ultraLVEmps.Name = "ultraLVEmps";
            this.ultraLVEmps.Size = new Size(0xa4, 0x1d7);
            this.ultraLVEmps.TabIndex = 1;
            this.ultraLVEmps.Text = "ultraListView1";
            this.ultraLVEmps.View = UltraListViewStyle.Tile;
            this.ultraLVEmps.ViewSettingsList.MultiColumn = false;
            this.ultraLVEmps.ItemSelectionChanging += new ItemSelectionChangingEventHandler(this.ultraLVEmps_ItemSelectionChanging);
            this.ultraLVEmps.ItemSelectionChanged += new ItemSelectionChangedEventHandler(this.ultraLVEmps_ItemSelectionChanged);
            this.ultraTextEditorSearch.AccessibleDescription = "";
            appearance2.Image = manager.GetObject("appearance2.Image");
            editorButton1.Appearance = appearance2;
            editorButton1.ButtonStyle = UIElementButtonStyle.VisualStudio2005CaptionButton;
            this.ultraTextEditorSearch.ButtonsRight.Add(editorButton1);
            this.ultraTextEditorSearch.Dock = DockStyle.Top;
            this.ultraTextEditorSearch.Location = new Point(0, 0);
            this.ultraTextEditorSearch.Name = "ultraTextEditorSearch";
            this.ultraTextEditorSearch.NullText = "人员查询";
            appearance3.ForeColor = Color.Gray;
            this.ultraTextEditorSearch.NullTextAppearance = appearance3;
            this.ultraTextEditorSearch.Size = new Size(0xa4, 0x15);
            this.ultraTextEditorSearch.TabIndex = 9;
            this.ultraTextEditorSearch.ValueChanged += new EventHandler(this.ultraTextEditorSearch_ValueChanged);
            this.panel2.Controls.Add(this.panelDetails);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(0, 0x2c);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(580, 0x1c0);
            this.panel2.TabIndex = 1;
            this.panelDetails.Controls.Add(this.btnDelPic);
            this.panelDetails.Controls.Add(this.cbExist);
            this.panelDetails.Controls.Add(this.btnUpdatePic);
            this.panelDetails.Controls.Add(this.label1);
            this.panelDetails.Controls.Add(this.groupBox1);
            this.panelDetails.Controls.Add(this.tbInputSign);
            this.panelDetails.Controls.Add(this.label2);
            this.panelDetails.Controls.Add(this.btnFontSet);
            this.panelDetails.Controls.Add(this.btnReturnDefault);
            this.panelDetails.Dock = DockStyle.Fill;
            this.panelDetails.Location = new Point(0, 0);
            this.panelDetails.Name = "panelDetails";
            this.panelDetails.Size = new Size(580, 0x199);
            this.panelDetails.TabIndex = 11;
            this.btnDelPic.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnDelPic.FlatStyle = FlatStyle.Popup;
            this.btnDelPic.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.btnDelPic.Location = new Point(0x1de, 0x25);
            this.btnDelPic.Name = "btnDelPic";
            this.btnDelPic.Size = new Size(90, 30);
            this.btnDelPic.TabIndex = 15;
            this.btnDelPic.Text = "删除签名图片";
            this.btnDelPic.UseVisualStyleBackColor = true;
            this.btnDelPic.Click += new EventHandler(this.btnDelPic_Click);
            this.cbExist.AutoSize = true;
            this.cbExist.Enabled = false;
            this.cbExist.Location = new Point(0x4f, 0x2a);
            this.cbExist.Name = "cbExist";
            this.cbExist.Size = new Size(0x30, 0x10);
            this.cbExist.TabIndex = 14;
            this.cbExist.Text = "存在";
            this.cbExist.UseVisualStyleBackColor = true;
            this.btnUpdatePic.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnUpdatePic.FlatStyle = FlatStyle.Popup;
            this.btnUpdatePic.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.btnUpdatePic.Location = new Point(0x17e, 0x25);
            this.btnUpdatePic.Name = "btnUpdatePic";
            this.btnUpdatePic.Size = new Size(90, 30);
            this.btnUpdatePic.TabIndex = 13;
            this.btnUpdatePic.Text = "更新签名图片";
            this.btnUpdatePic.UseVisualStyleBackColor = true;
            this.btnUpdatePic.Click += new EventHandler(this.btnUpdatePic_Click);
            this.label1.AutoSize = true;
            this.label1.Location = new Point(8, 0x2e);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x41, 12);
            this.label1.TabIndex = 11;
            this.label1.Text = "签名图片：";
            this.groupBox1.Controls.Add(this.splitContainer2);
            this.groupBox1.Dock = DockStyle.Bottom;
            this.groupBox1.Location = new Point(0, 0x57);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(580, 0x142);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "预览";
            this.splitContainer2.Dock = DockStyle.Fill;
            this.splitContainer2.FixedPanel = FixedPanel.Panel1;
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new Point(3, 0x11);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Panel1.Controls.Add(this.tbShowSignContent);
            this.splitContainer2.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer2.Size = new Size(0x23e, 0x12e);
            this.splitContainer2.SplitterDistance = 0x11f;
            this.splitContainer2.TabIndex = 0;
            this.tbShowSignContent.BackColor = SystemColors.Window;
            this.tbShowSignContent.Dock = DockStyle.Fill;
            this.tbShowSignContent.Location = new Point(0, 0);
            this.tbShowSignContent.Multiline = true;
            this.tbShowSignContent.Name = "tbShowSignContent";
            this.tbShowSignContent.ReadOnly = true;
            this.tbShowSignContent.Size = new Size(0x11f, 0x12e);
            this.tbShowSignContent.TabIndex = 9;
            this.tbShowSignContent.TextAlign = HorizontalAlignment.Center;
            this.groupBox2.Controls.Add(this.picBoxShow);
            this.groupBox2.Dock = DockStyle.Fill;
            this.groupBox2.Location = new Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(0x11b, 0x12e);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "签名图片预览";
            this.picBoxShow.Dock = DockStyle.Fill;
            this.picBoxShow.Location = new Point(3, 0x11);
            this.picBoxShow.Name = "picBoxShow";
            this.picBoxShow.Size = new Size(0x115, 0x11a);
            this.picBoxShow.SizeMode = PictureBoxSizeMode.Zoom;
            this.picBoxShow.TabIndex = 0;
            this.picBoxShow.TabStop = false;
            this.tbInputSign.Location = new Point(0x4f, 7);
            this.tbInputSign.Name = "tbInputSign";
            this.tbInputSign.Size = new Size(0xd3, 0x15);
            this.tbInputSign.TabIndex = 0;
            this.tbInputSign.TextChanged += new EventHandler(this.tbInputSignContent_TextChanged);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(8, 10);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x29, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "签名：";
            this.btnFontSet.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnFontSet.FlatStyle = FlatStyle.Popup;
            this.btnFontSet.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.btnFontSet.Location = new Point(0x17e, 4);
            this.btnFontSet.Name = "btnFontSet";
            this.btnFontSet.Size = new Size(90, 30);
            this.btnFontSet.TabIndex = 3;
            this.btnFontSet.Text = "字体设置";
            this.btnFontSet.UseVisualStyleBackColor = true;
            this.btnFontSet.Click += new EventHandler(this.btnFontSet_Click);
            this.btnReturnDefault.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnReturnDefault.FlatStyle = FlatStyle.Popup;
            this.btnReturnDefault.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.btnReturnDefault.Location = new Point(0x1de, 4);
            this.btnReturnDefault.Name = "btnReturnDefault";
            this.btnReturnDefault.Size = new Size(90, 30);
            this.btnReturnDefault.TabIndex = 5;
            this.btnReturnDefault.Text = "恢复默认字体";
            this.btnReturnDefault.UseVisualStyleBackColor = true;
            this.btnReturnDefault.Click += new EventHandler(this.btnReturnDefault_Click);
            this.panel3.Controls.Add(this.buttonCancel);
            this.panel3.Controls.Add(this.btnEnter);
            this.panel3.Dock = DockStyle.Bottom;
            this.panel3.Location = new Point(0, 0x199);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(580, 0x27);
            this.panel3.TabIndex = 10;
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.FlatStyle = FlatStyle.Popup;
            this.buttonCancel.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.buttonCancel.Location = new Point(0x1de, 6);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(90, 30);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "取消(&C)";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            this.btnEnter.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnEnter.FlatStyle = FlatStyle.Popup;
            this.btnEnter.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.btnEnter.Location = new Point(0x17e, 6);
            this.btnEnter.Name = "btnEnter";
            this.btnEnter.Size = new Size(90, 30);
            this.btnEnter.TabIndex = 6;
            this.btnEnter.Text = "保存(&S)";
            this.btnEnter.UseVisualStyleBackColor = true;
            this.btnEnter.Click += new EventHandler(this.btnEnter_Click);
            this.panel1.Controls.Add(this.lbName);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(580, 0x2c);
            this.panel1.TabIndex = 0;
            this.lbName.AutoSize = true;
            this.lbName.Font = new Font("宋体", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.lbName.Location = new Point(12, 9);
            this.lbName.Name = "lbName";
            this.lbName.Size = new Size(0x85, 0x13);
            this.lbName.TabIndex = 3;
            this.lbName.Text = "工号： 姓名：";
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.GradientActiveCaption;
            base.ClientSize = new Size(0x2ec, 0x1ec);
            base.Controls.Add(this.splitContainer1);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.Name = "FormEmpSignatureCfg";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "员工签名配置";
            base.FormClosing += new FormClosingEventHandler(this.FormEmpSignatureCfg_FormClosing);
            base.Load += new EventHandler(this.FormEmpSignatureCfg_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((ISupportInitialize)this.ultraLVEmps).EndInit();
            ((ISupportInitialize)this.ultraTextEditorSearch).EndInit();
            this.panel2.ResumeLayout(false);
            this.panelDetails.ResumeLayout(false);
            this.panelDetails.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainer2).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((ISupportInitialize)this.picBoxShow).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Mirrors the input into the preview and writes it through to the selected person's
        /// signContent.
        /// </summary>
        private void tbInputSignContent_TextChanged(object sender, EventArgs e)
        {
            try
            {
                this.tbShowSignContent.Text = this.tbInputSign.Text;
                // Edits go straight onto the selected object, which is the list item's Tag. If the
                // user ignores unsaved changes and switches away, the edited values stay on that
                // object and show again when the same person is picked.
                this.m_selEmploree.SetPropVal("signContent", this.tbInputSign.Text);
                // Set on every text change, even one that restores the original text. Typing a
                // letter and deleting it still counts as unsaved.
                this.isContentChange = true;
            }
            catch (Exception exception)
            {
                BritezaFormMessage.Show(this, exception);
            }
        }

        /// <summary>
        /// Loads the newly selected person after ItemSelectionChanging has allowed the switch.
        /// </summary>
        private void ultraLVEmps_ItemSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            // The detail panels are shown from the first selection on. Until then the constructor
            // keeps them hidden.
            this._ContorlPanelVisiable(true);
            try
            {
                // Detached while switching people so that loading the new person's text does not
                // set isContentChange.
                this.tbInputSign.TextChanged -= new EventHandler(this.tbInputSignContent_TextChanged);
                // When the selection becomes empty, m_selEmploree keeps the previous person and
                // the details stay as they were.
                if ((this.ultraLVEmps.SelectedItems != null) && (this.ultraLVEmps.SelectedItems.Count != 0))
                {
                    // Only the first selected item is used.
                    this.m_selEmploree = this.ultraLVEmps.SelectedItems[0].Tag as BritezaObject;
                    if (this.m_selEmploree != null)
                    {
                        this.lbName.Text = new BritezaObjectRef(this.m_selEmploree).GetLabel();
                        this._ShowEmpSignCfgDetail();
                    }
                }
            }
            catch (Exception exception)
            {
                BritezaFormMessage.Show(this, exception);
            }
            finally
            {
                this.tbInputSign.TextChanged += new EventHandler(this.tbInputSignContent_TextChanged);
                // Restored in finally, so the wait cursor also ends after an error.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs before the list changes its selection, and can veto the change while edits are
        /// pending.
        /// </summary>
        private void ultraLVEmps_ItemSelectionChanging(object sender, ItemSelectionChangingEventArgs e)
        {
            try
            {
                // Answering No cancels the selection change and keeps the current person and
                // edits.
                if ((this.isContentChange || this.isPicChange) && (BritezaFormMessage.Show(this, "配置未保存，是否忽略？", emMessageType.Question) == DialogResult.No))
                {
                    e.Cancel = true;
                }
            }
            catch (Exception exception)
            {
                BritezaFormMessage.Show(this, exception);
            }
        }

        /// <summary>
        /// Filters the list live as the user types in the search box, by showing or hiding items.
        /// </summary>
        private void ultraTextEditorSearch_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Items are only hidden, never removed. Example: typing "01" hides every item
                // whose text lacks "01", and clearing the box shows them all again.
                foreach (UltraListViewItem item in this.ultraLVEmps.Items)
                {
                    // Case-sensitive substring match. An empty search matches every item.
                    if (item.Text.Contains(this.ultraTextEditorSearch.Text))
                    {
                        item.Visible = true;
                    }
                    else
                    {
                        item.Visible = false;
                    }
                }
            }
            catch (Exception exception)
            {
                BritezaFormMessage.Show(this, exception);
            }
        }

        /// <summary>
        /// Called only with TextChanged detached, so clearing the text neither marks a change nor
        /// writes to any object.
        /// </summary>
        private void _ClearDetail()
        {
            this.tbInputSign.Text = "";
            this.cbExist.Checked = false;
        }

        /// <summary>
        /// Throws when no person is selected. Every button handler calls it first and shows the
        /// message through its own catch.
        /// </summary>
        private void _VaildSelPerson()
        {
            if (this.m_selEmploree == null)
            {
                throw new Exception("请选择一个人员后再操作!");
            }
        }
    }
}
