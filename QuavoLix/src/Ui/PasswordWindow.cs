using System.Drawing;
using System.Windows.Forms;
using QuavoLix.Classes.Languages;

namespace QuavoLix
{
    /// <summary>
    /// Asks the password of an encrypted archive, or another line such as a new folder's name.
    /// </summary>
    internal class PasswordWindow : Form
    {
        private readonly TextBox _Password = new TextBox { Dock = DockStyle.Top };

        private PasswordWindow(string title, string label, bool hidden)
        {
            Text = title;
            _Password.UseSystemPasswordChar = hidden;
            ClientSize = new Size(300, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            Controls.Add(_Password);
            Controls.Add(new Label { Text = label, Dock = DockStyle.Top });
            NewArchiveWindow.Buttons(this);
        }

        /// <summary>
        /// The password typed, "" for Cancel.
        /// </summary>
        internal static string Ask()
        {
            return Ask("QuavoLix", Language.Get(LangKeys.COMMON_INSERT_PWD, ":"), true);
        }

        /// <summary>
        /// The line typed, "" for Cancel.
        /// </summary>
        internal static string Ask(string title, string label, bool hidden)
        {
            using (PasswordWindow window = new PasswordWindow(title, label, hidden))
                return window.ShowDialog() == DialogResult.OK ? window._Password.Text : "";
        }
    }
}
