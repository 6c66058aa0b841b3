using System;

namespace Meldavio
{
    /// <summary>
    /// Eccezione personalizzata (errore di file system)
    /// </summary>
    public class FileSystemException : Exception
    {
        /// <summary>
        /// Istanza una nuova eccezione
        /// </summary>
        /// <param name="message">Messaggio dell'eccezione</param>
        public FileSystemException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Eccezione personalizzata (errore di scrittura del file)
    /// </summary>
    public class WriteFileException : FileSystemException
    {
        /// <summary>
        /// Istanza una nuova eccezione
        /// </summary>
        /// <param name="message">Messaggio dell'eccezione</param>
        public WriteFileException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Eccezione personalizzata (errore di creazione del file)
    /// </summary>
    public class CreateFileException : FileSystemException
    {
        /// <summary>
        /// Istanza una nuova eccezione
        /// </summary>
        /// <param name="message">Messaggio dell'eccezione</param>
        public CreateFileException(string message) : base(message)
        {
        }
    }
}
