using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.Configuration;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.Global;
using Briteza.Base.FunctionAssistant;

namespace Briteza.Pdm.BusinessModule
{
    partial class FormUserRoleOrgMgr
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override ultraTreeOverride1 = new Infragistics.Win.UltraWinTree.Override();
            Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon britezaUltraSortCommon1 = new Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon();
            this.contextMenuStripRoot = new System.Windows.Forms.ContextMenuStrip();
            this.toolStripMenuItem刷新 = new System.Windows.Forms.ToolStripMenuItem();
            this.新增人员角色部门ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除DToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.ultraTreeAll = new Briteza.Base.SecDevControl.BritezaUltraTree();
            this.contextMenuStripRoot.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeAll)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStripRoot
            // 
            this.contextMenuStripRoot.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.contextMenuStripRoot.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem刷新,
            this.新增人员角色部门ToolStripMenuItem,
            this.删除DToolStripMenuItem});
            this.contextMenuStripRoot.Name = "contextMenuStripRoot";
            this.contextMenuStripRoot.Size = new System.Drawing.Size(183, 70);
            // 
            // toolStripMenuItem刷新
            // 
            this.toolStripMenuItem刷新.Name = "toolStripMenuItem刷新";
            this.toolStripMenuItem刷新.Size = new System.Drawing.Size(182, 22);
            this.toolStripMenuItem刷新.Text = "刷新(&R)";
            this.toolStripMenuItem刷新.Click += new System.EventHandler(this.刷新ToolStripMenuItem_Click);
            // 
            // 新增人员角色部门ToolStripMenuItem
            // 
            this.新增人员角色部门ToolStripMenuItem.Name = "新增人员角色部门ToolStripMenuItem";
            this.新增人员角色部门ToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.新增人员角色部门ToolStripMenuItem.Text = "新增人员\\角色\\部门";
            this.新增人员角色部门ToolStripMenuItem.Click += new System.EventHandler(this.新增人员角色部门ToolStripMenuItem_Click);
            // 
            // 删除DToolStripMenuItem
            // 
            this.删除DToolStripMenuItem.Name = "删除DToolStripMenuItem";
            this.删除DToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.删除DToolStripMenuItem.Text = "删除(&D)";
            this.删除DToolStripMenuItem.Click += new System.EventHandler(this.删除DToolStripMenuItem_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.ultraTreeAll);
            this.splitContainer.Size = new System.Drawing.Size(648, 412);
            this.splitContainer.SplitterDistance = 231;
            this.splitContainer.TabIndex = 0;
            // 
            // ultraTreeAll
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTreeAll.Appearance = appearance1;
            this.ultraTreeAll.DisplayStyle = Infragistics.Win.UltraWinTree.UltraTreeDisplayStyle.WindowsVista;
            this.ultraTreeAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTreeAll.HideSelection = false;
            this.ultraTreeAll.Location = new System.Drawing.Point(0, 0);
            this.ultraTreeAll.Name = "ultraTreeAll";
            ultraTreeOverride1.SortComparer = britezaUltraSortCommon1;
            this.ultraTreeAll.Override = ultraTreeOverride1;
            this.ultraTreeAll.Scrollable = Infragistics.Win.UltraWinTree.Scrollbar.Both;
            this.ultraTreeAll.Size = new System.Drawing.Size(231, 412);
            this.ultraTreeAll.TabIndex = 0;
            this.ultraTreeAll.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraTreeAll_MouseDown);
            // 
            // FormUserRoleOrgMgr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(648, 412);
            this.Controls.Add(this.splitContainer);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormUserRoleOrgMgr";
            this.ShowInTaskbar = false;
            this.Text = "人员角色部门维护";
            this.Load += new System.EventHandler(this.FormUserRoleOrgMgr_Load);
            this.contextMenuStripRoot.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeAll)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer;
        private BritezaUltraTree ultraTreeAll;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripRoot;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem刷新;
        private System.Windows.Forms.ToolStripMenuItem 新增人员角色部门ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 删除DToolStripMenuItem;
    }
}
