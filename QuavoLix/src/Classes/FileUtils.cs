/*
 * Supplies shell file-type descriptions and icons for folders and files, falling back to localized
 * text and bundled resource icons. The static constructor asks FileInfoAPI once for the folder
 * entry (a null extension) and once for the extension "uz", and caches both as UzFileInfo. The
 * public methods query FileInfoAPI on each call and fall back to these cached entries when it
 * returns null or throws.
 */
#region

using System;
using System.Drawing;
using QuavoLix.Properties;

#endregion

namespace QuavoLix.Classes
{
    internal static class FileUtils
    {
        #region "Fields"

        /// <summary>
        /// Folder icons and description, filled once by the static constructor and only read
        /// afterwards.
        /// </summary>
        private static UzFileInfo _DirectoryInfo;
        /// <summary>
        /// Icons and description used whenever GetFileIconFromExtension gets no icon from
        /// FileInfoAPI.
        /// </summary>
        private static UzFileInfo _DefaultFileInfo;

        #endregion



        #region "Inizializzazione"

        static FileUtils ()
        {
            //folder icon
            try
            {
                var icon = FileInfoAPI.GetFileIcon(null, false, false);
                var largeIcon = FileInfoAPI.GetFileIcon(null, true, false);
                var selected = FileInfoAPI.GetFileIcon(null, false, true);
                var largeSelected = FileInfoAPI.GetFileIcon(null, true, true);
                var typeDescr = FileInfoAPI.GetFileTypeDescription(null);

                // Each shell value that comes back null is replaced on its own by the bundled
                // folder icon or the localized folder text.
                _DirectoryInfo =
                        new UzFileInfo
                            {
                                Icon = icon ?? Resources.folder,
                                LargeIcon = largeIcon ?? Resources.folder,
                                SelectedIcon = selected ?? Resources.folder,
                                LargeSelectedIcon = largeSelected ?? Resources.folder,
                                TypeDescription = typeDescr ?? Languages.Language.Get(Languages.LangKeys.COMMON_FOLDER)
                            };
            }
            catch
            {
                // Reached when any FileInfoAPI call above throws, so nothing from the shell is
                // kept.
                _DirectoryInfo =
                    new UzFileInfo
                        {
                            Icon = Resources.folder,
                            SelectedIcon = Resources.folder,
                            TypeDescription = Languages.Language.Get(Languages.LangKeys.COMMON_FOLDER)
                        };
            }

            //unknown fileype icon
            try
            {
                var smallIcon = FileInfoAPI.GetFileIcon("uz", false, false);
                var largeIcon = FileInfoAPI.GetFileIcon("uz", true, false);
                var smallSelected = FileInfoAPI.GetFileIcon("uz", false, true);
                var largeSelected = FileInfoAPI.GetFileIcon("uz", true, true);
                var typeDescr = FileInfoAPI.GetFileTypeDescription("uz");

                // Same pattern as the folder entry, with Resources.file and the unknown-file text
                // as fallbacks.
                _DefaultFileInfo =
                     new UzFileInfo
                         {
                             Icon = smallIcon ?? Resources.file,
                             LargeIcon = largeIcon ?? Resources.file,
                             SelectedIcon = smallSelected ?? Resources.file,
                             LargeSelectedIcon = largeSelected ?? Resources.file,
                             TypeDescription = typeDescr ?? Languages.Language.Get(Languages.LangKeys.COMMON_UNKNOWN_FILE)
                         };
            }
            catch
            {
                _DefaultFileInfo =
                    new UzFileInfo
                        {
                            Icon = Resources.file,
                            SelectedIcon = Resources.file,
                            TypeDescription = Languages.Language.Get(Languages.LangKeys.COMMON_UNKNOWN_FILE)
                        };
            }
        }

        #endregion



        #region "Type descriptions and icons"

        /// <summary>
        /// Determina il tipo del file. Prefissare l'estensione con il punto.
        /// Se si passa null vengono passate alcune informazioni per le cartelle.
        /// </summary>
        /// <param name="extension">Estensione preceduto dal punto</param>
        /// <returns></returns>
        internal static string GetTypeDescription(string extension)
        {
            // Null means a folder: the cached folder description is returned, or an empty string
            // if it is null.
            if (extension == null) return _DirectoryInfo.TypeDescription ?? "";

            string tmp = extension;

            // Adds a leading dot, so "txt" becomes ".txt" and ".txt" stays as is; an empty string
            // becomes ".".
            if (!tmp.StartsWith("."))
                tmp = tmp.Insert(0, ".");

            try
            {
                // A null result and an exception both give the localized unknown-file text.
                return FileInfoAPI.GetFileTypeDescription(tmp) ??
                       Languages.Language.Get(Languages.LangKeys.COMMON_UNKNOWN_FILE);
            }
            catch
            {
                return Languages.Language.Get(Languages.LangKeys.COMMON_UNKNOWN_FILE);
            }
        }

        /// <summary>
        /// Folders only have small icons; selected picks the highlighted variant.
        /// </summary>
        internal static Icon GetDirectoryIcon(bool selected = false)
        {
            return selected
                       ? _DirectoryInfo.SelectedIcon
                       : _DirectoryInfo.Icon;
        }

        internal static Icon GetFileIconFromFile(string file = "", bool large = false, bool selected = false)
        {
            if (file.LastIndexOf('.') > file.LastIndexOf('\\'))
                return GetFileIconFromExtension(file.Substring(file.LastIndexOf('.')),large,selected);
            return GetFileIconFromExtension("",large,selected);
        }

        internal static Icon GetFileIconFromExtension(string extension = "", bool large = false, bool selected = false)
        {
            string tmp = extension;

            // An empty extension stays empty rather than becoming "." as in GetTypeDescription. A
            // null extension throws here, before the try.
            if (!tmp.Equals(string.Empty) && !tmp.StartsWith("."))
                tmp = tmp.Insert(0, ".");

            try
            {
                var result = FileInfoAPI.GetFileIcon(tmp, large, selected);

                // selected chooses between the selected and plain pair of the cached default
                // entry, then large chooses within it; for example, large=true and selected=false
                // gives LargeIcon.
                return result ??
                       (selected
                            ? large
                                  ? _DefaultFileInfo.LargeSelectedIcon
                                  : _DefaultFileInfo.SelectedIcon
                            : large
                                  ? _DefaultFileInfo.LargeIcon
                                  : _DefaultFileInfo.Icon);
            }
            catch
            {
                return selected
                           ? large
                                 ? _DefaultFileInfo.LargeSelectedIcon
                                 : _DefaultFileInfo.SelectedIcon
                           : large
                                 ? _DefaultFileInfo.LargeIcon
                                 : _DefaultFileInfo.Icon;
            }
        }

        #endregion


    }
}
