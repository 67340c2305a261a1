using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;
using System.Collections.Generic;

namespace Mivoza.Pdf.Redaction
{
	/// <summary>
	/// Provides fuctionality related to redaction of page content.
	/// </summary>
	public class PdfContentRedactor
	{
		private PdfPage page;
		private List<PdfStandardRectangle> redactionAreas;
		private List<PdfColor> redactionColors;
		private List<PdfContentRedactType> redactTypes;

		private bool redactionStarted;

		/// <summary>
		/// Initializes a new instance of the PdfContentRedactor class.
		/// </summary>
		/// <param name="page">A page for redaction of the content by instance of the PdfContentRedactor class.</param>
		public PdfContentRedactor(PdfPage page)
		{
			this.page = page;
			redactionStarted = false;
			redactionAreas = new List<PdfStandardRectangle>();
			redactionColors = new List<PdfColor>();
			redactTypes = new List<PdfContentRedactType>();
		}

		/// <summary>
		/// Starts a redaction process. Memory holding redaction areas is cleared.
		/// </summary>
		public void BeginRedaction()
		{
			redactionAreas.Clear();
			redactionColors.Clear();
			redactTypes.Clear();
			redactionStarted = true;
		}

		/// <summary>
		/// Applies the redaction and removes the content according to current redaction process.
		/// </summary>
		public void ApplyRedaction()
		{
			// Throws if BeginRedaction was not called or no area was added, so the page content is
			// never rewritten for nothing.
			if (!redactionStarted || redactionAreas.Count == 0)
			{
				throw new System.InvalidOperationException("Redaction has not been initialized or no redaction areas have been created.");
			}

			RedactContent(redactionAreas, redactionColors, redactTypes);
			redactionStarted = false;
		}

		/// <summary>
		/// Removes the content in the specified area.
		/// </summary>
		/// <param name="redactionArea">The area from which the content will be removed.</param>
		public void RedactArea(PdfVisualRectangle redactionArea)
		{
			RedactArea(redactionArea, null);
		}

		/// <summary>
		/// Removes the content in the specified area and draws redaction area rectangle filled with specified color.
		/// </summary>
		/// <param name="redactionArea">The area from which the content will be removed.</param>
		/// <param name="redactionColor">The color of the redaction area.</param>
		public void RedactArea(PdfVisualRectangle redactionArea, PdfColor redactionColor)
		{
			RedactArea(redactionArea, redactionColor, PdfContentRedactType.Text | PdfContentRedactType.Image);
		}

		/// <summary>
		/// Removes the content in the specified area and draws the redaction area rectangle filled with specified color.
		/// </summary>
		/// <param name="redactionArea">The area from which the content will be removed.</param>
		/// <param name="redactionColor">The color of the redaction area.</param>
		/// <param name="contentRedactType">The types of content to be removed.</param>
		public void RedactArea(PdfVisualRectangle redactionArea, PdfColor redactionColor, PdfContentRedactType contentRedactType)
		{
			// Outside a Begin/Apply batch each call redacts just this area at once; inside one,
			// areas are only collected.
			if (!redactionStarted)
			{
				redactionAreas.Clear();
				redactionColors.Clear();
				redactTypes.Clear();
			}

			PdfStandardRectangle pdfAreaRect = PdfPageHelper.ConvertVisualRectangleToStandard(redactionArea, page);
			redactionAreas.Add(pdfAreaRect);
			redactionColors.Add(redactionColor);
			redactTypes.Add(contentRedactType);

			if (!redactionStarted)
			{
				RedactContent(redactionAreas, redactionColors, redactTypes);
			}
		}

		/// <summary>
		/// Removes the content in the areas defined in page redaction annotations and draws the redaction area rectangle filled with specified color for each redaction annotation. Removes all redaction annotations in page after redaction of the content.
		/// </summary>
		public void RedactAnnotations()
		{
			List<PdfStandardRectangle> areas = new List<PdfStandardRectangle>();
			List<PdfColor> colors = new List<PdfColor>();
			List<PdfContentRedactType> contentRedactTypes = new List<PdfContentRedactType>();
			List<PdfRedactionAnnotation> redactions = new List<PdfRedactionAnnotation>();

			for (int i = 0; i < page.Annotations.Count; i++)
			{
				PdfRedactionAnnotation redactionAnnotation = page.Annotations[i] as PdfRedactionAnnotation;

				if (redactionAnnotation != null)
				{
					areas.Add(redactionAnnotation.AnnotationRectangle);
					colors.Add(null);
					contentRedactTypes.Add(PdfContentRedactType.Text | PdfContentRedactType.Image);
					redactions.Add(redactionAnnotation);
				}
			}

			// Content is removed first, then each annotation's own appearance is drawn over its
			// area.
			RedactContent(areas, colors, contentRedactTypes);

			for (int i = 0; i < redactions.Count; i++)
			{
				PdfFormXObject form = new PdfFormXObject(redactions[i].CreateOverlayStream());
				PdfVisualRectangle viewRect = redactions[i].VisualRectangle;
				page.Graphics.DrawFormXObject(form, viewRect.Left, viewRect.Top, viewRect.Width, viewRect.Height);
				page.Annotations.Remove(redactions[i]);
			}
		}

		/// <summary>
		/// Removes the content in the area defined in the page redaction annotation and draws the redaction area rectangle filled with color specified in the annotation.
		/// </summary>
		/// <param name="redactionAnnotation">The redaction annotation defining the area from which the content should be removed.</param>
		public void RedactAnnotation(PdfRedactionAnnotation redactionAnnotation)
		{
			if (redactionAnnotation == null)
			{
				throw new System.ArgumentNullException("redactionAnnotation");
			}

			if (redactionAnnotation.Page != page)
			{
				throw new System.ArgumentException("The redaction annotation does not belong to current page.");
			}

			List<PdfStandardRectangle> areas = new List<PdfStandardRectangle>();
			areas.Add(redactionAnnotation.AnnotationRectangle);
			List<PdfColor> colors = new List<PdfColor>();
			colors.Add(null);
			List<PdfContentRedactType> contentRedactTypes = new List<PdfContentRedactType>();
			contentRedactTypes.Add(PdfContentRedactType.Text | PdfContentRedactType.Image);

			RedactContent(areas, colors, contentRedactTypes);
			PdfFormXObject form = new PdfFormXObject(redactionAnnotation.CreateOverlayStream());
			PdfVisualRectangle viewRect = redactionAnnotation.VisualRectangle;
			page.Graphics.DrawFormXObject(form, viewRect.Left, viewRect.Top, viewRect.Width, viewRect.Height);
		}

		private void RedactContent(List<PdfStandardRectangle> areas, List<PdfColor> colors, List<PdfContentRedactType> types)
		{
			// Only an array of content streams is rewritten; with a single stream or none, only
			// the colored boxes are drawn.
			PdfCosArray contents = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			if (contents != null)
			{
				ContentStreamRedactor reader = new ContentStreamRedactor();
				RedactionContext processor = new RedactionContext(page.ContentStreamContainer);

				processor.RedactionAreas.AddRange(areas);
				processor.RedactTypes.AddRange(types);

				reader.Context = processor;

				PdfBlockStream fragment = new PdfBlockStream();
				int matchCount = -1;
				int fooundCount = 0;

				for (int i = 0; i < contents.Length; i++)
				{
					PdfCosStream stream = contents[i] as PdfCosStream;
					if (stream != null)
					{
						// Consecutive streams with ToggleDrive false are joined into one fragment,
						// because an operator may span several streams. When a stream with
						// ToggleDrive true follows, the joined streams are replaced by one Flate
						// stream at the first one's index.
						if (!stream.ToggleDrive)
						{
							if (matchCount == -1)
							{
								matchCount = i;
							}

							stream.DecodedStream.WriteTo(fragment);
							// A newline between joined streams keeps the last token of one from
							// running into the first token of the next.
							fragment.WriteByte((byte)'\n');
							fooundCount++;
						}
						else
						{
							if (fragment.Position > 0)
							{
								fragment.Position = 0;
								reader.OutputStream = new PdfBlockStream();
								reader.ParseContent(fragment, true, true);
								reader.OutputStream.Position = 0;

								stream = new PdfCosStream();
								stream[PdfNames.Filter] = PdfNames.FlateDecode;
								stream.InternalStream = StreamFilters.FlateEncode(reader.OutputStream);

								for (; fooundCount > 0; fooundCount--)
								{
									contents.RemoveAt(matchCount);
								}
								contents.Insert(matchCount, stream);

								i = matchCount;
								matchCount = -1;

								fragment.SetLength(0);
							}
							else
							{
								reader.OutputStream = new PdfBlockStream();
								reader.ParseContent(stream.DecodedStream, true, true);
								reader.OutputStream.Position = 0;

								// An unfiltered stream stays unfiltered; a filtered one is
								// re-encoded with Flate.
								if (stream[PdfNames.Filter] != null)
								{
									stream.InternalStream = StreamFilters.FlateEncode(reader.OutputStream);
								}
								else
								{
									stream.InternalStream = reader.OutputStream;
								}
							}
						}
					}
				}
			}

			PdfBrush brush = new PdfBrush();
			// Boxes are drawn after the content is rewritten, so the new rectangles are not
			// themselves redacted; a null color draws no box.
			for (int i = 0; i < areas.Count; i++)
			{
				if (colors[i] != null)
				{
					PdfVisualRectangle pdfArea = PdfPageHelper.ConvertStandardRectangleToVisual(areas[i], page);
					brush.Color = colors[i];
					page.Graphics.DrawRectangle(brush, pdfArea.Left, pdfArea.Top, pdfArea.Width, pdfArea.Height);
				}
			}
		}
	}
}
