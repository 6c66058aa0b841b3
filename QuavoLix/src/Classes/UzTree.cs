/*
 * Builds and edits an in-memory folder tree of archive entries, keyed by single path segments at
 * each level. Entries from SevenZip arrive through StartLoadAsync or Load. StartLoadAsync sorts
 * them, walks each backslash-separated name segment by segment, and reports progress, completion
 * or failure through events. Each level is a UzTree held in a node's Children, so inserts, lookups
 * and FindNode walk dictionaries down from the root. The Virtual methods add, rename and remove
 * nodes backed by disk files or new folders. RefreshParentInfo and RefreshChildrenInfo keep the
 * ancestors' file, folder and size totals in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LongPathUtils;
using SevenZip;

namespace QuavoLix.Classes {
    internal class UzTree : IEnumerator<UzTreeNode> {
        /// <summary>
        /// Nodes of this level, keyed by their single-segment name, so sibling names must be
        /// unique. The field is set to null when an asynchronous load fails, and ContainsNode and
        /// FindNode then report nothing.
        /// </summary>
        private Dictionary<string, UzTreeNode> _Tree = null;

        public UzTree() {
            _Tree = new Dictionary<string,UzTreeNode>();
        }

        /// <summary>
        /// These events are raised from inside the delegate handed to ThreadManager.Start.
        /// </summary>
        internal event EventHandler<UzProgressEventArgs> LoadStatus;
        internal event EventHandler LoadFinished;
        internal event EventHandler<UzErrorEventArgs> LoadError;

        /// <summary>
        /// Sorting places a folder's own entry, such as a, ahead of its contents, such as a\b. The
        /// folder node is then built from its ArchiveFileInfo. Otherwise it would first be made as
        /// a path-only placeholder, and its own entry would later be skipped as already present.
        /// </summary>
        internal void StartLoadAsync(IDictionary<int, ArchiveFileInfo> files) {
            ThreadManager.Start(delegate() {
                try {
                    List<ArchiveFileInfo> fList = new List<ArchiveFileInfo>(files.Values);
                    fList.Sort(delegate(ArchiveFileInfo a, ArchiveFileInfo b) { return a.FileName.CompareTo(b.FileName); });
                    
                    int i = 0;
                    foreach(var file in fList) {
                        // RemoveEmptyEntries drops the empty segments that leading, trailing or
                        // doubled backslashes would produce.
                        var arr = file.FileName.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                        UzTreeNode node = null;
                        string path = "";
                        for(int j = 0; j < arr.Length; j++) {
                            string next = arr[j];
                            // The path accumulates the relative path up to the current segment.
                            // For dir\sub\f.txt it is dir, then dir\sub, then dir\sub\f.txt, and
                            // deeper placeholder folders are given it.
                            if(!path.Equals(String.Empty)) path += "\\";
                            path += next;

                            // At root level, the last segment becomes a node for the entry itself,
                            // and an earlier segment becomes a folder placeholder with a null
                            // path.
                            if(node == null) {
                                if(_Tree.ContainsKey(next) == false) {
                                    if(j == (arr.Length - 1))
                                        _Tree.Add(next, new UzTreeNode(next, file));
                                    else
                                        _Tree.Add(next, new UzTreeNode(next, (string)null));
                                }
                                node = _Tree[next];
                            } else {
                                // A segment that is already present is reused, so entries that
                                // share a folder merge under one node.
                                if(node.Children.ContainsNode(next) == false) {
                                    if(j == (arr.Length - 1))
                                        node.Children.AddChild(next, file, node);
                                    else
                                        node.Children.AddChild(next, path, node);
                                }
                                node = node.Children.GetChild(next);
                            }
                        }

                        ++i;
                        // Percentage of entries processed, truncated: 3 of 8 gives 37, and the
                        // last entry gives 100.
                        if(LoadStatus != null) LoadStatus(this, new UzProgressEventArgs((int)(i * 100.0 / fList.Count)));
                    }

                    if(LoadFinished != null) LoadFinished(this, EventArgs.Empty);
                } catch(Exception ex) {
                    // A failed load drops the whole tree instead of keeping a partly built one.
                    _Tree = null;
                    if(LoadError != null) LoadError(this, new UzErrorEventArgs(ex));
                }
            }, System.Threading.ApartmentState.MTA, 0);
        }
        /// <summary>
        /// Unlike StartLoadAsync, this gives every segment, intermediate folders included, the
        /// entry's ArchiveFileInfo, keeps empty segments, and does not sort. A failure is logged
        /// and returns null instead of raising an event.
        /// </summary>
        internal static UzTree Load(IEnumerable<ArchiveFileInfo> files) {
            UzTree tree = new UzTree();
            try {
                foreach(var file in files) {
                    var arr = file.FileName.Split(new char[] { '\\' });
                    UzTreeNode node = null;
                    foreach(var next in arr) {
                        if(node == null) {
                            if(tree._Tree.ContainsKey(next) == false)
                                tree._Tree.Add(next, new UzTreeNode(next, file));
                            node = tree._Tree[next];
                        } else {
                            if(node.Children.ContainsNode(next) == false)
                                node.Children.AddChild(next, file, node);
                            node = node.Children.GetChild(next);
                        }
                    }
                }
            } catch(Exception ex) {
                Log.Append("Load Tree exception {0}", ex);
                return null;
            }
            return tree;
        }

        internal bool ContainsNode(string nodeName) {
            if(_Tree == null)
                return false;
            return _Tree.ContainsKey(nodeName);
        }
        /// <summary>
        /// Throws KeyNotFoundException for an absent name. Callers in this class check ContainsNode
        /// first.
        /// </summary>
        internal UzTreeNode GetChild(string nodeName) {
            return _Tree[nodeName];
        }
        /// <summary>
        /// Returns a copy, so the list can be iterated while this level changes.
        /// </summary>
        internal List<UzTreeNode> GetAllChildren() {
            return new List<UzTreeNode>(_Tree.Values);
        }

        /// <summary>
        /// Adds the node under parent and pushes its counts and sizes to every ancestor. A
        /// duplicate name makes Dictionary.Add throw ArgumentException.
        /// </summary>
        internal void AddChild(string nodeName, ArchiveFileInfo file, UzTreeNode parent) {
            UzTreeNode nChild = new UzTreeNode(nodeName, file, parent);
            _Tree.Add(nodeName, nChild);
            RefreshParentInfo(nChild, !nChild.IsDirectory, nChild.File.Size, nChild.File.PackedSize);
        }
        internal void AddChild(string nodeName, string path, UzTreeNode parent) {
            UzTreeNode nChild = new UzTreeNode(nodeName, path, parent);
            _Tree.Add(nodeName, nChild);
            RefreshParentInfo(nChild, !nChild.IsDirectory, nChild.File.Size, nChild.File.PackedSize);
        }

        /// <summary>
        /// Adds a disk file, or a whole disk folder, as nodes whose VirtualPath is the disk path.
        /// With preservedirectoryStructure, the node goes under the node found at basePath, or at
        /// the root, and folders are recreated. Without it, every file lands at root level, folders
        /// get no node, and clashing names are numbered.
        /// </summary>
        internal void AddVirtualChild(string fileOrFolder, bool preservedirectoryStructure, string basePath = null) {
            string basePathAux = String.IsNullOrEmpty(basePath) ? null : basePath;

            if(LongPath.File.Exists(fileOrFolder)) {
                var info = new LongPath.FileInfo(fileOrFolder);
                // FindNode returns null for a basePath that is missing from the tree, and the file
                // then lands at root level.
                UzTreeNode parent = preservedirectoryStructure && basePathAux != null ? FindNode(basePath) : null;
                string name = info.Name;
                if(preservedirectoryStructure == false) {
                    string tmp = name, ext = LongPath.Path.GetExtension(name, true), file = LongPath.Path.GetFileNameWithoutExtension(name, true);
                    int fileCounter = 0;
                    // Adding report.txt three times gives report.txt, report (1).txt and report
                    // (2).txt. Only the root is checked, because that is where unpreserved files
                    // go.
                    while(FindNode(tmp) != null) {
                        ++fileCounter;
                        tmp = string.Format("{0} ({1}){2}", file, fileCounter, ext);
                    }
                    name = tmp;
                }
                // The entry's FileName is the node's path in the tree, the parent path plus the
                // name, not the disk path.
                var node = new UzTreeNode(name, ConvertFileInfoToArchiveFileInfo(info, parent == null ? name : LongPath.Path.Combine(parent.Path, name, true)), parent);
                node.VirtualPath = fileOrFolder;

                if(parent == null) _Tree.Add(name, node); else parent.Children._Tree.Add(name, node);
                // When structure is not preserved, the parent is always null, so skipping the
                // refresh loses nothing.
                if(preservedirectoryStructure)
                    RefreshParentInfo(node, true, node.File.Size, node.File.PackedSize);
            } else if(LongPath.Directory.Exists(fileOrFolder)) {
                string relPath = null;

                // Without preservation, relPath stays null, so the contents are added at root and
                // the folder itself gets no node.
                if(preservedirectoryStructure) {
                    string name = LongPath.Path.GetFileName(fileOrFolder, true);
                    if(basePathAux != null)
                        relPath = LongPath.Path.Combine(basePathAux, name, true);
                    else
                        relPath = name;

                    var parent = basePathAux == null ? null : FindNode(basePath);
                    var node = new UzTreeNode(name, relPath, parent);
                    node.VirtualPath = fileOrFolder;

                    if(parent == null) _Tree.Add(name, node); else parent.Children._Tree.Add(name, node);
                    RefreshParentInfo(node, false, node.File.Size, node.File.PackedSize);
                }

                // Recurses with this folder's relative path as the new base, which rebuilds the
                // nesting one level at a time.
                foreach(var next in LongPath.Directory.Enumerate(fileOrFolder, true, true, false, "*"))
                    AddVirtualChild(next, preservedirectoryStructure, relPath);
            }
        }
        /// <summary>
        /// Ignores a null node or an empty name. The old name is captured before Rename so that its
        /// dictionary key can be removed.
        /// </summary>
        internal void RenameVirtualChild(UzTreeNode node, string newName) {
            if(node == null || String.IsNullOrEmpty(newName)) return;
            string name = node.Name;
            // The node is re-keyed under the new name in its parent's dictionary, or the root's.
            node.Rename(newName);
            Dictionary<string, UzTreeNode> tree = node.Parent == null ? _Tree : node.Parent.Children._Tree;
            tree.Remove(name);
            tree.Add(newName, node);
        }
        /// <summary>
        /// Creates an empty folder node under the node at basePath, or at root when basePath is
        /// empty or not found. Each ancestor gains one subfolder and no size.
        /// </summary>
        internal void AddVirtualNewFolder(string folderName, string basePath) {
            string basePathAux = String.IsNullOrEmpty(basePath) ? null : basePath;
            string relPath = null;
            if(basePathAux != null)
                relPath = LongPath.Path.Combine(basePathAux, folderName, true);
            else
                relPath = folderName;

            var parent = basePathAux == null ? null : FindNode(basePath);
            var node = new UzTreeNode(folderName, relPath, parent);
            if(parent == null) _Tree.Add(folderName, node); else parent.Children._Tree.Add(folderName, node);
            RefreshParentInfo(node, false, 0, 0);
        }
        /// <summary>
        /// Removes the key from the chosen level only. Ancestor totals are not adjusted here;
        /// RefreshChildrenInfo recomputes them.
        /// </summary>
        internal void RemoveVirtualChild(UzTreeNode node, UzTreeNode parent = null) {
            Dictionary<string, UzTreeNode> tmpTree = parent == null ? _Tree : parent.Children._Tree;
            if(tmpTree != null)
                tmpTree.Remove(node.Name);
        }
        /// <summary>
        /// Describes a disk file as an unencrypted, stored entry, with a packed size equal to its
        /// size and FileName set to the given tree path.
        /// </summary>
        private static ArchiveFileInfo ConvertFileInfoToArchiveFileInfo(LongPath.FileInfo info, string path) {
            var file = new ArchiveFileInfo();
            file.Attributes = (uint)info.Attributes;
            file.CreationTime = info.CreationTime;
            file.Encrypted = false;
            file.EncryptionMethod = "Store";
            file.FileExtension = info.Extension;
            file.FileName = path;
            file.IsDirectory = false;
            file.LastAccessTime = info.LastAccessTime;
            file.LastWriteTime = info.LastWriteTime;
            file.PackedSize = (ulong)info.Length;
            file.Size = (ulong)info.Length;
            return file;
        }


        /// <summary>
        /// Walks from the node up to the root. A file adds one file and its sizes to each ancestor,
        /// and a folder adds one folder. Adding a 10-byte file at a\b\f gives both b and a one more
        /// file and 10 more bytes.
        /// </summary>
        private void RefreshParentInfo(UzTreeNode node, bool startedFromfile, ulong fileSize, ulong filePackedSize) {
            if(node.Parent != null) {
                if(startedFromfile) {
                    node.Parent.ChildrenFiles++;
                    node.Parent.DirectorySize += fileSize;
                    node.Parent.DirectoryPackedSize += filePackedSize;
                } else
                    node.Parent.ChildrenDirectories++;
                RefreshParentInfo(node.Parent, startedFromfile, fileSize, filePackedSize);
            }
        }
        /// <summary>
        /// Recomputes parentNode's totals from this level's nodes (zero when none is left), with
        /// each folder counted as itself plus its subfolders, then repeats at each level up to the
        /// root.
        /// </summary>
        internal void RefreshChildrenInfo(UzTreeNode parentNode) {
            if(parentNode != null) {
                int files = 0, folders = 0;
                ulong fileSize = 0, filePackedSize = 0;

                // The _Tree here must be parentNode's own children, which is why the recursion
                // below calls the method on Parent.Children.
                foreach(var node in _Tree.Values) {
                    if(node.IsDirectory) {
                        files += node.ChildrenFiles;
                        // A folder holding 2 files and 1 subfolder adds 2 files and 2 folders: the
                        // subfolder and the folder itself.
                        folders += node.ChildrenDirectories + 1;
                        fileSize += node.DirectorySize;
                        filePackedSize += node.DirectoryPackedSize;
                    } else {
                        files++;
                        fileSize += node.File.Size;
                        filePackedSize += node.File.PackedSize;
                    }
                }

                parentNode.ChildrenFiles = files;
                parentNode.ChildrenDirectories = folders;
                parentNode.DirectorySize = fileSize;
                parentNode.DirectoryPackedSize = filePackedSize;
                if(parentNode.Parent != null)
                    parentNode.Parent.Children.RefreshChildrenInfo(parentNode.Parent);
            }
        }
        /// <summary>
        /// Resolves a backslash-separated relative path one level at a time. For a\b it looks up a
        /// at the root, then b among a's children, and any missing segment gives null.
        /// </summary>
        internal UzTreeNode FindNode(string filePath) {
            if(_Tree == null)
                return null;
            else if(String.IsNullOrEmpty(filePath))
                return null;
            else {
                string[] arr = filePath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

                UzTreeNode node = null;
                foreach(string next in arr) {
                    if(node == null) {
                        if(_Tree.ContainsKey(next))
                            node = _Tree[next];
                        else
                            return null;
                    } else {
                        if(node.Children.ContainsNode(next))
                            node = node.Children.GetChild(next);
                        else 
                            return null;
                    }
                }
                return node;
            }
        }


        #region IEnumerator
        /// <summary>
        /// Enumerates only this level's nodes, not their descendants. A foreach over UzTree binds
        /// to this method.
        /// </summary>
        public Dictionary<string, UzTreeNode>.ValueCollection.Enumerator GetEnumerator() {
            return _Tree.Values.GetEnumerator();
        }

        public UzTreeNode Current {
            get { return _Tree.GetEnumerator().Current.Value; }
        }
        public void Dispose() {
            _Tree.GetEnumerator().Dispose();
        }
        object System.Collections.IEnumerator.Current {
            get { return this.Current; }
        }
        public bool MoveNext() {
            return _Tree.GetEnumerator().MoveNext();
        }
        public void Reset() {
        }
        internal int ChildrenCount {
            get { return _Tree.Count; }
        }
        #endregion
    }
}
