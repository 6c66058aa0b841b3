using System.Drawing;
using System.Windows.Forms;
using QuavoLix.Classes.Languages;

namespace QuavoLix
{
    /// <summary>
    /// Asks the password of an encrypted archive.
    /// </summary>
    internal class PasswordWindow : Form
    {
        private readonly TextBox _Password = new TextBox { UseSystemPasswordChar = true, Dock = DockStyle.Top };

        private PasswordWindow()
        {
            Text = "QuavoLix";
            ClientSize = new Size(300, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            Button cancel = new Button { Text = Language.Get(LangKeys.BTN_CANCEL), DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = Language.Get(LangKeys.BTN_OK), DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(_Password);
            Controls.Add(new Label { Text = Language.Get(LangKeys.COMMON_INSERT_PWD, ":"), Dock = DockStyle.Top });
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The password typed, "" for Cancel.
        /// </summary>
        internal static string Ask()
        {
            using (PasswordWindow window = new PasswordWindow())
                return window.ShowDialog() == DialogResult.OK ? window._Password.Text : "";
        }
    }
}
