/*
 * Wraps one .bz2 archive at BzPath using SharpZipLib's BZip2 streams. The constructor reads the
 * archive's size and inner name. CompressBZip2 and Extract each copy data in 1 MiB chunks into a
 * temporary file, then move that file over the target, so an existing target is replaced only once
 * the new data is complete. AddFile and ExtractFile raise started, throttled progress and finished
 * events. Both public operations report failures through FileOperationError instead of throwing,
 * and a shared TempList tracks the temporary files and is cleared in each finally block.
 */
using System;
using System.IO;
using static LongPathUtils.LongPath;
using ICSharpCode.SharpZipLib.BZip2;
using File = LongPathUtils.LongPath.File;
using FileInfo = LongPathUtils.LongPath.FileInfo;
using Path = LongPathUtils.LongPath.Path;

namespace QuavoLix.Classes.Bz2
{
    #region Event-classes

    #region FileEventArgs

    /// <summary>
    /// Event data naming the file an operation is about; during extraction this is the archive, not
    /// the output file.
    /// </summary>
    internal class FileEventArgs : EventArgs
    {
        internal FileInfo File { get; private set; }

        internal FileEventArgs(FileInfo file)
        {
            this.File = file;
        }
    }

    #endregion

    #region FileProgressEventArgs

    /// <summary>
    /// BytesDelta and PercentDelta cover only what happened since the previous progress event of
    /// the same operation, while TotalBytes and Percent are running totals.
    /// </summary>
    internal class FileProgressEventArgs : FileEventArgs
    {
        internal long TotalBytes { get; private set; }
        internal long BytesDelta { get; private set; }
        internal int Percent { get; private set; }
        internal double PercentDelta { get; private set; }

        internal FileProgressEventArgs(FileInfo file, long totalBytes, long bytesDelta, int percent, double percentDelta)
            : base(file)
        {
            TotalBytes = totalBytes;
            BytesDelta = bytesDelta;
            Percent = percent;
            PercentDelta = percentDelta;
        }
    }

    #endregion

    #region ErrorEventArgs

    /// <summary>
    /// Filename is the source entry when compressing and the output path when extracting.
    /// </summary>
    internal class ErrorEventArgs : EventArgs
    {
        internal Exception Exception { get; private set; }
        internal string Filename { get; private set; }

        internal ErrorEventArgs(string file, Exception exception)
        {
            Exception = exception;
            Filename = file;
        }
    }

    #endregion

    #endregion

    /// <summary>
    /// Zipper-Class for reading and writing bz2-stuff ;-)
    /// </summary>
    internal class UzBz2
    {
        #region Fields

        /// <summary>
        /// 1 MiB; each copy loop allocates one buffer of this size per call.
        /// </summary>
        private const int BUFFER_SIZE = 1048576;

        #endregion

        #region Properties

        /// <summary>
        /// returns the inner filename of the bz2-file, but it's only "filename.xyz" ;-)
        /// </summary>
        internal string InnerFilename { get; private set; }

        /// <summary>
        /// returns the full path of the bz2-file
        /// </summary>
        internal string BzPath { get; private set; }

        /// <summary>
        /// Return the packed size of the bz2-file
        /// </summary>
        internal long PackedSize { get; private set; }

        #endregion

        #region Events

        internal event EventHandler<FileEventArgs> FileOperationStarted;
        internal event EventHandler<FileEventArgs> FileOperationFinished;
        internal event EventHandler<FileProgressEventArgs> FileProgression;
        internal event EventHandler<ErrorEventArgs> FileOperationError;

        #endregion

        /// <summary>
        /// Shared by compression and extraction: temp files are added when created and
        /// DeleteTempEntries is called in each operation's finally block.
        /// </summary>
        TempList _TempList = new TempList();

        /// <summary>
        /// Init
        /// </summary>
        internal UzBz2(string bz2Path)
        {
            BzPath = bz2Path;

            try
            {
                // A missing file is not an error here: PackedSize stays 0 and InnerFilename stays
                // null.
                if (File.Exists(bz2Path))
                    using (BZip2InputStream s = new BZip2InputStream(File.OpenRead(bz2Path)))
                    {
                        PackedSize = s.Length;

                        // An archive whose stream length is zero gets an empty inner name rather
                        // than one taken from the path.
                        if (0 < s.Length)
                            InnerFilename = Path.GetFileNameWithoutExtension(bz2Path, true);
                        else
                            InnerFilename = string.Empty;
                    }
            }
            catch
            {
                // Any failure while opening or probing, such as an unreadable or non-bzip2 file,
                // ends construction with BZipInvalidArchiveException for the path, and the
                // original exception is not passed on.
                InnerFilename = null;
                throw new BZipInvalidArchiveException(bz2Path);
            }
        }

        #region Compress

        void AddFile(BZip2OutputStream s, string entry)
        {
            byte[] buf = new byte[BUFFER_SIZE];

            long totalBytesReaded = 0;
            long blockBytesReaded = 0;
            // MinValue makes the first read raise a progress event at once; later events wait
            // until 500 ms have passed since the last one.
            DateTime nextEventFireTime = DateTime.MinValue;

            FileInfo file = new FileInfo(entry);

            using (FileStream fs = File.OpenRead(file.FullName))
            {
                if (FileOperationStarted != null)
                    FileOperationStarted(this, new FileEventArgs(file));

                int bytesReaded;

                do
                {
                    // The loop ends only when a read returns 0; that last pass writes nothing.
                    bytesReaded = fs.Read(buf, 0, buf.Length);
                    s.Write(buf, 0, bytesReaded);
                    totalBytesReaded += bytesReaded;
                    blockBytesReaded += bytesReaded;

                    if (null != FileProgression && nextEventFireTime.AddMilliseconds(500) < DateTime.Now)
                    {
                        // Whole percent of the source read so far. For example, 3 MiB read of a 10
                        // MiB file gives 30; an empty file is read whole at once.
                        int percent = file.Length == 0 ? 100 : (int)Math.Floor((totalBytesReaded * 100) / (double)file.Length);
                        // Covers every read since the last event, as BytesDelta does. For
                        // example, 1 MiB read of a 4 MiB file since then gives 25.
                        double pDelta = file.Length == 0 ? 100 : Math.Round((blockBytesReaded * 100) / (double)file.Length, 2);
                        FileProgression(this, new FileProgressEventArgs(file, totalBytesReaded, blockBytesReaded, percent, pDelta));
                        nextEventFireTime = DateTime.Now;
                        // Reset so the next event's BytesDelta counts only later reads. Reads
                        // inside the 500 ms window raise no event, so the last progress event may
                        // report less than 100 percent; FileOperationFinished marks completion.
                        blockBytesReaded = 0;
                    }

                } while (bytesReaded > 0);


                if (null != FileOperationFinished)
                    FileOperationFinished(this, new FileEventArgs(file));
            }
        }

        /// <summary>
        /// Compress file into bz2-archive
        /// </summary>
        internal void CompressBZip2(string entry)
        {
            // Written next to the archive so the final move stays within one directory.
            string tempZip = BzPath + ".uzTemp";

            try
            {
                // Thrown inside the try, so like every other failure here it reaches
                // FileOperationError rather than the caller.
                if (String.IsNullOrEmpty(BzPath))
                    throw new ArgumentNullException("zipPath");

                if (!File.Exists(entry))
                    throw new FileNotFoundException("File not found", entry);

                using (BZip2OutputStream s = new BZip2OutputStream(File.OpenWrite(tempZip)))
                {
                    // Registered before any data is written, so the finally block can clean it up
                    // if compression fails partway.
                    _TempList.AddTemp(tempZip, isDirectory: false);
                    
                    // Disposing the bzip2 stream then also closes the file stream, which flushes
                    // the last block and frees the handle before the temp file is moved.
                    s.IsStreamOwner = true;
                    AddFile(s, entry);
                }

                // The target is deleted first because System.IO.File.Move without an overwrite
                // flag throws if the destination exists.
                if (File.Exists(BzPath))
                    SafeFile.Delete(BzPath, false, 20);

                _TempList.SetVisible(tempZip);

                System.IO.File.Move(tempZip, BzPath);
            }
            catch (Exception exc)
            {
                // Removes a partial temp archive; BzPath may already be gone if the failure came
                // after its deletion.
                if (File.Exists(tempZip))
                    SafeFile.Delete(tempZip, false, 20);

                // If no handler is attached, the exception is swallowed and the caller gets no
                // signal.
                if (null != FileOperationError)
                    FileOperationError(this, new ErrorEventArgs(entry, exc));
            }
            finally
            {
                // Runs on success and failure alike.
                _TempList.DeleteTempEntries();
            }
        }

        #endregion

        #region Uncompress

        /// <summary>
        /// Extract the .bz2-file
        /// </summary>
        internal void Extract(string outputFilePath)
        {
            string tempFile = null;
            try
            {
                if (String.IsNullOrEmpty(BzPath))
                    throw new FileNotFoundException("BzPath");

                // A GUID name in the output's own directory avoids clashing with existing files
                // and keeps the final move a rename within that directory.
                tempFile = Path.Combine(Path.GetDirectoryName(outputFilePath, true), Guid.NewGuid().ToString(), true);

                using (BZip2InputStream ist = new BZip2InputStream(File.OpenRead(BzPath)))
                {
                    // ExtractFile opens the temp file itself and registers it with _TempList.
                    ExtractFile(ist, tempFile);
                }

                if (File.Exists(outputFilePath))
                    SafeFile.Delete(outputFilePath, false, 20);

                _TempList.SetVisible(tempFile);

                System.IO.File.Move(tempFile, outputFilePath);
            }
            catch (Exception exc)
            {
                if (File.Exists(tempFile))
                    SafeFile.Delete(tempFile, false, 20);

                if (null != FileOperationError)
                    FileOperationError(this, new ErrorEventArgs(outputFilePath, exc));
            }
            finally
            {
                _TempList.DeleteTempEntries();
            }
        }

        private void ExtractFile(BZip2InputStream s, string outputFilePath)
        {
            byte[] buf = new byte[BUFFER_SIZE];

            long totalBytesWritten = 0;
            long blockBytesWritten = 0;
            long lastPosition = 0;
            DateTime nextEventFireTime = DateTime.MinValue;

            FileInfo file = new FileInfo(BzPath);

            // FileMode.Create truncates any existing file, and FileShare.None keeps other readers
            // out until decompression is done.
            using (Stream fs = File.Open(outputFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                _TempList.AddTemp(outputFilePath, isDirectory: false);

                if (FileOperationStarted != null)
                    FileOperationStarted(this, new FileEventArgs(file));

                int bytesWritten;

                do
                {
                    bytesWritten = s.Read(buf, 0, buf.Length);
                    fs.Write(buf, 0, bytesWritten);
                    totalBytesWritten += bytesWritten;
                    blockBytesWritten += bytesWritten;

                    // Same 500 ms throttle as in AddFile, so the first read always reports.
                    if (null != FileProgression && nextEventFireTime.AddMilliseconds(500) < DateTime.Now)
                    {
                        // The unpacked size is not known: the percent is that of the archive read.
                        int percent = (int)Math.Floor((s.Position * 100) / (double)s.Length);
                        // Position and Length belong to the compressed archive, so Percent and
                        // PercentDelta track archive progress while TotalBytes and BytesDelta
                        // count decompressed bytes. For example, moving from 2 MiB to 3 MiB
                        // through a 10 MiB archive gives a PercentDelta of 10.
                        double pDelta = Math.Round(((s.Position - lastPosition) * 100) / (double)s.Length, 2);
                        // Remembered so the next PercentDelta covers only the archive read after
                        // this event.
                        lastPosition = s.Position;
                        FileProgression(this, new FileProgressEventArgs(file, totalBytesWritten, blockBytesWritten, percent, pDelta));
                        nextEventFireTime = DateTime.Now;
                        blockBytesWritten = 0;
                    }

                } while (bytesWritten > 0);


                // Raised once the loop ends, whether or not a progress event reached 100 percent.
                if (null != FileOperationFinished)
                    FileOperationFinished(this, new FileEventArgs(file));
            }
        }

        #endregion
    }
}
