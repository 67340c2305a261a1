/*
 * Holds what one text parsing run shares, nested form drawings included: the resource dictionary
 * that names resolve against, which a form swaps in while it is parsed, per-font decoder and
 * metrics caches, the encodings and the extraction options.
 */
using System.Collections.Generic;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.NetStandard {
	internal class ContentParserContext {
		private PdfCosDictionary resources;
		/// <summary>
		/// Caches last as long as the context, so nested parsers sharing it reuse a font
		/// dictionary's decoder and metrics.
		/// </summary>
		private Dictionary<PdfCosDictionary, PdfTextExtractor> fontDecoders;
		private Dictionary<PdfCosDictionary, PdfFontMetrics> fontMetrics;
		private PdfEncodingCollection encodings;
		private PdfTextExtractionOptions options;
		/// <summary>
		/// Encodings and Options stay null until set.
		/// </summary>
		internal ContentParserContext(PdfCosDictionary resourceDictionary) {
			resources = resourceDictionary;
			fontDecoders = new Dictionary<PdfCosDictionary, PdfTextExtractor>();
			fontMetrics = new Dictionary<PdfCosDictionary, PdfFontMetrics>();
		}
		internal PdfCosDictionary Resources {
			get {
				return resources;
			}
			set {
				resources = value;
			}
		}
		internal Dictionary<PdfCosDictionary, PdfTextExtractor> FontDecoders {
			get {
				return fontDecoders;
			}
		}
		internal Dictionary<PdfCosDictionary, PdfFontMetrics> FontMetrics {
			get {
				return fontMetrics;
			}
		}
		internal PdfEncodingCollection Encodings {
			get {
				return encodings;
			}
			set {
				encodings = value;
			}
		}
		internal PdfTextExtractionOptions Options {
			get {
				return options;
			}
			set {
				options = value;
			}
		}
	}
}
