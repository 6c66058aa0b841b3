/*
 * Checks whether a folder can be used as an extraction target. If the user may create folders
 * there but not files, it offers to extract into a new timestamped subfolder instead.
 * SafeCheckDestinationFolder wraps LongPath's check and turns any exception into false.
 * CheckFolderForExtract calls it twice: first requiring both folder and file creation rights, then
 * folder creation only. It may replace outputDir through its ref parameter.
 */
using System;
using System.Windows.Forms;
using QuavoLix.Classes.Languages;
using LongPathUtils;

namespace QuavoLix.Classes.Core
{
    internal static class UzDirectory
    {
        /// <summary>
        /// Returns true only when the path LongPath gives back equals the input, ignoring case; a
        /// different path, or any exception from the check, gives false.
        /// </summary>
        internal static bool SafeCheckDestinationFolder(string path, bool createDirRight, bool createFileRight)
        {
            try
            {
                var postdest = LongPath.Directory.CheckDestinationFolder(path, createDirRight, createFileRight);
                if (path.Equals(postdest, StringComparison.InvariantCultureIgnoreCase))
                    return true;
            }
            catch
            {
                ;
            }
            return false;
        }

        internal static bool CheckFolderForExtract(ref string outputDir, string archiveName = null)
        {
            if (!SafeCheckDestinationFolder(outputDir, true, true))
            {
                // Reached when full rights fail; if folder creation alone succeeds, the user is
                // offered a new subfolder instead of giving up.
                if (SafeCheckDestinationFolder(outputDir, true, false))
                {
                    if (MessageBox.Show(Language.Get(LangKeys.MSG_DIRECTORY_NO_PERMISSION_EXTRACT_FILES), "QuavoLix", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        try
                        {
                            // The new folder name is archiveName, or QuavoLix when no archive name
                            // is given, followed by a space and the current time formatted
                            // yyyy-MM-dd HH-mm-ss. The combined path passes through GetSafeFolder,
                            // and the result replaces the caller's outputDir before the folder is
                            // created.
                            outputDir = LongPath.Directory.GetSafeFolder(LongPath.Path.Combine(outputDir, string.IsNullOrEmpty(archiveName) ? "QuavoLix" : archiveName, true) + " " + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss"));
                            LongPath.Directory.Create(outputDir);
                        }
                        catch
                        {
                            MessageBox.Show(Language.Get(LangKeys.MSG_UNABLE_TO_CREATE_FOLDER), "QuavoLix", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                    else
                        return false;
                }
                else
                {
                    // Neither check passed, so extraction is refused outright.
                    MessageBox.Show(Language.Get(LangKeys.MSG_DIRECTORY_NO_PERMISSION_EXTRACT_ALL), "QuavoLix", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            // True means outputDir, possibly replaced above, is ready to receive files.
            return true;
        }
    }
}
