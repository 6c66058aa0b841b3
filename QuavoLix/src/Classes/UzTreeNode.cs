using System;
using System.Collections.Generic;
using System.Linq;
using SevenZip;

namespace QuavoLix.Classes
{
    /// <summary>
    /// Node d'un objet UzTree
    /// </summary>
    internal class UzTreeNode
    {
        /// <summary>
        /// ArchiveFileInfo contenu dans le Node
        /// </summary>
        private ArchiveFileInfo archiveFile;
        /// <summary>
        /// Enfants du node
        /// </summary>
        private UzTree children;
        /// <summary>
        /// Chemin relatif du node
        /// </summary>
        private string relativePath;
        /// <summary>
        /// Chemin virtuel (nom) du node
        /// </summary>
        private string virtualPath;
        /// <summary>
        /// Nom simple du node
        /// </summary>
        private string simpleName;
        /// <summary>
        /// Node parent
        /// </summary>
        private UzTreeNode parentNode; 
        /// <summary>
        /// Extension du fichier (si Node file)
        /// </summary>
        private string extension; 
        /// <summary>
        /// Si le node correspond à un dossier
        /// </summary>
        private bool isDirectory; 
        /// <summary>
        /// Taille du répertoire (non exact)
        /// </summary>
        private ulong directorySize; 
        /// <summary>
        /// Taille compressée du répertoire (non exact)
        /// </summary>
        private ulong directoryPackedSize; 
        /// <summary>
        /// Nombre de fichiers enfants
        /// </summary>
        private int childrenFiles; 
        /// <summary>
        /// Nombre de dossiers enfants
        /// </summary>
        private int childrenDirectories; 
        /// <summary>
        /// Taille de tout les fichiers
        /// </summary>
        private long childrenSize;
        /// <summary>
        /// Si le ArchiveFileInfo n'est pas vide
        /// </summary>
        private bool hasArchiveFileInfo;

        /// <summary>
        /// ArchiveFileInfo contenu dans le Node
        /// </summary>
        internal ArchiveFileInfo File { get { return this.archiveFile; } private set { this.archiveFile = value; } }
        /// <summary>
        /// Enfants du node
        /// </summary>
        internal UzTree Children { get { return this.children; } set { this.children = value; } }
        /// <summary>
        /// Chemin relatif du node
        /// </summary>
        internal string Path { get { return this.relativePath; } private set { this.relativePath = value; } }
        /// <summary>
        /// Chemin virtuel (nom) du node
        /// </summary>
        internal string VirtualPath { get { return this.virtualPath; } set { this.virtualPath = value; } }
        /// <summary>
        /// Nom simple du node
        /// </summary>
        internal string Name { get { return this.simpleName; } private set { this.simpleName = value; } }
        /// <summary>
        /// Node parent
        /// </summary>
        internal UzTreeNode Parent { get { return this.parentNode; } private set { this.parentNode = value; } }
        /// <summary>
        /// Extension du fichier (si Node file)
        /// </summary>
        internal string Extension { get { return this.extension; } private set { this.extension = value; } }
        /// <summary>
        /// Si le node correspond à un dossier
        /// </summary>
        internal bool IsDirectory { get { return this.isDirectory; } private set { this.isDirectory = value; } }
        /// <summary>
        /// Si le node correspond à une feuille
        /// </summary>
        internal bool IsLeaf { get { return this.Children.ChildrenCount == 0; }  }
        /// <summary>
        /// Taille du répertoire (non exact)
        /// </summary>
        internal ulong DirectorySize { get { return this.directorySize; } set { this.directorySize = value; } }
        /// <summary>
        /// Taille compressée du répertoire (non exact)
        /// </summary>
        internal ulong DirectoryPackedSize { get { return this.directoryPackedSize; } set { this.directoryPackedSize = value; } }
        /// <summary>
        /// Nombre de fichiers enfants
        /// </summary>
        internal int ChildrenFiles { get { return this.childrenFiles; } set { this.childrenFiles = value; } }
        /// <summary>
        /// Nombre de dossiers enfants
        /// </summary>
        internal int ChildrenDirectories { get { return this.childrenDirectories; } set { this.childrenDirectories = value; } }
        /// <summary>
        /// Taille de tout les fichiers
        /// </summary>
        internal long ChildrenSize { get { return this.childrenSize; } set { this.childrenSize = value; } }
        /// <summary>
        /// Si le ArchiveFileInfo n'est pas vide
        /// </summary>
        internal bool HasArchiveFileInfo { get { return this.hasArchiveFileInfo; } private set { this.hasArchiveFileInfo = value; } }

        /// <summary>
        /// Constructeur du node de dossier
        /// </summary>
        /// <param name="name">Nom du dossier</param>
        /// <param name="path">Chemin dans le virtuel</param>
        /// <param name="parent">Parent du dossier</param>
        public UzTreeNode(string name, string path = null, UzTreeNode parent = null)
        {
            // An empty path is treated like a missing one, so Path then falls back to the folder
            // name.
            if (path == string.Empty)
                path = null;

            this.IsDirectory = true;
            this.Extension = null;
            this.Parent = parent;
            this.Path = path == null ? name : path;
            this.Name = name;
            // A folder built here has no archive entry, so File holds no real entry and
            // HasArchiveFileInfo is how callers tell it apart.
            this.HasArchiveFileInfo = false;
            // Every node gets its own empty UzTree, so IsLeaf and the child walks never meet a
            // null collection.
            this.Children = new UzTree();

            // Totals start at zero and are filled in by whoever builds the tree.
            this.DirectorySize = 0;
            this.DirectoryPackedSize = 0;
            this.ChildrenDirectories = 0;
            this.ChildrenFiles = 0;
        }

        /// <summary>
        /// Constructeur du node avec ArchiveFileInfo
        /// </summary>
        /// <param name="name">Nom du fichier</param>
        /// <param name="file">ArchiveFileInfo</param>
        /// <param name="parent">Parent du fichier</param>
        public UzTreeNode(string name, ArchiveFileInfo file, UzTreeNode parent = null)
        {
            this.IsDirectory = file.IsDirectory;
            // Extension keeps the dot and starts at the last one, so "data.tar.gz" gives ".gz" and
            // ".profile" gives ".profile". A file without a dot gets an empty string, while a
            // directory keeps null.
            if ((!IsDirectory) && name.Contains("."))
                this.Extension = name.Substring(name.LastIndexOf('.'));
            else if (!IsDirectory)
                this.Extension = "";
            this.File = file;
            this.Parent = parent;
            // Path is the entry's full name inside the archive, not the name shown in the tree.
            this.Path = file.FileName;
            this.Name = name;
            this.HasArchiveFileInfo = true;
            this.Children = new UzTree();

            this.DirectorySize = 0;
            this.DirectoryPackedSize = 0;
            this.ChildrenDirectories = 0;
            this.ChildrenFiles = 0;
        }

        /// <summary>
        /// Renomme le node
        /// </summary>
        /// <param name="name">Nouveau nom</param>
        internal void Rename(string name)
        {
            this.Name = name;
            // Only the last segment of Path is replaced and the parent folder part is kept, so
            // "docs/a.txt" renamed to "b.txt" becomes "docs/b.txt"; the paths below a folder
            // follow.
            this.Path = LongPathUtils.LongPath.Path.Combine(LongPathUtils.LongPath.Path.GetDirectoryName(this.Path, true), name, true);
            foreach (UzTreeNode child in this.Children)
            {
                child.Path = LongPathUtils.LongPath.Path.Combine(this.Path, child.Name, true);
                child.Rename(child.Name);
            }
        }

        /// <summary>
        /// Récupère tout les chemins du node et de ces enfants
        /// </summary>
        /// <returns></returns>
        internal List<ArchiveFileInfo> GetAllChildrenPath()
        {
            List<ArchiveFileInfo> arrPath = new List<ArchiveFileInfo>();
            
            foreach (UzTreeNode node in this.Children)
            {
                // A file, or a folder with no children, contributes its own entry, so a selected
                // empty folder is kept. A non-empty folder is never added itself, only the files
                // found beneath it.
                if (!node.IsDirectory || node.Children.ChildrenCount == 0)
                    arrPath.Add(node.File);
                // The subtree is walked only when ChildrenFiles is above zero, so that counter
                // must be filled in while the tree is built or the files below are silently left
                // out.
                if (node.ChildrenFiles > 0)
                    arrPath.AddRange(node.GetAllFileChildrenPath());
            }

            return arrPath;
        }

        /// <summary>
        /// Récupère tout les chemins des enfants du node
        /// </summary>
        /// <returns></returns>
        internal List<ArchiveFileInfo> GetAllFileChildrenPath()
        {
            List<ArchiveFileInfo> arrPath = new List<ArchiveFileInfo>();

            foreach (UzTreeNode node in this.Children)
            {
                // Only file entries are returned at any depth. Folders are used just to reach the
                // files inside them.
                if (!node.IsDirectory)
                    arrPath.Add(node.File);
                else if (node.ChildrenFiles > 0)
                    arrPath.AddRange(node.GetAllFileChildrenPath());
            }

            return arrPath;
        }

        /// <summary>
        /// Récupère l'index dans l'archive des enfants
        /// </summary>
        /// <returns></returns>
        internal int[] GetChildrenIndex(bool includeDirectories = true)
        {
            List<int> arrPath = new List<int>();

            foreach (UzTreeNode node in this.Children)
            {
                // With includeDirectories false, only file indexes are collected, but folders are
                // still walked. A folder's own index, when it has an archive entry, comes before
                // the indexes of its contents.
                if ((includeDirectories && node.HasArchiveFileInfo) || !node.IsDirectory)
                    arrPath.Add(node.File.Index);

                // As with the path collectors, a folder whose ChildrenFiles is zero is not walked.
                if (node.IsDirectory && node.ChildrenFiles > 0)
                    arrPath.AddRange(node.GetChildrenIndex(includeDirectories));
            }

            return arrPath.ToArray();
        }
    }
}
