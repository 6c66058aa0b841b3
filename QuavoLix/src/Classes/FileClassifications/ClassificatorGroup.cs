/*
 * A fixed catalogue of file categories, each tied to a compression method. The constructor is
 * private, so the seven static instances built at the bottom are the only groups that exist, and
 * callers reach them through the read-only static properties. Executables, Other and Database
 * carry LZMA, Images and AudioVideo carry Deflate64, Documents carry PPMd and Archives carry
 * Store.
 */
using QuavoLix.Classes.UzCompressorValues;

namespace QuavoLix.Classes.FileClassifications
{
    internal class ClassificatorGroup
    {
        /// <summary>
        /// None is only the field's default value; no instance is built with it.
        /// </summary>
        private enum ClassificatorGroupType
        {
            None,
            Executables,
            Archives,
            Images,
            AudioVideo,
            Documents,
            Other,
            Database
        }


        /// <summary>
        /// Set once by the constructor; it is the only value a group exposes besides its identity.
        /// </summary>
        internal UzCompressionMethod Method
        {
            get;
            private set;
        }


        internal static ClassificatorGroup Executables
        {
            get
            {
                return _Executables;
            }
        }

        internal static ClassificatorGroup Archives
        {
            get
            {
                return _Archives;
            }
        }

        internal static ClassificatorGroup Images
        {
            get
            {
                return _Images;
            }
        }

        internal static ClassificatorGroup AudioVideo
        {
            get
            {
                return _AudioVideo;
            }
        }

        internal static ClassificatorGroup Documents
        {
            get
            {
                return _Documents;
            }
        }

        internal static ClassificatorGroup Other
        {
            get
            {
                return _Other;
            }
        }       

        internal static ClassificatorGroup Database
        {
            get
            {
                return _Database;
            }
        }

        private ClassificatorGroupType _Type = ClassificatorGroupType.None;

        private ClassificatorGroup(ClassificatorGroupType type, UzCompressionMethod method)
        {
            _Type = type;
            Method = method;
        }


        /// <summary>
        /// Static initializers run before any static property is first read, so the properties
        /// never return null; with one instance per category, groups can be compared by reference.
        /// </summary>
        private static ClassificatorGroup _Executables = new ClassificatorGroup(ClassificatorGroupType.Executables, UzCompressionMethod.LZMA);
        private static ClassificatorGroup _Archives = new ClassificatorGroup(ClassificatorGroupType.Archives, UzCompressionMethod.Store);
        private static ClassificatorGroup _Images = new ClassificatorGroup(ClassificatorGroupType.Images, UzCompressionMethod.Deflate64);
        private static ClassificatorGroup _AudioVideo = new ClassificatorGroup(ClassificatorGroupType.AudioVideo, UzCompressionMethod.Deflate64);
        private static ClassificatorGroup _Documents = new ClassificatorGroup(ClassificatorGroupType.Documents, UzCompressionMethod.PPMd);
        private static ClassificatorGroup _Other = new ClassificatorGroup(ClassificatorGroupType.Other, UzCompressionMethod.LZMA);
        private static ClassificatorGroup _Database = new ClassificatorGroup(ClassificatorGroupType.Database, UzCompressionMethod.LZMA);

    }
}
