/*
 * Describes Zip for the new-archive settings: .zip extension, splitting allowed, four levels,
 * Deflate and Deflate64 methods, and four encryption choices. Each array's order is the index the
 * matching Get...FromIndex switch reads, with a fallback for indexes the switch does not list.
 * GetArchiveFormat returns Zip, the same value AtZipX returns.
 */
using System.Diagnostics.CodeAnalysis;
using QuavoLix.Classes.Languages;

namespace QuavoLix.Classes.UzCompressorValues
{
    internal class AtZip : AtBase
    {
        protected override string GetName()
        {
            return "Zip";
        }

        internal override string GetExtension()
        {
            return ".zip";
        }

        internal override UzArchiveFormat GetArchiveFormat()
        {
            return UzArchiveFormat.Zip;
        }

        internal override bool CanSplit()
        {
            // AtZip and AtZipX are the only classes here that return true.
            return true;
        }

        internal override string[] CompressionLevels()
        {
            // Four entries: None, Fast, Normal and Ultra at indexes 0 to 3.
            return new[]
                   {
                       Language.Get(LangKeys.NEWARCHIVE_CMB_CL_NONE),
                       Language.Get(LangKeys.NEWARCHIVE_CMB_CL_FAST),
                       Language.Get(LangKeys.NEWARCHIVE_CMB_CL_NORMAL),
                       Language.Get(LangKeys.NEWARCHIVE_CMB_CL_ULTRA)
                   };
        }

        internal override int DefaultCompressionLevelIndex()
        {
            // Index 2 is the Normal entry.
            return 2;
        }

        /// <summary>
        /// Index 2 has no case and reaches Normal through the fallback, as do out-of-range values.
        /// For example, index 3, the last entry, gives Ultra.
        /// </summary>
        internal override UzCompressionLevel GetCompressionLevelFromIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return UzCompressionLevel.None;
                case 1:
                    return UzCompressionLevel.Fast;
                case 3:
                    return UzCompressionLevel.Ultra;
            }
            return UzCompressionLevel.Normal;
        }

        internal override string[] CompressionMethods()
        {
            // Index 0 is Deflate and 1 is Deflate64, matching GetCompressionMethodFromIndex.
            return new[]
                   {
                       "Deflate",
                       "Deflate64",
                   };
        }

        internal override int DefaultCompressionMethodsIndex()
        {
            return 0;
        }

        /// <summary>
        /// Out-of-range indexes give Deflate, the same as default index 0.
        /// </summary>
        internal override UzCompressionMethod GetCompressionMethodFromIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return UzCompressionMethod.Deflate;
                case 1:
                    return UzCompressionMethod.Deflate64;
            }
            return UzCompressionMethod.Deflate;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "rules out false positives")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Member", Justification = "rules out false positives")]
        internal override int[] DisableCompressionMethodForCompressionLevel()
        {
            return new[]
                   {
                       0
                   };
        }

        internal override string[] EncryptionMethods()
        {
            // Shown strings; their order must match the cases in GetEncryptionMethodFromIndex.
            return new[]
                   {
                       "ZipCrypto",
                       "Aes128",
                       "Aes192",
                       "Aes256"
                   };
        }

        internal override int DefaultEncryptionMethodsIndex()
        {
            // ZipCrypto, the first entry, is preselected.
            return 0;
        }

        /// <summary>
        /// Indexes 0 to 3 map in list order; any other index falls back to ZipCrypto, so the
        /// nullable result is never null here.
        /// </summary>
        internal override UzEncryptionMethod? GetEncryptionMethodFromIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return UzEncryptionMethod.ZipCrypto;
                case 1:
                    return UzEncryptionMethod.Aes128;
                case 2:
                    return UzEncryptionMethod.Aes192;
                case 3:
                    return UzEncryptionMethod.Aes256;
            }
            return UzEncryptionMethod.ZipCrypto;
        }
    }
}
