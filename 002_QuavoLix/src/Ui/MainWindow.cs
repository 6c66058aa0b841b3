using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuavoLix.Classes;
using QuavoLix.Classes.Languages;
using QuavoLix.Ui.Controls;
using SevenZip;

namespace QuavoLix
{
    /// <summary>
    /// The main window: lists the archive given in a UzDataGridView, one folder at a time.
    /// </summary>
    internal class MainWindow : Form
    {
        internal delegate void SyncDelegate();

        private static MainWindow _Instance;
        private static bool _WindowActive;

        private readonly UzDataGridView _Grid = new UzDataGridView();
        private readonly List<GridRow> _Rows = new List<GridRow>();
        private readonly string _ArchivePath;
        private UzTree _Tree;
        private UzTreeNode _Folder;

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
            Controls.Add(_Grid);

            Activated += delegate { _WindowActive = true; };
            Deactivate += delegate { _WindowActive = false; };
            Shown += delegate { if (_ArchivePath != null) OpenArchive(_ArchivePath); };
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
        /// Reads the archive's entries and builds its tree in the background, with the grid's wait
        /// overlay on until the root is listed.
        /// </summary>
        internal void OpenArchive(string path)
        {
            string correctFile;
            OperationFormat format = ArchiveTypeGetter.GetFormat(path, out correctFile);
            if (format == OperationFormat.FILE_NOT_EXISTS)
            {
                ShowError(Language.Get(LangKeys.MSG_FILE_NOT_EXISTS_ERROR, path));
                return;
            }
            if (format == OperationFormat.ERROR_SHARE_VIOLATION)
            {
                ShowError(Language.Get(LangKeys.MSG_SHARE_VIOLATION_ERROR));
                return;
            }

            Dictionary<int, ArchiveFileInfo> files;
            try
            {
                using (SevenZipExtractor extractor = new SevenZipExtractor(correctFile))
                    files = extractor.ArchiveFileData.ToDictionary(f => f.Index);
            }
            catch (Exception ex)
            {
                Log.Append("Open {0}: {1}", correctFile, ex.Message);
                ShowError(Language.Get(LangKeys.MSG_NO_VALID_ARCHIVE));
                return;
            }

            string name = LongPathUtils.LongPath.Path.GetFileName(correctFile, true);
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
        }

        private void ShowError(string message)
        {
            MessageBox.Show(this, message, Language.Get(LangKeys.APP_TITLE), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Lists one folder of the tree (the root when null): ".." first inside a folder, then the
        /// subfolders, then the files, each by name.
        /// </summary>
        private void ShowFolder(UzTreeNode folder)
        {
            _Folder = folder;
            _Rows.Clear();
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
    }
}
