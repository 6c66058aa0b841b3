using System;
using System.Collections.Generic;

namespace QuavoLix.Classes.Languages
{
    /// <summary>
    /// Lingua inglese
    /// </summary>
    internal sealed class LangEn : Language
    {
        /// <summary>
        /// Ottieni le stringhe contenute nel dizionario grezzo
        /// </summary>
        /// <returns>Dizionario tra le chiavi e le stringhe associate</returns>
        protected override Dictionary<LangKeys, string> GetLang()
        {
            // A new dictionary is built on every call, so callers that change the returned map do
            // not affect later calls. Entries are set through the indexer, so a key written twice
            // keeps its last value and no exception is raised.
            Dictionary<LangKeys, string> strings = new Dictionary<LangKeys, string>();

            // The product name is the same in every language, so this entry matches its
            // counterpart in the Italian table.
            strings[LangKeys.APP_TITLE]                         = "QuavoLix";
            // {0} is a positional placeholder meant for string.Format, filled after the product
            // name and dash. A stray single brace in any edit makes formatting throw
            // FormatException.
            strings[LangKeys.APP_TITLE_2]                       = "QuavoLix - {0}";
            strings[LangKeys.BTN_OK]                            = "Ok";
            strings[LangKeys.BTN_CANCEL]                        = "Cancel";
            strings[LangKeys.BTN_OVERWRITE]                     = "Overwrite";
            strings[LangKeys.BTN_RENAME]                        = "Keep both";
            strings[LangKeys.BTN_IGNORE]                        = "Ignore";
            strings[LangKeys.BTN_SKIP_FILE]                     = "Skip this file";
            strings[LangKeys.BTN_CONTINUE]                      = "Continue";
            strings[LangKeys.BTN_BROWSE]                        = "Browse";
            strings[LangKeys.BTN_CLOSE]                         = "Close";
            strings[LangKeys.BTN_PAUSE]                         = "hold";
            strings[LangKeys.BTN_SHOW_EXTRACTED_FILES]          = "Close";
            strings[LangKeys.BTN_CLOSE_AND_EMAIL]               = "Close and send email";
            // The caption takes one format argument after the verb. Exactly one {0} must remain in
            // any rewording.
            strings[LangKeys.BTN_BUILD]                         = "Build {0}";
            strings[LangKeys.BTN_FTP_TEST_CONNECTION]           = "Test connection";
            strings[LangKeys.BTN_FTP_SAVE_CONNECTION]           = "Save connection";
            strings[LangKeys.BTN_FTP_DELETE_CONNECTION]         = "Delete connection";
            strings[LangKeys.BTN_SEND_EMAIL]                    = "Make email";
            strings[LangKeys.BTN_SEND_FTP]                      = "Send by ftp";

            strings[LangKeys.FILEGRID_NAME]                     = "Name";
            strings[LangKeys.FILEGRID_TYPE]                     = "Type";
            strings[LangKeys.FILEGRID_SIZE]                     = "Size";
            strings[LangKeys.FILEGRID_COMPRESSED_SIZE]          = "Compressed size";
            strings[LangKeys.FILEGRID_LAST_MODIFICATION_DATE]   = "Last modify date";
            strings[LangKeys.FILEGRID_CREATION_DATE]            = "Creation date";
            strings[LangKeys.FILEGRID_LAST_ACCESS_DATE]         = "Last access";
            strings[LangKeys.FILEGRID_METHOD]                   = "Method";
            strings[LangKeys.FILEGRID_FOLDERS]                  = "Folders";
            strings[LangKeys.FILEGRID_FILES]                    = "Files";
            strings[LangKeys.FILEGRID_COMMENTS]                 = "Comments";

            strings[LangKeys.SPLASH_INSERT_EMAIL]               = "Insert your email";
            strings[LangKeys.SPLASH_OPTIONAL]                   = "(optional)";
            strings[LangKeys.SPLASH_WELCOME]                    = "Welcome to {0}";
            // {0} receives a caption. The sentence is finished by SPLASH_TERMS2, which is shown
            // next to it, so this text must still read well as the first half.
            strings[LangKeys.SPLASH_TERMS1]                     = "Clicking {0} I confirm I have read and accepted the";
            strings[LangKeys.SPLASH_TERMS2]                     = "terms and conditions";
            // This is the first half of a sentence completed by SPLASH_PRIVACY2. Unlike the
            // Italian table, neither half carries a placeholder.
            strings[LangKeys.SPLASH_PRIVACY1]                   = "I consent to the processing of my";
            strings[LangKeys.SPLASH_PRIVACY2]                   = "personal data for commercial purposes";

            strings[LangKeys.NEWFOLDER_MAKE_FOLDER]             = "Create new folder";
            strings[LangKeys.NEWFOLDER_FOLDER_NAME]             = "Enter folder name";

            strings[LangKeys.OWWPROMPT_TITLE]                   = "The file already exists, do you want to overwrite?";
            strings[LangKeys.OWWPROMPT_OLD_FILE]                = "Old file";
            strings[LangKeys.OWWPROMPT_NEW_FILE]                = "New file";
            strings[LangKeys.OWWPROMPT_APPLY_TO_ALL]            = "Apply to all files";

            // The caption is the word Password followed by a caller-supplied suffix, which may be
            // empty.
            strings[LangKeys.PWD_SUBTITLE]                      = "Password{0}";
            strings[LangKeys.PWD_SUBTITLE2]                     = "Enter the new password";

            strings[LangKeys.PROGRESS_EXTRACTING]               = "Extracting archive...";
            strings[LangKeys.PROGRESS_EXTRACTION_FINISHED]      = "Extraction finished";
            strings[LangKeys.PROGRESS_EXTRACTION_ABORTED]       = "Extraction aborted";
            strings[LangKeys.PROGRESS_COMPRESSING]              = "Building archive...";
            strings[LangKeys.PROGRESS_COMPRESSION_FINISHED]     = "Compression finished";
            strings[LangKeys.PROGRESS_COMPRESSION_ABORTED]      = "Compression aborted";
            strings[LangKeys.PROGRESS_CURRENT_FILE]             = "Current file:";
            strings[LangKeys.PROGRESS_ELAPSED_TIME]             = "Elapsed time:";
            strings[LangKeys.PROGRESS_REMAINING_TIME]           = "Remaining time:";
            strings[LangKeys.PROGRESS_EXTRACTED_FILES]          = "Extracted files:";
            strings[LangKeys.PROGRESS_COMPRESSED_FILES]         = "Compressed files";
            strings[LangKeys.PROGRESS_SPEED]                    = "Speed:";
            strings[LangKeys.PROGRESS_TOTAL_SIZE]               = "Total size:";
            strings[LangKeys.PROGRESS_PROCESSED_SIZE]           = "Processed:";
            strings[LangKeys.PROGRESS_ERRORS]                   = "Errors:";
            strings[LangKeys.PROGRESS_MAKING_ISO]               = "Making ISO file...";
            strings[LangKeys.PROGRESS_MAKE_ISO_FINISHED]        = "ISO file generation finished";
            strings[LangKeys.PROGRESS_MAKE_ISO_ABORTED]         = "ISO file generation aborted";
            strings[LangKeys.PROGRESS_TOTAL_FILES]              = "Total files:";
            strings[LangKeys.PROGRESS_REBUILDING_ARCHIVE]       = "Rebuilding archive...";
            strings[LangKeys.PROGRESS_DROPPING_FILES]           = "Dropping extracted files...";

            strings[LangKeys.MSG_OPERATION_ABORT]               = "Do you want to abort this operation?";
            strings[LangKeys.MSG_OPERATION_ERROR_EXTRACT]       = "Extraction error";
            strings[LangKeys.MSG_OPERATION_ERROR_COMPRESS]      = "Compression error";
            strings[LangKeys.MSG_INSERT_VALID_FILENAME]         = "Insert a valid path";
            // \r\n is the Windows line break, so the question is split over two lines in the
            // message box.
            strings[LangKeys.MSG_TEMP_ARCHIVE]                  = "Another archive was detected inside the selected archive,\r\ndo you want to extract it to a temporary folder and open it?";
            strings[LangKeys.MSG_NO_VALID_ARCHIVE]              = "The selected file is not a valid archive!";
            strings[LangKeys.MSG_WRONG_PASSWORD]                = "Wrong password!";
            strings[LangKeys.MSG_RENAME_ERROR]                  = "Selected file or folder rename failed";
            strings[LangKeys.MSG_DELETE_ERROR]                  = "Unable to delete the selected file or folder";
            strings[LangKeys.MSG_SELECT_SOME_FILE]              = "Select at least one file";
            strings[LangKeys.MSG_MISSING_VOLUME_OPEN]           = "Error opening archive, at least one volume is missing";
            strings[LangKeys.MSG_OVERWRITE_FILE]                = "The selected file already exists, do you want to overwrite it?";
            strings[LangKeys.MSG_DIRECTORY_NO_PERMISSION]       = "Current user has no permissions to create the archive in the selected folder";
            strings[LangKeys.MSG_INVALID_EMAIL]                 = "Insert a valid email";
            strings[LangKeys.MSG_MISSING_VOLUME_EXTRACT]        = "Cannot find one or more volumes of a split archive";
            strings[LangKeys.MSG_GENERIC_ERROR]                 = "Unexpected error";
            strings[LangKeys.MSG_UNABLE_TO_ADD_FILES]           = "Unable to add files to archive";
            strings[LangKeys.MSG_PATH_TOO_LONG]                 = "Path or filename too long";
            strings[LangKeys.MSG_UNSUPPORTED_METHOD]            = "Unsupported compression method";
            strings[LangKeys.MSG_PRYVACY_UNCHECKED]             = "You need consent to the processing of personal data";
            strings[LangKeys.MSG_CANT_ADD_ARCHIVE_ITSELF]       = "Cannot add an archive to itself";
            // {0} receives the name of the file that changed, so the placeholder must survive any
            // rewording.
            strings[LangKeys.MSG_FILE_CHANGED]                  = "The file {0} was renamed or deleted by an external application";
            strings[LangKeys.MSG_PATH_NOT_VALID]                = "The file contains invalid characters";
            strings[LangKeys.MSG_CRC_ERROR_OR_WRONG_PASSWORD]   = "Corrupted file or wrong password";
            strings[LangKeys.MSG_MSG_DIRECTORY_NO_PERMISSION_EXTRACT_ALL]   = "Current user has no permissions to extract the archive in the selected folder";
            strings[LangKeys.MSG_DIRECTORY_NO_PERMISSION_EXTRACT_FILES]     = "Current user doesn't have permissions to extract the archive in the selected folder, but a subfolder can be created to extract the archive in. Proceed?";
            strings[LangKeys.MSG_UNABLE_TO_CREATE_FOLDER]       = "It was not possible to create the subfolder";
            strings[LangKeys.MSG_RENAME_ERROR_NAME_ALREADY_EXISTS]  = "Unable to rename this file or folder: name already exists";
            strings[LangKeys.MSG_RENAME_ERROR_INVALID_NAME]         = "Unable to rename this file or folder: invalid name";
            strings[LangKeys.MSG_READ_ARCHIVE_ABORTED]              = "Opening archive aborted";
            strings[LangKeys.MSG_UNAUTHORIZED_ACCESS]               = "Unauthorized access to the path";
            strings[LangKeys.MSG_CANT_CREATE_FILE]                  = "Unable to create the file";
            strings[LangKeys.MSG_WRITE_FILE_ERROR]                  = "Error while writing the file";
            strings[LangKeys.MSG_SHARE_VIOLATION_ERROR]             = "Unable to access the file because it is used by another process.";
            // {0} is the missing file's name, so the key needs a format argument when it is used.
            strings[LangKeys.MSG_FILE_NOT_EXISTS_ERROR]             = "File {0} doesn't exists.";
            strings[LangKeys.MSG_DIRECTORY_NOT_FOUND]               = "Destination folder not found";
            strings[LangKeys.MSG_DRAG_AND_DROP_ERROR]               = "Error while dragging the files";
            strings[LangKeys.MSG_BUY_PRO_TO_USE_THIS_COMPRESSION_METHOD]    = "Buy pro version to use this compression method, do you want to do it now?";
            strings[LangKeys.MSG_BUY_PRO_TO_USE_ARCHIVE_SPLIT]      = "Buy pro version to enable archive splitting, do you want to do it now?";
            strings[LangKeys.MSG_BUY_PRO_TO_SEND_BY_FTP]            = "Buy pro version to enable sending archive through ftp, do you want to do it now?";
            strings[LangKeys.MSG_BUY_PRO_TO_CONVERT_TO_ISO]         = "Buy pro version to convert archive in ISO, do you want to do it now?";
            strings[LangKeys.MSG_FTP_INVALID_ADDRESS]               = "Insert valid ftp server address";
            // 1 to 65535 is the valid TCP port range. Keep this text in step with any port check
            // that uses the same limits.
            strings[LangKeys.MSG_FTP_INVALID_PORT]                  = "Insert valid port between 1 and 65535";
            strings[LangKeys.MSG_FTP_CONNECTION_OK]                 = "Successfully connected";
            strings[LangKeys.MSG_FTP_CONNECTION_KO]                 = "Connection failed";
            // {0} takes the reported error. The ftp and sftp error messages that follow also take
            // a single argument each.
            strings[LangKeys.MSG_FTP_CONNECTION_KO_ERROR]           = "Connection failed (Error {0})";
            strings[LangKeys.MSG_FTP_ERROR]                         = "Ftp error {0}.";
            strings[LangKeys.MSG_SFTP_ERROR]                        = "Sftp error {0}.";

            strings[LangKeys.MSG_FTP_ERROR_INVALID_ADDRESS]         = "Host no longer exists.";
            strings[LangKeys.MSG_NO_FREE_SPACE_FOR_EXTRACT]         = "Unable to proceed to extraction, insufficient space";

            strings[LangKeys.NEWARCHIVE_TITLE]                      = "New archive properties";
            strings[LangKeys.NEWARCHIVE_TITLE_ADD_FILES]            = "New file or folders properties";
            strings[LangKeys.NEWARCHIVE_SPLIT]                      = "Split into multiple files:";
            strings[LangKeys.NEWARCHIVE_CUSTOM_SPLIT_SIZE]          = "Custom size:";
            strings[LangKeys.NEWARCHIVE_PRESERVE_DIRECTORY]         = "Preserve folders structure";
            strings[LangKeys.NEWARCHIVE_CRYPT]                      = "Cipher";
            strings[LangKeys.NEWARCHIVE_ENCRYPT_HEADERS]            = "Cipher even filenames";
            strings[LangKeys.NEWARCHIVE_CMB_CL_NONE]                = "None";
            strings[LangKeys.NEWARCHIVE_CMB_CL_FASTER]              = "Super Fast";
            strings[LangKeys.NEWARCHIVE_CMB_CL_FAST]                = "Fast";
            strings[LangKeys.NEWARCHIVE_CMB_CL_NORMAL]              = "Normal";
            strings[LangKeys.NEWARCHIVE_CMB_CL_MAX]                 = "Maximum";
            strings[LangKeys.NEWARCHIVE_CMB_CL_ULTRA]               = "Ultra";
            strings[LangKeys.NEWARCHIVE_CMB_CL_OPTIMIZED]           = "Optimized";
            strings[LangKeys.NEWARCHIVE_CMB_SPLIT_DISABLED]         = "Disabled";
            strings[LangKeys.NEWARCHIVE_CMB_SPLIT_CUSTOM]           = "Custom";

            strings[LangKeys.MNU_FILE]                              = "File";
            // Menu captions ending in {0} take a suffix from the caller. Keep the placeholder at
            // the end so the suffix is appended after the word.
            strings[LangKeys.MNU_NEW_ARCHIVE]                       = "New archive{0}";
            strings[LangKeys.MNU_OPEN_ARCHIVE]                      = "Open archive{0}";
            strings[LangKeys.MNU_EXIT]                              = "Exit";
            strings[LangKeys.MNU_ACTIONS]                           = "Actions";
            strings[LangKeys.MNU_ADD_FILES]                         = "Add files{0}";
            strings[LangKeys.MNU_ADD_FOLDER]                        = "Add folders{0}";
            strings[LangKeys.MNU_MAKE_FOLDER]                       = "Make folder{0}";
            strings[LangKeys.MNU_EXTRACT]                           = "Extract{0}";
            strings[LangKeys.MNU_RENAME]                            = "Rename...";
            strings[LangKeys.MNU_DELETE]                            = "Delete";
            strings[LangKeys.MNU_SEND_BY_EMAIL]                     = "By email...";
            strings[LangKeys.MNU_SEND_BY_FTP]                       = "By ftp...";
            strings[LangKeys.MNU_OPTIONS]                           = "Options";
            strings[LangKeys.MNU_PASSWORD]                          = "Password";
            // The Help menu title is a single question mark in every language.
            strings[LangKeys.MNU_HELP]                              = "?";
            strings[LangKeys.MNU_TERMS]                             = "Terms and conditions";
            strings[LangKeys.MNU_PRIVACY]                           = "Privacy";
            strings[LangKeys.MNU_ABOUT]                             = "About {0}";
            strings[LangKeys.MNU_OPEN_NODE_FOLDER]                  = "Open folder";
            strings[LangKeys.MNU_OPEN_NODE_FILE]                    = "Extract and open file";
            strings[LangKeys.MNU_CONVERT_TO_ISO]                    = "Convert to ISO";
            strings[LangKeys.MNU_SEND_ARCHIVE]                      = "Send archive";
            strings[LangKeys.MNU_REGISTER_LICENSE]                  = "Register license...";
            strings[LangKeys.MNU_OPTIONS_GENERAL]                   = "General...";
            strings[LangKeys.MNU_CHECK_UPDATES]                     = "Check for update";


            strings[LangKeys.MAIN_FOLDER_UP]                        = "Folder Up";
            strings[LangKeys.MAIN_SELECTED_ITEMS]                   = "Selected items:";
            strings[LangKeys.MAIN_CURRENT_OPERATION_OPEN]           = "Opening archive...";
            strings[LangKeys.MAIN_CURRENT_OPERATION_RENAME]         = "Renaming file...";
            strings[LangKeys.MAIN_CURRENT_OPERATION_DELETE]         = "Deleting file...";
            strings[LangKeys.MAIN_DELETE_CONFIRM]                   = "Are you sure you want to delete the selected files or folders?";

            strings[LangKeys.COMMON_SHOW_PASSWORD]                  = "Show password";
            // COMMON_ entries are shared by several windows and use the same trailing {0}
            // convention as the menu captions.
            strings[LangKeys.COMMON_INSERT_PWD]                     = "Enter password{0}";
            strings[LangKeys.COMMON_ARCHIVE_NAME]                   = "Archive name{0}";
            strings[LangKeys.COMMON_ARCHIVE_FORMAT]                 = "Archive format{0}";
            strings[LangKeys.COMMON_COMPRESSION_LEVEL]              = "Compression level{0}";
            strings[LangKeys.COMMON_COMPRESSION_METHOD]             = "Compression method{0}";
            strings[LangKeys.COMMON_ENCRYPTION_METHOD]              = "Encryption method{0}";
            strings[LangKeys.COMMON_FOLDER]                         = "File folder";
            strings[LangKeys.COMMON_UNKNOWN_FILE]                   = "Unknown type file";
            strings[LangKeys.COMMON_UNKNOWN]                        = "Unknown";
            strings[LangKeys.COMMON_SFX]                            = "self-extractor";
            strings[LangKeys.COMMON_PRO]                            = "PRO";

            strings[LangKeys.DIALOG_MAKE_ARCHIVE]                   = "Create archive";
            strings[LangKeys.DIALOG_OPEN_ARCHIVE]                   = "Open archive";
            // The text before | is the description and {0} the pattern, in the FileDialog.Filter
            // format. An extra | in the description would break the pairing.
            strings[LangKeys.DIALOG_FILTER_ALL_ARCHIVES]            = "All archives|{0}";
            strings[LangKeys.DIALOG_FILTER_ALL_FILES]               = "All files|{0}";
            strings[LangKeys.DIALOG_ADD_FILES]                      = "Add files";
            strings[LangKeys.DIALOG_MAKE_ISO]                       = "Convert archive to ISO";

            strings[LangKeys.ADD_OR_OPEN_TITLE]                 = "What do you want to do?";
            strings[LangKeys.ADD_OR_OPEN_ADD]                   = "Create an archive";
            strings[LangKeys.ADD_OR_OPEN_OPEN]                  = "Open the archive";


            strings[LangKeys.SEND_ARCHIVE_BY_FTP]               = "Send archive by ftp";
            strings[LangKeys.SEND_ARCHIVE_BY_FTP_FINISHED]      = "Archive sent via FTP";
            strings[LangKeys.SEND_ARCHIVE_BY_FTP_ABORTED]       = "Sending archive through FTP stopped";

            strings[LangKeys.FTP_NEW_CONNECTION]                = "New connection";
            strings[LangKeys.FTP_SAVED_CONNECTIONS]             = "Saved connections:";
            strings[LangKeys.FTP_PROTOCOL]                      = "Protocol:";
            strings[LangKeys.FTP_ADDRESS]                       = "Server address:";
            strings[LangKeys.FTP_PORT]                          = "Port:";
            strings[LangKeys.FTP_REMOTE_FOLDER]                 = "Remote folder:";
            strings[LangKeys.FTP_USERNAME]                      = "User name:";
            strings[LangKeys.FTP_PASSWORD]                      = "Password:";
            strings[LangKeys.FTP_CONNECTION_NAME]               = "Connection name:";
            strings[LangKeys.FTP_PASSIVE_MODE]                  = "Passive mode:";
            strings[LangKeys.FTP_TESTING_CONNECTION]            = "Testing connection...";

            strings[LangKeys.OPTIONS_TITLE]                     = "Settings";
            strings[LangKeys.OPTIONS_LANGUAGE]                  = "Language";
            // Each language name is written in its own language, so it stays recognisable
            // whichever interface language is active.
            strings[LangKeys.OPTIONS_LANGUAGE_IT]               = "Italiano";
            strings[LangKeys.OPTIONS_LANGUAGE_EN]               = "English";
            strings[LangKeys.OPTIONS_FILE_ASSOCIATIONS]         = "File association";

            strings[LangKeys.OPTIONS_GENERAL]                   = "General options";
            strings[LangKeys.OPTIONS_DEFAULT_SAVE_PATH]         = "Default save folder for new archives:";
            strings[LangKeys.OPTIONS_DEFAULT_ARCHIVE_FORMAT]    = "Default archive format:";
            strings[LangKeys.OPTIONS_DEFAULT_COMPRESSION_LEVEL] = "Default compression level:";
            strings[LangKeys.OPTIONS_DEFAULT_COMPRESSION_METHOD]= "Default compression method:";

            strings[LangKeys.ERROR_DIALOG_TITLE]                = "Some errors occurred";
            strings[LangKeys.ERROR_DIALOG_FILENAME]             = "File";
            strings[LangKeys.ERROR_DIALOG_ERROR]                = "Error";

            // Self-Extractor strings
            strings[LangKeys.SFX_ABORT_UNZIP]                   = "Are you sure you want to abort the extraction?";
            // The self-extractor strings use named angle-bracket tokens that are replaced by name,
            // not {0}. Copy the token text exactly when translating.
            strings[LangKeys.SFX_CREATE_FOLDER]                 = "The folder '<DestinationFolder>' does not exist. Do you want to create it now?";
            strings[LangKeys.SFX_DESTINATION_FOLDER]            = "Select the folder in which to unzip the files";
            // <ErrorNumber> is replaced with the error code and can sit anywhere in the sentence.
            strings[LangKeys.SFX_ERROR]                         = "An error occurred (code <ErrorNumber>) during the extraction. One or more files have not been extracted correctly.";
            strings[LangKeys.SFX_ERROR_CREATING_FOLDER]         = "Unable to create the folder '<DestinationFolder>'.";
            // <DiskNumber> follows a literal #, so it displays as, for example, "disk #2".
            strings[LangKeys.SFX_INSERT_DISK]                   = "Please enter the disk #<DiskNumber>.";
            strings[LangKeys.SFX_INSERT_LAST_DISK]              = "This self-extractor archive is part of a multi-disk archive. Please insert the last disk.";
            strings[LangKeys.SFX_INTRODUCTION]                  = "Welcome to QuavoLix Self-Extractor. This program will extract some files on your computer.";
            strings[LangKeys.SFX_OVERWRITE]                     = "The file '<DestinationFile>' already exists. Do you want to overwrite it?";
            strings[LangKeys.SFX_PASSWORD]                      = "A password is required for the file:";
            strings[LangKeys.SFX_PROGRESS]                      = "Extracting the file:";
            strings[LangKeys.SFX_SUCCESS]                       = "All files have been extracted correctly.";
            strings[LangKeys.SFX_TXT_CURRENT_FOLDER]            = "Destination folder:";
            strings[LangKeys.SFX_TXT_PROGRESS_BAR]              = "Total progress:";
            strings[LangKeys.SFX_TXT_TITLE]                     = "QuavoLix Self-Extractor";
            strings[LangKeys.SFX_DEFAULT_ARCHIVE_NAME]              = "Archive";

            // The returned table must have the same keys as LangIt so that a lookup never depends
            // on the active language.
            return strings;
        }
    }
}
