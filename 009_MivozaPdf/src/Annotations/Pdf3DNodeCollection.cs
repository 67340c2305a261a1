using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Collection for 3D nodes.
    /// </summary>
    public class Pdf3DNodeCollection : Collection<Pdf3DNode>
    {
        PdfCosDictionary m_view;

        /// <summary>
        /// Wraps the /NA array of a view dictionary; only dictionary entries are loaded, so any
        /// other element in /NA is skipped and never appears in the collection.
        /// </summary>
        internal Pdf3DNodeCollection(PdfCosDictionary viewCosDictionary): base()
        {
            m_view = viewCosDictionary;
            PdfCosArray na = m_view.CheckDirectory("/NA", null);
            if (na != null)
            {
                for (int i = 0; i < na.Length; i++)
                {
                    PdfCosDictionary nodeDic = na[i] as PdfCosDictionary;
                    if (nodeDic != null)
                    {
                        Pdf3DNode node = new Pdf3DNode(nodeDic);
                        this.Items.Add(node);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts an element into the Collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The object to insert.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">index is less than zero. -or- index is greater than System.Collections.Generic.Dictionary&lt;TKey,TValue&gt;.Count.</exception>
        protected override void InsertItem(int index, Pdf3DNode newItem)
        {
            PdfCosArray nodesCosArray = m_view.CheckDirectory("/NA", null);
            if (nodesCosArray == null)
            {
                nodesCosArray = new PdfCosArray();
                m_view[PdfNames.NA] = nodesCosArray;
            }

            // A node whose dictionary is already in /NA is ignored entirely, so Add of a duplicate
            // leaves both the collection and the array unchanged.
            if (nodesCosArray.IndexOf(newItem.CosDictionary) == -1)
            {
                // The collection and /NA are kept index-aligned, so both inserts use the same
                // index; a skipped non-dictionary element in /NA would shift this alignment.
                base.InsertItem(index, newItem);
                nodesCosArray.Insert(index, newItem.CosDictionary);
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">index is less than zero. -or- index is greater than System.Collections.Generic.Dictionary&lt;TKey,TValue&gt;.Count.</exception>
        protected override void SetItem(int index, Pdf3DNode newItem)
        {
            PdfCosArray nodesCosArray = m_view.CheckDirectory("/NA", null);
            if (nodesCosArray == null)
            {
                nodesCosArray = new PdfCosArray();
                m_view[PdfNames.NA] = nodesCosArray;
            }

            // The base call runs first so an out-of-range index throws before the array is
            // touched.
            base.SetItem(index, newItem);
            nodesCosArray[index] = newItem.CosDictionary;
        }

        /// <summary>
        /// Removes the element at the specified index of the Collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">index is less than zero. -or- index is equal to or greater than System.Collections.ObjectModel.Collection&lt;T&gt;.Count.</exception>
        protected override void RemoveItem(int index)
        {
            // The node is read before removal because the array entry is found by its dictionary,
            // not by index.
            Pdf3DNode removedItem = this[index];
            base.RemoveItem(index);

            PdfCosArray nodesCosArray = m_view.CheckDirectory("/NA", null);
            if (nodesCosArray != null)
            {
                nodesCosArray.Remove(removedItem.CosDictionary);
                // An empty /NA is removed from the view rather than written out as an empty array.
                if (nodesCosArray.Length == 0)
                {
                    m_view[PdfNames.NA] = null;
                }
            }
        }

        /// <summary>
        /// Removes all elements from the Collection. 
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            // Clearing drops the whole /NA entry, even if it held elements that were never loaded
            // as nodes.
            m_view[PdfNames.NA] = null;
        }
    }
}
