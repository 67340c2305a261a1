using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Spatial
{
	/// <summary>
	/// Represents a collection of number format objects.
	/// </summary>
	public class PdfNumberFormatCollection : Collection<PdfNumberFormat>
	{
		private PdfCosArray cosArray;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfNumberFormatCollection"/> class.
		/// </summary>
		public PdfNumberFormatCollection()
		{
			// The backing array stays separate until the owner stores it in a dictionary.
			cosArray = new PdfCosArray();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfNumberFormatCollection"/> class.
		/// </summary>
		/// <param name="cosArray">The PDF array containing number formats.</param>
		internal PdfNumberFormatCollection(PdfCosArray cosArray)
		{
			this.cosArray = cosArray;
			// Entries that are not dictionaries are skipped, so list indexes can fall behind array
			// indexes; each item goes at the end of the list.
			for (int i = 0; i < cosArray.Length; i++)
			{
				PdfCosDictionary cosNumberFormat = cosArray[i] as PdfCosDictionary;
				if (cosNumberFormat != null)
				{
					PdfNumberFormat numerFormat = new PdfNumberFormat(cosNumberFormat);
					// The base insert is called so the array, which already holds these
					// dictionaries, is not changed.
					base.InsertItem(Count, numerFormat);
				}
			}
		}

		internal PdfCosArray CosArray
		{
			get
			{
				return cosArray;
			}
		}

		protected override void InsertItem(int index, PdfNumberFormat numberFormat)
		{
			base.InsertItem(index, numberFormat);
			// A dictionary already in the array is not inserted a second time.
			if (cosArray.IndexOf(numberFormat.CosDictionary) == -1)
				cosArray.Insert(index, numberFormat.CosDictionary);
		}

		protected override void SetItem(int index, PdfNumberFormat viewport)
		{
			// The old dictionary is replaced in the backing array at its own position.
			int cosIndex = cosArray.IndexOf(this[index].CosDictionary);
			base.SetItem(index, viewport);
			if (cosIndex == -1)
				cosArray.Add(viewport.CosDictionary);
			else
				cosArray[cosIndex] = viewport.CosDictionary;
		}

		protected override void RemoveItem(int index)
		{
			PdfNumberFormat numberFormat = this[index];
			base.RemoveItem(index);
			// Removal is by dictionary rather than by index, because the two indexes can differ.
			cosArray.Remove(numberFormat.CosDictionary);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			cosArray.Clear();
		}
	}
}
