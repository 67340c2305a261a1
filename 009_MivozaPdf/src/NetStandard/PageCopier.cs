/*
 * Makes a page dictionary whose top-level entries, annotation array and content array belong to
 * the copy rather than the source page. CopyPage first copies the page's entries, then gives the
 * copy new Annots and Contents arrays.
 */
using System.Collections.Generic;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.NetStandard
{
	internal class PageCopier
	{
		public PageCopier()
		{
		}

		internal static PdfCosDictionary CopyPage(PdfCosDictionary page)
		{
			// The copy must come first so the later steps replace arrays on the new dictionary,
			// leaving the source page's arrays untouched.
			page = CopyDictionary(page);

			CopyAnnotations(page);

			CopyContents(page);

			return page;
		}

		internal static PdfCosDictionary CopyDictionary(PdfCosDictionary dictionary)
		{
			PdfCosDictionary newPage;

			// Keeps the container subtype, so copying a container yields a container.
			if (dictionary is PdfCosDictionaryContainer)
				newPage = new PdfCosDictionaryContainer();
			else
				newPage = new PdfCosDictionary();

			foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in dictionary.QuoteIcon)
			{
				newPage[pair.Key] = pair.Value;
			}

			return newPage;
		}

		internal static void CopyAnnotations(PdfCosDictionary page)
		{
			PdfCosArray annots = page[PdfNames.Annots] as PdfCosArray;

			if (annots != null)
			{
				PdfCosArray newAnnots = new PdfCosArray();

				for (int i = 0; i < annots.Length; i++)
				{
					PdfCosDictionary annot = annots[i] as PdfCosDictionary;

					// Inline annotation dictionaries are copied and references are kept, while
					// entries of any other type are dropped; for example, [dictionary, reference,
					// number] becomes [copy, reference].
					if (annot != null)
					{
						annot = CopyDictionary(annot);

						newAnnots.Add(annot);
					}
					else
					{
						PdfCosReference reference = annots[i] as PdfCosReference;

						if (reference != null)
						{
							newAnnots.Add(reference);
						}
					}
				}

				page[PdfNames.Annots] = newAnnots;
			}
		}

		internal static void CopyContents(PdfCosDictionary page)
		{
			// When Contents is absent or is not an array, it is left as it is.
			PdfCosArray contents = page[PdfNames.Contents] as PdfCosArray;

			if (contents != null)
			{
				PdfCosArray newContents = new PdfCosArray();

				for (int i = 0; i < contents.Length; i++)
				{
					newContents.Add(contents[i]);
				}

				page[PdfNames.Contents] = newContents;
			}
		}

	}
}
