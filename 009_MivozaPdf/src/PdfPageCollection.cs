/*
 * Keeps a list of page objects in step with the PDF page tree. Each insert, replace, remove or
 * clear made through the Collection<PdfPage> overrides also edits the /Kids arrays and /Count
 * numbers of the tree dictionaries. The constructor fills the list from the file reader's pages
 * through the base insert, so loaded pages are not added to the tree a second time. Inserted pages
 * merge their form fields and optional content groups into the document's own lists, and removed
 * pages are cut from outline destinations. All edits share the owning document and the root /Pages
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Destinations;

namespace Mivoza.Pdf
{
    /// <summary>
    /// Page collection.
    /// </summary>
    public class PdfPageCollection : Collection<PdfPage>
    {
        private PdfFixedDocument _document;
        private PdfCosDictionaryContainer _pages;

        internal PdfPageCollection(PdfFixedDocument document, bool loadPages, bool idInitialized, bool propStoreSet)
        {
            _document = document;
            // The root /Pages dictionary from the catalog; every later tree edit reaches it
            // through this field.
            _pages = document.QuotePlugin.DocumentCatalog[PdfNames.Pages] as PdfCosDictionaryContainer;
            // The /Count value is kept only when there is no file reader; otherwise the reader's
            // page count replaces it below.
            int pageCount = _pages.GetIntValue("/Count", 0);
            PdfCosArray pageKids = _pages[PdfNames.Kids] as PdfCosArray;
            // A root with no /Kids gets an empty array and a zero count, so the insert override
            // can always find the array.
            if (pageKids == null)
            {
                pageKids = new PdfCosArray();
                _pages[PdfNames.Kids] = pageKids;
                _pages[PdfNames.Count] = new PdfCosNumber(0);
            }
            if (document.QuotePlugin.FileReader != null)
            {
                pageCount = document.QuotePlugin.FileReader.Pages.Count;
            }
            for (int i = 0; i < pageCount; i++)
            {
                PdfPage page = new PdfPage(document.QuotePlugin.FileReader.Pages[i] as
                    PdfCosDictionaryContainer, loadPages, idInitialized, propStoreSet);
                page.Document = document;
                // A page that was just read is marked unchanged.
                page.ContentStreamContainer.IsDirty = false;
                // Calls the base insert so the override is skipped: the page is already in the
                // tree and its fields are already in the form.
                base.InsertItem(i, page);
            }
        }

        protected override void InsertItem(int index, PdfPage newItem)
        {
            PdfCosArray pageKids = _pages[PdfNames.Kids] as PdfCosArray;
            // Only the root's own /Kids is searched; a page whose dictionary is already a direct
            // kid there is skipped entirely and is not even added to the list.
            if (pageKids.IndexOf(newItem.ContentStreamContainer) == -1)
            {
                // The list insert must come before the tree insert, because the tree insert looks
                // up the neighbouring pages by list index.
                base.InsertItem(index, newItem);
                // With no kids yet, the page goes straight under the root and /Count becomes 1.
                if (pageKids.Length == 0)
                {
                    pageKids.Insert(index, newItem.ContentStreamContainer);
                    newItem.ContentStreamContainer[PdfNames.Parent] = _pages;
                    _pages[PdfNames.Count] = new PdfCosNumber(pageKids.Length);
                }
                else
                {
                    InsertIntoPageTree(index, newItem.CosDictionary);
                }
                newItem.Document = _document;
                for (int i = 0; i < newItem.Fields.Count; i++)
                {
                    // A form field with the same name already in the document takes the place of
                    // the page's own field, so both pages share one field. As when a field is
                    // added to a page already in the document, the page's field only gives its
                    // widgets to the found field and is not attached to the form itself.
                    Forms.PdfField foundField = _document.Form.Fields[newItem.Fields[i].Name];
                    if (foundField == null)
                    {
                        _document.Form.Fields.AddField(newItem.Fields[i]);
                    }
                    else
                    {
                        _document.Form.RegistryField(newItem.Fields[i], foundField.Name);
                        newItem.Fields.RemoveField(newItem.Fields[i]);
                        newItem.Fields.InsertNewFormField(i, foundField);
                    }
                }
                // Optional content groups are merged into the document's properties, which are
                // created on first need.
                if (newItem.OptionalContentGroups.Count > 0)
                {
                    if (_document.OptionalContentProperties == null)
                    {
                        _document.OptionalContentProperties = new Graphics.OptionalContent.PdfOptionalContentProperties();
                    }
                    for (int i = 0; i < newItem.OptionalContentGroups.Count; i++)
                    {
                        Mivoza.Pdf.Graphics.OptionalContent.PdfOptionalContentGroup foundOCG =
                            _document.OptionalContentProperties.OptionalContentGroups.GetOptionalContentGroupForCosObject(newItem.OptionalContentGroups[i].CosDictionary);
                        if (foundOCG == null)
                        {
                            _document.OptionalContentProperties.OptionalContentGroups.Add(newItem.OptionalContentGroups[i]);
                        }
                        else
                        {
                            // The group list is opened for writing only for this swap, so the page
                            // uses the document's group object that wraps the same dictionary.
                            newItem.OptionalContentGroups.AllowChanges = true;
                            newItem.OptionalContentGroups[i] = foundOCG;
                            newItem.OptionalContentGroups.AllowChanges = false;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// The new page takes the old page's place in the old page's own parent node, so nested
        /// page trees keep their shape; a leaf replaced by a leaf changes no /Count.
        /// </summary>
        protected override void SetItem(int index, PdfPage newItem)
        {
            // The old dictionary is read before the base call replaces the list entry, because its
            // /Parent gives the node to edit.
            PdfCosDictionary oldPage = this[index].CosDictionary;
            base.SetItem(index, newItem);
            PdfCosDictionary parentCosObject = oldPage[PdfNames.Parent] as PdfCosDictionary;
            PdfCosArray pageKids = parentCosObject[PdfNames.Kids] as PdfCosArray;
            pageKids[pageKids.IndexOf(oldPage)] = newItem.ContentStreamContainer;
            newItem.ContentStreamContainer[PdfNames.Parent] = parentCosObject;
            newItem.Document = _document;
        }

        protected override void RemoveItem(int index)
        {
            // The page's fields are cleared and the page is detached from the document before it
            // leaves the list.
            this[index].Fields.Clear();
            this[index].Document = null;

            PdfPage item = this[index];
            base.RemoveItem(index);
            // The tree is edited after the list removal; ancestor counts drop and nodes left empty
            // are unlinked.
            RemoveFromPageTree(item);
            ClearOutlineDestinations(_document.Outline, item);
        }

        protected override void ClearItems()
        {
            // Only the root's /Kids is emptied and its /Count set to 0; deeper nodes are dropped
            // along with it.
            base.ClearItems();
            (_pages[PdfNames.Kids] as PdfCosArray).Clear();
            _pages[PdfNames.Count] = new PdfCosNumber(0);
        }

        /// <summary>
        /// Finds a page by reference identity of its dictionary, not by value; returns -1 when none
        /// matches.
        /// </summary>
        internal int IndexOfPage(PdfCosDictionary pageDictionary)
        {
            for (int i = 0; i < Count; i++)
            {
                if (ReferenceEquals(this[i].ContentStreamContainer, pageDictionary))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Creates a new page and adds it to the collection.
        /// </summary>
        /// <returns>The new PdfPage instance.</returns>
        public PdfPage Add()
        {
            // Goes through Add so the new page passes the insert override and joins the page tree.
            PdfPage page = new PdfPage();
            Add(page);
            return page;
        }

        /// <summary>
        /// Places a page beside a neighbour that is already in the list. Because the new page
        /// already sits at pageIndex, this needs at least one other page in the list.
        /// </summary>
        private void InsertIntoPageTree(int pageIndex, PdfCosDictionary pageDictionary)
        {
            PdfPage page = null;
            int indexMove = 1;
            if (pageIndex > 0)
            {
                page = this[pageIndex - 1];
                indexMove = 1;
            }
            else
            {
                // At index 0 the neighbour is the page that follows.
                page = this[pageIndex + 1];
                indexMove = -1;
            }

            PdfCosDictionary parentCosObject = page.CosDictionary[PdfNames.Parent] as PdfCosDictionary;
            if (parentCosObject != null)
            {
                PdfCosArray parentKids = parentCosObject[PdfNames.Kids] as PdfCosArray;
                if (parentKids != null)
                {
                    int currIndex = parentKids.IndexOf(page.CosDictionary);
                    // Inserting at list index 0 before a neighbour at kids position 0 puts the new
                    // page at position 0, ahead of it.
                    if (currIndex == 0 && indexMove == -1)
                    {
                        indexMove = 0;
                    }
                    parentKids.Insert(currIndex + indexMove, pageDictionary);
                    pageDictionary[PdfNames.Parent] = parentCosObject;
                }
            }
            // Every ancestor up to the root gets one more page; for example, a node with /Count 5
            // under a root with /Count 20 ends at 6 and 21.
            while (parentCosObject != null)
            {
                PdfCosNumber count = parentCosObject[PdfNames.Count] as PdfCosNumber;
                if (count != null)
                {
                    parentCosObject[PdfNames.Count] = new PdfCosNumber(count.Value + 1);
                }
                parentCosObject = parentCosObject[PdfNames.Parent] as PdfCosDictionary;
            }
        }

        /// <summary>
        /// Walks from the page's parent up to the root, lowering each numeric /Count by one. When a
        /// node's count reaches 0, the next pass also takes that node out of its own parent's
        /// /Kids. Otherwise higher levels only get their counts lowered.
        /// </summary>
        private void RemoveFromPageTree(PdfPage page)
        {
            PdfCosDictionary nullObject = null;

            PdfCosDictionary currIndex = page.CosDictionary;
            PdfCosDictionary parentCosObject = currIndex[PdfNames.Parent] as PdfCosDictionary;

            while (parentCosObject != null)
            {
                nullObject = null;

                PdfCosNumber count = parentCosObject[PdfNames.Count] as PdfCosNumber;
                if (count != null)
                {
                    double val = count.Value - 1;
                    parentCosObject[PdfNames.Count] = new PdfCosNumber(val);
                    // For example, a page alone in a node with /Count 1 under a root with /Count 4
                    // leaves the node at 0 and the page unlinked; the next pass sets the root to 3
                    // and unlinks the empty node.
                    nullObject = val == 0 ? parentCosObject : null;
                }

                PdfCosArray parentKids = parentCosObject[PdfNames.Kids] as PdfCosArray;
                if (parentKids != null && currIndex != null)
                {
                    parentKids.Remove(currIndex);
                    currIndex[PdfNames.Parent] = null;
                }

                currIndex = nullObject;
                // The parent's /Parent is read here, before the next pass clears it.
                parentCosObject = parentCosObject[PdfNames.Parent] as PdfCosDictionary;
            }
        }

        private void ClearOutlineDestinations(PdfOutlineItemCollection outlineCollection, PdfPage page)
        {
            // Only the top-level outline items are checked; their child items are not visited.
            for (int i = 0; i < outlineCollection.Count; i++)
            {
                PdfPageDirectDestination pDest = null;
                // A go-to action's destination takes precedence over the item's own destination.
                Actions.PdfGoToAction goToAct = outlineCollection[i].Action as Actions.PdfGoToAction;
                if (goToAct != null)
                {
                    pDest = goToAct.Destination as PdfPageDirectDestination;
                }
                else
                {
                    pDest = outlineCollection[i].Destination as PdfPageDirectDestination;
                }
                if (pDest != null)
                {
                    // Pages are matched by reference identity, so only a destination holding this
                    // exact page object loses its page.
                    if (ReferenceEquals(pDest.Page, page))
                    {
                        pDest.Page = null;
                    }
                }
            }

        }
    }
}
