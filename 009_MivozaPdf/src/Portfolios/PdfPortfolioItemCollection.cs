namespace Mivoza.Pdf.Portfolios
{
    using Core;
    using Core.Cos;
    using NetStandard;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents a collection of pdf portfolio items.
    /// </summary>
    public class PdfPortfolioItemCollection :Collection<PdfPortfolioItem>
    {
        PdfCosArray m_Names;

        /// <summary>
        /// The name array holds flat key/value pairs: the entry at an even index is the name
        /// string, and the entry after it is the file dictionary.
        /// </summary>
        internal PdfPortfolioItemCollection(PdfCosDictionary catalog)
        {
            PdfCosDictionary names = catalog[PdfNames.Names] as PdfCosDictionary;

            if (names != null)
            {
                PdfCosDictionary embeddedFiles = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;

                if (embeddedFiles!=null)
                {
                    m_Names =CollectEmbeddedFiles(embeddedFiles);
                }
            }

            if (m_Names == null)
            {
                m_Names = new PdfCosArray();
            }

            // Item k corresponds to m_Names[2k] and m_Names[2k+1]; every edit below keeps that
            // pairing.
            for (int i = 0; i < m_Names.Length; i += 2)
            {
                PdfPortfolioItem item = new PdfPortfolioItem(m_Names[i + 1] as PdfCosDictionary);
                item.CosName = m_Names[i] as PdfCosString;

                // The base insert is used so the pairs already in m_Names are not added a second
                // time.
                base.InsertItem(i/2, item);
            }
        }

        /// <summary>
        /// Gets array that represents this collection.
        /// </summary>
        internal PdfCosArray NamesArray
        {
            get { return m_Names; }
        }

       
        private PdfCosArray CollectEmbeddedFiles(PdfCosDictionary embeddedFiles)
        {
            PdfCosArray names=new PdfCosArray();

            CollectNames(names, embeddedFiles);

            return names;
        }

        /// <summary>
        /// Walks the name tree depth first with an explicit stack. The visited set stops a cycle of
        /// Kids references from looping forever.
        /// </summary>
        private void CollectNames(PdfCosArray names, PdfCosDictionary embeddedFiles)
        {
            Stack<PdfCosDictionary> pending = new Stack<PdfCosDictionary>();
            HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();

            pending.Push(embeddedFiles);

            while (pending.Count > 0)
            {
                PdfCosDictionary node = pending.Pop();

                if (node == null || !visited.Add(node))
                {
                    continue;
                }

                PdfCosArray files = node[PdfNames.Names] as PdfCosArray;

                if (files != null)
                { 
                    //Collect embedded objets
                    for (int i = 0; i < files.Length; i += 2)
                    {
                        PdfCosString key=files[i] as PdfCosString;
                        PdfCosDictionary value = files[i + 1] as PdfCosDictionary;

                        //value should be embedded file
                        if (value != null)
                        {
                            names.Add(key);
                            names.Add(value);
                        }
                    }
                }

                //Lookup in kids
                PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;

                if (kids != null)
                {
                    // Kids are pushed in reverse so they are popped in their original order, which
                    // keeps names in tree order.
                    for (int j = kids.Length - 1; j >= 0; j--)
                    {
                        PdfCosDictionary kid = kids[j] as PdfCosDictionary;
                        pending.Push(kid);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts portfolio a item at the specified index in the collection.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="newItem" /> should be inserted.</param>
        /// <param name="newItem">The portfolio item to insert.</param>
        protected override void InsertItem(int index, PdfPortfolioItem newItem)
        {
            // Inserting an item that is already present is silently ignored rather than
            // duplicated.
            if(IndexOf(newItem)!=-1)
                return;

            base.InsertItem(index, newItem);

            if (string.IsNullOrEmpty(newItem.CosName.Value))
            {
                // An empty name gets a generated one made from the current ticks plus the count,
                // so each pair has a non-empty key.
                newItem.CosName.Value = DateTime.Now.Ticks.ToString() + this.Count.ToString();
            }
            
            int i=index * 2;
            m_Names.Insert(i, newItem.CosName);//name
            m_Names.Insert(i+1, newItem.FileSpecification.Dictionary);//value
        }

        /// <summary>
        /// Replaces portfolio item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to replace.</param>
        /// <param name="newItem">The new value for the portfolio item.</param>
        protected override void SetItem(int index, PdfPortfolioItem newItem)
        {
            base.SetItem(index, newItem);

            int i = index * 2;
            m_Names[i] = newItem.CosName;//name
            m_Names[i + 1] = newItem.FileSpecification.Dictionary;//value
        }

        /// <summary>
        /// Removes a portfolio item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            // The value at the odd index is removed first, so the name's index is still correct
            // for the second removal.
            this.m_Names.RemoveAt((index * 2)+1);
            this.m_Names.RemoveAt(index * 2);
        }

        /// <summary>
        /// Removes all portolio items from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            this.m_Names.Clear();
            base.ClearItems();
        }

        /// <summary>
        /// Re-encodes every name, then bubble-sorts items by ordinal name comparison. Each swap
        /// goes through SetItem, so m_Names is reordered along with the items.
        /// </summary>
        internal void EncodeAndSortNames()
        {
            WinAnsiEncoding encoding = WinAnsiEncoding.Instance;
            
            //Update all names
            for (int i = 0; i < this.Count; i++)
            {
                this[i].CosName.Value=encoding.GetString(encoding.GetBytes(this[i].CosName.Value));
            }

            bool sorted = false;
            
            while (!sorted)
            {
                sorted = true;

                for (int i = 0; i < this.Count - 1; i++)
                {
                    if (string.CompareOrdinal(this[i].CosName.Value, this[i + 1].CosName.Value) > 0)
                    {
                        PdfPortfolioItem temp = this[i];
                        this[i] = this[i + 1];
                        this[i + 1] = temp;
                        sorted = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a portfolio item with the specified name.
        /// </summary>
        public PdfPortfolioItem this[string name]
        {
            get 
            {
                PdfPortfolioItem item = null;

                for (int i = 0; i < this.Count; i++)
                {
                    // Returns the first item whose name matches exactly, or null if there is none.
                    if(this[i].CosName.Value==name)
                    {
                        item = this[i];
                        break;
                    }
                }

                return item;
            }
        }
    }
}
