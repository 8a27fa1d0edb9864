/*
 * Shows the page returned by GetFlowTruckURL for a workflow task inside an embedded Chrome
 * control, loaded once when the form is constructed. Buttons reload the page in place or open it
 * in an external browser. The task's fk_flow, workid, fk_node and fid build the URL, and the three
 * numeric ones must parse as int or the constructor throws. The URL goes into the browser button's
 * Tag and the Chrome control into the refresh button's Tag, and the handlers read them back from
 * there.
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
    /// <summary>
    /// form类，用于显示workflow的轨迹图
    /// </summary>
    public class FormTaskTruck : BritezaForm
    {
        private System.Windows.Forms.Panel panelTruckBtn;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnBrower;
        private System.Windows.Forms.Panel panelTruck;
        private BritezaObject m_objTask = null;
        private System.ComponentModel.IContainer components = null;
       
        public FormTaskTruck(BritezaObject _objTask)
        {
            m_objTask = _objTask;
            InitializeComponent();
            _InitFormTaskTruck();//每次打开是，默认刷新一次轨迹图
        }

        /// <summary>
        /// 界面初始化的时候弹出轨迹图
        /// </summary>
        private void _InitFormTaskTruck()
        {
            // Guards against adding a second Chrome control if this runs again; during
            // construction the panel is always empty.
            if (panelTruck.Controls.Count == 0)
            {
                WebWorkflowMgr webWorkflow = new WebWorkflowMgr(null);
                string url = webWorkflow.GetFlowTruckURL
                    (
                        m_objTask.GetPropVal("fk_flow"),
                        int.Parse(m_objTask.GetPropVal("workid")),
                        int.Parse(m_objTask.GetPropVal("fk_node")),
                        int.Parse(m_objTask.GetPropVal("fid"))
                    );
                btnBrower.Tag = url;


                //获取一个chromecontrol添加到panelTruck里!
                Control ctrlChrome = (ChromeControlHelper.NewChrome(url));
                panelTruck.Controls.Add(ctrlChrome);
                btnRefresh.Tag = ctrlChrome;

            }
        }

        /// <summary>
        /// 如果用户点击刷新按钮
        /// </summary>
        private void btnTruckRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                // sender is btnRefresh, whose Tag was set to the Chrome control during init; any
                // error in the reload is swallowed.
                Button sndr = sender as Button;
                Control ctrlChrome = sndr.Tag as Control;
                ChromeControlHelper.ReFresh(ctrlChrome);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 弹出轨迹图到浏览器
        /// </summary>
        private void btnBrower_Click(object sender, EventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                string urlTruck = (string)btn.Tag;
                // Hands the stored URL to Process.Start; failures, including a null Tag, are
                // ignored by the empty catch.
                Process.Start(urlTruck);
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
        /// <summary>
        /// Docks the button bar at the top and lets the Chrome host panel fill the rest; the
        /// refresh button is wired to btnTruckRefresh_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelTruckBtn = new System.Windows.Forms.Panel();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnBrower = new System.Windows.Forms.Button();
            this.panelTruck = new System.Windows.Forms.Panel();
            this.panelTruckBtn.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTruckBtn
            // 
            this.panelTruckBtn.Controls.Add(this.btnRefresh);
            this.panelTruckBtn.Controls.Add(this.btnBrower);
            this.panelTruckBtn.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTruckBtn.Location = new System.Drawing.Point(0, 0);
            this.panelTruckBtn.Name = "panelTruckBtn";
            this.panelTruckBtn.Size = new System.Drawing.Size(638, 35);
            this.panelTruckBtn.TabIndex = 2;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefresh.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnRefresh.Location = new System.Drawing.Point(442, 3);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(90, 30);
            this.btnRefresh.TabIndex = 2;
            this.btnRefresh.Text = "刷新(&R)";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnTruckRefresh_Click);
            // 
            // btnBrower
            // 
            this.btnBrower.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrower.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnBrower.Location = new System.Drawing.Point(538, 3);
            this.btnBrower.Name = "btnBrower";
            this.btnBrower.Size = new System.Drawing.Size(90, 30);
            this.btnBrower.TabIndex = 0;
            this.btnBrower.Text = "浏览器(&E)";
            this.btnBrower.UseVisualStyleBackColor = true;
            this.btnBrower.Click += new System.EventHandler(this.btnBrower_Click);
            // 
            // panelTruck
            // 
            this.panelTruck.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTruck.Location = new System.Drawing.Point(0, 35);
            this.panelTruck.Name = "panelTruck";
            this.panelTruck.Size = new System.Drawing.Size(638, 391);
            this.panelTruck.TabIndex = 3;
            // 
            // FormTaskTruck
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(638, 426);
            this.Controls.Add(this.panelTruck);
            this.Controls.Add(this.panelTruckBtn);
            this.Name = "FormTaskTruck";
            this.Text = "轨迹图";
            this.panelTruckBtn.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
