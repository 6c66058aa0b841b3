/*
 * Groups classification types under a key made of one test byte and a stream offset, so all types
 * sharing that byte at that offset sit in one root. Equality and hashing rest on the "byte:offset"
 * text. ClassificatorRootComparer orders roots by offset first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace QuavoLix.Classes.FileClassifications
{
    internal class ClassificatorRoot
    {
        private List<ClassificatorType> _Types = new List<ClassificatorType>();

        internal byte TestByte
        {
            get;
            private set;
        }

        internal long Offset
        {
            get;
            private set;
        }
       
        internal ReadOnlyCollection<ClassificatorType> Types
        {
            get
            {
                // Wraps the live list rather than copying it, so types added later show through a
                // collection already handed out.
                return new ReadOnlyCollection<ClassificatorType>(_Types);
            }
        }

        internal ClassificatorRoot(byte testByte, long offset = 0)
        {
            TestByte = testByte;
            Offset = offset;
        }

        internal void AddType(ClassificatorType type)
        {
            _Types.Add(type);
        }

        internal static string ToString(byte testByte, long offset)
        {
            // The byte prints as a decimal number, so byte 0x4D at offset 0 gives "77:0".
            return testByte + ":" + offset;
        }
        
        public override string ToString()
        {
            return ToString(TestByte, Offset);
        }

        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        public override bool Equals(object obj)
        {
            ClassificatorRoot root = obj as ClassificatorRoot;
            if (root == null)
                return false;
            
            // Two roots count as equal when the hash codes of their key strings agree.
            return this.GetHashCode().Equals(root.GetHashCode());
        }
    }

    internal class ClassificatorRootComparer : IComparer<ClassificatorRoot>
    {
        public int Compare(ClassificatorRoot x, ClassificatorRoot y)
        {
            int r = x.Offset.CompareTo(y.Offset);
            // Ties on offset fall back to the test byte, so (0x50, 0) sorts before (0x4D, 2), and
            // (0x4D, 2) sorts before (0x50, 2).
            if (r == 0)
                return x.TestByte.CompareTo(y.TestByte);
            else
                return r;
        }
    }
}
