/*
 * Keeps a list of attachments in step with two COS arrays. One is a flat names array of
 * alternating key strings and file specification dictionaries. The other is the optional AF array
 * of file specification dictionaries. Loading flattens the EmbeddedFiles name tree under the
 * definition's Names dictionary into a new flat array. The Insert, Set, Remove and Clear overrides
 * edit both the list and those arrays, so list index n maps to positions 2n and 2n + 1 of the
 * names array.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;
using System;

namespace Mivoza.Pdf
{
    public class PdfDocumentFileAttachmentCollection : Collection<PdfDocumentFileAttachment>
    {
        /// <summary>
        /// Edits after loading land in the flat array exposed by NamesArray, not in the tree nodes
        /// that were read. The AF array is used only when present and is not created here. Pairs
        /// are wrapped through base.InsertItem so the override does not insert them into namesArray
        /// a second time; pair i becomes list item i / 2.
        /// </summary>
        internal PdfDocumentFileAttachmentCollection(PdfCosDictionary definition)
        {
            if (definition[PdfNames.Names] is PdfCosDictionary names)
            {
                if (names[PdfNames.EmbeddedFiles] is PdfCosDictionary embeddedFiles)
                {
                    namesArray = this.DeployAspect(embeddedFiles);
                }
            }

            if (namesArray == null)
            {
                namesArray = new PdfCosArray();
            }

            affArray = definition["/AF"] as PdfCosArray;

            int i = 0;
            while (i < namesArray.Length)
            {
                PdfDocumentFileAttachment fileAttachment = new PdfDocumentFileAttachment(namesArray[i + 1] as PdfCosDictionary);
                fileAttachment.CosName = namesArray[i] as PdfCosString;
                base.InsertItem(i / 2, fileAttachment);
                i += 2;
            }
        }

        internal PdfCosArray NamesArray
        {
            get
            {
                return namesArray;
            }
        }

        private PdfCosArray DeployAspect(PdfCosDictionary rootNode)
        {
            PdfCosArray result = new PdfCosArray();
            ReplaceComponent(result, rootNode);
            return result;
        }

        /// <summary>
        /// Walks the tree depth first with an explicit stack. Visited nodes are tracked by
        /// reference, so a Kids cycle cannot loop forever. Kids are pushed in reverse so they pop
        /// in stored order, which keeps leaf pairs in tree order. A pair is copied only when its
        /// value is a dictionary; its key is added as found.
        /// </summary>
        private void ReplaceComponent(PdfCosArray result, PdfCosDictionary node)
        {
            List<PdfCosDictionary> visited = new List<PdfCosDictionary>();
            Stack<PdfCosDictionary> pending = new Stack<PdfCosDictionary>();
            pending.Push(node);
            while (pending.Count > 0)
            {
                PdfCosDictionary current = pending.Pop();
                if (current == null || visited.Exists(v => ReferenceEquals(v, current)))
                {
                    continue;
                }
                visited.Add(current);
                if (current[PdfNames.Names] is PdfCosArray names)
                {
                    int i = 0;
                    while (i < names.Length)
                    {
                        PdfCosString fileName = names[i] as PdfCosString;
                        PdfCosDictionary fileSpec = names[i + 1] as PdfCosDictionary;
                        if (fileSpec != null)
                        {
                            result.Add(fileName);
                            result.Add(fileSpec);
                        }
                        i += 2;
                    }
                }
                if (current[PdfNames.Kids] is PdfCosArray kids)
                {
                    for (int i = kids.Length - 1; i >= 0; i--)
                    {
                        PdfCosDictionary childNode = kids[i] as PdfCosDictionary;
                        pending.Push(childNode);
                    }
                }
            }
        }

        /// <summary>
        /// Ignores an item that IndexOf already finds. An unnamed item gets a key made of the
        /// current ticks followed by the count after insertion; for example, ticks 5000 with two
        /// items gives "50002". The pair goes in at 2 * index, while the dictionary is appended to
        /// the end of AF only if it is not already there.
        /// </summary>
        protected override void InsertItem(int index, PdfDocumentFileAttachment newItem)
        {
            if (IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
                if (string.IsNullOrEmpty(newItem.CosName.Value))
                {
                    newItem.CosName.Value = DateTime.Now.Ticks.ToString() + Count.ToString();
                }
                namesArray.Insert(index * 2, newItem.CosName);
                namesArray.Insert(index * 2 + 1, newItem.FileSpec.Dictionary);
                if (affArray != null)
                {
                    if (affArray.IndexOf(newItem.FileSpec.Dictionary) == -1)
                    {
                        affArray.Add(newItem.FileSpec.Dictionary);
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites the pair in place; the AF array gains the new dictionary if it is absent, and
        /// nothing is removed from it.
        /// </summary>
        protected override void SetItem(int index, PdfDocumentFileAttachment newItem)
        {
            base.SetItem(index, newItem);
            namesArray[index * 2] = newItem.CosName;
            namesArray[index * 2 + 1] = newItem.FileSpec.Dictionary;
            if (affArray != null)
            {
                if (affArray.IndexOf(newItem.FileSpec.Dictionary) == -1)
                {
                    affArray.Add(newItem.FileSpec.Dictionary);
                }
            }
        }

        /// <summary>
        /// Removes the value at 2 * index + 1 before the key at 2 * index, because removing the key
        /// first would shift the value down and leave it behind. With index 1, position 3 goes and
        /// then position 2.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            PdfDocumentFileAttachment item = base[index];
            base.RemoveItem(index);
            namesArray.RemoveAt(index * 2 + 1);
            namesArray.RemoveAt(index * 2);
            if (affArray != null)
            {
                if (affArray.IndexOf(item.FileSpec.Dictionary) != -1)
                {
                    affArray.Remove(item.FileSpec.Dictionary);
                }
            }
        }

        /// <summary>
        /// Clears the whole AF array, not only the entries this collection added.
        /// </summary>
        protected override void ClearItems()
        {
            namesArray.Clear();
            if (affArray != null)
            {
                affArray.Clear();
            }
            base.ClearItems();
        }

        /// <summary>
        /// Rewrites every name through WinAnsiEncoding, then sorts the items by ordinal name comparison.
        /// Each swap goes through SetItem, so the pair list stays in step.
        /// </summary>
        internal void EncodeAndSortNames()
        {
            bool overlap;
            WinAnsiEncoding readCache = WinAnsiEncoding.Instance;
            int i;
            for (i = 0; i < Count; i++)
            {
                // Round-trips each key through WinAnsiEncoding, so the stored text becomes
                // whatever that encoding gives back for it.
                this[i].CosName.Value = readCache.GetString(readCache.GetBytes(this[i].CosName.Value));
            }

            // Bubble sort: overlap is set true at the start of each pass and false on any swap, so
            // the loop ends after a pass with no swap. For keys "b" and "a", the first pass swaps
            // them, and the second pass swaps nothing and ends the loop.
            overlap = false;
            while (!overlap)
            {
                overlap = true;
                for (i = 0; i < Count - 1; i++)
                {
                    if (string.CompareOrdinal(this[i].CosName.Value, this[i + 1].CosName.Value) > 0)
                    {
                        PdfDocumentFileAttachment temp = this[i];
                        this[i] = this[i + 1];
                        this[i + 1] = temp;
                        overlap = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first item whose key equals the name by exact, case-sensitive comparison, or
        /// null when none does.
        /// </summary>
        public PdfDocumentFileAttachment this[string name]
        {
            get
            {
                PdfDocumentFileAttachment embeddedFile = null;
                int i = 0;
                while (i < Count)
                {
                    if (this[i].CosName.Value == name)
                    {
                        embeddedFile = this[i];
                        break;
                    }
                    i++;
                }
                return embeddedFile;
            }
        }

        private PdfCosArray namesArray;

        private PdfCosArray affArray;
    }
}
