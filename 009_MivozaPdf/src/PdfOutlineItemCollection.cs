/*
 * Holds the children of one outline item, or the top-level outline entries when parentItem is
 * null, and mirrors every change into the outline dictionaries. Each insert, replace and remove
 * keeps the sibling chain of /Prev and /Next links, the container's /First and /Last, and its
 * signed /Count in step with the list order. The container is the parent item's dictionary, or the
 * catalog's /Outlines dictionary at top level, which needs Document to be set before items are
 * added. Parent links are set on insert and cleared on replace and remove.
 */
using System;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf
{
    /// <summary>
    /// Represents an outline item collection.
    /// </summary>
    public class PdfOutlineItemCollection : Collection<PdfOutlineItem>
    {
        private PdfOutlineItem parentItem;
        private PdfFixedDocument document;
        /// <summary>
        /// When true, InsertItem leaves the container's /Count alone. RemoveItem and ClearItems
        /// ignore this flag.
        /// </summary>
        private bool suppressCountUpdate;

        internal PdfOutlineItemCollection(PdfOutlineItem parentItem)
        {
            this.parentItem = parentItem;
            suppressCountUpdate = false;
        }

        /// <summary>
        /// Gets parent item.
        /// </summary>
        internal PdfOutlineItem ParentItem
        {
            get
            {
                return parentItem;
            }
            set
            {
                parentItem = value;
            }
        }

        /// <summary>
        /// Gets parent document.
        /// </summary>
        internal PdfFixedDocument Document
        {
            get
            {
                return document;
            }
            set
            {
                document = value;
            }
        }

        internal bool SuppressCountUpdate
        {
            get
            {
                return suppressCountUpdate;
            }
            set
            {
                suppressCountUpdate = value;
            }
        }

        protected override void InsertItem(int index, PdfOutlineItem newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException("outline");
            }

            base.InsertItem(index, newItem);

            // For top-level items parentItem is null, so Parent ends up null and /Parent is
            // pointed at the /Outlines dictionary instead, when the catalog has one.
            newItem.Parent = parentItem;

            if (parentItem == null)
            {
                PdfCosDictionary documentOutlines = document.QuotePlugin.DocumentCatalog[PdfNames.Outlines] as PdfCosDictionary;

                if (documentOutlines != null)
                {
                    newItem.Dictionary[PdfNames.Parent] = documentOutlines;
                }
            }
            // LinkItem runs after base.InsertItem because it reads the new Count and the new
            // item's neighbours from the updated list.
            LinkItem(index, newItem);

            PdfCosDictionary container = null;

            if (parentItem != null)
            {
                container = parentItem.Dictionary;
            }
            else
            {
                container = document.QuotePlugin.DocumentCatalog[PdfNames.Outlines] as PdfCosDictionary;
            }

            if (!suppressCountUpdate)
            {
                // The count grows away from zero and keeps its sign: 2 becomes 3, -2 becomes -3,
                // and 0 becomes -1, which the parent item's Expanded reads as collapsed.
                int count = container.EditMenu("/Count", 0);

                if (count > 0)
                {
                    count++;
                }
                else
                {
                    count--;
                }

                container[PdfNames.Count] = new PdfCosNumber(count);
            }
        }

        protected override void SetItem(int index, PdfOutlineItem newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException("outline");
            }

            // The replaced item loses its sibling links and its parent before the new item takes
            // its slot. /Count isn't changed because the size stays the same.
            PdfOutlineItem setItem = Items[index];
            setItem.Dictionary[PdfNames.Prev] = null;
            setItem.Dictionary[PdfNames.Next] = null;
            setItem.Parent = null;

            base.SetItem(index, newItem);

            newItem.Parent = parentItem;

            if (parentItem == null)
            {
                PdfCosDictionary documentOutlines = document.QuotePlugin.DocumentCatalog[PdfNames.Outlines] as PdfCosDictionary;

                if (documentOutlines != null)
                {
                    newItem.Dictionary[PdfNames.Parent] = documentOutlines;
                }
            }

            LinkItem(index, newItem);
        }

        protected override void RemoveItem(int index)
        {
            PdfOutlineItem removeItem = Items[index];

            base.RemoveItem(index);

            // The removed item's own /Prev and /Next still hold its old neighbours, so they are
            // read after base.RemoveItem. Removing B from A-B-C first clears A's /Next and C's
            // /Prev, then joins A and C. At either end, only the remaining neighbour's back link
            // is cleared.
            PdfCosDictionary previousItem = removeItem.Dictionary[PdfNames.Prev] as PdfCosDictionary;

            if (previousItem != null)
            {
                previousItem[PdfNames.Next] = null;
            }

            PdfCosDictionary nextItem = removeItem.Dictionary[PdfNames.Next] as PdfCosDictionary;

            if (nextItem != null)
            {
                nextItem[PdfNames.Prev] = null;
            }

            if (previousItem != null && nextItem != null)
            {
                previousItem[PdfNames.Next] = removeItem.Dictionary[PdfNames.Next];
                nextItem[PdfNames.Prev] = removeItem.Dictionary[PdfNames.Prev];
            }

            removeItem.Dictionary[PdfNames.Prev] = null;
            removeItem.Dictionary[PdfNames.Next] = null;

            PdfCosDictionary container = null;

            if (parentItem != null)
            {
                container = parentItem.Dictionary;
            }
            else
            {
                container = document.QuotePlugin.DocumentCatalog[PdfNames.Outlines] as PdfCosDictionary;
            }

            // Count is already reduced here, so index == Count below means the removed item was
            // last. An emptied list leaves both /First and /Last unset.
            if (index == 0)//first
            {
                container[PdfNames.First] = null;

                if (Count > 0)
                {
                    container[PdfNames.First] = Items[0].Dictionary;
                }
            }

            if (index == Count)//last
            {
                container[PdfNames.Last] = null;

                if (Count > 0)
                {
                    container[PdfNames.Last] = Items[Count - 1].Dictionary;
                }
            }

            // The count moves one step toward zero and keeps its sign: 3 becomes 2, and -3 becomes
            // -2.
            int count = container.EditMenu("/Count", 0);

            if (count > 0)
            {
                count--;
            }
            else
            {
                count++;
            }
            container[PdfNames.Count] = new PdfCosNumber(count);

            removeItem.Parent = null;
        }

        protected override void ClearItems()
        {
            PdfCosDictionary container = null;

            if (parentItem != null)
            {
                container = parentItem.Dictionary;
            }
            else
            {
                container = document.QuotePlugin.DocumentCatalog[PdfNames.Outlines] as PdfCosDictionary;
            }

            container[PdfNames.First] = null;
            container[PdfNames.Last] = null;
            container[PdfNames.Count] = new PdfCosNumber(0);

            // Each child's own collection is cleared first, so the same reset of /First, /Last and
            // /Count runs down the whole subtree.
            foreach (PdfOutlineItem outlineItem in Items)
            {
                outlineItem.Items.Clear();
            }

            base.ClearItems();
        }

        private void LinkItem(int index, PdfOutlineItem item)
        {
            // Both the first and last branches can run in one call. A lone item gets no /Prev and
            // no /Next and becomes both /First and /Last of the container.
            if (index == 0)//not check for emptyness of this.Items because the item was already added
            {
                item.Dictionary[PdfNames.Prev] = null;

                if (Count > 1)//connect to the next only if there's another item in collection
                {
                    item.Dictionary[PdfNames.Next] = Items[1].Dictionary;

                    Items[1].Dictionary[PdfNames.Prev] = item.Dictionary;
                    Items[1].Dictionary.IsDirty = false;
                }
                else
                {
                    item.Dictionary[PdfNames.Next] = null;
                }

                PdfCosDictionary container = null;

                if (this.parentItem != null)
                {
                    container = this.parentItem.Dictionary;
                }
                else
                {
                    container = this.document.QuotePlugin.DocumentCatalog[PdfNames.Outlines] as PdfCosDictionary;
                }
                container[PdfNames.First] = item.Dictionary;
            }

            if (index == Count - 1)//not check for emptyness of this.Items because the item was already added
            {
                item.Dictionary[PdfNames.Next] = null;

                if (Count > 1)//connect to the previous only if there's another item in collection
                {
                    item.Dictionary[PdfNames.Prev] = Items[index - 1].Dictionary;

                    Items[index - 1].Dictionary[PdfNames.Next] = item.Dictionary;
                    Items[index - 1].Dictionary.IsDirty = false;
                }
                else
                {
                    item.Dictionary[PdfNames.Prev] = null;
                }

                PdfCosDictionary container = null;

                if (this.parentItem != null)
                {
                    container = this.parentItem.Dictionary;
                }
                else
                {
                    container = this.document.QuotePlugin.DocumentCatalog[PdfNames.Outlines] as PdfCosDictionary;
                }
                container[PdfNames.Last] = item.Dictionary;
            }

            // A middle insert is wired to both sides. With three items and index 1, Items[0] and
            // Items[2] point to the new item, and it points back to them.
            if (index > 0 && index < Count - 1)
            {
                item.Dictionary[PdfNames.Prev] = Items[index - 1].Dictionary;
                Items[index - 1].Dictionary[PdfNames.Next] = item.Dictionary;
                Items[index - 1].Dictionary.IsDirty = false;

                item.Dictionary[PdfNames.Next] = Items[index + 1].Dictionary;
                Items[index + 1].Dictionary[PdfNames.Prev] = item.Dictionary;
                Items[index + 1].Dictionary.IsDirty = false;
            }
        }
    }
}
