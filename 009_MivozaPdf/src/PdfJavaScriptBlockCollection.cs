/*
 * Keeps a list of document-level JavaScript blocks in step with a flat array of alternating name
 * strings and script dictionaries. The constructor reads the catalog's /Names /JavaScript name
 * tree, flattens it into that array and wraps each pair as a block. After that, every insert,
 * replace, remove and clear made through the Collection base is mirrored into the array at index*2
 * and index*2+1. A block inserted without a name gets a generated one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf
{
    /// <summary>
    /// Represents a document JavaScript block collection.
    /// </summary>
    public class PdfJavaScriptBlockCollection : Collection<PdfJavaScriptBlock>
    {
        /// <summary>
        /// Item k's name sits at 2*k and its script dictionary at 2*k+1. The array is built fresh
        /// here, so membership and order changes reach this array rather than the name tree nodes
        /// that were read.
        /// </summary>
        private PdfCosArray namesArray;

        internal PdfJavaScriptBlockCollection(PdfCosDictionary catalog)
        {
            PdfCosDictionary javaScriptsContainer = catalog[PdfNames.Names] as PdfCosDictionary;

            if (javaScriptsContainer != null)
            {
                PdfCosDictionary javaScripts = javaScriptsContainer[PdfNames.JavaScript] as PdfCosDictionary;

                if (javaScripts != null)
                {
                    this.namesArray = BuildNamesArray(javaScripts);
                }
            }

            // With no /Names dictionary, no /JavaScript tree, or an entry of another type, the
            // collection starts empty over a new array.
            if (this.namesArray == null)
            {
                this.namesArray = new PdfCosArray();
            }

            for (int i = 0; i < this.namesArray.Length; i += 2)
            {
                PdfJavaScriptBlock jsBlock = new PdfJavaScriptBlock(this.namesArray[i + 1] as PdfCosDictionary);
                jsBlock.CosName = this.namesArray[i] as PdfCosString;

                // base.InsertItem is called directly because the pairs are already in namesArray;
                // going through the override would insert them a second time.
                base.InsertItem(i / 2, jsBlock);
            }
        }

        /// <summary>
        /// Gets the array of script names and script dictionaries.
        /// </summary>
        internal PdfCosArray NamesArray
        {
            get
            {
                return namesArray;
            }
        }

        private PdfCosArray BuildNamesArray(PdfCosDictionary nameTree)
        {
            PdfCosArray set = new PdfCosArray();
            CollectNames(set, nameTree, new List<PdfCosDictionary>());
            return set;
        }

        /// <summary>
        /// Walks the tree depth-first: a node's own /Names pairs are appended before its /Kids are
        /// visited. The visited list is compared by reference, so a node reached twice, as in a
        /// cycle, is not read again. Pairs whose name isn't a string or whose value isn't a
        /// dictionary are skipped. An odd trailing element is dropped by the integer division.
        /// </summary>
        private void CollectNames(PdfCosArray target, PdfCosDictionary node, List<PdfCosDictionary> visited)
        {
            foreach (PdfCosDictionary seen in visited)
            {
                if (object.ReferenceEquals(seen, node))
                {
                    return;
                }
            }

            visited.Add(node);

            PdfCosArray names = node[PdfNames.Names] as PdfCosArray;

            if (names != null)
            {
                int pairs = names.Length / 2;

                for (int i = 0; i < pairs; ++i)
                {
                    PdfCosString name = names[2 * i] as PdfCosString;
                    PdfCosDictionary javaScript = names[2 * i + 1] as PdfCosDictionary;

                    if (name != null && javaScript != null)
                    {
                        target.Add(name);
                        target.Add(javaScript);
                    }
                }
            }

            PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;

            if (kids != null)
            {
                for (int i = 0; i < kids.Length; ++i)
                {
                    PdfCosDictionary kid = kids[i] as PdfCosDictionary;

                    CollectNames(target, kid, visited);
                }
            }
        }

        protected override void InsertItem(int index, PdfJavaScriptBlock newItem)
        {
            // IndexOf compares by reference here because PdfJavaScriptBlock doesn't override
            // Equals, so adding the same block object again does nothing.
            if (IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);

                if (string.IsNullOrEmpty(newItem.Name))
                {
                    // Count already includes the new item at this point. The generated name is
                    // therefore the current tick count followed by the new size, for example the
                    // ticks then "3" for a third block.
                    newItem.CosName = new PdfCosString(DateTime.Now.Ticks.ToString() + Count.ToString());
                }

                namesArray.Insert(index * 2, newItem.CosName);

                namesArray.Insert(index * 2 + 1, newItem.CosDictionary);
            }
        }

        protected override void SetItem(int index, PdfJavaScriptBlock newItem)
        {
            base.SetItem(index, newItem);
            namesArray[index * 2] = newItem.CosName;
            namesArray[index * 2 + 1] = newItem.CosDictionary;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            // The dictionary at index*2+1 is removed first so that removing it doesn't shift the
            // name at index*2. For index 1, elements 3 and then 2 are removed.
            namesArray.RemoveAt(index * 2 + 1);
            namesArray.RemoveAt(index * 2);
        }

        protected override void ClearItems()
        {
            namesArray.Clear();
            base.ClearItems();
        }

        /// <summary>
        /// Bubble-sorts by Name with string.CompareTo, repeating passes until one makes no swap.
        /// Writing through base[i] still runs the SetItem override, so each swap also swaps the
        /// pairs in namesArray.
        /// </summary>
        internal void SortByName()
        {
            bool isFinished = false;

            while (!isFinished)
            {
                isFinished = true;
                for (int i = 0; i < Count - 1; ++i)
                {
                    if (base[i].Name.CompareTo(base[i + 1].Name) > 0)
                    {
                        PdfJavaScriptBlock itemi = base[i];
                        base[i] = base[i + 1];
                        base[i + 1] = itemi;
                        isFinished = false;
                    }
                }
            }
        }

        /// <summary>
        /// Add a new script to the document.
        /// </summary>
        /// <param name="javaScript">The script.</param>
        public void Add(string javaScript)
        {
             PdfJavaScriptBlock jsBlock = new PdfJavaScriptBlock();
             jsBlock.SourceCode = javaScript;
             Add(jsBlock);
        }

        /// <summary>
        /// Gets the PdfJavaScript object with the specified name.
        /// </summary>
        public PdfJavaScriptBlock this[string name]
        {
            get
            {
                // Returns the first block whose Name equals the argument exactly, or null when
                // none matches.
                PdfJavaScriptBlock javaScriptObject = null;

                for (int i = 0; i < Count; ++i)
                {
                    if (base[i].Name == name)
                    {
                        javaScriptObject = base[i];
                        break;
                    }
                }

                return javaScriptObject;
            }
        }
    }
}
