using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using Meldavio;
using QuavoLix.Classes;
using QuavoLix.Classes.Bz2;
using QuavoLix.Classes.Core;
using QuavoLix.Classes.FileClassifications;
using QuavoLix.Classes.Languages;
using QuavoLix.Classes.UzCompressorValues;
using SevenZip;
using LongPath = LongPathUtils.LongPath;

namespace QuavoLix
{
    /// <summary>
    /// The commands that the right-click menu (ContextMenuHandler.StartQuavoLix) passes to
    /// QuavoLix.exe, each run without the main window:
    /// -e "archive", -eh "folder" "archive", -ein "folder\name" "archive", -ea "archive"...,
    /// -cin "folder" "item"..., -c "item"..., -se "archive", -sf "archive", -cam "item"...,
    /// -caf "item"..., -ti "archive".
    /// </summary>
    internal static class Commands
    {
        /// <summary>
        /// The formats of the new-archive window, in the order of the DCFI index in QuavoLix.ini.
        /// </summary>
        internal static readonly AtBase[] Formats = { new At7z(), new AtZip(), new AtZipX(), new AtTar(), new AtGz(), new AtBz2(), new AtXz() };

        /// <summary>
        /// Runs the command; returns its end message, or null when the user cancelled it or it
        /// showed its own.
        /// </summary>
        internal static string Run(string[] args)
        {
            string[] items = args.Skip(1).ToArray();
            bool extract = args[0].StartsWith("-e") || args[0] == "-ti";
            return Catch(args[0], extract, delegate
            {
                switch (args[0])
                {
                    case "-eh":
                    case "-ein":
                        return Extract(items[1], items[0]);
                    case "-e":
                        using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = LongPath.Path.GetDirectoryName(items[0], true) })
                            return dialog.ShowDialog() == DialogResult.OK ? Extract(items[0], dialog.SelectedPath) : null;
                    case "-ea":
                        string message = null;
                        foreach (string archive in items)
                            message = Extract(archive, LongPath.Path.Combine(LongPath.Path.GetDirectoryName(archive, true), FolderName(archive), true)) ?? message;
                        return message;
                    case "-cin":
                        FastCompress(items[0], items.Skip(1).ToArray());
                        return Language.Get(LangKeys.PROGRESS_COMPRESSION_FINISHED);
                    case "-c":
                        return NewArchiveWindow.Ask(items) ? Language.Get(LangKeys.PROGRESS_COMPRESSION_FINISHED) : null;
                    case "-se":
                        SendMail(items[0]);
                        return null;
                    case "-sf":
                        FtpWindow.Ask(items[0]);
                        return null;
                    case "-cam":
                    case "-caf":
                        TempList temp = new TempList();
                        try
                        {
                            string folder = LongPath.Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), true);
                            LongPath.Directory.Create(folder);
                            temp.AddTemp(folder, isDirectory: true);
                            string archive = FastCompress(folder, items);
                            temp.AddTemp(archive, isDirectory: false);
                            if (args[0] == "-cam")
                                SendMail(archive);
                            else
                                FtpWindow.Ask(archive);
                        }
                        finally
                        {
                            temp.DeleteTempEntries();
                        }
                        return null;
                    case "-ti":
                        return ConvertToIso(items[0]);
                }
                return null;
            });
        }

        /// <summary>
        /// Runs a command of the menu or the main window; returns its end message, or the message
        /// of its error.
        /// </summary>
        internal static string Catch(string name, bool extract, Func<string> command)
        {
            try
            {
                return command();
            }
            catch (BadPasswordException)
            {
                return Language.Get(LangKeys.MSG_WRONG_PASSWORD);
            }
            catch (InvalidArchiveException)
            {
                return Language.Get(LangKeys.MSG_NO_VALID_ARCHIVE);
            }
            catch (ArchiveNotOpenedException ex)
            {
                return ex.Message;
            }
            catch (FileNotFoundException ex)
            {
                return Language.Get(LangKeys.MSG_FILE_NOT_EXISTS_ERROR, ex.FileName);
            }
            catch (Exception ex)
            {
                Log.Append("{0}: {1}", name, ex);
                return Language.Get(extract ? LangKeys.MSG_OPERATION_ERROR_EXTRACT : LangKeys.MSG_OPERATION_ERROR_COMPRESS);
            }
        }

        /// <summary>
        /// The folder that "Extract in" names: the file name before its first dot.
        /// </summary>
        internal static string FolderName(string path)
        {
            string name = LongPath.Path.GetFileName(path, true);
            return name.Contains(".") ? name.Substring(0, name.IndexOf('.')) : name;
        }

        #region Extract

        /// <summary>
        /// Extracts the archive (the entries of the indexes, when given) into the folder once
        /// CheckFolderForExtract allows it, with the password given or else asked when needed;
        /// returns null when the user stopped it.
        /// </summary>
        internal static string Extract(string archive, string folder, int[] indexes = null, string password = null)
        {
            string file;
            OperationFormat format = Open(archive, out file);
            if (!UzDirectory.CheckFolderForExtract(ref folder, LongPath.Path.GetFileNameWithoutExtension(archive, true)))
                return null;
            password = password ?? AskPassword(file, format, indexes);
            if (password == "")
                return null;
            ProgressWindow.Run(Language.Get(LangKeys.PROGRESS_EXTRACTING), progress => ExtractTo(file, format, folder, password, progress, indexes));
            return Language.Get(LangKeys.PROGRESS_EXTRACTION_FINISHED);
        }

        /// <summary>
        /// The format of the archive (the first volume's path in file); throws for a missing,
        /// locked or not-archive file.
        /// </summary>
        static OperationFormat Open(string archive, out string file)
        {
            OperationFormat format = ArchiveTypeGetter.GetFormat(archive, out file);
            if (format == OperationFormat.FILE_NOT_EXISTS)
                throw new FileNotFoundException(archive, archive);
            if (format == OperationFormat.ERROR_SHARE_VIOLATION)
                throw new ArchiveNotOpenedException(Language.Get(LangKeys.MSG_SHARE_VIOLATION_ERROR));
            try
            {
                if (format == OperationFormat.Bzip2)
                    new UzBz2(file);
                else
                    new SevenZipExtractor(file).Dispose();
            }
            catch (Exception ex)
            {
                throw new InvalidArchiveException(ex.Message);
            }
            return format;
        }

        /// <summary>
        /// Null when no entry (of the indexes, when given) is encrypted; else the password typed
        /// ("" for Cancel).
        /// </summary>
        static string AskPassword(string file, OperationFormat format, int[] indexes = null)
        {
            if (format == OperationFormat.Bzip2)
                return null;
            using (SevenZipExtractor extractor = new SevenZipExtractor(file))
            {
                try
                {
                    if (!extractor.ArchiveFileData.Any(f => f.Encrypted && (indexes == null || indexes.Contains(f.Index))))
                        return null;
                }
                catch (CryptographicException)
                {
                    // Encrypted names: nothing can be listed without the password.
                }
            }
            return PasswordWindow.Ask();
        }

        /// <summary>
        /// Writes the archive's entries (those of the indexes, when given) under the folder: bz2
        /// whole through UzBz2, the rest through 7-Zip; a wrong password throws
        /// BadPasswordException.
        /// </summary>
        internal static void ExtractTo(string file, OperationFormat format, string folder, string password, Action<int> progress, int[] indexes = null)
        {
            if (format == OperationFormat.Bzip2)
            {
                UzBz2 bz2 = new UzBz2(file);
                RunBz2(bz2, progress, () => bz2.Extract(LongPath.Path.Combine(folder, bz2.InnerFilename, true)));
                return;
            }
            try
            {
                using (SevenZipExtractor extractor = new SevenZipExtractor(file, password))
                {
                    extractor.Extracting += (s, e) => progress(e.PercentDone);
                    if (indexes == null)
                        extractor.ExtractArchive(folder);
                    else
                        extractor.ExtractFiles(folder, indexes);
                }
            }
            catch (CryptographicException ex)
            {
                throw new BadPasswordException(ex.Message);
            }
        }

        /// <summary>
        /// Runs an operation of UzBz2 with its percent handed to progress; the error that its event
        /// reports is thrown here.
        /// </summary>
        static void RunBz2(UzBz2 bz2, Action<int> progress, Action operation)
        {
            Exception error = null;
            bz2.FileProgression += (s, e) => progress(e.Percent);
            bz2.FileOperationError += (s, e) => error = e.Exception;
            operation();
            if (error != null)
                throw error;
        }

        #endregion

        #region Compress

        /// <summary>
        /// "Compress here": one archive in the folder, named after the first item, in the default
        /// format and level of QuavoLix.ini; each file takes the method that Classificator gives
        /// for it where the format offers it, else the default method. Returns the archive's path.
        /// </summary>
        internal static string FastCompress(string folder, string[] items)
        {
            AtBase format = Formats[UzConfig.DefaultCompressionFormatIndex];
            string archive = ArchivePath(folder, items, format);
            string root = LongPath.Path.GetDirectoryName(items[0], true);
            Dictionary<UzCompressionMethod, List<string>> groups = MethodGroups(format, items);
            ProgressWindow.Run(Language.Get(LangKeys.PROGRESS_COMPRESSING), progress =>
            {
                int done = 0;
                foreach (KeyValuePair<UzCompressionMethod, List<string>> group in groups)
                {
                    int start = done++ * 100;
                    Compress(archive, format, UzConfig.DefaultCompressionLevelIndex, group.Key, -1, null, root, group.Value.ToArray(), p => progress((start + p) / groups.Count));
                }
            });
            return archive;
        }

        /// <summary>
        /// The archive for the items in the folder: the first item's name (a file's without its
        /// extension, but where the format holds that one file), ".tar" where a format that holds
        /// one file gets several, and the format's extension.
        /// </summary>
        internal static string ArchivePath(string folder, string[] items, AtBase format)
        {
            bool tar = !format.CanHaveMoreFile() && (items.Length > 1 || LongPath.Directory.Exists(items[0]));
            string name = LongPath.Path.GetFileName(items[0], true);
            if (LongPath.File.Exists(items[0]) && (format.CanHaveMoreFile() || tar))
                name = LongPath.Path.GetFileNameWithoutExtension(items[0], true);
            if (tar)
                name += ".tar";
            return LongPath.Path.Combine(folder, name + format.GetExtension(), true);
        }

        /// <summary>
        /// The items' files grouped by the method that Classificator gives each (a folder's files
        /// one by one), where the format offers it, else by the default method of QuavoLix.ini.
        /// </summary>
        internal static Dictionary<UzCompressionMethod, List<string>> MethodGroups(AtBase format, string[] items)
        {
            List<UzCompressionMethod> offered = Enumerable.Range(0, format.CompressionMethods().Length).Select(format.GetCompressionMethodFromIndex).ToList();
            UzCompressionMethod fallback = format.GetCompressionMethodFromIndex(UzConfig.DefaultCompressionMethodIndex);
            Dictionary<UzCompressionMethod, List<string>> groups = new Dictionary<UzCompressionMethod, List<string>>();
            foreach (string item in items)
                if (!LongPath.File.Exists(item) && !LongPath.Directory.Exists(item))
                    throw new FileNotFoundException(item, item);
            // A format that holds one file gets the items in one tar, so one method.
            if (!format.CanHaveMoreFile())
                groups[fallback] = items.ToList();
            else
                foreach (string file in items.SelectMany(i => LongPath.Directory.Exists(i) ? LongPath.Directory.Enumerate(i, false, true, true, "*") : new[] { i }))
                {
                    UzCompressionMethod method = Classificator.GetClassification(file);
                    if (!offered.Contains(method))
                        method = fallback;
                    if (!groups.ContainsKey(method))
                        groups[method] = new List<string>();
                    groups[method].Add(file);
                }
            return groups;
        }

        /// <summary>
        /// The 7-Zip compressor set for the format, level index, method and encryption index.
        /// </summary>
        internal static SevenZipCompressor NewCompressor(AtBase format, int levelIndex, UzCompressionMethod method, int encryptionIndex)
        {
            SevenZipCompressor compressor = new SevenZipCompressor();
            compressor.ArchiveFormat = (OutArchiveFormat)Enum.Parse(typeof(OutArchiveFormat), format.GetArchiveFormat().ToString());
            compressor.CompressionLevel = (CompressionLevel)Enum.Parse(typeof(CompressionLevel), format.GetCompressionLevelFromIndex(levelIndex).ToString());
            compressor.CompressionMethod = (CompressionMethod)Enum.Parse(typeof(CompressionMethod), method == UzCompressionMethod.Store ? "Copy" : method == UzCompressionMethod.None ? "Default" : method.ToString(), true);
            UzEncryptionMethod? encryption = format.GetEncryptionMethodFromIndex(encryptionIndex);
            if (encryption.HasValue)
                compressor.ZipEncryptionMethod = (ZipEncryptionMethod)Enum.Parse(typeof(ZipEncryptionMethod), encryption.Value.ToString());
            compressor.EncryptHeaders = format.EncryptHeaders();
            return compressor;
        }

        /// <summary>
        /// Adds the items (files and folders under root, stored with their paths from there) to
        /// the archive: BZip2 through UzBz2, the rest through 7-Zip. A format that holds one file
        /// gets several items, or a folder, in a tar first.
        /// </summary>
        internal static void Compress(string archive, AtBase format, int levelIndex, UzCompressionMethod method, int encryptionIndex, string password, string root, string[] items, Action<int> progress)
        {
            TempList temp = new TempList();
            try
            {
                if (!format.CanHaveMoreFile() && (items.Length > 1 || LongPath.Directory.Exists(items[0])))
                {
                    string tar = archive.Substring(0, archive.Length - format.GetExtension().Length);
                    Compress(tar, new AtTar(), 0, UzCompressionMethod.Default, -1, null, root, items, p => progress(p / 2));
                    temp.AddTemp(tar, isDirectory: false);
                    items = new[] { tar };
                    root = LongPath.Path.GetDirectoryName(tar, true);
                }
                if (format.GetArchiveFormat() == UzArchiveFormat.BZip2)
                {
                    UzBz2 bz2 = new UzBz2(archive);
                    RunBz2(bz2, progress, () => bz2.CompressBZip2(items[0]));
                    return;
                }
                SevenZipCompressor compressor = NewCompressor(format, levelIndex, method, encryptionIndex);
                compressor.WorkingDirectory = root;
                compressor.Compressing += (s, e) => progress(e.PercentDone);
                compressor.CompressFilesEncrypted(archive, password, items.Select(i => i.Substring(root.Length).TrimStart('\\', '/')).ToArray());
            }
            finally
            {
                temp.DeleteTempEntries();
            }
        }

        #endregion

        #region Send and ISO

        static void SendMail(string file)
        {
            if (!LongPath.File.Exists(file))
                throw new FileNotFoundException(file, file);
            MapiMailMessage message = new MapiMailMessage(LongPath.Path.GetFileName(file, true), "");
            message.Files.Add(file);
            message.ShowDialog();
        }

        /// <summary>
        /// Extracts the archive into a temp folder and builds name.iso of it beside the archive.
        /// </summary>
        internal static string ConvertToIso(string archive)
        {
            string file;
            OperationFormat format = Open(archive, out file);
            string password = AskPassword(file, format);
            if (password == "")
                return null;
            string iso = LongPath.Path.Combine(LongPath.Path.GetDirectoryName(archive, true), LongPath.Path.GetFileNameWithoutExtension(archive, true) + ".iso", true);
            TempList temp = new TempList();
            string folder = LongPath.Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), true);
            try
            {
                temp.AddTemp(folder, isDirectory: true);
                ProgressWindow.Run(Language.Get(LangKeys.PROGRESS_MAKING_ISO), progress =>
                {
                    ExtractTo(file, format, folder, password, p => progress(p * 9 / 10));
                    DiscUtils.Iso9660.CDBuilder builder = new DiscUtils.Iso9660.CDBuilder { UseJoliet = true };
                    foreach (string path in LongPath.Directory.Enumerate(folder, true, true, true, "*"))
                    {
                        string name = path.Substring(folder.Length + 1).Replace('/', '\\');
                        if (LongPath.Directory.Exists(path))
                            builder.AddDirectory(name);
                        else
                            builder.AddFile(name, path);
                    }
                    builder.Build(iso);
                });
            }
            finally
            {
                temp.DeleteTempEntries();
            }
            return Language.Get(LangKeys.PROGRESS_MAKE_ISO_FINISHED);
        }

        #endregion
    }
}
