using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Exceptions;
using Mivoza.Pdf.Core.Security;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Core
{
    /// <summary>
    /// Reads an existing PDF file (ISO 32000-1, 7.5): the header, the cross-reference tables and
    /// streams with their trailers, the objects of the body and of object streams, decrypting
    /// strings and streams with the document's security handler. References between the loaded
    /// objects are resolved, so the document is a graph of Cos objects as one built in memory:
    /// indirect dictionaries and streams become containers that keep their original object
    /// number (DeletePackage) for incremental saves.
    /// </summary>
    internal class FileReader
    {
        private byte[] data;
        private int position;
        private int headerOffset = -1;
        private FileStructure[] fileStructure = new FileStructure[0];
        private PdfCosDictionary trailer;
        private PdfSecurityHandler securityHandler;
        private string password;
        private int encryptObjectNumber = -1;
        private AspectInfo documentCatalog;
        private PdfCosDictionaryContainer documentInformation;
        private List<PdfCosDictionaryContainer> pages;
        private Dictionary<int, PdfCosObject[]> objectStreams = new Dictionary<int, PdfCosObject[]>();
        private bool objectsLoaded;
        private bool referencesResolved;
        private long startXRef = -2;
        private bool crossReferenceStream;

        internal FileReader(Stream stream)
        {
            MemoryStream memory = new MemoryStream();
            stream.CopyTo(memory);
            data = memory.ToArray();
        }

        #region Properties

        internal AspectInfo DocumentCatalog
        {
            get { return documentCatalog; }
        }

        internal PdfCosDictionaryContainer DocumentInformationDictionary
        {
            get { return documentInformation; }
        }

        internal PdfSecurityHandler SecurityHandler
        {
            get { return securityHandler; }
        }

        internal FileStructure[] FileStructure
        {
            get { return fileStructure; }
        }

        internal int PageCount
        {
            get { return pages != null ? pages.Count : 0; }
        }

        internal List<PdfCosDictionaryContainer> Pages
        {
            get { return pages; }
        }

        /// <summary>
        /// Pages are read with their content and annotations.
        /// </summary>
        internal bool PageCacheModeLocal
        {
            get { return true; }
        }

        /// <summary>
        /// Offset of the last cross-reference section, from the startxref line at the end of the
        /// file; -1 when there is none.
        /// </summary>
        internal long StartXRefPosition
        {
            get
            {
                if (startXRef == -2)
                {
                    startXRef = -1;
                    int index = LastIndexOf("startxref", data.Length - 1);
                    if (index >= 0)
                    {
                        position = index + 9;
                        PdfCosNumber number = ParseObject() as PdfCosNumber;
                        if (number != null)
                        {
                            startXRef = (long)number.Value;
                            position = Math.Max(headerOffset, 0) + (int)startXRef;
                            SkipWhiteSpace();
                            crossReferenceStream = !MatchKeyword("xref");
                        }
                    }
                }
                return startXRef;
            }
        }

        internal bool IsCrossReferenceStream
        {
            get
            {
                long offset = StartXRefPosition;
                return offset >= 0 && crossReferenceStream;
            }
        }

        #endregion Properties

        #region Loading

        internal bool SearchForHeader()
        {
            int index = IndexOf("%PDF-", 0, Math.Min(data.Length, 1024));
            if (index >= 0)
            {
                headerOffset = index;
                return true;
            }
            return false;
        }

        internal void SetDocumentPassword(string password)
        {
            this.password = password;
        }

        /// <summary>
        /// type 0 only reads the security handler; type 1 checks the user password, type 2 the
        /// owner password.
        /// </summary>
        internal bool ParseFile(string password, int type)
        {
            ReadCrossReferenceSections();
            PdfCosDictionaryContainer encryption = LoadEncryptionDictionary();
            if (encryption == null)
            {
                return true;
            }

            byte[] uKey, oKey, uKeyEnc, oKeyEnc, permsKey;
            PdfStandardSecurityHandler handler = PdfStandardSecurityHandler.GetHandlerTypeDict(encryption, DocumentId(), password, out uKey, out oKey, out uKeyEnc, out oKeyEnc, out permsKey);
            securityHandler = handler;
            if (type == 1)
            {
                return handler.UserPasswordMatch(uKey, oKey);
            }
            if (type == 2)
            {
                return handler.OwnerPasswordMatch(uKey, oKey);
            }
            return true;
        }

        /// <summary>
        /// Reads every cross-reference section from the last one back through /Prev (and the
        /// /XRefStm of hybrid files). Entries of newer sections win. A broken table is rebuilt by
        /// scanning the file for objects.
        /// </summary>
        internal void ReadCrossReferenceSections()
        {
            if (trailer != null)
            {
                return;
            }

            bool read = false;
            try
            {
                long offset = StartXRefPosition;
                if (offset >= 0)
                {
                    HashSet<long> visited = new HashSet<long>();
                    while (offset >= 0 && visited.Add(offset))
                    {
                        PdfCosDictionary sectionTrailer = ReadCrossReferenceSection(Math.Max(headerOffset, 0) + offset);
                        if (trailer == null)
                        {
                            trailer = sectionTrailer;
                        }

                        PdfCosNumber xrefStream = sectionTrailer["/XRefStm"] as PdfCosNumber;
                        if (xrefStream != null && visited.Add((long)xrefStream.Value))
                        {
                            ReadCrossReferenceSection(Math.Max(headerOffset, 0) + (long)xrefStream.Value);
                        }

                        PdfCosNumber prev = sectionTrailer[PdfNames.Prev] as PdfCosNumber;
                        offset = prev != null ? (long)prev.Value : -1;
                    }
                    read = trailer != null && trailer[PdfNames.Root] != null && CheckEntries();
                }
            }
            catch (Exception)
            {
                read = false;
            }

            if (!read)
            {
                trailer = null;
                fileStructure = new FileStructure[0];
                RecoverFileStructureByObjectNumberRange(0);
            }
        }

        /// <summary>
        /// Rebuilds the cross-reference table by scanning the file for "n g obj", and finds the
        /// trailer (the last trailer dictionary, a cross-reference stream, or the catalog).
        /// </summary>
        internal bool RecoverFileStructureByObjectNumberRange(long reference)
        {
            if (headerOffset < 0)
            {
                headerOffset = 0;
            }

            List<int[]> found = new List<int[]>();
            int index = IndexOf("obj", 0, data.Length);
            while (index >= 0)
            {
                int number, generation, start;
                if (IsObjectStart(index, out number, out generation, out start))
                {
                    found.Add(new int[] { number, generation, start });
                }
                index = IndexOf("obj", index + 3, data.Length);
            }

            if (found.Count == 0)
            {
                return false;
            }

            int size = 0;
            foreach (int[] entry in found)
            {
                size = Math.Max(size, entry[0] + 1);
            }
            fileStructure = new FileStructure[size];
            foreach (int[] entry in found)
            {
                fileStructure[entry[0]] = new FileStructure() { Offset = entry[2] - headerOffset, Generation = entry[1] };
            }

            int trailerIndex = LastIndexOf("trailer", data.Length - 1);
            if (trailerIndex >= 0)
            {
                position = trailerIndex + 7;
                trailer = ParseObject() as PdfCosDictionary;
            }

            if (trailer == null || trailer[PdfNames.Root] == null)
            {
                trailer = null;
                for (int i = 0; i < fileStructure.Length && trailer == null; i++)
                {
                    if (fileStructure[i] == null)
                    {
                        continue;
                    }
                    PdfCosDictionary dictionary = null;
                    try
                    {
                        dictionary = ParseIndirectObject(i, fileStructure[i].Offset, false) as PdfCosDictionary;
                    }
                    catch (Exception)
                    {
                    }
                    if (dictionary == null)
                    {
                        continue;
                    }
                    string type = dictionary.GetString("/Type", "");
                    if (type == "/XRef" && dictionary[PdfNames.Root] != null)
                    {
                        trailer = dictionary;
                    }
                    else if (type == "/Catalog")
                    {
                        trailer = new PdfCosDictionary();
                        trailer.Items[PdfNames.Root] = new FileReference(i, fileStructure[i].Generation);
                    }
                }
            }

            // Objects packed in object streams are listed by the streams' headers.
            for (int i = 0; i < fileStructure.Length; i++)
            {
                if (fileStructure[i] == null || fileStructure[i].StreamNumber >= 0)
                {
                    continue;
                }
                try
                {
                    PdfCosStream stream = ParseIndirectObject(i, fileStructure[i].Offset, false) as PdfCosStream;
                    if (stream != null && stream.GetString("/Type", "") == "/ObjStm")
                    {
                        int[] numbers = ReadObjectStreamHeader(stream, out int[] offsets, out byte[] content);
                        for (int k = 0; k < numbers.Length; k++)
                        {
                            if (numbers[k] >= fileStructure.Length)
                            {
                                Array.Resize(ref fileStructure, numbers[k] + 1);
                            }
                            if (fileStructure[numbers[k]] == null)
                            {
                                fileStructure[numbers[k]] = new FileStructure() { StreamNumber = i, StreamIndex = k };
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return true;
        }

        internal void LoadDocumentCatalog()
        {
            if (documentCatalog != null)
            {
                return;
            }

            ReadCrossReferenceSections();

            PdfCosDictionaryContainer encryption = LoadEncryptionDictionary();
            if (encryption != null)
            {
                securityHandler = PdfStandardSecurityHandler.NewClass(encryption, DocumentId(), password ?? "");
            }

            LoadAllObjects();

            FileReference rootReference = trailer[PdfNames.Root] as FileReference;
            if (rootReference == null || GetObject(rootReference.InternalReference) as PdfCosDictionary == null)
            {
                throw new PdfInvalidDataException("Invalid PDF file. The document catalog is missing.");
            }

            int rootNumber = rootReference.InternalReference;
            AspectInfo catalog = new AspectInfo(GetObject(rootNumber) as PdfCosDictionary);
            catalog.DeletePackage = rootNumber;
            catalog.OriginalObjectNumber = rootNumber;
            fileStructure[rootNumber].Object = catalog;
            documentCatalog = catalog;

            ResolveAllReferences();

            documentInformation = ResolveReference(trailer[PdfNames.Info]) as PdfCosDictionaryContainer;
        }

        internal void LoadCatalogEntries()
        {
        }

        internal void LoadCatalogEntry(string key)
        {
        }

        internal void FinishLoading()
        {
        }

        internal void LoadJavaScriptNames()
        {
        }

        internal void LoadNamedDestinations()
        {
        }

        internal void LoadEmbeddedFiles()
        {
        }

        internal void LoadPage(int pageNumber, bool loadAnnotations, bool loadGraphics)
        {
        }

        internal PdfCosDictionary LoadDocumentOutlines()
        {
            return documentCatalog != null ? documentCatalog[PdfNames.Outlines] as PdfCosDictionary : null;
        }

        /// <summary>
        /// Collects the leaves of the page tree in order.
        /// </summary>
        internal void LoadPageTree()
        {
            if (pages != null)
            {
                return;
            }

            LoadDocumentCatalog();

            pages = new List<PdfCosDictionaryContainer>();
            HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
            AddPageTreeNode(documentCatalog[PdfNames.Pages] as PdfCosDictionary, visited);
        }

        internal void LoadPages()
        {
            LoadPageTree();
        }

        private void AddPageTreeNode(PdfCosDictionary node, HashSet<PdfCosDictionary> visited)
        {
            if (node == null || !visited.Add(node))
            {
                return;
            }

            PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
            if (kids != null && node.GetString("/Type", "/Pages") != "/Page")
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    AddPageTreeNode(kids[i] as PdfCosDictionary, visited);
                }
            }
            else if (node is PdfCosDictionaryContainer)
            {
                pages.Add((PdfCosDictionaryContainer)node);
            }
        }

        /// <summary>
        /// A copy of a page dictionary that stands by itself: the inherited attributes are taken
        /// in from the page tree and the /Parent link is left out.
        /// </summary>
        internal PdfCosDictionary GetLocalPageDictionary(int pageNumber)
        {
            return GetLocalPageDictionary(pageNumber, true, false);
        }

        internal PdfCosDictionary GetLocalPageDictionary(int pageNumber, bool includeInherited, bool checkTypeAndIsContainref)
        {
            LoadPageTree();

            if (pageNumber < 0 || pageNumber >= pages.Count)
            {
                throw new ArgumentOutOfRangeException("pageNumber");
            }

            PdfCosDictionaryContainer page = pages[pageNumber];
            PdfCosDictionaryContainer local = new PdfCosDictionaryContainer();
            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in page.Items)
            {
                if (entry.Key.Value != "/Parent")
                {
                    local.Items[entry.Key] = entry.Value;
                }
            }

            if (includeInherited)
            {
                foreach (PdfCosName key in new PdfCosName[] { PdfNames.Resources, PdfNames.MediaBox, PdfNames.CropBox, PdfNames.Rotate })
                {
                    if (local[key] == null)
                    {
                        PdfCosObject value = GetInheritedValue(page, key);
                        if (value != null)
                        {
                            local.Items[key] = value;
                        }
                    }
                }
            }

            if (checkTypeAndIsContainref || local[PdfNames.Type] == null)
            {
                local.Items[PdfNames.Type] = PdfNames.Page;
            }

            return local;
        }

        private static PdfCosObject GetInheritedValue(PdfCosDictionary page, PdfCosName key)
        {
            HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
            PdfCosDictionary node = page;
            while (node != null && visited.Add(node))
            {
                if (node[key] != null)
                {
                    return node[key];
                }
                node = node[PdfNames.Parent] as PdfCosDictionary;
            }
            return null;
        }

        /// <summary>
        /// The index of the page with the given object number, or -1.
        /// </summary>
        internal int ChangePageReference(int objectNumber)
        {
            LoadPageTree();
            for (int i = 0; i < pages.Count; i++)
            {
                if (pages[i].DeletePackage == objectNumber)
                {
                    return i;
                }
            }
            return -1;
        }

        internal void LoadAllObjects()
        {
            if (objectsLoaded)
            {
                return;
            }
            objectsLoaded = true;

            for (int i = 0; i < fileStructure.Length; i++)
            {
                if (fileStructure[i] != null)
                {
                    try
                    {
                        GetObject(i);
                    }
                    catch (PdfException)
                    {
                        throw;
                    }
                    catch (Exception)
                    {
                        // An object that cannot be read is taken as null (7.3.10).
                        fileStructure[i].Object = PdfCosNull.RebuildForm;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces every reference between loaded objects by the object it names, then marks the
        /// objects unchanged.
        /// </summary>
        internal void ResolveAllReferences()
        {
            if (referencesResolved)
            {
                return;
            }
            referencesResolved = true;

            HashSet<PdfCosObject> visited = new HashSet<PdfCosObject>();
            for (int i = 0; i < fileStructure.Length; i++)
            {
                if (fileStructure[i] != null && fileStructure[i].Object != null)
                {
                    ResolveReferences(fileStructure[i].Object, visited);
                }
            }
            if (trailer != null)
            {
                ResolveReferences(trailer, visited);
            }
        }

        private void ResolveReferences(PdfCosObject root, HashSet<PdfCosObject> visited)
        {
            Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                PdfCosObject item = stack.Pop();
                if (!visited.Add(item))
                {
                    continue;
                }

                PdfCosDictionary dictionary = item as PdfCosDictionary;
                if (dictionary != null)
                {
                    List<PdfCosName> keys = new List<PdfCosName>(dictionary.Items.Keys);
                    foreach (PdfCosName key in keys)
                    {
                        PdfCosObject value = ResolveReference(dictionary.Items[key]);
                        dictionary.Items[key] = value;
                        stack.Push(value);
                    }
                    dictionary.CleanRegistry = false;
                    continue;
                }

                PdfCosArray array = item as PdfCosArray;
                if (array != null)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        PdfCosObject value = ResolveReference(array[i]);
                        if (value != array[i])
                        {
                            array[i] = value;
                        }
                        stack.Push(value);
                    }
                    array.CleanRegistry = false;
                }
            }
        }

        private PdfCosObject ResolveReference(PdfCosObject value)
        {
            HashSet<int> seen = new HashSet<int>();
            PluginSet reference = value as PluginSet;
            while (reference != null)
            {
                int number = (int)reference.DisconnectPage;
                value = seen.Add(number) ? GetObject(number) : null;
                if (value == null)
                {
                    return PdfCosNull.RebuildForm;
                }
                reference = value as PluginSet;
            }
            return value;
        }

        internal PdfCosObject ParseObjectByReference(FileReference reference, PdfSecurityHandler handler)
        {
            return GetObject(reference.InternalReference);
        }

        #endregion Loading

        #region Cross-reference sections

        private bool CheckEntries()
        {
            for (int i = 0; i < fileStructure.Length; i++)
            {
                FileStructure entry = fileStructure[i];
                if (entry != null && entry.StreamNumber < 0)
                {
                    int at = (int)(Math.Max(headerOffset, 0) + entry.Offset);
                    position = at;
                    SkipWhiteSpace();
                    PdfCosNumber first = ParseObject() as PdfCosNumber;
                    if (first == null || (int)first.Value != i)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private PdfCosDictionary ReadCrossReferenceSection(long offset)
        {
            position = (int)offset;
            SkipWhiteSpace();
            if (MatchKeyword("xref"))
            {
                position += 4;
                return ReadCrossReferenceTable();
            }

            PdfCosStream stream = ParseIndirectObject(-1, offset - Math.Max(headerOffset, 0), false) as PdfCosStream;
            if (stream == null)
            {
                throw new PdfInvalidDataException("Invalid cross-reference section.");
            }
            ReadCrossReferenceStream(stream);
            return stream;
        }

        private PdfCosDictionary ReadCrossReferenceTable()
        {
            while (true)
            {
                SkipWhiteSpace();
                if (MatchKeyword("trailer"))
                {
                    position += 7;
                    PdfCosDictionary sectionTrailer = ParseObject() as PdfCosDictionary;
                    if (sectionTrailer == null)
                    {
                        throw new PdfInvalidDataException("Invalid trailer.");
                    }
                    return sectionTrailer;
                }

                long first = ReadInteger();
                long count = ReadInteger();
                for (long i = 0; i < count; i++)
                {
                    long offset = ReadInteger();
                    long generation = ReadInteger();
                    SkipWhiteSpace();
                    byte kind = data[position++];
                    long number = first + i;
                    // Entries of newer sections were read first and are kept.
                    if (kind == 'n' && offset > 0)
                    {
                        SetEntry((int)number, new FileStructure() { Offset = offset, Generation = (int)generation });
                    }
                    else if (number < fileStructure.Length && fileStructure[number] == null)
                    {
                        SetEntry((int)number, null);
                    }
                }
            }
        }

        private void ReadCrossReferenceStream(PdfCosStream stream)
        {
            PdfCosArray widths = stream[PdfNames.W] as PdfCosArray;
            int size = stream.GetInteger("/Size", 0);
            PdfCosArray index = stream[PdfNames.Index] as PdfCosArray;
            if (index == null)
            {
                index = new PdfCosArray(new double[] { 0, size });
            }

            int w0 = (int)widths.GetElementAsNumber(0);
            int w1 = (int)widths.GetElementAsNumber(1);
            int w2 = (int)widths.GetElementAsNumber(2);
            byte[] content = ReadAll(stream.DecodedStream);

            int at = 0;
            for (int k = 0; k + 1 < index.Length; k += 2)
            {
                int first = (int)index.GetElementAsNumber(k);
                int count = (int)index.GetElementAsNumber(k + 1);
                for (int i = 0; i < count && at + w0 + w1 + w2 <= content.Length; i++)
                {
                    long type = w0 == 0 ? 1 : ReadField(content, at, w0);
                    long field2 = ReadField(content, at + w0, w1);
                    long field3 = ReadField(content, at + w0 + w1, w2);
                    at += w0 + w1 + w2;

                    int number = first + i;
                    if (number < fileStructure.Length && fileStructure[number] != null)
                    {
                        continue;
                    }
                    if (type == 1)
                    {
                        SetEntry(number, new FileStructure() { Offset = field2, Generation = (int)field3 });
                    }
                    else if (type == 2)
                    {
                        SetEntry(number, new FileStructure() { StreamNumber = (int)field2, StreamIndex = (int)field3 });
                    }
                }
            }
        }

        private static long ReadField(byte[] content, int at, int width)
        {
            long value = 0;
            for (int i = 0; i < width; i++)
            {
                value = (value << 8) | content[at + i];
            }
            return value;
        }

        private void SetEntry(int number, FileStructure entry)
        {
            if (number >= fileStructure.Length)
            {
                Array.Resize(ref fileStructure, number + 1);
            }
            if (fileStructure[number] == null)
            {
                fileStructure[number] = entry;
            }
        }

        #endregion Cross-reference sections

        #region Objects

        /// <summary>
        /// The object with the given number, read and cached on first use; null if the file does
        /// not hold it.
        /// </summary>
        internal PdfCosObject GetObject(int number)
        {
            if (number < 0 || number >= fileStructure.Length || fileStructure[number] == null)
            {
                return null;
            }

            FileStructure entry = fileStructure[number];
            if (entry.Object == null)
            {
                int saved = position;
                if (entry.StreamNumber >= 0)
                {
                    entry.Object = ReadFromObjectStream(entry.StreamNumber, entry.StreamIndex);
                }
                else
                {
                    entry.Object = ParseIndirectObject(number, entry.Offset, true);
                }
                position = saved;
            }
            return entry.Object;
        }

        private PdfCosObject ReadFromObjectStream(int streamNumber, int index)
        {
            PdfCosObject[] objects;
            if (!objectStreams.TryGetValue(streamNumber, out objects))
            {
                PdfCosStream stream = GetObject(streamNumber) as PdfCosStream;
                if (stream == null)
                {
                    return null;
                }

                int[] offsets;
                byte[] content;
                int[] numbers = ReadObjectStreamHeader(stream, out offsets, out content);
                objects = new PdfCosObject[numbers.Length];

                byte[] fileData = data;
                int savedPosition = position;
                data = content;
                try
                {
                    int first = stream.GetInteger("/First", 0);
                    for (int i = 0; i < numbers.Length; i++)
                    {
                        position = first + offsets[i];
                        objects[i] = MakeIndirect(ParseObject(), numbers[i]);
                    }
                }
                finally
                {
                    data = fileData;
                    position = savedPosition;
                }
                objectStreams[streamNumber] = objects;
            }

            return index < objects.Length ? objects[index] : null;
        }

        private int[] ReadObjectStreamHeader(PdfCosStream stream, out int[] offsets, out byte[] content)
        {
            int count = stream.GetInteger("/N", 0);
            content = ReadAll(stream.DecodedStream);
            int[] numbers = new int[count];
            offsets = new int[count];

            byte[] fileData = data;
            int savedPosition = position;
            data = content;
            position = 0;
            try
            {
                for (int i = 0; i < count; i++)
                {
                    numbers[i] = (int)ReadInteger();
                    offsets[i] = (int)ReadInteger();
                }
            }
            finally
            {
                data = fileData;
                position = savedPosition;
            }
            return numbers;
        }

        /// <summary>
        /// Parses "n g obj ... endobj" at the offset. Dictionaries become containers and streams
        /// get their raw (decrypted) bytes.
        /// </summary>
        private PdfCosObject ParseIndirectObject(int expectedNumber, long offset, bool decrypt)
        {
            position = (int)(Math.Max(headerOffset, 0) + offset);
            long number = ReadInteger();
            long generation = ReadInteger();
            SkipWhiteSpace();
            if (!MatchKeyword("obj"))
            {
                throw new PdfInvalidDataException(string.Format(CultureInfo.InvariantCulture, "Invalid object at offset {0}.", offset));
            }
            position += 3;

            PdfCosObject value = ParseObject();

            PdfCosDictionary dictionary = value as PdfCosDictionary;
            SkipWhiteSpace();
            if (dictionary != null && MatchKeyword("stream"))
            {
                position += 6;
                if (position < data.Length && data[position] == '\r')
                {
                    position++;
                }
                if (position < data.Length && data[position] == '\n')
                {
                    position++;
                }

                int start = position;
                int length = -1;
                PdfCosObject lengthObject = dictionary[PdfNames.Length];
                if (lengthObject is FileReference)
                {
                    int saved = position;
                    lengthObject = GetObject(((FileReference)lengthObject).InternalReference);
                    position = saved;
                }
                if (lengthObject is PdfCosNumber)
                {
                    length = (int)((PdfCosNumber)lengthObject).Value;
                }

                if (length < 0 || start + length > data.Length || !EndStreamFollows(start + length))
                {
                    int end = IndexOf("endstream", start, data.Length);
                    if (end < 0)
                    {
                        end = data.Length;
                    }
                    length = end - start;
                    if (length > 0 && data[start + length - 1] == '\n')
                    {
                        length--;
                    }
                    if (length > 0 && data[start + length - 1] == '\r')
                    {
                        length--;
                    }
                }

                byte[] bytes = new byte[length];
                Array.Copy(data, start, bytes, 0, length);

                PdfCosStream stream = new PdfCosStream(dictionary.Items);
                if (decrypt && NeedsDecryption((int)number) && stream.GetString("/Type", "") != "/XRef")
                {
                    bytes = securityHandler.Decrypt(bytes, (int)number, (int)generation);
                    DecryptStrings(stream, (int)number, (int)generation);
                }
                PdfBlockStream raw = new PdfBlockStream();
                raw.Write(bytes, 0, bytes.Length);
                raw.Position = 0;
                stream.InternalStream = raw;
                stream["/Length"] = new PdfCosNumber(length);
                stream.CleanRegistry = false;
                stream.DeletePackage = number;
                stream.OriginalObjectNumber = number;
                return stream;
            }

            if (decrypt && NeedsDecryption((int)number))
            {
                DecryptStrings(value, (int)number, (int)generation);
            }

            return MakeIndirect(value, number);
        }

        private bool EndStreamFollows(int at)
        {
            int saved = position;
            position = at;
            SkipWhiteSpace();
            bool result = MatchKeyword("endstream");
            position = saved;
            return result;
        }

        private static PdfCosObject MakeIndirect(PdfCosObject value, long number)
        {
            PdfCosDictionary dictionary = value as PdfCosDictionary;
            if (dictionary != null && !(dictionary is PdfCosDictionaryContainer))
            {
                PdfCosDictionaryContainer container = new PdfCosDictionaryContainer(dictionary.Items);
                container.DeletePackage = number;
                container.OriginalObjectNumber = number;
                return container;
            }
            return value;
        }

        private bool NeedsDecryption(int number)
        {
            return securityHandler != null && !(securityHandler is PdfNullSecurityHandler) && number != encryptObjectNumber;
        }

        private void DecryptStrings(PdfCosObject value, int number, int generation)
        {
            PdfCosString text = value as PdfCosString;
            if (text != null)
            {
                byte[] bytes = securityHandler.Decrypt(text.BinaryValue ?? new byte[0], number, generation);
                SetString(text, bytes);
                return;
            }

            PdfCosDictionary dictionary = value as PdfCosDictionary;
            if (dictionary != null)
            {
                foreach (PdfCosObject item in dictionary.Items.Values)
                {
                    DecryptStrings(item, number, generation);
                }
                return;
            }

            PdfCosArray array = value as PdfCosArray;
            if (array != null)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    DecryptStrings(array[i], number, generation);
                }
            }
        }

        private PdfCosDictionaryContainer LoadEncryptionDictionary()
        {
            if (trailer == null)
            {
                return null;
            }

            PdfCosObject encrypt = trailer[PdfNames.Encrypt];
            FileReference reference = encrypt as FileReference;
            if (reference != null)
            {
                encryptObjectNumber = reference.InternalReference;
                encrypt = GetObject(encryptObjectNumber);
            }

            PdfCosDictionary dictionary = encrypt as PdfCosDictionary;
            if (dictionary == null)
            {
                return null;
            }
            return dictionary as PdfCosDictionaryContainer ?? new PdfCosDictionaryContainer(dictionary.Items);
        }

        private byte[] DocumentId()
        {
            PdfCosArray id = trailer != null ? trailer[PdfNames.ID] as PdfCosArray : null;
            if (id != null && id.Length > 0)
            {
                PdfCosString first = ResolveReference(id[0]) as PdfCosString;
                if (first != null)
                {
                    return first.BinaryValue;
                }
            }
            return new byte[0];
        }

        private static byte[] ReadAll(Stream stream)
        {
            MemoryStream memory = new MemoryStream();
            stream.Position = 0;
            stream.CopyTo(memory);
            return memory.ToArray();
        }

        #endregion Objects

        #region Lexer and parser

        private PdfCosObject ParseObject()
        {
            SkipWhiteSpace();
            if (position >= data.Length)
            {
                return null;
            }

            byte c = data[position];
            switch (c)
            {
                case (byte)'/':
                    return ParseName();
                case (byte)'(':
                    return ParseLiteralString();
                case (byte)'[':
                    {
                        position++;
                        List<PdfCosObject> items = new List<PdfCosObject>();
                        while (true)
                        {
                            SkipWhiteSpace();
                            if (position >= data.Length)
                            {
                                break;
                            }
                            if (data[position] == ']')
                            {
                                position++;
                                break;
                            }
                            PdfCosObject item = ParseObject();
                            if (item == null)
                            {
                                break;
                            }
                            items.Add(item);
                        }
                        return new PdfCosArray(items);
                    }
                case (byte)'<':
                    if (position + 1 < data.Length && data[position + 1] == '<')
                    {
                        return ParseDictionary();
                    }
                    return ParseHexString();
            }

            if (c == '+' || c == '-' || c == '.' || (c >= '0' && c <= '9'))
            {
                return ParseNumberOrReference();
            }

            string keyword = ReadKeyword();
            if (keyword == "true")
            {
                return new PdfCosBoolean(true);
            }
            if (keyword == "false")
            {
                return new PdfCosBoolean(false);
            }
            if (keyword == "null")
            {
                return PdfCosNull.RebuildForm;
            }

            // Any other keyword (endobj, stream, a stray delimiter) ends the object.
            position -= keyword.Length;
            if (keyword.Length == 0)
            {
                position++;
            }
            return null;
        }

        private PdfCosDictionary ParseDictionary()
        {
            position += 2;
            Dictionary<PdfCosName, PdfCosObject> items = new Dictionary<PdfCosName, PdfCosObject>();
            while (true)
            {
                SkipWhiteSpace();
                if (position >= data.Length)
                {
                    break;
                }
                if (data[position] == '>' && position + 1 < data.Length && data[position + 1] == '>')
                {
                    position += 2;
                    break;
                }
                PdfCosName key = ParseObject() as PdfCosName;
                if (key == null)
                {
                    break;
                }
                PdfCosObject value = ParseObject();
                // A null value is the same as a missing entry (7.3.7).
                if (value != null && !(value is PdfCosNull))
                {
                    items[key] = value;
                }
            }
            return new PdfCosDictionary(items);
        }

        private PdfCosObject ParseNumberOrReference()
        {
            int start = position;
            string text = ReadKeyword();
            double value;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                // Malformed numbers such as "--5" or "1.2.3" are read as far as they go.
                value = 0;
            }

            bool isInteger = text.IndexOf('.') < 0 && text.IndexOf('+') < 0 && text.IndexOf('-') < 0;
            if (isInteger)
            {
                int saved = position;
                SkipWhiteSpace();
                int generationStart = position;
                while (position < data.Length && data[position] >= '0' && data[position] <= '9')
                {
                    position++;
                }
                if (position > generationStart)
                {
                    int generation = int.Parse(Encoding.ASCII.GetString(data, generationStart, position - generationStart), CultureInfo.InvariantCulture);
                    SkipWhiteSpace();
                    if (position < data.Length && data[position] == 'R' && (position + 1 >= data.Length || IsEnd(data[position + 1])))
                    {
                        position++;
                        return new FileReference((int)value, generation);
                    }
                }
                position = saved;
            }

            return new PdfCosNumber(value);
        }

        private PdfCosName ParseName()
        {
            position++;
            StringBuilder name = new StringBuilder("/");
            while (position < data.Length && !IsEnd(data[position]))
            {
                byte c = data[position++];
                if (c == '#' && position + 1 < data.Length && ToolboxCollection.InsertPath(data[position]) && ToolboxCollection.InsertPath(data[position + 1]))
                {
                    c = (byte)((ToolboxCollection.InsertEditor(data[position]) << 4) | ToolboxCollection.InsertEditor(data[position + 1]));
                    position += 2;
                }
                name.Append((char)c);
            }
            return PdfNames.GetMatchingName(name.ToString());
        }

        private PdfCosString ParseLiteralString()
        {
            position++;
            MemoryStream bytes = new MemoryStream();
            int depth = 1;
            while (position < data.Length)
            {
                byte c = data[position++];
                if (c == '\\' && position < data.Length)
                {
                    byte e = data[position++];
                    switch (e)
                    {
                        case (byte)'n': bytes.WriteByte(10); break;
                        case (byte)'r': bytes.WriteByte(13); break;
                        case (byte)'t': bytes.WriteByte(9); break;
                        case (byte)'b': bytes.WriteByte(8); break;
                        case (byte)'f': bytes.WriteByte(12); break;
                        case (byte)'\r':
                            if (position < data.Length && data[position] == '\n')
                            {
                                position++;
                            }
                            break;
                        case (byte)'\n':
                            break;
                        default:
                            if (e >= '0' && e <= '7')
                            {
                                int octal = e - '0';
                                for (int i = 0; i < 2 && position < data.Length && data[position] >= '0' && data[position] <= '7'; i++)
                                {
                                    octal = (octal << 3) + (data[position++] - '0');
                                }
                                bytes.WriteByte((byte)octal);
                            }
                            else
                            {
                                bytes.WriteByte(e);
                            }
                            break;
                    }
                    continue;
                }
                if (c == '(')
                {
                    depth++;
                }
                else if (c == ')')
                {
                    depth--;
                    if (depth == 0)
                    {
                        break;
                    }
                }
                else if (c == '\r')
                {
                    // An end of line in a string is read as a line feed (7.3.4.2).
                    if (position < data.Length && data[position] == '\n')
                    {
                        position++;
                    }
                    c = 10;
                }
                bytes.WriteByte(c);
            }
            return CreateString(bytes.ToArray());
        }

        private PdfCosString ParseHexString()
        {
            position++;
            MemoryStream bytes = new MemoryStream();
            int high = -1;
            while (position < data.Length)
            {
                byte c = data[position++];
                if (c == '>')
                {
                    break;
                }
                if (!ToolboxCollection.InsertPath(c))
                {
                    continue;
                }
                int digit = ToolboxCollection.InsertEditor(c);
                if (high < 0)
                {
                    high = digit;
                }
                else
                {
                    bytes.WriteByte((byte)((high << 4) | digit));
                    high = -1;
                }
            }
            if (high >= 0)
            {
                bytes.WriteByte((byte)(high << 4));
            }
            return CreateString(bytes.ToArray());
        }

        private static PdfCosString CreateString(byte[] bytes)
        {
            PdfCosString text = new PdfCosString();
            SetString(text, bytes);
            return text;
        }

        /// <summary>
        /// Text strings are UTF-16BE with a byte order mark, or PDFDocEncoding (7.9.2.2); the bytes
        /// are kept too, so binary strings are written back unchanged.
        /// </summary>
        private static void SetString(PdfCosString text, byte[] bytes)
        {
            string value;
            if (bytes.Length >= 2 && bytes[0] == 0xFE && bytes[1] == 0xFF)
            {
                value = Encoding.BigEndianUnicode.GetString(bytes, 2, bytes.Length - 2);
            }
            else
            {
                char[] chars = new char[bytes.Length];
                for (int i = 0; i < bytes.Length; i++)
                {
                    chars[i] = StreamList.WinAnsi(bytes[i]);
                }
                value = new string(chars);
            }
            text.Value = value;
            text.BinaryValue = bytes;
        }

        private string ReadKeyword()
        {
            int start = position;
            while (position < data.Length && !IsEnd(data[position]))
            {
                position++;
            }
            return Encoding.ASCII.GetString(data, start, position - start);
        }

        private long ReadInteger()
        {
            SkipWhiteSpace();
            int start = position;
            if (position < data.Length && (data[position] == '-' || data[position] == '+'))
            {
                position++;
            }
            while (position < data.Length && data[position] >= '0' && data[position] <= '9')
            {
                position++;
            }
            if (position == start)
            {
                throw new PdfInvalidDataException(string.Format(CultureInfo.InvariantCulture, "Number expected at offset {0}.", start));
            }
            return long.Parse(Encoding.ASCII.GetString(data, start, position - start), CultureInfo.InvariantCulture);
        }

        private void SkipWhiteSpace()
        {
            while (position < data.Length)
            {
                byte c = data[position];
                if (ParserUtils.IsWhiteSpace(c))
                {
                    position++;
                }
                else if (c == '%')
                {
                    while (position < data.Length && data[position] != '\r' && data[position] != '\n')
                    {
                        position++;
                    }
                }
                else
                {
                    break;
                }
            }
        }

        private bool MatchKeyword(string keyword)
        {
            if (position + keyword.Length > data.Length)
            {
                return false;
            }
            for (int i = 0; i < keyword.Length; i++)
            {
                if (data[position + i] != keyword[i])
                {
                    return false;
                }
            }
            return true;
        }

        private static bool IsEnd(byte c)
        {
            return ParserUtils.IsWhiteSpace(c) || ParserUtils.IsDelimiter(c) || c == '%';
        }

        /// <summary>
        /// True when "obj" at index follows "number generation" at the start of a line.
        /// </summary>
        private bool IsObjectStart(int index, out int number, out int generation, out int start)
        {
            number = 0;
            generation = 0;
            start = 0;
            if (index + 3 < data.Length && !IsEnd(data[index + 3]))
            {
                return false;
            }

            int at = index - 1;
            if (at < 0 || !ParserUtils.IsWhiteSpace(data[at]))
            {
                return false;
            }
            while (at >= 0 && ParserUtils.IsWhiteSpace(data[at]))
            {
                at--;
            }
            int end = at;
            while (at >= 0 && data[at] >= '0' && data[at] <= '9')
            {
                at--;
            }
            if (at == end)
            {
                return false;
            }
            generation = int.Parse(Encoding.ASCII.GetString(data, at + 1, end - at), CultureInfo.InvariantCulture);
            if (at < 0 || !ParserUtils.IsWhiteSpace(data[at]))
            {
                return false;
            }
            while (at >= 0 && ParserUtils.IsWhiteSpace(data[at]))
            {
                at--;
            }
            end = at;
            while (at >= 0 && data[at] >= '0' && data[at] <= '9')
            {
                at--;
            }
            if (at == end || end - at > 9)
            {
                return false;
            }
            number = int.Parse(Encoding.ASCII.GetString(data, at + 1, end - at), CultureInfo.InvariantCulture);
            start = at + 1;
            return at < 0 || IsEnd(data[at]);
        }

        private int IndexOf(string text, int from, int to)
        {
            byte[] pattern = Encoding.ASCII.GetBytes(text);
            for (int i = from; i <= to - pattern.Length; i++)
            {
                if (ParserUtils.CompareBytes(data, i, pattern, 0, pattern.Length))
                {
                    return i;
                }
            }
            return -1;
        }

        private int LastIndexOf(string text, int from)
        {
            byte[] pattern = Encoding.ASCII.GetBytes(text);
            for (int i = Math.Min(from, data.Length - pattern.Length); i >= 0; i--)
            {
                if (ParserUtils.CompareBytes(data, i, pattern, 0, pattern.Length))
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion Lexer and parser
    }
}
