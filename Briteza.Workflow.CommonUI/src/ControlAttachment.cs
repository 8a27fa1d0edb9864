/*
 * Shows one attachment as a single row with a link carrying its name and an optional delete link
 * on the right. It is built either from a BritezaObject or from a local file path, and that source
 * is kept in a field and in Tag. On Load the link text is filled from the object's label, or from
 * the file name if no object was given. Clicks do no work themselves: they raise ClickAttachment
 * or DeleteAttachment with this control as sender, and the host does the work.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.FunctionAssistant;

namespace Briteza.Workflow.CommonUI
{
    public class ControlAttachment : UserControl
    {
        public event EventHandler DeleteAttachment = null;
        public event EventHandler ClickAttachment = null;

        /// <summary>
        /// When this is null the control is in path mode, and Load reads m_strPath instead.
        /// </summary>
        private BritezaObject m_jobjAttachment = null;
        private string m_strPath = "";

        private LinkLabel labelDel;
        private LinkLabel labelAttach;
        private System.ComponentModel.IContainer components = null;

        public ControlAttachment( )
        {
            InitializeComponent( );
        }

        /// <summary>
        /// _bDelVisiable only hides the delete link. The path constructor leaves it visible, as the
        /// designer sets it.
        /// </summary>
        public ControlAttachment( BritezaObject _jobjAttach , bool _bDelVisiable )
        {
            InitializeComponent( );
            m_jobjAttachment = _jobjAttach;
            // Tag holds the source so event handlers can recover it from the sender, as
            // CtrlComment does by casting Tag to BritezaObject.
            this.Tag = _jobjAttach;
            labelDel.Visible = _bDelVisiable;
        }

        public ControlAttachment( string _strPath )
        {
            InitializeComponent( );
            m_strPath = _strPath;
            this.Tag = _strPath;
        }

        /// <summary>
        /// The sender passed on is this control, not the link label, so handlers can cast sender to
        /// ControlAttachment.
        /// </summary>
        private void labelDel_LinkClicked( object sender , LinkLabelLinkClickedEventArgs e )
        {
            if( DeleteAttachment != null )
            {
                DeleteAttachment.Invoke( this , e );
            }
        }

        private void labelAttach_LinkClicked( object sender , LinkLabelLinkClickedEventArgs e )
        {
            if( ClickAttachment != null )
            {
                ClickAttachment.Invoke( this , e );
            }
        }
        
        /// <summary>
        /// In path mode, a file missing at m_strPath makes Load throw with the path in the message;
        /// the catch rethrows it unchanged to the caller.
        /// </summary>
        private void ControlAttachment_Load( object sender , EventArgs e )
        {
            try
            {
                if( m_jobjAttachment == null )
                {
                    if( File.Exists( m_strPath ) )
                    {
                        labelAttach.Text = Path.GetFileName( m_strPath );
                    }
                    else
                    {
                        throw new Exception( "文件不存在:" + m_strPath );
                    }
                }
                else
                {
                    labelAttach.Text = new BritezaObjectRef( m_jobjAttachment ).GetLabel( );
                }
            }
            catch
            {
                throw;
            }
        }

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
            this.labelDel = new LinkLabel( );
            this.labelAttach = new LinkLabel( );
            this.SuspendLayout( );
            // 
            // labelDel
            // 
            this.labelDel.Dock = DockStyle.Right;
            this.labelDel.Location = new Point( 302 , 0 );
            this.labelDel.Name = "labelDel";
            this.labelDel.Size = new Size( 32 , 24 );
            this.labelDel.TabIndex = 0;
            this.labelDel.TabStop = true;
            this.labelDel.Text = "删除";
            this.labelDel.TextAlign = ContentAlignment.MiddleRight;
            this.labelDel.LinkClicked += new LinkLabelLinkClickedEventHandler( this.labelDel_LinkClicked );
            // 
            // labelAttach
            // 
            this.labelAttach.Dock = DockStyle.Fill;
            this.labelAttach.Location = new Point( 0 , 0 );
            this.labelAttach.Name = "labelAttach";
            this.labelAttach.Size = new Size( 302 , 24 );
            this.labelAttach.TabIndex = 1;
            this.labelAttach.TabStop = true;
            this.labelAttach.Text = "附件名称";
            this.labelAttach.TextAlign = ContentAlignment.MiddleLeft;
            this.labelAttach.LinkClicked += new LinkLabelLinkClickedEventHandler( this.labelAttach_LinkClicked );
            // 
            // ControlAttachment
            // 
            this.AutoScaleDimensions = new SizeF( 6F , 12F );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.GradientInactiveCaption;
            this.Controls.Add( this.labelAttach );
            this.Controls.Add( this.labelDel );
            this.Name = "ControlAttachment";
            this.Size = new Size( 334 , 24 );
            this.Load += new EventHandler( this.ControlAttachment_Load );
            this.ResumeLayout( false );
        }
    }
}
