using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Exceptions;
using Mivoza.Pdf.Core.Security;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Core
{
    /// <summary>
    /// Reader of an existing PDF file: header, cross-reference sections, trailer, catalog, page
    /// tree and objects on demand. Reading existing files is not part of this build yet: opening
    /// a file stops at SearchForHeader with PdfUnsupportedDataException; the members keep the
    /// shape PdfFile calls so that documents made from scratch work.
    /// </summary>
    internal class FileReader
    {
        private Stream stream;

        internal FileReader(Stream stream)
        {
            this.stream = stream;
            PageDictionaries = new List<PdfCosDictionary>();
            FileStructure = new FileStructure[0];
        }

        internal AspectInfo DocumentCatalog { get; private set; }

        internal PdfCosDictionaryContainer DocumentInformationDictionary { get; private set; }

        internal PdfSecurityHandler SecurityHandler { get; private set; }

        internal FileStructure[] FileStructure { get; private set; }

        internal List<PdfCosDictionary> PageDictionaries { get; private set; }

        internal int PageCount
        {
            get { return PageDictionaries.Count; }
        }

        internal long StartXRefPosition { get; private set; }

        internal bool IsCrossReferenceStream { get; private set; }

        internal bool SearchForHeader()
        {
            throw new PdfUnsupportedDataException("Reading existing PDF files is not supported.");
        }

        internal bool RecoverFileStructureByObjectNumberRange(long position)
        {
            return SearchForHeader();
        }

        internal bool ParseFile(string password, int type)
        {
            return SearchForHeader();
        }

        internal void SetDocumentPassword(string password)
        {
        }

        internal void ReadCrossReferenceSections()
        {
        }

        internal void LoadDocumentCatalog()
        {
        }

        internal void LoadCatalogEntries()
        {
        }

        internal void LoadCatalogEntry(string key)
        {
        }

        internal void LoadPageTree()
        {
        }

        internal void LoadPages()
        {
        }

        internal void LoadPage(int index, bool annotations, bool graphics)
        {
        }

        internal void LoadAllObjects()
        {
        }

        internal void ResolveAllReferences()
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

        internal PdfCosDictionary LoadDocumentOutlines()
        {
            return null;
        }

        internal PdfCosObject ParseObjectByReference(PluginSet reference, PdfSecurityHandler securityHandler)
        {
            return null;
        }

        internal PdfCosDictionary GetLocalPageDictionary(int pageNumber)
        {
            return PageDictionaries[pageNumber];
        }

        internal PdfCosDictionary GetLocalPageDictionary(int pageNumber, bool loadContent, bool checkType)
        {
            return PageDictionaries[pageNumber];
        }

        /// <summary>
        /// The page number of a page object number, or -1.
        /// </summary>
        internal int ChangePageReference(long objectNumber)
        {
            return -1;
        }
    }
}
