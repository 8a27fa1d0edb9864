namespace Briteza.Pdm.CommonUI
{
    partial class MainForm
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.ribbonMain = new System.Windows.Forms.Ribbon();
            this.menuStrip2 = new System.Windows.Forms.MenuStrip();
            this.文件 = new System.Windows.Forms.ToolStripMenuItem();
            this.切换用户 = new System.Windows.Forms.ToolStripMenuItem();
            this.切换模块 = new System.Windows.Forms.ToolStripMenuItem();
            this.预览 = new System.Windows.Forms.ToolStripMenuItem();
            this.退出 = new System.Windows.Forms.ToolStripMenuItem();
            this.编辑 = new System.Windows.Forms.ToolStripMenuItem();
            this.读取备份文件 = new System.Windows.Forms.ToolStripMenuItem();
            this.添加项目 = new System.Windows.Forms.ToolStripMenuItem();
            this.保存 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbonMain
            // 
            this.ribbonMain.Font = new System.Drawing.Font("Microsoft YaHei UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ribbonMain.Location = new System.Drawing.Point(0, 25);
            this.ribbonMain.Minimized = false;
            this.ribbonMain.Name = "ribbonMain";
            // 
            // 
            // 
            this.ribbonMain.OrbDropDown.BorderRoundness = 8;
            this.ribbonMain.OrbDropDown.Location = new System.Drawing.Point(0, 0);
            this.ribbonMain.OrbDropDown.Name = "";
            this.ribbonMain.OrbDropDown.TabIndex = 0;
            this.ribbonMain.OrbImage = null;
            this.ribbonMain.OrbStyle = System.Windows.Forms.RibbonOrbStyle.Office_2010;
            this.ribbonMain.RibbonTabFont = new System.Drawing.Font("Trebuchet MS", 9F);
            this.ribbonMain.Size = new System.Drawing.Size(643, 142);
            this.ribbonMain.TabIndex = 0;
            this.ribbonMain.TabsMargin = new System.Windows.Forms.Padding(12, 26, 20, 0);
            this.ribbonMain.ThemeColor = System.Windows.Forms.RibbonTheme.Blue;
            // 
            // menuStrip2
            // 
            this.menuStrip2.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.menuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.文件,
            this.编辑});
            this.menuStrip2.Location = new System.Drawing.Point(0, 0);
            this.menuStrip2.Name = "menuStrip2";
            this.menuStrip2.Size = new System.Drawing.Size(643, 25);
            this.menuStrip2.TabIndex = 2;
            this.menuStrip2.Text = "menuStrip2";
            // 
            // 文件
            // 
            this.文件.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.切换用户,
            this.切换模块,
            this.预览,
            this.退出});
            this.文件.Name = "文件";
            this.文件.Size = new System.Drawing.Size(44, 21);
            this.文件.Text = "文件";
            // 
            // 切换用户
            // 
            this.切换用户.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.切换用户.Name = "切换用户";
            this.切换用户.Size = new System.Drawing.Size(124, 22);
            this.切换用户.Text = "切换用户";
            this.切换用户.Click += new System.EventHandler(this.切换用户_Click);
            // 
            // 切换模块
            // 
            this.切换模块.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.切换模块.Name = "切换模块";
            this.切换模块.Size = new System.Drawing.Size(124, 22);
            this.切换模块.Text = "切换模块";
            this.切换模块.Click += new System.EventHandler(this.切换模块_Click);
            // 
            // 预览
            // 
            this.预览.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.预览.Name = "预览";
            this.预览.Size = new System.Drawing.Size(124, 22);
            this.预览.Text = "预览";
            this.预览.Click += new System.EventHandler(this.预览_Click);
            // 
            // 退出
            // 
            this.退出.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.退出.Name = "退出";
            this.退出.Size = new System.Drawing.Size(124, 22);
            this.退出.Text = "退出";
            this.退出.Click += new System.EventHandler(this.退出_Click);
            // 
            // 编辑
            // 
            this.编辑.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.读取备份文件,
            this.添加项目,
            this.保存});
            this.编辑.Name = "编辑";
            this.编辑.Size = new System.Drawing.Size(44, 21);
            this.编辑.Text = "编辑";
            // 
            // 读取备份文件
            // 
            this.读取备份文件.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.读取备份文件.Name = "读取备份文件";
            this.读取备份文件.Size = new System.Drawing.Size(148, 22);
            this.读取备份文件.Text = "读取备份文件";
            this.读取备份文件.Click += new System.EventHandler(this.读取备份文件_Click);
            // 
            // 添加项目
            // 
            this.添加项目.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.添加项目.Name = "添加项目";
            this.添加项目.Size = new System.Drawing.Size(148, 22);
            this.添加项目.Text = "添加项目";
            this.添加项目.Click += new System.EventHandler(this.添加项目_Click);
            // 
            // 保存
            // 
            this.保存.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.保存.Name = "保存";
            this.保存.Size = new System.Drawing.Size(148, 22);
            this.保存.Text = "保存";
            this.保存.Click += new System.EventHandler(this.保存_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(643, 317);
            this.Controls.Add(this.ribbonMain);
            this.Controls.Add(this.menuStrip2);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ribbon配置界面";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.menuStrip2.ResumeLayout(false);
            this.menuStrip2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Ribbon ribbonMain;
        private System.Windows.Forms.Ribbon m_bMainRibbon;
        private System.Windows.Forms.MenuStrip menuStrip2;
        private System.Windows.Forms.ToolStripMenuItem 文件;
        private System.Windows.Forms.ToolStripMenuItem 切换用户;
        private System.Windows.Forms.ToolStripMenuItem 切换模块;
        private System.Windows.Forms.ToolStripMenuItem 预览;
        private System.Windows.Forms.ToolStripMenuItem 退出;
        private System.Windows.Forms.ToolStripMenuItem 编辑;
        private System.Windows.Forms.ToolStripMenuItem 读取备份文件;
        private System.Windows.Forms.ToolStripMenuItem 添加项目;
        private System.Windows.Forms.ToolStripMenuItem 保存;
    }
}
