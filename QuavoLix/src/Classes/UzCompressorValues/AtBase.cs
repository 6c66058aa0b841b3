namespace QuavoLix.Classes.UzCompressorValues
{
    internal enum UzArchiveFormat
    {
        None,
        SevenZip,
        Zip,
        Tar,
        GZip,
        BZip2,
        XZ
    }

    internal enum UzCompressionLevel
    {
        None,
        Fast,
        Low,
        Normal,
        High,
        Ultra
    }

    internal enum UzCompressionMethod
    {
        None,
        Default,
        Store,
        Deflate,
        Deflate64,
        BZip2,
        LZMA,
        Lzma2,
        PPMd
    }

    internal enum UzEncryptionMethod
    {
        ZipCrypto,
        Aes128,
        Aes192,
        Aes256
    }

    /// <summary>
    /// Options of one archive format for the new-archive window: name, extension, levels, methods
    /// and encryption, with the mapping from a list index to the value. Formats override what they
    /// offer; the rest keeps the defaults here (no encryption, no split, no SFX).
    /// </summary>
    internal abstract class AtBase
    {
        protected abstract string GetName();

        internal abstract string GetExtension();

        internal abstract UzArchiveFormat GetArchiveFormat();

        internal abstract string[] CompressionLevels();

        internal abstract int DefaultCompressionLevelIndex();

        internal abstract UzCompressionLevel GetCompressionLevelFromIndex(int index);

        internal abstract string[] CompressionMethods();

        internal abstract int DefaultCompressionMethodsIndex();

        internal abstract UzCompressionMethod GetCompressionMethodFromIndex(int index);

        internal virtual bool CanHaveMoreFile()
        {
            return true;
        }

        internal virtual bool CanSplit()
        {
            return false;
        }

        internal virtual bool IsZipX()
        {
            return false;
        }

        internal virtual bool EncryptHeaders()
        {
            return false;
        }

        /// <summary>
        /// Level indexes at which the method list is disabled.
        /// </summary>
        internal virtual int[] DisableCompressionMethodForCompressionLevel()
        {
            return new int[0];
        }

        internal virtual string[] EncryptionMethods()
        {
            return new string[0];
        }

        internal virtual int DefaultEncryptionMethodsIndex()
        {
            return -1;
        }

        internal virtual UzEncryptionMethod? GetEncryptionMethodFromIndex(int index)
        {
            return null;
        }

        internal virtual int[] SfxForCompressionMethod()
        {
            return new int[0];
        }

        public override string ToString()
        {
            return GetName();
        }
    }
}
