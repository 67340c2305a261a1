/*
 * Reads the page label ranges of a document catalog into a list and keeps the catalog's
 * /PageLabels number tree in step with later changes. Loading walks the tree depth-first, adding
 * the pairs of child nodes before a node's own. Each range is built from a (page number, label
 * dictionary) pair in a Nums array. Every edit first calls GetNumsArray, which finds or creates
 * the flat Nums array and collapses a multi-node tree into one root. Only then is the list
 * changed, and the pair at slots 2i and 2i+1 is updated to match.
 */
using System.Collections.ObjectModel;

namespace Mivoza.Pdf
{
    /// <summary>
    /// Represents a collection of page labeling ranges.
    /// </summary>
    public class PdfPageLabelingRangeCollection : Collection<PdfPageLabelingRange>
    {        
        private Mivoza.Pdf.Core.Cos.PdfCosDictionary catalog;

        internal PdfPageLabelingRangeCollection(Mivoza.Pdf.Core.Cos.PdfCosDictionary catalog)
        {
            // The catalog is kept rather than its /PageLabels entry, because GetNumsArray may
            // later replace that entry.
            this.catalog = catalog;
            Mivoza.Pdf.Core.Cos.PdfCosDictionary pagesDictionary = this.catalog[Mivoza.Pdf.Core.PdfNames.PageLabels] as Mivoza.Pdf.Core.Cos.PdfCosDictionary;

            if (pagesDictionary != null)
            {
                this.LoadRanges(pagesDictionary);
            }
        }

        private void LoadRanges(Mivoza.Pdf.Core.Cos.PdfCosDictionary node)
        {
            // Iterate Kids array.
            Mivoza.Pdf.Core.Cos.PdfCosArray kidsArray = node[Mivoza.Pdf.Core.PdfNames.Kids] as Mivoza.Pdf.Core.Cos.PdfCosArray;
            if (kidsArray != null)
            {
                for (int i = 0; i < kidsArray.Length; i++)
                {
                    Mivoza.Pdf.Core.Cos.PdfCosDictionary editForm = kidsArray[i] as Mivoza.Pdf.Core.Cos.PdfCosDictionary;

                    if (editForm != null)
                    {
                        // Recursing before reading this node's own Nums fixes the order. With Kids
                        // [L1, L2], the ranges of L1 come first, then those of L2, then this
                        // node's.
                        this.LoadRanges(editForm);
                    }
                }
            }

            // Fill collection.
            Mivoza.Pdf.Core.Cos.PdfCosArray numsArray = node[Mivoza.Pdf.Core.PdfNames.Nums] as Mivoza.Pdf.Core.Cos.PdfCosArray;
            if (numsArray != null)
            {
                // Steps over pairs, stopping before Length - 1 so that a trailing unpaired element
                // is skipped. For example, with Length 5 the pairs at 0 and 2 are read and slot 4
                // is ignored.
                for (int i = 0; i < (numsArray.Length - 1); i += 2)
                {
                    // CopyBookmark is called with the even slot, and its int result becomes the
                    // range's start page.
                    int documentPageNumber = numsArray.CopyBookmark(i);

                    PdfPageLabelingRange pageLabelingRange = new PdfPageLabelingRange(numsArray[i + 1] as Mivoza.Pdf.Core.Cos.PdfCosDictionary);

                    pageLabelingRange.DocumentPageNumber = documentPageNumber;

                    // Calling base.InsertItem skips the override, so loading does not write the
                    // pairs back into Nums.
                    base.InsertItem(this.Count, pageLabelingRange);
                }
            }
        }

        /// <summary>
        /// Returns the flat Nums array under /PageLabels, or null when create is false and no such
        /// array exists. With create true, it attaches a new /PageLabels dictionary and an empty
        /// Nums as needed. The Kids check below runs for both values of create, so even a removal
        /// turns a tree into a single root.
        /// </summary>
        private Mivoza.Pdf.Core.Cos.PdfCosArray GetNumsArray(bool create)
        {
            Mivoza.Pdf.Core.Cos.PdfCosArray ret = null;
            Mivoza.Pdf.Core.Cos.PdfCosDictionary pageLabelsDictionary = this.catalog[Mivoza.Pdf.Core.PdfNames.PageLabels] as Mivoza.Pdf.Core.Cos.PdfCosDictionary;

            if (pageLabelsDictionary == null && create == true)
            {
                pageLabelsDictionary = new Mivoza.Pdf.Core.Cos.PdfCosDictionaryContainer();
                this.catalog[Mivoza.Pdf.Core.PdfNames.PageLabels] = pageLabelsDictionary;
            }

            if (pageLabelsDictionary != null && pageLabelsDictionary[Mivoza.Pdf.Core.PdfNames.Kids] as Mivoza.Pdf.Core.Cos.PdfCosArray != null)
            {
                // A tree that keeps its pairs in child nodes is replaced by a single root whose Nums
                // holds every pair of the collection, so item i maps to slots 2i and 2i+1.
                Mivoza.Pdf.Core.Cos.PdfCosArray flatNums = new Mivoza.Pdf.Core.Cos.PdfCosArray();
                // Built from the list as it stands. For example, ranges starting at pages 0 and 4
                // give [0 d0 4 d1]. Callers therefore call this method before changing the list.
                for (int i = 0; i < this.Count; i++)
                {
                    flatNums.Insert(2 * i, new Mivoza.Pdf.Core.Cos.PdfCosNumber(this[i].DocumentPageNumber));
                    flatNums.Insert(2 * i + 1, this[i].CosDictionary);
                }
                pageLabelsDictionary = new Mivoza.Pdf.Core.Cos.PdfCosDictionaryContainer();
                pageLabelsDictionary[Mivoza.Pdf.Core.PdfNames.Nums] = flatNums;
                this.catalog[Mivoza.Pdf.Core.PdfNames.PageLabels] = pageLabelsDictionary;
            }

            if (pageLabelsDictionary != null)
            {
                ret = pageLabelsDictionary[Mivoza.Pdf.Core.PdfNames.Nums] as Mivoza.Pdf.Core.Cos.PdfCosArray;

                if (ret == null && create == true)
                {
                    ret = new Mivoza.Pdf.Core.Cos.PdfCosArray();
                    pageLabelsDictionary[Mivoza.Pdf.Core.PdfNames.Nums] = ret;
                }
            }
            return ret;
        }

        protected override void InsertItem(int index, PdfPageLabelingRange newItem)
        {
            if (newItem == null)
            {
                throw new System.ArgumentNullException("PageLabelingRange");
            }

            // Called before base.InsertItem because a tree flattened here must not already hold
            // newItem. Otherwise the Inserts below would add its pair twice.
            Mivoza.Pdf.Core.Cos.PdfCosArray editMenu = this.GetNumsArray(true);

            base.InsertItem(index, newItem);
            // The page number is taken now, as a new PdfCosNumber. For example, index 1 puts the
            // number at slot 2 and the dictionary at slot 3, shifting later pairs up by two.
            editMenu.Insert(2 * index, new Mivoza.Pdf.Core.Cos.PdfCosNumber(newItem.DocumentPageNumber));
            editMenu.Insert(2 * index + 1, newItem.CosDictionary);
        }

        protected override void SetItem(int index, PdfPageLabelingRange newItem)
        {
            if (newItem == null)
            {
                throw new System.ArgumentNullException("PageLabelingRange");
            }

            Mivoza.Pdf.Core.Cos.PdfCosArray editMenu = this.GetNumsArray(true);

            base.SetItem(index, newItem);
            editMenu[2 * index] = new Mivoza.Pdf.Core.Cos.PdfCosNumber(newItem.DocumentPageNumber);
            editMenu[2 * index + 1] = newItem.CosDictionary;
        }

        protected override void RemoveItem(int index)
        {
            // Fetched before the list shrinks, so a flattened tree still includes the pair being
            // removed. Passing false keeps a catalog without /PageLabels from gaining one just to
            // remove an item.
            Mivoza.Pdf.Core.Cos.PdfCosArray editMenu = this.GetNumsArray(false);

            base.RemoveItem(index);
            if (editMenu != null)
            {
                // Both calls use 2 * index, because after the number is removed the dictionary
                // shifts down into that slot. For index 1, slot 2 is removed first, then the
                // dictionary that was at slot 3.
                editMenu.RemoveAt(2 * index);
                editMenu.RemoveAt(2 * index);
            }
        }

        protected override void ClearItems() 
        {
            Mivoza.Pdf.Core.Cos.PdfCosArray editMenu = this.GetNumsArray(false);

            base.ClearItems(); 
            if (editMenu != null)
            {
                // Empties Nums but leaves the /PageLabels dictionary and its Nums entry in place.
                editMenu.Clear();
            }
        }
    }
}
