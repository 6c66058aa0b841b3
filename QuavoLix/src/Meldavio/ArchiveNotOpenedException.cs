using System;

namespace Meldavio
{
    /// <summary>
    /// Eccezione personalizzata (archivio non aperto)
    /// </summary>
	public class ArchiveNotOpenedException : Exception
	{
        /// <summary>
        /// Istanzia una nuova eccezione
        /// </summary>
        /// <param name="message">Messaggio</param>
        public ArchiveNotOpenedException(string message) : base(message)
        {

        }
	}
}
