/*
 * Describes the choice of no archive format: an empty extension, format None, and one-entry level
 * and method lists. The display name, the only level and the only method all use the same
 * localized NEWARCHIVE_CMB_CL_NONE text.
 */
using QuavoLix.Classes.Languages;

namespace QuavoLix.Classes.UzCompressorValues
{
    internal class AtNone : AtBase
    {
        protected override string GetName()
        {
            return Language.Get(LangKeys.NEWARCHIVE_CMB_CL_NONE);
        }

        internal override string GetExtension()
        {
            return "";
        }

        internal override UzArchiveFormat GetArchiveFormat()
        {
            return UzArchiveFormat.None;
        }

        internal override string[] CompressionLevels()
        {
            return new[]
                   {
                       Language.Get(LangKeys.NEWARCHIVE_CMB_CL_NONE)
                   };
        }

        internal override int DefaultCompressionLevelIndex()
        {
            return 0;
        }

        internal override UzCompressionLevel GetCompressionLevelFromIndex(int index)
        {
            // Every index gives None, the one level offered.
            return UzCompressionLevel.None;
        }

        internal override string[] CompressionMethods()
        {
            return new[]
                   {
                       Language.Get(LangKeys.NEWARCHIVE_CMB_CL_NONE)
                   };
        }

        internal override int DefaultCompressionMethodsIndex()
        {
            return 0;
        }

        internal override UzCompressionMethod GetCompressionMethodFromIndex(int index)
        {
            // Returns Default rather than a named method, for any index.
            return UzCompressionMethod.Default;
        }
    }
}
