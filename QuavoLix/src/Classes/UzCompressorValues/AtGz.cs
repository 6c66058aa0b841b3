/*
 * Describes GZip for the new-archive settings: a format for which CanHaveMoreFile is false, using
 * a .gz extension, one Normal level and Deflate as its only method. Both defaults are index 0, and
 * the index-to-enum methods return fixed values whatever the index.
 */
using System.Diagnostics.CodeAnalysis;
using QuavoLix.Classes.Languages;

namespace QuavoLix.Classes.UzCompressorValues
{
    internal class AtGz : AtBase
    {
        protected override string GetName()
        {
            return "GZip";
        }

        internal override bool CanHaveMoreFile()
        {
            return false;
        }

        internal override string GetExtension()

        {
            return ".gz";
        }

        internal override UzArchiveFormat GetArchiveFormat()
        {
            return UzArchiveFormat.GZip;
        }

        internal override string[] CompressionLevels()
        {
            return new[]
                   {
                       Language.Get(LangKeys.NEWARCHIVE_CMB_CL_NORMAL)
                   };
        }

        internal override int DefaultCompressionLevelIndex()
        {
            return 0;
        }

        internal override string[] CompressionMethods()
        {
            // The only entry, shown as Deflate and returned as UzCompressionMethod.Deflate.
            return new[]
                   {
                       "Deflate",
                   };
        }

        internal override int DefaultCompressionMethodsIndex()
        {
            return 0;
        }

        internal override UzCompressionLevel GetCompressionLevelFromIndex(int index)
        {
            // Every index gives Normal, matching the single level entry.
            return UzCompressionLevel.Normal;
        }

        internal override UzCompressionMethod GetCompressionMethodFromIndex(int index)
        {
            // Always Deflate, whatever the index.
            return UzCompressionMethod.Deflate;
        }
    }
}
