/*
 * Opens the web PDM address in a browser from an otherwise hidden form. Loading the form runs the
 * handler, which shows any failure as a message and then closes the form.
 */
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.DataHandler;
using Briteza.Pdm.CommonDataInfo;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// PDM专家Web登录中转窗体
    /// </summary>
    public class FormPdmWebJump : BritezaForm
    {
        private IContainer components;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FormPdmWebJump()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 是否显示RibbonItem
        /// </summary>
        /// <returns></returns>
        public override bool IsRibbonItemShow()
        {
            return true;
        }

        /// <summary>
        /// 窗体载入事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormPdmWebJump_Load(object sender, EventArgs e)
        {
            try
            {
                // Both the address lookup and the browser call run inside the try, so a failure in
                // either reaches the catch blocks.
                BrowserHelper.OpenBrowserUrl(PdmAppUrlInfo.GetWebPdmUrl());
            }
            catch (ITMException ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                // Runs whether or not opening succeeded, so the form does not stay open after the
                // attempt.
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Starting minimized and without a taskbar button keeps the form out of sight while the
        /// Load handler runs.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6f, 12f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(553, 258);
            Name = "FormPdmWebJump";
            ShowInTaskbar = false;
            Text = "+";
            WindowState = FormWindowState.Minimized;
            Load += new EventHandler(FormPdmWebJump_Load);
            ResumeLayout(false);
        }
    }
}
