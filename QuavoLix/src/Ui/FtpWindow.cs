using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using QuavoLix.Classes.Languages;
using LongPath = LongPathUtils.LongPath;

namespace QuavoLix
{
    /// <summary>
    /// Sends a file by ftp: server address, port, remote folder, username, password and passive
    /// mode, then "Send by ftp".
    /// </summary>
    internal class FtpWindow : Form
    {
        private readonly TextBox _Address = Box("");
        /// <summary>
        /// The port starts at the usual ftp port, the folder at the server root, and the login at
        /// anonymous with an empty password.
        /// </summary>
        private readonly TextBox _Port = Box("21");
        private readonly TextBox _Folder = Box("/");
        private readonly TextBox _Username = Box("anonymous");
        private readonly TextBox _Password = Box("");
        private readonly CheckBox _Passive = new CheckBox { Checked = true };

        private FtpWindow(string file)
        {
            Text = Language.Get(LangKeys.SEND_ARCHIVE_BY_FTP);
            ClientSize = new Size(420, 230);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            _Password.UseSystemPasswordChar = true;

            // Controls fill the two columns row by row in the order they are added: a 130-pixel
            // label, then its field across the rest.
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            LangKeys[] labels = { LangKeys.FTP_ADDRESS, LangKeys.FTP_PORT, LangKeys.FTP_REMOTE_FOLDER, LangKeys.FTP_USERNAME, LangKeys.FTP_PASSWORD, LangKeys.FTP_PASSIVE_MODE };
            // Labels and fields pair up by index, so a new field needs an entry in both arrays at
            // the same position.
            Control[] fields = { _Address, _Port, _Folder, _Username, _Password, _Passive };
            for (int i = 0; i < labels.Length; i++)
            {
                table.Controls.Add(new Label { Text = Language.Get(labels[i]), Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft });
                table.Controls.Add(fields[i]);
            }
            Button send = new Button { Text = Language.Get(LangKeys.BTN_SEND_FTP), Dock = DockStyle.Bottom, Height = 30 };
            send.Click += delegate
            {
                string message = Send(file, _Address.Text, _Port.Text, _Folder.Text, _Username.Text, _Password.Text, _Passive.Checked);
                MessageBox.Show(this, message, "QuavoLix");
                // Success is recognised by the text matching the finished message. The window
                // closes only then, so an error keeps the values typed.
                if (message == Language.Get(LangKeys.SEND_ARCHIVE_BY_FTP_FINISHED))
                    Close();
            };
            Controls.Add(table);
            Controls.Add(send);
            // Pressing Enter in any field sends.
            AcceptButton = send;
        }

        private static TextBox Box(string text)
        {
            return new TextBox { Text = text, Dock = DockStyle.Fill };
        }

        internal static void Ask(string file)
        {
            // Checked before the window opens, so a missing file fails at once rather than after
            // the form is filled in.
            if (!LongPath.File.Exists(file))
                throw new FileNotFoundException(file, file);
            using (FtpWindow window = new FtpWindow(file))
                window.ShowDialog();
        }

        /// <summary>
        /// Checks the address and the port, then uploads the file (STOR) into the remote folder;
        /// returns the message to show.
        /// </summary>
        internal static string Send(string file, string address, string port, string folder, string username, string password, bool passive)
        {
            int portNumber;
            // A DNS name or an IPv4 or IPv6 address passes; an empty or malformed host is refused
            // before any connection.
            if (Uri.CheckHostName(address) == UriHostNameType.Unknown)
                return Language.Get(LangKeys.MSG_FTP_INVALID_ADDRESS);
            // Text such as "21a", "0" or "70000" is refused.
            if (!int.TryParse(port, out portNumber) || portNumber < 1 || portNumber > 65535)
                return Language.Get(LangKeys.MSG_FTP_INVALID_PORT);
            // Only a WebException becomes a message; other failures, such as the local file
            // failing to open, propagate to the caller.
            try
            {
                // A folder of "a/b" or "/a/b/" gives "/a/b/name.7z"; a folder of "/" gives "//",
                // which Replace turns back into "/name.7z".
                string path = ("/" + folder.Trim('/') + "/").Replace("//", "/") + LongPath.Path.GetFileName(file, true);
                // The port goes into the URI, so a port other than 21 reaches the request.
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new UriBuilder("ftp", address, portNumber, path).Uri);
                request.Method = WebRequestMethods.Ftp.UploadFile;
                request.Credentials = new NetworkCredential(username, password);
                request.UsePassive = passive;
                ProgressWindow.Run(Language.Get(LangKeys.SEND_ARCHIVE_BY_FTP), progress =>
                {
                    using (Stream input = LongPath.File.OpenRead(file))
                    using (Stream output = request.GetRequestStream())
                    {
                        byte[] buffer = new byte[65536];
                        int n;
                        while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            output.Write(buffer, 0, n);
                            // Position is a long, so the product cannot overflow int on large
                            // files; after 3 MB of 12 MB this reports 25.
                            progress((int)(input.Position * 100 / Math.Max(1, input.Length)));
                        }
                    }
                    // The server's reply confirms the transfer; an error status comes back as the
                    // WebException handled below.
                    request.GetResponse().Close();
                });
                return Language.Get(LangKeys.SEND_ARCHIVE_BY_FTP_FINISHED);
            }
            catch (WebException ex)
            {
                FtpWebResponse response = ex.Response as FtpWebResponse;
                // The server's own status text is preferred; without it, the exception message is
                // used without its final full stop.
                return Language.Get(LangKeys.MSG_FTP_ERROR, response != null && !string.IsNullOrEmpty(response.StatusDescription) ? response.StatusDescription.Trim() : ex.Message.TrimEnd('.'));
            }
        }
    }
}
