/*
 * Matching steps that move or scan a file stream: one sets an absolute position, and the others
 * read a bounded window from the current position and look for text or byte patterns anywhere
 * inside it. ClassificatorSearchAction keeps the window size and forwards the interface call to a
 * protected DoMatch that each search subclass supplies. Because the searches read from wherever
 * the stream stands, a ClassificatorSeekAction run before them decides where the window begins.
 * Any exception inside a step turns into a false result.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using QuavoLix.Classes.WIN32;

namespace QuavoLix.Classes.FileClassifications.Actions
{
    internal abstract class ClassificatorSearchAction : IClassificatorAction
    {
        /// <summary>
        /// Number of bytes read into the window; zero makes every search fail at once.
        /// </summary>
        protected long _MaxSearchLength = 0;


        internal ClassificatorSearchAction(long maxSearchLength)
        {
            _MaxSearchLength = maxSearchLength;
        }

        
        /// <summary>
        /// Explicit implementation, so callers reach the subclass logic only through the interface.
        /// </summary>
        bool IClassificatorAction.DoMatch(FileStream stream)
        {
            return DoMatch(stream);
        }

        protected abstract bool DoMatch(FileStream stream);
    }

    internal class ClassificatorSeekAction : IClassificatorAction
    {
        internal long Offset
        {
            get;
            private set;
        }

        internal ClassificatorSeekAction(long offset)
        {
            Offset = offset;
        }
       
        /// <summary>
        /// Succeeds for any offset Seek accepts; it tests no content and only moves the stream for
        /// whatever reads it next.
        /// </summary>
        bool IClassificatorAction.DoMatch(FileStream stream)
        {
            try
            {
                stream.Seek(Offset, SeekOrigin.Begin);
            }
            catch
            {
                return false;
            }

            return true;
        }
    }

    internal class ClassificatorTextSearchAction : ClassificatorSearchAction
    {
        private List<string> _Strings = null;

        internal ClassificatorTextSearchAction(string searchString, long maxSearchLength) : base(maxSearchLength)
        {

            _Strings = new List<string>() { searchString };
        }

        internal ClassificatorTextSearchAction(IEnumerable<string> searchStrings, long maxSearchLength) : base(maxSearchLength)
        {
            _Strings = new List<string>(searchStrings);
        }

        protected override bool DoMatch(FileStream stream)
        {
            try
            {
                // A length of zero would read nothing, so it is rejected early; a negative length
                // throws at the allocation below and also ends as false.
                if (_MaxSearchLength == 0)
                    return false;

                // Only the bytes read are searched, so a file shorter than the search length
                // is not matched against zero padding.
                byte[] allBytes = new byte[_MaxSearchLength];
                int count = stream.Read(allBytes, 0, allBytes.Length);
                if (count == 0)
                    return false;
                Array.Resize(ref allBytes, count);

                //we allways search lower case
                string content = Encoding.ASCII.GetString(allBytes).ToLowerInvariant();
                // Both sides are lowered, so a search for "ABC" matches "abc" or "aBc"; bytes
                // above 0x7F decode as '?' under ASCII.
                foreach (string test in _Strings)
                    if (content.Contains(test.ToLowerInvariant()))
                        return true;
            }
            catch
            {

            }

            return false;
        }
    }

    internal class ClassificatorByteSearchAction : ClassificatorSearchAction
    {
        private List<byte[]> _Bytes = null;

        internal ClassificatorByteSearchAction(string hexTestString, long maxSearchLength) : base(maxSearchLength)
        {
            _Bytes = new List<byte[]>() { HexString.ToByteArray(hexTestString) };
            _MaxSearchLength = maxSearchLength;
        }

        internal ClassificatorByteSearchAction(IEnumerable<string> hexTestStrings, long maxSearchLength) : base(maxSearchLength)
        {
            List<byte[]> bytes = new List<byte[]>();
            foreach (string hexString in hexTestStrings)
                bytes.Add(HexString.ToByteArray(hexString));

            _Bytes = new List<byte[]>(bytes);           
        }

        protected override bool DoMatch(FileStream stream)
        {          
            try
            {
                if (_MaxSearchLength == 0)
                    return false;

                byte[] allBytes = new byte[_MaxSearchLength];
                int count = stream.Read(allBytes, 0, allBytes.Length);
                if (count == 0)
                    return false;
                Array.Resize(ref allBytes, count);

                // A working copy, so patterns dropped below leave the stored list intact for later
                // calls.
                List<byte[]> searchBytes = new List<byte[]>(_Bytes);

                // Slides over every start position in the window and tries each remaining pattern
                // there.
                for (int bytesPos = 0; bytesPos < allBytes.Length; bytesPos++)
                {
                    List<byte[]> removeBytes = new List<byte[]>();
                    
                    foreach (byte[] testBytes in searchBytes)
                    {
                        // A pattern that runs past the end here cannot fit at any later position
                        // either, so it is queued for removal; with 10 bytes read, a 4-byte
                        // pattern is tried at positions 0 to 6 and dropped at 7.
                        if (bytesPos + testBytes.Length > allBytes.Length)
                        {
                            removeBytes.Add(testBytes);
                            continue;
                        }

                        byte[] temp = new byte[testBytes.Length];
                        Array.Copy(allBytes, bytesPos, temp, 0, temp.Length);

                        int result = WIN32_API.memcmp(temp, testBytes, testBytes.Length);
                        if (result == 0)
                            return true;
                    }

                    // Removal waits until the foreach ends, because the list cannot change while
                    // it is being enumerated.
                    if (removeBytes.Count > 0)
                    {
                        foreach (byte[] removeByte in removeBytes)
                            searchBytes.Remove(removeByte);
                    }                 
                }             
            }
            catch
            {

            }

            return false;
        }
    }
}
