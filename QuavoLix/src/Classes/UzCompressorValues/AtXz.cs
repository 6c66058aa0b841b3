/*
 * Describes XZ for the new-archive settings: a format for which CanHaveMoreFile is false, using
 * LZMA2 as its only method, with five localized levels from Faster to Ultra. Unlike 7z, there is
 * no None level, so the same labels sit one index lower here.
 */
using System.Diagnostics.CodeAnalysis;
using QuavoLix.Classes.Languages;

namespace QuavoLix.Classes.UzCompressorValues
{
    internal class AtXz : AtBase
    {
        protected override string GetName()
        {
            return "XZ";
        }

        internal override bool CanHaveMoreFile()
        {
            return false;
        }

        internal override string GetExtension()

        {
            return ".xz";
        }

        internal override UzArchiveFormat GetArchiveFormat()
        {
            return UzArchiveFormat.XZ;
        }

        internal override string[] CompressionLevels()
        {
            return new[]
                   {
                       Language.Get(LangKeys.NEWARCHIVE_CMB_CL_FASTER),
                       Language.Get(LangKeys.NEWARCHIVE_CMB_CL_FAST),
                       Language.Get(LangKeys.NEWARCHIVE_CMB_CL_NORMAL),
                       Language.Get(LangKeys.NEWARCHIVE_CMB_CL_MAX),
                       Language.Get(LangKeys.NEWARCHIVE_CMB_CL_ULTRA)
                   };
        }

        /// <summary>
        /// Index 2 is the Normal entry in this five-entry list.
        /// </summary>
        internal override int DefaultCompressionLevelIndex()
        {
            return 2;
        }

        /// <summary>
        /// There is no case for 2: Normal comes from the fallback, which out-of-range indexes
        /// share. For example, index 1, the Fast label, gives Low, and index 3, the Max label,
        /// gives High.
        /// </summary>
        internal override UzCompressionLevel GetCompressionLevelFromIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return UzCompressionLevel.Fast;
                case 1:
                    return UzCompressionLevel.Low;
                case 3:
                    return UzCompressionLevel.High;
                case 4:
                    return UzCompressionLevel.Ultra;
            }
            return UzCompressionLevel.Normal;
        }

        internal override string[] CompressionMethods()
        {
            // The only entry; GetCompressionMethodFromIndex returns Lzma2 for it.
            return new[]
                   {
                       "LZMA2"
                   };
        }

        internal override int DefaultCompressionMethodsIndex()
        {
            return 0;
        }

        internal override UzCompressionMethod GetCompressionMethodFromIndex(int index)
        {
            // Every index gives Lzma2.
            return UzCompressionMethod.Lzma2;
        }
    }
}
