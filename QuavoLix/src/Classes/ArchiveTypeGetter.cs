/*
 * Works out what kind of archive a path holds and which file should really be opened for it.
 * GetFormat guesses from the extension, redirects split-volume names to the first volume and
 * reports that path through correctFile. It then probes the content with SevenZipExtractor, whose
 * reported format decides the result, with DiscUtils detection as a fallback for ISO and UDF
 * images. If probing throws, the extension guess is used unless the error is a sharing violation.
 */
namespace QuavoLix.Classes
{
    using DiscUtils.Iso9660;
    using DiscUtils.Udf;
    using LongPathUtils;
    using SevenZip;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;

    internal static class ArchiveTypeGetter
    {
        #region Constants
        /// <summary>
        /// These patterns are matched against the extension with its leading dot,
        /// case-insensitively at each call. The _GENERAL_ forms cover every extension of a format,
        /// while RAR_PATTERN and ZIP_PATTERN match only numbered volumes such as .r00 or .z01.
        /// </summary>
        internal static readonly string RAR_PATTERN = @"^\.r\d+$";
        internal static readonly string RAR_GENERAL_PATTERN = @"^\.r\d+$|^\.rar$";
        internal static readonly string ZIP_PATTERN = @"^\.z\d+$";
        internal static readonly string ZIP_GENERAL_PATTERN = @"^\.zip$|^\.zipx$|^\.z\d+$";
        internal static readonly string GZ_PATTERN = @"^\.tgz$|^\.gz$";
        internal static readonly string BZ2_PATTERN = @"^\.tbz$|^\.bz2$";
        internal static readonly string FS_GENERAL_PATTERN = @"^\.iso$|^\.udf$";
        #endregion

        /// <summary>
        /// Returns FILE_NOT_EXISTS when the path is missing, ERROR_SHARE_VIOLATION when the file is
        /// locked, and a format otherwise. correctFile is assigned on every path and falls back to
        /// the input path.
        /// </summary>
        internal static OperationFormat GetFormat(String file, out String correctFile)
        {
            OperationFormat result = OperationFormat.Other;
            // Used only in the log line: true when the result came from the extension guess
            // because probing failed.
            Boolean fromExtension = false;

            Stopwatch sw = Stopwatch.StartNew();

            if (LongPath.File.Exists(file))
            {
                OperationFormat format = OperationFormat.Other;
                String f = file;
                String ext = LongPath.Path.GetExtension(f, true);
                String lastExt = null;
                String testExt;
                try
                {
                    testExt = ext;
                    // A numbered split part such as data.zip.003 has the extension .003, so the
                    // extension before it (.zip) is used for the guess when there is one.
                    if (Regex.IsMatch(testExt, @"^\.\d+$", RegexOptions.IgnoreCase))
                    {
                        lastExt = LongPath.Path.GetExtension(LongPath.Path.GetFileNameWithoutExtension(f, true), true);
                        if (!String.IsNullOrEmpty(lastExt))
                            testExt = lastExt;
                    }

                    // This test is not part of the else-if chain below, and .tar matches none of
                    // those patterns, so Tar survives them.
                    if (testExt.Equals(".tar", StringComparison.InvariantCultureIgnoreCase))
                        format = OperationFormat.Tar;
                    if (Regex.IsMatch(testExt, ZIP_GENERAL_PATTERN, RegexOptions.IgnoreCase))
                        format = OperationFormat.Zip;
                    else if (Regex.IsMatch(testExt, RAR_GENERAL_PATTERN, RegexOptions.IgnoreCase))
                        format = OperationFormat.Rar;
                    else if (Regex.IsMatch(testExt, FS_GENERAL_PATTERN, RegexOptions.IgnoreCase))
                        format = OperationFormat.FS;
                    else if (Regex.IsMatch(testExt, GZ_PATTERN, RegexOptions.IgnoreCase))
                        format = OperationFormat.Gzip;
                    else if (Regex.IsMatch(testExt, BZ2_PATTERN, RegexOptions.IgnoreCase))
                        format = OperationFormat.Bzip2;
                    else if (testExt.Equals(".rpm", StringComparison.InvariantCultureIgnoreCase))
                        format = OperationFormat.Rpm;
                }
                catch
                {
                }
                String nFile;
                List<string> list;
                try
                {
                    // For data.zip.003, nFile becomes data and the siblings are filtered to names
                    // of the exact form data.zip.<digits>. After sorting as strings, the first
                    // one, such as data.zip.001, is chosen.
                    if (Regex.IsMatch(ext, @"^\.\d+$", RegexOptions.IgnoreCase))
                    {
                        nFile = LongPath.Path.GetFileNameWithoutExtension(f, true);
                        if (!String.IsNullOrEmpty(lastExt))
                            nFile = LongPath.Path.GetFileNameWithoutExtension(nFile, true);
                        
                        list = new List<string>();
                        // The wildcard search also admits names like data.zip.bak, which the regex
                        // below rejects.
                        foreach (String filename in LongPath.Directory.Enumerate(LongPath.Path.GetDirectoryName(f, true), false, true, false, String.Format("{0}{1}.*", nFile, String.IsNullOrEmpty(lastExt) ? String.Empty : lastExt)))
                        {
                            if (Regex.IsMatch(LongPath.Path.GetFileName(filename, true), String.Format(@"^{0}{1}\.\d+$", Regex.Escape(nFile), String.IsNullOrEmpty(lastExt) ? String.Empty : @"\" + lastExt)))
                                list.Add(filename);
                        }
                        list.Sort();
                        // If no sibling matched, the list is empty and this throws, and the empty
                        // catch leaves f as the input path.
                        f = list[0];
                    }
                    else if (Regex.IsMatch(ext, ZIP_PATTERN, RegexOptions.IgnoreCase) && LongPath.File.Exists(LongPath.Path.ChangeExtension(f, ".zip", true)))
                        f = LongPath.Path.ChangeExtension(f, ".zip", true);
                    else if (Regex.IsMatch(ext, RAR_PATTERN, RegexOptions.IgnoreCase) && LongPath.File.Exists(LongPath.Path.ChangeExtension(f, ".rar", true)))
                        f = LongPath.Path.ChangeExtension(f, ".rar", true);
                }
                catch
                {
                }
                // Set before probing, so the DiscUtils fallback below opens the redirected volume.
                correctFile = f;

                try
                {
                    // Once the extractor opens, the result depends only on the format 7-Zip
                    // reports, and any format not tested here leaves it Other.
                    using (SevenZipExtractor se = new SevenZipExtractor(f))
                    {
                        // A Tar report is accepted only if Operation.TestTar also passes;
                        // otherwise the result stays Other.
                        if (se.Format == InArchiveFormat.Tar && Operation.TestTar(f))
                            result = OperationFormat.Tar;
                        if (se.Format == InArchiveFormat.Zip)
                            result = OperationFormat.Zip;
                        if (se.Format == InArchiveFormat.Rar)
                            result = OperationFormat.Rar;
                        if (se.Format == InArchiveFormat.GZip)
                            result = OperationFormat.Gzip;
                        if (se.Format == InArchiveFormat.BZip2)
                            result = OperationFormat.Bzip2;
                        if (se.Format == InArchiveFormat.Rpm)
                            result = OperationFormat.Rpm;

                        if (se.Format == InArchiveFormat.Iso || se.Format == InArchiveFormat.Udf)
                        {
                            try
                            {
                                // Reading the entry list makes 7-Zip parse the image. FS is chosen
                                // only when this throws and DiscUtils then detects an ISO or UDF
                                // image.
                                Int32 count = se.ArchiveFileData.Count;
                            }
                            catch
                            {
                                try
                                {
                                    using (Stream tmpStream = LongPath.File.Open(correctFile, FileMode.OpenOrCreate, FileShare.None))
                                    {
                                        Boolean iso = CDReader.Detect(tmpStream);
                                        Boolean udf = UdfReader.Detect(tmpStream);
                                        if (iso || udf)
                                            result = OperationFormat.FS;
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An error with this HRESULT, on the exception itself or on its inner
                    // exception, becomes ERROR_SHARE_VIOLATION instead of the extension guess.
                    // This keeps a locked file apart from an unrecognized one.
                    if (Marshal.GetHRForException(ex) == -2147024864 || (ex.InnerException != null && Marshal.GetHRForException(ex.InnerException) == -2147024864))
                    {
                        result = OperationFormat.ERROR_SHARE_VIOLATION;
                        fromExtension = false;
                    }
                    else
                    {
                        // Any other failure uses the extension guess, which is Other when no
                        // pattern matched.
                        result = format;
                        fromExtension = true;
                    }
                }
            }
            else
            {
                correctFile = file;
                result = OperationFormat.FILE_NOT_EXISTS;
                fromExtension = false;
            }

            sw.Stop();

            Log.Append("Type {0} getted in {1}ms - fromExtension: {2} - correctFile: {3}", result, sw.ElapsedMilliseconds, fromExtension, correctFile);

            return result;
        }
    }
}
