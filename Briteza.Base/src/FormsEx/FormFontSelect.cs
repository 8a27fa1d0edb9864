/*
 * A modal dialog holding one font and one colour: the font and colour buttons open the standard
 * FontDialog and ColorDialog seeded with the current values, and each accepted choice goes through
 * SetFont or SetColor, which store it and refresh the preview label. Callers can preset both
 * values before showing the form and read them back with GetFont and GetColor.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Briteza.Base.FormsEx
{
    /// <summary>
    /// 选择字体和颜色：预览文字，按钮打开系统的字体、颜色对话框；确定后 GetFont/GetColor 得到所选。
    /// </summary>
    public class FormFontSelect : BritezaForm
    {
        Label m_lblPreview;
        Font m_font;
        Color m_color = Color.Black;

        public FormFontSelect()
        {
            Text = "选择字体";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 170);
            // Starts from the form's own font, so GetFont never returns null; SetFont keeps it
            // that way by ignoring null.
            m_font = Font;
            m_lblPreview = new Label { Text = "签名 AaBb 123", Left = 12, Top = 12, Width = 336, Height = 90, BorderStyle = BorderStyle.FixedSingle, TextAlign = ContentAlignment.MiddleCenter };
            Button btnFont = new Button { Text = "字体...", Left = 12, Top = 112, Width = 75 };
            Button btnColor = new Button { Text = "颜色...", Left = 93, Top = 112, Width = 75 };
            // OK and Cancel close the dialog through their DialogResult alone; values accepted in
            // the inner dialogs are already stored, so after Cancel the getters still return them
            // and the caller must check the result.
            Button btnOK = new Button { Text = "确定", Left = 192, Top = 136, Width = 75, DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = "取消", Left = 273, Top = 136, Width = 75, DialogResult = DialogResult.Cancel };
            btnFont.Click += (s, e) =>
            {
                // ShowColor lets the font dialog change the colour too, so accepting it updates
                // both values.
                using (FontDialog dlg = new FontDialog { Font = m_font, Color = m_color, ShowColor = true })
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        SetFont(dlg.Font);
                        SetColor(dlg.Color);
                    }
                }
            };
            btnColor.Click += (s, e) =>
            {
                using (ColorDialog dlg = new ColorDialog { Color = m_color })
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        SetColor(dlg.Color);
                    }
                }
            };
            Controls.AddRange(new Control[] { m_lblPreview, btnFont, btnColor, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            _Preview();
        }

        void _Preview()
        {
            m_lblPreview.Font = m_font;
            m_lblPreview.ForeColor = m_color;
        }

        public void SetFont(Font _font)
        {
            if (_font != null)
            {
                m_font = _font;
                _Preview();
            }
        }

        public void SetColor(Color _color)
        {
            m_color = _color;
            _Preview();
        }

        public Font GetFont()
        {
            return m_font;
        }

        public Color GetColor()
        {
            return m_color;
        }
    }
}
