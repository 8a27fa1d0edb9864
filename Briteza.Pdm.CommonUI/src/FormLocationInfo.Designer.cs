using Briteza.Base.SecDevControl;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Briteza.Pdm.CommonUI
{
    partial class FormLocationInfo
    {
        private IContainer components = null;
        private SplitContainer splitContainer1;
        private BritezaButton btnLocation;
        private ListView lvInfo;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.splitContainer1 = new SplitContainer();
            this.lvInfo = new ListView();
            this.btnLocation = new BritezaButton();
            ((ISupportInitialize)this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.lvInfo);
            this.splitContainer1.Panel2.Controls.Add(this.btnLocation);
            this.splitContainer1.Panel2MinSize = 35;
            this.splitContainer1.Size = new Size(745, 166);
            this.splitContainer1.SplitterDistance = 122;
            this.splitContainer1.TabIndex = 0;
            // 
            // lvInfo
            // 
            this.lvInfo.Dock = DockStyle.Fill;
            this.lvInfo.Font = new Font("宋体", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lvInfo.GridLines = true;
            this.lvInfo.HideSelection = false;
            this.lvInfo.Location = new Point(0, 0);
            this.lvInfo.Name = "lvInfo";
            this.lvInfo.Size = new Size(745, 122);
            this.lvInfo.TabIndex = 0;
            this.lvInfo.UseCompatibleStateImageBehavior = false;
            this.lvInfo.View = View.List;
            // 
            // btnLocation
            // 
            this.btnLocation.Dock = DockStyle.Fill;
            this.btnLocation.FlatStyle = FlatStyle.Popup;
            this.btnLocation.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.btnLocation.Location = new Point(0, 0);
            this.btnLocation.Name = "btnLocation";
            this.btnLocation.Size = new Size(745, 40);
            this.btnLocation.TabIndex = 0;
            this.btnLocation.Text = "定  位";
            this.btnLocation.UseVisualStyleBackColor = true;
            this.btnLocation.Click += new System.EventHandler(this.btnLocation_Click);
            // 
            // FormLocationInfo
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(745, 166);
            this.Controls.Add(this.splitContainer1);
            this.Name = "FormLocationInfo";
            this.Text = "对象定位信息";
            this.Paint += new PaintEventHandler(this.FormLocationInfo_Paint);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
