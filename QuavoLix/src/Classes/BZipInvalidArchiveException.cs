/*
 * Exception subtype that only passes its message to the base Exception.
 */
namespace QuavoLix.Classes {
    using System;

    internal class BZipInvalidArchiveException : Exception {
        internal BZipInvalidArchiveException(string message)
            : base(message) {
        }
    }
}
