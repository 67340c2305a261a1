namespace Mivoza.Pdf.Portfolios
{
    using Core;
    using Core.Cos;
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents a collection of Pdf portfolio folders.
    /// </summary>
    public class PdfPortfolioFolderCollection:Collection<PdfPortfolioFolder>
    {
        PdfPortfolioFolder m_Parent;
        PdfPortfolio m_Portfolio;

        /// <summary>
        /// Loads existing child folders by walking the parent's Child entry and then each folder's
        /// Next entry, so collection order matches the linked order in the document.
        /// </summary>
        internal PdfPortfolioFolderCollection(PdfPortfolioFolder parent)
        { 
            m_Parent=parent;
            int index = 0;

            PdfCosDictionary child = m_Parent.CosDictionary[PdfNames.Child] as PdfCosDictionary;

            while (child != null)
            {
                PdfPortfolioFolder folder = new PdfPortfolioFolder(child);
                // Calls the base insert directly so loading does not relink folders that are
                // already chained in the document.
                base.InsertItem(index, folder);
                index++;

                child = child[PdfNames.Next] as PdfCosDictionary;//Next Child
            }
        }

        /// <summary>
        /// Gets the parent of this collection.
        /// </summary>
        public PdfPortfolioFolder Parent
        {
            get { return m_Parent; }
        }

        /// <summary>
        /// Gets or sets portfolio that owns this collection.
        /// </summary>
        internal PdfPortfolio Portfolio
        {
            get { return m_Portfolio; }
            set { m_Portfolio = value; }
        }

        /// <summary>
        /// Inserts portfolio pdf folder at the specified index in the collection.
        /// </summary>
        /// <param name="index">The index at which to insert the portfolio folder.</param>
        /// <param name="newItem">The portfolio folder to insert.</param>
        protected override void InsertItem(int index, PdfPortfolioFolder newItem)
        {
            if (newItem == null)
                throw new ArgumentNullException("folder");

            base.InsertItem(index, newItem);

            // The parent is set before linking because LinkFolder only touches the Child and Next
            // entries, not the folder's own Parent.
            newItem.Parent = m_Parent;

            LinkFolder(index, newItem);
        }

        /// <summary>
        /// Replaces pdf portfolio folder at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to replace.</param>
        /// <param name="newItem">The new value for the pdf portfolio folder.</param>
        protected override void SetItem(int index, PdfPortfolioFolder newItem)
        {
            if (newItem == null)
                throw new ArgumentNullException("folder");

            PdfPortfolioFolder oldItem = this.Items[index];

            // The previous sibling is looked up by walking the current chain, so this must run
            // before the new item replaces the old one in Items.
            PdfCosDictionary prev = FindPrevious(oldItem.CosDictionary);

            if (prev != null)
            {
                //delete old connection
                prev[PdfNames.Next] = null;
            }

            // Detaching the old folder's Next keeps it from still pointing into this chain after
            // it is replaced.
            oldItem.CosDictionary[PdfNames.Next] = null;
            oldItem.Parent = null;

            base.SetItem(index, newItem);

            newItem.Parent = m_Parent;

            LinkFolder(index, newItem);
        }

        /// <summary>
        /// Removes portfolio pdf folder at the specified index in the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the folder to remove.</param>
        protected override void RemoveItem(int index)
        {
            PdfPortfolioFolder folder=this.Items[index];
            base.RemoveItem(index);

            // The folder is already gone from Items here, but the Child and Next chain still holds
            // it, so FindPrevious can still find its predecessor.
            PdfCosDictionary prevNext = FindPrevious(folder.CosDictionary);

            if (prevNext!=null)
            {
                prevNext[PdfNames.Next]=null;
            }

            PdfCosDictionary nextNext = folder.CosDictionary[PdfNames.Next] as PdfCosDictionary;

            // If the removed folder was first, prevNext is null and the Child entry is repaired
            // below instead.
            if (prevNext != null)
            {
                if (nextNext != null)
                {
                    prevNext[PdfNames.Next] = nextNext;
                }
            }

            folder.CosDictionary[PdfNames.Next] = null;

            // Removing the first folder moves the parent's Child entry to the new first folder, or
            // clears it when the collection is now empty.
            if (index == 0)
            {
                m_Parent.CosDictionary[PdfNames.Child] = null;

                if (this.Count > 0)
                {
                    m_Parent.CosDictionary[PdfNames.Child] = Items[0].CosDictionary;
                }
            }

            folder.Parent = null;
        }

        /// <summary>
        /// Removes all elements from this collection.
        /// </summary>
        protected override void ClearItems()
        {
            // Each folder's own subfolders are cleared recursively, and the Next links between the
            // top-level folders are cleared here.
            m_Parent.CosDictionary[PdfNames.Child] = null;

            foreach (PdfPortfolioFolder folder in this.Items)
            {
                folder.Folders.Clear();
                folder.CosDictionary[PdfNames.Next] = null;
                folder.Parent = null;
            }

            base.ClearItems();
        }

        /// <summary>
        /// Must run after the base insert or set, because it reads neighbours from Items at their
        /// new positions. For example, inserting at index 1 of three folders links Items[0] to the
        /// new folder and the new folder to Items[2].
        /// </summary>
        private void LinkFolder(int index, PdfPortfolioFolder newItem)
        {
            if (index == 0)
            {
                if (this.Count > 1)
                {
                    newItem.CosDictionary[PdfNames.Next] = Items[1].CosDictionary;
                }

                m_Parent.CosDictionary[PdfNames.Child] = newItem.CosDictionary;
            }
            else if (index == this.Count - 1)
            {
                newItem.CosDictionary[PdfNames.Next] = null;

                if (this.Count > 1)
                {
                    Items[index - 1].CosDictionary[PdfNames.Next] = newItem.CosDictionary;
                }
            }
            else
            {
                Items[index - 1].CosDictionary[PdfNames.Next] = newItem.CosDictionary;
                newItem.CosDictionary[PdfNames.Next] = Items[index + 1].CosDictionary;
            }
        }

        /// <summary>
        /// Returns null when the item is first or is not in the chain at all; callers treat both
        /// cases as having no predecessor.
        /// </summary>
        private PdfCosDictionary FindPrevious(PdfCosDictionary item)
        {
            PdfCosDictionary prev = null;
            PdfCosDictionary child = this.m_Parent.CosDictionary[PdfNames.Child] as PdfCosDictionary;

            while (child != null && child != item)
            {
                prev = child;
                child = child[PdfNames.Next] as PdfCosDictionary;
            }

            return prev;
        }
    }
}
