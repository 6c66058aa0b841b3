using System;

namespace Meldavio
{
    /// <summary>
    /// Eccezione personalizzata (archivio non valido)
    /// </summary>
	public class InvalidArchiveException : Exception 
	{
        /// <summary>
        /// Istanzia una nuova eccezione
        /// </summary>
        /// <param name="message">Messaggio</param>
        public InvalidArchiveException(string message) : base(message)
        {
            
        }
	}
}
