using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using QuavoLix.Classes;
using QuavoLix.Classes.Languages;
using QuavoLix.Ui.Controls;
using SevenZip;
using LongPath = LongPathUtils.LongPath;

namespace QuavoLix
{
    /// <summary>
    /// The main window: lists the archive given in a UzDataGridView, one folder at a time, and
    /// extracts from it; or stages the files and folders of a new archive and builds it.
    /// </summary>
    internal class MainWindow : Form
    {
        internal delegate void SyncDelegate();

        private static MainWindow _Instance;
        private static bool _WindowActive;

        private readonly UzDataGridView _Grid = new UzDataGridView();
        private List<GridRow> _Rows = new List<GridRow>();
        internal readonly ToolStripMenuItem PreserveStructure = new ToolStripMenuItem(Language.Get(LangKeys.NEWARCHIVE_PRESERVE_DIRECTORY)) { Checked = true, CheckOnClick = true };
        private static readonly char[] _InvalidNameChars = "\\/:*?\"<>|".ToCharArray();
        // The archive listed; null while a new archive is staged in _Tree, or with nothing open.
        private string _ArchivePath;
        private UzTree _Tree;
        private UzTreeNode _Folder;
        // The password typed to list an archive with encrypted names, for its extraction.
        private string _Password;

        internal static bool WindowActive
        {
            get { return _WindowActive; }
        }

        /// <summary>
        /// Runs the delegate on the window's thread: queued when async, else waiting for it. With
        /// no window, or on its thread already, it runs at once.
        /// </summary>
        internal static void SendSync(SyncDelegate syncDelegate, bool async)
        {
            MainWindow window = _Instance;
            if (window == null || window.IsDisposed || !window.IsHandleCreated || !window.InvokeRequired)
                syncDelegate();
            else if (async)
                window.BeginInvoke(syncDelegate);
            else
                window.Invoke(syncDelegate);
        }

        internal MainWindow(string archivePath)
        {
            _Instance = this;
            _ArchivePath = archivePath;
            Text = Language.Get(LangKeys.APP_TITLE);
            Size = new Size(900, 560);

            _Grid.Dock = DockStyle.Fill;
            _Grid.AllowUserToAddRows = false;
            _Grid.AllowUserToDeleteRows = false;
            _Grid.ReadOnly = true;
            _Grid.EditMode = DataGridViewEditMode.EditProgrammatically;
            _Grid.RowHeadersVisible = false;
            _Grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            _Grid.BackgroundColor = Color.White;
            AddColumn(new DataGridViewTextBoxColumn(), "Path", "", false);
            AddColumn(new DataGridViewColumn(new DataGridViewEncriptedCell()), "Encrypted", "", true).Width = 22;
            AddColumn(new DataGridViewNameColumn(), "Name", Language.Get(LangKeys.FILEGRID_NAME), true).Width = 260;
            AddColumn(new DataGridViewTextBoxColumn(), "Type", Language.Get(LangKeys.FILEGRID_TYPE), true);
            AddColumn(new DataGridViewTextBoxColumn(), "Size", Language.Get(LangKeys.FILEGRID_SIZE), true);
            AddColumn(new DataGridViewTextBoxColumn(), "CompressedSize", Language.Get(LangKeys.FILEGRID_COMPRESSED_SIZE), true);
            AddColumn(new DataGridViewTextBoxColumn(), "LastWriteTime", Language.Get(LangKeys.FILEGRID_LAST_MODIFICATION_DATE), true);
            AddColumn(new DataGridViewTextBoxColumn(), "CreationTime", Language.Get(LangKeys.FILEGRID_CREATION_DATE), true);
            AddColumn(new DataGridViewTextBoxColumn(), "LastAccessTime", Language.Get(LangKeys.FILEGRID_LAST_ACCESS_DATE), true);
            AddColumn(new DataGridViewTextBoxColumn(), "EncryptionMethod", Language.Get(LangKeys.FILEGRID_METHOD), true);
            AddColumn(new DataGridViewTextBoxColumn(), "Directories", Language.Get(LangKeys.FILEGRID_FOLDERS), true);
            AddColumn(new DataGridViewTextBoxColumn(), "Files", Language.Get(LangKeys.FILEGRID_FILES), true);
            AddColumn(new DataGridViewTextBoxColumn(), "Comment", Language.Get(LangKeys.FILEGRID_COMMENTS), true);
            _Grid.CellDoubleClick += delegate (object sender, DataGridViewCellEventArgs e) { OpenRow(e.RowIndex); };
            _Grid.CellEndEdit += delegate (object sender, DataGridViewCellEventArgs e)
            {
                _Grid.ReadOnly = true;
                GridRow row = _Rows[e.RowIndex];
                string name = Convert.ToString(_Grid[e.ColumnIndex, e.RowIndex].Value);
                BeginInvoke((MethodInvoker)delegate { ShowMessage(Rename(row, name)); });
            };
            Controls.Add(_Grid);
            Controls.Add(Menus());

            Activated += delegate { _WindowActive = true; };
            Deactivate += delegate { _WindowActive = false; };
            // Until it is listed, the archive given is not open: Extract stays off if it fails.
            Shown += delegate { string path = _ArchivePath; _ArchivePath = null; if (path != null) ShowError(OpenArchive(path, PasswordWindow.Ask)); };
        }

        /// <summary>
        /// File (new, open, exit), Actions (Extract on an archive listed, the staging commands on a
        /// new archive) and Options.
        /// </summary>
        private MenuStrip Menus()
        {
            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem(Language.Get(LangKeys.MNU_FILE));
            file.DropDownItems.Add(Language.Get(LangKeys.MNU_NEW_ARCHIVE), null, delegate { NewArchive(); });
            file.DropDownItems.Add(Language.Get(LangKeys.MNU_OPEN_ARCHIVE, "..."), null, delegate { AskArchive(); });
            file.DropDownItems.Add(Language.Get(LangKeys.MNU_EXIT), null, delegate { Close(); });
            ToolStripMenuItem actions = new ToolStripMenuItem(Language.Get(LangKeys.MNU_ACTIONS));
            ToolStripItem extract = actions.DropDownItems.Add(Language.Get(LangKeys.MNU_EXTRACT, "..."), null, delegate { AskExtract(); });
            actions.DropDownItems.Add(Language.Get(LangKeys.MNU_ADD_FILES, "..."), null, delegate { AskFiles(); });
            actions.DropDownItems.Add(Language.Get(LangKeys.MNU_ADD_FOLDER, "..."), null, delegate { AskFolder(); });
            actions.DropDownItems.Add(PreserveStructure);
            actions.DropDownItems.Add(Language.Get(LangKeys.MNU_MAKE_FOLDER, "..."), null, delegate { AskNewFolder(); });
            actions.DropDownItems.Add(Language.Get(LangKeys.MNU_RENAME), null, delegate { BeginRename(); });
            actions.DropDownItems.Add(Language.Get(LangKeys.MNU_DELETE), null, delegate { AskDelete(); });
            actions.DropDownItems.Add(Language.Get(LangKeys.BTN_BUILD, "..."), null, delegate { ShowMessage(Build(window => window.ShowDialog(this) == DialogResult.OK)); });
            actions.DropDownOpening += delegate
            {
                foreach (ToolStripItem item in actions.DropDownItems)
                    item.Enabled = item == extract ? _ArchivePath != null : _ArchivePath == null && _Tree != null;
            };
            ToolStripMenuItem options = new ToolStripMenuItem(Language.Get(LangKeys.MNU_OPTIONS));
            options.DropDownItems.Add(Language.Get(LangKeys.MNU_OPTIONS_GENERAL), null, delegate { OptionsWindow.Ask(); });
            menu.Items.AddRange(new ToolStripItem[] { file, actions, options });
            MainMenuStrip = menu;
            return menu;
        }

        private DataGridViewColumn AddColumn(DataGridViewColumn column, string property, string header, bool visible)
        {
            column.DataPropertyName = property;
            column.HeaderText = header;
            column.Visible = visible;
            _Grid.Columns.Add(column);
            return column;
        }

        /// <summary>
        /// Reads the archive's entries (asking the password when its names are encrypted) and
        /// builds its tree in the background, with the grid's wait overlay on until the root is
        /// listed; returns the error message, null once opened or on Cancel.
        /// </summary>
        internal string OpenArchive(string path, Func<string> askPassword)
        {
            string correctFile;
            OperationFormat format = ArchiveTypeGetter.GetFormat(path, out correctFile);
            if (format == OperationFormat.FILE_NOT_EXISTS)
                return Language.Get(LangKeys.MSG_FILE_NOT_EXISTS_ERROR, path);
            if (format == OperationFormat.ERROR_SHARE_VIOLATION)
                return Language.Get(LangKeys.MSG_SHARE_VIOLATION_ERROR);

            Func<string, Dictionary<int, ArchiveFileInfo>> entries = password =>
            {
                using (SevenZipExtractor extractor = new SevenZipExtractor(correctFile, password))
                    return extractor.ArchiveFileData.ToDictionary(f => f.Index);
            };
            Dictionary<int, ArchiveFileInfo> files;
            string typed = null;
            try
            {
                try
                {
                    files = entries(null);
                }
                catch (CryptographicException)
                {
                    // Encrypted names: nothing can be listed without the password.
                    typed = askPassword();
                    if (typed == "")
                        return null;
                    files = entries(typed);
                }
            }
            catch (CryptographicException) when (typed != null)
            {
                return Language.Get(LangKeys.MSG_WRONG_PASSWORD);
            }
            catch (Exception ex)
            {
                Log.Append("Open {0}: {1}", correctFile, ex.Message);
                return Language.Get(LangKeys.MSG_NO_VALID_ARCHIVE);
            }

            _Password = typed;
            _ArchivePath = path;
            string name = LongPath.Path.GetFileName(correctFile, true);
            Text = Language.Get(LangKeys.APP_TITLE_2, name);
            _Tree = new UzTree();
            _Tree.LoadStatus += delegate (object sender, UzProgressEventArgs e)
            {
                SendSync(delegate { _Grid.WaitText = string.Format("{0} {1}%", name, e.Percent); _Grid.Invalidate(); }, true);
            };
            _Tree.LoadFinished += delegate
            {
                SendSync(delegate { _Grid.Wait = false; ShowFolder(null); }, true);
            };
            _Tree.LoadError += delegate
            {
                SendSync(delegate { _Grid.Wait = false; ShowError(Language.Get(LangKeys.MSG_NO_VALID_ARCHIVE)); }, true);
            };
            _Grid.WaitText = name;
            _Grid.Wait = true;
            _Tree.StartLoadAsync(files);
            return null;
        }

        private void ShowError(string message)
        {
            if (message != null)
                MessageBox.Show(this, message, Language.Get(LangKeys.APP_TITLE), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void ShowMessage(string message)
        {
            if (message != null)
                MessageBox.Show(this, message, Language.Get(LangKeys.APP_TITLE));
        }

        /// <summary>
        /// Lists one folder of the tree (the root when null): ".." first inside a folder, then the
        /// subfolders, then the files, each by name.
        /// </summary>
        private void ShowFolder(UzTreeNode folder)
        {
            _Folder = folder;
            // A new list each time: the grid keeps the position of a list it was bound to before.
            _Rows = new List<GridRow>();
            if (folder != null)
                _Rows.Add(new GridRow { IsDotDot = true, IsDirectory = true, Name = Language.Get(LangKeys.MAIN_FOLDER_UP) });

            UzTree level = folder == null ? _Tree : folder.Children;
            foreach (UzTreeNode node in level.GetAllChildren().OrderBy(n => !n.IsDirectory).ThenBy(n => n.Name, StringComparer.CurrentCultureIgnoreCase))
            {
                _Rows.Add(new GridRow
                {
                    Path = node.Path,
                    IsDirectory = node.IsDirectory,
                    Encrypted = node.File.Encrypted,
                    Name = node.Name,
                    Extension = node.Extension,
                    Type = FileUtils.GetTypeDescription(node.Extension),
                    Size = node.IsDirectory ? node.DirectorySize : node.File.Size,
                    CompressedSize = node.IsDirectory ? node.DirectoryPackedSize : node.File.PackedSize,
                    LastWriteTime = node.File.LastWriteTime,
                    CreationTime = node.File.CreationTime,
                    LastAccessTime = node.File.LastAccessTime,
                    EncryptionMethod = node.File.EncryptionMethod,
                    Directories = node.ChildrenDirectories,
                    Files = node.ChildrenFiles
                });
            }
            _Grid.DataSource = null;
            _Grid.DataSource = _Rows;
            _Grid.ClearSelection();
        }

        /// <summary>
        /// Opens the folder of a row, or goes up for the ".." row.
        /// </summary>
        internal void OpenRow(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= _Rows.Count)
                return;
            GridRow row = _Rows[rowIndex];
            if (row.IsDotDot)
                ShowFolder(_Folder.Parent);
            else if (row.IsDirectory)
                ShowFolder(_Tree.FindNode(row.Path));
        }

        /// <summary>
        /// The rows with a selected cell, ".." left out.
        /// </summary>
        internal List<GridRow> SelectedRows()
        {
            return _Grid.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex).Distinct().OrderBy(i => i).Select(i => _Rows[i]).Where(r => !r.IsDotDot).ToList();
        }

        #region Archive

        private void AskArchive()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Title = Language.Get(LangKeys.DIALOG_OPEN_ARCHIVE) })
            {
                dialog.Filter = Language.Get(LangKeys.DIALOG_FILTER_ALL_ARCHIVES, "*.7z;*.zip;*.zipx;*.rar;*.tar;*.gz;*.tgz;*.bz2;*.xz;*.iso;*.001") + "|" + Language.Get(LangKeys.DIALOG_FILTER_ALL_FILES, "*.*");
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ShowError(OpenArchive(dialog.FileName, PasswordWindow.Ask));
            }
        }

        private void AskExtract()
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = LongPath.Path.GetDirectoryName(_ArchivePath, true) })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ShowMessage(Extract(dialog.SelectedPath));
        }

        /// <summary>
        /// Extracts the selected rows (a folder with every file under it), or the whole archive
        /// when none is selected, as "Extract..." does; returns the end message.
        /// </summary>
        internal string Extract(string folder)
        {
            List<GridRow> rows = SelectedRows();
            List<int> indexes = new List<int>();
            foreach (UzTreeNode node in rows.Select(r => _Tree.FindNode(r.Path)))
                if (node.IsDirectory)
                    indexes.AddRange(node.GetChildrenIndex(false));
                else
                    indexes.Add(node.File.Index);
            return Commands.Catch("Extract", true, () => Commands.Extract(_ArchivePath, folder, rows.Count == 0 ? null : indexes.ToArray(), _Password));
        }

        #endregion

        #region New archive

        /// <summary>
        /// An empty staging tree for a new archive, listed in the grid.
        /// </summary>
        internal void NewArchive()
        {
            _ArchivePath = null;
            _Tree = new UzTree();
            Text = Language.Get(LangKeys.APP_TITLE);
            ShowFolder(null);
        }

        private string BasePath
        {
            get { return _Folder == null ? null : _Folder.Path; }
        }

        private void AskFiles()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Title = Language.Get(LangKeys.DIALOG_ADD_FILES), Multiselect = true, Filter = Language.Get(LangKeys.DIALOG_FILTER_ALL_FILES, "*.*") })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ShowMessage(Add(dialog.FileNames));
        }

        private void AskFolder()
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ShowMessage(Add(new[] { dialog.SelectedPath }));
        }

        /// <summary>
        /// Stages files and folders in the folder shown, with their structure or not as the menu
        /// says; an item whose name is taken stops it with a message.
        /// </summary>
        internal string Add(string[] paths)
        {
            try
            {
                foreach (string path in paths)
                    _Tree.AddVirtualChild(path, PreserveStructure.Checked, BasePath);
                return null;
            }
            catch (ArgumentException)
            {
                return Language.Get(LangKeys.MSG_UNABLE_TO_ADD_FILES);
            }
            finally
            {
                ShowFolder(_Folder);
            }
        }

        private void AskNewFolder()
        {
            string name = PasswordWindow.Ask(Language.Get(LangKeys.NEWFOLDER_MAKE_FOLDER), Language.Get(LangKeys.NEWFOLDER_FOLDER_NAME), false);
            if (name != "")
                ShowMessage(MakeFolder(name));
        }

        internal string MakeFolder(string name)
        {
            if (NameError(_Folder == null ? _Tree : _Folder.Children, name) != null)
                return Language.Get(LangKeys.MSG_UNABLE_TO_CREATE_FOLDER);
            _Tree.AddVirtualNewFolder(name, BasePath);
            ShowFolder(_Folder);
            return null;
        }

        /// <summary>
        /// The message for a name that an item of the level cannot take, or null.
        /// </summary>
        private static string NameError(UzTree level, string name)
        {
            if (string.IsNullOrEmpty(name) || name.IndexOfAny(_InvalidNameChars) >= 0)
                return Language.Get(LangKeys.MSG_RENAME_ERROR_INVALID_NAME);
            if (level.ContainsNode(name))
                return Language.Get(LangKeys.MSG_RENAME_ERROR_NAME_ALREADY_EXISTS);
            return null;
        }

        /// <summary>
        /// Edits the name cell of the first selected row in place; Rename follows.
        /// </summary>
        private void BeginRename()
        {
            List<GridRow> rows = SelectedRows();
            if (rows.Count == 0)
            {
                ShowError(Language.Get(LangKeys.MSG_SELECT_SOME_FILE));
                return;
            }
            _Grid.ReadOnly = false;
            _Grid.CurrentCell = _Grid[_Grid.Columns.Cast<DataGridViewColumn>().First(c => c is DataGridViewNameColumn).Index, _Rows.IndexOf(rows[0])];
            _Grid.BeginEdit(true);
        }

        /// <summary>
        /// Renames the staged item of the row; returns the message of a name it cannot take.
        /// </summary>
        internal string Rename(GridRow row, string name)
        {
            UzTreeNode node = _Tree.FindNode(row.Path);
            string error = name == node.Name ? null : NameError(node.Parent == null ? _Tree : node.Parent.Children, name);
            if (error == null)
                _Tree.RenameVirtualChild(node, name);
            ShowFolder(_Folder);
            return error;
        }

        private void AskDelete()
        {
            if (SelectedRows().Count == 0)
                ShowError(Language.Get(LangKeys.MSG_SELECT_SOME_FILE));
            else if (MessageBox.Show(this, Language.Get(LangKeys.MAIN_DELETE_CONFIRM), Language.Get(LangKeys.APP_TITLE), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                Delete();
        }

        /// <summary>
        /// Removes the selected rows' items, then recounts the folder shown and those above it.
        /// </summary>
        internal void Delete()
        {
            foreach (UzTreeNode node in SelectedRows().Select(r => _Tree.FindNode(r.Path)))
                _Tree.RemoveVirtualChild(node, node.Parent);
            if (_Folder != null)
                _Folder.Children.RefreshChildrenInfo(_Folder);
            ShowFolder(_Folder);
        }

        /// <summary>
        /// Lays the staged tree out in a temp folder and compresses it with the choices of the
        /// new-archive window, which ask shows (false for Cancel); returns the end message.
        /// </summary>
        internal string Build(Func<NewArchiveWindow, bool> ask)
        {
            if (_Tree.ChildrenCount == 0)
                return Language.Get(LangKeys.MSG_SELECT_SOME_FILE);
            TempList temp = new TempList();
            string folder = LongPath.Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), true);
            try
            {
                Lay(_Tree, folder);
                temp.AddTemp(folder, isDirectory: true);
                string[] items = LongPath.Directory.Enumerate(folder, true, true, false, "*").ToArray();
                using (NewArchiveWindow window = new NewArchiveWindow(items))
                {
                    if (string.IsNullOrEmpty(UzConfig.DefaultCompressionPath))
                        window.ArchivePath.Text = Commands.ArchivePath(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), items, window.Selected);
                    if (!ask(window))
                        return null;
                    return Commands.Catch("Build", false, delegate
                    {
                        window.Compress(items);
                        return Language.Get(LangKeys.PROGRESS_COMPRESSION_FINISHED);
                    });
                }
            }
            finally
            {
                temp.DeleteTempEntries();
            }
        }

        /// <summary>
        /// Makes the level's folders under folder and copies its files there from where they were
        /// added, under their staged names.
        /// </summary>
        private static void Lay(UzTree level, string folder)
        {
            LongPath.Directory.Create(folder);
            foreach (UzTreeNode node in level)
                if (node.IsDirectory)
                    Lay(node.Children, LongPath.Path.Combine(folder, node.Name, true));
                else
                    File.Copy(node.VirtualPath, LongPath.Path.Combine(folder, node.Name, true));
        }

        #endregion
    }
}
