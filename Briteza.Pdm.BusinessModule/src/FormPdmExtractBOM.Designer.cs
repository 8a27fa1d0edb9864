namespace Briteza.Pdm.BusinessModule
{
    partial class FormPdmExtractBOM
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode1 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode2 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode3 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode4 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode5 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode6 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode7 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode8 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.Override _override2 = new Infragistics.Win.UltraWinTree.Override();
            Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon britezaUltraTreeSortCommon1 = new Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelCheckCount = new System.Windows.Forms.Label();
            this.btnExtract = new Briteza.Base.SecDevControl.BritezaButton();
            this.btnAntiSel = new Briteza.Base.SecDevControl.BritezaButton();
            this.btnSelAll = new Briteza.Base.SecDevControl.BritezaButton();
            this.britezaUltraTreeSrcDoc = new Briteza.Base.SecDevControl.BritezaUltraTree();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBoxAttachDrawing = new System.Windows.Forms.CheckBox();
            this.britezaUltraTreeBomResult = new Briteza.Base.SecDevControl.BritezaUltraTree();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.rbRefOnly = new System.Windows.Forms.RadioButton();
            this.rbRefUpdate = new System.Windows.Forms.RadioButton();
            this.btnImportBOMPreview = new Briteza.Base.SecDevControl.BritezaButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.rbMegerNoDwg = new System.Windows.Forms.RadioButton();
            this.rbEBomOverride = new System.Windows.Forms.RadioButton();
            this.rbEBomMeger = new System.Windows.Forms.RadioButton();
            this.btnImportBOM = new Briteza.Base.SecDevControl.BritezaButton();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.textBoxInfo = new System.Windows.Forms.TextBox();
            this.splitContainerTop = new System.Windows.Forms.SplitContainer();
            this.splitContainerRight = new System.Windows.Forms.SplitContainer();
            this.splitContainerAll = new System.Windows.Forms.SplitContainer();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.britezaUltraTreeSrcDoc)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.britezaUltraTreeBomResult)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTop)).BeginInit();
            this.splitContainerTop.Panel1.SuspendLayout();
            this.splitContainerTop.Panel2.SuspendLayout();
            this.splitContainerTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerRight)).BeginInit();
            this.splitContainerRight.Panel1.SuspendLayout();
            this.splitContainerRight.Panel2.SuspendLayout();
            this.splitContainerRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerAll)).BeginInit();
            this.splitContainerAll.Panel1.SuspendLayout();
            this.splitContainerAll.Panel2.SuspendLayout();
            this.splitContainerAll.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelCheckCount);
            this.groupBox1.Controls.Add(this.btnExtract);
            this.groupBox1.Controls.Add(this.btnAntiSel);
            this.groupBox1.Controls.Add(this.btnSelAll);
            this.groupBox1.Controls.Add(this.britezaUltraTreeSrcDoc);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(386, 555);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "待提取";
            // 
            // labelCheckCount
            // 
            this.labelCheckCount.AutoSize = true;
            this.labelCheckCount.Location = new System.Drawing.Point(193, 85);
            this.labelCheckCount.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelCheckCount.Name = "labelCheckCount";
            this.labelCheckCount.Size = new System.Drawing.Size(69, 15);
            this.labelCheckCount.TabIndex = 9;
            this.labelCheckCount.Text = "已选 (0)";
            // 
            // btnExtract
            // 
            this.btnExtract.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExtract.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnExtract.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnExtract.Location = new System.Drawing.Point(16, 25);
            this.btnExtract.Margin = new System.Windows.Forms.Padding(4);
            this.btnExtract.Name = "btnExtract";
            this.btnExtract.Size = new System.Drawing.Size(362, 39);
            this.btnExtract.TabIndex = 8;
            this.btnExtract.Text = "开始提取";
            this.btnExtract.ToolTipMsg = "";
            this.btnExtract.UseVisualStyleBackColor = true;
            this.btnExtract.Click += new System.EventHandler(this.btnExtract_Click);
            // 
            // btnAntiSel
            // 
            this.btnAntiSel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnAntiSel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnAntiSel.Location = new System.Drawing.Point(99, 74);
            this.btnAntiSel.Margin = new System.Windows.Forms.Padding(4);
            this.btnAntiSel.Name = "btnAntiSel";
            this.btnAntiSel.Size = new System.Drawing.Size(75, 36);
            this.btnAntiSel.TabIndex = 7;
            this.btnAntiSel.Text = "反选";
            this.btnAntiSel.ToolTipMsg = "";
            this.btnAntiSel.UseVisualStyleBackColor = true;
            this.btnAntiSel.Click += new System.EventHandler(this.btnAntiSel_Click);
            // 
            // btnSelAll
            // 
            this.btnSelAll.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnSelAll.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSelAll.Location = new System.Drawing.Point(16, 74);
            this.btnSelAll.Margin = new System.Windows.Forms.Padding(4);
            this.btnSelAll.Name = "btnSelAll";
            this.btnSelAll.Size = new System.Drawing.Size(75, 36);
            this.btnSelAll.TabIndex = 6;
            this.btnSelAll.Text = "全选";
            this.btnSelAll.ToolTipMsg = "";
            this.btnSelAll.UseVisualStyleBackColor = true;
            this.btnSelAll.Click += new System.EventHandler(this.btnSelAll_Click);
            // 
            // britezaUltraTreeSrcDoc
            // 
            this.britezaUltraTreeSrcDoc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.britezaUltraTreeSrcDoc.Appearance = appearance1;
            this.britezaUltraTreeSrcDoc.DisplayStyle = Infragistics.Win.UltraWinTree.UltraTreeDisplayStyle.WindowsVista;
            this.britezaUltraTreeSrcDoc.Font = new System.Drawing.Font("宋体", 10F);
            this.britezaUltraTreeSrcDoc.FullRowSelect = true;
            this.britezaUltraTreeSrcDoc.HideSelection = false;
            this.britezaUltraTreeSrcDoc.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.britezaUltraTreeSrcDoc.Location = new System.Drawing.Point(16, 124);
            this.britezaUltraTreeSrcDoc.Margin = new System.Windows.Forms.Padding(4);
            this.britezaUltraTreeSrcDoc.Name = "britezaUltraTreeSrcDoc";
            this.britezaUltraTreeSrcDoc.NodeConnectorColor = System.Drawing.SystemColors.ControlDark;
            ultraTreeNode1.Text = "123.dwg";
            ultraTreeNode2.Text = "123.slddrw";
            ultraTreeNode3.Text = "123.xls";
            this.britezaUltraTreeSrcDoc.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
            ultraTreeNode1,
            ultraTreeNode2,
            ultraTreeNode3});
            _override1.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            _override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            this.britezaUltraTreeSrcDoc.Override = _override1;
            this.britezaUltraTreeSrcDoc.Scrollable = Infragistics.Win.UltraWinTree.Scrollbar.ShowIfNeeded;
            this.britezaUltraTreeSrcDoc.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.britezaUltraTreeSrcDoc.Size = new System.Drawing.Size(362, 419);
            this.britezaUltraTreeSrcDoc.TabIndex = 0;
            this.britezaUltraTreeSrcDoc.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.britezaUltraTreeSrcDoc_AfterCheck);
            this.britezaUltraTreeSrcDoc.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.britezaUltraTreeSrcDoc_AfterSelect);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.checkBoxAttachDrawing);
            this.groupBox2.Controls.Add(this.britezaUltraTreeBomResult);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox2.Size = new System.Drawing.Size(357, 555);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "提取结构";
            // 
            // checkBoxAttachDrawing
            // 
            this.checkBoxAttachDrawing.AutoSize = true;
            this.checkBoxAttachDrawing.Checked = true;
            this.checkBoxAttachDrawing.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAttachDrawing.Location = new System.Drawing.Point(8, 41);
            this.checkBoxAttachDrawing.Margin = new System.Windows.Forms.Padding(4);
            this.checkBoxAttachDrawing.Name = "checkBoxAttachDrawing";
            this.checkBoxAttachDrawing.Size = new System.Drawing.Size(89, 19);
            this.checkBoxAttachDrawing.TabIndex = 2;
            this.checkBoxAttachDrawing.Text = "挂载图纸";
            this.checkBoxAttachDrawing.UseVisualStyleBackColor = true;
            this.checkBoxAttachDrawing.CheckedChanged += new System.EventHandler(this.checkBoxShowDrawing_CheckedChanged);
            // 
            // britezaUltraTreeBomResult
            // 
            this.britezaUltraTreeBomResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance2.BackColor = System.Drawing.Color.White;
            this.britezaUltraTreeBomResult.Appearance = appearance2;
            this.britezaUltraTreeBomResult.DisplayStyle = Infragistics.Win.UltraWinTree.UltraTreeDisplayStyle.WindowsVista;
            this.britezaUltraTreeBomResult.Font = new System.Drawing.Font("宋体", 10F);
            this.britezaUltraTreeBomResult.HideSelection = false;
            this.britezaUltraTreeBomResult.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.britezaUltraTreeBomResult.Location = new System.Drawing.Point(8, 124);
            this.britezaUltraTreeBomResult.Margin = new System.Windows.Forms.Padding(4);
            this.britezaUltraTreeBomResult.Name = "britezaUltraTreeBomResult";
            this.britezaUltraTreeBomResult.NodeConnectorColor = System.Drawing.SystemColors.ControlDark;
            ultraTreeNode5.Text = "123.dwg";
            ultraTreeNode4.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
            ultraTreeNode5});
            ultraTreeNode4.Text = "Part1";
            ultraTreeNode7.Text = "123.slddrw";
            ultraTreeNode6.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
            ultraTreeNode7});
            ultraTreeNode6.Text = "Part2";
            ultraTreeNode8.Text = "Part3";
            this.britezaUltraTreeBomResult.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
            ultraTreeNode4,
            ultraTreeNode6,
            ultraTreeNode8});
            _override2.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override2.SortComparer = britezaUltraTreeSortCommon1;
            this.britezaUltraTreeBomResult.Override = _override2;
            this.britezaUltraTreeBomResult.Scrollable = Infragistics.Win.UltraWinTree.Scrollbar.ShowIfNeeded;
            this.britezaUltraTreeBomResult.Size = new System.Drawing.Size(341, 419);
            this.britezaUltraTreeBomResult.TabIndex = 1;
            this.britezaUltraTreeBomResult.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.britezaUltraTreeBomResult_MouseDoubleClick);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.groupBox7);
            this.groupBox3.Controls.Add(this.groupBox6);
            this.groupBox3.Controls.Add(this.btnImportBOMPreview);
            this.groupBox3.Controls.Add(this.groupBox4);
            this.groupBox3.Controls.Add(this.btnImportBOM);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox3.Location = new System.Drawing.Point(0, 0);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox3.Size = new System.Drawing.Size(224, 555);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "操作";
            // 
            // groupBox7
            // 
            this.groupBox7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox7.AutoSize = true;
            this.groupBox7.Controls.Add(this.richTextBox1);
            this.groupBox7.Location = new System.Drawing.Point(19, 222);
            this.groupBox7.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox7.Size = new System.Drawing.Size(203, 200);
            this.groupBox7.TabIndex = 12;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "导入提示";
            // 
            // groupBox6
            // 
            this.groupBox6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox6.Controls.Add(this.rbRefOnly);
            this.groupBox6.Controls.Add(this.rbRefUpdate);
            this.groupBox6.Location = new System.Drawing.Point(19, 148);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox6.Size = new System.Drawing.Size(216, 69);
            this.groupBox6.TabIndex = 11;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "借用件";
            // 
            // rbRefOnly
            // 
            this.rbRefOnly.AutoSize = true;
            this.rbRefOnly.Location = new System.Drawing.Point(115, 32);
            this.rbRefOnly.Margin = new System.Windows.Forms.Padding(4);
            this.rbRefOnly.Name = "rbRefOnly";
            this.rbRefOnly.Size = new System.Drawing.Size(73, 19);
            this.rbRefOnly.TabIndex = 1;
            this.rbRefOnly.TabStop = true;
            this.rbRefOnly.Text = "不更新";
            this.rbRefOnly.UseVisualStyleBackColor = true;
            // 
            // rbRefUpdate
            // 
            this.rbRefUpdate.AutoSize = true;
            this.rbRefUpdate.Location = new System.Drawing.Point(32, 32);
            this.rbRefUpdate.Margin = new System.Windows.Forms.Padding(4);
            this.rbRefUpdate.Name = "rbRefUpdate";
            this.rbRefUpdate.Size = new System.Drawing.Size(58, 19);
            this.rbRefUpdate.TabIndex = 0;
            this.rbRefUpdate.TabStop = true;
            this.rbRefUpdate.Text = "更新";
            this.rbRefUpdate.UseVisualStyleBackColor = true;
            // 
            // btnImportBOMPreview
            // 
            this.btnImportBOMPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImportBOMPreview.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnImportBOMPreview.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnImportBOMPreview.Location = new System.Drawing.Point(19, 445);
            this.btnImportBOMPreview.Margin = new System.Windows.Forms.Padding(4);
            this.btnImportBOMPreview.Name = "btnImportBOMPreview";
            this.btnImportBOMPreview.Size = new System.Drawing.Size(184, 39);
            this.btnImportBOMPreview.TabIndex = 11;
            this.btnImportBOMPreview.Text = "导入预览";
            this.btnImportBOMPreview.ToolTipMsg = "";
            this.btnImportBOMPreview.UseVisualStyleBackColor = true;
            this.btnImportBOMPreview.Click += new System.EventHandler(this.btnImportBOMPreview_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox4.Controls.Add(this.rbMegerNoDwg);
            this.groupBox4.Controls.Add(this.rbEBomOverride);
            this.groupBox4.Controls.Add(this.rbEBomMeger);
            this.groupBox4.Location = new System.Drawing.Point(19, 25);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox4.Size = new System.Drawing.Size(216, 114);
            this.groupBox4.TabIndex = 10;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "导入";
            // 
            // rbMegerNoDwg
            // 
            this.rbMegerNoDwg.AutoSize = true;
            this.rbMegerNoDwg.Location = new System.Drawing.Point(32, 88);
            this.rbMegerNoDwg.Margin = new System.Windows.Forms.Padding(4);
            this.rbMegerNoDwg.Name = "rbMegerNoDwg";
            this.rbMegerNoDwg.Size = new System.Drawing.Size(88, 19);
            this.rbMegerNoDwg.TabIndex = 2;
            this.rbMegerNoDwg.TabStop = true;
            this.rbMegerNoDwg.Text = "无图合并";
            this.rbMegerNoDwg.UseVisualStyleBackColor = true;
            // 
            // rbEBomOverride
            // 
            this.rbEBomOverride.AutoSize = true;
            this.rbEBomOverride.Location = new System.Drawing.Point(32, 26);
            this.rbEBomOverride.Margin = new System.Windows.Forms.Padding(4);
            this.rbEBomOverride.Name = "rbEBomOverride";
            this.rbEBomOverride.Size = new System.Drawing.Size(58, 19);
            this.rbEBomOverride.TabIndex = 1;
            this.rbEBomOverride.TabStop = true;
            this.rbEBomOverride.Text = "覆盖";
            this.rbEBomOverride.UseVisualStyleBackColor = true;
            // 
            // rbEBomMeger
            // 
            this.rbEBomMeger.AutoSize = true;
            this.rbEBomMeger.Location = new System.Drawing.Point(32, 58);
            this.rbEBomMeger.Margin = new System.Windows.Forms.Padding(4);
            this.rbEBomMeger.Name = "rbEBomMeger";
            this.rbEBomMeger.Size = new System.Drawing.Size(58, 19);
            this.rbEBomMeger.TabIndex = 0;
            this.rbEBomMeger.TabStop = true;
            this.rbEBomMeger.Text = "合并";
            this.rbEBomMeger.UseVisualStyleBackColor = true;
            // 
            // btnImportBOM
            // 
            this.btnImportBOM.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImportBOM.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnImportBOM.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnImportBOM.Location = new System.Drawing.Point(19, 499);
            this.btnImportBOM.Margin = new System.Windows.Forms.Padding(4);
            this.btnImportBOM.Name = "btnImportBOM";
            this.btnImportBOM.Size = new System.Drawing.Size(184, 39);
            this.btnImportBOM.TabIndex = 9;
            this.btnImportBOM.Text = "开始导入BOM";
            this.btnImportBOM.ToolTipMsg = "";
            this.btnImportBOM.UseVisualStyleBackColor = true;
            this.btnImportBOM.Click += new System.EventHandler(this.btnImportBOM_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.textBoxInfo);
            this.groupBox5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox5.Location = new System.Drawing.Point(0, 0);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox5.Size = new System.Drawing.Size(977, 230);
            this.groupBox5.TabIndex = 3;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "日志信息";
            // 
            // textBoxInfo
            // 
            this.textBoxInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxInfo.Location = new System.Drawing.Point(4, 22);
            this.textBoxInfo.Margin = new System.Windows.Forms.Padding(4);
            this.textBoxInfo.Multiline = true;
            this.textBoxInfo.Name = "textBoxInfo";
            this.textBoxInfo.ReadOnly = true;
            this.textBoxInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxInfo.Size = new System.Drawing.Size(969, 204);
            this.textBoxInfo.TabIndex = 0;
            // 
            // splitContainerTop
            // 
            this.splitContainerTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerTop.Location = new System.Drawing.Point(0, 0);
            this.splitContainerTop.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainerTop.Name = "splitContainerTop";
            // 
            // splitContainerTop.Panel1
            // 
            this.splitContainerTop.Panel1.Controls.Add(this.groupBox1);
            // 
            // splitContainerTop.Panel2
            // 
            this.splitContainerTop.Panel2.Controls.Add(this.splitContainerRight);
            this.splitContainerTop.Size = new System.Drawing.Size(977, 555);
            this.splitContainerTop.SplitterDistance = 386;
            this.splitContainerTop.SplitterWidth = 5;
            this.splitContainerTop.TabIndex = 4;
            // 
            // splitContainerRight
            // 
            this.splitContainerRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerRight.Location = new System.Drawing.Point(0, 0);
            this.splitContainerRight.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainerRight.Name = "splitContainerRight";
            // 
            // splitContainerRight.Panel1
            // 
            this.splitContainerRight.Panel1.Controls.Add(this.groupBox2);
            // 
            // splitContainerRight.Panel2
            // 
            this.splitContainerRight.Panel2.Controls.Add(this.groupBox3);
            this.splitContainerRight.Size = new System.Drawing.Size(586, 555);
            this.splitContainerRight.SplitterDistance = 357;
            this.splitContainerRight.SplitterWidth = 5;
            this.splitContainerRight.TabIndex = 5;
            // 
            // splitContainerAll
            // 
            this.splitContainerAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerAll.Location = new System.Drawing.Point(0, 0);
            this.splitContainerAll.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainerAll.Name = "splitContainerAll";
            this.splitContainerAll.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerAll.Panel1
            // 
            this.splitContainerAll.Panel1.Controls.Add(this.splitContainerTop);
            // 
            // splitContainerAll.Panel2
            // 
            this.splitContainerAll.Panel2.Controls.Add(this.groupBox5);
            this.splitContainerAll.Size = new System.Drawing.Size(977, 790);
            this.splitContainerAll.SplitterDistance = 555;
            this.splitContainerAll.SplitterWidth = 5;
            this.splitContainerAll.TabIndex = 5;
            // 
            // richTextBox1
            // 
            this.richTextBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(223)))), ((int)(((byte)(239)))));
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox1.Location = new System.Drawing.Point(3, 20);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new System.Drawing.Size(197, 178);
            this.richTextBox1.TabIndex = 13;
            this.richTextBox1.Text = "1.覆盖：删除系统中已存在，本次导入创建新BOM；\n2.合并：新旧BOM对比，相同零件可选是否更新，多的零件创建，少的零件不删除；\n3.无图合并：已存在的BOM中有图的零件先删除，再将新BOM合并（规则同合并）；";
            // 
            // FormPdmExtractBOM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(977, 790);
            this.Controls.Add(this.splitContainerAll);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.MinimizeBox = false;
            this.Name = "FormPdmExtractBOM";
            this.ShowInTaskbar = false;
            this.Text = "BOM提取";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormPdmExtractBOM_FormClosing);
            this.Load += new System.EventHandler(this.FormPdmExtractBOM_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.britezaUltraTreeSrcDoc)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.britezaUltraTreeBomResult)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.splitContainerTop.Panel1.ResumeLayout(false);
            this.splitContainerTop.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTop)).EndInit();
            this.splitContainerTop.ResumeLayout(false);
            this.splitContainerRight.Panel1.ResumeLayout(false);
            this.splitContainerRight.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerRight)).EndInit();
            this.splitContainerRight.ResumeLayout(false);
            this.splitContainerAll.Panel1.ResumeLayout(false);
            this.splitContainerAll.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerAll)).EndInit();
            this.splitContainerAll.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private Briteza.Base.SecDevControl.BritezaUltraTree britezaUltraTreeSrcDoc;
        private System.Windows.Forms.GroupBox groupBox2;
        private Briteza.Base.SecDevControl.BritezaUltraTree britezaUltraTreeBomResult;
        private System.Windows.Forms.CheckBox checkBoxAttachDrawing;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.TextBox textBoxInfo;
        private System.Windows.Forms.SplitContainer splitContainerTop;
        private System.Windows.Forms.SplitContainer splitContainerRight;
        private System.Windows.Forms.SplitContainer splitContainerAll;
        private Briteza.Base.SecDevControl.BritezaButton btnAntiSel;
        private Briteza.Base.SecDevControl.BritezaButton btnSelAll;
        private Briteza.Base.SecDevControl.BritezaButton btnExtract;
        private Briteza.Base.SecDevControl.BritezaButton btnImportBOM;
        private System.Windows.Forms.Label labelCheckCount;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.RadioButton rbRefOnly;
        private System.Windows.Forms.RadioButton rbRefUpdate;
        private Briteza.Base.SecDevControl.BritezaButton btnImportBOMPreview;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.RadioButton rbEBomOverride;
        private System.Windows.Forms.RadioButton rbEBomMeger;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.RadioButton rbMegerNoDwg;
        private System.Windows.Forms.RichTextBox richTextBox1;
    }
}
