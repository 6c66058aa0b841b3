/*
 * Picks a compression method for a file by testing its bytes against the file types exposed as
 * non-public static properties of ClassificatorTypes. The static constructor indexes each type
 * once: by the byte offset its first compare action applies at, and by each byte that compare can
 * start with. Types whose key action is a search go to a separate list. GetClassification reads
 * one byte at each indexed offset, binary-searches for a matching root, and runs that root's
 * types' full action chains from the start of the stream. It then tries the search-only types, and
 * falls back to PPMd when nothing matches.
 */
using QuavoLix.Classes.FileClassifications.Actions;

namespace QuavoLix.Classes.FileClassifications {
    /// <summary>
    /// Classificator class is responsible for detecting type of input stream.
    /// Due this detections QuavoLixLib uses suitable compression method.
    /// </summary>
    internal static class Classificator {
        #region Fields

        /// <summary>
        /// Maps an offset to the roots for that offset, kept sorted by _RootComparer so lookups can
        /// use BinarySearch.
        /// </summary>
        private static System.Collections.Generic.Dictionary<long, System.Collections.Generic.List<ClassificatorRoot>> _Trees;
        private static ClassificatorRootComparer _RootComparer;
        /// <summary>
        /// Types that have no single first byte to index on, so each is tried in full after the
        /// offset lookups.
        /// </summary>
        private static System.Collections.Generic.List<ClassificatorType> _DirectSearches;

        #endregion

        #region Constructor

        static Classificator() {
            _Trees = new System.Collections.Generic.Dictionary<long, System.Collections.Generic.List<ClassificatorRoot>>();
            _RootComparer = new ClassificatorRootComparer();
            _DirectSearches = new System.Collections.Generic.List<ClassificatorType>();

            // Runs once before first use; every later call only reads the three collections.
            MakeRoots();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Any exception here is swallowed, which can leave the tables partly filled.
        /// </summary>
        private static void MakeRoots() {
            try {
                System.Collections.Generic.List<ClassificatorType> fileTypes = new System.Collections.Generic.List<ClassificatorType>();
                System.Reflection.PropertyInfo[] properties = typeof(ClassificatorTypes).GetProperties(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

                foreach (System.Reflection.PropertyInfo property in properties)
                    fileTypes.Add(property.GetAccessors(true)[0].Invoke(typeof(ClassificatorTypes), null) as ClassificatorType);

                System.Collections.Generic.Dictionary<string, ClassificatorRoot> roots = new System.Collections.Generic.Dictionary<string, ClassificatorRoot>();

                foreach (ClassificatorType fileType in fileTypes) {
                    long offset = 0;
                    // A leading seek action moves the key action to index 1. For example, seek
                    // Offset 8 then compare starting with byte b files the type under the key made
                    // from (b, 8).
                    ClassificatorSeekAction seek = fileType.Actions[0] as ClassificatorSeekAction;

                    if (seek != null)
                        offset = seek.Offset;

                    ClassificatorCompareAction compare = fileType.Actions[(offset == 0) ? 0 : 1] as ClassificatorCompareAction;

                    if (compare != null) {
                        byte[] firstBytes = compare.GetFirstBytes().ToArray();

                        foreach (byte b in firstBytes) {
                            // Types whose compares share a first byte at the same offset share one
                            // root.
                            string key = ClassificatorRoot.ToString(b, offset);

                            if (!roots.ContainsKey(key))
                                roots.Add(key, new ClassificatorRoot(b, offset));

                            ClassificatorRoot root = roots[key];

                            root.AddType(fileType);
                        }
                    }

                    // Uses the same index as the compare lookup, so only a search in the key
                    // position puts a type in _DirectSearches.
                    ClassificatorSearchAction search = fileType.Actions[(offset == 0) ? 0 : 1] as ClassificatorSearchAction;

                    if (search != null)
                        _DirectSearches.Add(fileType);
                }

                foreach (ClassificatorRoot root in roots.Values) {
                    if (!_Trees.ContainsKey(root.Offset))
                        _Trees.Add(root.Offset, new System.Collections.Generic.List<ClassificatorRoot>());
                    

                    // A negative result is the bitwise complement of the insertion point, so
                    // inserting at ~index keeps the list sorted.
                    int index = _Trees[root.Offset].BinarySearch(root, _RootComparer);
                    
                    if (index < 0)
                        _Trees[root.Offset].Insert(~index, root);

                }
            } catch {
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets compression method by classification of input stream.
        /// </summary>
        /// <param name="filePath">The path of the source file processed.</param>
        /// <returns>The instance of UzCompressionMethod</returns>
        internal static UzCompressorValues.UzCompressionMethod GetClassification(string filePath) {
            try {
                using (System.IO.FileStream sourceStream = LongPathUtils.LongPath.File.OpenRead(filePath)) {
                    // This exception is caught by the bare catch below, giving PPMd.
                    if (!sourceStream.CanSeek || !sourceStream.CanRead)
                        throw new System.Exception();

                    // Files under 1024 bytes are always stored uncompressed.
                    if (sourceStream.Length < 1024)
                        return UzCompressorValues.UzCompressionMethod.Store;


                    int inByte = 0;

                    foreach (long offset in _Trees.Keys) { //nemusi nutne byt serazeny podle offsetu
                        sourceStream.Seek(offset, System.IO.SeekOrigin.Begin);
                                
                        // A read past the end means this offset cannot match; the keys are not
                        // sorted, so a later one may still be inside the file.
                        if ((inByte = sourceStream.ReadByte()) < 0)
                            continue;

                        // Builds a probe root only to locate the stored root with the same byte
                        // and offset.
                        ClassificatorRoot root = new ClassificatorRoot((byte)inByte, offset);
                        int index = _Trees[offset].BinarySearch(root, _RootComparer);

                        if (index < 0)
                            continue;

                        // The stored root, unlike the probe, carries the candidate types.
                        root = _Trees[offset][index];

                        foreach (ClassificatorType fileType in root.Types) {
                            // Each candidate's actions run from byte 0 because an earlier
                            // candidate's actions may have moved the position.
                            sourceStream.Seek(0, System.IO.SeekOrigin.Begin);

                            bool match = true;

                            // All actions must match in order; the first failing one stops this
                            // candidate.
                            foreach (IClassificatorAction cfa in fileType.Actions) {
                                match = cfa.DoMatch(sourceStream);

                                if (!match)
                                    break;
                            }

                            if (match)
                                return fileType.Method;
                        }

                        // None of this root's types match, so the later offsets are tried before
                        // the search-only types.
                        continue;
                    }




                    // Reached only when no indexed offset yields a match.
                    foreach (ClassificatorType fileType in _DirectSearches) {
                        sourceStream.Seek(0, System.IO.SeekOrigin.Begin);

                        bool match = true;

                        foreach (IClassificatorAction cfa in fileType.Actions) {
                            match = cfa.DoMatch(sourceStream);

                            if (!match)
                                break;
                        }

                        if (match)
                            return fileType.Method;
                    }
                        
                }
            }
                
            catch (System.IO.FileNotFoundException) {
                // A missing file is treated as content to store.
                return UzCompressorValues.UzCompressionMethod.Store;
            }
                
            catch {
            }
                
            // Default for unmatched content and for any other error swallowed above.
            return UzCompressorValues.UzCompressionMethod.PPMd;
        }

        #endregion
    }
}
