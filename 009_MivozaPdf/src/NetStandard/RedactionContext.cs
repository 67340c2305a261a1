/*
 * Holds the redaction rectangles and, at matching indexes, the content types each one removes, on
 * top of the parser context for a page or form; the redactor reads both lists, which callers fill
 * before parsing.
 */
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Redaction;
using System.Collections.Generic;

namespace Mivoza.Pdf.NetStandard
{
	class RedactionContext : ContentParserContext
	{
		private List<PdfStandardRectangle> redactionAreas;
		private List<PdfContentRedactType> redactTypes;

		internal RedactionContext(PdfCosDictionary container)
			: base(container)
		{
			this.redactionAreas = new List<PdfStandardRectangle>();
			Encodings = new PdfEncodingCollection();
			redactTypes = new List<PdfContentRedactType>();
		}

		internal List<PdfStandardRectangle> RedactionAreas
		{
			get
			{
				return redactionAreas;
			}
		}

		internal List<PdfContentRedactType> RedactTypes
		{
			get
			{
				return redactTypes;
			}
		}
	}
}
