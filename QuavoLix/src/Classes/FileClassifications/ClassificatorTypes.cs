/*
 * Builds a catalogue of file-type signatures. Each read-only static property constructs a
 * ClassificatorType from a display name, a ClassificatorGroup and a UzCompressionMethod, then
 * fills its Actions list with compare, seek and search steps. Compare steps come from hex digit
 * strings, ASCII strings, or a mixed list of typed entries, and the Multi factories give several
 * alternatives for a single step. Seek steps carry one offset value, and the text and byte search
 * steps carry a pattern plus a number. The class has no fields, so the properties share no state
 * and can be read in any order. What matters is the order of actions inside each list, which is
 * the order they are written.
 */
using QuavoLix.Classes.FileClassifications.Actions;

namespace QuavoLix.Classes.FileClassifications
{
    /// <summary>
    /// Every getter runs a new constructor call on each read, so callers get a separate
    /// ClassificatorType object each time rather than a cached one. The regions group the
    /// properties by the ClassificatorGroup they pass, and each region holds only that group;
    /// Database comes after Other.
    /// </summary>
    internal static class ClassificatorTypes
    {
        #region "Executables"

        /// <summary>
        /// One compare step holds three alternatives of two, two and four bytes. The first two hex
        /// strings are the same two bytes in swapped order, so both byte orders are listed. The
        /// type passes UzCompressionMethod.None.
        /// </summary>
        internal static ClassificatorType Executables
        {
            get
            {
                var ct = new ClassificatorType("Executables", ClassificatorGroup.Executables, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromMultiHexString("4D5A", "5A4D", "7F454C46") } };
                return ct;
            }
        }

        /// <summary>
        /// The signature is one 40-digit hex string, which is 20 bytes at two digits per byte. This
        /// type and WavPack are the only entries here paired with UzCompressionMethod.Store.
        /// </summary>
        internal static ClassificatorType Link
        {
            get
            {
                var ct = new ClassificatorType("Link", ClassificatorGroup.Executables, UzCompressorValues.UzCompressionMethod.Store) { Actions ={ ClassificatorCompareAction.FromHexString("4C0000000114020000000000C000000000000046")}};
                return ct;
            }
        }

        /// <summary>
        /// FromMultiEntries lets one step mix encodings: a single Hex entry followed by four Ascii
        /// entries, all alternatives for the same step. Registry, Bitmap and ImageMiff are the
        /// three types in this class given PPMd.
        /// </summary>
        internal static ClassificatorType Registry
        {
            get
            {
                var ct = new ClassificatorType("Registry", ClassificatorGroup.Executables, UzCompressorValues.UzCompressionMethod.PPMd)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromMultiEntries(new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "57696E646F777320526567697374727920456469746F72"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "REGEDIT"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "regf"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "CREG"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "SHCC3"))
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// A single compare built from an eight-digit, four-byte hex string, with no seek or search
        /// step after it.
        /// </summary>
        internal static ClassificatorType Mof
        {
            get
            {
                var ct = new ClassificatorType("Mof", ClassificatorGroup.Executables, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("FFFE2300") } };
                return ct;
            }
        }

        /// <summary>
        /// Like Mof, this is one four-byte hex compare and nothing else in the chain.
        /// </summary>
        internal static ClassificatorType Job
        {
            get
            {
                var ct = new ClassificatorType("Job", ClassificatorGroup.Executables, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("01060100") }};
                return ct;
            }
        }

        /// <summary>
        /// Eighteen hex digits give a nine-byte compare. It is the only step.
        /// </summary>
        internal static ClassificatorType Scf
        {
            get
            {
                var ct = new ClassificatorType("Scf", ClassificatorGroup.Executables, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("5B5368656C6C5D0D0A") } };
                return ct;
            }
        }

        /// <summary>
        /// Built with FromAsciiString, so the pattern is written as text rather than hex digits.
        /// The plus sign is one of its four characters.
        /// </summary>
        internal static ClassificatorType Clb
        {
            get
            {
                var ct = new ClassificatorType("Clb", ClassificatorGroup.Executables, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromAsciiString("COM+") } };
                return ct;
            }
        }

        /// <summary>
        /// Two four-digit hex alternatives that share their first three digits and differ only in
        /// the last one.
        /// </summary>
        internal static ClassificatorType Cat
        {
            get
            {
                var ct = new ClassificatorType("Cat", ClassificatorGroup.Executables, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromMultiHexString("3082", "3083") } };
                return ct;
            }
        }

        /// <summary>
        /// The display name joins two names with a pipe. The first compare uses the same 16-digit
        /// header as MsDocuments. A seek of 0x400 (1024) and a 38-digit (19-byte) compare follow
        /// it. MsDocuments has only that header compare, so this chain is the same check with two
        /// more steps added.
        /// </summary>
        internal static ClassificatorType Msi
        {
            get
            {
                var ct = new ClassificatorType("Shs|Msi", ClassificatorGroup.Executables, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromHexString("D0CF11E0A1B11AE1"),
                        new ClassificatorSeekAction(0x400), 
                        ClassificatorCompareAction.FromHexString("52006F006F007400200045006E007400720079")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// A three-character, lower-case ASCII compare is the whole check.
        /// </summary>
        internal static ClassificatorType Cgx
        {
            get
            {
                var ct = new ClassificatorType("Cgx", ClassificatorGroup.Executables, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromAsciiString("cgx") } };
                return ct;
            }
        }

        #endregion

        #region "Documents"

        /// <summary>
        /// Uses LZMA. Its lone compare is the same eight-byte header that starts the Msi chain; Msi
        /// adds a seek and a second compare on top of it.
        /// </summary>
        internal static ClassificatorType MsDocuments
        {
            get
            {
                var ct = new ClassificatorType("MsDocuments", ClassificatorGroup.Documents, UzCompressorValues.UzCompressionMethod.LZMA)
                {
                    Actions = { ClassificatorCompareAction.FromHexString("D0CF11E0A1B11AE1") }
                };
                return ct;
            }
        }

        /// <summary>
        /// There is no fixed-position compare. Instead, one ClassificatorTextSearchAction carries
        /// nine tag fragments and the number 0x200 (512). Every fragment opens with a less-than
        /// sign and none includes the closing bracket, so each is also the start of a tag that
        /// carries attributes, such as "&lt;html lang".
        /// </summary>
        internal static ClassificatorType Html
        {
            get
            {
                var ct = new ClassificatorType("Html", ClassificatorGroup.Documents, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        new ClassificatorTextSearchAction(new[] {"<!DOCTYPE", "<html", "<head", "<iframe", "<img", "<object", "<script", "<table", "<div"}, 0x200)
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// Upper- and lower-case spellings are listed as separate alternatives, as Eml does with
        /// its header names. Each alternative is five characters, ending in a hyphen.
        /// </summary>
        internal static ClassificatorType Pdf
        {
            get
            {
                var ct = new ClassificatorType("Pdf", ClassificatorGroup.Documents, UzCompressorValues.UzCompressionMethod.LZMA) { Actions = { ClassificatorCompareAction.FromMultiAsciiString("%PDF-", "%pdf-") } };
                return ct;
            }
        }

        /// <summary>
        /// One eight-digit hex compare, paired with LZMA like the other binary document types in
        /// this region.
        /// </summary>
        internal static ClassificatorType Chm
        {
            get
            {
                var ct = new ClassificatorType("Chm", ClassificatorGroup.Documents, UzCompressorValues.UzCompressionMethod.LZMA) { Actions = { ClassificatorCompareAction.FromHexString("49545346") } };
                return ct;
            }
        }

        /// <summary>
        /// The verbatim string literal keeps the backslash as a plain character, so the pattern is
        /// six characters: a brace, a backslash, then "rtf1". In a regular literal, the "\r" would
        /// instead become a carriage return.
        /// </summary>
        internal static ClassificatorType RichTextFormat
        {
            get
            {
                var ct = new ClassificatorType("RichTextFormat", ClassificatorGroup.Documents, UzCompressorValues.UzCompressionMethod.None) {Actions = {ClassificatorCompareAction.FromAsciiString(@"{\rtf1")}};
                return ct;
            }
        }

        /// <summary>
        /// Four steps in order: a four-byte compare, a seek of 0x1E (30), an ASCII compare of
        /// "[Content_Types]", then a text search for four path fragments with the number 2048. The
        /// opening four bytes are also one of the Archives alternatives, so the later three steps
        /// are what this type adds on top of that shared header.
        /// </summary>
        internal static ClassificatorType MsDocumentsX
        {
            get
            {
                var ct = new ClassificatorType("MsDocumentsX", ClassificatorGroup.Documents, UzCompressorValues.UzCompressionMethod.LZMA)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromHexString("504B0304"),
                        new ClassificatorSeekAction(0x1E),
                        ClassificatorCompareAction.FromAsciiString("[Content_Types]"),
                        new ClassificatorTextSearchAction(new[] {"word/", "ppt/", "xl/", "rels/.rels"}, 2048),

                    }
                };

                return ct;
            }
        }

        /// <summary>
        /// The chain starts with a seek rather than a compare. Its 0x1E equals the 30 that ePub
        /// writes in decimal. All four alternatives begin with "mimetypeapplication/vnd." and
        /// differ only in the text after it.
        /// </summary>
        internal static ClassificatorType OpenDocuments
        {
            get
            {
                var ct = new ClassificatorType("OpenDocuments", ClassificatorGroup.Documents, UzCompressorValues.UzCompressionMethod.LZMA)
                {
                    Actions =
                    {
                        new ClassificatorSeekAction(0x1E), ClassificatorCompareAction.FromMultiAsciiString("mimetypeapplication/vnd.oasis.opendocument", 
                                                                                                            "mimetypeapplication/vnd.openofficeorg.extension", 
                                                                                                            "mimetypeapplication/vnd.sun.xml", 
                                                                                                            "mimetypeapplication/vnd.stardivision")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// An eleven-character ASCII compare, with the colon included in the pattern.
        /// </summary>
        internal static ClassificatorType VCard
        {
            get
            {
                var ct = new ClassificatorType("VCard", ClassificatorGroup.Documents, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromAsciiString("BEGIN:VCARD") }};
                return ct;
            }
        }

        /// <summary>
        /// The name string passed is "Email", not the property name Eml. The four alternatives
        /// cover two header names, each written once in lower case and once with capitals. The type
        /// carries LZMA.
        /// </summary>
        internal static ClassificatorType Eml
        {
            get
            {
                var ct = new ClassificatorType("Email", ClassificatorGroup.Documents, UzCompressorValues.UzCompressionMethod.LZMA) { Actions =
                                                                                                                                   {
                                                                                                                                       ClassificatorCompareAction.FromMultiAsciiString("delivered-to:", "return-path:", "Delivered-To:", "Return-Path:")
                                                                                                                                   } };
                return ct;
            }
        }

        /// <summary>
        /// Deflate64 is used only here and in Mobi. The chain is a seek of 30 and then one ASCII
        /// compare, with no compare step before the seek.
        /// </summary>
        internal static ClassificatorType ePub
        {
            get
            {
                var ct = new ClassificatorType("ePub", ClassificatorGroup.Documents, UzCompressorValues.UzCompressionMethod.Deflate64)
                {
                    Actions =
                    {
                        new ClassificatorSeekAction(30),
                        ClassificatorCompareAction.FromAsciiString("mimetypeapplication/epub+zip")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// A seek of 0x3c (60) followed by the eight-character "BOOKMOBI" compare. Like ePub, it
        /// carries Deflate64.
        /// </summary>
        internal static ClassificatorType Mobi
        {
            get
            {
                var ct = new ClassificatorType("Mobi", ClassificatorGroup.Documents, UzCompressorValues.UzCompressionMethod.Deflate64)
                {
                    Actions =
                    {
                        new ClassificatorSeekAction(0x3c),
                        ClassificatorCompareAction.FromAsciiString("BOOKMOBI")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// The pattern ends at the equals sign, so the quote and version number that follow are not
        /// part of the compare, and any version value fits.
        /// </summary>
        internal static ClassificatorType Xml
        {
            get
            {
                var ct = new ClassificatorType("Xml", ClassificatorGroup.Documents, UzCompressorValues.UzCompressionMethod.LZMA)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromAsciiString("<?xml version=")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// Two eight-character ASCII alternatives that share their first six characters and differ
        /// in the last two.
        /// </summary>
        internal static ClassificatorType PageDump
        {
            get
            {
                var ct = new ClassificatorType("PageDump", ClassificatorGroup.Documents, UzCompressorValues.UzCompressionMethod.LZMA)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromMultiAsciiString("PAGEDUMP", "PAGEDU64")
                    }
                };
                return ct;
            }
        }

        #endregion

        #region "Archive"

        internal static ClassificatorType Archives
        {
            get
            {
                var ct = new ClassificatorType("Archives", ClassificatorGroup.Archives, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromMultiEntries(new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "1F8B"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "425A68"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "504B0304"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "504B0708504B0304"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "526172211A0700"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "535A4444"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "504B3030504B0304"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "52617221"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "60EA"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "4D53434600000000"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "377ABCAF271C"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "1F9D"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "1FA0"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "FD377A585A00"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "41724301"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "7801730D626260"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "5D0000"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "894C5A4F"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "414C5A01"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "AA0400000000ADBBDA04000000"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "=<ar>"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "=!<arch>\n__________E"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "070707"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "070701"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "070702"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "\0           \0\0"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "=-ah"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "LZIP"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "**ACE**"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "RZIP"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "BH\u0005\u0007"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "GCAX"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "KGB_arch"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "SIT!"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "MSWIM\0\0"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "xar!"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "zPQ"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "ZZ"))
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// The largest seek in the class, 0x8001, which is 32769 in decimal. The five-character
        /// ASCII compare comes after it.
        /// </summary>
        internal static ClassificatorType ISO9660
        {
            get
            {
                var ct = new ClassificatorType("ISO9660", ClassificatorGroup.Archives, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        new ClassificatorSeekAction(0x8001),
                        ClassificatorCompareAction.FromAsciiString("CD001")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// Two seek-and-compare pairs: 0x1A (26) before "sfArk", and 0x15 (21) before "2". That
        /// last pattern is given as text through FromAsciiString, not as hex digits.
        /// </summary>
        internal static ClassificatorType Sfark
        {
            get
            {
                var ct = new ClassificatorType("Sfark", ClassificatorGroup.Archives, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        new ClassificatorSeekAction(0x1A),
                        ClassificatorCompareAction.FromAsciiString("sfArk"),
                        new ClassificatorSeekAction(0x15),
                        ClassificatorCompareAction.FromAsciiString("2")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// An eight-digit hex compare, then a seek of 14 in decimal, then three alternatives of
        /// unequal length: one single byte and two two-byte strings.
        /// </summary>
        internal static ClassificatorType Dar
        {
            get
            {
                var ct = new ClassificatorType("Dar", ClassificatorGroup.Archives, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromHexString("0000007B"), 
                        new ClassificatorSeekAction(14), 
                        ClassificatorCompareAction.FromMultiHexString("54", "4E4E", "4E53")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// A five-character ASCII compare, a seek of 14, then a ten-digit (five-byte) hex compare.
        /// One chain here mixes text and hex steps.
        /// </summary>
        internal static ClassificatorType Jar
        {
            get
            {
                var ct = new ClassificatorType("Jar", ClassificatorGroup.Archives, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromAsciiString("JARCS"),
                        new ClassificatorSeekAction(14), 
                        ClassificatorCompareAction.FromHexString("1A4A61721B")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// A seek of 2 is followed by eight five-character alternatives. The first, "-lh -", has a
        /// space where the others have a digit or the letter d, and that space is part of its
        /// pattern.
        /// </summary>
        internal static ClassificatorType Lhz
        {
            get
            {
                var ct = new ClassificatorType("Lha|Lhz", ClassificatorGroup.Archives, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        new ClassificatorSeekAction(2), 
                        ClassificatorCompareAction.FromMultiAsciiString("-lh -", "-lhd-", "-lh2-", "-lh3-", "-lh4-", "-lh5-", "-lh6-", "-lh7-")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// The seek of 20 is decimal, not hex, and is followed by a four-byte compare. No compare
        /// step comes before the seek.
        /// </summary>
        internal static ClassificatorType Zoo
        {
            get
            {
                var ct = new ClassificatorType("Zoo", ClassificatorGroup.Archives, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        new ClassificatorSeekAction(20),
                        ClassificatorCompareAction.FromHexString("FDC4A7DC")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// A seek of 0x101 (257), then the five-character "ustar" compare. The text after those
        /// five characters is not part of the pattern.
        /// </summary>
        internal static ClassificatorType Tar
        {
            get
            {
                var ct = new ClassificatorType("Tar", ClassificatorGroup.Archives, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        new ClassificatorSeekAction(0x101),
                        ClassificatorCompareAction.FromAsciiString("ustar")
                    }
                };
                return ct;
            }
        }

        #endregion

        #region "AudioVideo"

        /// <summary>
        /// Five types open with the same "RIFF" compare and seek 8: this one, Wav, VideoAvi,
        /// CorelDrawImage2 and AnimatedCursor. Only the compare after the seek differs between
        /// them, and here it is the seven-character "CDDAfmt".
        /// </summary>
        internal static ClassificatorType AudioCda
        {
            get
            {
                var ct = new ClassificatorType("AudioCda", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromAsciiString("RIFF"), 
                        new ClassificatorSeekAction(8), 
                        ClassificatorCompareAction.FromAsciiString("CDDAfmt")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// A four-character compare whose letter case varies inside the pattern.
        /// </summary>
        internal static ClassificatorType AudioFlac
        {
            get
            {
                var ct = new ClassificatorType("AudioFlac", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromAsciiString("fLaC") } };
                return ct;
            }
        }

        /// <summary>
        /// Same shape as the RIFF chains, but with "FORM" first. After seek 8, three four-character
        /// alternatives are listed.
        /// </summary>
        internal static ClassificatorType AudioAiff
        {
            get
            {
                var ct = new ClassificatorType("AudioAiff", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromAsciiString("FORM"), 
                        new ClassificatorSeekAction(0x8), 
                        ClassificatorCompareAction.FromMultiAsciiString("AIFF", "AIFC", "8SVX")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// A seven-character ASCII compare that includes the leading hash sign.
        /// </summary>
        internal static ClassificatorType M3U
        {
            get
            {
                var ct = new ClassificatorType("M3U", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromAsciiString("#EXTM3U") } };
                return ct;
            }
        }

        /// <summary>
        /// A single four-character ASCII compare with no seek.
        /// </summary>
        internal static ClassificatorType Midi
        {
            get
            {
                var ct = new ClassificatorType("Midi", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromAsciiString("MThd") } };
                return ct;
            }
        }

        /// <summary>
        /// The only step is a three-character ASCII compare.
        /// </summary>
        internal static ClassificatorType Mp3
        {
            get
            {
                var ct = new ClassificatorType("Mp3", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromAsciiString("ID3") } };
                return ct;
            }
        }

        /// <summary>
        /// Fourteen hex digits form a seven-byte compare.
        /// </summary>
        internal static ClassificatorType RealAudioMetadata
        {
            get
            {
                var ct = new ClassificatorType("RealAudioMetadata", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("727473703A2F2F") } };
                return ct;
            }
        }

        /// <summary>
        /// After the shared "RIFF" compare and seek 8 (see AudioCda), the final compare is "WAVE".
        /// </summary>
        internal static ClassificatorType Wav
        {
            get
            {
                var ct = new ClassificatorType("Wav", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromAsciiString("RIFF"), 
                        new ClassificatorSeekAction(8), 
                        ClassificatorCompareAction.FromAsciiString("WAVE")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// Six zero digits make a three-byte compare, followed by seek 4 and a seven-byte compare.
        /// That seven-byte string starts with the same eight hex digits as every VideoMp4
        /// alternative, and VideoMp4 also seeks 4 first.
        /// </summary>
        internal static ClassificatorType Video3gp
        {
            get
            {
                var ct = new ClassificatorType("Video3gp", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromHexString("000000"), 
                        new ClassificatorSeekAction(4), 
                        ClassificatorCompareAction.FromHexString("66747970336770")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// The compare after seek 8 is eight characters with a space in the middle. It is longer
        /// than the four-character tags that Wav and AnimatedCursor test at the same step.
        /// </summary>
        internal static ClassificatorType VideoAvi
        {
            get
            {
                var ct = new ClassificatorType("VideoAvi", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromAsciiString("RIFF"), 
                        new ClassificatorSeekAction(8),
                        ClassificatorCompareAction.FromAsciiString("AVI LIST")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// A single four-byte hex compare.
        /// </summary>
        internal static ClassificatorType VideoFlv
        {
            get
            {
                var ct = new ClassificatorType("VideoFlv", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("464C5601") } };
                return ct;
            }
        }

        /// <summary>
        /// A four-byte compare followed by a ClassificatorByteSearchAction for a 22-digit hex
        /// pattern with the number 0x1000 (4096). WebM uses the same four-byte compare but has no
        /// search step.
        /// </summary>
        internal static ClassificatorType VideoMatroska
        {
            get
            {
                var ct = new ClassificatorType("VideoMatroska", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None)
                {Actions = {ClassificatorCompareAction.FromHexString("1A45DFA3"), new ClassificatorByteSearchAction("4282886D6174726F736B61", 0x1000)}};
                return ct;
            }
        }

        /// <summary>
        /// Seek 4, then eight four-character alternatives, then seek 8 and the two-character "qt".
        /// The alternatives include "moov" and "ftyp", which are the first compares of QuickTimeVr
        /// and AacMediaFile, so those chains share their opening steps with this one.
        /// </summary>
        internal static ClassificatorType QuickTime
        {
            get
            {
                var ct = new ClassificatorType("QuickTime", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        new ClassificatorSeekAction(4),
                        ClassificatorCompareAction.FromMultiAsciiString("moov", "free", "mdat", "wide", "pnot", "skip", "idsc", "ftyp"),
                        new ClassificatorSeekAction(8),
                        ClassificatorCompareAction.FromAsciiString("qt")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// Built with the display name "QuickTime", the same string the QuickTime property passes.
        /// Its steps are seek 4, "moov", seek 0xB (11), and then "lmvhd".
        /// </summary>
        internal static ClassificatorType QuickTimeVr
        {
            get
            {
                var ct = new ClassificatorType("QuickTime", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        new ClassificatorSeekAction(4),
                        ClassificatorCompareAction.FromAsciiString("moov"),
                        new ClassificatorSeekAction(0xB),
                        ClassificatorCompareAction.FromAsciiString("lmvhd")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// The display name joins two names with a pipe. After seek 4 there is one compare with
        /// five sixteen-digit alternatives. All five share their first eight digits, so only the
        /// last eight digits tell them apart.
        /// </summary>
        internal static ClassificatorType VideoMp4
        {
            get
            {
                var ct = new ClassificatorType("Mp4|3gp2", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None) { Actions =
                                                                                                                                      {
                                                                                                                                          new ClassificatorSeekAction(4), 
                                                                                                                                          ClassificatorCompareAction.FromMultiHexString("6674797033677035", // "3gp5" profile
                                                                                                                                                                                        "667479704D344120", // "M4A " m4a Apple 
                                                                                                                                                                                        "667479704D534E56", // "MSNV" mp4 Sony
                                                                                                                                                                                        "6674797069736F6D", // "isom" mp4 Standard
                                                                                                                                                                                        "667479706D703432") // "mp42" mp4 Standard
                                                                                                                                      } };
                return ct;
            }
        }

        /// <summary>
        /// A three-byte compare, seek 3, then sixteen one-byte alternatives from B0 through BF.
        /// Together these cover every byte whose high hex digit is B.
        /// </summary>
        internal static ClassificatorType VideoMpeg
        {
            get
            {
                var ct = new ClassificatorType("Mpeg", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromHexString("000001"), 
                        new ClassificatorSeekAction(3), 
                        ClassificatorCompareAction.FromMultiHexString("B0", "B1", "B2", "B3", "B4", "B5", "B6", "B7", "B8", "B9", "BA", "BB", "BC", "BD", "BE", "BF")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// One fourteen-byte compare whose last eight bytes are zero. The display name is "Ogg".
        /// </summary>
        internal static ClassificatorType VideoOgg
        {
            get
            {
                var ct = new ClassificatorType("Ogg", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromHexString("4F67675300020000000000000000")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// A four-character compare that begins with a period.
        /// </summary>
        internal static ClassificatorType RealMedia
        {
            get
            {
                var ct = new ClassificatorType("RealMedia", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromAsciiString(".RMF") } };
                return ct;
            }
        }

        /// <summary>
        /// Two three-character alternatives that differ only in their first letter.
        /// </summary>
        internal static ClassificatorType ShockWaveFlash
        {
            get
            {
                var ct = new ClassificatorType("ShockWaveFlash", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromMultiAsciiString("CWS", "FWS")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// Sixteen hex digits give an eight-byte compare.
        /// </summary>
        internal static ClassificatorType WindowsMediaFile
        {
            get
            {
                var ct = new ClassificatorType("WindowsMediaFile", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromHexString("3026B2758E66CF11")
                    }
                };
                return ct;
            }
        }

        internal static ClassificatorType WebM
        {
            get
            {
                // A four-byte check only. Any file with this header fits here, including those
                // that VideoMatroska also accepts.
                var ct = new ClassificatorType("WebM", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None) {Actions = {ClassificatorCompareAction.FromHexString("1A45DFA3")}};
                return ct;
            }
        }

        /// <summary>
        /// Seek 4, "ftyp", seek 8, then six alternatives. "M4V" is the start of both "M4VH" and
        /// "M4VP", so any text beginning with either longer entry also begins with the shorter one.
        /// This is the only LZMA entry in the AudioVideo region.
        /// </summary>
        internal static ClassificatorType AacMediaFile
        {
            get
            {
                var ct = new ClassificatorType("AacMediaFile", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.LZMA)
                {
                    Actions =
                    {
                        new ClassificatorSeekAction(4),
                        ClassificatorCompareAction.FromAsciiString("ftyp"),
                        new ClassificatorSeekAction(8),
                        ClassificatorCompareAction.FromMultiAsciiString("M4A", "M4B", "M4P", "M4V", "M4VH", "M4VP")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// One four-character ASCII compare.
        /// </summary>
        internal static ClassificatorType NullsoftVideo
        {
            get
            {
                var ct = new ClassificatorType("NullsoftVideo", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromAsciiString("NSVf")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// A five-character compare starting with a hash and an exclamation mark.
        /// </summary>
        internal static ClassificatorType Amr
        {
            get
            {
                var ct = new ClassificatorType("Amr", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromAsciiString("#!AMR") } };
                return ct;
            }
        }

        /// <summary>
        /// A four-character compare beginning with a period, in the same form as RealMedia.
        /// </summary>
        internal static ClassificatorType AudioAu
        {
            get
            {
                var ct = new ClassificatorType("AudioAu", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromAsciiString(".snd") } };
                return ct;
            }
        }

        /// <summary>
        /// One four-byte hex compare.
        /// </summary>
        internal static ClassificatorType AudioDss
        {
            get
            {
                var ct = new ClassificatorType("AudioDss", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("02647373") } };
                return ct;
            }
        }

        /// <summary>
        /// A six-byte hex compare whose last two bytes are zero.
        /// </summary>
        internal static ClassificatorType AudioMmf
        {
            get
            {
                var ct = new ClassificatorType("AudioMmf", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("4D4D4D440000") } };
                return ct;
            }
        }

        /// <summary>
        /// One four-character compare, paired with Store like Link.
        /// </summary>
        internal static ClassificatorType WavPack
        {
            get
            {
                var ct = new ClassificatorType("WavPack", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.Store) { Actions = { ClassificatorCompareAction.FromAsciiString("wvpk") } };
                return ct;
            }
        }

        /// <summary>
        /// Three seek-and-compare pairs at 4, 8 and 0xc (12). The last pair, seek 12 then "08",
        /// matches the last pair of FlicAnimationFlc. The two types differ at the first compare,
        /// "11AF" here against "12AF".
        /// </summary>
        internal static ClassificatorType FlicAnimationFli
        {
            get
            {
                var ct = new ClassificatorType("FlicAnimationFli", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        new ClassificatorSeekAction(4),
                        ClassificatorCompareAction.FromHexString("11AF"),
                        new ClassificatorSeekAction(8),
                        ClassificatorCompareAction.FromHexString("4001C8"),
                        new ClassificatorSeekAction(0xc),
                        ClassificatorCompareAction.FromHexString("08")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// Two seek-and-compare pairs instead of FlicAnimationFli's three, with no compare at seek
        /// 8.
        /// </summary>
        internal static ClassificatorType FlicAnimationFlc
        {
            get
            {
                var ct = new ClassificatorType("FlicAnimationFlc", ClassificatorGroup.AudioVideo, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        new ClassificatorSeekAction(4),
                        ClassificatorCompareAction.FromHexString("12AF"),
                        new ClassificatorSeekAction(0xc),
                        ClassificatorCompareAction.FromHexString("08")
                    }
                };
                return ct;
            }
        }

        #endregion

        #region "Images"

        /// <summary>
        /// Only a two-character compare, the shortest ASCII pattern in the Images region. It is
        /// paired with PPMd.
        /// </summary>
        internal static ClassificatorType Bitmap
        {
            get
            {
                var ct = new ClassificatorType("Bitmap", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.PPMd) { Actions = { ClassificatorCompareAction.FromAsciiString("BM") } };
                return ct;
            }
        }

        /// <summary>
        /// Two six-character alternatives that differ only in their two middle digits.
        /// </summary>
        internal static ClassificatorType Gif
        {
            get
            {
                var ct = new ClassificatorType("Gif", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.LZMA) { Actions = { ClassificatorCompareAction.FromMultiAsciiString("GIF87a", "GIF89a") } };
                return ct;
            }
        }

        /// <summary>
        /// Eight hex digits give a four-byte compare, three of whose bytes are zero.
        /// </summary>
        internal static ClassificatorType Icon
        {
            get
            {
                var ct = new ClassificatorType("Icon", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.LZMA) { Actions = { ClassificatorCompareAction.FromHexString("00000100") } };
                return ct;
            }
        }

        /// <summary>
        /// Built with explicit Add calls rather than an initializer. This gives the same ordered
        /// list: a three-byte compare, seek 3, one-byte alternatives, seek 6, then five- or
        /// six-byte alternatives.
        /// </summary>
        internal static ClassificatorType Jpeg
        {
            get
            {
                var ct = new ClassificatorType("Jpeg", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None);
                ct.Actions.Add(ClassificatorCompareAction.FromHexString("FFD8FF"));

                // The seek value 3 equals the length of the three-byte compare added just above.
                ct.Actions.Add(new ClassificatorSeekAction(3));
                ct.Actions.Add(ClassificatorCompareAction.FromMultiHexString("E0", "E1", "E8"));

                // The three alternatives after seek 6 are 5, 5 and 6 bytes long.
                ct.Actions.Add(new ClassificatorSeekAction(6));
                ct.Actions.Add(ClassificatorCompareAction.FromMultiHexString("4A46494600", "4578696600", "535049464600"));

                return ct;
            }
        }

        /// <summary>
        /// Also built with Add calls, so the action order is the order of the statements.
        /// </summary>
        internal static ClassificatorType ImagePcx
        {
            get
            {
                var ct = new ClassificatorType("ImagePcx", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None);
                // Two one-byte alternatives for the first step.
                ct.Actions.Add(ClassificatorCompareAction.FromMultiHexString("0A", "B1"));

                // After seek 2 come three two-byte alternatives.
                ct.Actions.Add(new ClassificatorSeekAction(2));
                ct.Actions.Add(ClassificatorCompareAction.FromMultiHexString("0101", "DE3A", "0108"));

                return ct;
            }
        }

        /// <summary>
        /// An eight-byte hex compare as the whole check, paired with LZMA.
        /// </summary>
        internal static ClassificatorType Png
        {
            get
            {
                var ct = new ClassificatorType("Png", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.LZMA) { Actions = { ClassificatorCompareAction.FromHexString("89504E470D0A1A0A") } };
                return ct;
            }
        }

        /// <summary>
        /// A single four-byte hex compare, paired with LZMA.
        /// </summary>
        internal static ClassificatorType Psd
        {
            get
            {
                var ct = new ClassificatorType("Psd", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.LZMA) { Actions = { ClassificatorCompareAction.FromHexString("38425053") } };
                return ct;
            }
        }

        /// <summary>
        /// Ten hex digits give a five-byte compare.
        /// </summary>
        internal static ClassificatorType Svf
        {
            get
            {
                var ct = new ClassificatorType("Svf", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("5356462076") } };
                return ct;
            }
        }

        /// <summary>
        /// Four alternatives: the first is three bytes and the other three are four bytes, so the
        /// entries in one step do not share a length.
        /// </summary>
        internal static ClassificatorType Tiff
        {
            get
            {
                var ct = new ClassificatorType("Tiff", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.LZMA) { Actions = { ClassificatorCompareAction.FromMultiHexString("492049", "49492A00", "4D4D002A", "4D4D002B") } };
                return ct;
            }
        }

        /// <summary>
        /// A single four-byte hex compare.
        /// </summary>
        internal static ClassificatorType ImageMng
        {
            get
            {
                var ct = new ClassificatorType("ImageMng", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("8A4D4E47") } };
                return ct;
            }
        }

        /// <summary>
        /// There is no compare step, only one ClassificatorByteSearchAction with a 28-digit
        /// (14-byte) hex pattern and the number 0x200 (512). Like Html, this type relies on a
        /// search alone. It carries PPMd.
        /// </summary>
        internal static ClassificatorType ImageMiff
        {
            get
            {
                var ct = new ClassificatorType("ImageMiff", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.PPMd) { Actions = { new ClassificatorByteSearchAction("69643D496D6167654D616769636B", 0x200) } };
                return ct;
            }
        }

        /// <summary>
        /// Two four-byte alternatives that differ only in the third byte.
        /// </summary>
        internal static ClassificatorType ImageArt
        {
            get
            {
                var ct = new ClassificatorType("ImageArt", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromMultiHexString("4A47030E", "4A47040E") } };
                return ct;
            }
        }

        /// <summary>
        /// Sixteen hex digits give an eight-byte compare.
        /// </summary>
        internal static ClassificatorType CorelDrawImage
        {
            get
            {
                var ct = new ClassificatorType("CorelDrawImage", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("4D535F564F494345") } };
                return ct;
            }
        }

        /// <summary>
        /// A RIFF chain (see AudioCda) that ends with the three-character "CDR". The pattern stops
        /// there, so the character after it is not part of the compare.
        /// </summary>
        internal static ClassificatorType CorelDrawImage2
        {
            get
            {
                var ct = new ClassificatorType("CorelDrawImage2", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromAsciiString("RIFF"), 
                        new ClassificatorSeekAction(8), 
                        ClassificatorCompareAction.FromAsciiString("CDR")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// A single eight-character ASCII compare.
        /// </summary>
        internal static ClassificatorType CorelDrawImage3
        {
            get
            {
                var ct = new ClassificatorType("CorelDrawImage3", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromAsciiString("Caml1999") } };
                return ct;
            }
        }

        /// <summary>
        /// A three-character ASCII compare with no seek.
        /// </summary>
        internal static ClassificatorType ImageCpc
        {
            get
            {
                var ct = new ClassificatorType("ImageCpc", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromAsciiString("CPC") } };
                return ct;
            }
        }

        /// <summary>
        /// A four-character ASCII compare.
        /// </summary>
        internal static ClassificatorType ImageDpx
        {
            get
            {
                var ct = new ClassificatorType("ImageDpx", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromAsciiString("XPDS") } };
                return ct;
            }
        }

        /// <summary>
        /// Fourteen hex digits give a seven-byte compare.
        /// </summary>
        internal static ClassificatorType ImageEcw
        {
            get
            {
                var ct = new ClassificatorType("ImageEcw", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("65020102060400") } };
                return ct;
            }
        }

        /// <summary>
        /// A single four-byte hex compare.
        /// </summary>
        internal static ClassificatorType ImageExr
        {
            get
            {
                var ct = new ClassificatorType("ImageExr", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("762F3101") } };
                return ct;
            }
        }

        /// <summary>
        /// A long hex compare in which the pair 20 repeats many times between its first and last
        /// bytes. Any edit must keep an even digit count so that the string still splits into whole
        /// bytes.
        /// </summary>
        internal static ClassificatorType ImageFits
        {
            get
            {
                var ct = new ClassificatorType("ImageFits", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("53494D504C4520203D202020202020202020202020202020202020202054") } };
                return ct;
            }
        }

        /// <summary>
        /// Thirty-two hex digits give a sixteen-byte compare.
        /// </summary>
        internal static ClassificatorType ImageCrw
        {
            get
            {
                var ct = new ClassificatorType("ImageCrw", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("49491A00000048454150434344520200") } };
                return ct;
            }
        }

        /// <summary>
        /// A six-character ASCII compare.
        /// </summary>
        internal static ClassificatorType JpegInterchangeFormat
        {
            get
            {
                var ct = new ClassificatorType("JpegInterchangeFormat", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromAsciiString("JIF99a") } };
                return ct;
            }
        }

        /// <summary>
        /// Twenty hex digits give a ten-byte compare, beginning with three zero bytes.
        /// </summary>
        internal static ClassificatorType Jpeg2000
        {
            get
            {
                var ct = new ClassificatorType("Jpeg2000", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("0000000C6A5020200D0A") } };
                return ct;
            }
        }

        /// <summary>
        /// Four lower-case characters form the whole check.
        /// </summary>
        internal static ClassificatorType AppleIcon
        {
            get
            {
                var ct = new ClassificatorType("AppleIcon", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) {Actions = {ClassificatorCompareAction.FromAsciiString("icns")}};
                return ct;
            }
        }

        /// <summary>
        /// Five three-byte alternatives. Each shares its first and last byte with the others and
        /// differs only in the middle byte.
        /// </summary>
        internal static ClassificatorType PortableImages
        {
            get
            {
                var ct = new ClassificatorType("PortableImages", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromMultiHexString("50340A", "50310A", "50360A", "50330A", "50350A")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// Twelve hex digits give a six-byte compare.
        /// </summary>
        internal static ClassificatorType ImagePgf
        {
            get
            {
                var ct = new ClassificatorType("ImagePgf", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("504746011000") } };
                return ct;
            }
        }

        /// <summary>
        /// Two alternatives in different encodings within one step: a 25-character text entry and a
        /// four-byte hex entry.
        /// </summary>
        internal static ClassificatorType PaintShopProImages
        {
            get
            {
                var ct = new ClassificatorType("PaintShopProImages", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromMultiEntries(new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "Paint Shop Pro Image File"),
                                                                    new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "7E424B00"))
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// Eighteen hex digits give a nine-byte compare.
        /// </summary>
        internal static ClassificatorType ImageRas
        {
            get
            {
                var ct = new ClassificatorType("ImageRas", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("737263646F6369643A") } };
                return ct;
            }
        }

        /// <summary>
        /// A three-byte compare whose hex string is the first six digits of ImageRgb's twelve-digit
        /// string. ImageRgb is therefore a longer check that starts with the same bytes.
        /// </summary>
        internal static ClassificatorType ImageSgi
        {
            get
            {
                var ct = new ClassificatorType("ImageSgi", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("01DA01") } };
                return ct;
            }
        }

        /// <summary>
        /// Twelve hex digits (six bytes). See ImageSgi for the shared first three bytes.
        /// </summary>
        internal static ClassificatorType ImageRgb
        {
            get
            {
                var ct = new ClassificatorType("ImageRgb", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("01DA01010003") } };
                return ct;
            }
        }

        /// <summary>
        /// Seek 1, then six four-byte alternatives, each ending in two zero bytes.
        /// </summary>
        internal static ClassificatorType Tga
        {
            get
            {
                var ct = new ClassificatorType("Tga", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        new ClassificatorSeekAction(1),
                        ClassificatorCompareAction.FromMultiHexString("01010000", "01090000", "000A0000", "00020000", "00030000", "000B0000")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// A RIFF chain ending with two alternatives, "ACON" and "WEBP". It is paired with LZMA and
        /// sits in the Images group.
        /// </summary>
        internal static ClassificatorType AnimatedCursor
        {
            get
            {
                var ct = new ClassificatorType("AnimatedCursor", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.LZMA)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromAsciiString("RIFF"), 
                        new ClassificatorSeekAction(8), 
                        ClassificatorCompareAction.FromMultiAsciiString("ACON", "WEBP")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// Two alternatives of different case and length, eight and twelve characters.
        /// </summary>
        internal static ClassificatorType Gimp
        {
            get
            {
                var ct = new ClassificatorType("Gimp", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromMultiAsciiString("gimp xcf", "GIMP Palette") } };
                return ct;
            }
        }

        /// <summary>
        /// Nine characters, including both comment delimiters and the spaces around the letters.
        /// </summary>
        internal static ClassificatorType ImageXpm
        {
            get
            {
                var ct = new ClassificatorType("ImageXpm", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromAsciiString("/* XPM */") } };
                return ct;
            }
        }

        /// <summary>
        /// A fifteen-character ASCII compare that includes a hyphen.
        /// </summary>
        internal static ClassificatorType ImageRaf
        {
            get
            {
                var ct = new ClassificatorType("ImageRaf", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromAsciiString("FUJIFILMCCD-RAW") } };
                return ct;
            }
        }

        /// <summary>
        /// A four-character ASCII compare.
        /// </summary>
        internal static ClassificatorType ImageOrf
        {
            get
            {
                var ct = new ClassificatorType("ImageOrf", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromAsciiString("IIRS") } };
                return ct;
            }
        }

        /// <summary>
        /// A four-byte hex compare.
        /// </summary>
        internal static ClassificatorType ImageRw2
        {
            get
            {
                var ct = new ClassificatorType("ImageRw2", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("49495500") } };
                return ct;
            }
        }

        /// <summary>
        /// A five-character ASCII compare with mixed case.
        /// </summary>
        internal static ClassificatorType ImageX3f
        {
            get
            {
                var ct = new ClassificatorType("ImageX3f", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromAsciiString("FOVbc") } };
                return ct;
            }
        }

        /// <summary>
        /// A five-character ASCII compare with mixed case.
        /// </summary>
        internal static ClassificatorType ImageCgm
        {
            get
            {
                var ct = new ClassificatorType("ImageCgm", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromAsciiString("BegMF") } };
                return ct;
            }
        }

        /// <summary>
        /// Three four-byte alternatives. The second and third differ only in their first byte.
        /// </summary>
        internal static ClassificatorType WindowsMetaFile1
        {
            get
            {
                var ct = new ClassificatorType("WindowsMetaFile1", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromMultiHexString("D7CDC69A", "02000900", "01000900") } };
                return ct;
            }
        }

        /// <summary>
        /// A one-byte compare, then seek 0x28 (40), then a four-character ASCII compare whose first
        /// character is a space. Removing the space would leave a three-character pattern.
        /// </summary>
        internal static ClassificatorType WindowsMetaFile2
        {
            get
            {
                var ct = new ClassificatorType("WindowsMetaFile2", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None)
                {
                    Actions =
                    {
                        ClassificatorCompareAction.FromHexString("01"),
                        new ClassificatorSeekAction(0x28), 
                        ClassificatorCompareAction.FromAsciiString(" EMF")
                    }
                };
                return ct;
            }
        }

        /// <summary>
        /// Seek 0x14 (20), then four upper-case characters. Gimp, by contrast, has no seek step.
        /// </summary>
        internal static ClassificatorType GimpBrush
        {
            get
            {
                var ct = new ClassificatorType("GimpBrush", ClassificatorGroup.Images, UzCompressorValues.UzCompressionMethod.None) {Actions = {new ClassificatorSeekAction(0x14), ClassificatorCompareAction.FromAsciiString("GIMP")}};
                return ct;
            }
        }

        #endregion

        #region "Other"

        /// <summary>
        /// A single four-byte hex compare.
        /// </summary>
        internal static ClassificatorType Eps1
        {
            get
            {
                var ct = new ClassificatorType("Eps1", ClassificatorGroup.Other, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("C5D0D3C6") } };
                return ct;
            }
        }

        /// <summary>
        /// Uses the single-string ClassificatorTextSearchAction constructor with "EPS" and the
        /// number 4, after a seek of 0xf (15). The other text searches in this class pass an array
        /// of strings.
        /// </summary>
        internal static ClassificatorType Eps2
        {
            get
            {
                var ct = new ClassificatorType("Eps2", ClassificatorGroup.Other, UzCompressorValues.UzCompressionMethod.None) { Actions = { new ClassificatorSeekAction(0xf), new ClassificatorTextSearchAction("EPS", 4) } };
                return ct;
            }
        }

        /// <summary>
        /// Three alternatives in one step: a two-character text entry and two hex entries of three
        /// and thirteen bytes.
        /// </summary>
        internal static ClassificatorType PostScript
        {
            get
            {
                var ct = new ClassificatorType("PostScript", ClassificatorGroup.Other, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromMultiEntries(new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Ascii, "%!"), new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "042521"), new ClassificatorCompareActionEntry(ClassificatorCompareActionEntry.Type.Hex, "1B252D31323334355825215053")) } };
                return ct;
            }
        }

        /// <summary>
        /// A seek of 90, written in decimal, then an eight-byte hex compare. Autocad2 seeks to the
        /// same value.
        /// </summary>
        internal static ClassificatorType Autocad
        {
            get
            {
                var ct = new ClassificatorType("Autocad", ClassificatorGroup.Other, UzCompressorValues.UzCompressionMethod.None) { Actions = { new ClassificatorSeekAction(90), ClassificatorCompareAction.FromHexString("574D50484F544F00") } };
                return ct;
            }
        }

        /// <summary>
        /// A seek of 90 and one compare with seventeen ASCII alternatives. "AC1." and "AC2." end in
        /// a period, unlike the six-character entries, so they are not prefixes of those entries.
        /// </summary>
        internal static ClassificatorType Autocad2
        {
            get
            {
                var ct = new ClassificatorType("Autocad2", ClassificatorGroup.Other, UzCompressorValues.UzCompressionMethod.None) { Actions = { new ClassificatorSeekAction(90), ClassificatorCompareAction.FromMultiAsciiString("MC0.0", "AC1.", "AC2.", "AC1001", "AC1002", "AC1003", "AC1004", "AC1006", "AC1009", "AC1012", "AC1014", "AC1015", "AC1018", "AC1021", "AC1024", "AC1027", "(DWF") } };
                return ct;
            }
        }

        #endregion

        #region "Database"

        /// <summary>
        /// A single four-byte hex compare.
        /// </summary>
        internal static ClassificatorType Dbx
        {
            get
            {
                var ct = new ClassificatorType("Dbx", ClassificatorGroup.Database, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("CFAD12FE") } };
                return ct;
            }
        }

        /// <summary>
        /// Thirty-eight hex digits give a nineteen-byte compare. It is one of the two types in the
        /// Database region, with Dbx.
        /// </summary>
        internal static ClassificatorType Mdb
        {
            get
            {
                var ct = new ClassificatorType("Mdb", ClassificatorGroup.Database, UzCompressorValues.UzCompressionMethod.None) { Actions = { ClassificatorCompareAction.FromHexString("000100005374616E64617264204A6574204442") } };
                return ct;
            }
        }

        #endregion
    }
}
