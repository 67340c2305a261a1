using Mivoza.Pdf.Core.Cos;
using System;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Spatial
{
	/// <summary>
	/// Viewport collection.
	/// </summary>
	public class PdfViewportCollection : Collection<PdfViewport>
	{
		#region Internal Fields

		private PdfCosArray _viewportArray;

		#endregion

		#region Constructors    

		/// <summary>
		/// Initializes new instance of PdfViewportCollection class.
		/// </summary>
		public PdfViewportCollection() : base()
		{        
			// A new collection starts with an empty array of its own; viewports added later are
			// inserted into it.
			_viewportArray = new PdfCosArray();
		}

		internal PdfViewportCollection(PdfCosArray root)
		{
			_viewportArray = root;

			// Entries that are not dictionaries are skipped, and each item goes at the end of the
			// list.
			for (int index = 0; index < root.Length; index++)
			{
				PdfCosDictionary viewportDictionary = root[index] as PdfCosDictionary;

				if (viewportDictionary != null)
				{
					PdfViewport viewport = new PdfViewport(viewportDictionary);
					// The base insert is called directly, because the override would add the
					// dictionary to the array a second time.
					base.InsertItem(Count, viewport); 
				}
			}
		}

		internal PdfCosArray CosArray
		{
			get
			{
				return _viewportArray;
			}
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Inserts new item at specified position.
		/// </summary>
		/// <param name="index">A position.</param>
		/// <param name="newViewport">A viewport to insert.</param>
		protected override void InsertItem(int index, PdfViewport newViewport)
		{
			base.InsertItem(index, newViewport);

			// Skips the array insert when the dictionary is already there, so a viewport added
			// twice appears twice in the list but once in the array.
			if (_viewportArray.IndexOf(newViewport.CosDictionary) == -1)
			{
				_viewportArray.Insert(index, newViewport.CosDictionary);
			}
		}

		/// <summary>
		/// Sets item at specified position.
		/// </summary>
		/// <param name="index">A position.</param>
		/// <param name="viewport">A viewport.</param>
		protected override void SetItem(int index, PdfViewport viewport)
		{
			// The old viewport's dictionary in the array is replaced by the new one.
			int arrayIndex = _viewportArray.IndexOf(this[index].CosDictionary);

			base.SetItem(index, viewport);

			if (arrayIndex == -1)
			{
				_viewportArray.Add(viewport.CosDictionary);
			}
			else
			{
				_viewportArray[arrayIndex] = viewport.CosDictionary;
			}
		}

		/// <summary>
		/// Removes item at specified position.
		/// </summary>
		/// <param name="index">A position.</param>
		protected override void RemoveItem(int index)
		{
			// The item is read before removal because its dictionary is needed to find the array
			// entry.
			PdfViewport viewport = this[index];

			base.RemoveItem(index);

			// Removes by value, not by index, so the list and the array can differ in order.
			_viewportArray.Remove(viewport.CosDictionary);
		}

		/// <summary>
		/// Clears viewport collection.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();

			_viewportArray.Clear();
		}
		#endregion
	}
}
