/*
 * Shows audit records in a grid that fills the form. InitializeComponent builds the grid and hooks
 * the Load handler. When the form loads, that handler queries SysAudit records whose operation
 * matches the filter value through WebQueryMgr. It then lays out the grid from its XML layout file
 * and fills it with the results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;
using Infragistics.Win.UltraWinEditors;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.Configuration;
using Briteza.Base.Global;


namespace Briteza.Pdm.CommonUI
{
    public  class  FormPrintLogManage :BritezaFormInUltralTab
    {
        #region Controls
        private IContainer components;
        private BritezaUltraGrid ugPrintLog;
     
        #endregion

        #region Constructor
        public FormPrintLogManage()
        {
            // This must run first because it creates ugPrintLog and attaches the Load handler that
            // uses it.
            InitializeComponent();
        }
        #endregion

        private void FormPrintLogManage_Load(object sender, EventArgs e) {
            var wqMgr = new WebQueryMgr();

            // Builds one filter on the operation field of SysAudit, using the In operator with a
            // single value.
            BritezaFilterItem criteria = BritezaFilterItem.CreateFilterItem(1, "SysAudit", "operation", emCONDITIONOP.In, "打印[流程中]","", emCONDITIONLOGIC.AND, 0, 0, false);

            var sysAduit = wqMgr.QueryObject<Base.Object.BritezaObject>("SysAudit", new List<BritezaFilterItem> { criteria });

            // The grid is set up from its layout file before the query results are loaded into it.
            ugPrintLog.InitialGrid("PDM_打印日志管理.xml", "", "",true,true);
            ugPrintLog.FillDataTable(sysAduit);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // When components is null, only the base disposal runs.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ugPrintLog = new Briteza.Base.SecDevControl.BritezaUltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.ugPrintLog)).BeginInit();
            this.SuspendLayout();
            // 
            // ugPrintLog
            // 
            this.ugPrintLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugPrintLog.Location = new System.Drawing.Point(0, 0);
            this.ugPrintLog.Name = "ugPrintLog";
            this.ugPrintLog.Size = new System.Drawing.Size(937, 558);
            this.ugPrintLog.TabIndex = 0;
            this.ugPrintLog.Text = "打印日志管理";
            // 
            // FormPrintLogManage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(937, 558);
            this.Controls.Add(this.ugPrintLog);
            this.Name = "FormPrintLogManage";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "打印日志管理";
            this.Load += new System.EventHandler(this.FormPrintLogManage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ugPrintLog)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
