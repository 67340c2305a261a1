/*
 * Parses a PDF file into an in-memory object graph. It reads the cross-reference data as tables,
 * as streams, or by rescanning the whole file, then resolves indirect references on demand and
 * caches each loaded object in its xref entry. Calls must follow the data they depend on: the xref
 * table and trailers from ReadXref or BatchBuildImage come first, then the handler from
 * UpdateBuilder or ResolveDisk, LoadCatalog before any catalog-based loader, and UncheckRegistry
 * before page lookups, which check against the page count it sets. All methods share the xref
 * table, the trailer list, the security handler and one large scratch buffer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Exceptions;
using Mivoza.Pdf.Core.Security;

namespace Mivoza.Pdf.NetStandard
{
	internal class PdfFileReader
	{
		internal PdfFileReader(Stream stream)
		{
			// The parser is built on this same buffered stream, so every Seek made in this class
			// sets where the parser reads next.
			this.firstWindow = new BufferedPdfStream(stream);
			this.variableMap = new PdfObjectParser(this.firstWindow);
			this.nameCollection = new List<PdfCosStream>();
			this.containerInstance = new List<PdfCosObject>();
			this.managerDisposed = new List<long>();
		}

		/// <summary>
		/// Installs the security handler for the whole document. The pass-through handler is set
		/// first because the /Encrypt object has to be read before a standard handler can exist.
		/// The standard handler is then built from that dictionary, the first /ID string and the
		/// password, and is also given to the parser so later reads go through it. With no /Encrypt
		/// reference, or one that does not resolve to a container, the pass-through handler stays.
		/// </summary>
		internal void UpdateBuilder(string password)
		{
			this.idInitialized = new PassThroughSecurityHandler();
			PdfCosReference encryptReference = this.nameCollection[0]["/Encrypt"] as PdfCosReference;
			if (encryptReference != null)
			{
				PdfCosDictionaryContainer encryptDictionary = this.ResolveReference(encryptReference, this.idInitialized) as PdfCosDictionaryContainer;
				if (encryptDictionary != null)
				{
					// Resolves the references nested in the encrypt dictionary while the
					// pass-through handler is still current, without resetting DeletePackage.
					this.ExtractDatabase(encryptDictionary, false);
					byte[] fileId = null;
					PdfCosArray idArray = this.nameCollection[0]["/ID"] as PdfCosArray;
					if (idArray != null)
					{
						fileId = (idArray[0] as PdfCosString).BinaryValue;
					}
					this.idInitialized = PdfStandardSecurityHandler.NewClass(encryptDictionary, fileId, password);
					this.variableMap.SecurityHandler = this.idInitialized;
				}
			}
		}

		/// <summary>
		/// Builds the standard handler the way UpdateBuilder does, but uses the five out values to
		/// test the password. checkMode 1 checks it against the user password, 2 against the owner
		/// password, and any other mode leaves the result true. An unencrypted file also returns
		/// true. The handler goes into idInitialized but is not handed to the parser here.
		/// </summary>
		internal bool ResolveDisk(string password, int checkMode)
		{
			bool result = true;
			this.idInitialized = new PassThroughSecurityHandler();
			PdfCosReference encryptReference = this.nameCollection[0]["/Encrypt"] as PdfCosReference;
			if (encryptReference != null)
			{
				PdfCosDictionaryContainer encryptDictionary = this.ResolveReference(encryptReference, this.idInitialized) as PdfCosDictionaryContainer;
				if (encryptDictionary != null)
				{
					this.ExtractDatabase(encryptDictionary, false);
					byte[] fileId = ((this.nameCollection[0]["/ID"] as PdfCosArray)[0] as PdfCosString).BinaryValue;
					byte[] firstValue;
					byte[] secondValue;
					byte[] thirdValue;
					byte[] fourthValue;
					byte[] fifthValue;
					this.idInitialized = PdfStandardSecurityHandler.GetHandlerTypeDict(encryptDictionary, fileId, password, out firstValue, out secondValue, out thirdValue, out fourthValue, out fifthValue);
					switch (checkMode)
					{
					case 1:
						result = (this.idInitialized as PdfStandardSecurityHandler).UserPasswordMatch(firstValue, secondValue);
						break;
					case 2:
						result = (this.idInitialized as PdfStandardSecurityHandler).OwnerPasswordMatch(firstValue, secondValue);
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Turns the trailer's /Root object into the PdfCatalog and stores it back in the root's
		/// xref entry, so a later ResolveReference of that number yields the catalog rather than
		/// the plain container. A missing reference, or an object that is not a container, throws.
		/// </summary>
		internal void LoadCatalog()
		{
			PdfCosReference rootReference = this.nameCollection[0][PdfNames.Root] as PdfCosReference;
			if (rootReference == null)
			{
				throw new PdfInvalidDataException("Root entry is missing in file trailer.");
			}
			PdfCosDictionaryContainer rootDictionary = this.ResolveReference(rootReference, this.idInitialized) as PdfCosDictionaryContainer;
			if (rootDictionary == null)
			{
				throw new PdfInvalidDataException("Root object is missing in Pdf file.");
			}
			this.propStoreHeader = new PdfCatalog(rootDictionary);
			this.propStoreHeader.DeletePackage = rootDictionary.DeletePackage;
			this.propStoreHeader.OriginalObjectNumber = rootDictionary.DeletePackage;
			this.currentQuery[rootDictionary.DeletePackage].CosObject = this.propStoreHeader;
		}

		/// <summary>
		/// Accepts /OCProperties either direct or as a reference. It then resolves /D and that
		/// entry's /ON, /OFF and /Locked arrays, writing each resolved value back so later readers
		/// find direct objects. A missing or mistyped entry at any level is skipped without error.
		/// </summary>
		internal void LoadOCProperties()
		{
			this.activeWrapper = this.propStoreHeader[PdfNames.OCProperties] as PdfCosDictionary;
			if (this.activeWrapper == null)
			{
				PdfCosReference propertiesReference = this.propStoreHeader[PdfNames.OCProperties] as PdfCosReference;
				if (propertiesReference != null)
				{
					this.activeWrapper = this.ResolveReference(propertiesReference, this.idInitialized) as PdfCosDictionary;
				}
			}
			if (this.activeWrapper != null)
			{
				PdfCosDictionary defaultConfig = this.activeWrapper[PdfNames.D] as PdfCosDictionary;
				if (defaultConfig == null)
				{
					PdfCosReference configReference = this.activeWrapper[PdfNames.D] as PdfCosReference;
					if (configReference != null)
					{
						defaultConfig = this.ResolveReference(configReference, this.idInitialized) as PdfCosDictionary;
						if (defaultConfig != null)
						{
							this.activeWrapper[PdfNames.D] = defaultConfig;
						}
					}
				}
				if (defaultConfig != null)
				{
					PdfCosArray onArray = defaultConfig[PdfNames.ON] as PdfCosArray;
					if (onArray == null)
					{
						PdfCosReference onReference = defaultConfig[PdfNames.ON] as PdfCosReference;
						if (onReference != null)
						{
							onArray = this.ResolveReference(onReference, this.idInitialized) as PdfCosArray;
							if (onArray != null)
							{
								defaultConfig[PdfNames.ON] = onArray;
							}
						}
					}
					PdfCosArray offArray = defaultConfig[PdfNames.OFF] as PdfCosArray;
					if (offArray == null)
					{
						PdfCosReference offReference = defaultConfig[PdfNames.OFF] as PdfCosReference;
						if (offReference != null)
						{
							offArray = this.ResolveReference(offReference, this.idInitialized) as PdfCosArray;
							if (offArray != null)
							{
								defaultConfig[PdfNames.OFF] = offArray;
							}
						}
					}
					PdfCosArray lockedArray = defaultConfig[PdfNames.Locked] as PdfCosArray;
					if (lockedArray == null)
					{
						PdfCosReference lockedReference = defaultConfig[PdfNames.Locked] as PdfCosReference;
						if (lockedReference != null)
						{
							lockedArray = this.ResolveReference(lockedReference, this.idInitialized) as PdfCosArray;
							if (lockedArray != null)
							{
								defaultConfig[PdfNames.Locked] = lockedArray;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Only a reference under /Info is followed; a direct dictionary or a missing entry leaves
		/// Info null.
		/// </summary>
		internal void LoadInfo()
		{
			PdfCosReference infoReference = this.nameCollection[0][PdfNames.Info] as PdfCosReference;
			if (infoReference != null)
			{
				this.rootCancel = this.ResolveReference(infoReference, this.idInitialized) as PdfCosDictionaryContainer;
			}
		}

		/// <summary>
		/// Builds the Pages list. The first walk resolves referenced kids in place, but what it
		/// adds to the list is discarded by the Clear, so the list ends up holding only the leaves
		/// NavigateDockingPane finds, in tree order. /Pages is read here as a dictionary, so
		/// UncheckRegistry must have replaced the catalog's reference first.
		/// </summary>
		internal void InsertStream()
		{
			PdfCosDictionary pages = this.propStoreHeader[PdfNames.Pages] as PdfCosDictionary;
			this.DisposeDockingPane(pages);
			this.containerInstance.Clear();
			this.NavigateDockingPane(pages);
		}

		/// <summary>
		/// Resolves the catalog's /Pages reference and wraps a plain dictionary in a container that
		/// carries the reference's object number. The result is written back into the catalog,
		/// which is what the later page methods rely on when they read /Pages as a dictionary. An
		/// indirect /Count is resolved as well. The entry must be a reference; a direct /Pages
		/// dictionary throws.
		/// </summary>
		internal PdfCosDictionary UncheckRegistry()
		{
			PdfCosReference pagesReference = this.propStoreHeader[PdfNames.Pages] as PdfCosReference;
			if (pagesReference == null)
			{
				throw new PdfInvalidDataException("Pages entry is missing in document catalog.");
			}
			PdfCosDictionaryContainer pages = null;
			PdfCosObject pagesObject = this.ResolveReference(pagesReference, this.idInitialized);
			if (pagesObject == null || (pagesObject.Type != PdfCosObjectType.Dictionary && pagesObject.Type != PdfCosObjectType.Cos))
			{
				throw new PdfInvalidDataException("Pages object is missing in Pdf file.");
			}
			if (pagesObject.Type == PdfCosObjectType.Dictionary)
			{
				pages = new PdfCosDictionaryContainer(pagesObject as PdfCosDictionary);
				pages.DeletePackage = pagesReference.ObjectNumber;
				pages.OriginalObjectNumber = pagesReference.ObjectNumber;
			}
			else
			{
				pages = pagesObject as PdfCosDictionaryContainer;
			}
			this.propStoreHeader[PdfNames.Pages] = pages;
			if (pages[PdfNames.Count] != null && pages[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
			{
				PdfCosObject count = this.ResolveReference(pages[PdfNames.Count] as PdfCosReference, this.idInitialized);
				pages[PdfNames.Count] = count;
			}
			// PageCount comes from the root's /Count rather than from counting leaves, so FindPage
			// and every page-number check trust this value.
			this.currentManager = pages.EditMenu("/Count", 0);
			return pages;
		}

		/// <summary>
		/// Walks the page tree and resolves referenced kids in place. A node whose kid count
		/// differs from its /Count is treated as an intermediate node and descended. When the two
		/// match, its kids are appended to the Pages list as they stand, with no resolving or
		/// descent. For example, a node with /Count 10 and two kids is descended, while one with
		/// /Count 3 and three kids has those three appended.
		/// </summary>
		private void DisposeDockingPane(PdfCosDictionary node)
		{
			// /Visited is set before the kids are walked, so re-entering a node whose walk is
			// still in progress returns at once, and a Kids cycle cannot recurse without end.
			if (node["/Visited"] != null)
			{
				return;
			}
			node["/Visited"] = PdfCosNull.Instance;
			PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
			if (kids == null)
			{
				PdfCosReference kidsReference = node[PdfNames.Kids] as PdfCosReference;
				if (kidsReference != null)
				{
					kids = this.ResolveReference(kidsReference, this.idInitialized) as PdfCosArray;
				}
			}
			int count = node.EditMenu("/Count", 0);
			if (kids != null)
			{
				if (kids.Length != count)
				{
					for (int i = 0; i < kids.Length; i++)
					{
						PdfCosReference kidReference = kids[i] as PdfCosReference;
						if (kidReference != null)
						{
							PdfCosObject kid = this.ResolveReference(kidReference, this.idInitialized);
							if (kid != null)
							{
								kids[i] = kid;
								this.DisposeDockingPane(kid as PdfCosDictionaryContainer);
							}
						}
					}
					// IsDirty is reset after the in-place replacements, leaving the array flagged
					// as unchanged; the node is reset the same way at the end.
					kids.IsDirty = false;
				}
				else
				{
					for (int i = 0; i < kids.Length; i++)
					{
						this.containerInstance.Add(kids[i]);
					}
				}
			}
			node.ExtractDatabase("/Visited");
			node.IsDirty = false;
		}

		/// <summary>
		/// Second page-tree walk. It resolves /Kids and /Parent in place and prunes kids that do
		/// not resolve to a dictionary. Each leaf, meaning a node without /Kids, goes into the
		/// Pages list, and its OriginalObjectNumber goes into the page-number list read by
		/// GetPageIndex. Leaves are appended depth-first, which is page order.
		/// </summary>
		private void NavigateDockingPane(PdfCosDictionary node)
		{
			if (node["/Visited"] != null)
			{
				return;
			}
			node["/Visited"] = PdfCosNull.Instance;
			PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
			if (kids == null)
			{
				PdfCosReference kidsReference = node[PdfNames.Kids] as PdfCosReference;
				if (kidsReference != null)
				{
					kids = this.ResolveReference(kidsReference, this.idInitialized) as PdfCosArray;
				}
			}
			PdfCosReference parentReference = node[PdfNames.Parent] as PdfCosReference;
			if (parentReference != null)
			{
				node[PdfNames.Parent] = this.ResolveReference(parentReference, this.idInitialized);
			}
			if (kids != null)
			{
				for (int i = 0; i < kids.Length; i++)
				{
					PdfCosDictionary kid = kids[i] as PdfCosDictionary;
					if (kid == null)
					{
						PdfCosReference kidReference = kids[i] as PdfCosReference;
						if (kidReference != null)
						{
							kid = this.ResolveReference(kidReference, this.idInitialized) as PdfCosDictionary;
						}
					}
					if (kid != null)
					{
						kids[i] = kid;
						this.NavigateDockingPane(kid as PdfCosDictionaryContainer);
					}
					else
					{
						// Removing the kid shifts the rest of the array left, so i-- makes the
						// next pass test the element now at this index. Each ancestor's /Count
						// then drops by one up the /Parent chain, with counts already at 0 left
						// alone. For example, a node with /Count 5 under a root with /Count 12
						// ends at 4 and 11.
						kids.RemoveAt(i);
						i--;
						PdfCosDictionary ancestor = node;
						while (ancestor != null)
						{
							int count = ancestor.EditMenu(PdfNames.Count, 0);
							if (count != 0)
							{
								count--;
								ancestor[PdfNames.Count] = new PdfCosNumber((double)count);
							}
							PdfCosDictionary parent = ancestor[PdfNames.Parent] as PdfCosDictionary;
							if (parent == null)
							{
								PdfCosReference ancestorParentReference = ancestor[PdfNames.Parent] as PdfCosReference;
								if (ancestorParentReference != null)
								{
									parent = this.ResolveReference(ancestorParentReference, this.idInitialized) as PdfCosDictionary;
								}
							}
							ancestor = parent;
						}
					}
				}
				kids.IsDirty = false;
			}
			else
			{
				this.containerInstance.Add(node);
				this.managerDisposed.Add((node as PdfCosDictionaryContainer).OriginalObjectNumber);
			}
			node.ExtractDatabase("/Visited");
			node.IsDirty = false;
		}

		/// <summary>
		/// Rebuilds only the page-number list with the same depth-first walk, resolving kids in
		/// place. Nothing is pruned, no count changes and the Pages list is not touched. Numbers
		/// are appended to whatever the list already holds.
		/// </summary>
		internal void ListEmulator()
		{
			PdfCosDictionary pages = this.propStoreHeader[PdfNames.Pages] as PdfCosDictionary;
			this.ListEmulator(pages);
		}

		private void ListEmulator(PdfCosDictionary node)
		{
			if (node["/Visited"] != null)
			{
				return;
			}
			node["/Visited"] = PdfCosNull.Instance;
			PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
			if (kids == null)
			{
				PdfCosReference kidsReference = node[PdfNames.Kids] as PdfCosReference;
				if (kidsReference != null)
				{
					kids = this.ResolveReference(kidsReference, this.idInitialized) as PdfCosArray;
				}
			}
			if (kids != null)
			{
				for (int i = 0; i < kids.Length; i++)
				{
					PdfCosDictionary kid = kids[i] as PdfCosDictionary;
					if (kid == null)
					{
						PdfCosReference kidReference = kids[i] as PdfCosReference;
						if (kidReference != null)
						{
							kid = this.ResolveReference(kidReference, this.idInitialized) as PdfCosDictionary;
						}
					}
					if (kid != null)
					{
						kids[i] = kid;
						this.ListEmulator(kid as PdfCosDictionaryContainer);
					}
				}
				kids.IsDirty = false;
			}
			else
			{
				this.managerDisposed.Add((node as PdfCosDictionaryContainer).OriginalObjectNumber);
			}
			node.ExtractDatabase("/Visited");
			node.IsDirty = false;
		}

		/// <summary>
		/// Loads every xref entry whose object is not cached yet, in object-number order, so
		/// afterwards each 'n', 'o' and 'f' entry has been loaded or attempted.
		/// </summary>
		internal void DisconnectDrive()
		{
			for (int i = 0; i < this.currentQuery.Length; i++)
			{
				if (this.currentQuery[i] != null && this.currentQuery[i].CosObject == null)
				{
					switch (this.currentQuery[i].EntryType)
					{
					case 'n':
					{
						this.firstWindow.Seek(this.currentQuery[i].Number, SeekOrigin.Begin);
						this.currentQuery[i].CosObject = this.variableMap.ReadIndirectObject(this.firstUrl);
						PdfCosStream stream = this.currentQuery[i].CosObject as PdfCosStream;
						// A stream whose data offset is set but whose data was not read, because
						// /Length was indirect, gets its data here. If the length object does not
						// resolve to a number, width × height × 3 bytes are used, so /Width 100
						// and /Height 50 give 15000. The seek to the data offset comes after
						// resolving the length because that resolve moves the shared stream.
						if (stream != null && stream.DisposeBitmap > 0L && stream.InternalStream == null)
						{
							PdfCosReference lengthReference = stream[PdfNames.Length] as PdfCosReference;
							if (lengthReference != null)
							{
								PdfCosNumber length = this.ResolveReference(lengthReference, this.idInitialized) as PdfCosNumber;
								if (length == null)
								{
									int width = stream.EditMenu(PdfNames.Width, 0);
									int height = stream.EditMenu(PdfNames.Height, 0);
									length = new PdfCosNumber((double)(width * height * 3));
								}
								this.firstWindow.Seek(stream.DisposeBitmap, SeekOrigin.Begin);
								stream.InternalStream = this.variableMap.ReadStreamData((int)length.Value, (int)stream.DeletePackage, (int)stream.DisableReference, this.idInitialized, this.firstUrl);
							}
						}
						break;
					}
					case 'o':
					{
						// For an 'o' entry, Number holds the object stream's object number. The
						// stream is resolved with generation 0, and CheckDirectory then stores
						// every object it holds that still belongs to it.
						PdfCosReference streamReference = new PdfCosReference((int)this.currentQuery[i].Number, 0);
						PdfCosStream objectStream = this.ResolveReference(streamReference, this.idInitialized) as PdfCosStream;
						this.CheckDirectory(objectStream, i);
						break;
					}
					case 'f':
						this.currentQuery[i].CosObject = PdfCosNull.Instance;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Loads one named entry. The key is looked up in the catalog first and, only when absent
		/// there, in /Names, which is resolved and cached in the catalog on the way. A referenced
		/// value is resolved and written back into whichever container held it. Dictionaries and
		/// arrays then have their nested references resolved without resetting DeletePackage.
		/// </summary>
		internal void ToggleEmulator(string key)
		{
			PdfCosDictionary container = this.propStoreHeader;
			PdfCosObject entry = container[key];
			if (entry == null)
			{
				PdfCosDictionary names = container[PdfNames.Names] as PdfCosDictionary;
				if (names == null)
				{
					PdfCosReference namesReference = this.propStoreHeader[PdfNames.Names] as PdfCosReference;
					if (namesReference != null)
					{
						names = this.ResolveReference(namesReference, this.idInitialized) as PdfCosDictionary;
						if (names != null)
						{
							this.propStoreHeader[PdfNames.Names] = names;
						}
					}
				}
				if (names != null)
				{
					container = names;
					entry = container[key];
				}
			}
			if (entry != null && entry.Type == PdfCosObjectType.IndirectReference)
			{
				entry = this.ResolveReference(entry as PdfCosReference, this.idInitialized);
			}
			if (entry != null)
			{
				container[key] = entry;
				if (entry.Type == PdfCosObjectType.Cos || entry.Type == PdfCosObjectType.Dictionary || entry.Type == PdfCosObjectType.Array)
				{
					this.ExtractDatabase(entry, false);
				}
			}
		}

		/// <summary>
		/// First walks the page tree with DisposeDockingPane, which resolves page-tree kids and
		/// caches them in their xref entries. It then resolves /Outlines, direct or referenced, and
		/// its whole subtree, resetting DeletePackage on the containers it reaches. Page and Pages
		/// containers met inside dictionaries stay as references. Returns null when there is no
		/// /Outlines entry.
		/// </summary>
		internal PdfCosDictionary LoadOutlines()
		{
			this.DisposeDockingPane(this.propStoreHeader[PdfNames.Pages] as PdfCosDictionary);
			PdfCosDictionary outlines = this.propStoreHeader[PdfNames.Outlines] as PdfCosDictionary;
			if (outlines == null)
			{
				PdfCosReference outlinesReference = this.propStoreHeader[PdfNames.Outlines] as PdfCosReference;
				if (outlinesReference != null)
				{
					outlines = this.ResolveReference(outlinesReference, this.idInitialized) as PdfCosDictionary;
				}
			}
			if (outlines != null)
			{
				this.ExtractDatabase(outlines, true);
			}
			return outlines;
		}

		/// <summary>
		/// Resolves the /JavaScript tree under /Names, caching /Names in the catalog and the tree
		/// in /Names. The tree's contents are then resolved with DeletePackage reset on each
		/// container. The direct and the referenced form are accepted at both levels.
		/// </summary>
		internal void InsertStub()
		{
			PdfCosDictionary names = this.propStoreHeader[PdfNames.Names] as PdfCosDictionary;
			if (names == null)
			{
				PdfCosReference namesReference = this.propStoreHeader[PdfNames.Names] as PdfCosReference;
				if (namesReference != null)
				{
					names = this.ResolveReference(namesReference, this.idInitialized) as PdfCosDictionary;
					if (names != null)
					{
						this.propStoreHeader[PdfNames.Names] = names;
					}
				}
			}
			if (names != null)
			{
				PdfCosDictionary javaScript = names[PdfNames.JavaScript] as PdfCosDictionary;
				if (javaScript == null)
				{
					PdfCosReference javaScriptReference = names[PdfNames.JavaScript] as PdfCosReference;
					if (javaScriptReference != null)
					{
						javaScript = this.ResolveReference(javaScriptReference, this.idInitialized) as PdfCosDictionary;
					}
				}
				if (javaScript != null)
				{
					names[PdfNames.JavaScript] = javaScript;
					this.ExtractDatabase(javaScript, true);
				}
			}
		}

		/// <summary>
		/// Same steps as InsertStub, applied to the /EmbeddedFiles entry.
		/// </summary>
		internal void UncheckCommand()
		{
			PdfCosDictionary names = this.propStoreHeader[PdfNames.Names] as PdfCosDictionary;
			if (names == null)
			{
				PdfCosReference namesReference = this.propStoreHeader[PdfNames.Names] as PdfCosReference;
				if (namesReference != null)
				{
					names = this.ResolveReference(namesReference, this.idInitialized) as PdfCosDictionary;
					if (names != null)
					{
						this.propStoreHeader[PdfNames.Names] = names;
					}
				}
			}
			if (names != null)
			{
				PdfCosDictionary embeddedFiles = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;
				if (embeddedFiles == null)
				{
					PdfCosReference embeddedFilesReference = names[PdfNames.EmbeddedFiles] as PdfCosReference;
					if (embeddedFilesReference != null)
					{
						embeddedFiles = this.ResolveReference(embeddedFilesReference, this.idInitialized) as PdfCosDictionary;
					}
				}
				if (embeddedFiles != null)
				{
					names[PdfNames.EmbeddedFiles] = embeddedFiles;
					this.ExtractDatabase(embeddedFiles, true);
				}
			}
		}

		/// <summary>
		/// Same steps as InsertStub, applied to the /Dests entry.
		/// </summary>
		internal void OrderStore()
		{
			PdfCosDictionary names = this.propStoreHeader[PdfNames.Names] as PdfCosDictionary;
			if (names == null)
			{
				PdfCosReference namesReference = this.propStoreHeader[PdfNames.Names] as PdfCosReference;
				if (namesReference != null)
				{
					names = this.ResolveReference(namesReference, this.idInitialized) as PdfCosDictionary;
					if (names != null)
					{
						this.propStoreHeader[PdfNames.Names] = names;
					}
				}
			}
			if (names != null)
			{
				PdfCosDictionary dests = names[PdfNames.Dests] as PdfCosDictionary;
				if (dests == null)
				{
					PdfCosReference destsReference = names[PdfNames.Dests] as PdfCosReference;
					if (destsReference != null)
					{
						dests = this.ResolveReference(destsReference, this.idInitialized) as PdfCosDictionary;
					}
				}
				if (dests != null)
				{
					names[PdfNames.Dests] = dests;
					this.ExtractDatabase(dests, true);
				}
			}
		}

		/// <summary>
		/// Returns a page dictionary with its top-level indirect values resolved in place. /Annots
		/// is walked only when loadAnnotations is set, and /Contents is handled only when
		/// loadContents is set. /Resources is resolved together with the six category entries
		/// listed below. Every other referenced value is resolved once, without descending.
		/// </summary>
		internal PdfCosDictionary SearchResource(int pageNumber, bool loadAnnotations, bool loadContents)
		{
			if (pageNumber < 0 || pageNumber >= this.currentManager)
			{
				throw new ArgumentOutOfRangeException("pageNumber");
			}
			PdfCosDictionary page = this.FindPage(pageNumber);
			foreach (string key in page.Keys)
			{
				switch (key)
				{
				case "/Annots":
					if (loadAnnotations)
					{
						this.ExtractDatabase(page[PdfNames.Annots], false);
					}
					break;
				case "/Contents":
					if (loadContents)
					{
						PdfCosObject contents = page[PdfNames.Contents];
						if (contents.Type == PdfCosObjectType.IndirectReference)
						{
							PdfCosReference contentsReference = contents as PdfCosReference;
							long objectNumber = contentsReference.ObjectNumber;
							// A /Contents reference that resolves to a container becomes a
							// one-element array holding the original reference. The object cached
							// in that xref entry is dropped, so the next ResolveReference reads
							// the stream from the file again.
							contents = this.ResolveReference(contentsReference, this.idInitialized);
							if (contents.Type == PdfCosObjectType.Cos)
							{
								this.currentQuery[objectNumber].CosObject = null;
								PdfCosArray contentsArray = new PdfCosArray();
								contentsArray.Add(contentsReference);
								page[PdfNames.Contents] = contentsArray;
							}
						}
					}
					break;
				case "/Resources":
				{
					PdfCosObject resources = page[PdfNames.Resources];
					if (resources.Type == PdfCosObjectType.IndirectReference)
					{
						resources = this.ResolveReference(resources as PdfCosReference, this.idInitialized);
					}
					if (resources != null)
					{
						page[PdfNames.Resources] = resources;
						PdfCosDictionary resourceDictionary = resources as PdfCosDictionary;
						// Only these six categories are resolved; entries nested inside them stay
						// as they are.
						PdfCosName[] resourceKinds = new PdfCosName[]
						{
							PdfNames.Font,
							PdfNames.XObject,
							PdfNames.ColorSpace,
							PdfNames.Pattern,
							PdfNames.Shading,
							PdfNames.Properties
						};
						foreach (PdfCosName resourceKind in resourceKinds)
						{
							PdfCosReference resourceReference = resourceDictionary[resourceKind] as PdfCosReference;
							if (resourceReference != null)
							{
								resourceDictionary[resourceKind] = this.ResolveReference(resourceReference, this.idInitialized);
							}
						}
						resourceDictionary.IsDirty = false;
					}
					break;
				}
				default:
				{
					PdfCosObject value = page[key];
					if (value.Type == PdfCosObjectType.IndirectReference)
					{
						value = this.ResolveReference(value as PdfCosReference, this.idInitialized);
						page[key] = value;
					}
					break;
				}
				}
			}
			page.IsDirty = false;
			return page;
		}

		/// <summary>
		/// Prepares a page for use elsewhere. When copying without sharing, the xref table is
		/// swapped for a clone of its entries, so objects resolved during the copy are cached in
		/// the clone, and the original table is put back before returning. The page first inherits
		/// /Resources. If copied, PageCopier duplicates it and its subtree is resolved with
		/// DeletePackage reset. Finally the five page boxes are inherited where absent.
		/// </summary>
		internal PdfCosDictionary TestMenuItem(int pageNumber, bool copyPage, bool shareObjects)
		{
			if (pageNumber < 0 || pageNumber >= this.currentManager)
			{
				throw new ArgumentOutOfRangeException("pageNumber");
			}
			XrefEntry[] savedEntries = this.currentQuery;
			if (copyPage && !shareObjects)
			{
				XrefEntry[] entries = new XrefEntry[this.currentQuery.Length];
				for (int i = 0; i < entries.Length; i++)
				{
					if (this.currentQuery[i] != null)
					{
						entries[i] = new XrefEntry(this.currentQuery[i]);
					}
				}
				this.currentQuery = entries;
			}
			PdfCosDictionary page = this.FindPage(pageNumber);
			this.ConnectEditor(page);
			if (copyPage)
			{
				// The copy carries the source page's OriginalObjectNumber, the number recorded in
				// the page-number list.
				long objectNumber = (page as PdfCosDictionaryContainer).OriginalObjectNumber;
				page = PageCopier.CopyPage(page);
				(page as PdfCosDictionaryContainer).OriginalObjectNumber = objectNumber;
				this.ExtractDatabase(page, true);
			}
			this.GenerateOptions(page, PdfNames.MediaBox);
			this.GenerateOptions(page, PdfNames.CropBox);
			this.GenerateOptions(page, PdfNames.TrimBox);
			this.GenerateOptions(page, PdfNames.BleedBox);
			this.GenerateOptions(page, PdfNames.ArtBox);
			this.currentQuery = savedEntries;
			return page;
		}

		/// <summary>
		/// Fills a missing box entry from the nearest ancestor that has it. When /Parent is a
		/// reference, the first loop climbs through xref entries but uses only objects already
		/// cached there and never resolves. When /Parent is a direct dictionary, the second loop
		/// climbs direct parents and resolves a referenced box through its xref entry, caching it.
		/// Only one of the two loops can run for a page; with no ancestor box, the page is left
		/// without one.
		/// </summary>
		private void GenerateOptions(PdfCosDictionary page, PdfCosName boxName)
		{
			if (page[boxName] == null)
			{
				PdfCosArray box = null;
				if (page[PdfNames.Parent] != null)
				{
					PdfCosReference parentReference = page[PdfNames.Parent] as PdfCosReference;
					while (parentReference != null)
					{
						XrefEntry parentEntry = this.FindEntry(parentReference.ObjectNumber);
						if (parentEntry == null)
						{
							break;
						}
						PdfCosDictionary parent = parentEntry.CosObject as PdfCosDictionary;
						if (parent == null)
						{
							break;
						}
						box = parent[boxName] as PdfCosArray;
						if (box != null)
						{
							break;
						}
						parentReference = parent[PdfNames.Parent] as PdfCosReference;
					}
					PdfCosDictionary parentDictionary = page[PdfNames.Parent] as PdfCosDictionary;
					while (parentDictionary != null)
					{
						box = parentDictionary[boxName] as PdfCosArray;
						if (box == null)
						{
							PdfCosReference boxReference = parentDictionary[boxName] as PdfCosReference;
							if (boxReference != null)
							{
								XrefEntry boxEntry = this.FindEntry(boxReference.ObjectNumber);
								if (boxEntry == null)
								{
									break;
								}
								if (boxEntry.CosObject == null)
								{
									boxEntry.CosObject = this.ResolveReference(boxReference, this.idInitialized) as PdfCosArray;
								}
								box = boxEntry.CosObject as PdfCosArray;
							}
						}
						if (box != null)
						{
							break;
						}
						parentDictionary = parentDictionary[PdfNames.Parent] as PdfCosDictionary;
					}
				}
				if (box != null)
				{
					page[boxName] = box;
				}
			}
		}

		/// <summary>
		/// Inherits /Resources the way GenerateOptions inherits boxes, except that an ancestor's
		/// /Resources held as a reference is not followed in either loop.
		/// </summary>
		private void ConnectEditor(PdfCosDictionary page)
		{
			if (page[PdfNames.Resources] == null)
			{
				PdfCosDictionary resources = null;
				if (page[PdfNames.Parent] != null)
				{
					PdfCosReference parentReference = page[PdfNames.Parent] as PdfCosReference;
					while (parentReference != null)
					{
						XrefEntry parentEntry = this.FindEntry(parentReference.ObjectNumber);
						if (parentEntry == null)
						{
							break;
						}
						PdfCosDictionary parent = parentEntry.CosObject as PdfCosDictionary;
						if (parent == null)
						{
							break;
						}
						resources = parent[PdfNames.Resources] as PdfCosDictionary;
						if (resources != null)
						{
							break;
						}
						parentReference = parent[PdfNames.Parent] as PdfCosReference;
					}
					PdfCosDictionary parentDictionary = page[PdfNames.Parent] as PdfCosDictionary;
					while (parentDictionary != null)
					{
						resources = parentDictionary[PdfNames.Resources] as PdfCosDictionary;
						if (resources != null)
						{
							break;
						}
						parentDictionary = parentDictionary[PdfNames.Parent] as PdfCosDictionary;
					}
				}
				if (resources != null)
				{
					page[PdfNames.Resources] = resources;
				}
			}
		}

		/// <summary>
		/// Builds a detached dictionary from the page's inherited media and crop boxes, /Rotate,
		/// /Contents and /Resources. Everything under it is then resolved with DeletePackage reset
		/// on each container. The page itself changes only through the box inheritance.
		/// </summary>
		internal PdfCosDictionary ChangeForm(int pageNumber)
		{
			if (pageNumber < 0 || pageNumber >= this.currentManager)
			{
				throw new ArgumentOutOfRangeException("pageNumber");
			}
			PdfCosDictionary page = this.FindPage(pageNumber);
			this.GenerateOptions(page, PdfNames.MediaBox);
			this.GenerateOptions(page, PdfNames.CropBox);
			PdfCosDictionary form = new PdfCosDictionary();
			form[PdfNames.MediaBox] = page[PdfNames.MediaBox];
			form[PdfNames.CropBox] = page[PdfNames.CropBox];
			form[PdfNames.Rotate] = page[PdfNames.Rotate];
			form[PdfNames.Contents] = page[PdfNames.Contents];
			form[PdfNames.Resources] = page[PdfNames.Resources];
			this.ExtractDatabase(form, true);
			this.GenerateOptions(form, PdfNames.MediaBox);
			this.GenerateOptions(form, PdfNames.CropBox);
			return form;
		}

		internal PdfObjectParser Parser
		{
			get
			{
				return this.variableMap;
			}
		}

		internal PdfSecurityHandler SecurityHandler
		{
			get
			{
				return this.idInitialized;
			}
		}

		internal string Version
		{
			get
			{
				return this.propStoreSet;
			}
		}

		internal long StartXref
		{
			get
			{
				return this.windowDisposed;
			}
		}

		internal bool HasXrefStream
		{
			get
			{
				return this.sessionHeader;
			}
		}

		internal PdfCatalog Catalog
		{
			get
			{
				return this.propStoreHeader;
			}
		}

		internal PdfCosDictionary OCProperties
		{
			get
			{
				return this.activeWrapper;
			}
		}

		internal PdfCosDictionaryContainer Info
		{
			get
			{
				return this.rootCancel;
			}
		}

		internal XrefEntry[] XrefEntries
		{
			get
			{
				return this.currentQuery;
			}
		}

		internal List<PdfCosObject> Pages
		{
			get
			{
				return this.containerInstance;
			}
		}

		internal int PageCount
		{
			get
			{
				return this.currentManager;
			}
		}

		/// <summary>
		/// Counts every slot, including slot 0 and slots no section filled.
		/// </summary>
		internal long XrefEntryCount
		{
			get
			{
				return (long)this.currentQuery.Length;
			}
		}

		/// <summary>
		/// Reads the header, the startxref offset and the whole xref chain, then rejects the result
		/// if any in-use entry points outside the file. For example, in a 10000-byte file an 'n'
		/// entry at offset 12000 makes it return false. A missing header marker, or an offset of 0
		/// or less, also gives false.
		/// </summary>
		internal bool ReadXref()
		{
			bool result = false;
			if (this.ReadHeaderVersion())
			{
				this.windowDisposed = this.FindStartXref();
				if (this.windowDisposed > 0L && this.ReadXrefChain(this.firstUrl, this.windowDisposed))
				{
					result = true;
					for (int i = 0; i < this.currentQuery.Length; i++)
					{
						if (this.currentQuery[i] != null && this.currentQuery[i].EntryType == 'n' && (this.currentQuery[i].Number < 0L || this.currentQuery[i].Number >= this.firstWindow.Length))
						{
							result = false;
							break;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Bounds-checked lookup: numbers outside the table give null rather than an exception.
		/// </summary>
		private XrefEntry FindEntry(long objectNumber)
		{
			if (objectNumber < 0L || objectNumber >= (long)this.currentQuery.Length)
			{
				return null;
			}
			return this.currentQuery[objectNumber];
		}

		/// <summary>
		/// Ensures the table has at least adressCollection slots. It is created at that size on
		/// first use and afterwards only grown, keeping existing entries. For example, a 10-slot
		/// table asked for 25 becomes 25 slots with 0–9 copied, and asked for 5 stays at 10. A
		/// negative size throws.
		/// </summary>
		private void CleanRegistry(long adressCollection)
		{
			if (adressCollection < 0L)
			{
				throw new PdfInvalidDataException("Invalid cross-reference table size.");
			}
			if (this.currentQuery == null)
			{
				this.currentQuery = new XrefEntry[adressCollection];
				return;
			}
			if (adressCollection > (long)this.currentQuery.Length)
			{
				XrefEntry[] destinationArray = new XrefEntry[adressCollection];
				Array.Copy(this.currentQuery, 0, destinationArray, 0, this.currentQuery.Length);
				this.currentQuery = destinationArray;
			}
		}

		/// <summary>
		/// Searches up to the first 1024 bytes for the five-byte marker and stores the three bytes
		/// right after it as the version text; a marker at offset 7 gives bytes 12–14. Returns
		/// whether the marker was found.
		/// </summary>
		internal bool ReadHeaderVersion()
		{
			long startPosition = this.firstWindow.Seek(0L, SeekOrigin.Begin);
			int bytesRead = this.firstWindow.Read(this.firstUrl, 0, 1024);
			byte[] navigateServer = new byte[]
			{
				37,
				80,
				68,
				70,
				45
			};
			int num = PdfSyntax.IndexOf(this.firstUrl, 0, navigateServer);
			if (num >= 0)
			{
				this.propStoreSet = WinAnsiEncoding.Instance.GetString(this.firstUrl, num + 5, 3);
			}
			return num >= 0;
		}

		/// <summary>
		/// Reads the last 4096 bytes, or the whole file if it is shorter, and scans backward for
		/// the nine-byte keyword, so the last occurrence wins. After the keyword and any
		/// whitespace, the following ASCII digits are parsed as the offset; -1 means the keyword
		/// was not found. For a 10000-byte file the window starts at 5904.
		/// </summary>
		internal long FindStartXref()
		{
			byte[] data = new byte[4096];
			long result = -1L;
			long startPosition = (this.firstWindow.Length < (long)data.Length) ? 0L : (this.firstWindow.Length - (long)data.Length);
			long endOffset = this.firstWindow.Seek(startPosition, SeekOrigin.Begin);
			int bytesRead = this.firstWindow.Read(data, 0, data.Length);
			if (bytesRead > 0)
			{
				byte[] toolbarControl = new byte[]
				{
					115,
					116,
					97,
					114,
					116,
					120,
					114,
					101,
					102
				};
				// Starting at bytesRead minus the pattern length keeps every comparison within the
				// bytes actually read.
				for (int i = bytesRead - toolbarControl.Length; i >= 0; i--)
				{
					if (PdfSyntax.BytesEqual(data, i, toolbarControl, 0, toolbarControl.Length))
					{
						i += 9;
						while (i < bytesRead && PdfSyntax.IsWhiteSpace(data[i]))
						{
							i++;
						}
						int num = i;
						while (i < bytesRead && data[i] >= 48 && data[i] <= 57)
						{
							i++;
						}
						result = (long)PdfStringHelper.ParseNumber(data, num, i - num);
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Reads one xref section, then follows its /XRefStm and /Prev offsets recursively. Entries
		/// are only written into empty slots, so the section read first, the one at startxref,
		/// takes precedence over older ones. xrefOffsets holds the offsets on the current recursion
		/// path, so an offset leading back to one still being read returns true instead of looping.
		/// Because the finally block removes each offset again, a section reached by two separate
		/// paths is read twice.
		/// </summary>
		internal bool ReadXrefChain(byte[] buffer, long startOffset)
		{
			if (!this.xrefOffsets.Add(startOffset))
			{
				return true;
			}
			try
			{
				if (this.ReadXrefSection(buffer, startOffset))
				{
					// The section just read appended its trailer last, so its /XRefStm and /Prev
					// are read from there; only offsets above zero are followed.
					PdfCosStream pdfCosStream = this.nameCollection[this.nameCollection.Count - 1];
					long num = (long)pdfCosStream.AttachTemplate("/XRefStm", -1.0);
					if (num > 0L && !this.ReadXrefChain(buffer, num))
					{
						return false;
					}
					long num2 = (long)pdfCosStream.AttachTemplate("/Prev", -1.0);
					return num2 <= 0L || this.ReadXrefChain(buffer, num2);
				}
				return false;
			}
			finally
			{
				this.xrefOffsets.Remove(startOffset);
			}
		}

		/// <summary>
		/// Offsets of the xref sections on the current ReadXrefChain path.
		/// </summary>
		private HashSet<long> xrefOffsets = new HashSet<long>();

		/// <summary>
		/// Looks at the first non-whitespace byte at startOffset to choose the parser. Byte 120
		/// selects CheckImage, an ASCII digit selects AllocateClient, which reads an indirect
		/// stream object, and anything else returns false. Seeking back one byte leaves that byte
		/// for the chosen parser.
		/// </summary>
		internal bool ReadXrefSection(byte[] buffer, long startOffset)
		{
			bool result = false;
			long currentPosition = this.firstWindow.Seek(startOffset, SeekOrigin.Begin);
			int value = this.firstWindow.ReadByte();
			while (PdfSyntax.IsWhiteSpace(value))
			{
				value = this.firstWindow.ReadByte();
			}
			long currentPosition2 = this.firstWindow.Seek(-1L, SeekOrigin.Current);
			if (value == 120)
			{
				result = this.CheckImage(buffer);
			}
			else if (value >= 48 && value <= 57)
			{
				result = this.AllocateClient(buffer);
			}
			return result;
		}

		/// <summary>
		/// Parses a table section. The first line must contain the four-byte pattern, and each
		/// subsection is a start/count header followed by entries of offset, generation and a type
		/// taken from the first byte of the third token. The loop ends at the first non-digit; a
		/// trailer keyword and a dictionary must then follow, and that dictionary, converted by its
		/// HideTreeNode, is appended to the trailer list. Any malformed token returns false.
		/// </summary>
		private bool CheckImage(byte[] buffer)
		{
			byte[] navigateServer = new byte[]
			{
				120,
				114,
				101,
				102
			};
			int num = this.firstWindow.ReadLine(buffer);
			if (PdfSyntax.IndexOf(buffer, 0, navigateServer) == -1)
			{
				return false;
			}
			PdfTokenKind tokenKind = PdfTokenKind.Integer;
			int num2;
			while (true)
			{
				this.variableMap.Lexer.SkipWhiteSpace();
				int num3 = this.firstWindow.Peek();
				if (num3 < 48 || num3 > 57)
				{
					break;
				}
				num2 = this.variableMap.Lexer.ReadToken(buffer, out tokenKind);
				if (tokenKind != PdfTokenKind.Integer)
				{
					return false;
				}
				int num4 = (int)PdfStringHelper.ParseNumber(buffer, 0, num2);
				num2 = this.variableMap.Lexer.ReadToken(buffer, out tokenKind);
				if (tokenKind != PdfTokenKind.Integer)
				{
					return false;
				}
				int num5 = (int)PdfStringHelper.ParseNumber(buffer, 0, num2);
				if (num4 < 0 || num5 < 0)
				{
					return false;
				}
				// Growing to start + count before the loop keeps every index of this subsection
				// inside the table; a header of 10 5 needs 15 slots.
				this.CleanRegistry((long)num4 + (long)num5);
				for (int i = num4; i < num4 + num5; i++)
				{
					num2 = this.variableMap.Lexer.ReadToken(buffer, out tokenKind);
					if (tokenKind != PdfTokenKind.Integer)
					{
						return false;
					}
					long num6 = (long)PdfStringHelper.ParseNumber(buffer, 0, num2);
					num2 = this.variableMap.Lexer.ReadToken(buffer, out tokenKind);
					if (tokenKind != PdfTokenKind.Integer)
					{
						return false;
					}
					int generation = (int)PdfStringHelper.ParseNumber(buffer, 0, num2);
					num2 = this.variableMap.Lexer.ReadToken(buffer, out tokenKind);
					char orderCondition = (char)buffer[0];
					// When a subsection headed at 1 begins with offset 0, generation 65535, type
					// 'f', the loop restarts at 0 and so reads one entry more than the count. A
					// header of 1 3 followed by four entries fills slots 0–3.
					if (num6 == 0L && generation == 65535 && orderCondition == 'f' && i == 1)
					{
						i = 0;
					}
					// Only empty slots are written, so entries from sections read earlier in the
					// chain are kept.
					if (this.currentQuery[i] == null)
					{
						this.currentQuery[i] = new XrefEntry(num6, generation, orderCondition);
					}
				}
			}
			num2 = this.variableMap.Lexer.ReadToken(buffer, out tokenKind);
			if (tokenKind != PdfTokenKind.Trailer)
			{
				return false;
			}
			num2 = this.variableMap.Lexer.ReadToken(buffer, out tokenKind);
			if (tokenKind != PdfTokenKind.DictionaryStart)
			{
				return false;
			}
			PdfCosDictionary pdfCosDictionary = this.variableMap.ReadDictionary(buffer, 0L, 0);
			if (pdfCosDictionary == null)
			{
				return false;
			}
			PdfCosStream item = pdfCosDictionary.HideTreeNode();
			this.nameCollection.Add(item);
			return true;
		}

		/// <summary>
		/// Reads a cross-reference stream. The object becomes a trailer and sets HasXrefStream, and
		/// the table grows to /Size and to DeletePackage + 1 so that number is a valid index: /Size
		/// 20 with DeletePackage 25 gives 26 slots. The three /W values are the byte widths of each
		/// row's fields. Rows cover 0 to /Size − 1, or each start/count pair of /Index in turn,
		/// stopping at the first pair that fails. Without /W, or without a stream object, the
		/// result is false.
		/// </summary>
		internal bool AllocateClient(byte[] buffer)
		{
			bool result = false;
			PdfCosStream pdfCosStream = this.variableMap.ReadIndirectObject(buffer) as PdfCosStream;
			if (pdfCosStream != null)
			{
				this.sessionHeader = true;
				this.nameCollection.Add(pdfCosStream);
				int num = pdfCosStream.EditMenu("/Size", 0);
				this.CleanRegistry((long)num);
				if (pdfCosStream.DeletePackage >= (long)this.currentQuery.Length)
				{
					this.CleanRegistry(pdfCosStream.DeletePackage + 1L);
				}
				PdfCosArray pdfCosArray = pdfCosStream["/W"] as PdfCosArray;
				if (pdfCosArray != null)
				{
					int variableMap = pdfCosArray.CopyBookmark(0);
					int variableMap2 = pdfCosArray.CopyBookmark(1);
					int variableMap3 = pdfCosArray.CopyBookmark(2);
					PdfBlockStream pdfBlockStream = pdfCosStream.DecodedStream as PdfBlockStream;
					PdfCosArray pdfCosArray2 = pdfCosStream["/Index"] as PdfCosArray;
					if (pdfCosArray2 == null)
					{
						result = this.ViewQueue(pdfBlockStream, 0, num, variableMap, variableMap2, variableMap3);
					}
					else
					{
						int i = 0;
						while (i + 1 < pdfCosArray2.Length)
						{
							int startItem = pdfCosArray2.CopyBookmark(i);
							int itemCount = pdfCosArray2.CopyBookmark(i + 1);
							result = this.ViewQueue(pdfBlockStream, startItem, itemCount, variableMap, variableMap2, variableMap3);
							if (!result)
							{
								break;
							}
							i += 2;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Decodes objectCount rows using the given field widths, each field read big-endian. A
		/// type field of width 0 counts as 1; type 0 gives 'f', 1 gives 'n', 2 gives 'o' and any
		/// other value '\0'. Widths 1, 2, 1 with bytes 01 00 1F 00 give type 1, second field 31 and
		/// third field 0, which is an 'n' entry at offset 31. The whole range must fit inside the
		/// table, otherwise the result is false.
		/// </summary>
		internal bool ViewQueue(PdfBlockStream decompressedStream, int startObject, int objectCount, int firstLength, int secondLength, int thirdLength)
		{
			int variableMap = 0;
			if (startObject < 0 || objectCount < 0 || (long)startObject + (long)objectCount > (long)this.currentQuery.Length)
			{
				return false;
			}
			for (int i = startObject; i < startObject + objectCount; i++)
			{
				int num = 0;
				int num2 = 0;
				int num3 = 0;
				variableMap = 0;
				while (variableMap < firstLength)
				{
					num = (num << 8) + decompressedStream.ReadByte();
					variableMap++;
				}
				variableMap = 0;
				while (variableMap < secondLength)
				{
					num2 = (num2 << 8) + decompressedStream.ReadByte();
					variableMap++;
				}
				variableMap = 0;
				while (variableMap < thirdLength)
				{
					num3 = (num3 << 8) + decompressedStream.ReadByte();
					variableMap++;
				}
				// Rows for slots that are already filled are still read in full, which keeps the
				// stream on row boundaries; only the store is skipped, so earlier sections keep
				// precedence.
				if (this.currentQuery[i] == null)
				{
					int num4 = (firstLength != 0) ? num : 1;
					char orderCondition;
					switch (num4)
					{
					case 0:
						orderCondition = 'f';
						break;
					case 1:
						orderCondition = 'n';
						break;
					case 2:
						orderCondition = 'o';
						break;
					default:
						orderCondition = '\0';
						break;
					}
					long column = (secondLength != 0) ? ((long)num2) : 0L;
					int generation = (thirdLength != 0) ? num3 : 0;
					this.currentQuery[i] = new XrefEntry(column, generation, orderCondition);
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the object for a reference, loading it on first use and caching it in its xref
		/// entry. Numbers outside 1 to table length − 1, empty slots and entries of an unknown type
		/// give null. An unknown type leaves the cache empty, so it is tried again on the next
		/// call. The handler passed in is used for stream data read here and for the nested
		/// resolves.
		/// </summary>
		internal PdfCosObject ResolveReference(PdfCosReference properties, PdfSecurityHandler securityHandler)
		{
			PdfCosObject result = null;
			long disconnectPage = properties.ObjectNumber;
			if (disconnectPage > 0L && disconnectPage < (long)this.currentQuery.Length)
			{
				XrefEntry xrefEntry = this.currentQuery[(int)disconnectPage];
				if (xrefEntry != null)
				{
					result = xrefEntry.CosObject;
					if (result == null)
					{
						switch (xrefEntry.EntryType)
						{
						case 'n':
							this.firstWindow.Seek(xrefEntry.Number, SeekOrigin.Begin);
							result = this.variableMap.ReadIndirectObject(this.firstUrl);
							if (result is PdfCosStream)
							{
								PdfCosStream pdfCosStream = result as PdfCosStream;
								// A stream whose /Length is a reference is parsed without its
								// data. The length object is resolved first, which moves the
								// shared stream, and only then is the data read from the stream's
								// data offset. If the length does not resolve to a number, the
								// data stays unread.
								if (pdfCosStream.DisposeBitmap > 0L && pdfCosStream.InternalStream == null)
								{
									PdfCosReference lengthReference = pdfCosStream[PdfNames.Length] as PdfCosReference;
									if (lengthReference != null)
									{
										PdfCosNumber length = this.ResolveReference(lengthReference, securityHandler) as PdfCosNumber;
										if (length != null)
										{
											long column = this.firstWindow.Seek(pdfCosStream.DisposeBitmap, SeekOrigin.Begin);
											pdfCosStream.InternalStream = this.variableMap.ReadStreamData((int)length.Value, (int)pdfCosStream.DeletePackage, (int)pdfCosStream.DisableReference, securityHandler, this.firstUrl);
										}
									}
								}
							}
							break;
						case 'o':
						{
							PdfCosReference properties2 = new PdfCosReference((int)xrefEntry.Number, 0);
							PdfCosStream streamContainingObject = this.ResolveReference(properties2, securityHandler) as PdfCosStream;
							this.CheckDirectory(streamContainingObject, (int)disconnectPage);
							result = this.currentQuery[(int)disconnectPage].CosObject;
							PdfCosDictionary pdfCosDictionary = result as PdfCosDictionary;
							if (pdfCosDictionary != null)
							{
								// An object taken from an object stream is wrapped in a container
								// that records its object number, and the wrapper replaces the
								// cached entry.
								PdfCosDictionaryContainer value = new PdfCosDictionaryContainer(pdfCosDictionary)
								{
									DeletePackage = disconnectPage,
									OriginalObjectNumber = disconnectPage
								};
								this.currentQuery[(int)disconnectPage].CosObject = value;
								result = value;
							}
							break;
						}
						case 'f':
							result = PdfCosNull.Instance;
							break;
						}
						xrefEntry.CosObject = result;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Parses an object stream. Its header holds /N pairs of object number and offset, each
		/// offset relative to /First: with /First 40 and offset 12 the object starts at byte 52 of
		/// the decoded data. Every listed number must lie in 1 to table length − 1, otherwise it
		/// throws; a header token that is not an integer leaves 0 in its slot, which also throws.
		/// Tokens are read into the shared scratch buffer.
		/// </summary>
		private void CheckDirectory(PdfCosStream streamContainingObject, int stmObjectNumber)
		{
			if (streamContainingObject == null)
			{
				return;
			}
			int num = streamContainingObject.EditMenu("/N", 0);
			int num2 = streamContainingObject.EditMenu("/First", 0);
			if (num < 0)
			{
				throw new PdfInvalidDataException("Invalid object count in object stream.");
			}
			int[] array = new int[num];
			int[] array2 = new int[num];
			PdfBlockStream locatedEditor = streamContainingObject.DecodedStream as PdfBlockStream;
			PdfObjectParser controlScope = new PdfObjectParser(locatedEditor);
			PdfTokenKind tokenKind = PdfTokenKind.Integer;
			for (int i = 0; i < num; i++)
			{
				int num3 = controlScope.Lexer.ReadToken(this.firstUrl, out tokenKind);
				if (tokenKind == PdfTokenKind.Integer)
				{
					array[i] = (int)PdfStringHelper.ParseNumber(this.firstUrl, 0, num3);
				}
				num3 = controlScope.Lexer.ReadToken(this.firstUrl, out tokenKind);
				if (tokenKind == PdfTokenKind.Integer)
				{
					array2[i] = (int)PdfStringHelper.ParseNumber(this.firstUrl, 0, num3);
				}
			}
			for (int j = 0; j < num; j++)
			{
				if (array[j] < 1 || array[j] >= this.currentQuery.Length)
				{
					throw new PdfInvalidDataException(string.Format("Object {0} is out of range (1..{1})", array[j], this.currentQuery.Length - 1));
				}
				locatedEditor.Seek((long)(num2 + array2[j]), SeekOrigin.Begin);
				PdfCosObject pdfCosObject = controlScope.ReadValue(this.firstUrl, array[j]);
				// A parsed object is stored only if its entry is 'o' and points at this stream, so
				// objects that a newer entry places elsewhere are left alone.
				if (this.currentQuery[array[j]].EntryType == 'o' && this.currentQuery[array[j]].Number == streamContainingObject.DeletePackage)
				{
					this.currentQuery[array[j]].CosObject = pdfCosObject;
				}
			}
		}

		/// <summary>
		/// Resolves the references inside every object already cached in the table. Dictionaries
		/// and arrays are walked through their direct contents, and each reference found is
		/// replaced by its object, or by PdfCosNull when it does not resolve. A resolved object is
		/// put in place but not descended into at that point.
		/// </summary>
		internal void FormatOutline()
		{
			for (int i = 0; i < this.currentQuery.Length; i++)
			{
				if (this.currentQuery[i] != null && this.currentQuery[i].CosObject != null)
				{
					PdfCosObjectType type = this.currentQuery[i].CosObject.Type;
					if (type == PdfCosObjectType.Dictionary || type == PdfCosObjectType.Cos)
					{
						this.AttachTemplate(this.currentQuery[i].CosObject as PdfCosDictionary);
					}
					else if (type == PdfCosObjectType.Array)
					{
						this.EditMenu(this.currentQuery[i].CosObject as PdfCosArray);
					}
				}
			}
		}

		/// <summary>
		/// Walks a dictionary's direct contents, descending into nested dictionaries and arrays and
		/// replacing each reference in place. A container of type Cos held directly is not
		/// descended into.
		/// </summary>
		private void AttachTemplate(PdfCosDictionary oDict)
		{
			foreach (string key in oDict.Keys)
			{
				PdfCosObjectType type = oDict[key].Type;
				if (type != PdfCosObjectType.IndirectReference)
				{
					if (type == PdfCosObjectType.Dictionary)
					{
						this.AttachTemplate(oDict[key] as PdfCosDictionary);
					}
					else if (type == PdfCosObjectType.Array)
					{
						this.EditMenu(oDict[key] as PdfCosArray);
					}
				}
				else
				{
					PdfCosObject pdfCosObject = this.ResolveReference(oDict[key] as PdfCosReference, this.idInitialized);
					if (pdfCosObject == null)
					{
						pdfCosObject = PdfCosNull.Instance;
					}
					oDict[key] = pdfCosObject;
				}
			}
		}

		/// <summary>
		/// Array counterpart of AttachTemplate, following the same rules.
		/// </summary>
		private void EditMenu(PdfCosArray objArray)
		{
			for (int i = 0; i < objArray.Length; i++)
			{
				PdfCosObjectType type = objArray[i].Type;
				if (type != PdfCosObjectType.IndirectReference)
				{
					if (type == PdfCosObjectType.Dictionary)
					{
						this.AttachTemplate(objArray[i] as PdfCosDictionary);
					}
					else if (type == PdfCosObjectType.Array)
					{
						this.EditMenu(objArray[i] as PdfCosArray);
					}
				}
				else
				{
					PdfCosObject pdfCosObject = this.ResolveReference(objArray[i] as PdfCosReference, this.idInitialized);
					if (pdfCosObject == null)
					{
						pdfCosObject = PdfCosNull.Instance;
					}
					objArray[i] = pdfCosObject;
				}
			}
		}

		/// <summary>
		/// Maps an object number to its position in the page-number list filled by
		/// NavigateDockingPane and ListEmulator. Gives -1 when the number is absent, and the first
		/// position when it appears more than once.
		/// </summary>
		internal int GetPageIndex(long objectNumber)
		{
			return this.managerDisposed.IndexOf(objectNumber);
		}

		/// <summary>
		/// Finds the page at a zero-based index by counting leaves downward from the /Pages root.
		/// </summary>
		internal PdfCosDictionary FindPage(int pageNumber)
		{
			if (pageNumber < 0 || pageNumber >= this.currentManager)
			{
				throw new ArgumentOutOfRangeException("pageNumber");
			}
			PdfCosDictionary pages = this.propStoreHeader[PdfNames.Pages] as PdfCosDictionary;
			int searchPageNumber = 0;
			return this.InsertDisk(pages, pageNumber, ref searchPageNumber);
		}

		/// <summary>
		/// Descends by counting. A node that is a page (/Type /Page, or no /Kids) matches when the
		/// running count equals the requested index. Otherwise its /Count, 1 if absent, decides
		/// whether the index lies in its range: if it does, its kids are searched in order; if not,
		/// the count is skipped. For example, with root kids A (/Count 3) and B (/Count 4), index 5
		/// skips A (count 3), enters B, passes two leaves (count 5) and returns B's third kid.
		/// </summary>
		private PdfCosDictionary InsertDisk(PdfCosDictionary objectDictionary, int requestedPageNumber, ref int searchPageNumber)
		{
			if (objectDictionary.CleanPath("/Type", "") == "/Page" || objectDictionary[PdfNames.Kids] == null)
			{
				if (requestedPageNumber == searchPageNumber)
				{
					return objectDictionary;
				}
			}
			int num = objectDictionary.EditMenu("/Count", 1);
			if (requestedPageNumber >= searchPageNumber && requestedPageNumber < searchPageNumber + num)
			{
				PdfCosArray pdfCosArray = objectDictionary[PdfNames.Kids] as PdfCosArray;
				if (pdfCosArray == null && objectDictionary[PdfNames.Kids] is PdfCosReference)
				{
					pdfCosArray = (this.ResolveReference(objectDictionary[PdfNames.Kids] as PdfCosReference, this.idInitialized) as PdfCosArray);
				}
				if (pdfCosArray == null)
				{
					return null;
				}
				PdfCosDictionary result = null;
				for (int i = 0; i < pdfCosArray.Length; i++)
				{
					result = (pdfCosArray[i] as PdfCosDictionary);
					if (result == null && pdfCosArray[i] is PdfCosReference)
					{
						result = (this.ResolveReference(pdfCosArray[i] as PdfCosReference, this.idInitialized) as PdfCosDictionary);
					}
					result = this.InsertDisk(result, requestedPageNumber, ref searchPageNumber);
					if (result != null)
					{
						return result;
					}
				}
			}
			else
			{
				searchPageNumber += num;
			}
			return null;
		}

		/// <summary>
		/// Resolves every reference reachable from oDict and replaces it in place, using an
		/// explicit stack instead of recursion. In a dictionary, a referenced container whose /Type
		/// is /Page or /Pages is put back as the original reference and not descended into. In an
		/// array, a /Page container stays a reference while a /Pages one is replaced. With remove
		/// set, each container popped gets DeletePackage 0.
		/// </summary>
		private void ExtractDatabase(PdfCosObject oDict, bool remove)
		{
			Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
			stack.Push(oDict);
			while (stack.Count > 0)
			{
				PdfCosObject pdfCosObject = stack.Pop();
				PdfCosObjectType type = pdfCosObject.Type;
				if (type == PdfCosObjectType.Dictionary || type == PdfCosObjectType.Cos)
				{
					if (pdfCosObject.Type == PdfCosObjectType.Cos && remove)
					{
						(pdfCosObject as PdfCosDictionaryContainer).DeletePackage = 0L;
						(pdfCosObject as PdfCosDictionaryContainer).IsDirty = true;
					}
					PdfCosDictionary pdfCosDictionary = pdfCosObject as PdfCosDictionary;
					string[] keys = pdfCosDictionary.Keys;
					for (int i = 0; i < keys.Length; i++)
					{
						pdfCosObject = pdfCosDictionary[keys[i]];
						PdfCosObjectType type2 = pdfCosObject.Type;
						if (type2 == PdfCosObjectType.IndirectReference)
						{
							pdfCosObject = this.ResolveReference(pdfCosObject as PdfCosReference, this.idInitialized);
							if (pdfCosObject != null)
							{
								PdfCosObject pdfCosObject2 = pdfCosDictionary[keys[i]];
								type2 = pdfCosObject.Type;
								pdfCosDictionary[keys[i]] = pdfCosObject;
								if (pdfCosObject.Type == PdfCosObjectType.Cos)
								{
									pdfCosObject = (pdfCosObject as PdfCosDictionaryContainer);
									type2 = PdfCosObjectType.Dictionary;
									string cPath = (pdfCosObject as PdfCosDictionary).CleanPath("/Type", "");
									if (cPath == "/Page" || cPath == "/Pages")
									{
										type2 = PdfCosObjectType.IndirectReference;
										pdfCosDictionary[keys[i]] = pdfCosObject2;
									}
								}
							}
						}
						// Only values just resolved, or direct dictionaries and arrays, are
						// pushed. A value that is already a container is not, so once a reference
						// has been replaced, meeting that container again does not queue it.
						if (type2 == PdfCosObjectType.Array || type2 == PdfCosObjectType.Dictionary)
						{
							stack.Push(pdfCosObject);
						}
					}
					pdfCosDictionary.IsDirty = false;
				}
				else if (type == PdfCosObjectType.Array)
				{
					PdfCosArray pdfCosArray = pdfCosObject as PdfCosArray;
					for (int j = 0; j < pdfCosArray.Length; j++)
					{
						pdfCosObject = pdfCosArray[j];
						PdfCosObjectType type3 = pdfCosObject.Type;
						if (type3 == PdfCosObjectType.IndirectReference)
						{
							pdfCosObject = this.ResolveReference(pdfCosObject as PdfCosReference, this.idInitialized);
							if (pdfCosObject != null)
							{
								if (pdfCosObject.Type == PdfCosObjectType.Cos)
								{
									if ((pdfCosObject as PdfCosDictionary).CleanPath("/Type", "") != "/Page")
									{
										pdfCosArray[j] = pdfCosObject;
										type3 = PdfCosObjectType.Dictionary;
									}
								}
								else
								{
									type3 = pdfCosObject.Type;
									pdfCosArray[j] = pdfCosObject;
								}
							}
						}
						if (type3 == PdfCosObjectType.Array || type3 == PdfCosObjectType.Dictionary)
						{
							stack.Push(pdfCosObject);
						}
					}
					pdfCosArray.IsDirty = false;
				}
			}
		}

		/// <summary>
		/// Rebuilds the xref table by tokenizing the whole file from startOffset. Each 'N G obj' is
		/// recorded with the position of N. Trailer-like dictionaries produce a trailer inserted at
		/// the front of the trailer list, and invalid bytes are skipped one at a time until end of
		/// file. Afterwards the table grows to the highest object number + 1 and each record
		/// becomes an 'n' entry. Records are applied in file order, so the last definition of a
		/// number wins. Throws if no trailer was found.
		/// </summary>
		internal bool BatchBuildImage(long startOffset)
		{
			this.firstWindow.Position = startOffset;
			long position = this.firstWindow.Position;
			int bytesRead = this.firstWindow.Read(this.firstUrl, 0, 1024);
			this.firstWindow.Position = position;
			byte[] find = new byte[]
			{
				37,
				80,
				68,
				70,
				45
			};
			int num = PdfSyntax.IndexOf(this.firstUrl, 0, find);
			if (num >= 0)
			{
				// If the marker lies within the first 1024 bytes, scanning resumes 8 bytes past
				// it, beyond the marker and the three version bytes.
				this.firstWindow.Position = position + (long)num + 8L;
			}
			PdfCosObject pdfCosObject = null;
			PdfCosObject pdfCosObject2 = null;
			PdfCosObject pdfCosObject3 = null;
			PdfCosObject pdfCosObject4 = null;
			PdfCosObject pdfCosObject5 = null;
			long num2 = 0L;
			long num3 = 0L;
			long num4 = 0L;
			long num5 = 0L;
			long num6 = 0L;
			long num7 = 0L;
			List<long[]> list = new List<long[]>();
			PdfTokenKind tokenKind = PdfTokenKind.Integer;
			do
			{
				num2 = this.firstWindow.Position;
				int num8 = this.variableMap.Lexer.ReadToken(this.firstUrl, out tokenKind);
				// The last two integers and their positions form a sliding pair: num5 and num7
				// hold the newest value and position, num3 and num6 the one before. For '12 0
				// obj', the obj token records number 12, generation 0 and the position just before
				// the 12 token was read.
				if (tokenKind == PdfTokenKind.Integer)
				{
					num6 = num7;
					num3 = num5;
					num7 = num2;
					num5 = (long)((int)PdfStringHelper.ParseNumber(this.firstUrl, 0, num8));
				}
				if (tokenKind == PdfTokenKind.Obj)
				{
					// Each record is object number, generation and position. num4 tracks the
					// highest object number seen, which later sizes both the table and /Size.
					long[] value = new long[]
					{
						num3,
						num5,
						num6
					};
					list.Add(value);
					if (num3 > num4)
					{
						num4 = num3;
					}
					// The object body is consumed here so the outer loop does not tokenize stream
					// data; an /XRef dictionary also refreshes the collected trailer values.
					PdfCosDictionary pdfCosDictionary = this.HideTreeNode(ref pdfCosObject, ref pdfCosObject2);
					if (pdfCosDictionary != null && pdfCosDictionary.GetKeyValueAsString(PdfNames.Type, "") == "/XRef")
					{
						if (pdfCosDictionary[PdfNames.Encrypt] != null)
						{
							pdfCosObject = pdfCosDictionary[PdfNames.Encrypt];
						}
						if (pdfCosDictionary[PdfNames.ID] != null)
						{
							pdfCosObject2 = pdfCosDictionary[PdfNames.ID];
						}
						if (pdfCosDictionary[PdfNames.Root] != null)
						{
							pdfCosObject3 = pdfCosDictionary[PdfNames.Root];
						}
						if (pdfCosDictionary[PdfNames.Info] != null)
						{
							pdfCosObject4 = pdfCosDictionary[PdfNames.Info];
						}
						if (pdfCosDictionary[PdfNames.Prev] != null)
						{
							pdfCosObject5 = pdfCosDictionary[PdfNames.Prev];
						}
						// Each trailer-like dictionary yields a new trailer holding the values
						// collected so far, with /Size taken from the highest number seen so far.
						// Inserting at index 0 makes the last one found the trailer the other
						// methods read.
						PdfCosStream pdfCosStream = new PdfCosStream();
						pdfCosStream[PdfNames.Size] = new PdfCosNumber((double)(num4 + 1L));
						pdfCosStream[PdfNames.Root] = pdfCosObject3;
						pdfCosStream[PdfNames.Encrypt] = pdfCosObject;
						pdfCosStream[PdfNames.Info] = pdfCosObject4;
						pdfCosStream[PdfNames.Prev] = pdfCosObject5;
						pdfCosStream[PdfNames.ID] = pdfCosObject2;
						this.nameCollection.Insert(0, pdfCosStream);
					}
				}
				// A dictionary start outside any obj, such as the one after a trailer keyword, is
				// taken as trailer data.
				if (tokenKind == PdfTokenKind.DictionaryStart)
				{
					PdfCosDictionary pdfCosDictionary2 = this.variableMap.ReadDictionary(this.firstUrl, 0L, 0);
					if (pdfCosDictionary2[PdfNames.Encrypt] != null)
					{
						pdfCosObject = pdfCosDictionary2[PdfNames.Encrypt];
					}
					if (pdfCosDictionary2[PdfNames.ID] != null)
					{
						pdfCosObject2 = pdfCosDictionary2[PdfNames.ID];
					}
					if (pdfCosDictionary2[PdfNames.Root] != null)
					{
						pdfCosObject3 = pdfCosDictionary2[PdfNames.Root];
					}
					if (pdfCosDictionary2[PdfNames.Info] != null)
					{
						pdfCosObject4 = pdfCosDictionary2[PdfNames.Info];
					}
					if (pdfCosDictionary2[PdfNames.Prev] != null)
					{
						pdfCosObject5 = pdfCosDictionary2[PdfNames.Prev];
					}
					PdfCosStream pdfCosStream2 = new PdfCosStream();
					pdfCosStream2[PdfNames.Size] = new PdfCosNumber((double)(num4 + 1L));
					pdfCosStream2[PdfNames.Root] = pdfCosObject3;
					pdfCosStream2[PdfNames.Encrypt] = pdfCosObject;
					pdfCosStream2[PdfNames.Info] = pdfCosObject4;
					pdfCosStream2[PdfNames.Prev] = pdfCosObject5;
					pdfCosStream2[PdfNames.ID] = pdfCosObject2;
					this.nameCollection.Insert(0, pdfCosStream2);
				}
				if (tokenKind == PdfTokenKind.Invalid)
				{
					// Consuming one byte on an invalid token keeps the scan moving through binary
					// data.
					this.firstWindow.ReadByte();
				}
			}
			while (tokenKind != PdfTokenKind.EndOfFile);
			if (this.nameCollection.Count == 0)
			{
				throw new PdfInvalidDataException("Trailer is missing in Pdf file.");
			}
			this.CleanRegistry(num4 + 1L);
			for (int i = 0; i < list.Count; i++)
			{
				long[] resolveEditor = list[i];
				num3 = resolveEditor[0];
				num5 = resolveEditor[1];
				num6 = resolveEditor[2];
				if (num3 >= 0L && num3 < (long)this.currentQuery.Length)
				{
					this.currentQuery[(int)num3] = new XrefEntry(num6, (int)num5, 'n');
				}
			}
			// Slot 0 always ends as a free entry, replacing any object recorded with number 0.
			this.currentQuery[0] = new XrefEntry(0L, 65536, 'f');
			return true;
		}

		/// <summary>
		/// Consumes one object body after its obj token and returns its dictionary, or null when
		/// the body does not start with one. /Encrypt and /ID from an /XRef dictionary go out
		/// through the ref parameters. If a stream follows, the position is moved past its data:
		/// first to the declared /Length and, when no end-of-stream token is there, by a byte scan.
		/// </summary>
		private PdfCosDictionary HideTreeNode(ref PdfCosObject encryptObject, ref PdfCosObject fileIDobject)
		{
			long num = 0L;
			long num2 = 0L;
			PdfCosDictionary pdfCosDictionary = null;
			PdfTokenKind tokenKind;
			this.variableMap.Lexer.ReadToken(this.firstUrl, out tokenKind);
			if (tokenKind == PdfTokenKind.DictionaryStart)
			{
				pdfCosDictionary = this.variableMap.ReadDictionary(this.firstUrl, 0L, 0);
				if (pdfCosDictionary == null)
				{
					throw new PdfInvalidDataException("Cannot parse dictionary.");
				}
				if (pdfCosDictionary.CleanPath("/Type", "") == "/XRef")
				{
					if (pdfCosDictionary[PdfNames.Encrypt] != null)
					{
						encryptObject = pdfCosDictionary[PdfNames.Encrypt];
					}
					if (pdfCosDictionary[PdfNames.ID] != null)
					{
						fileIDobject = pdfCosDictionary[PdfNames.ID];
					}
				}
				num = pdfCosDictionary.EditMenu("/Length", 0);
				// When /Length yields 0 but is held as a reference, num becomes 1, so the end
				// check below runs and, on failing, falls back to the scan.
				if (num == 0L && pdfCosDictionary[PdfNames.Length] is PdfCosReference)
				{
					num += 1L;
				}
			}
			// Skips tokens until the stream keyword, the end of the object, an invalid token or
			// end of file.
			while (tokenKind != PdfTokenKind.Stream && tokenKind != PdfTokenKind.EndObj && tokenKind != PdfTokenKind.Invalid && tokenKind != PdfTokenKind.EndOfFile)
			{
				this.variableMap.Lexer.ReadToken(this.firstUrl, out tokenKind);
			}
			if (tokenKind == PdfTokenKind.Stream)
			{
				// One byte after the stream keyword is consumed, plus a following byte 10 when
				// that first byte was 13; the data is taken to start right after.
				int variableMap = this.firstWindow.ReadByte();
				if (variableMap == 13)
				{
					variableMap = this.firstWindow.Peek();
					if (variableMap == 10)
					{
						this.firstWindow.ReadByte();
					}
				}
				num2 = this.firstWindow.Position;
				if (num > 0L)
				{
					this.firstWindow.Position = num2 + num;
					this.variableMap.Lexer.ReadToken(this.firstUrl, out tokenKind);
					if (tokenKind != PdfTokenKind.EndStream)
					{
						// The declared length did not end at the expected token, so the data is
						// rescanned from its start. A six-byte sliding window is compared against
						// the first six bytes of each pattern, and on a match or at end of stream
						// the position lies just past the window. For example, /Length 100 with
						// the data really ending at 120 lands on a wrong token, and the scan then
						// stops with the window at bytes 120–125.
						this.firstWindow.Position = num2;
						byte[] find = new byte[]
						{
							101,
							110,
							100,
							115,
							116,
							114,
							101,
							97,
							109
						};
						byte[] find2 = new byte[]
						{
							101,
							110,
							100,
							111,
							98,
							106
						};
						int num3 = find2.Length;
						this.firstWindow.Read(this.firstUrl, 0, num3);
						while (!PdfSyntax.BytesEqual(this.firstUrl, 0, find, 0, num3) && !PdfSyntax.BytesEqual(this.firstUrl, 0, find2, 0, num3))
						{
							variableMap = this.firstWindow.ReadByte();
							if (variableMap == -1)
							{
								break;
							}
							// Shifts the window left by one byte and appends the new byte.
							for (int i = 0; i < num3 - 1; i++)
							{
								this.firstUrl[i] = this.firstUrl[i + 1];
							}
							this.firstUrl[num3 - 1] = (byte)variableMap;
						}
						num = this.firstWindow.Position - num2 - (long)num3;
					}
				}
			}
			return pdfCosDictionary;
		}

		/// <summary>
		/// Sets the catalog from the first trailer's /Root, using only the object already cached in
		/// its xref entry. It does not resolve, so that object must have been loaded beforehand,
		/// for example by DisconnectDrive. No /Root reference leaves the catalog unchanged, and a
		/// number outside the table throws. Unlike LoadCatalog, the xref entry is not updated with
		/// the catalog.
		/// </summary>
		internal void QuoteIcon()
		{
			PdfCosReference rootReference = this.nameCollection[0][PdfNames.Root] as PdfCosReference;
			if (rootReference != null)
			{
				XrefEntry xrefEntry = this.FindEntry(rootReference.ObjectNumber);
				if (xrefEntry == null)
				{
					throw new PdfInvalidDataException("Root object is missing in Pdf file.");
				}
				this.propStoreHeader = new PdfCatalog(xrefEntry.CosObject as PdfCosDictionary);
			}
		}

		/// <summary>
		/// Buffered view of the input. The parser reads from it too, so its position is shared.
		/// </summary>
		private BufferedPdfStream firstWindow;

		private PdfObjectParser variableMap;

		/// <summary>
		/// Null until UpdateBuilder or ResolveDisk runs; then either the pass-through handler or
		/// the standard one.
		/// </summary>
		private PdfSecurityHandler idInitialized;

		/// <summary>
		/// Version text taken from the three bytes after the header marker.
		/// </summary>
		private string propStoreSet;

		/// <summary>
		/// Offset returned by FindStartXref; -1 when the keyword was not found.
		/// </summary>
		private long windowDisposed;

		/// <summary>
		/// Set once a cross-reference stream has been read.
		/// </summary>
		private bool sessionHeader;

		/// <summary>
		/// One-mebibyte scratch buffer shared by header reads, parser reads and object-stream
		/// header parsing. Each of them overwrites it, so nothing in it survives across calls.
		/// </summary>
		private byte[] firstUrl = new byte[1048576];

		/// <summary>
		/// Trailers, stored as PdfCosStream. Element 0 supplies /Root, /Info, /Encrypt and /ID: in
		/// chain reads it is the first section read, and in BatchBuildImage it is the last trailer
		/// found.
		/// </summary>
		private List<PdfCosStream> nameCollection;

		private PdfCatalog propStoreHeader;

		private PdfCosDictionary activeWrapper;

		private PdfCosDictionaryContainer rootCancel;

		/// <summary>
		/// Cross-reference table indexed by object number; each entry caches its loaded object.
		/// </summary>
		private XrefEntry[] currentQuery;

		private List<PdfCosObject> containerInstance;

		/// <summary>
		/// Object numbers of leaf pages in walk order, searched by GetPageIndex.
		/// </summary>
		private List<long> managerDisposed;

		/// <summary>
		/// Page count taken from the root's /Count by UncheckRegistry; every page-index check uses
		/// it.
		/// </summary>
		private int currentManager;
	}
}
