/*
 * Describes ZipX for the new-archive settings. It shares AtZip's archive format, levels, splitting
 * and encryption list, but uses a .zipx extension, returns true from IsZipX, and offers five
 * compression methods with Deflate64 as the default.
 */
using System.Diagnostics.CodeAnalysis;
using QuavoLix.Classes.Languages;

namespace QuavoLix.Classes.UzCompressorValues
{
    internal class AtZipX : AtBase
    {
        protected override string GetName()
        {
            return "ZipX";
        }

        internal override string GetExtension()
        {
            return ".zipx";
        }

        internal override UzArchiveFormat GetArchiveFormat()
        {
            // The same value AtZip returns; IsZipX is what tells the two apart.
            return UzArchiveFormat.Zip;
        }

        internal override bool CanSplit()
        {
            return true;
        }

        internal override bool IsZipX()
        {
            // The only class here that overrides IsZipX.
            return true;
        }

        internal override string[] CompressionLevels()
        {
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
            return 2;
        }

        /// <summary>
        /// Index 2 has no case and reaches Normal through the fallback, as do out-of-range values.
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
            // Positions 0 to 4 match the cases in GetCompressionMethodFromIndex.
            return new[]
                   {
                       "Deflate",
                       "Deflate64",
                       "LZMA",
                       "BZip2",
                       "PPMd"
                   };
        }

        internal override int DefaultCompressionMethodsIndex()
        {
            // Index 1 is Deflate64.
            return 1;
        }

        /// <summary>
        /// Out-of-range indexes give Deflate64, the same as the default index, whereas AtZip falls
        /// back to Deflate.
        /// </summary>
        internal override UzCompressionMethod GetCompressionMethodFromIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return UzCompressionMethod.Deflate;
                case 1:
                    return UzCompressionMethod.Deflate64;
                case 2:
                    return UzCompressionMethod.LZMA;
                case 3:
                    return UzCompressionMethod.BZip2;
                case 4:
                    return UzCompressionMethod.PPMd;
            }
            return UzCompressionMethod.Deflate64;
        }

        internal override string[] EncryptionMethods()
        {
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
            return 0;
        }

        /// <summary>
        /// Indexes 0 to 3 map in list order; any other index gives ZipCrypto.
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
