using System;

namespace Meldavio
{
    /// <summary>
    /// Eccezione personalizzata (password errata)
    /// </summary>
    public class BadPasswordException : Exception
    {
        /// <summary>
        /// Istanzia una nuova eccezione
        /// </summary>
        public BadPasswordException() { }

        /// <summary>
        /// Istanzia una nuova eccezione
        /// </summary>
        /// <param name="message">Messaggio dell'eccezione</param>
        public BadPasswordException(string message) : base(message)
        {
        }
    }
}
