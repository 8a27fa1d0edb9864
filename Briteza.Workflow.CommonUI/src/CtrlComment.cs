/*
 * Shows a task comment in a group box captioned with its creator and creation date, with the
 * comment text and one ControlAttachment row for each attachment loaded through AttachmentHelper.
 * The delete controls for the comment and its attachments are visible only when the logged-in
 * user's "name" equals the comment's "creator". Clicking an attachment row offers either saving it
 * to a chosen folder or opening it. Deleting an attachment removes it through AttachmentHelper,
 * drops its node from the list, removes its row and resizes the control. Deleting the comment
 * itself is only raised as DeleteComment for the host to handle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinListView;
using System.Diagnostics;
using Newtonsoft.Json.Linq;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.DataHandler;
using Briteza.Base.CommonDataInfo;

using Briteza.Base.WebServiceMgr;

namespace Briteza.Workflow.CommonUI
{
    public class CtrlComment : UserControl
    {
        #region 字段
        private BritezaObject m_jobjTaskComment = null;
        /// <summary>
        /// Stays null until Load fills it. The delete handler keeps this list and the rows in
        /// panelAttach in step.
        /// </summary>
        private IList<BritezaGraphNode> listgnodeAttachment = null;
        #endregion
        #region 事件
        public event EventHandler DeleteComment = null;
        #endregion
        #region 获取属性
        /// <summary>
        /// Returns the same list instance that the delete handler edits, so callers see removals
        /// made after Load.
        /// </summary>
        public IList<BritezaGraphNode> ListgnodeAttachment
        {
            get { return listgnodeAttachment; }
        }
        #endregion

        private GroupBox gbMain;
        private Panel panelAttach;
        private TextBox tbComment;
        private LinkLabel labelDel;
        private Panel panel1;
        private System.ComponentModel.IContainer components = null;

        public CtrlComment( )
        {
            InitializeComponent( );
        }

        /// <summary>
        /// Tag holds the comment object so a host handling DeleteComment can tell which comment the
        /// sender belongs to.
        /// </summary>
        public CtrlComment( BritezaObject _jobjComment )
        {
            InitializeComponent( );
            m_jobjTaskComment = _jobjComment;
            this.Tag = m_jobjTaskComment;
        }

        private void CtrlComment_Load( object sender , EventArgs e )
        {
            try
            {
                // This is a plain string Equals, so the match is exact and case-sensitive. The
                // result drives both the comment's delete link and every attachment row's delete
                // link.
                bool bCurrentUserComment = BritezaBaseLoginInfo.m_objLoginUser.GetPropVal( "name" ).Equals( m_jobjTaskComment.GetPropVal( "creator" ) );
                gbMain.Text = m_jobjTaskComment.GetPropVal( "creator" ) + " 创建于 " + m_jobjTaskComment.GetPropVal( "creationdate" );

                labelDel.Visible = bCurrentUserComment;
                tbComment.Text = m_jobjTaskComment.GetPropVal( "text" );

                // The second argument names the relation used to look up this comment's
                // attachments.
                listgnodeAttachment = AttachmentHelper.GetAttachment( m_jobjTaskComment , "SysTaskCommentWithAttachment" );

                foreach( BritezaGraphNode gnode in listgnodeAttachment )
                {
                    ControlAttachment vAttach = new ControlAttachment( gnode.entity , bCurrentUserComment ) { Dock = DockStyle.Top , Visible = true };
                    // Both handlers recover the attachment from the row's Tag, which the
                    // ControlAttachment constructor sets to gnode.entity.
                    vAttach.ClickAttachment += new EventHandler( attach_ClickAttachment );
                    vAttach.DeleteAttachment += new EventHandler( attach_DeleteAttachment );
                    panelAttach.Controls.Add( vAttach );
                }

                // Each attachment row is 24 px high, matching ControlAttachment's size, and 70 px
                // are left for the caption and comment box. For example, 3 attachments give 70 +
                // 72 = 142.
                this.Height = 70 + 24 * panelAttach.Controls.Count;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The row is matched to its graph node by entity id. Only the first match is deleted, and
        /// the loop breaks right after RemoveAt so index shifting cannot matter.
        /// </summary>
        private void attach_DeleteAttachment( object sender , EventArgs e )
        {
            try
            {
                ControlAttachment doc = sender as ControlAttachment;

                BritezaObject jobjAttachment = doc.Tag as BritezaObject;
                for( int i = 0 ; i < listgnodeAttachment.Count ; i++ )
                {
                    if( listgnodeAttachment[ i ].entity.id == jobjAttachment.id )
                    {
                        // The remote delete runs before the list and panel are touched. If it
                        // throws, the catch shows the error and the row stays in place.
                        AttachmentHelper.DeleteAttachment( listgnodeAttachment[ i ] );
                        listgnodeAttachment.RemoveAt( i );
                        break;
                    }
                }
                // The row is removed even when no node in the list matched its id.
                panelAttach.Controls.Remove( doc );

                this.Height = 70 + 24 * panelAttach.Controls.Count;
            }
            catch( Exception ee )
            {
                BritezaFormMessage.Show( this , ee );
            }
        }

        private void attach_ClickAttachment( object sender , EventArgs e )
        {
            try
            {
                ControlAttachment vCtrlAttach = sender as ControlAttachment;
                string strPath = "";
                // Yes saves the file into a folder the user picks and then opens Explorer with the
                // file selected. No downloads with an empty folder argument and opens the returned
                // path with its default handler. Any other result, or cancelling the folder
                // dialog, does nothing.
                switch( BritezaFormMessage.Show( this , "是否下载？" , emMessageType.BritezaOkNo ) )
                {
                    case DialogResult.Yes:     //另存为
                        FolderBrowserDialog fbd = new FolderBrowserDialog( );
                        if( fbd.ShowDialog( ) == DialogResult.OK )
                        {
                            strPath = AttachmentHelper.DownloadAttachmentFile( vCtrlAttach.Tag as BritezaObject , null , fbd.SelectedPath );
                            Process.Start( "Explorer" , "/select,\"" + strPath + "\"" );
                        }
                        break;
                    case DialogResult.No:      //打开点击过的文件
                        strPath = AttachmentHelper.DownloadAttachmentFile( vCtrlAttach.Tag as BritezaObject , null , "" );
                        Process.Start( strPath );
                        break;
                }
            }
            catch( Exception ee )
            {
                BritezaFormMessage.Show( this , ee );
            }
        }


        /// <summary>
        /// Only raises the event, with this control as sender; removing the comment is left
        /// entirely to the subscriber.
        /// </summary>
        private void labelDel_LinkClicked( object sender , LinkLabelLinkClickedEventArgs e )
        {
            if( DeleteComment != null )
            {
                DeleteComment.Invoke( this , e );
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
            this.gbMain = new GroupBox( );
            this.panelAttach = new Panel( );
            this.tbComment = new TextBox( );
            this.labelDel = new LinkLabel( );
            this.panel1 = new Panel( );
            this.gbMain.SuspendLayout( );
            this.SuspendLayout( );
            // 
            // gbMain
            // 
            this.gbMain.Controls.Add( this.panelAttach );
            this.gbMain.Controls.Add( this.tbComment );
            this.gbMain.Controls.Add( this.labelDel );
            this.gbMain.Dock = DockStyle.Fill;
            this.gbMain.Location = new Point( 0 , 0 );
            this.gbMain.Name = "gbMain";
            this.gbMain.Size = new Size( 404 , 103 );
            this.gbMain.TabIndex = 0;
            this.gbMain.TabStop = false;
            // 
            // panelAttach
            // 
            this.panelAttach.AutoScroll = true;
            this.panelAttach.Dock = DockStyle.Fill;
            this.panelAttach.Location = new Point( 3 , 59 );
            this.panelAttach.Name = "panelAttach";
            this.panelAttach.Size = new Size( 398 , 41 );
            this.panelAttach.TabIndex = 0;
            // 
            // tbComment
            // 
            this.tbComment.BackColor = SystemColors.GradientInactiveCaption;
            this.tbComment.Dock = DockStyle.Top;
            this.tbComment.Location = new Point( 3 , 17 );
            this.tbComment.Multiline = true;
            this.tbComment.Name = "tbComment";
            this.tbComment.ReadOnly = true;
            this.tbComment.Size = new Size( 398 , 42 );
            this.tbComment.TabIndex = 0;
            // 
            // labelDel
            // 
            this.labelDel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.labelDel.AutoSize = true;
            this.labelDel.Location = new Point( 348 , 2 );
            this.labelDel.Name = "labelDel";
            this.labelDel.Size = new Size( 53 , 12 );
            this.labelDel.TabIndex = 1;
            this.labelDel.TabStop = true;
            this.labelDel.Text = "删除评论";
            this.labelDel.LinkClicked += new LinkLabelLinkClickedEventHandler( this.labelDel_LinkClicked );
            // 
            // panel1
            // 
            this.panel1.BackColor = SystemColors.GradientActiveCaption;
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point( 0 , 103 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size( 404 , 8 );
            this.panel1.TabIndex = 1;
            // 
            // CtrlComment
            // 
            this.AutoScaleDimensions = new SizeF( 6F , 12F );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.GradientInactiveCaption;
            this.Controls.Add( this.gbMain );
            this.Controls.Add( this.panel1 );
            this.Name = "CtrlComment";
            this.Size = new Size( 404 , 111 );
            this.Load += new EventHandler( this.CtrlComment_Load );
            this.gbMain.ResumeLayout( false );
            this.gbMain.PerformLayout( );
            this.ResumeLayout( false );
        }
    }
}
