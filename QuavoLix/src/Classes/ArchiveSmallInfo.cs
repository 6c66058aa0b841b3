/*
 * Holds a total size and a file count, set by a constructor and read-only outside the class.
 */
namespace QuavoLix.Classes {
    using System;
    internal class ArchiveSmallInfo {
        private UInt64 size;
        private int fileCount;

        internal UInt64 Size { get { return this.size; } private set { this.size = value; } }
        internal int FileCount { get { return this.fileCount; } private set { this.fileCount = value; } }

        internal ArchiveSmallInfo(UInt64 size, int count) {
            this.Size = size;
            this.FileCount = count;
        }

        /// <summary>
        /// Casts the signed size to unsigned and delegates to the other constructor.
        /// </summary>
        internal ArchiveSmallInfo(Int64 size, int count)
            : this((UInt64)size, count) {
        }
    }
}
