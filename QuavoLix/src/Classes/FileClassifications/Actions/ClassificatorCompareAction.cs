/*
 * Turns ASCII text or hex strings into byte patterns and tests whether a file stream holds any of
 * them at its current position. ClassificatorCompareActionEntry tags one string as text or hex and
 * converts it. The static factories of ClassificatorCompareAction build one or several patterns
 * from strings or entries. Matching reads each pattern's length of bytes from one saved position
 * and succeeds on the first exact match.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using QuavoLix.Classes.WIN32;

namespace QuavoLix.Classes.FileClassifications.Actions
{
    internal class ClassificatorCompareActionEntry
    {
        internal enum Type
        {
            Ascii,
            Hex
        }


        internal Type EntryType
        {
            get;
            private set;
        }

        internal string EntryString
        {
            get;
            private set;
        }

        internal ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type entryType, string entryString)
        {
            EntryType = entryType;
            EntryString = entryString;
        }

        /// <summary>
        /// Text becomes one byte per character through ASCII encoding, and hex becomes one byte per
        /// digit pair, so "4D5A" gives two bytes; any other type value gives an empty array.
        /// </summary>
        internal byte[] GetBytes()
        {
            if (EntryType == ClassificatorCompareActionEntry.Type.Ascii) 
                return Encoding.ASCII.GetBytes(EntryString);
            else
                if (EntryType == ClassificatorCompareActionEntry.Type.Hex)
                return HexString.ToByteArray(EntryString);
            else
                return new byte[0];
        }

    }

    internal class ClassificatorCompareAction : IClassificatorAction
    {
        /// <summary>
        /// Candidate patterns in the order DoMatch tries them; set once by a constructor.
        /// </summary>
        private List<byte[]> _Bytes = null;


        private ClassificatorCompareAction(byte[] bytes)
        {
            _Bytes = new List<byte[]>() { bytes };
        }

        private ClassificatorCompareAction(IEnumerable<byte[]> bytes)
        {
            _Bytes = new List<byte[]>(bytes);
        }


        internal static ClassificatorCompareAction FromAsciiString(string asciiTestString)
        {
            return new ClassificatorCompareAction(Encoding.ASCII.GetBytes(asciiTestString));
        }

        internal static ClassificatorCompareAction FromHexString(string hexTestString)
        {
            return new ClassificatorCompareAction(HexString.ToByteArray(hexTestString));
        }

        /// <summary>
        /// Each string becomes its own pattern, so FromMultiAsciiString("ab", "cd") matches either
        /// two-byte sequence, not the four bytes joined.
        /// </summary>
        internal static ClassificatorCompareAction FromMultiAsciiString(params string[] asciiTestStrings)
        {
            List<byte[]> bytes = new List<byte[]>();
            foreach (string asciiTestString in asciiTestStrings)
                bytes.Add(Encoding.ASCII.GetBytes(asciiTestString));

            return new ClassificatorCompareAction(bytes);
        }

        internal static ClassificatorCompareAction FromMultiHexString(params string[] hexTestStrings)
        {
            List<byte[]> bytes = new List<byte[]>();
            foreach (string hexString in hexTestStrings) 
                bytes.Add(HexString.ToByteArray(hexString));

            return new ClassificatorCompareAction(bytes);
        }


        internal static ClassificatorCompareAction FromEntry(ClassificatorCompareActionEntry entry)
        {
            return new ClassificatorCompareAction(entry.GetBytes());
        }

        internal static ClassificatorCompareAction FromMultiEntries(params ClassificatorCompareActionEntry[] entries)
        {
            List<byte[]> bytes = new List<byte[]>();
            foreach(ClassificatorCompareActionEntry entry in entries)
                bytes.Add(entry.GetBytes());

            return new ClassificatorCompareAction(bytes);
        }


        /// <summary>
        /// Reads index 0 of every pattern, giving one byte per pattern in pattern order.
        /// </summary>
        internal List<byte> GetFirstBytes()
        {           
            List<byte> bytes = new List<byte>();
            foreach (byte[] byteAry in _Bytes)
                bytes.Add(byteAry[0]);

            return bytes;
        }


        bool IClassificatorAction.DoMatch(FileStream stream)
        {
            try
            {
                // The start position is saved so that every pattern is compared against the same
                // bytes, however far the previous read moved the stream.
                long sPos = stream.Position;
                foreach (byte[] testBytes in _Bytes)
                {
                    stream.Seek(sPos, SeekOrigin.Begin);

                    byte[] allBytes = new byte[testBytes.Length];
                    int count = stream.Read(allBytes, 0, allBytes.Length);

                    // A short read, such as near the end of the file, skips this pattern instead
                    // of comparing it against the unfilled tail of the buffer.
                    if (count == testBytes.Length)
                    {
                        // A result of zero is taken as equal bytes; on a match the stream is left
                        // just after the matched pattern.
                        int result = WIN32_API.memcmp(allBytes, testBytes, allBytes.Length);
                        if (result == 0)
                            return true;
                    }
                }
            }
            catch
            {
              
            }

            // Reached when no pattern matched or when any call above threw, since the catch
            // swallows the exception.
            return false;
        }
    }
}
