/*
 * Embeds a FormProperty for one user graph node, built from the XML configuration file named in
 * Load. It reports that form's edits as EventUIUpdate, carrying the tree node it was given. The
 * constructor keeps the user node and the tree node. Through IRoleUser, ShowDetail turns the form
 * into a borderless child docked to fill its parent, and GeTreeNode returns the stored node.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.FormsEx;
using Briteza.Pdm.FormsEx;

namespace Briteza.Pdm.BusinessModule
{
    public class FormUser : BritezaFormInUltralTab, IRoleUser
    {
        UltraTreeNode m_curTreeNode = null;
        BritezaGraphNode m_jnodeUser = null;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Raised with the tree node passed to the constructor, not with the updated graph node.
        /// </summary>
        public event DelegateUIUpdate EventUIUpdate;
        public delegate void DelegateUIUpdate(UltraTreeNode _treeNode);

        public FormUser(BritezaGraphNode _jnodeUser, UltraTreeNode _treeNode)
        {
            InitializeComponent();

            m_curTreeNode = _treeNode;
            m_jnodeUser = _jnodeUser;                       
        }

        void IRoleUser.ShowDetail()
        {
            this.Dock = DockStyle.Fill;
            this.TopLevel = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Visible = true;
        }
        UltraTreeNode IRoleUser.GeTreeNode()
        {
            return this.m_curTreeNode;
        }        

        private void FormUserMgr_Load(object sender, EventArgs e)
        {
            try
            {
                // The configuration file name is passed to FormProperty together with the user
                // node.
                _InitControl("pdm_人员属性配置.xml");
            }
            catch (Briteza.Base.Global.ITMException ex)
            { BritezaFormMessage.Show(this, ex); }
            catch (Exception ex)
            { BritezaFormMessage.Show(this, ex); }
        }

        private void _InitControl(string _strXmlCfg)
        {
            var formProp = new FormProperty(m_jnodeUser, _strXmlCfg);
            formProp.Visible = true;
            formProp.Dock = DockStyle.Fill;
            // The property form must be made non-top-level before it can be added as a child
            // control.
            formProp.TopLevel = false;
            this.Controls.Add(formProp);

            formProp.EventUpdateJnode += new FormProperty.delegateUpdateJnode(formProp_EventUpdateJnode);
        }

        private void formProp_EventUpdateJnode(BritezaGraphNode _jnode)
        {
            // Does nothing when there are no subscribers. The _jnode argument is not passed on, so
            // subscribers rebuild what they need from the tree node.
            if (EventUIUpdate != null)
            {
                EventUIUpdate(m_curTreeNode);
            }
        }        

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FormUser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(883, 510);
            this.Name = "FormUser";
            this.Text = "FormRoleMgr";
            this.Load += new System.EventHandler(this.FormUserMgr_Load);
            this.ResumeLayout(false);
        }
    }
}
