/*
 * Describes the 7z format for the new-archive settings: display name, extension, localized
 * compression levels, methods and encryption methods, their default indexes, and how a selected
 * index maps to the Uz enums. Each list's position is the index the matching Get...FromIndex
 * method receives, so arrays and switches must stay in the same order. It also turns on header
 * encryption and supplies a per-method SFX table.
 */
using System.Diagnostics.CodeAnalysis;
using QuavoLix.Classes.Languages;

namespace QuavoLix.Classes.UzCompressorValues
{
    internal class At7z : AtBase
    {
        protected override string GetName()
        {
            return "7z";
        }

        internal override string GetExtension()
        {
            return ".7z";
        }

        internal override UzArchiveFormat GetArchiveFormat()
        {
            return UzArchiveFormat.SevenZip;
        }

        /// <summary>
        /// Six entries at indexes 0 to 5, matching the cases in GetCompressionLevelFromIndex.
        /// </summary>
        internal override string[] CompressionLevels()
        {
            return new[]
                   {
                       Language.Get(LangKeys.NEWARCHIVE_CMB_CL_NONE),
                       Language.Get(LangKeys.NEWARCHIVE_CMB_CL_FASTER),
                       Language.Get(LangKeys.NEWARCHIVE_CMB_CL_FAST),
                       Language.Get(LangKeys.NEWARCHIVE_CMB_CL_NORMAL),
                       Language.Get(LangKeys.NEWARCHIVE_CMB_CL_MAX),
                       Language.Get(LangKeys.NEWARCHIVE_CMB_CL_ULTRA)
                   };
        }

        /// <summary>
        /// Index 3 is the Normal entry in the list above.
        /// </summary>
        internal override int DefaultCompressionLevelIndex()
        {
            return 3;
        }

        /// <summary>
        /// Positions match GetCompressionMethodFromIndex: 0 LZMA, 1 Lzma2, 2 PPMd, 3 BZip2.
        /// </summary>
        internal override string[] CompressionMethods()
        {
            return new[]
                   {
                       "LZMA",
                       "LZMA2",
                       "PPMd",
                       "BZip2",
                   };
        }

        /// <summary>
        /// LZMA, the first entry, is preselected.
        /// </summary>
        internal override int DefaultCompressionMethodsIndex()
        {
            return 0;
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
            return new[]
                   {
                       "AES-256"
                   };
        }

        internal override int DefaultEncryptionMethodsIndex()
        {
            return 0;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "rules out false positives")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Member", Justification = "rules out false positives")]
        internal override int[] SfxForCompressionMethod()
        {
            // Contains -1 followed by 0..2, one entry a method.
            return new[]
                   {
                       -1,
                       0,
                       1,
                       2
                   };
        }

        /// <summary>
        /// 7z is the only format in these classes that overrides this, and it returns true.
        /// </summary>
        internal override bool EncryptHeaders()
        {
            return true;
        }

        /// <summary>
        /// The Faster and Fast labels map to Fast and Low. For example, picking the fifth entry,
        /// Max, gives index 4 and High. Indexes outside 0 to 5, including -1, fall back to Normal.
        /// </summary>
        internal override UzCompressionLevel GetCompressionLevelFromIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return UzCompressionLevel.None;
                case 1:
                    return UzCompressionLevel.Fast;
                case 2:
                    return UzCompressionLevel.Low;
                case 3:
                    return UzCompressionLevel.Normal;
                case 4:
                    return UzCompressionLevel.High;
                case 5:
                    return UzCompressionLevel.Ultra;
            }
            return UzCompressionLevel.Normal;
        }

        /// <summary>
        /// Any index outside 0 to 3 gives LZMA, the same as the default index.
        /// </summary>
        internal override UzCompressionMethod GetCompressionMethodFromIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return UzCompressionMethod.LZMA;
                case 1:
                    return UzCompressionMethod.Lzma2;
                case 2:
                    return UzCompressionMethod.PPMd;
                case 3:
                    return UzCompressionMethod.BZip2;
            }
            return UzCompressionMethod.LZMA;
        }

        /// <summary>
        /// The index is ignored: AES-256 is the only listed method, so every selection gives
        /// Aes256.
        /// </summary>
        internal override UzEncryptionMethod? GetEncryptionMethodFromIndex(int index)
        {
            return UzEncryptionMethod.Aes256;
        }
    }
}
