/*
 * Event data holding a progress percentage or the exception of a failed operation, each set once
 * in its constructor and read-only afterwards.
 */
using System;

namespace QuavoLix.Classes
{
    internal class UzProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Whole percentage done, 0 to 100.
        /// </summary>
        internal int Percent { get; private set; }

        internal UzProgressEventArgs(int percent)
        {
            Percent = percent;
        }
    }

    internal class UzErrorEventArgs : EventArgs
    {
        internal Exception Exception { get; private set; }

        internal UzErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }
    }
}
