/*
 * Base for borderless panes embedded in a host. It exposes a tree node and empty RefreshDetail and
 * Save hooks that derived forms override.
 */
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.FormsEx;

namespace Briteza.Pdm.BusinessModule
{
    public partial class FormRoleUserBase : BritezaFormInUltralTab
    {
        /// <summary>
        /// Nothing here assigns this field, so FormTreeNode stays null unless a derived class sets
        /// it.
        /// </summary>
        protected UltraTreeNode m_curTreeNode = null;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x80;  // turn on WS_EX_TOOLWINDOW
                return cp;
            }
        }

        public UltraTreeNode FormTreeNode
        {
            get { return m_curTreeNode; }
        }

        public FormRoleUserBase()
        {
            InitializeComponent();
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            base.Visible = true;
            // TopLevel is cleared so the form can be added to another control's Controls
            // collection.
            base.TopLevel = false;
        }

        public virtual void RefreshDetail()
        {
        }

        public virtual void Save()
        {
        }
    }
}
