/*
 * Displays one workflow comment record. The message text goes in a read-only box above a line
 * showing the author and the time, with a delete link beside them. Deleting asks WebWorkflowMgr to
 * remove the comment, identified by its "mypk" property under the flow template. If the reply
 * contains the success text the control disposes itself. Otherwise the reply is shown next to the
 * author line, and a one-shot timer hides it after 1500 ms. Errors from loading or deleting are
 * shown through BritezaFormMessage and are not rethrown.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinListView;
using Newtonsoft.Json.Linq;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.DataHandler;
using Briteza.Base.CommonDataInfo;

using Briteza.Base.WebServiceMgr;
using Briteza.Workflow.WebServiceMgr;

namespace Briteza.Workflow.CommonUI
{
    public class ControlComment : UserControl
    {
        #region 字段
        /// <summary>
        /// Must be non-null before Load or a delete click; the properties read are msg, EmpFromT,
        /// EmpFrom, rdt and mypk.
        /// </summary>
        private BritezaObject m_objComment = null;
        private string m_strFlowTemplate = "";
        private WebWorkflowMgr m_flowMgr = new WebWorkflowMgr( null );
        #endregion 字段

        private Label labelPersonDate;
        private Label labelCommentText;
        private LinkLabel linkLabelDelete;
        private Label labelDeleteMessage;
        private Timer timerDelete;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel panel1;
        private Panel panel2;
        private TextBox textBox1;
        private System.ComponentModel.IContainer components = null;

        public ControlComment( BritezaObject _obj , string _strFlowTemplate )
        {
            InitializeComponent( );
            m_objComment = _obj;
            m_strFlowTemplate = _strFlowTemplate;
        }

        /// <summary>
        /// Success is decided only by a substring test on the server's reply text. Any other reply
        /// is treated as a failure message and shown to the user.
        /// </summary>
        private void linkLabelDelete_Click( object sender , EventArgs e )
        {
            try
            {
                string strResult = m_flowMgr.DeleteComment( m_strFlowTemplate , m_objComment.GetPropVal( "mypk" ) );
                if( strResult.Contains( "删除成功" ) )
                {
                    // Disposing a WinForms control also removes it from its parent's Controls, so
                    // the comment disappears from the host without further work.
                    this.Dispose( );
                }
                else
                {
                    labelDeleteMessage.Text = strResult;
                    labelDeleteMessage.Visible = true;
                    // Restarting the timer on a repeated failure shows the new text for a full
                    // 1500 ms again.
                    timerDelete.Start( );
                }
            }
            catch( Exception ee )
            {
                BritezaFormMessage.Show( this , ee );
            }
        }

        private void ControlComment_Load( object sender , EventArgs e )
        {
            try
            {
                textBox1.Text = m_objComment.GetPropVal( "msg" );
                // Produces "(EmpFromT,EmpFrom)  发表于  rdt" using the three property values in that
                // order, with two spaces on each side of the middle text.
                labelPersonDate.Text = "("+m_objComment.GetPropVal("EmpFromT")+","+ m_objComment.GetPropVal( "EmpFrom" ) + ")" + "  发表于  " + m_objComment.GetPropVal( "rdt" );
            }
            catch( Exception ee )
            {
                BritezaFormMessage.Show( this , ee );
            }
        }

        /// <summary>
        /// Stopping on the first tick makes the timer one-shot, so it fires once for each Start
        /// call made in the delete handler.
        /// </summary>
        private void timerDelete_Tick( object sender , EventArgs e )
        {
            labelDeleteMessage.Visible = false;
            timerDelete.Stop( );
        }

        /// <summary>
        /// components owns timerDelete, so disposing it here also releases the timer.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose( );
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent( )
        {
            this.components = new System.ComponentModel.Container( );
            this.labelPersonDate = new Label( );
            this.labelCommentText = new Label( );
            this.linkLabelDelete = new LinkLabel( );
            this.labelDeleteMessage = new Label( );
            this.timerDelete = new Timer( this.components );
            this.flowLayoutPanel1 = new FlowLayoutPanel( );
            this.panel1 = new Panel( );
            this.panel2 = new Panel( );
            this.textBox1 = new TextBox( );
            this.flowLayoutPanel1.SuspendLayout( );
            this.SuspendLayout( );
            // 
            // labelPersonDate
            // 
            this.labelPersonDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labelPersonDate.AutoSize = true;
            this.labelPersonDate.Location = new Point( 3 , 0 );
            this.labelPersonDate.Name = "labelPersonDate";
            this.labelPersonDate.Size = new Size( 53 , 12 );
            this.labelPersonDate.TabIndex = 1;
            this.labelPersonDate.Text = "人，时间";
            // 
            // labelCommentText
            // 
            this.labelCommentText.Font = new Font( "宋体" , 9F , FontStyle.Bold , GraphicsUnit.Point , ( ( byte )( 134 ) ) );
            this.labelCommentText.Location = new Point( 425 , 70 );
            this.labelCommentText.Name = "labelCommentText";
            this.labelCommentText.Size = new Size( 68 , 26 );
            this.labelCommentText.TabIndex = 2;
            // 
            // linkLabelDelete
            // 
            this.linkLabelDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.linkLabelDelete.AutoSize = true;
            this.linkLabelDelete.Location = new Point( 499 , 70 );
            this.linkLabelDelete.Name = "linkLabelDelete";
            this.linkLabelDelete.Size = new Size( 29 , 12 );
            this.linkLabelDelete.TabIndex = 3;
            this.linkLabelDelete.TabStop = true;
            this.linkLabelDelete.Text = "删除";
            this.linkLabelDelete.Click += new EventHandler( this.linkLabelDelete_Click );
            // 
            // labelDeleteMessage
            // 
            this.labelDeleteMessage.AutoSize = true;
            this.labelDeleteMessage.Location = new Point( 62 , 0 );
            this.labelDeleteMessage.Name = "labelDeleteMessage";
            this.labelDeleteMessage.Size = new Size( 53 , 12 );
            this.labelDeleteMessage.TabIndex = 4;
            this.labelDeleteMessage.Text = "删除信息";
            this.labelDeleteMessage.Visible = false;
            // 
            // timerDelete
            // 
            this.timerDelete.Interval = 1500;
            this.timerDelete.Tick += new EventHandler( this.timerDelete_Tick );
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.flowLayoutPanel1.Controls.Add( this.labelPersonDate );
            this.flowLayoutPanel1.Controls.Add( this.labelDeleteMessage );
            this.flowLayoutPanel1.Location = new Point( 28 , 70 );
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size( 465 , 15 );
            this.flowLayoutPanel1.TabIndex = 5;
            // 
            // panel1
            // 
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point( 0 , 0 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size( 531 , 12 );
            this.panel1.TabIndex = 6;
            // 
            // panel2
            // 
            this.panel2.Dock = DockStyle.Left;
            this.panel2.Location = new Point( 0 , 12 );
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size( 16 , 82 );
            this.panel2.TabIndex = 7;
            // 
            // textBox1
            // 
            this.textBox1.BackColor = SystemColors.GradientActiveCaption;
            this.textBox1.BorderStyle = BorderStyle.None;
            this.textBox1.Dock = DockStyle.Top;
            this.textBox1.Font = new Font( "微软雅黑" , 9F , FontStyle.Regular , GraphicsUnit.Point , ( ( byte )( 134 ) ) );
            this.textBox1.Location = new Point( 16 , 12 );
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = ScrollBars.Vertical;
            this.textBox1.Size = new Size( 515 , 48 );
            this.textBox1.TabIndex = 8;
            // 
            // ControlComment
            // 
            this.AutoScaleDimensions = new SizeF( 6F , 12F );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.GradientActiveCaption;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add( this.textBox1 );
            this.Controls.Add( this.flowLayoutPanel1 );
            this.Controls.Add( this.linkLabelDelete );
            this.Controls.Add( this.labelCommentText );
            this.Controls.Add( this.panel2 );
            this.Controls.Add( this.panel1 );
            this.Name = "ControlComment";
            this.Size = new Size( 531 , 94 );
            this.Load += new EventHandler( this.ControlComment_Load );
            this.flowLayoutPanel1.ResumeLayout( false );
            this.flowLayoutPanel1.PerformLayout( );
            this.ResumeLayout( false );
            this.PerformLayout( );
        }
    }
}
