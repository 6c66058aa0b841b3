/*
 * Edits the application-wide defaults and file associations and saves them through UzConfig when
 * OK is pressed. It reuses NewArchiveWindow's layout and list helpers. A Format change refills
 * Level and Method with that format's own defaults, while the first fill uses the saved defaults
 * instead. Save writes the five "Options" values and then passes on only the associations whose
 * box differs from the state UzConfig now reports. Ask logs a failing save and tells the user
 * about it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuavoLix.Classes;
using QuavoLix.Classes.Languages;
using QuavoLix.Classes.UzCompressorValues;

namespace QuavoLix
{
    /// <summary>
    /// Options > General...: the language, the new archives' default folder, format, level and
    /// method (QuavoLix.ini), and the file associations.
    /// </summary>
    internal class OptionsWindow : Form
    {
        /// <summary>
        /// The extensions that ContextMenuHandler registers (its _Patterns entries marked true).
        /// </summary>
        private static readonly string[] _Extensions = { ".rar", ".7z", ".tar", ".zip", ".gz", ".bz2", ".xz", ".zipx", ".lzma", ".lzh", ".z", ".tgz", ".000", ".r00", ".z00" };

        /// <summary>
        /// English is index 0 and Italian index 1; the constructor and Save both depend on this
        /// order.
        /// </summary>
        internal readonly ComboBox Lang = NewArchiveWindow.List(new object[] { Language.Get(LangKeys.OPTIONS_LANGUAGE_EN), Language.Get(LangKeys.OPTIONS_LANGUAGE_IT) });
        internal readonly TextBox Folder = new TextBox { Dock = DockStyle.Fill, Text = UzConfig.DefaultCompressionPath };
        internal readonly ComboBox Format = NewArchiveWindow.List(Commands.Formats);
        internal readonly ComboBox Level = NewArchiveWindow.List(new object[0]);
        internal readonly ComboBox Method = NewArchiveWindow.List(new object[0]);
        /// <summary>
        /// There is one box for each _Extensions entry, keyed by the extension, and it is built in
        /// the constructor.
        /// </summary>
        internal readonly Dictionary<string, CheckBox> Associations;

        internal OptionsWindow()
        {
            Text = Language.Get(LangKeys.OPTIONS_TITLE);
            ClientSize = new Size(520, 330);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;

            Button browse = new Button { Text = Language.Get(LangKeys.BTN_BROWSE), Dock = DockStyle.Right };
            browse.Click += delegate
            {
                // The dialog starts at the folder currently typed, and only OK replaces it.
                using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = Folder.Text })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        Folder.Text = dialog.SelectedPath;
            };
            Panel folder = new Panel { Dock = DockStyle.Fill, Height = 26 };
            folder.Controls.AddRange(new Control[] { Folder, browse });

            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 260));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            NewArchiveWindow.Row(table, LangKeys.OPTIONS_LANGUAGE, Lang);
            NewArchiveWindow.Row(table, LangKeys.OPTIONS_DEFAULT_SAVE_PATH, folder);
            NewArchiveWindow.Row(table, LangKeys.OPTIONS_DEFAULT_ARCHIVE_FORMAT, Format);
            NewArchiveWindow.Row(table, LangKeys.OPTIONS_DEFAULT_COMPRESSION_LEVEL, Level);
            NewArchiveWindow.Row(table, LangKeys.OPTIONS_DEFAULT_COMPRESSION_METHOD, Method);
            GroupBox general = new GroupBox { Text = Language.Get(LangKeys.OPTIONS_GENERAL), Dock = DockStyle.Top, Height = 170 };
            general.Controls.Add(table);

            FlowLayoutPanel boxes = new FlowLayoutPanel { Dock = DockStyle.Fill };
            // Each box starts from the association UzConfig reports now.
            Associations = _Extensions.ToDictionary(e => e, e => new CheckBox { Text = e, Width = 80, Checked = UzConfig.GetAssociation(e) });
            boxes.Controls.AddRange(Associations.Values.ToArray());
            GroupBox associations = new GroupBox { Text = Language.Get(LangKeys.OPTIONS_FILE_ASSOCIATIONS), Dock = DockStyle.Fill };
            associations.Controls.Add(boxes);

            // The Fill group is added first, so WinForms docks it last, into the space that the
            // Top group and the bottom button row leave.
            Controls.Add(associations);
            Controls.Add(general);
            NewArchiveWindow.Buttons(this);

            // Italian maps to index 1 and any other language to English at 0.
            Lang.SelectedIndex = UzConfig.Language == AvailableLanguages.Ita ? 1 : 0;
            Format.SelectedIndexChanged += delegate { FillLists(Selected.DefaultCompressionLevelIndex(), Selected.DefaultCompressionMethodsIndex()); };
            // Raises the handler above, which fills the lists with the format's defaults; the next
            // line then replaces them with the saved indices.
            Format.SelectedIndex = UzConfig.DefaultCompressionFormatIndex;
            // A saved index beyond this format's list leaves that list with no selection; for
            // example, saved level 7 on a format with 5 levels gives -1.
            FillLists(UzConfig.DefaultCompressionLevelIndex, UzConfig.DefaultCompressionMethodIndex);
        }

        private AtBase Selected
        {
            get { return (AtBase)Format.SelectedItem; }
        }

        private void FillLists(int level, int method)
        {
            // Fill turns off a list that this format leaves empty.
            NewArchiveWindow.Fill(Level, Selected.CompressionLevels(), level);
            NewArchiveWindow.Fill(Method, Selected.CompressionMethods(), method);
        }

        /// <summary>
        /// Shows the window; OK saves its choices, and a failure to save them is told.
        /// </summary>
        internal static void Ask()
        {
            // Only OK saves; Cancel or closing the window discards the changes.
            using (OptionsWindow window = new OptionsWindow())
                if (window.ShowDialog() == DialogResult.OK)
                    try
                    {
                        window.Save();
                    }
                    catch (System.Exception ex)
                    {
                        // The associations could not be handed to QuavoLix.ContextMenu.exe.
                        Log.Append("Options: {0}", ex);
                        // The error box is shown after the details have been logged.
                        MessageBox.Show(Language.Get(LangKeys.MSG_GENERIC_ERROR), Language.Get(LangKeys.APP_TITLE), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
        }

        /// <summary>
        /// Saves the "Options" values through UzConfig, and hands the associations whose box
        /// changed to QuavoLix.ContextMenu.exe /rrr.
        /// </summary>
        internal void Save()
        {
            // Writes the "Options" section: language, default folder, and the format, level and
            // method indices, each -1 when its list has no selection.
            UzConfig.SaveOptionsAsync(new Dictionary<string, Dictionary<string, object>>
            {
                {
                    "Options", new Dictionary<string, object>
                    {
                        { "Language", Lang.SelectedIndex == 1 ? AvailableLanguages.Ita : AvailableLanguages.Eng },
                        { "CPATH", Folder.Text },
                        { "DCFI", Format.SelectedIndex },
                        { "DCLI", Level.SelectedIndex },
                        { "DCMI", Method.SelectedIndex }
                    }
                }
            });
            // Compares each box with the stored state and sends "True" or "False"; for example, a
            // checked .zip box stored as off gives { ".zip": "True" }.
            Dictionary<string, string> changed = Associations.Where(a => a.Value.Checked != UzConfig.GetAssociation(a.Key)).ToDictionary(a => a.Key, a => a.Value.Checked.ToString());
            // When no box has changed, nothing is passed on.
            if (changed.Count > 0)
                UzConfig.SetAssociations(changed);
        }
    }
}
