/*
 * Supplies the English interface text by filling a new dictionary that maps LangKeys values to
 * display strings and returning it from the GetLang override. The entries fall into two blocks:
 * general application text (buttons, file grid columns, dialogs, progress, messages, menus, FTP
 * and options screens) and a separate block for the self-extractor. Many general strings carry
 * composite-format slots such as {0} or {1}. The self-extractor strings use angle-bracket tokens
 * instead, so each group needs the substitution its consumer applies.
 */
using System;
using System.Collections.Generic;

namespace QuavoLix.Classes.Languages
{
    /// <summary>
    /// Sealed subclass of Language, so this English table cannot be specialised further. A further
    /// language would follow the same pattern as its own class overriding GetLang.
    /// </summary>
    sealed class LangEn : Language
    {
        /// <summary>
        /// Builds the whole English table on every call: each line below writes one key, and the
        /// finished dictionary is returned as is. Nothing is looked up or validated here, so a
        /// LangKeys member that is never assigned is simply absent from the result.
        /// </summary>
        protected override Dictionary<LangKeys, string> GetLang()
        {

            // Entries are written through the indexer rather than Add, so assigning the same key
            // twice does not throw; the later line silently replaces the earlier text. Search for
            // a key before adding it to avoid an unnoticed overwrite.
            Dictionary<LangKeys, string> l = new Dictionary<LangKeys, string>();

            #region Generic
            
                //appl
                l[LangKeys.APP_TITLE] = "QuavoLix";
                // Second title form with one slot after the name and a separator; formatting it
                // with "X" yields "QuavoLix - X".
                l[LangKeys.APP_TITLE_2] = "QuavoLix - {0}";

                //buttons
                l[LangKeys.BTN_OK] = "Ok";
                l[LangKeys.BTN_CANCEL] = "Cancel";
                l[LangKeys.BTN_OVERWRITE] = "Overwrite";
                l[LangKeys.BTN_RENAME] = "Rename and keep both";
                l[LangKeys.BTN_IGNORE] = "Ignore";
                l[LangKeys.BTN_SKIP_FILE] = "Skip this file";
                l[LangKeys.BTN_CONTINUE] = "Continue";
                l[LangKeys.BTN_BROWSE] = "Browse";
                l[LangKeys.BTN_CLOSE] = "Close";
                l[LangKeys.BTN_PAUSE] = "Pause";
                l[LangKeys.BTN_SHOW_EXTRACTED_FILES] = "Close and show extracted files";
                l[LangKeys.BTN_CLOSE_AND_EMAIL] = "Close and send e-mail";
                // Takes one argument after the verb, so formatting with "X" gives "Build X";
                // showing it without formatting would display the literal braces.
                l[LangKeys.BTN_BUILD] = "Build {0}";
                l[LangKeys.BTN_FTP_TEST_CONNECTION] = "Test connection";
                l[LangKeys.BTN_FTP_SAVE_CONNECTION] = "Save connection";
                l[LangKeys.BTN_FTP_DELETE_CONNECTION] = "Delete connection";
                l[LangKeys.BTN_SEND_EMAIL] = "Send e-mail";
                l[LangKeys.BTN_SEND_FTP] = "Send by ftp";

                //filegrid column names
                l[LangKeys.FILEGRID_NAME] = "Name";
                l[LangKeys.FILEGRID_TYPE] = "Type";
                l[LangKeys.FILEGRID_SIZE] = "Size";
                l[LangKeys.FILEGRID_COMPRESSED_SIZE] = "Compressed size";
                // The three date columns (modification, creation, last access) are separate keys,
                // so each header can be worded on its own.
                l[LangKeys.FILEGRID_LAST_MODIFICATION_DATE] = "Last modify";
                l[LangKeys.FILEGRID_CREATION_DATE] = "Creation date";
                l[LangKeys.FILEGRID_LAST_ACCESS_DATE] = "Last access";
                l[LangKeys.FILEGRID_METHOD] = "Method";
                l[LangKeys.FILEGRID_FOLDERS] = "Folders";
                l[LangKeys.FILEGRID_FILES] = "Files";
                l[LangKeys.FILEGRID_COMMENTS] = "Comment";

                //splash
                l[LangKeys.SPLASH_INSERT_EMAIL] = "Insert your e-mail address";
                l[LangKeys.SPLASH_OPTIONAL] = "(optional)";
                l[LangKeys.SPLASH_WELCOME] = "Welcome on {0}";
                // Uses two slots, {0} and {1}. A String.Format call on this text must pass at
                // least two arguments, or it throws FormatException.
                l[LangKeys.SPLASH_TERMS1] = "Clicking on {0} button, i confirm that I have read and i agree to the {1}";
                l[LangKeys.SPLASH_TERMS2] = "terms and conditions of service";
                // The {0} slot sits inside the sentence, so a translation must place it where the
                // inserted phrase still reads correctly.
                l[LangKeys.SPLASH_PRIVACY1] = "I authorise the {0} for commercial purposes";
                l[LangKeys.SPLASH_PRIVACY2] = "use of my personal data";

                //new folder dialog
                l[LangKeys.NEWFOLDER_MAKE_FOLDER] = "Make new folder";
                l[LangKeys.NEWFOLDER_FOLDER_NAME] = "Insert folder name";

                //overwrite prompt dialog
                l[LangKeys.OWWPROMPT_TITLE] = "The file already exist, do you want to overwrite it?";
                l[LangKeys.OWWPROMPT_OLD_FILE] = "Original file";
                l[LangKeys.OWWPROMPT_NEW_FILE] = "New file";
                l[LangKeys.OWWPROMPT_APPLY_TO_ALL] = "Apply to all files";

                //password dialog
                l[LangKeys.PWD_SUBTITLE] = "Password{0}";
                l[LangKeys.PWD_SUBTITLE2] = "Insert new password";
                

                //progress
                l[LangKeys.PROGRESS_EXTRACTING] = "Extracting archive...";
                l[LangKeys.PROGRESS_EXTRACTION_FINISHED] = "Extraction completed";
                l[LangKeys.PROGRESS_EXTRACTION_ABORTED] = "Extraction aborted";
                l[LangKeys.PROGRESS_COMPRESSING] = "Compressing archive...";
                l[LangKeys.PROGRESS_COMPRESSION_FINISHED] = "Compression completed";
                l[LangKeys.PROGRESS_COMPRESSION_ABORTED] = "Compression aborted";
                // These progress labels end in a colon and hold no slot, so any figure shown
                // beside them is supplied separately.
                l[LangKeys.PROGRESS_CURRENT_FILE] = "Current file:";
                l[LangKeys.PROGRESS_ELAPSED_TIME] = "Elapsed time:";
                l[LangKeys.PROGRESS_REMAINING_TIME] = "Remaining time:";
                l[LangKeys.PROGRESS_EXTRACTED_FILES] = "Files extracted:";
                l[LangKeys.PROGRESS_COMPRESSED_FILES] = "Files compressed:";
                l[LangKeys.PROGRESS_SPEED] = "Speed:";
                l[LangKeys.PROGRESS_TOTAL_SIZE] = "Total size:";
                l[LangKeys.PROGRESS_PROCESSED_SIZE] = "Processed:";
                l[LangKeys.PROGRESS_ERRORS] = "Errors:";
                l[LangKeys.PROGRESS_MAKING_ISO] = "Building ISO...";
                l[LangKeys.PROGRESS_MAKE_ISO_FINISHED] = "ISO built successfully";
                l[LangKeys.PROGRESS_MAKE_ISO_ABORTED] = "ISO build aborted";
                l[LangKeys.PROGRESS_TOTAL_FILES] = "Total files:";
                l[LangKeys.PROGRESS_REBUILDING_ARCHIVE] = "Rebuilding archive...";
                l[LangKeys.PROGRESS_DROPPING_FILES] = "Moving extracted files ...";

                //messages
                l[LangKeys.MSG_OPERATION_ABORT] = "Abort current operation?";
                l[LangKeys.MSG_OPERATION_ERROR_EXTRACT] = "An error occurred while extracting files";
                l[LangKeys.MSG_OPERATION_ERROR_COMPRESS] = "An error occurred while compressing files";
                l[LangKeys.MSG_INSERT_VALID_FILENAME] = "Insert a valid path";
                // The literal \r\n is a carriage return plus line feed, so this message always
                // breaks onto two lines. Messages without it leave line wrapping to whatever
                // displays them.
                l[LangKeys.MSG_TEMP_ARCHIVE] = "An other archive was found inside select archive,\r\ndo you want extract it in a temp folder and open it?";
                l[LangKeys.MSG_NO_VALID_ARCHIVE] = "Selected file is not a valid archive!";
                l[LangKeys.MSG_WRONG_PASSWORD] = "Wrong password!";
                l[LangKeys.MSG_RENAME_ERROR] = "An error occurred while renaming the file or folder selected";
                l[LangKeys.MSG_DELETE_ERROR] = "An error occurred while deleting the file or folder selected";
                l[LangKeys.MSG_SELECT_SOME_FILE] = "Select at least one file";
                // Also breaks with \r\n. It differs from MSG_MISSING_VOLUME_EXTRACT below, which
                // is a single line worded for extraction.
                l[LangKeys.MSG_MISSING_VOLUME_OPEN] = "An error occurred while opening multipart archive.\r\nOne or more part is missing";
                l[LangKeys.MSG_OVERWRITE_FILE] = "Selected file already exist, do you want to overwrite it?";
                l[LangKeys.MSG_DIRECTORY_NO_PERMISSION] = "The current user does not have the privileges required to create the archive into selected folder";
                l[LangKeys.MSG_INVALID_EMAIL] = "Please insert a valid e-mail";
                l[LangKeys.MSG_MISSING_VOLUME_EXTRACT] = "One or more parts of multipart archive are missing";
                l[LangKeys.MSG_GENERIC_ERROR] = "Generic error";
                l[LangKeys.MSG_UNABLE_TO_ADD_FILES] = "Cannot add files to this archive";
                l[LangKeys.MSG_PATH_TOO_LONG] = "Path or filename too long";
                l[LangKeys.MSG_UNSUPPORTED_METHOD] = "Unsupported compression method";
                l[LangKeys.MSG_PRIVACY_UNCHECKED] = "You must authorise the use of your personal data";
                l[LangKeys.MSG_CANT_ADD_ARCHIVE_ITSELF] = "Cannot add the file that represents the ZIP archive itself";
                // One slot, in the middle of the sentence; formatting with "a.txt" gives "The file
                // a.txt was changed from an external application".
                l[LangKeys.MSG_FILE_CHANGED] = "The file {0} was changed from an external application";
                l[LangKeys.MSG_PATH_NOT_VALID] = "Filename contains invalid characters";
                l[LangKeys.MSG_CRC_ERROR_OR_WRONG_PASSWORD] = "File CRC error or wrong password";
                l[LangKeys.MSG_DIRECTORY_NO_PERMISSION_EXTRACT_ALL] = "The current user does not have the privileges required to extract the archive into selected folder";
                // Ends in a question, unlike the plain statement in the previous key, so the two
                // keys belong to prompts that expect different answers.
                l[LangKeys.MSG_DIRECTORY_NO_PERMISSION_EXTRACT_FILES] = "The current user does not have the privileges required to extract the archive into selected folder, but it's possible to create a subfolder and then extract the archive in it. Do you want to continue?";
                l[LangKeys.MSG_UNABLE_TO_CREATE_FOLDER] = "Cannot create the subfolder";
                l[LangKeys.MSG_RENAME_ERROR_NAME_ALREADY_EXISTS] = "An error occurred while renaming the file or folder selected: the inserted name already exists";
                l[LangKeys.MSG_RENAME_ERROR_INVALID_NAME] = "An error occurred while renaming the file or folder selected: invalid name";
                l[LangKeys.MSG_READ_ARCHIVE_ABORTED] = "Archive opening aborted";
                l[LangKeys.MSG_UNAUTHORIZED_ACCESS] = "Unauthorized access";
                l[LangKeys.MSG_CANT_CREATE_FILE] = "File could not be created";
                l[LangKeys.MSG_WRITE_FILE_ERROR] = "File write error";
                l[LangKeys.MSG_SHARE_VIOLATION_ERROR] = "The process cannot access the file because it is being used by another process.";
                // Single slot followed by a period; formatting with "a.txt" gives "File a.txt not
                // found.".
                l[LangKeys.MSG_FILE_NOT_EXISTS_ERROR] = "File {0} not found.";
                l[LangKeys.MSG_DIRECTORY_NOT_FOUND] = "Destination folder not found";
                l[LangKeys.MSG_DRAG_AND_DROP_ERROR] = "Drag and drop error";
                // These four purchase messages all end with a question, so they pair with a dialog
                // that offers a yes/no choice.
                l[LangKeys.MSG_BUY_PRO_TO_USE_THIS_COMPRESSION_METHOD] = "Buy pro version to use this compression method, do you want to do now?";
                l[LangKeys.MSG_BUY_PRO_TO_USE_ARCHIVE_SPLIT] = "Buy pro version to use archive splitting, do you want to do now?";
                l[LangKeys.MSG_BUY_PRO_TO_SEND_BY_FTP] = "Buy pro version to use archive send by ftp, do you want to do now?";
                l[LangKeys.MSG_BUY_PRO_TO_CONVERT_TO_ISO] = "Buy pro version to convert archives to ISO, do you want to do now?";
                l[LangKeys.MSG_FTP_INVALID_ADDRESS] = "Insert a valid ftp address";
                // States the port range 1 to 65535, which is the full range of TCP port numbers.
                // The text only describes the range; it does not check it.
                l[LangKeys.MSG_FTP_INVALID_PORT] = "Insert a valid ftp port (between 1 and 65535)";
                l[LangKeys.MSG_FTP_CONNECTION_OK] = "Connection Ok";
                l[LangKeys.MSG_FTP_CONNECTION_KO] = "Connection Ko";
                // Same result as the previous key, with one slot for the error; formatting with 5
                // gives "Connection Ko (Error 5)".
                l[LangKeys.MSG_FTP_CONNECTION_KO_ERROR] = "Connection Ko (Error {0})";
                // FTP and SFTP errors have separate templates, each with one slot followed by a
                // period.
                l[LangKeys.MSG_FTP_ERROR] = "Ftp error {0}.";
                l[LangKeys.MSG_SFTP_ERROR] = "Sftp error {0}.";
                l[LangKeys.MSG_FTP_ERROR_INVALID_ADDRESS] = "Invalid server name";
                l[LangKeys.MSG_NO_FREE_SPACE_FOR_EXTRACT] = "Not enough free space to proceed with the extraction";

                //newarchive form
                l[LangKeys.NEWARCHIVE_TITLE] = "New archive properties";
                l[LangKeys.NEWARCHIVE_TITLE_ADD_FILES] = "New files or folders properties";
                l[LangKeys.NEWARCHIVE_SPLIT] = "Split file:";
                l[LangKeys.NEWARCHIVE_CUSTOM_SPLIT_SIZE] = "Custom size:";
                l[LangKeys.NEWARCHIVE_PRESERVE_DIRECTORY] = "Preserve folders structure";
                l[LangKeys.NEWARCHIVE_CRYPT] = "Encrypting";
                l[LangKeys.NEWARCHIVE_ENCRYPT_HEADERS] = "Encrypt also files name";
                // The dictionary is keyed, so the order of these level captions here does not set
                // the order of any list built from them.
                l[LangKeys.NEWARCHIVE_CMB_CL_NONE] = "None";
                l[LangKeys.NEWARCHIVE_CMB_CL_FASTER] = "Faster";
                l[LangKeys.NEWARCHIVE_CMB_CL_FAST] = "Fast";
                l[LangKeys.NEWARCHIVE_CMB_CL_NORMAL] = "Normal";
                l[LangKeys.NEWARCHIVE_CMB_CL_MAX] = "Max";
                l[LangKeys.NEWARCHIVE_CMB_CL_ULTRA] = "Ultra";
                l[LangKeys.NEWARCHIVE_CMB_CL_OPTIMIZED] = "Optimized";
                // Split choices are Disabled or Custom; the custom value is entered under the
                // NEWARCHIVE_CUSTOM_SPLIT_SIZE label.
                l[LangKeys.NEWARCHIVE_CMB_SPLIT_DISABLED] = "Disabled";
                l[LangKeys.NEWARCHIVE_CMB_SPLIT_CUSTOM] = "Custom";

                //menu
                l[LangKeys.MNU_FILE] = "File";
                // Menu captions with a trailing {0} take appended text with no space before it.
                // Captions without a slot, such as Rename..., already include their ellipsis.
                l[LangKeys.MNU_NEW_ARCHIVE] = "New archive{0}";
                l[LangKeys.MNU_OPEN_ARCHIVE] = "Open archive{0}";
                l[LangKeys.MNU_EXIT] = "Exit";
                l[LangKeys.MNU_ACTIONS] = "Actions";
                l[LangKeys.MNU_ADD_FILES] = "Add files{0}";
                l[LangKeys.MNU_ADD_FOLDER] = "Add folder{0}";
                l[LangKeys.MNU_MAKE_FOLDER] = "Make folder{0}";
                l[LangKeys.MNU_EXTRACT] = "Extract{0}";
                l[LangKeys.MNU_RENAME] = "Rename...";
                l[LangKeys.MNU_DELETE] = "Delete";
                l[LangKeys.MNU_SEND_BY_EMAIL] = "By e-mail...";
                l[LangKeys.MNU_SEND_BY_FTP] = "By ftp...";
                l[LangKeys.MNU_OPTIONS] = "Options";
                l[LangKeys.MNU_PASSWORD] = "Password";
                // The help menu caption is a single question mark rather than a word.
                l[LangKeys.MNU_HELP] = "?";
                l[LangKeys.MNU_TERMS] = "Terms and conditions";
                l[LangKeys.MNU_PRIVACY] = "Privacy";
                // Keeps a space before the slot, unlike the other menu entries, so the inserted
                // text appears as a separate word.
                l[LangKeys.MNU_ABOUT] = "About {0}";
                l[LangKeys.MNU_OPEN_NODE_FOLDER] = "Open folder";
                l[LangKeys.MNU_OPEN_NODE_FILE] = "Extract and open file";
                l[LangKeys.MNU_CONVERT_TO_ISO] = "Convert to ISO";
                l[LangKeys.MNU_SEND_ARCHIVE] = "Send archive";
                l[LangKeys.MNU_REGISTER_LICENSE] = "Register license...";
                l[LangKeys.MNU_OPTIONS_GENERAL] = "General...";
                l[LangKeys.MNU_CHECK_UPDATES] = "Check for updates";

                //main form
                l[LangKeys.MAIN_FOLDER_UP] = "Folder up";
                l[LangKeys.MAIN_SELECTED_ITEMS] = "Selected items:";
                // Status texts for long main-form operations end in "..." while the operation
                // runs.
                l[LangKeys.MAIN_CURRENT_OPERATION_OPEN] = "Archive opening...";
                l[LangKeys.MAIN_CURRENT_OPERATION_RENAME] = "Renaming file(s)...";
                l[LangKeys.MAIN_CURRENT_OPERATION_DELETE] = "Deleting file(s)...";
                l[LangKeys.MAIN_DELETE_CONFIRM] = "Are you sure to delete selected file(s) or folder(s) from current archive?";

                //common
                l[LangKeys.COMMON_SHOW_PASSWORD] = "Show password";
                // The COMMON labels keep the slot-after-word rule, so anything appended follows
                // the word directly.
                l[LangKeys.COMMON_INSERT_PWD] = "Insert password{0}";
                l[LangKeys.COMMON_ARCHIVE_NAME] = "Archive name{0}";
                l[LangKeys.COMMON_ARCHIVE_FORMAT] = "Archive format{0}";
                l[LangKeys.COMMON_COMPRESSION_LEVEL] = "Compression level{0}";
                l[LangKeys.COMMON_COMPRESSION_METHOD] = "Compression method{0}";
                l[LangKeys.COMMON_ENCRYPTION_METHOD] = "Encryption method{0}";
                l[LangKeys.COMMON_FOLDER] = "Folder";
                l[LangKeys.COMMON_UNKNOWN_FILE] = "Unknown file";
                l[LangKeys.COMMON_UNKNOWN] = "Unknown";
                // Stored in lower case because it is a fragment, not a full label.
                l[LangKeys.COMMON_SFX] = "self extractor";
                l[LangKeys.COMMON_PRO] = "PRO";

                //dialog
                l[LangKeys.DIALOG_MAKE_ARCHIVE] = "Make archive";
                l[LangKeys.DIALOG_OPEN_ARCHIVE] = "Open archive";
                // The pipe character is part of the value. A translation should change only the
                // text before it and keep "|{0}" unchanged.
                l[LangKeys.DIALOG_FILTER_ALL_ARCHIVES] = "All archives|{0}";
                l[LangKeys.DIALOG_FILTER_ALL_FILES] = "All files|{0}";
                l[LangKeys.DIALOG_ADD_FILES] = "Add files";
                l[LangKeys.DIALOG_MAKE_ISO] = "Convert archive to ISO";

                // Title and two choices for asking whether a dropped or opened file should be
                // added to an archive or opened as one.
                l[LangKeys.ADD_OR_OPEN_TITLE] = "What do you want to do?";
                l[LangKeys.ADD_OR_OPEN_ADD] = "Add file to current (or new) archive";
                l[LangKeys.ADD_OR_OPEN_OPEN] = "Open archive";

                // Sending by FTP follows the same three-text pattern as the progress operations:
                // running, finished and aborted.
                l[LangKeys.SEND_ARCHIVE_BY_FTP] = "Send archive by ftp";
                l[LangKeys.SEND_ARCHIVE_BY_FTP_FINISHED] = "Send archive by ftp finished";
                l[LangKeys.SEND_ARCHIVE_BY_FTP_ABORTED] = "Send archive by ftp aborted";

                // The connection form labels end in a colon and take no slot.
                l[LangKeys.FTP_NEW_CONNECTION] = "New connection";
                l[LangKeys.FTP_SAVED_CONNECTIONS] = "Saved connections:";
                l[LangKeys.FTP_PROTOCOL] = "Protocol:";
                l[LangKeys.FTP_ADDRESS] = "Server address:";
                l[LangKeys.FTP_PORT] = "Port:";
                l[LangKeys.FTP_REMOTE_FOLDER] = "Remote folder:";
                l[LangKeys.FTP_USERNAME] = "Username:";
                l[LangKeys.FTP_PASSWORD] = "Password:";
                l[LangKeys.FTP_CONNECTION_NAME] = "Connection name:";
                l[LangKeys.FTP_PASSIVE_MODE] = "Passive mode:";
                l[LangKeys.FTP_TESTING_CONNECTION] = "Testing connection...";

                // Settings screen texts; the default-value labels end in a colon like the other
                // form labels.
                l[LangKeys.OPTIONS_TITLE] = "Settings";
                l[LangKeys.OPTIONS_LANGUAGE] = "Language";
                // Each language option keeps its own native name, so these two labels stay the
                // same in every language table.
                l[LangKeys.OPTIONS_LANGUAGE_IT] = "Italiano";
                l[LangKeys.OPTIONS_LANGUAGE_EN] = "English";
                l[LangKeys.OPTIONS_FILE_ASSOCIATIONS] = "File associations";
                l[LangKeys.OPTIONS_GENERAL] = "General options";
                l[LangKeys.OPTIONS_DEFAULT_SAVE_PATH] = "New archives default folder:";
                l[LangKeys.OPTIONS_DEFAULT_ARCHIVE_FORMAT] = "Default new archives format:";
                l[LangKeys.OPTIONS_DEFAULT_COMPRESSION_LEVEL] = "Default new archives compression level:";
                l[LangKeys.OPTIONS_DEFAULT_COMPRESSION_METHOD] = "Default new archives compression method:";

                // Title and column headers of the dialog that lists per-file errors.
                l[LangKeys.ERROR_DIALOG_TITLE] = "Some errors are occurred";
                l[LangKeys.ERROR_DIALOG_FILENAME] = "File";
                l[LangKeys.ERROR_DIALOG_ERROR] = "Error";
                #endregion
            #region SFX
                    // Self-extractor block. None of these strings uses {0}; any values are marked
                    // with angle-bracket tokens instead.
                    l[LangKeys.SFX_ABORT_UNZIP] = "Are you sure you want to abort the unzipping process?";
                    // String.Format leaves <DestinationFolder> untouched, so the token must be
                    // replaced by other means. Translations must keep it character for character.
                    l[LangKeys.SFX_CREATE_FOLDER] = "Folder '<DestinationFolder>' does not exist. Do you want to create it?";
                    l[LangKeys.SFX_DESTINATION_FOLDER] = "Select the folder where you want to unzip the files to.";
                    // <ErrorNumber> is another angle-bracket token, not a format slot; braces
                    // added to this text would not be filled.
                    l[LangKeys.SFX_ERROR] = "An error occured while unzipping. One or more files were not succesfully unzipped. The error code is <ErrorNumber>.";
                    l[LangKeys.SFX_ERROR_CREATING_FOLDER] = "Unable to create folder '<DestinationFolder>'.";
                    // The disk number token follows a literal "#", so replacing it with 2 reads
                    // "Please insert disk #2.".
                    l[LangKeys.SFX_INSERT_DISK] = "Please insert disk #<DiskNumber>.";
                    l[LangKeys.SFX_INSERT_LAST_DISK] = "This self-extracting zip file is part of a multidisk zip file. Please insert the last disk of the set.";
                    // The product name is written directly into the text rather than supplied
                    // through a slot, so renaming the product means editing this line and the
                    // title below.
                    l[LangKeys.SFX_INTRODUCTION] = "Welcome to the QuavoLix Self-Extractor. This program will unzip some files onto your system.";
                    l[LangKeys.SFX_OVERWRITE] = "The file '<DestinationFile>' already exists. Do you want to overwrite it?";
                    l[LangKeys.SFX_PASSWORD] = "A password is required for file:";
                    l[LangKeys.SFX_PROGRESS] = "Unzipping file:";
                    l[LangKeys.SFX_SUCCESS] = "All files were successfully unzipped.";
                    l[LangKeys.SFX_TXT_CURRENT_FOLDER] = "Current destination folder:";
                    l[LangKeys.SFX_TXT_PROGRESS_BAR] = "Overall progress:";
                    l[LangKeys.SFX_TXT_TITLE] = "The QuavoLix Self-Extractor";
                    // Plain default name with no token or slot.
                    l[LangKeys.SFX_DEFAULT_ARCHIVE_NAME] = "Archive";
            #endregion

            // A new dictionary is created on each call, so changes a caller makes to the returned
            // table do not affect later calls.
            return l;
        }
    }
}
