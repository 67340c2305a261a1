using System.Collections.Generic;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.NetStandard {
	/// <summary>
	/// Per-run state shared by a parser and all nested form parsers: the current resources, font
	/// decoders and metrics per font dictionary, encodings and extraction options.
	/// </summary>
	internal class ActionHelper {
		private PdfCosDictionary resources;
		private Dictionary<PdfCosDictionary, PdfTextExtractor> fontDecoders;
		private Dictionary<PdfCosDictionary, PdfFontMetrics> fontMetrics;
		private PdfEncodingCollection encodings;
		private PdfTextExtractionOptions options;
		internal ActionHelper(PdfCosDictionary resourceDictionary) {
			resources = resourceDictionary;
			fontDecoders = new Dictionary<PdfCosDictionary, PdfTextExtractor>();
			fontMetrics = new Dictionary<PdfCosDictionary, PdfFontMetrics>();
		}
		/// <summary>
		/// Changed while a form is parsed and restored afterwards, so it always holds the resources
		/// of the stream being parsed.
		/// </summary>
		internal PdfCosDictionary TestBitmap {
			get {
				return resources;
			}
			set {
				resources = value;
			}
		}
		internal Dictionary<PdfCosDictionary, PdfTextExtractor> RemoveSolution {
			get {
				return fontDecoders;
			}
		}
		internal Dictionary<PdfCosDictionary, PdfFontMetrics> ReplaceEditor {
			get {
				return fontMetrics;
			}
		}
		internal PdfEncodingCollection CloneDevice {
			get {
				return encodings;
			}
			set {
				encodings = value;
			}
		}
		internal PdfTextExtractionOptions UpdateBuilder {
			get {
				return options;
			}
			set {
				options = value;
			}
		}
	}
}
