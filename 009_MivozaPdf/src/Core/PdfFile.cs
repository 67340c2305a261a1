/*
 * Reads a PDF from a stream through a PdfFileReader, exposes its objects, pages, optional content,
 * outlines, destinations, JavaScript and attachments, and writes the document back as a whole file
 * or as an appended revision. Every reading path builds the reader, calls ReadXref, falls back to
 * BatchBuildImage from the caller's stream position, then runs a fixed sequence of reader load
 * calls before the catalog, info dictionary and security handler are copied into fields.
 * Extraction methods turn destinations that point at page objects into page-number destinations
 * through GetPageIndex. Saving numbers the info dictionary, the encryption dictionary and every
 * object collected from the catalog, sizes an offsets array, writes the objects, then the
 * cross-reference data and the trailer. m_EncryptDictionary is set while saving and read again
 * when the trailer is written, and the sign of m_OriginalTrailerReference selects the table or the
 * stream form of cross-reference data for revisions.
 */
namespace Mivoza.Pdf.Core
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Text;
	using Mivoza.Pdf.Actions;
	using Mivoza.Pdf.Annotations;
	using Mivoza.Pdf.Content;
	using Mivoza.Pdf.Core.Cos;
	using Mivoza.Pdf.Core.Security;
	using Mivoza.Pdf.Destinations;
	using Mivoza.Pdf.Graphics;
	using Mivoza.Pdf.NetStandard;

	public class PdfFile
	{
		/// <summary>
		/// Seeded once per instance by CreateRandom and used for the first SaveContext argument in
		/// BuildPdfFileFromPdfObjects and WriteObjectStreams; the editor and revision paths create
		/// their own Random instead.
		/// </summary>
		private Random m_Random;

		/// <summary>
		/// Set only by the features constructor: the source file's StartXref, negated when the
		/// source uses a cross-reference stream, and 0 when the structure could not be read. It is
		/// passed as trailerPrev, so its absolute value becomes /Prev and a negative value forces
		/// stream-form cross-reference output.
		/// </summary>
		private long m_OriginalTrailerReference;

		/// <summary>
		/// Root from which CollectIndirectObjects gathers every object written on save, so anything
		/// unreachable from it is not saved.
		/// </summary>
		private PdfCatalog m_CatalogDictionary;

		private PdfCosDictionaryContainer m_DocumentInformationDictionary;

		/// <summary>
		/// Stays null until a save receives a non-null security handler; the trailer writers add it
		/// as /Encrypt only when it is set.
		/// </summary>
		private PdfCosDictionaryContainer m_EncryptDictionary;

		private PdfSecurityHandler m_SecurityHandler;

		/// <summary>
		/// Left null by the internal parameterless constructor, so PageCount, GetCosObjectCount and
		/// the extraction methods need a reader assigned through FileReader before they are used
		/// there.
		/// </summary>
		private PdfFileReader m_FileReader;

		public PdfFile(Stream stream) : this(stream, (string)null)
		{
		}

		/// <summary>
		/// If neither ReadXref nor BatchBuildImage succeeds, InitializeValues skips every load
		/// step, and the fields below take whatever the reader holds.
		/// </summary>
		public PdfFile(Stream stream, string password)
		{
			InitializeValues(stream, password);

			m_CatalogDictionary = m_FileReader.Catalog;
			m_DocumentInformationDictionary = m_FileReader.Info;
			m_SecurityHandler = m_FileReader.SecurityHandler;

			m_Random = CreateRandom();
		}

		/// <summary>
		/// Builds an empty document with no reader and no info dictionary: a catalog with version
		/// /1.4 whose /Pages dictionary has /Count 0.
		/// </summary>
		internal PdfFile()
		{
			PdfCosDictionaryContainer pagesDictionary = new PdfCosDictionaryContainer();
			pagesDictionary[PdfNames.Type] = PdfNames.Pages;
			pagesDictionary[PdfNames.Count] = new PdfCosNumber(0);

			m_CatalogDictionary = new PdfCatalog();
			m_CatalogDictionary[PdfNames.Type] = PdfNames.Catalog;
			// The version is a name with its leading slash; SaveFileHeader removes the first
			// character, so the header receives 1.4.
			m_CatalogDictionary[PdfNames.Version] = new PdfCosName("/1.4");
			m_CatalogDictionary[PdfNames.Pages] = pagesDictionary;

			m_Random = CreateRandom();
		}

		/// <summary>
		/// With features, ReadPdfFile loads only the selected parts and records the original
		/// trailer reference for later revisions; without them, the full load of InitializePdfFile
		/// runs and m_OriginalTrailerReference stays 0.
		/// </summary>
		internal PdfFile(Stream stream, string password, PdfDocumentFeatures features)
		{
			if (features != null)
			{
				m_OriginalTrailerReference = ReadPdfFile(stream, password, features);
			}
			else
			{
				InitializePdfFile(stream, password);
			}

			m_CatalogDictionary = m_FileReader.Catalog;
			m_DocumentInformationDictionary = m_FileReader.Info;
			m_SecurityHandler = m_FileReader.SecurityHandler;

			m_Random = CreateRandom();
		}

		/// <summary>
		/// Probes the stream with a throwaway reader and puts the stream position back afterwards,
		/// so the same stream can be opened again. keySize stays 0 unless the handler is an RC4 or
		/// AES handler.
		/// </summary>
		public static PdfEncryptionAlgorithm GetPdfFileEncryptionAlgorithm(Stream stream, out int keySize)
		{
			PdfEncryptionAlgorithm algorithm = PdfEncryptionAlgorithm.None;
			keySize = 0;

			// The caller's position serves as the start of the PDF data: it is the base passed to
			// BatchBuildImage and the position restored before returning.
			long reference = stream.Position;

			PdfFileReader fileReader = new PdfFileReader(stream);

			bool result = fileReader.ReadXref();
			if (!result)
			{
				result = fileReader.BatchBuildImage(reference);
			}

			if (result)
			{
				// The return value is ignored; only SecurityHandler is examined afterwards.
				fileReader.ResolveDisk("", 0);
			}

			stream.Position = reference;

			// A PdfNullSecurityHandler is mapped explicitly to None, and any handler type not
			// listed here gives Unknown with keySize 0.
			if (fileReader.SecurityHandler != null)
			{
				if (fileReader.SecurityHandler is PdfNullSecurityHandler)
				{
					algorithm = PdfEncryptionAlgorithm.None;
				}
				else if (fileReader.SecurityHandler is PdfRc4SecurityHandler)
				{
					algorithm = PdfEncryptionAlgorithm.RC4;
					keySize = (fileReader.SecurityHandler as PdfRc4SecurityHandler).KeySize;
				}
				else if (fileReader.SecurityHandler is PdfAesSecurityHandler)
				{
					algorithm = PdfEncryptionAlgorithm.AES;
					keySize = (fileReader.SecurityHandler as PdfAesSecurityHandler).KeySize;
				}
				else
				{
					algorithm = PdfEncryptionAlgorithm.Unknown;
				}
			}
			
			return algorithm;
		}

		/// <summary>
		/// True for RC4, AES and Unknown handlers; false when the reader has no handler or has the
		/// null handler.
		/// </summary>
		public static bool IsPdfFileEncrypted(Stream stream)
		{
			int keySize = 0;
			return (GetPdfFileEncryptionAlgorithm(stream, out keySize) != PdfEncryptionAlgorithm.None);	
		}

		/// <summary>
		/// Passes type 1 to the shared check; the owner variant below passes 2, and both go
		/// straight to ResolveDisk.
		/// </summary>
		public static bool IsPdfFileUserPassword(Stream stream, string password)
		{
			return CheckPdfFilePassword(stream, password, 1);
		}

		public static bool IsPdfFileOwnerPassword(Stream stream, string password)
		{
			return CheckPdfFilePassword(stream, password, 2);
		}

		/// <summary>
		/// Returns false without calling ResolveDisk when neither structure reader succeeds; in
		/// every case the stream position is reset to where it was on entry.
		/// </summary>
		private static bool CheckPdfFilePassword(Stream stream, string password, int type)
		{
			bool result = false;

			long reference = stream.Position;

			PdfFileReader fileReader = new PdfFileReader(stream);

			bool scanResult = fileReader.ReadXref();
			if (!scanResult)
			{
				scanResult = fileReader.BatchBuildImage(reference);
			}

			if (scanResult)
			{
				result = fileReader.ResolveDisk(password, type);
			}

			stream.Position = reference;

			return result;
		}

		/// <summary>
		/// The length of XrefEntries, which is also the exclusive upper bound of object numbers
		/// that GetCosObjectByNumber accepts.
		/// </summary>
		public int GetCosObjectCount()
		{
			return m_FileReader.XrefEntries.Length;
		}

		/// <summary>
		/// Resolves lazily and caches the result in the XrefEntry, so later calls return the same
		/// instance. Example: for object 5 with no cached object, reference 5 0 is resolved with
		/// this document's security handler and stored. The generation is always 0. Numbers at or
		/// above the entry count, or null entries, give null.
		/// </summary>
		public PdfCosObject GetCosObjectByNumber(uint objectNumber)
		{
			PdfCosObject result = null;

			if (objectNumber < m_FileReader.XrefEntries.Length)
			{
				XrefEntry fileStructure = m_FileReader.XrefEntries[(int)objectNumber];

				if (fileStructure != null)
				{
					if (fileStructure.CosObject != null)
					{
						PdfCosObject dereferencedObject = fileStructure.CosObject;
						result = dereferencedObject;
					}
					else
					{
						PdfCosReference fileReference = new PdfCosReference((int)objectNumber, 0);
						result = m_FileReader.ResolveReference(fileReference, m_SecurityHandler);
						fileStructure.CosObject = result;
					}
				}
			}
			
			return result;
		}

		/// <summary>
		/// Null when the file has no info dictionary; otherwise a wrapper over that dictionary.
		/// </summary>
		public PdfDocumentInformation ExtractDocumentInformation()
		{
			PdfDocumentInformation info = null;

			if (m_DocumentInformationDictionary != null)
			{
				info = new PdfDocumentInformation(m_DocumentInformationDictionary);
			}

			return info;
		}

		/// <summary>
		/// Extracts content from page.
		/// </summary>
		/// <param name="pageNumber">Page number. Must be between 0 and PageCount - 1.</param>
		/// <returns>PDF page content.</returns>
		public PdfPageContent ExtractPageContent(int pageNumber)
		{
			return ExtractPageContent(pageNumber, (PdfVisualRectangle)null);
		}

		/// <summary>
		/// Extracts content from page specified by number within clipping rectangle.
		/// </summary>
		/// <param name="pageNumber">Page number. Must be between 0 and PageCount - 1.</param>
		/// <param name="clipRectangle">Clipping rectangle to extract.</param>
		/// <returns>PDF page content.</returns>
		public PdfPageContent ExtractPageContent(int pageNumber, PdfVisualRectangle clipRectangle)
		{
			// When a clip rectangle is given, the CropBox of the dictionary returned by ChangeForm
			// is replaced before the content object is built from it.
			PdfCosDictionary dictionary = m_FileReader.ChangeForm(pageNumber);

			if (clipRectangle != null)
			{
				// Falls back to MediaBox when the page has no CropBox array.
				PdfCosArray cropBox = (dictionary[PdfNames.CropBox] as PdfCosArray);

				if (cropBox == null)
				{
					cropBox = (dictionary[PdfNames.MediaBox] as PdfCosArray);
				}

				double rect_LLx = cropBox.GetElementAsNumber(0);
				double rect_LLy = cropBox.GetElementAsNumber(1);
				double rect_URx = cropBox.GetElementAsNumber(2);
				double rect_URy = cropBox.GetElementAsNumber(3);

				// /Rotate defaults to 0 when the key is missing.
				int rotation = dictionary.GetKeyValueAsInteger(PdfNames.Rotate, 0);

				// The top-left and bottom-right corners of the visual rectangle are each converted
				// to standard page space using the page box and rotation, and the two converted
				// points span the new CropBox.
				PdfPoint p1 = PdfPageHelper.ConvertVisualPointToStandard(new PdfPoint(clipRectangle.Left, clipRectangle.Top), rect_LLx, rect_LLy, rect_URx, rect_URy, rotation);
				PdfPoint p2 = PdfPageHelper.ConvertVisualPointToStandard(new PdfPoint(clipRectangle.Left + clipRectangle.Width, clipRectangle.Top + clipRectangle.Height), rect_LLx, rect_LLy, rect_URx, rect_URy, rotation);
				PdfStandardRectangle userRectangle = new PdfStandardRectangle(p1.X, p1.Y, p2.X, p2.Y);

				dictionary[PdfNames.CropBox] = userRectangle.CosArray;
			}
			
			return new PdfPageContent(dictionary);
		}

		/// <summary>
		/// Returns the /Name of every /Properties resource entry whose /Type is /OCG, in key order,
		/// with "" for a missing name. Entries that are not dictionaries are skipped, and null is
		/// returned instead of an empty array when nothing matches.
		/// </summary>
		public string[] ExtractPageOptionalContentGroupNames(int pageNumber)
		{
			PdfCosDictionary pageDictionary = m_FileReader.TestMenuItem(pageNumber, true, false);

			List<string> optionalContentGroups = new List<string>();

			PdfCosDictionary resourcesDictionary = (pageDictionary[PdfNames.Resources] as PdfCosDictionary);

			if (resourcesDictionary != null)
			{
				PdfCosDictionary propertiesDictionary = (resourcesDictionary[PdfNames.Properties] as PdfCosDictionary);

				if (propertiesDictionary != null)
				{
					foreach (string objectName in propertiesDictionary.Keys)
					{
						PdfCosDictionary optionalContentGroupDictionary = (propertiesDictionary[objectName] as PdfCosDictionary);

						if (optionalContentGroupDictionary != null)
						{
							if (optionalContentGroupDictionary.GetKeyValueAsString(PdfNames.Type, "") == "/OCG")
							{
								string optionalContentGroupName = optionalContentGroupDictionary.GetKeyValueAsString(PdfNames.Name, "");

								optionalContentGroups.Add(optionalContentGroupName);
							}
						}
					}
				}
			}

			if (optionalContentGroups.Count > 0)
			{
				return optionalContentGroups.ToArray();
			}

			return null;
		}

		/// <summary>
		/// Runs every content stream of the page through one OptionalContentExtractor filtered by
		/// ocgName and wraps the output in a new page dictionary. Returns null when the page has no
		/// contents or when the filter produces no bytes.
		/// </summary>
		public PdfPageOptionalContent ExtractPageOptionalContentGroup(int pageNumber, string ocgName)
		{
			PdfPageOptionalContent optionalContent = null;

			PdfCosDictionary pageDictionary = m_FileReader.ChangeForm(pageNumber);

			PdfCosArray contentsArray = (pageDictionary[PdfNames.Contents] as PdfCosArray);
			// /Contents may be a single stream or an array of streams; a single stream is wrapped
			// in an array so that one loop handles both forms.
			if (contentsArray == null)
			{
				PdfCosStream contentStream = (pageDictionary[PdfNames.Contents] as PdfCosStream);
				if (contentStream != null)
				{
					contentsArray = new PdfCosArray();
					contentsArray.Add(contentStream);
				}
			}

			if (contentsArray != null)
			{
				OptionalContentExtractor filter = new OptionalContentExtractor();
				filter.OptionalContentTag = ocgName;
				filter.Context = pageDictionary;

				for (int k = 0; k < contentsArray.Length; k++)
				{
					PdfCosStream contentStream = (contentsArray[k] as PdfCosStream);
					if (contentStream != null)
					{
						// The stream's internal position is saved before decoding and restored
						// afterwards, leaving it unchanged for later readers of the same stream.
						long reference = contentStream.InternalStream.Position;

						filter.ParseContent(contentStream.DecodedStream, false, false);

						contentStream.InternalStream.Position = reference;
					}
				}

				// Called once, after every stream has been parsed, so that the buffer is complete
				// before its length is tested.
				filter.HandleEndParsing();

				if (filter.ContentBuf.Length > 0)
				{
					// Rewound so that the encoder reads the whole buffer from the start.
					filter.ContentBuf.Position = 0;
					PdfCosStream optionalContentStream = new PdfCosStream();
					optionalContentStream.InternalStream = FlateEncoder.Encode(filter.ContentBuf);
					optionalContentStream[PdfNames.Filter] = PdfNames.FlateDecode;

					// MediaBox, CropBox and Rotate are copied from the source page so that the
					// extracted content keeps the page geometry; resources come from the filter.
					PdfCosDictionary optionalContentDictionary = new PdfCosDictionary() 
					{
						[PdfNames.Contents] = optionalContentStream,
						[PdfNames.Resources] = filter.PageResources,
						[PdfNames.MediaBox] = pageDictionary[PdfNames.MediaBox],
						[PdfNames.CropBox] = pageDictionary[PdfNames.CropBox],
						[PdfNames.Rotate] = pageDictionary[PdfNames.Rotate]
					};

					optionalContent = new PdfPageOptionalContent(optionalContentDictionary);
				}
			}

			return optionalContent;
		}

		/// <summary>
		/// Extracts content from range of pages.
		/// </summary>
		/// <param name="fromPage">Beginning of page range. Must be between 0 and PageCount - 1.</param>
		/// <param name="toPage">End of page range. Must be between fromPage and PageCount - 1.</param>
		/// <returns>Arrays of page contents extracted from specified page range.</returns>
		public PdfPageContent[] ExtractPageContent(int fromPage, int toPage)
		{
			List<PdfPageContent> documentContent = new List<PdfPageContent>();

			for (int i = fromPage; i <= toPage; i++)
			{
				PdfPageContent pageContent = ExtractPageContent(i);
				documentContent.Add(pageContent);
			}

			return documentContent.ToArray();
		}

		public PdfPage ExtractPage(int pageNumber)
		{
			return ExtractPageEx(pageNumber, false);
		}

		public PdfPageInfo ExtractPageInfo(int pageNumber)
		{
			return new PdfPageInfo(m_FileReader.TestMenuItem(pageNumber, false, false));
		}

		/// <summary>
		/// Annotations must be loaded before ChangePageReferencesInAnnotations walks them; fields
		/// and optional content usage are updated afterwards, the latter from the reader's
		/// OCProperties.
		/// </summary>
		internal PdfPage ExtractPageEx(int pageNumber, bool checkTypeAndIsContainref)
		{
			PdfPage page = new PdfPage(m_FileReader.TestMenuItem(pageNumber, true, checkTypeAndIsContainref) as PdfCosDictionaryContainer, true, true, true);

			page.GetAnnotations();
			ChangePageReferencesInAnnotations(page);
			page.UpdateFields();
			page.GetOptionalContentGroupUsage(m_FileReader.OCProperties);

			return page;
		}

		/// <summary>
		/// For each link annotation, a direct destination whose first element references a page
		/// object is turned into a page-number destination. The annotation's own destination is
		/// used if it has one, and otherwise that of a GoTo action. Example: if GetPageIndex(12)
		/// returns 2, [12 0 R /XYZ ...] becomes [2 /XYZ ...]. A negative page index leaves the
		/// destination unchanged.
		/// </summary>
		private void ChangePageReferencesInAnnotations(PdfPage page)
		{
			int i = 0;

			while (i < page.Annotations.Count)
			{
				if (page.Annotations[i].Type == PdfAnnotationType.Link)
				{
					PdfLinkAnnotation linkAnnotation = (page.Annotations[i] as PdfLinkAnnotation);

					// The action is examined only when the annotation has no direct page
					// destination of its own.
					PdfPageDirectDestination pageDestination = (linkAnnotation.Destination as PdfPageDirectDestination);
					if (pageDestination != null)
					{
						PdfCosReference reference = (pageDestination.DestinationArray[0] as PdfCosReference);
						if (reference != null)
						{
							int pageNumber = m_FileReader.GetPageIndex(reference.ObjectNumber);
							if (pageNumber >= 0)
							{
								// The array is edited in place, and the same array then backs the
								// new page-number destination.
								pageDestination.DestinationArray[0] = new PdfCosNumber(pageNumber);

								PdfPageNumberDestination destination = new PdfPageNumberDestination(pageDestination.DestinationArray);
								linkAnnotation.Destination = destination;
								pageDestination = null;
							}
						}
					}
					else
					{
						PdfGoToAction action = (linkAnnotation.Action as PdfGoToAction);
						if (action != null)
						{
							pageDestination = (action.Destination as PdfPageDirectDestination);
							if (pageDestination != null)
							{
								PdfCosReference reference = (pageDestination.DestinationArray[0] as PdfCosReference);
								if (reference != null)
								{
									int pageNumber = m_FileReader.GetPageIndex(reference.ObjectNumber);
									if (pageNumber >= 0)
									{
										pageDestination.DestinationArray[0] = new PdfCosNumber(pageNumber);

										PdfPageNumberDestination destination = new PdfPageNumberDestination(pageDestination.DestinationArray);
										action.Destination = destination;
										pageDestination = null;
									}
								}
							}
						}
					}
				}

				i++;
			}
		}

		/// <summary>
		/// InsertStub runs before the collection reads the catalog.
		/// </summary>
		public PdfJavaScriptBlockCollection ExtractJavaScriptFragments()
		{
			m_FileReader.InsertStub();

			return new PdfJavaScriptBlockCollection(m_CatalogDictionary);
		}

		public PdfNamedDestinationCollection ExtractNamedDestinations()
		{
			return ExtractNamedDestinations(false);
		}

		/// <summary>
		/// OrderStore runs before the collection is built. The same page-reference conversion as
		/// for link annotations is applied here, but named destinations have no GoTo action case.
		/// </summary>
		public PdfNamedDestinationCollection ExtractNamedDestinations(bool enableFastLookup)
		{
			m_FileReader.OrderStore();

			PdfNamedDestinationCollection namedDestinations = new PdfNamedDestinationCollection(m_CatalogDictionary, enableFastLookup);

			int i = 0;

			while (i < namedDestinations.Count)
			{
				PdfPageDirectDestination pageDestination = (namedDestinations[i].Destination as PdfPageDirectDestination);

				if (pageDestination != null)
				{
					PdfCosReference reference = (pageDestination.DestinationArray[0] as PdfCosReference);

					if (reference != null)
					{
						int pageNumber = m_FileReader.GetPageIndex(reference.ObjectNumber);

						if (pageNumber >= 0)
						{
							pageDestination.DestinationArray[0] = new PdfCosNumber(pageNumber);

							PdfPageNumberDestination destination = new PdfPageNumberDestination(pageDestination.DestinationArray);
							namedDestinations[i].Destination = destination;
							pageDestination = null;
						}
					}
				}

				i++;
			}

			return namedDestinations;
		}

		/// <summary>
		/// UncheckCommand runs before the collection reads the catalog.
		/// </summary>
		public PdfDocumentFileAttachmentCollection ExtractFileAttachments()
		{
			m_FileReader.UncheckCommand();

			return new PdfDocumentFileAttachmentCollection(m_CatalogDictionary);
		}

		/// <summary>
		/// Items are built into the Outline collection of a temporary PdfFixedDocument, then
		/// detached by clearing Document so the collection is returned on its own. If LoadOutlines
		/// returns null, an empty collection is returned.
		/// </summary>
		public PdfOutlineItemCollection ExtractOutlines()
		{
			PdfFixedDocument document = new PdfFixedDocument();

			PdfCosDictionary firstOutline = m_FileReader.LoadOutlines();
			if (firstOutline != null)
			{
				PdfCosDictionary firstOutlineItem = (firstOutline[PdfNames.First] as PdfCosDictionary);
				BuildOutlineCollection(firstOutlineItem, document.Outline);
			}

			PdfOutlineItemCollection collection = document.Outline;
			collection.Document = null;
			document = null;

			return collection;
		}

		/// <summary>
		/// Walks siblings iteratively through /Next and recurses into children through /First, so
		/// the recursion depth equals the outline nesting depth. Destinations are converted to page
		/// numbers in the same way as for link annotations.
		/// </summary>
		private void BuildOutlineCollection(PdfCosDictionary outlineItemDictionary, PdfOutlineItemCollection collection)
		{
			while (outlineItemDictionary != null)
			{
				// /Next is read before the item is created, and the loop ends when it is missing
				// or not a dictionary.
				PdfCosDictionary nextSibling = (outlineItemDictionary[PdfNames.Next] as PdfCosDictionary);

				PdfOutlineItem outlineItem = new PdfOutlineItem(outlineItemDictionary);

				collection.Add(outlineItem);

				PdfPageDirectDestination pageDestination = (outlineItem.Destination as PdfPageDirectDestination);
				if (pageDestination != null)
				{
					PdfCosReference reference = (pageDestination.DestinationArray[0] as PdfCosReference);
					if (reference != null)
					{
						int pageNumber = m_FileReader.GetPageIndex(reference.ObjectNumber);

						if (pageNumber >= 0)
						{
							pageDestination.DestinationArray[0] = new PdfCosNumber(pageNumber);

							PdfPageNumberDestination destination = new PdfPageNumberDestination(pageDestination.DestinationArray);
							outlineItem.Destination = destination;
							pageDestination = null;
						}
					}
				}
				else
				{
					PdfGoToAction action = (outlineItem.Action as PdfGoToAction);
					if (action != null)
					{
						pageDestination = (action.Destination as PdfPageDirectDestination);
						if (pageDestination != null)
						{
							PdfCosReference reference = (pageDestination.DestinationArray[0] as PdfCosReference);
							if (reference != null)
							{
								int pageNumber = m_FileReader.GetPageIndex(reference.ObjectNumber);
								if (pageNumber >= 0)
								{
									pageDestination.DestinationArray[0] = new PdfCosNumber(pageNumber);

									PdfPageNumberDestination destination = new PdfPageNumberDestination(pageDestination.DestinationArray);
									action.Destination = destination;
									pageDestination = null;
								}
							}
						}
					}
				}

				// Children are built before moving to the next sibling, so each item's subtree is
				// complete in depth-first document order.
				BuildOutlineCollection(outlineItemDictionary[PdfNames.First] as PdfCosDictionary, outlineItem.Items);

				outlineItemDictionary = nextSibling;
			}
		}

		internal PdfCatalog DocumentCatalog
		{
			get
			{
				return m_CatalogDictionary;
			}
		}

		internal PdfCosDictionaryContainer DocumentInformationDictionary
		{
			get
			{
				return m_DocumentInformationDictionary;
			}
			set
			{
				m_DocumentInformationDictionary = value;
			}
		}

		internal PdfCosDictionaryContainer EncryptDictionary
		{
			get
			{
				return m_EncryptDictionary;
			}
			set
			{
				m_EncryptDictionary = value;
			}
		}
	
		public PdfSecurityHandler SecurityHandler
		{
			get
			{
				return m_SecurityHandler;
			}
		}
	
		internal PdfFileReader FileReader
		{
			get
			{
				return m_FileReader;
			}
			set
			{
				m_FileReader = value;
			}
		}

		/// <summary>
		/// Requires a reader; the internal empty-document constructor leaves it null.
		/// </summary>
		public int PageCount
		{
			get
			{
				return m_FileReader.PageCount;
			}
		}

		/// <summary>
		/// Multiplies the current ticks by each nonzero GUID byte, with wraparound in the default
		/// unchecked context, then adds the low and high 32-bit halves to form the seed. Example: a
		/// final value of 0x0000000500000003 gives 3 + 5, so the seed is 8.
		/// </summary>
		private Random CreateRandom()
		{
			byte[] guid = Guid.NewGuid().ToByteArray();

			long ticks = DateTime.Now.Ticks;

			for (int i = 0; i < guid.Length; i++)
			{
				// Zero bytes are skipped so that a single zero byte cannot collapse the product to
				// 0.
				if (guid[i] != 0)
				{
					ticks = ticks * guid[i];
				}
			}

			int seed = (int)ticks;

			int removeHalf = (int)((ticks >> 32) & 0xffffffff);

			return new Random(seed + removeHalf);
		}

		/// <summary>
		/// The full load used when no features are given: the common initialization followed by
		/// three more reader steps in a fixed order.
		/// </summary>
		private void InitializePdfFile(Stream stream, string password)
		{
			InitializeValues(stream, password);
			
			m_FileReader.InsertStream();
			m_FileReader.DisconnectDrive();
			m_FileReader.FormatOutline();
		}

		/// <summary>
		/// UpdateBuilder receives the password before any dictionary is loaded; the load steps run
		/// only when one of the two structure readers succeeded.
		/// </summary>
		private void InitializeValues(Stream stream, string password)
		{
			long reference = stream.Position;

			m_FileReader = new PdfFileReader(stream);
									
			bool result = m_FileReader.ReadXref();
			if (!result)
			{
				result = m_FileReader.BatchBuildImage(reference);
			}

			if (result)
			{
				m_FileReader.UpdateBuilder(password);
				m_FileReader.LoadInfo();
				m_FileReader.LoadCatalog();
				m_FileReader.LoadOCProperties();
				m_FileReader.UncheckRegistry();
				m_FileReader.ListEmulator();
			}
		}

		/// <summary>
		/// Loads selectively according to features. Each catalog key is passed to ToggleEmulator
		/// only when its flag allows it, except that keys not listed here are always passed. /Names
		/// is split into four subtrees, each with its own flag. Returns the trailer reference that
		/// is stored in m_OriginalTrailerReference.
		/// </summary>
		private long ReadPdfFile(Stream stream, string password, PdfDocumentFeatures features)
		{
			long reference = stream.Position;

			m_FileReader = new PdfFileReader(stream);

			long trailerReference = 0;

			bool result = m_FileReader.ReadXref();
			if (!result)
			{
				result = m_FileReader.BatchBuildImage(reference);
			}

			if (result)
			{
				trailerReference = m_FileReader.StartXref;
				if (m_FileReader.HasXrefStream)
				{
					// The sign records the kind of cross-reference data: StartXref 1200 in a file
					// with a cross-reference stream gives -1200, which later produces /Prev 1200
					// and stream-form output.
					trailerReference = -trailerReference;
				}

				m_FileReader.UpdateBuilder(password);
				m_FileReader.LoadInfo();
				m_FileReader.LoadCatalog();

				// The page steps run before the catalog loop and the per-page loop below, and only
				// when pages are enabled.
				if (features.EnablePages)
				{
					m_FileReader.UncheckRegistry();
					m_FileReader.InsertStream();
				}

				foreach (string key in m_FileReader.Catalog.Keys)
				{
					switch (key)
					{
						case "/Pages":
							if (features.EnablePages)
							{
								m_FileReader.ToggleEmulator(key);
							}
							break;

						case "/Outlines":
							if (features.EnableDocumentOutline)
							{
								m_FileReader.ToggleEmulator("/Outlines");
							}
							break;

						case "/AcroForm":
							if (features.EnableDocumentFormFields)
							{
								m_FileReader.ToggleEmulator("/AcroForm");
							}
							break;

						case "/Names":
							if (features.EnableDocumentJavaScriptFragments)
							{
								m_FileReader.ToggleEmulator("/JavaScripts");
							}
							if (features.EnableDocumentFileAttachments)
							{
								m_FileReader.ToggleEmulator("/EmbeddedFiles");
							}
							if (features.EnableDocumentNamedDestinations)
							{
								m_FileReader.ToggleEmulator("/Dests");
							}
							if (features.ReplaceServer)
							{
								m_FileReader.ToggleEmulator("/Threads");
							}
							break;

						case "/StructTreeRoot":
							if (features.TestBitmap)
							{
								m_FileReader.ToggleEmulator("/StructTreeRoot");
							}
							break;

						default:
							m_FileReader.ToggleEmulator(key);
							break;
					}
				}

				if (features.EnablePages)
				{
					// Each page is searched with the annotation and graphics flags from features.
					for (int i = 0; i < m_FileReader.PageCount; i++)
					{
						m_FileReader.SearchResource(i, features.EnablePageAnnotations, features.EnablePageGraphics);
					}
				}

				// Cleared only after all selected parts are loaded.
				m_FileReader.Catalog.LoadOnDemand = false;
			}

			return trailerReference;
		}

		/// <summary>
		/// Writes a complete file: header, all objects, a classic table only when object streams
		/// are off, then a trailer with no /Prev. id must hold at least 16 bytes, because the
		/// trailer reads indexes 0 to 15.
		/// </summary>
		internal void SaveDocument(Stream stream, byte[] id, PdfSecurityHandler securityHandler, bool useObjectStreams)
		{
			SaveFileHeader(stream);

			SaveContext documentEditor = BuildPdfFileFromPdfObjects(stream, securityHandler, useObjectStreams);

			long xrefSectionStartReference = 0;

			if (!useObjectStreams)
			{
				xrefSectionStartReference = SaveXRefSection(documentEditor);
			}

			SaveTrailerDictionary(documentEditor, xrefSectionStartReference, 0, id, useObjectStreams);
		}

		private void SaveFileHeader(Stream stream)
		{
			// The catalog version defaults to /1.4, and Substring(1) drops the leading slash.
			string fileVersion = m_CatalogDictionary.CleanPath("/Version", "/1.4");
			fileVersion = fileVersion.Substring(1);

			FileWriter.WriteFileHeader(stream, fileVersion);
		}

		/// <summary>
		/// Numbers objects from 1 in this order: info dictionary, encryption dictionary (only when
		/// the caller passed a handler), then everything collected from the catalog. The offsets
		/// array holds referenceHighNumber - StartReference + 1 entries; with StartReference 1, a
		/// final value of 13 gives 13 slots, where slot 0 belongs to the free entry of the table.
		/// </summary>
		private SaveContext BuildPdfFileFromPdfObjects(Stream stream, PdfSecurityHandler securityHandler, bool useObjectStreams)
		{
			PdfSecurityHandler securityHandlerLocal = securityHandler;
			if (securityHandler == null)
			{
				securityHandlerLocal = new PdfNullSecurityHandler();
			}

			SaveContext documentEditor = new SaveContext(m_Random.Next(), stream, securityHandlerLocal, false);
			long referenceHighNumber = 1; // from object 1       

			documentEditor.StartReference = referenceHighNumber;

			if (m_DocumentInformationDictionary != null)
			{
				referenceHighNumber = m_DocumentInformationDictionary.AssignIndirectObjectNumber(documentEditor, referenceHighNumber);
			}

			// Tests the caller's handler, not the null substitute, so an unencrypted save produces
			// no encryption dictionary.
			if (securityHandler != null)
			{
				m_EncryptDictionary = securityHandler.CreateEncryptionDictionary();
				referenceHighNumber = m_EncryptDictionary.AssignIndirectObjectNumber(documentEditor, referenceHighNumber);
			}

			Dictionary<IIndirectObject, bool> indirectObjects = m_CatalogDictionary.CollectIndirectObjects();

			foreach (IIndirectObject indirectObject in indirectObjects.Keys)
			{
				referenceHighNumber = indirectObject.AssignObjectNumber(documentEditor, referenceHighNumber);
			}

			documentEditor.Offsets = new long[referenceHighNumber - documentEditor.StartReference + 1];

			if (m_DocumentInformationDictionary != null)
			{
				m_DocumentInformationDictionary.Save(documentEditor, m_DocumentInformationDictionary.ObjectNumber);
			}

			if (m_EncryptDictionary != null)
			{
				// The null handler is swapped in so that the encryption dictionary itself is
				// written unencrypted, and the real handler is restored afterwards for all later
				// objects.
				securityHandlerLocal = documentEditor.SecurityHandler;
				documentEditor.SecurityHandler = new PdfNullSecurityHandler();

				m_EncryptDictionary.Save(documentEditor, m_EncryptDictionary.ObjectNumber);

				documentEditor.SecurityHandler = securityHandlerLocal;
			}

			// Stream objects are written directly and all other objects are packed into object
			// streams. WriteObjectStreams advances referenceHighNumber past the new stream
			// numbers, and the offsets and StartReference are moved to match so that the
			// cross-reference stream numbered later follows them. Plain streams are written before
			// the object streams.
			if (useObjectStreams)
			{
				List<IIndirectObject> packedObjects = new List<IIndirectObject>();
				List<IIndirectObject> streamObjects = new List<IIndirectObject>();

				foreach(KeyValuePair<IIndirectObject, bool> p in indirectObjects)
				{
					PdfCosStream cosStream = (p.Key as PdfCosStream);
					if (cosStream != null)
					{
						streamObjects.Add((IIndirectObject)cosStream);
					}
					else
					{
						packedObjects.Add(p.Key);
					}
				}

				List<PdfCosStream> objectStreams = WriteObjectStreams(documentEditor, packedObjects, ref referenceHighNumber);

				documentEditor.ResizeOffsets(referenceHighNumber);
				documentEditor.StartReference = referenceHighNumber;

				for(int i = 0; i < streamObjects.Count; i++)
				{
					streamObjects[i].Write(documentEditor, streamObjects[i].Number);
				}

				for (int i = 0; i < objectStreams.Count; i++)
				{
					objectStreams[i].Write(documentEditor, objectStreams[i].Number);
				}
			}
			else
			{
				foreach (KeyValuePair<IIndirectObject, bool> p in indirectObjects)
				{
					p.Key.Write(documentEditor, p.Key.Number);
				}
			}

			return documentEditor;
		}

		/// <summary>
		/// Writes one classic subsection starting at object 0. Entry 0 is free with generation
		/// 65535, and every other entry is a ten-digit offset, generation 0 and n; offset 1234
		/// gives 0000001234 00000 n. Returns the position of the xref keyword for startxref.
		/// </summary>
		private long SaveXRefSection(SaveContext documentEditor)
		{
			long xrefSectionStartReference = documentEditor.Stream.Position;
			string xrefInitializeLine = string.Format(CultureInfo.InvariantCulture, "xref\r\n0 {0}\r\n", documentEditor.Offsets.Length);
		
			FileWriter.WriteString(documentEditor.Stream, xrefInitializeLine);
			FileWriter.WriteString(documentEditor.Stream, "0000000000 65535 f\r\n");

			for (int i = 1; i < documentEditor.Offsets.Length; i++)
			{
				string s = string.Format(CultureInfo.InvariantCulture,"{0:0000000000} 00000 n\r\n", documentEditor.Offsets[i]);
				FileWriter.WriteString(documentEditor.Stream, s);
			}

			return xrefSectionStartReference; 
		}

		/// <summary>
		/// Formats the first 16 bytes of trailerSequence as uppercase hex inside angle brackets and
		/// uses that value for both /ID elements. It then writes either a classic trailer or a
		/// cross-reference stream, followed by startxref, the offset and the end marker.
		/// </summary>
		private void SaveTrailerDictionary(SaveContext documentEditor, long xrefSectionStartReference, long trailerPrev, byte[] trailerSequence, bool useObjectStreams)
		{
			string idString = string.Format
			(
				CultureInfo.InvariantCulture, "<{0:X02}{1:X02}{2:X02}{3:X02}{4:X02}{5:X02}{6:X02}{7:X02}{8:X02}{9:X02}{10:X02}{11:X02}{12:X02}{13:X02}{14:X02}{15:X02}>",
				trailerSequence[0], trailerSequence[1], trailerSequence[2], trailerSequence[3], trailerSequence[4], trailerSequence[5], trailerSequence[6], trailerSequence[7],
				trailerSequence[8], trailerSequence[9], trailerSequence[10], trailerSequence[11], trailerSequence[12], trailerSequence[13], trailerSequence[14], trailerSequence[15]
			);

			PdfCosArray idArray = new PdfCosArray();
			idArray.Add(new PdfCosRawString(idString));
			idArray.Add(new PdfCosRawString(idString));

			// A negative trailerPrev, meaning the source used a cross-reference stream, or
			// object-stream output forces the stream form even for incremental saves.
			if ((trailerPrev >= 0) && !useObjectStreams)
			{
				FileWriter.WriteString(documentEditor.Stream, "trailer\r\n");

				PdfCosDictionary trailerDictionary = new PdfCosDictionary();
				trailerDictionary[PdfNames.Size] = new PdfCosNumber(documentEditor.Offsets.Length);
				trailerDictionary[PdfNames.Root] = m_CatalogDictionary;
				
				if (m_DocumentInformationDictionary != null)
				{
					trailerDictionary[PdfNames.Info] = m_DocumentInformationDictionary;
				}

				if (m_EncryptDictionary != null)
				{
					trailerDictionary[PdfNames.Encrypt] = m_EncryptDictionary;
				}

				if (trailerPrev != 0)
				{
					trailerDictionary[PdfNames.Prev] = new PdfCosNumber(Math.Abs(trailerPrev));
				}

				trailerDictionary[PdfNames.ID] = idArray;
				trailerDictionary.Save(documentEditor, 0);
			}
			else
			{
				PdfCosStream streamTrailer = null;

				if (useObjectStreams)
				{
					// With object streams the cross-reference stream starts here, and
					// CreateObjectStreamsMap stores this position in the last offsets slot.
					xrefSectionStartReference = documentEditor.Stream.Position;
					streamTrailer = CreateObjectStreamsMap(documentEditor, xrefSectionStartReference);

					if (m_EncryptDictionary != null)
					{
						streamTrailer[PdfNames.Encrypt] = m_EncryptDictionary;
					}
				}
				else
				{
					streamTrailer = CreateRefStreamsMap(documentEditor);
				}

				streamTrailer[PdfNames.Root] = m_CatalogDictionary;
				streamTrailer[PdfNames.Size] = new PdfCosNumber(documentEditor.Offsets.Length);

				if (trailerPrev != 0)
				{
					streamTrailer[PdfNames.Prev] = new PdfCosNumber(Math.Abs(trailerPrev));
				}

				streamTrailer[PdfNames.ID] = idArray;
				// The null handler keeps the cross-reference stream unencrypted, and it remains on
				// the context afterwards.
				documentEditor.SecurityHandler = new PdfNullSecurityHandler();

				streamTrailer.Save(documentEditor, 0);
			}

			FileWriter.WriteString(documentEditor.Stream, "\r\nstartxref\r\n");
			FileWriter.WriteNumbers(documentEditor.Stream, new double [] {xrefSectionStartReference});
			FileWriter.WriteString(documentEditor.Stream, "\r\n%%EOF\r\n");
		}
	
		/// <summary>
		/// startReference 1 marks a new file: the header is written and cross-reference tracking is
		/// off; any other value leaves it on. The pages dictionary is numbered first, and
		/// StartReference is advanced past it for EndPdfDocumentEditor.
		/// </summary>
		internal SaveContext CreatePdfDocumentEditor(Stream outputStream, PdfSecurityHandler securityHandler, long startReference)
		{
			bool enableXref = true;

			if (startReference == 1)
			{
				SaveFileHeader(outputStream);
				enableXref = false;
			}

			if (securityHandler != null)
			{
				m_EncryptDictionary = securityHandler.CreateEncryptionDictionary();
			}

			Random random = new Random();

			PdfSecurityHandler securityHandlerLocal = securityHandler;
			if (securityHandler == null)
			{
				securityHandlerLocal = new PdfNullSecurityHandler();
			}

			SaveContext documentEditor = new SaveContext(random.Next(), outputStream, securityHandlerLocal, enableXref);
			startReference = (m_CatalogDictionary[PdfNames.Pages] as PdfCosDictionaryContainer).AssignIndirectObjectNumber(documentEditor, startReference);

			documentEditor.StartReference = startReference;

			return documentEditor;
		}

		/// <summary>
		/// Continues numbering from StartReference for the info dictionary, the encryption
		/// dictionary and the collected objects, writes them, then chooses the incremental or full
		/// table by the context's Incremental flag. The trailer takes m_OriginalTrailerReference as
		/// its previous reference.
		/// </summary>
		internal void EndPdfDocumentEditor(SaveContext documentEditor, byte[] trailerSequence)
		{
			long startReference = documentEditor.StartReference;

			if (m_DocumentInformationDictionary != null)
			{
				startReference = m_DocumentInformationDictionary.AssignIndirectObjectNumber(documentEditor, startReference);
			}

			if (m_EncryptDictionary != null)
			{
				startReference = m_EncryptDictionary.AssignIndirectObjectNumber(documentEditor, startReference);
			}

			Dictionary<IIndirectObject, bool> indirectObjects = m_CatalogDictionary.CollectIndirectObjects();

			foreach (IIndirectObject indirectObject in indirectObjects.Keys)
			{
				startReference = indirectObject.AssignObjectNumber(documentEditor, startReference);
			}

			// The array is resized to the last assigned value minus one.
			documentEditor.ResizeOffsets(startReference - 1);

			if (m_DocumentInformationDictionary != null)
			{
				m_DocumentInformationDictionary.Save(documentEditor, m_DocumentInformationDictionary.ObjectNumber);
			}

			if (m_EncryptDictionary != null)
			{
				PdfSecurityHandler securityHandlerLocal = documentEditor.SecurityHandler;
				documentEditor.SecurityHandler = new PdfNullSecurityHandler();

				// Written with the null handler for the same reason as in
				// BuildPdfFileFromPdfObjects.
				m_EncryptDictionary.Save(documentEditor, m_EncryptDictionary.ObjectNumber);

				documentEditor.SecurityHandler = securityHandlerLocal;
			}

			foreach (KeyValuePair<IIndirectObject, bool> p in indirectObjects)
			{
				p.Key.Write(documentEditor, p.Key.Number);
			}

			long xrefSectionStartReference = 0;

			if (documentEditor.Incremental)
			{
				xrefSectionStartReference = SaveIncrementalXRefSection(documentEditor, m_OriginalTrailerReference < 0);
			}
			else
			{
				xrefSectionStartReference = SaveXRefSection(documentEditor);
			}

			SaveTrailerDictionary(documentEditor, xrefSectionStartReference, m_OriginalTrailerReference, trailerSequence, false);
		}

		/// <summary>
		/// Appends a revision after the existing data: it seeks to the end and writes a newline
		/// byte, then the new objects, an incremental table and a trailer whose /Prev comes from
		/// the original trailer reference.
		/// </summary>
		internal void SaveDocumentRevision(Stream stream, byte[] trailerSequence, PdfSecurityHandler securityHandler, long startReference)
		{
			stream.Seek(0, SeekOrigin.End);
			stream.WriteByte(0x0A);

			SaveContext documentEditor = CreatePdfDocumentRevisionEditor(stream, securityHandler, startReference);

			long xrefSectionStartReference = SaveIncrementalXRefSection(documentEditor, (m_OriginalTrailerReference < 0));

			SaveTrailerDictionary(documentEditor, xrefSectionStartReference, m_OriginalTrailerReference, trailerSequence, false);
		}

		/// <summary>
		/// Numbers and writes the info dictionary and the collected objects from the given
		/// reference, without an encryption dictionary. StartReference is left at the next value
		/// for the cross-reference stream.
		/// </summary>
		private SaveContext CreatePdfDocumentRevisionEditor(Stream stream, PdfSecurityHandler securityHandler, long reference)
		{
			Random random = new Random();

			PdfSecurityHandler securityHandlerLocal = securityHandler;
			if (securityHandler == null)
			{
				securityHandlerLocal = new PdfNullSecurityHandler();
			}

			SaveContext documentEditor = new SaveContext(random.Next(), stream, securityHandlerLocal, true);
			
			documentEditor.StartReference = reference;

			if (m_DocumentInformationDictionary != null)
			{
				reference = m_DocumentInformationDictionary.AssignIndirectObjectNumber(documentEditor, reference);
			}

			Dictionary<IIndirectObject, bool> indirectObjects = m_CatalogDictionary.CollectIndirectObjects();

			foreach (IIndirectObject indirectObject in indirectObjects.Keys)
			{
				reference = indirectObject.AssignObjectNumber(documentEditor, reference);
			}

			documentEditor.StartReference = reference;

			// When the source used a cross-reference stream, one extra slot is reserved after the
			// last numbered object; CreateRefStreamsMap then sizes its offset field from the
			// second-last slot, which is the last written object.
			if (m_OriginalTrailerReference < 0)
			{
				reference++;
			}

			documentEditor.Offsets = new long[reference];

			if (m_DocumentInformationDictionary != null)
			{
				m_DocumentInformationDictionary.Save(documentEditor, m_DocumentInformationDictionary.ObjectNumber);
			}

			foreach (KeyValuePair<IIndirectObject, bool> p in indirectObjects)
			{
				p.Key.Write(documentEditor, p.Key.Number);
			}

			return documentEditor;
		}

		/// <summary>
		/// Emits one subsection for each run of consecutive nonzero offsets; a zero offset marks an
		/// object not written in this revision. Example: offsets [0, 0, 500, 620, 0, 900] give 2 2
		/// with two entries, then 5 1 with one. In stream mode nothing is written, and the returned
		/// position is where the stream trailer will start.
		/// </summary>
		private long SaveIncrementalXRefSection(SaveContext documentEditor, bool useXRefStream)
		{
			long xrefSectionStartReference = documentEditor.Stream.Position;

			if (!useXRefStream)
			{
				FileWriter.WriteString(documentEditor.Stream, "xref\n");

				int i = 1;
				while (i < documentEditor.Offsets.Length)
				{
					if (documentEditor.Offsets[i] != 0)
					{
						int n = 0;
						int j = i;
						while ((j < documentEditor.Offsets.Length) && documentEditor.Offsets[j] != 0)
						{
							n++;
							j++;
						}

						string s = string.Format(CultureInfo.InvariantCulture, "{0} {1}\n", i, n);
						FileWriter.WriteString(documentEditor.Stream, s);

						j = i;
						while (j < (i + n))
						{
							s = string.Format(CultureInfo.InvariantCulture, "{0:0000000000} 00000 n\r\n", documentEditor.Offsets[j]);
							FileWriter.WriteString(documentEditor.Stream, s);
							j++;
						}
						// After the run, i is moved past it, and the increment below also skips
						// the zero slot that ended the run.
						i = i + n;
					}
					i++;
				}

				// Only the 5-byte xref header was written, meaning there were no runs, so an empty
				// 0 0 subsection is added.
				if ((documentEditor.Stream.Position - xrefSectionStartReference) <= 5)
				{
					FileWriter.WriteString(documentEditor.Stream, "0 0\n");
				}
			}

			return xrefSectionStartReference;
		}

		/// <summary>
		/// Fills the table big-endian, lowest byte last, and drops any higher bytes that do not
		/// fit. Example: 500 into two bytes gives 0x01, 0xF4.
		/// </summary>
		private void AssignByteSequence(long number, byte[] table)
		{
			byte block = 0;

			for (int i = 0; i < table.Length; i++)
			{
				block = (byte)(number & 0xFF);
				table[table.Length - i - 1] = block;
				number = number >> 8;
			}
		}

		/// <summary>
		/// Builds the cross-reference stream used with object streams. The last slot is set to this
		/// stream's own offset, and the field width is the number of bytes needed for that offset:
		/// 70000 needs three bytes, since 70000 &gt;&gt; 8 = 273, then 1, then 0. Entries cover
		/// every slot from 0, with /W [1 width 1].
		/// </summary>
		private PdfCosStream CreateObjectStreamsMap(SaveContext documentEditor, long xrefStreamReference)
		{
			documentEditor.Offsets[documentEditor.Offsets.Length - 1] = xrefStreamReference;

			long limit = documentEditor.Offsets[documentEditor.Offsets.Length - 1];
			int blocks = 0;
			while (limit > 0)
			{
				blocks++;
				limit = limit >> 8;
			}

			byte[] sequence = new byte[blocks];
			
			PdfBlockStream streamData = new PdfBlockStream();

			// Entry 0 is written as a free entry, type 0.
			streamData.WriteByte(0);

			AssignByteSequence(65535, sequence);
			streamData.Write(sequence, 0, blocks);

			streamData.WriteByte(0);

			byte type = 0;
			byte entryByte;

			for(int i = 1; i < documentEditor.Offsets.Length; i++)
			{
				type = 1;
				entryByte = 0;

				long address = documentEditor.Offsets[i];
				// A negative offset marks an object inside an object stream: -((streamNumber << 8)
				// + index). Example: -10243 gives index byte 3 and stream number 40, written as
				// type 2.
				if (address < 0)
				{
					address = -address;
					entryByte = (byte)(address & 0xFF);
					address = address >> 8;
					type = 2;
				}

				streamData.WriteByte(type);

				AssignByteSequence(address, sequence);
				streamData.Write(sequence, 0, blocks);
				streamData.WriteByte(entryByte);
			}

			PdfCosStream objectStream = new PdfCosStream();

			// The stream is numbered from StartReference, which was moved past the object stream
			// numbers.
			documentEditor.StartReference = objectStream.AssignIndirectObjectNumber(documentEditor, documentEditor.StartReference);

			objectStream.InternalStream = FlateEncoder.Encode(streamData);
			objectStream[PdfNames.Filter] = PdfNames.FlateDecode;
			objectStream[PdfNames.Type] = PdfNames.XRef;

			objectStream[PdfNames.W] = new PdfCosArray(new double[] { 1, blocks, 1 });

			PdfCosArray indexArray = new PdfCosArray();
			indexArray.Add(new PdfCosNumber(0));
			indexArray.Add(new PdfCosNumber(documentEditor.Offsets.Length));
			objectStream[PdfNames.Index] = indexArray;

			if (m_DocumentInformationDictionary != null)
			{
				objectStream[PdfNames.Info] = m_DocumentInformationDictionary;
			}

			return objectStream;
		}

		/// <summary>
		/// Builds a cross-reference stream for a revision, with one /Index pair for each run of
		/// written objects, using the same run logic as SaveIncrementalXRefSection. Every entry is
		/// type 1 with the offset and generation 0. The width comes from the second-last slot,
		/// because the last slot is reserved for this stream.
		/// </summary>
		private PdfCosStream CreateRefStreamsMap(SaveContext documentEditor)
		{
			long limit = documentEditor.Offsets[documentEditor.Offsets.Length - 2];
			int blocks = 0;
			while (limit > 0)
			{
				blocks++;
				limit = limit >> 8;
			}
			byte[] sequence = new byte[blocks];

			PdfCosArray indexArray = new PdfCosArray();

			PdfBlockStream streamData = new PdfBlockStream();

			int i = 1;
			while (i < documentEditor.Offsets.Length)
			{
				if (documentEditor.Offsets[i] != 0)
				{
					int n = 0;
					int j = i;
					while ((j < documentEditor.Offsets.Length) && documentEditor.Offsets[j] != 0)
					{
						n++;
						j++;
					}

					indexArray.Add(new PdfCosNumber(i));
					indexArray.Add(new PdfCosNumber(n));

					j = i;
					while (j < (i + n))
					{
						streamData.WriteByte(1);

						long address = documentEditor.Offsets[j];
						AssignByteSequence(address, sequence);
						streamData.Write(sequence, 0, blocks);

						streamData.WriteByte(0);

						j++;
					}
					i = i + n;
				}
				i++;
			}

			PdfCosStream refStream = new PdfCosStream();

			documentEditor.StartReference = refStream.AssignIndirectObjectNumber(documentEditor, documentEditor.StartReference);

			refStream.InternalStream = FlateEncoder.Encode(streamData);
			refStream[PdfNames.Filter] = PdfNames.FlateDecode;

			refStream[PdfNames.Type] = PdfNames.XRef;
			refStream[PdfNames.W] = new PdfCosArray(new double[] { 1, blocks, 1 });
			refStream[PdfNames.Index] = indexArray;

			if (m_DocumentInformationDictionary != null)
			{
				refStream[PdfNames.Info] = m_DocumentInformationDictionary;
			}

			return refStream;
		}

		/// <summary>
		/// Packs non-stream objects into object streams of up to 256 objects each. Every object is
		/// serialized through a temporary context with the null handler into a shared buffer, while
		/// number and offset pairs build the stream header. Each stream takes the next number from
		/// startReference, which is passed back through the ref parameter. An empty list gives no
		/// streams.
		/// </summary>
		private List<PdfCosStream> WriteObjectStreams(SaveContext documentEditor, List<IIndirectObject> designators, ref long startReference)
		{
			List<PdfCosStream> objectStreams = new List<PdfCosStream>();

			int index = 0;
			PdfBlockStream objectsStreamData = new PdfBlockStream();
			SaveContext tempDocumentEditor = new SaveContext(m_Random.Next(), objectsStreamData, new PdfNullSecurityHandler(), false);

			StringBuilder packObjects = new StringBuilder();

			for (int i = 0; i < designators.Count; i++)
			{
				// The position is recorded before serializing, so each offset is relative to the
				// start of the object data; the buffer is cleared for every stream.
				packObjects.AppendFormat("{0} {1} ", designators[i].Number, objectsStreamData.Position);

				(designators[i] as PdfCosDictionaryContainer).SaveDictionary(tempDocumentEditor, 0);

				// Records the stream number and index in one negative value. Example:
				// startReference 40 and index 3 store -(40 * 256 + 3) = -10243.
				documentEditor.Offsets[designators[i].Number] = -((startReference << 8) + index);
				index++;

				// Flushes after 256 objects, which keeps every index within 0 to 255 so it fits
				// the one-byte field, and flushes again after the last object.
				if ((index > 0xFF) || (i == designators.Count - 1))
				{
					PdfCosStream objectStream = new PdfCosStream();

					byte[] objectsIndex = CosEncoding.Instance.GetBytes(packObjects.ToString());

					PdfBlockStream streamData = new PdfBlockStream();
					FlateWriter writer = new FlateWriter(streamData);
					// The header pairs come first, then the object data, both compressed in one
					// pass.
					writer.Write(new MemoryStream(objectsIndex));

					objectsStreamData.Position = 0;
					writer.Write(objectsStreamData);

					writer.Close();

					objectStream.InternalStream = streamData;

					objectStream[PdfNames.Filter] = PdfNames.FlateDecode;
					objectStream[PdfNames.Type] = PdfNames.ObjStm;
					objectStream[PdfNames.N] = new PdfCosNumber(index);
					// /First is the header length in characters, marking where the object data
					// begins.
					objectStream[PdfNames.First] = new PdfCosNumber(packObjects.Length);

					// The stream takes number startReference, which is advanced once per stream
					// below.
					objectStream.AssignObjectNumber(tempDocumentEditor, startReference);

					objectStreams.Add(objectStream);

					objectsStreamData.SetLength(0);
					index = 0;
					startReference++;

					packObjects.Remove(0, packObjects.Length);
				}
			}

			return objectStreams;
		}
	}
}
