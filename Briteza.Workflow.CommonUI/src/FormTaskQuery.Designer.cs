namespace Briteza.Workflow.CommonUI
{
    partial class FormTaskQuery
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ugTodoTask = new Briteza.Base.SecDevControl.BritezaUltraGrid();
            this.panelbtn = new System.Windows.Forms.Panel();
            this.buttonSuspend = new System.Windows.Forms.Button();
            this.buttonRun = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.btnTodoPre = new System.Windows.Forms.Button();
            this.labelTodo = new System.Windows.Forms.Label();
            this.btnTodoNext = new System.Windows.Forms.Button();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ugFinishTask = new Briteza.Base.SecDevControl.BritezaUltraGrid();
            this.panelBtnFin = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.labelFinish = new System.Windows.Forms.Label();
            this.btnFinishPre = new System.Windows.Forms.Button();
            this.btnFinishNext = new System.Windows.Forms.Button();
            this.btnDeleteFin = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.teText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.btnQuery = new Briteza.Base.SecDevControl.BritezaButton();
            this.panelProp = new System.Windows.Forms.Panel();
            this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraTabSharedControlsPage2 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraFlowLayoutManager3 = new Infragistics.Win.Misc.UltraFlowLayoutManager(this.components);
            this.ultraFlowLayoutManager1 = new Infragistics.Win.Misc.UltraFlowLayoutManager(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugTodoTask)).BeginInit();
            this.panelbtn.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugFinishTask)).BeginInit();
            this.panelBtnFin.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraFlowLayoutManager3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraFlowLayoutManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.ugTodoTask);
            this.ultraTabPageControl1.Controls.Add(this.panelbtn);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(542, 380);
            // 
            // ugTodoTask
            // 
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.BackColor2 = System.Drawing.Color.FromArgb(61, 149, 255);
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            this.ugTodoTask.DisplayLayout.Appearance = appearance1;
            this.ugTodoTask.DisplayLayout.EmptyRowSettings.Style = Infragistics.Win.UltraWinGrid.EmptyRowStyle.ExtendFirstCell;
            this.ugTodoTask.DisplayLayout.GroupByBox.Hidden = true;
            this.ugTodoTask.DisplayLayout.InterBandSpacing = 10;
            this.ugTodoTask.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ugTodoTask.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ugTodoTask.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            this.ugTodoTask.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ugTodoTask.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            appearance2.BackColor = System.Drawing.Color.Transparent;
            this.ugTodoTask.DisplayLayout.Override.CardAreaAppearance = appearance2;
            this.ugTodoTask.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            appearance3.BackColor = System.Drawing.Color.FromArgb(61, 149, 255);
            appearance3.BackColor2 = System.Drawing.Color.FromArgb(1, 68, 208);
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.ForeColor = System.Drawing.Color.White;
            appearance3.TextHAlignAsString = "Left";
            appearance3.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.ugTodoTask.DisplayLayout.Override.HeaderAppearance = appearance3;
            this.ugTodoTask.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance4.BorderColor = System.Drawing.Color.FromArgb(1, 68, 208);
            this.ugTodoTask.DisplayLayout.Override.RowAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(61, 149, 255);
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(1, 68, 208);
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.ugTodoTask.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            this.ugTodoTask.DisplayLayout.Override.RowSelectorWidth = 12;
            this.ugTodoTask.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            this.ugTodoTask.DisplayLayout.Override.RowSpacingBefore = 2;
            appearance6.BackColor = System.Drawing.Color.FromArgb(129, 169, 226);
            appearance6.BackColor2 = System.Drawing.Color.FromArgb(221, 235, 254);
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.ugTodoTask.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.ugTodoTask.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            this.ugTodoTask.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.ugTodoTask.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugTodoTask.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ugTodoTask.Location = new System.Drawing.Point(0, 0);
            this.ugTodoTask.Margin = new System.Windows.Forms.Padding(6);
            this.ugTodoTask.Name = "ugTodoTask";
            this.ugTodoTask.Size = new System.Drawing.Size(542, 345);
            this.ugTodoTask.TabIndex = 17;
            this.ugTodoTask.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ugTodoTask_MouseDown);
            // 
            // panelbtn
            // 
            this.panelbtn.Controls.Add(this.buttonSuspend);
            this.panelbtn.Controls.Add(this.buttonRun);
            this.panelbtn.Controls.Add(this.buttonStop);
            this.panelbtn.Controls.Add(this.buttonDelete);
            this.panelbtn.Controls.Add(this.btnTodoPre);
            this.panelbtn.Controls.Add(this.labelTodo);
            this.panelbtn.Controls.Add(this.btnTodoNext);
            this.panelbtn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelbtn.Location = new System.Drawing.Point(0, 345);
            this.panelbtn.Name = "panelbtn";
            this.panelbtn.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.panelbtn.Size = new System.Drawing.Size(542, 35);
            this.panelbtn.TabIndex = 18;
            // 
            // buttonSuspend
            // 
            this.buttonSuspend.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonSuspend.Location = new System.Drawing.Point(5, 2);
            this.buttonSuspend.Name = "buttonSuspend";
            this.buttonSuspend.Size = new System.Drawing.Size(90, 30);
            this.buttonSuspend.TabIndex = 1;
            this.buttonSuspend.Tag = "1";
            this.buttonSuspend.Text = "暂停(&P)";
            this.buttonSuspend.UseVisualStyleBackColor = true;
            // 
            // buttonRun
            // 
            this.buttonRun.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonRun.Location = new System.Drawing.Point(100, 2);
            this.buttonRun.Name = "buttonRun";
            this.buttonRun.Size = new System.Drawing.Size(90, 30);
            this.buttonRun.TabIndex = 0;
            this.buttonRun.Tag = "0";
            this.buttonRun.Text = "进行(&R)";
            this.buttonRun.UseVisualStyleBackColor = true;
            // 
            // buttonStop
            // 
            this.buttonStop.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonStop.Location = new System.Drawing.Point(195, 2);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(90, 30);
            this.buttonStop.TabIndex = 2;
            this.buttonStop.Tag = "2";
            this.buttonStop.Text = "停止(&Q)";
            this.buttonStop.UseVisualStyleBackColor = true;
            // 
            // buttonDelete
            // 
            this.buttonDelete.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonDelete.Location = new System.Drawing.Point(290, 2);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(90, 30);
            this.buttonDelete.TabIndex = 3;
            this.buttonDelete.Tag = "";
            this.buttonDelete.Text = "删除(&C)";
            this.buttonDelete.UseVisualStyleBackColor = true;
            // 
            // btnTodoPre
            // 
            this.btnTodoPre.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnTodoPre.Location = new System.Drawing.Point(385, 2);
            this.btnTodoPre.Name = "btnTodoPre";
            this.btnTodoPre.Size = new System.Drawing.Size(52, 30);
            this.btnTodoPre.TabIndex = 4;
            this.btnTodoPre.Tag = "0";
            this.btnTodoPre.Text = "<";
            this.btnTodoPre.UseVisualStyleBackColor = true;
            this.btnTodoPre.Click += new System.EventHandler(this.btnTodoPre_Click);
            // 
            // labelTodo
            // 
            this.labelTodo.Location = new System.Drawing.Point(442, 3);
            this.labelTodo.Name = "labelTodo";
            this.labelTodo.Size = new System.Drawing.Size(10, 28);
            this.labelTodo.TabIndex = 10;
            this.labelTodo.Text = "1";
            this.labelTodo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnTodoNext
            // 
            this.btnTodoNext.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnTodoNext.Location = new System.Drawing.Point(457, 2);
            this.btnTodoNext.Name = "btnTodoNext";
            this.btnTodoNext.Size = new System.Drawing.Size(52, 30);
            this.btnTodoNext.TabIndex = 5;
            this.btnTodoNext.Tag = "0";
            this.btnTodoNext.Text = ">";
            this.btnTodoNext.UseVisualStyleBackColor = true;
            this.btnTodoNext.Click += new System.EventHandler(this.btnTodoNext_Click);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.ugFinishTask);
            this.ultraTabPageControl2.Controls.Add(this.panelBtnFin);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(542, 380);
            // 
            // ugFinishTask
            // 
            appearance7.BackColor = System.Drawing.Color.White;
            appearance7.BackColor2 = System.Drawing.Color.FromArgb(61, 149, 255);
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            this.ugFinishTask.DisplayLayout.Appearance = appearance7;
            this.ugFinishTask.DisplayLayout.EmptyRowSettings.Style = Infragistics.Win.UltraWinGrid.EmptyRowStyle.ExtendFirstCell;
            this.ugFinishTask.DisplayLayout.GroupByBox.Hidden = true;
            this.ugFinishTask.DisplayLayout.InterBandSpacing = 10;
            this.ugFinishTask.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ugFinishTask.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ugFinishTask.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            this.ugFinishTask.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ugFinishTask.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            appearance8.BackColor = System.Drawing.Color.Transparent;
            this.ugFinishTask.DisplayLayout.Override.CardAreaAppearance = appearance8;
            this.ugFinishTask.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            appearance9.BackColor = System.Drawing.Color.FromArgb(61, 149, 255);
            appearance9.BackColor2 = System.Drawing.Color.FromArgb(1, 68, 208);
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance9.ForeColor = System.Drawing.Color.White;
            appearance9.TextHAlignAsString = "Left";
            appearance9.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.ugFinishTask.DisplayLayout.Override.HeaderAppearance = appearance9;
            this.ugFinishTask.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance10.BorderColor = System.Drawing.Color.FromArgb(1, 68, 208);
            this.ugFinishTask.DisplayLayout.Override.RowAppearance = appearance10;
            appearance11.BackColor = System.Drawing.Color.FromArgb(61, 149, 255);
            appearance11.BackColor2 = System.Drawing.Color.FromArgb(1, 68, 208);
            appearance11.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.ugFinishTask.DisplayLayout.Override.RowSelectorAppearance = appearance11;
            this.ugFinishTask.DisplayLayout.Override.RowSelectorWidth = 12;
            this.ugFinishTask.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            this.ugFinishTask.DisplayLayout.Override.RowSpacingBefore = 2;
            appearance12.BackColor = System.Drawing.Color.FromArgb(129, 169, 226);
            appearance12.BackColor2 = System.Drawing.Color.FromArgb(221, 235, 254);
            appearance12.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance12.ForeColor = System.Drawing.Color.Black;
            this.ugFinishTask.DisplayLayout.Override.SelectedRowAppearance = appearance12;
            this.ugFinishTask.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.ugFinishTask.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            this.ugFinishTask.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.ugFinishTask.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugFinishTask.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ugFinishTask.Location = new System.Drawing.Point(0, 0);
            this.ugFinishTask.Margin = new System.Windows.Forms.Padding(6);
            this.ugFinishTask.Name = "ugFinishTask";
            this.ugFinishTask.Size = new System.Drawing.Size(542, 342);
            this.ugFinishTask.TabIndex = 18;
            this.ugFinishTask.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ugFinishTask_MouseDown);
            // 
            // panelBtnFin
            // 
            this.panelBtnFin.Controls.Add(this.label1);
            this.panelBtnFin.Controls.Add(this.labelFinish);
            this.panelBtnFin.Controls.Add(this.btnFinishPre);
            this.panelBtnFin.Controls.Add(this.btnFinishNext);
            this.panelBtnFin.Controls.Add(this.btnDeleteFin);
            this.panelBtnFin.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBtnFin.Location = new System.Drawing.Point(0, 342);
            this.panelBtnFin.Name = "panelBtnFin";
            this.panelBtnFin.Size = new System.Drawing.Size(542, 38);
            this.panelBtnFin.TabIndex = 19;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(52, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(264, 38);
            this.label1.TabIndex = 8;
            this.label1.Text = "每页100条数据.当前页:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelFinish
            // 
            this.labelFinish.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelFinish.Location = new System.Drawing.Point(316, 0);
            this.labelFinish.Name = "labelFinish";
            this.labelFinish.Size = new System.Drawing.Size(84, 38);
            this.labelFinish.TabIndex = 9;
            this.labelFinish.Text = "1";
            this.labelFinish.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnFinishPre
            // 
            this.btnFinishPre.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnFinishPre.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnFinishPre.Location = new System.Drawing.Point(0, 0);
            this.btnFinishPre.Name = "btnFinishPre";
            this.btnFinishPre.Size = new System.Drawing.Size(52, 38);
            this.btnFinishPre.TabIndex = 6;
            this.btnFinishPre.Tag = "0";
            this.btnFinishPre.Text = "<";
            this.btnFinishPre.UseVisualStyleBackColor = true;
            this.btnFinishPre.Click += new System.EventHandler(this.btnFinishPre_Click);
            // 
            // btnFinishNext
            // 
            this.btnFinishNext.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnFinishNext.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnFinishNext.Location = new System.Drawing.Point(400, 0);
            this.btnFinishNext.Name = "btnFinishNext";
            this.btnFinishNext.Size = new System.Drawing.Size(52, 38);
            this.btnFinishNext.TabIndex = 7;
            this.btnFinishNext.Tag = "0";
            this.btnFinishNext.Text = ">";
            this.btnFinishNext.UseVisualStyleBackColor = true;
            this.btnFinishNext.Click += new System.EventHandler(this.btnFinishNext_Click);
            // 
            // btnDeleteFin
            // 
            this.btnDeleteFin.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnDeleteFin.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDeleteFin.Location = new System.Drawing.Point(452, 0);
            this.btnDeleteFin.Name = "btnDeleteFin";
            this.btnDeleteFin.Size = new System.Drawing.Size(90, 38);
            this.btnDeleteFin.TabIndex = 3;
            this.btnDeleteFin.Text = "删除(&D)";
            this.btnDeleteFin.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.teText);
            this.panel1.Controls.Add(this.btnQuery);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(5);
            this.panel1.Size = new System.Drawing.Size(546, 38);
            this.panel1.TabIndex = 0;
            // 
            // teText
            // 
            this.teText.AutoSize = false;
            this.teText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.teText.Location = new System.Drawing.Point(5, 5);
            this.teText.Name = "teText";
            this.teText.Size = new System.Drawing.Size(452, 28);
            this.teText.TabIndex = 0;
            this.teText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.teText_KeyDown);
            // 
            // btnQuery
            // 
            this.btnQuery.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnQuery.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnQuery.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnQuery.Location = new System.Drawing.Point(457, 5);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(84, 28);
            this.btnQuery.TabIndex = 1;
            this.btnQuery.Text = "查询";
            this.btnQuery.ToolTipMsg = "";
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // panelProp
            // 
            this.panelProp.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.panelProp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelProp.Location = new System.Drawing.Point(0, 0);
            this.panelProp.Name = "panelProp";
            this.panelProp.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.panelProp.Size = new System.Drawing.Size(546, 53);
            this.panelProp.TabIndex = 0;
            // 
            // ultraTabControl1
            // 
            appearance13.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTabControl1.ActiveTabAppearance = appearance13;
            appearance14.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearance14.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTabControl1.Appearance = appearance14;
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage2);
            this.ultraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage2;
            this.ultraTabControl1.Size = new System.Drawing.Size(546, 406);
            this.ultraTabControl1.TabIndex = 20;
            appearance15.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            ultraTab1.Appearance = appearance15;
            ultraTab1.Key = "待办";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "待办";
            appearance16.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            ultraTab2.Appearance = appearance16;
            ultraTab2.Key = "已完成";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "已完成";
            this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(306, 573);
            // 
            // ultraTabSharedControlsPage2
            // 
            this.ultraTabSharedControlsPage2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage2.Name = "ultraTabSharedControlsPage2";
            this.ultraTabSharedControlsPage2.Size = new System.Drawing.Size(542, 380);
            // 
            // ultraFlowLayoutManager3
            // 
            this.ultraFlowLayoutManager3.ContainerControl = this.panelbtn;
            this.ultraFlowLayoutManager3.HorizontalAlignment = Infragistics.Win.Layout.DefaultableFlowLayoutAlignment.Near;
            this.ultraFlowLayoutManager3.VerticalGap = 0;
            // 
            // ultraFlowLayoutManager1
            // 
            this.ultraFlowLayoutManager1.ContainerControl = this.panelProp;
            this.ultraFlowLayoutManager1.HorizontalAlignment = Infragistics.Win.Layout.DefaultableFlowLayoutAlignment.Near;
            this.ultraFlowLayoutManager1.HorizontalGap = 0;
            this.ultraFlowLayoutManager1.VerticalGap = 0;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.splitContainer1.Size = new System.Drawing.Size(1005, 501);
            this.splitContainer1.SplitterDistance = 546;
            this.splitContainer1.TabIndex = 1;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 38);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.panelProp);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.ultraTabControl1);
            this.splitContainer2.Size = new System.Drawing.Size(546, 463);
            this.splitContainer2.SplitterDistance = 53;
            this.splitContainer2.TabIndex = 0;
            // 
            // FormTaskQuery
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1005, 501);
            this.Controls.Add(this.splitContainer1);
            this.Name = "FormTaskQuery";
            this.Text = "任务查询";
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugTodoTask)).EndInit();
            this.panelbtn.ResumeLayout(false);
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugFinishTask)).EndInit();
            this.panelBtnFin.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.teText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraFlowLayoutManager3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraFlowLayoutManager1)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor teText;
        private Briteza.Base.SecDevControl.BritezaButton btnQuery;
        private System.Windows.Forms.Panel panelProp;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Briteza.Base.SecDevControl.BritezaUltraGrid ugTodoTask;
        private System.Windows.Forms.Panel panelbtn;
        private System.Windows.Forms.Button buttonSuspend;
        private System.Windows.Forms.Button buttonRun;
        private System.Windows.Forms.Button buttonStop;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button btnTodoPre;
        private System.Windows.Forms.Button btnTodoNext;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Briteza.Base.SecDevControl.BritezaUltraGrid ugFinishTask;
        private System.Windows.Forms.Panel panelBtnFin;
        private System.Windows.Forms.Label labelFinish;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnFinishNext;
        private System.Windows.Forms.Button btnFinishPre;
        private System.Windows.Forms.Button btnDeleteFin;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage2;
        private System.Windows.Forms.Label labelTodo;
        private Infragistics.Win.Misc.UltraFlowLayoutManager ultraFlowLayoutManager3;
        private Infragistics.Win.Misc.UltraFlowLayoutManager ultraFlowLayoutManager1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
    }
}
