/*
 * Loads a document's named destinations from the catalog into a flat array that alternates name
 * strings and destination values, then wraps each usable value as a PdfNamedDestination item. The
 * source is either a Dests dictionary placed directly in the catalog or the name tree under
 * Names/Dests, which is flattened. After loading, the item list and that names array are kept in
 * step: every insert, replace, remove and clear on the collection edits the matching pair at
 * positions 2*index and 2*index+1. An optional name-to-item dictionary answers lookups by name and
 * is rebuilt after each change; without it, the string indexer scans the items in order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Destinations
{
    /// <summary>
    /// Represents a destinations collection in a PDF document.
    /// </summary>
    public class PdfNamedDestinationCollection : Collection<PdfNamedDestination>
    {
        #region Fields

        /// <summary>
        /// Built only when the constructor is asked for a lookup. While it is null, RefreshLookup
        /// does nothing and the string indexer falls back to a linear scan.
        /// </summary>
        private Dictionary<string, PdfNamedDestination> destinationsByName;
        /// <summary>
        /// Holds the pairs in order: a name string at each even position and its destination value
        /// right after it.
        /// </summary>
        private PdfCosArray namesArray;

        #endregion Fields

        #region Constructors

        internal PdfNamedDestinationCollection(PdfCosDictionary catalog, bool buildLookup)
        {
            // A Dests dictionary directly in the catalog takes priority; the name tree under Names
            // is read only when it is absent.
            var destinations = catalog[PdfNames.Dests] as PdfCosDictionary;

            if (destinations != null)
            {
                this.namesArray = new PdfCosArray();

                foreach (var item in destinations.QuoteIcon)
                {
                    // Each dictionary key is copied into a string, so both sources produce the
                    // same name-then-value layout.
                    this.namesArray.Add(new PdfCosString(item.Key.Value));
                    this.namesArray.Add(item.Value);
                }
            }
            else
            {
                var dictionary = catalog[PdfNames.Names] as PdfCosDictionary;

                if (dictionary != null)
                {
                    destinations = dictionary[PdfNames.Dests] as PdfCosDictionary;

                    if (destinations != null)
                    {
                        this.namesArray = FlattenNameTree(destinations);
                    }
                }
            }

            // With neither source present, the collection starts empty but still has an array for
            // later inserts to fill.
            if (this.namesArray == null)
            {
                this.namesArray = new PdfCosArray();
            }

            var index = 0;

            // Steps over the array two elements at a time. A dictionary value is used as is, an
            // array value is wrapped in a new dictionary under D, and any other value is skipped
            // without adding an item.
            for (int i = 0; i < namesArray.Length; i += 2)
            {
                var dictionary = namesArray[i + 1] as PdfCosDictionary;

                if (dictionary == null)
                {
                    var condition = namesArray[i + 1] as PdfCosArray;

                    if (condition != null)
                    {
                        dictionary = new PdfCosDictionary();
                        dictionary[PdfNames.D] = condition;
                    }
                }

                if (dictionary != null)
                {
                    var namedDestination = new PdfNamedDestination(dictionary);
                    namedDestination.CosName = namesArray[i] as PdfCosString;
                    // Calls the base insert so that the overridden InsertItem does not add a
                    // second copy of this pair to namesArray.
                    base.InsertItem(index, namedDestination);
                    index++;
                }
            }

            // When several items share a name, the later one overwrites the earlier entry. The
            // lookup then returns the last match, while the linear scan in the string indexer
            // returns the first.
            if (buildLookup)
            {
                this.destinationsByName = new Dictionary<string, PdfNamedDestination>();

                for (int i = 0; i < this.Count; i++)
                    this.destinationsByName[this[i].Name] = this[i];
            }
        }

        #endregion Constructors

        #region Properties

        internal PdfCosArray NamesArray
        {
            get
            {
                return namesArray;
            }
        }

        /// <summary>
        /// Returns null when no item has the given name.
        /// </summary>
        public PdfNamedDestination this[string name]
        {
            get
            {
                PdfNamedDestination pdfNamedObject = null;

                if (destinationsByName != null)
                {
                    if (destinationsByName.ContainsKey(name) == true)
                        pdfNamedObject = destinationsByName[name];
                }
                else
                {
                    for (int i = 0; i < this.Count; i++)
                    {
                        if (this[i].Name == name)
                        {
                            pdfNamedObject = this[i];
                            break;
                        }
                    }
                }

                return pdfNamedObject;
            }
        }

        #endregion Properties

        #region Methods

        private PdfCosArray FlattenNameTree(PdfCosDictionary root)
        {
            var filters = new PdfCosArray();
            CollectNameTreeEntries(filters, root, new HashSet<PdfCosDictionary>());
            return filters;
        }

        private void CollectNameTreeEntries(PdfCosArray entries, PdfCosDictionary node)
        {
            CollectNameTreeEntries(entries, node, new HashSet<PdfCosDictionary>());
        }

        private void CollectNameTreeEntries(PdfCosArray entries, PdfCosDictionary node, HashSet<PdfCosDictionary> visited)
        {
            // A node already seen is skipped, which stops the recursion when Kids entries lead
            // back to a node reached earlier.
            if (!visited.Add(node))
                return;

            var dictionary = node[PdfNames.Names] as PdfCosArray;

            if (dictionary != null)
            {
                // Only whole pairs are read, so an odd trailing element is ignored; a Names array
                // of length 5 yields 2 pairs. A pair is kept only when its key is a string and its
                // value is a dictionary or an array.
                var num = dictionary.Length / 2;
                for (int i = 0; i < num; i++)
                {
                    var @string = dictionary[2 * i] as PdfCosString;
                    PdfCosObject value = dictionary[2 * i + 1] as PdfCosDictionary;

                    if (value == null)
                        value = dictionary[2 * i + 1] as PdfCosArray;

                    if (@string != null && value != null)
                    {
                        entries.Add(@string);
                        entries.Add(value);
                    }
                }
            }

            // Kids are walked after this node's own Names, depth-first and in array order, so
            // entries are appended in the order the tree lists them.
            var array = node[PdfNames.Kids] as PdfCosArray;

            if (array != null)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    var subTree = array[i] as PdfCosDictionary;
                    CollectNameTreeEntries(entries, subTree, visited);
                }
            }
        }

        protected override void InsertItem(int index, PdfNamedDestination newItem)
        {
            // An item already in the collection, as found by IndexOf, is ignored rather than added
            // twice.
            if (IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);

                // A missing name is generated after the base insert, so Count already includes the
                // new item; for example, inserting into a collection of two appends 3 to the ticks
                // string.
                if (string.IsNullOrEmpty(newItem.Name) == true)
                    newItem.CosName = new PdfCosString(System.DateTime.Now.Ticks.ToString() + Count.ToString());

                // The name goes in before the value. Inserting at index 1 puts the name at
                // position 2 and the value at 3, and pushes later pairs back by two.
                namesArray.Insert(index * 2, newItem.CosName);

                namesArray.Insert(index * 2 + 1, newItem.ValueDictionary);
                RefreshLookup();
            }
        }

        /// <summary>
        /// Rebuilds the whole lookup from the current items and skips items whose Name is null.
        /// </summary>
        private void RefreshLookup()
        {
            if (destinationsByName == null)
                return;

            destinationsByName.Clear();

            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Name != null)
                    destinationsByName[this[i].Name] = this[i];
            }
        }

        protected override void SetItem(int index, PdfNamedDestination newItem)
        {
            base.SetItem(index, newItem);
            // Overwrites the pair in place, so namesArray keeps its length and no other pair
            // moves.
            namesArray[index * 2] = newItem.CosName;
            namesArray[index * 2 + 1] = newItem.ValueDictionary;
            RefreshLookup();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            // The value is removed before the name. Removing position 2*index first would shift
            // the value into that slot, and the second call would then delete the next pair's
            // name.
            namesArray.RemoveAt(index * 2 + 1);
            namesArray.RemoveAt(index * 2);
            RefreshLookup();
        }

        /// <summary>
        /// Clearing also empties destinationsByName when it was built.
        /// </summary>
        protected override void ClearItems()
        {
            namesArray.Clear();
            base.ClearItems();
            RefreshLookup();
        }

        /// <summary>
        /// Bubble sorts the items by name using culture-sensitive CompareTo; each swap goes through
        /// SetItem, so namesArray is reordered along with the items. Each key is first taken from
        /// the item's current name, so a name set or cleared after the item was added is the one
        /// sorted and saved; a cleared name gets a generated key as in InsertItem.
        /// </summary>
        internal void SortByName()
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Name == null)
                    this[i].CosName = new PdfCosString(System.DateTime.Now.Ticks.ToString() + i.ToString());
                namesArray[i * 2] = this[i].CosName;
            }

            bool flag = false;

            // Repeats full passes until a pass makes no swap. For example, names c, a, b produce a
            // swap of c and a, then a swap of c and b, and a second pass with no swap ends the
            // loop. Every assignment rebuilds the lookup, so each swap rebuilds it twice.
            while (flag == false)
            {
                flag = true;

                for (int i = 0; i < Count - 1; i++)
                {
                    if (this[i].Name.CompareTo(this[i + 1].Name) > 0)
                    {
                        var temp = this[i];
                        this[i] = this[i + 1];
                        this[i + 1] = temp;
                        flag = false;
                    }
                }
            }
        }

        #endregion Methods
    }
}
