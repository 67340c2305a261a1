/*
 * Keeps a page's annotation objects and the page's /Annots array in step: each insert, replace,
 * remove, clear or move on the collection makes the same change at the same index in that array,
 * and updates the annotation's Page and its /P back-reference. The array is created on first
 * insert or replace and dropped on clear.
 */
using System;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
	public class PdfAnnotationCollection : Collection<PdfAnnotation>
	{
		private PdfPage page;

		internal PdfAnnotationCollection(PdfPage page)
		{
			this.page = page;
		}

		protected override void InsertItem(int index, PdfAnnotation newItem)
		{
			// An annotation already in the collection is ignored, so no duplicate is added.
			if (IndexOf(newItem) == -1)
			{
				PdfCosArray array = page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
				if (array == null)
				{
					array = new PdfCosArray();
					page.ContentStreamContainer[PdfNames.Annots] = array;
				}
				base.InsertItem(index, newItem);
				newItem.Page = page;
				// The dictionary is placed at the collection index only if the array does not yet
				// hold it, keeping both sequences index-aligned.
				if (array.IndexOf(newItem.AnnotationDictionary) == -1)
				{
					array.Insert(index, newItem.AnnotationDictionary);
					newItem.AnnotationDictionary[PdfNames.P] = page.ContentStreamContainer;
				}
			}
		}

		protected override void SetItem(int index, PdfAnnotation newItem)
		{
			base[index].Page = null;
			base.SetItem(index, newItem);
			newItem.Page = page;
			PdfCosArray array = page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
			if (array == null)
			{
				array = new PdfCosArray();
				page.ContentStreamContainer[PdfNames.Annots] = array;
			}
			array[index] = newItem.AnnotationDictionary;
			newItem.AnnotationDictionary[PdfNames.P] = page.ContentStreamContainer;
		}

		protected override void RemoveItem(int index)
		{
			base[index].Page = null;
			base.RemoveItem(index);
			(page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray).RemoveAt(index);
		}

		protected override void ClearItems()
		{
			for (int index = Count - 1; index >= 0; index--)
			{
				base[index].AnnotationDictionary[PdfNames.P] = null;
			}
			page.ContentStreamContainer[PdfNames.Annots] = null;
			base.ClearItems();
		}

		public bool MoveAnnotation(PdfAnnotation annotation, int step)
		{
			int index = IndexOf(annotation);
			// Rejects unknown annotations, a zero step and targets outside 0..Count-1; with Count
			// 5 and index 3, step 1 moves it to 4 but step 2 fails.
			if (index == -1 || step == 0 || (index + step < 0 && step < 0) || (index + step >= Count && step > 0))
			{
				return false;
			}
			base.RemoveItem(index);
			base.InsertItem(index + step, annotation);
			PdfCosArray array = page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
			PdfCosObject value = array[index];
			array.RemoveAt(index);
			array.Insert(index + step, value);
			return true;
		}
	}
}
