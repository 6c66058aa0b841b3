/*
 * Builds the dialog that compresses the given items into a new archive, then runs the compression
 * under a progress window. The constructor lays out the rows and wires a Format change to
 * ShowFormat, which refills the level, method and encryption lists from the chosen format's AtBase
 * descriptor. A Level change then turns Method on or off. Ask shows the dialog and, on OK, calls
 * Compress, which reads the controls and hands the work to Commands.Compress on ProgressWindow's
 * worker thread. OptionsWindow and PasswordWindow also use the static Buttons, List, Row and Fill
 * helpers.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuavoLix.Classes;
using QuavoLix.Classes.Languages;
using QuavoLix.Classes.UzCompressorValues;
using LongPath = LongPathUtils.LongPath;

namespace QuavoLix
{
    /// <summary>
    /// The new-archive window of "Compress...": the archive's path, its format and the level,
    /// method and encryption lists that the format's descriptor gives.
    /// </summary>
    internal class NewArchiveWindow : Form
    {
        internal readonly TextBox ArchivePath = new TextBox { Dock = DockStyle.Fill };
        internal readonly ComboBox Format = List(Commands.Formats);
        internal readonly ComboBox Level = List(new object[0]);
        internal readonly ComboBox Method = List(new object[0]);
        internal readonly ComboBox Encryption = List(new object[0]);
        internal readonly TextBox Password = new TextBox { Dock = DockStyle.Fill, UseSystemPasswordChar = true };

        internal NewArchiveWindow(string[] items)
        {
            Text = Language.Get(LangKeys.NEWARCHIVE_TITLE);
            ClientSize = new Size(460, 230);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;

            // Docked to the top and auto-sized, the table is only as tall as its rows, which
            // leaves the bottom of the window to the button row.
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            Row(table, LangKeys.COMMON_ARCHIVE_NAME, ArchivePath);
            Row(table, LangKeys.COMMON_ARCHIVE_FORMAT, Format);
            Row(table, LangKeys.COMMON_COMPRESSION_LEVEL, Level);
            Row(table, LangKeys.COMMON_COMPRESSION_METHOD, Method);
            Row(table, LangKeys.COMMON_ENCRYPTION_METHOD, Encryption);
            Row(table, LangKeys.COMMON_INSERT_PWD, Password);
            Controls.Add(table);
            Buttons(this);

            // Uses the configured default folder, else the folder of the first item, so items must
            // hold at least one path.
            string folder = string.IsNullOrEmpty(UzConfig.DefaultCompressionPath) ? LongPath.Path.GetDirectoryName(items[0], true) : UzConfig.DefaultCompressionPath;
            // The handlers are attached before the format index is set, so that setting it fills
            // the lists.
            Format.SelectedIndexChanged += delegate { ShowFormat(items); };
            Level.SelectedIndexChanged += delegate
            {
                // Method is turned off when the format has no methods or lists this level among
                // those without one; Compress then passes UzCompressionMethod.Default.
                Method.Enabled = Method.Items.Count > 0 && !Selected.DisableCompressionMethodForCompressionLevel().Contains(Level.SelectedIndex);
            };
            // The path must be set before the format index, because ShowFormat takes its folder
            // from this text.
            ArchivePath.Text = Commands.ArchivePath(folder, items, Commands.Formats[UzConfig.DefaultCompressionFormatIndex]);
            Format.SelectedIndex = UzConfig.DefaultCompressionFormatIndex;
        }

        internal AtBase Selected
        {
            // The Format list holds only Commands.Formats entries, so the cast holds; with no
            // selection this is null.
            get { return (AtBase)Format.SelectedItem; }
        }

        /// <summary>
        /// Docks the OK and Cancel row at the bottom of the window, as its accept and cancel
        /// buttons.
        /// </summary>
        internal static void Buttons(Form window)
        {
            // In a right-to-left flow, Cancel is added first and so sits rightmost, with OK to its
            // left.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            Button cancel = new Button { Text = Language.Get(LangKeys.BTN_CANCEL), DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = Language.Get(LangKeys.BTN_OK), DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            window.Controls.Add(buttons);
            // Enter presses OK and Esc presses Cancel.
            window.AcceptButton = ok;
            window.CancelButton = cancel;
        }

        internal static ComboBox List(object[] items)
        {
            ComboBox list = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            list.Items.AddRange(items);
            return list;
        }

        internal static void Row(TableLayoutPanel table, LangKeys label, Control control)
        {
            // In a two-column table the label takes the left cell and the control the right one,
            // so each call adds one row.
            table.Controls.Add(new Label { Text = Language.Get(label, ":"), Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft });
            table.Controls.Add(control);
        }

        internal static void Fill(ComboBox list, string[] items, int selected)
        {
            list.Items.Clear();
            list.Items.AddRange(items);
            // A default beyond the list clears the selection; for example, with 3 items and
            // selected 5 the index becomes -1.
            list.SelectedIndex = selected < items.Length ? selected : -1;
            list.Enabled = items.Length > 0;
        }

        /// <summary>
        /// Refills the lists from the chosen format and gives the path its extension.
        /// </summary>
        private void ShowFormat(string[] items)
        {
            AtBase format = Selected;
            // Method is filled before Level, so the Level handler, raised when Fill changes
            // Level's selection, judges the new method list.
            Fill(Method, format.CompressionMethods(), format.DefaultCompressionMethodsIndex());
            Fill(Level, format.CompressionLevels(), format.DefaultCompressionLevelIndex());
            Fill(Encryption, format.EncryptionMethods(), format.DefaultEncryptionMethodsIndex());
            // A format with no encryption methods leaves both Encryption and Password off, and
            // Compress then sends a null password.
            Password.Enabled = Encryption.Enabled;
            // Keeps whatever folder the user typed and rebuilds only the rest of the path for the
            // new format.
            string folder = LongPath.Path.GetDirectoryName(ArchivePath.Text, true);
            ArchivePath.Text = Commands.ArchivePath(folder, items, format);
        }

        /// <summary>
        /// Shows the window; OK compresses the items with its choices. False for Cancel.
        /// </summary>
        internal static bool Ask(string[] items)
        {
            using (NewArchiveWindow window = new NewArchiveWindow(items))
            {
                // The button DialogResults come from Buttons, and closing the window counts as
                // Cancel.
                if (window.ShowDialog() != DialogResult.OK)
                    return false;
                window.Compress(items);
                return true;
            }
        }

        internal void Compress(string[] items)
        {
            AtBase format = Selected;
            // The method, password and archive path are read here on the UI thread, before the
            // work starts.
            UzCompressionMethod method = Method.Enabled ? format.GetCompressionMethodFromIndex(Method.SelectedIndex) : UzCompressionMethod.Default;
            string password = Password.Enabled ? Password.Text : null;
            string archive = ArchivePath.Text;
            // Entries are taken relative to the first item's folder, and ProgressWindow.Run
            // rethrows an exception from the work, so it passes out of Ask.
            ProgressWindow.Run(Language.Get(LangKeys.PROGRESS_COMPRESSING), progress =>
                Commands.Compress(archive, format, Level.SelectedIndex, method, Encryption.SelectedIndex, password, LongPath.Path.GetDirectoryName(items[0], true), items, progress));
        }
    }
}
