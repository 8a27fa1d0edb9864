/*
 * Shows a web page for a workflow task inside an embedded Chrome control, with buttons to reload
 * it in place or open it in an external browser. The constructor builds the controls and then asks
 * WebWorkflowMgr for a track URL built from the task's fk_flow, workid, fk_node and fid. The URL
 * goes into the browser button's Tag and the Chrome control into the refresh button's Tag, and the
 * click handlers read them back from there.
 */
using System;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Workflow.WebServiceMgr;
using System.Diagnostics;
using Briteza.ThirdParty.ChromeControl;

namespace Briteza.Workflow.CommonUI
{
    public class FormTaskTrack : BritezaForm
    {
        private System.Windows.Forms.Panel panelTrackBtn;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnBrower;
        private System.Windows.Forms.Panel panelTrack;
        private BritezaObject m_objTask = null;
        private System.ComponentModel.IContainer components = null;

        public FormTaskTrack(BritezaObject _objTask)
        {
            m_objTask = _objTask;
            InitializeComponent();
            _InitFormTaskTrack();
        }

        /// <summary>
        /// 加载url流程图
        /// </summary>
        private void _InitFormTaskTrack()
        {
            // Builds a browser only when the panel is empty, so a repeated call adds no second
            // control. int.Parse throws on a non-numeric workid, fk_node or fid, and nothing here
            // catches it, so the constructor fails.
            if (panelTrack.Controls.Count == 0)
            {
                WebWorkflowMgr webWorkflow = new WebWorkflowMgr(null);
                string url = webWorkflow.GetFlowTrackURL
                    (
                    m_objTask.GetPropVal("fk_flow"),
                    int.Parse(m_objTask.GetPropVal("workid")),
                    int.Parse(m_objTask.GetPropVal("fk_node")),
                    int.Parse(m_objTask.GetPropVal("fid"))
                    );
                btnBrower.Tag = url;


                //获取一个chromecontrol添加到panelTrack里!
                Control ctrlChrome = (ChromeControlHelper.NewChrome(url));
                panelTrack.Controls.Add(ctrlChrome);
                btnRefresh.Tag = ctrlChrome;

            }
        }

        /// <summary>
        /// 访问url时间
        /// </summary>
        private void btnBrower_Click(object sender, EventArgs e)
        {
            try
            {
                //首先取出url，访问之
                Button btn = sender as Button;
                string urlTrack = (string)btn.Tag;
                // Any failure, including a null Tag, is swallowed by the empty catch, and the
                // click then does nothing.
                Process.Start(urlTrack);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 点击刷新按钮，刷新一下chrome
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                //取出chrome触发刷新
                Button sndr = sender as Button;
                Control ctrlChrome = sndr.Tag as Control;
                // Reloads the Chrome control stored in btnRefresh.Tag during init; errors are
                // ignored.
                ChromeControlHelper.ReFresh(ctrlChrome);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码
        private void InitializeComponent()
        {
            this.panelTrackBtn = new System.Windows.Forms.Panel();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnBrower = new System.Windows.Forms.Button();
            this.panelTrack = new System.Windows.Forms.Panel();
            this.panelTrackBtn.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTrackBtn
            // 
            this.panelTrackBtn.Controls.Add(this.btnRefresh);
            this.panelTrackBtn.Controls.Add(this.btnBrower);
            this.panelTrackBtn.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTrackBtn.Location = new System.Drawing.Point(0, 0);
            this.panelTrackBtn.Name = "panelTrackBtn";
            this.panelTrackBtn.Size = new System.Drawing.Size(599, 35);
            this.panelTrackBtn.TabIndex = 3;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefresh.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnRefresh.Location = new System.Drawing.Point(403, 3);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(90, 30);
            this.btnRefresh.TabIndex = 2;
            this.btnRefresh.Text = "刷新(&R)";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnBrower
            // 
            this.btnBrower.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrower.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnBrower.Location = new System.Drawing.Point(499, 3);
            this.btnBrower.Name = "btnBrower";
            this.btnBrower.Size = new System.Drawing.Size(90, 30);
            this.btnBrower.TabIndex = 0;
            this.btnBrower.Text = "浏览器(&E)";
            this.btnBrower.UseVisualStyleBackColor = true;
            this.btnBrower.Click += new System.EventHandler(this.btnBrower_Click);
            // 
            // panelTrack
            // 
            this.panelTrack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTrack.Location = new System.Drawing.Point(0, 35);
            this.panelTrack.Name = "panelTrack";
            this.panelTrack.Size = new System.Drawing.Size(599, 412);
            this.panelTrack.TabIndex = 4;
            // 
            // FormTaskTrack
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(599, 447);
            this.Controls.Add(this.panelTrack);
            this.Controls.Add(this.panelTrackBtn);
            this.Name = "FormTaskTrack";
            this.Text = "日志";
            this.panelTrackBtn.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
