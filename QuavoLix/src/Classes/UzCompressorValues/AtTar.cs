/*
 * Describes Tar for the new-archive settings: a .tar container with a single None compression
 * level and no compression methods.
 */
using System.Diagnostics.CodeAnalysis;
using QuavoLix.Classes.Languages;

namespace QuavoLix.Classes.UzCompressorValues
{
    internal class AtTar : AtBase
    {
        protected override string GetName()
        {
            return "Tar";
        }

        internal override string GetExtension()

        {
            return ".tar";
        }

        internal override UzArchiveFormat GetArchiveFormat()
        {
            return UzArchiveFormat.Tar;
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
            // Every index gives None, matching the single level entry.
            return UzCompressionLevel.None;
        }

        internal override string[] CompressionMethods()
        {
            // An empty list; DefaultCompressionMethodsIndex returns -1 to match having no entry to
            // select.
            return new string[]
                   {

                   };
        }

        internal override int DefaultCompressionMethodsIndex()
        {
            return -1;
        }

        internal override UzCompressionMethod GetCompressionMethodFromIndex(int index)
        {
            // Any index, including the -1 default, gives Default.
            return UzCompressionMethod.Default;
        }
    }
}
