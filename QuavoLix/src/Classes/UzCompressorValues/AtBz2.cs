/*
 * Describes BZip2 for the new-archive settings: a format for which CanHaveMoreFile is false, with
 * one Normal level and one BZip2 method. Both defaults are index 0, and the index-to-enum methods
 * ignore their argument.
 */
using System.Diagnostics.CodeAnalysis;
using QuavoLix.Classes.Languages;

namespace QuavoLix.Classes.UzCompressorValues
{
    internal class AtBz2 : AtBase
    {
        protected override string GetName()
        {
            return "BZip2";
        }

        internal override bool CanHaveMoreFile()
        {
            return false;
        }

        internal override string GetExtension()
        {
            return ".bz2";
        }

        internal override UzArchiveFormat GetArchiveFormat()
        {
            return UzArchiveFormat.BZip2;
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

        /// <summary>
        /// The shown name and the enum returned by GetCompressionMethodFromIndex are both BZip2.
        /// </summary>
        internal override string[] CompressionMethods()
        {
            return new[]
                   {
                       "BZip2",
                   };
        }

        internal override int DefaultCompressionMethodsIndex()
        {
            return 0;
        }

        /// <summary>
        /// Every index gives Normal, matching the one-entry level list.
        /// </summary>
        internal override UzCompressionLevel GetCompressionLevelFromIndex(int index)
        {
            return UzCompressionLevel.Normal;
        }

        internal override UzCompressionMethod GetCompressionMethodFromIndex(int index)
        {
            // Every index, including out-of-range ones, gives BZip2.
            return UzCompressionMethod.BZip2;
        }
    }
}
