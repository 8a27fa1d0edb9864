/*
 * Builds a message dialog entirely in code: a two-row table holds the icon and message on top and
 * a button row below. The buttons, their results and the Enter and Esc bindings come from the
 * emMessageType, so ShowDialog returns the result of the clicked button.
 */
using System.Drawing;
using System.Windows.Forms;
using Briteza.Base.Global;

namespace Briteza.Base.FormsEx
{
    /// <summary>
    /// 消息框窗口：按类型显示图标和按钮，ShowDialog 返回所点的按钮（询问类为 Yes/No）。
    /// </summary>
    public class BritezaMessageBox : BritezaForm
    {
        public BritezaMessageBox(string _strMsg, emMessageType _type)
        {
            Text = "提示";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            // Grow-and-shrink autosizing fits the dialog to its table, so longer messages enlarge
            // it.
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(12);

            Icon icon = SystemIcons.Information;
            // Information and unlisted types keep one OK button.
            DialogResult[] arrResult = { DialogResult.OK };
            switch (_type)
            {
                case emMessageType.Warning: icon = SystemIcons.Warning; break;
                case emMessageType.Error: icon = SystemIcons.Error; break;
                case emMessageType.Question: icon = SystemIcons.Question; arrResult = new[] { DialogResult.Yes, DialogResult.No }; break;
                case emMessageType.OKCancel: icon = SystemIcons.Question; arrResult = new[] { DialogResult.OK, DialogResult.Cancel }; break;
                case emMessageType.YesNoCancel: icon = SystemIcons.Question; arrResult = new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel }; break;
            }

            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, RowCount = 2, AutoSize = true, Dock = DockStyle.Fill };
            table.Controls.Add(new PictureBox { Image = icon.ToBitmap(), Size = new Size(32, 32), Margin = new Padding(0, 0, 12, 0) }, 0, 0);
            // A maximum width of 480 with height 0 wraps the message at 480 pixels and lets it
            // grow downward.
            table.Controls.Add(new Label { Text = _strMsg, AutoSize = true, MaximumSize = new Size(480, 0), Margin = new Padding(0, 8, 0, 12) }, 1, 0);
            FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            // Buttons are added last to first into a right-to-left flow, so they read left to
            // right in array order; for Yes, No, Cancel, Cancel goes rightmost.
            for (int i = arrResult.Length - 1; i >= 0; i--)
            {
                Button btn = new Button { DialogResult = arrResult[i], Text = _ButtonText(arrResult[i]) };
                buttons.Controls.Add(btn);
                if (i == 0)
                {
                    AcceptButton = btn;
                }
                // Esc maps to a Cancel or No button, or to the only button when there is one.
                if (arrResult[i] == DialogResult.Cancel || arrResult[i] == DialogResult.No || arrResult.Length == 1)
                {
                    CancelButton = btn;
                }
            }
            table.Controls.Add(buttons, 0, 1);
            // The button row spans both columns under the icon and the message.
            table.SetColumnSpan(buttons, 2);
            Controls.Add(table);
        }

        static string _ButtonText(DialogResult _result)
        {
            switch (_result)
            {
                case DialogResult.Yes: return "是";
                case DialogResult.No: return "否";
                case DialogResult.Cancel: return "取消";
                default: return "确定";
            }
        }
    }
}
