/*
 * Supplies Italian text for the LangKeys values it sets, by filling a new dictionary from key to
 * string and returning it through the protected GetLang override. The entries are grouped by key
 * prefix (buttons, file grid columns, splash, dialogs, progress, messages, menus, FTP, options and
 * self-extractor). Lookup is by key alone, so the grouping and order have no effect on the result.
 * Some values contain composite-format items such as {0} or {1} that a caller must fill. The
 * self-extractor block uses angle-bracket tokens instead. The class keeps no state, and each call
 * builds and returns a separate dictionary.
 */
using System.Collections.Generic;

namespace QuavoLix.Classes.Languages
{
    /// <summary>
    /// Lingua italiana
    /// </summary>
    internal sealed class LangIt : Language
    {
        /// <summary>
        /// Ottieni le stringhe contenute nel dizionario grezzo
        /// </summary>
        /// <returns>Dizionario tra le chiavi e le stringhe associate</returns>
        protected override Dictionary<LangKeys, string> GetLang()
        {
            // The dictionary is created inside the method on each call, so a caller that changes
            // the returned instance does not affect what the next call returns. Writes below use
            // the indexer rather than Add. If the same key were assigned twice, the later text
            // would silently replace the earlier one instead of throwing ArgumentException.
            Dictionary<LangKeys, string> strings = new Dictionary<LangKeys, string>();

            // Keys absent from this method are simply not in the dictionary. Reading one with the
            // indexer throws KeyNotFoundException, while TryGetValue returns false.
            strings[LangKeys.APP_TITLE]                         = "QuavoLix";
            // {0} is a composite-format item, so this value needs one argument when formatted. For
            // example, string.Format with the argument "a.zip" gives "QuavoLix - a.zip".
            // Formatting it with no argument throws FormatException.
            strings[LangKeys.APP_TITLE_2]                       = "QuavoLix - {0}";
            strings[LangKeys.BTN_OK]                            = "Ok";
            strings[LangKeys.BTN_CANCEL]                        = "Annulla";
            strings[LangKeys.BTN_OVERWRITE]                     = "Sovrascrivi";
            // The key name reads as rename, but the Italian text offers to keep both files. Any
            // screen that shows this key displays that wording, whatever the key name suggests.
            strings[LangKeys.BTN_RENAME]                        = "Mantieni entrambi";
            strings[LangKeys.BTN_IGNORE]                        = "Ignora";
            strings[LangKeys.BTN_SKIP_FILE]                     = "Salta questo file";
            strings[LangKeys.BTN_CONTINUE]                      = "Continua";
            strings[LangKeys.BTN_BROWSE]                        = "Sfoglia";
            strings[LangKeys.BTN_CLOSE]                         = "Chiudi";
            strings[LangKeys.BTN_PAUSE]                         = "Pausa";
            strings[LangKeys.BTN_SHOW_EXTRACTED_FILES]          = "Chiudi e mostra i file estratti";
            strings[LangKeys.BTN_CLOSE_AND_EMAIL]               = "Chiudi ed invia email";
            // Here {0} sits after a space and fills the object of the verb. With the argument "X"
            // the result is "Genera X".
            strings[LangKeys.BTN_BUILD]                         = "Genera {0}";
            strings[LangKeys.BTN_FTP_TEST_CONNECTION]           = "Test connessione";
            strings[LangKeys.BTN_FTP_SAVE_CONNECTION]           = "Salva connessione";
            strings[LangKeys.BTN_FTP_DELETE_CONNECTION]         = "Elimina connessione";
            strings[LangKeys.BTN_SEND_EMAIL]                    = "Invia e-mail";
            strings[LangKeys.BTN_SEND_FTP]                      = "Invia con ftp";

            // These values are column headers for the file grid. They contain no format items, so
            // they can be shown as they stand without formatting.
            strings[LangKeys.FILEGRID_NAME]                     = "Nome";
            strings[LangKeys.FILEGRID_TYPE]                     = "Tipo";
            strings[LangKeys.FILEGRID_SIZE]                     = "Dimensione";
            strings[LangKeys.FILEGRID_COMPRESSED_SIZE]          = "Dimensione compressa";
            strings[LangKeys.FILEGRID_LAST_MODIFICATION_DATE]   = "Ultima modifica";
            strings[LangKeys.FILEGRID_CREATION_DATE]            = "Data creazione";
            strings[LangKeys.FILEGRID_LAST_ACCESS_DATE]         = "Ultimo accesso";
            strings[LangKeys.FILEGRID_METHOD]                   = "Metodo";
            strings[LangKeys.FILEGRID_FOLDERS]                  = "Cartelle";
            strings[LangKeys.FILEGRID_FILES]                    = "File";
            strings[LangKeys.FILEGRID_COMMENTS]                 = "Commento";

            // The splash texts that follow include two pairs, TERMS1/TERMS2 and PRIVACY1/PRIVACY2.
            // In each pair the second value is written to fit into the first value's format item,
            // as the Italian grammar of the two halves shows.
            strings[LangKeys.SPLASH_INSERT_EMAIL]               = "Inserisci la tua email";
            strings[LangKeys.SPLASH_OPTIONAL]                   = "(opzionale)";
            strings[LangKeys.SPLASH_WELCOME]                    = "Benvenuto su {0}";
            // This value needs two arguments, {0} and {1}. Passing only one to string.Format
            // throws FormatException. The trailing space after {1} is part of the stored value and
            // carries into any formatted result.
            strings[LangKeys.SPLASH_TERMS1]                     = "Cliccando su {0} confermo di aver letto ed accettato i {1} ";
            strings[LangKeys.SPLASH_TERMS2]                     = "termini e condizioni del servizio";
            // This value needs one argument. The preposition "al" before {0} agrees with PRIVACY2,
            // which starts with the masculine noun "trattamento". Changing either half can break
            // the grammar of the joined sentence.
            strings[LangKeys.SPLASH_PRIVACY1]                   = "Acconsento al {0} per finalità commerciali";
            strings[LangKeys.SPLASH_PRIVACY2]                   = "trattamento dei miei dati personali";

            strings[LangKeys.NEWFOLDER_MAKE_FOLDER]             = "Crea nuova cartella";
            strings[LangKeys.NEWFOLDER_FOLDER_NAME]             = "Inserisci il nome della cartella";

            // The OWWPROMPT entries label the overwrite prompt. The file-conflict choices
            // themselves come from the BTN_OVERWRITE, BTN_RENAME, BTN_IGNORE and BTN_SKIP_FILE
            // keys above.
            strings[LangKeys.OWWPROMPT_TITLE]                   = "Il file già esiste, vuoi sovrascriverlo?";
            strings[LangKeys.OWWPROMPT_OLD_FILE]                = "File originale";
            strings[LangKeys.OWWPROMPT_NEW_FILE]                = "File nuovo";
            strings[LangKeys.OWWPROMPT_APPLY_TO_ALL]            = "Applica a tutti i file";

            // Here {0} follows the word with no space, so the argument is appended directly. For
            // example, "X" gives "PasswordX", and an empty string gives just "Password".
            strings[LangKeys.PWD_SUBTITLE]                      = "Password{0}";
            strings[LangKeys.PWD_SUBTITLE2]                     = "Inserisci una nuova password";

            // Progress texts come in groups of three per operation: running, finished and aborted.
            // This applies to extraction, compression and ISO creation. A new operation would need
            // a key for each of the three states.
            strings[LangKeys.PROGRESS_EXTRACTING]               = "Estrazione archivio in corso...";
            strings[LangKeys.PROGRESS_EXTRACTION_FINISHED]      = "Estrazione terminata";
            strings[LangKeys.PROGRESS_EXTRACTION_ABORTED]       = "Estrazione interrotta";
            strings[LangKeys.PROGRESS_COMPRESSING]              = "Compressione archivio in corso...";
            strings[LangKeys.PROGRESS_COMPRESSION_FINISHED]     = "Compressione terminata";
            strings[LangKeys.PROGRESS_COMPRESSION_ABORTED]      = "Compressione interrotta";
            strings[LangKeys.PROGRESS_CURRENT_FILE]             = "File attuale:";
            strings[LangKeys.PROGRESS_ELAPSED_TIME]             = "Tempo trascorso:";
            strings[LangKeys.PROGRESS_REMAINING_TIME]           = "Tempo rimanente:";
            strings[LangKeys.PROGRESS_EXTRACTED_FILES]          = "File estratti:";
            strings[LangKeys.PROGRESS_COMPRESSED_FILES]         = "File compressi";
            strings[LangKeys.PROGRESS_SPEED]                    = "Velocità:";
            strings[LangKeys.PROGRESS_TOTAL_SIZE]               = "Dimensione totale:";
            strings[LangKeys.PROGRESS_PROCESSED_SIZE]           = "Elaborato:";
            strings[LangKeys.PROGRESS_ERRORS]                   = "Errori:";
            strings[LangKeys.PROGRESS_MAKING_ISO]               = "Creazione ISO in corso...";
            strings[LangKeys.PROGRESS_MAKE_ISO_FINISHED]        = "Creazione ISO completata";
            strings[LangKeys.PROGRESS_MAKE_ISO_ABORTED]         = "Creazione ISO interrotta";
            strings[LangKeys.PROGRESS_TOTAL_FILES]              = "File totali:";
            strings[LangKeys.PROGRESS_REBUILDING_ARCHIVE]       = "Ricostruzione archivio in corso...";
            strings[LangKeys.PROGRESS_DROPPING_FILES]           = "Spostamento file estratti in corso...";

            // Most of these MSG values are complete sentences with no format items. Only those
            // containing {0} need an argument when formatted.
            strings[LangKeys.MSG_OPERATION_ABORT]               = "Vuoi interrompere l'operazione in corso?";
            strings[LangKeys.MSG_OPERATION_ERROR_EXTRACT]       = "Errore durante l'estrazione dei file";
            strings[LangKeys.MSG_OPERATION_ERROR_COMPRESS]      = "Errore durante l'aggiunta dei file";
            strings[LangKeys.MSG_INSERT_VALID_FILENAME]         = "Inserire un percorso valido";
            // The embedded \r\n is a literal carriage return and line feed, so the text always
            // shows on two lines wherever it is displayed.
            strings[LangKeys.MSG_TEMP_ARCHIVE]                  = "Dentro l'archivio selezionato è stato rilevato un altro archivio,\r\nvuoi estrarlo in una cartella temporanea ed aprirlo?";
            strings[LangKeys.MSG_NO_VALID_ARCHIVE]              = "Il file selezionato non è un archivio valido!";
            strings[LangKeys.MSG_WRONG_PASSWORD]                = "Password errata!";
            strings[LangKeys.MSG_RENAME_ERROR]                  = "Impossibile rinominare il file o la cartella selezionata";
            strings[LangKeys.MSG_DELETE_ERROR]                  = "Impossibile cancellare il file o la cartella selezionata";
            strings[LangKeys.MSG_SELECT_SOME_FILE]              = "Selezionare almeno un file";
            // Like MSG_TEMP_ARCHIVE, this value holds a \r\n break between its first sentence and
            // its second line.
            strings[LangKeys.MSG_MISSING_VOLUME_OPEN]           = "Errore durante l'apertura dell'archivio multiparte.\r\nUna o più parti mancanti";
            strings[LangKeys.MSG_OVERWRITE_FILE]                = "Il file selezionato già esiste, vuoi sovrascriverlo?";
            strings[LangKeys.MSG_DIRECTORY_NO_PERMISSION]       = "L'utente corrente non dispone dei privilegi necessari per creare l'archivio nella cartella selezionata";
            strings[LangKeys.MSG_INVALID_EMAIL]                 = "Inserire una email valida";
            strings[LangKeys.MSG_MISSING_VOLUME_EXTRACT]        = "Impossibile trovare una o più parti dell'archivio multiparte";
            strings[LangKeys.MSG_GENERIC_ERROR]                 = "Errore generico";
            strings[LangKeys.MSG_UNABLE_TO_ADD_FILES]           = "Impossibile aggiungere file a questo archivio";
            strings[LangKeys.MSG_PATH_TOO_LONG]                 = "Percorso o nome file troppo lungo";
            strings[LangKeys.MSG_UNSUPPORTED_METHOD]            = "Metodo di compressione non supportato";
            strings[LangKeys.MSG_PRIVACY_UNCHECKED]             = "E' necessario acconsentire al trattamento dei dati personali";
            strings[LangKeys.MSG_CANT_ADD_ARCHIVE_ITSELF]       = "Impossibile aggiungere all'archvio l'archivio stesso";
            // {0} stands mid-sentence before the verb. With the argument "a.txt" the result is "Il
            // file a.txt è stato rinominato o eliminato da un'applicazione esterna".
            strings[LangKeys.MSG_FILE_CHANGED]                  = "Il file {0} è stato rinominato o eliminato da un'applicazione esterna";
            strings[LangKeys.MSG_PATH_NOT_VALID]                = "Il file contiene caratteri non validi";
            strings[LangKeys.MSG_CRC_ERROR_OR_WRONG_PASSWORD]   = "File corrotto o password errata";
            strings[LangKeys.MSG_DIRECTORY_NO_PERMISSION_EXTRACT_ALL]   = "L'utente corrente non dispone dei privilegi necessari per estrarre l'archivio nella cartella selezionata";
            // This message ends with a question, unlike the EXTRACT_ALL text just above. The two
            // keys therefore carry different wording even though they open with the same sentence.
            strings[LangKeys.MSG_DIRECTORY_NO_PERMISSION_EXTRACT_FILES]     = "L'utente corrente non dispone dei privilegi necessari per estrarre l'archivio nella cartella selezionata, ma è possibile creare una sottocartella ed estrarre l'archivio al suo interno. Vuoi procedere?";
            strings[LangKeys.MSG_UNABLE_TO_CREATE_FOLDER]       = "Non è stato possibile creare la sottocartella";
            strings[LangKeys.MSG_RENAME_ERROR_NAME_ALREADY_EXISTS]  = "Impossibile rinominare: nome già esistente";
            strings[LangKeys.MSG_RENAME_ERROR_INVALID_NAME]         = "Impossibile rinominare: nome non valido";
            strings[LangKeys.MSG_READ_ARCHIVE_ABORTED]              = "Apertura archivio annullata";
            strings[LangKeys.MSG_UNAUTHORIZED_ACCESS]               = "Accesso al percorso negato";
            strings[LangKeys.MSG_CANT_CREATE_FILE]                  = "Impossibile creare il file";
            strings[LangKeys.MSG_WRITE_FILE_ERROR]                  = "Errore durante la scrittura del file";
            strings[LangKeys.MSG_SHARE_VIOLATION_ERROR]             = "Impossibile accedere al file, perché è utilizzato da un altro processo.";
            strings[LangKeys.MSG_FILE_NOT_EXISTS_ERROR]             = "Il file {0} non esiste.";
            strings[LangKeys.MSG_DIRECTORY_NOT_FOUND]               = "Cartella di destinazione non esistente";
            strings[LangKeys.MSG_DRAG_AND_DROP_ERROR]               = "Errore durante il trascinamento dei file";
            // The four BUY_PRO messages share one pattern: a sentence naming the feature, then a
            // yes/no question. None of them has a format item.
            strings[LangKeys.MSG_BUY_PRO_TO_USE_THIS_COMPRESSION_METHOD]    = "Acquista la versione pro per utilizzare questo metodo di compressione, vuoi farlo adesso?";
            strings[LangKeys.MSG_BUY_PRO_TO_USE_ARCHIVE_SPLIT]      = "Acquista la versione pro per utilizzare la divisione dell'archivio, vuoi farlo adesso?";
            strings[LangKeys.MSG_BUY_PRO_TO_SEND_BY_FTP]            = "Acquista la versione pro per utilizzare l'invio dell'archivio tramite ftp, vuoi farlo adesso?";
            strings[LangKeys.MSG_BUY_PRO_TO_CONVERT_TO_ISO]         = "Acquista la versione pro per convertire gli archivi in ISO, vuoi farlo adesso?";
            strings[LangKeys.MSG_FTP_INVALID_ADDRESS]               = "Inserire un indirizzo ftp valido";
            // The port range 1–65535 is written into the text itself and is not taken from any
            // constant here. The number shown to the user comes only from this string.
            strings[LangKeys.MSG_FTP_INVALID_PORT]                  = "Inserire una porta valida (compresa tra 1 e 65535)";
            strings[LangKeys.MSG_FTP_CONNECTION_OK]                 = "Connessione riuscita";
            strings[LangKeys.MSG_FTP_CONNECTION_KO]                 = "Connessione non riuscita";
            // This entry differs from MSG_FTP_CONNECTION_KO only by the "(Errore {0})" suffix,
            // which needs one argument. The same one-argument rule holds for the FTP and SFTP
            // error lines that follow.
            strings[LangKeys.MSG_FTP_CONNECTION_KO_ERROR]           = "Connessione non riuscita (Errore {0})";
            strings[LangKeys.MSG_FTP_ERROR]                         = "Errore ftp {0}.";
            strings[LangKeys.MSG_SFTP_ERROR]                        = "Errore sftp {0}.";

            // These two messages have no format items. They are set apart from the FTP block above
            // by a blank line only, which has no effect on the dictionary.
            strings[LangKeys.MSG_FTP_ERROR_INVALID_ADDRESS]         = "L'indirizzo del server non è valido.";
            strings[LangKeys.MSG_NO_FREE_SPACE_FOR_EXTRACT]         = "Spazio insufficiente per procedere all'estrazione";

            // NEWARCHIVE_TITLE and NEWARCHIVE_TITLE_ADD_FILES are separate keys, so the same
            // properties screen can carry two different titles.
            strings[LangKeys.NEWARCHIVE_TITLE]                      = "Proprietà nuovo archivio";
            strings[LangKeys.NEWARCHIVE_TITLE_ADD_FILES]            = "Proprietà nuovi file o cartelle";
            strings[LangKeys.NEWARCHIVE_SPLIT]                      = "Dividi in più file:";
            strings[LangKeys.NEWARCHIVE_CUSTOM_SPLIT_SIZE]          = "Dimensione personalizzata:";
            strings[LangKeys.NEWARCHIVE_PRESERVE_DIRECTORY]         = "Conserva la struttura delle cartelle";
            strings[LangKeys.NEWARCHIVE_CRYPT]                      = "Cifratura";
            strings[LangKeys.NEWARCHIVE_ENCRYPT_HEADERS]            = "Cifra anche il nome dei file";
            // The CMB_CL values are the texts for a list of compression levels, running from none
            // up to ultra, followed by an optimized entry. The order in which they appear in any
            // list is not set here.
            strings[LangKeys.NEWARCHIVE_CMB_CL_NONE]                = "Nessuna";
            strings[LangKeys.NEWARCHIVE_CMB_CL_FASTER]              = "Velocissima";
            strings[LangKeys.NEWARCHIVE_CMB_CL_FAST]                = "Veloce";
            strings[LangKeys.NEWARCHIVE_CMB_CL_NORMAL]              = "Normale";
            strings[LangKeys.NEWARCHIVE_CMB_CL_MAX]                 = "Massima";
            strings[LangKeys.NEWARCHIVE_CMB_CL_ULTRA]               = "Ultra";
            strings[LangKeys.NEWARCHIVE_CMB_CL_OPTIMIZED]           = "Ottimizzato";
            // The split list texts include a disabled entry and a custom entry.
            // NEWARCHIVE_CUSTOM_SPLIT_SIZE above is the label for the custom case.
            strings[LangKeys.NEWARCHIVE_CMB_SPLIT_DISABLED]         = "Disabilitato";
            strings[LangKeys.NEWARCHIVE_CMB_SPLIT_CUSTOM]           = "Personalizzato";

            // MNU_FILE and FILEGRID_FILES both hold the word "File" but are separate keys. Editing
            // one does not change the other.
            strings[LangKeys.MNU_FILE]                              = "File";
            // Many menu values end in {0} with no space before it, so whatever is passed is
            // appended directly. Formatting with an empty string leaves just the plain label, for
            // example "Nuovo archivio".
            strings[LangKeys.MNU_NEW_ARCHIVE]                       = "Nuovo archivio{0}";
            strings[LangKeys.MNU_OPEN_ARCHIVE]                      = "Apri archivio{0}";
            strings[LangKeys.MNU_EXIT]                              = "Esci";
            strings[LangKeys.MNU_ACTIONS]                           = "Azioni";
            strings[LangKeys.MNU_ADD_FILES]                         = "Aggiungi file{0}";
            strings[LangKeys.MNU_ADD_FOLDER]                        = "Aggiungi cartella{0}";
            strings[LangKeys.MNU_MAKE_FOLDER]                       = "Crea cartella{0}";
            strings[LangKeys.MNU_EXTRACT]                           = "Estrai{0}";
            strings[LangKeys.MNU_RENAME]                            = "Rinomina...";
            strings[LangKeys.MNU_DELETE]                            = "Elimina";
            strings[LangKeys.MNU_SEND_BY_EMAIL]                     = "Tramite e-mail...";
            strings[LangKeys.MNU_SEND_BY_FTP]                       = "Tramite ftp...";
            strings[LangKeys.MNU_OPTIONS]                           = "Opzioni";
            strings[LangKeys.MNU_PASSWORD]                          = "Password";
            // The help menu text is only a question mark. The other menu texts in this block are
            // ordinary words, with some ending in "..." or a {0} item.
            strings[LangKeys.MNU_HELP]                              = "?";
            strings[LangKeys.MNU_TERMS]                             = "Termini e condizioni";
            strings[LangKeys.MNU_PRIVACY]                           = "Privacy";
            strings[LangKeys.MNU_ABOUT]                             = "Info su {0}";
            strings[LangKeys.MNU_OPEN_NODE_FOLDER]                  = "Apri cartella";
            strings[LangKeys.MNU_OPEN_NODE_FILE]                    = "Estrai ed apri file";
            strings[LangKeys.MNU_CONVERT_TO_ISO]                    = "Converti in ISO";
            strings[LangKeys.MNU_SEND_ARCHIVE]                      = "Invia archivio";
            strings[LangKeys.MNU_REGISTER_LICENSE]                  = "Registra licenza...";
            strings[LangKeys.MNU_OPTIONS_GENERAL]                   = "Generali...";
            strings[LangKeys.MNU_CHECK_UPDATES]                     = "Controlla aggiornamenti";

            // MAIN_SELECTED_ITEMS ends with a colon and no trailing space. Any count shown next to
            // it is not part of this value.
            strings[LangKeys.MAIN_FOLDER_UP]                    = "Cartella su";
            strings[LangKeys.MAIN_SELECTED_ITEMS]               = "Oggetti selezionati:";
            strings[LangKeys.MAIN_CURRENT_OPERATION_OPEN]       = "Apertura archivio in corso...";
            strings[LangKeys.MAIN_CURRENT_OPERATION_RENAME]     = "Rinomina file in corso...";
            strings[LangKeys.MAIN_CURRENT_OPERATION_DELETE]     = "Cancellazione file in corso...";
            strings[LangKeys.MAIN_DELETE_CONFIRM]               = "Sei sicuro di voler cancellare i file o le cartelle selezionate?";

            // The COMMON entries ending in {0} work like the menu ones: the argument is appended
            // straight after the last word, so an empty argument leaves the bare label.
            strings[LangKeys.COMMON_SHOW_PASSWORD]              = "Mostra password";
            strings[LangKeys.COMMON_INSERT_PWD]                 = "Inserisci la password{0}";
            strings[LangKeys.COMMON_ARCHIVE_NAME]               = "Nome archivio{0}";
            strings[LangKeys.COMMON_ARCHIVE_FORMAT]             = "Formato dell'archivio{0}";
            strings[LangKeys.COMMON_COMPRESSION_LEVEL]          = "Livello di compressione{0}";
            strings[LangKeys.COMMON_COMPRESSION_METHOD]         = "Metodo di compressione{0}";
            strings[LangKeys.COMMON_ENCRYPTION_METHOD]          = "Metodo di cifratura{0}";
            // COMMON_FOLDER, COMMON_UNKNOWN_FILE and COMMON_UNKNOWN are complete labels with no
            // format items.
            strings[LangKeys.COMMON_FOLDER]                     = "Cartella di file";
            strings[LangKeys.COMMON_UNKNOWN_FILE]               = "File sconosciuto";
            strings[LangKeys.COMMON_UNKNOWN]                    = "Sconosciuto";
            strings[LangKeys.COMMON_SFX]                        = "auto estraente";
            strings[LangKeys.COMMON_PRO]                        = "PRO";

            // DIALOG_MAKE_ARCHIVE and DIALOG_OPEN_ARCHIVE have no format items. The two filter
            // entries below are the ones that need an argument.
            strings[LangKeys.DIALOG_MAKE_ARCHIVE]               = "Crea archivio";
            strings[LangKeys.DIALOG_OPEN_ARCHIVE]               = "Apri archivio";
            // If this value is used as a .NET file dialog Filter, the text before the pipe is the
            // visible label, and the formatted {0} value has to supply the pattern side.
            strings[LangKeys.DIALOG_FILTER_ALL_ARCHIVES]        = "Tutti gli archivi|{0}";
            strings[LangKeys.DIALOG_FILTER_ALL_FILES]           = "Tutti i file|{0}";
            strings[LangKeys.DIALOG_ADD_FILES]                  = "Aggiungi file";
            strings[LangKeys.DIALOG_MAKE_ISO]                   = "Converti archivio in ISO";

            // ADD_OR_OPEN holds a question title and two answers. They are two actions the user
            // can pick between: adding the file to an archive or opening it as one.
            strings[LangKeys.ADD_OR_OPEN_TITLE]                 = "Cosa vuoi fare?";
            strings[LangKeys.ADD_OR_OPEN_ADD]                   = "Aggiungi il file ad un archivio";
            strings[LangKeys.ADD_OR_OPEN_OPEN]                  = "Apri l'archivio";

            // The three SEND_ARCHIVE_BY_FTP values follow the running, finished and aborted
            // pattern used by the progress keys above.
            strings[LangKeys.SEND_ARCHIVE_BY_FTP]               = "Invia archivio tramite ftp";
            strings[LangKeys.SEND_ARCHIVE_BY_FTP_FINISHED]      = "Invio archivio tramite ftp completato";
            strings[LangKeys.SEND_ARCHIVE_BY_FTP_ABORTED]       = "Invia archivio tramite ftp interrotto";

            // FTP field labels end with a colon, while FTP_NEW_CONNECTION and
            // FTP_TESTING_CONNECTION are standalone texts without one.
            strings[LangKeys.FTP_NEW_CONNECTION]                = "Nuova connessione";
            strings[LangKeys.FTP_SAVED_CONNECTIONS]             = "Connessioni salvate:";
            strings[LangKeys.FTP_PROTOCOL]                      = "Protocollo:";
            strings[LangKeys.FTP_ADDRESS]                       = "Indirizzo server:";
            strings[LangKeys.FTP_PORT]                          = "Porta:";
            strings[LangKeys.FTP_REMOTE_FOLDER]                 = "Cartella remota:";
            strings[LangKeys.FTP_USERNAME]                      = "Nome utente:";
            strings[LangKeys.FTP_PASSWORD]                      = "Password:";
            strings[LangKeys.FTP_CONNECTION_NAME]               = "Nome connessione:";
            strings[LangKeys.FTP_PASSIVE_MODE]                  = "Modalità passiva:";
            strings[LangKeys.FTP_TESTING_CONNECTION]            = "Test connessione in corso...";

            // OPTIONS_TITLE and OPTIONS_GENERAL are separate keys with different Italian text.
            strings[LangKeys.OPTIONS_TITLE]                     = "Impostazioni";
            strings[LangKeys.OPTIONS_LANGUAGE]                  = "Lingua";
            // Each language name is written in that language ("Italiano", "English"), so these two
            // values read the same whichever language's set supplies them.
            strings[LangKeys.OPTIONS_LANGUAGE_IT]               = "Italiano";
            strings[LangKeys.OPTIONS_LANGUAGE_EN]               = "English";
            strings[LangKeys.OPTIONS_FILE_ASSOCIATIONS]         = "Associazione file";

            // The OPTIONS_DEFAULT labels end with a colon and hold no format items, so they can be
            // shown as they stand.
            strings[LangKeys.OPTIONS_GENERAL]                   = "Opzioni generali";
            strings[LangKeys.OPTIONS_DEFAULT_SAVE_PATH]         = "Cartella salvataggio nuovi archivi:";
            strings[LangKeys.OPTIONS_DEFAULT_ARCHIVE_FORMAT]    = "Formato archivio predefinito:";
            strings[LangKeys.OPTIONS_DEFAULT_COMPRESSION_LEVEL] = "Livello di compressione predefinito:";
            strings[LangKeys.OPTIONS_DEFAULT_COMPRESSION_METHOD]= "Metodo di compressione predefinito:";

            // ERROR_DIALOG_FILENAME and ERROR_DIALOG_ERROR are short labels with no format items.
            strings[LangKeys.ERROR_DIALOG_TITLE]                = "Si sono verificati alcuni errori";
            strings[LangKeys.ERROR_DIALOG_FILENAME]             = "File";
            strings[LangKeys.ERROR_DIALOG_ERROR]                = "Errore";

            // Self-Extractor strings
            strings[LangKeys.SFX_ABORT_UNZIP]                   = "Sei sicuro di volere interrompere l'estrazione?";
            // <DestinationFolder> is an angle-bracket token, not a composite-format item.
            // string.Format leaves it as literal text, so it only changes if some other step
            // replaces it.
            strings[LangKeys.SFX_CREATE_FOLDER]                 = "La cartella '<DestinationFolder>' non esiste. Vuoi crearla?";
            strings[LangKeys.SFX_DESTINATION_FOLDER]            = "Seleziona la cartella in cui estrarre i file";
            // <ErrorNumber> follows the same angle-bracket token form. This value has no braces,
            // so it is unaffected by string.Format.
            strings[LangKeys.SFX_ERROR]                         = "Si è verificato un errore (codice <ErrorNumber>) durante l'estrazione. Uno o più file non sono stati estratti correttamente.";
            strings[LangKeys.SFX_ERROR_CREATING_FOLDER]         = "Impossibile crare la cartella '<DestinationFolder>'.";
            // <DiskNumber> follows the '#' sign with no space. Whatever replaces the token ends up
            // directly after it.
            strings[LangKeys.SFX_INSERT_DISK]                   = "Per favore inserisci il disco #<DiskNumber>.";
            strings[LangKeys.SFX_INSERT_LAST_DISK]              = "Questo archivio auto estraente fa parte di un archivio multi disco. Per favore inserisci l'ultimo disco.";
            strings[LangKeys.SFX_INTRODUCTION]                  = "Benvenuto su QuavoLix Self-Extractor. Questo programma estrarrà alcuni file sul tuo computer.";
            strings[LangKeys.SFX_OVERWRITE]                     = "Il file '<DestinationFile>' già esiste. Vuoi sovrascriverlo?";
            strings[LangKeys.SFX_PASSWORD]                      = "Una password è richiesta per il file:";
            strings[LangKeys.SFX_PROGRESS]                      = "Estrazione del file:";
            strings[LangKeys.SFX_SUCCESS]                       = "Tutti i file sono stati estratti correttamente.";
            strings[LangKeys.SFX_TXT_CURRENT_FOLDER]            = "Cartella di destinazione:";
            strings[LangKeys.SFX_TXT_PROGRESS_BAR]              = "Avanzamento generale:";
            strings[LangKeys.SFX_TXT_TITLE]                     = "QuavoLix Self-Extractor";
            // SFX_DEFAULT_ARCHIVE_NAME is a plain word with no tokens or format items.
            strings[LangKeys.SFX_DEFAULT_ARCHIVE_NAME]              = "Archivio";

            // The dictionary returned here is the one built in this call, holding every key set
            // above.
            return strings;
        }
    }
}
