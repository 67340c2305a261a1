/*
 * Draws the visible appearance of a signature widget from its field's signature. CreateAppearance
 * sizes a normal appearance to the annotation rectangle, swapping the sides for quarter-turn
 * rotations. It writes up to four text lines (contact info, reason, location, signing date) into a
 * Helvetica 10 layer named /n2 and pairs it with an empty layer named /n0. It nests both layers in
 * a 100x100 frame, then scales that frame onto the appearance.
 */
using System;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.DigitalSignatures;
using Mivoza.Pdf.NetStandard;
using System.Globalization;

namespace Mivoza.Pdf.Forms
{
	public class PdfSignatureWidget : PdfFieldWidget
	{
		public PdfSignatureWidget()
		{

		}

		internal PdfSignatureWidget(PdfCosDictionary dictionary)
			: base(dictionary)
		{
		}

		/// <summary>
		/// Returns the owning field as a PdfSignatureField, or null when the field is of another
		/// type.
		/// </summary>
		internal PdfSignatureField DisposeBitmap
		{
			get
			{
				return this.Field as PdfSignatureField;
			}
		}

		internal override void CreateAppearance()
		{
			// With no signature, the current appearance is left as it is.
			if (this.DisposeBitmap.Signature == null)
			{
				return;
			}

			PdfStandardRectangle bounds = this.AnnotationRectangle;
			int rotation = this.Rotation;

			double width = bounds.Width;
			double height = bounds.Height;

			// For 90 or 270 degrees of either sign, width and height swap. For example, a 200x50
			// rectangle at rotation 90 gets a 50x200 appearance.
			switch (rotation)
			{
				case 90:
				case 270:
				case -90:
				case -270:
					{
						double t = width;
						width = height;
						height = t;
						break;
					}
				default:
					{
						break;
					}
			}

			this.NormalAppearance = new Annotations.PdfAnnotationAppearance(width, height);
			PdfCosArray matrix = this.GetRotationMatrix();
			this.appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
			PdfStandardFont font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
			PdfBrush brush = new PdfBrush(this.TextColor != null ? this.TextColor : new PdfRgbColor(0, 0, 0));
			// Each line is empty when its value is null or empty, and empty lines are skipped when
			// drawing.
			string signedByText = string.IsNullOrEmpty(this.DisposeBitmap.Signature.ContactInfo) ? "" : "Digitally signed by " + this.DisposeBitmap.Signature.ContactInfo;
			string reasonText = string.IsNullOrEmpty(this.DisposeBitmap.Signature.Reason) ? "" : "Reason: " + this.DisposeBitmap.Signature.Reason;
			string locationText = string.IsNullOrEmpty(this.DisposeBitmap.Signature.Location) ? "" : "Location: " + this.DisposeBitmap.Signature.Location;
			string dateText = "";
			PdfCosString signingDate = this.DisposeBitmap.Signature.Dictionary[PdfNames.M] as PdfCosString;
			if (signingDate != null)
			{
				// The date line is the parsed M string, formatted with the invariant culture.
				dateText = string.Format(CultureInfo.InvariantCulture, "{0}", PdfStringHelper.ParsePdfDate(signingDate.Value));
			}

			double signedByWidth = font.GetTextWidth(signedByText);
			double reasonWidth = font.GetTextWidth(reasonText);
			double locationWidth = font.GetTextWidth(locationText);
			double dateWidth = font.GetTextWidth(dateText);

			double textWidth = Math.Max(Math.Max(Math.Max(signedByWidth, reasonWidth), locationWidth), dateWidth) + 2;
			PdfFormXObject textLayer = new PdfFormXObject(textWidth, 40);
			textLayer.ContentStreamContainer[PdfNames.Name] = new PdfCosName("/n2");
			// Lines start at y=1 and step by 10, so four lines sit at 1, 11, 21 and 31 within the
			// 40-high layer.
			double y = 1;

			if (signedByText != "")
			{
				textLayer.Graphics.DrawString(signedByText, font, brush, 1, y);
				y += 10;
			}

			if (reasonText != "")
			{
				textLayer.Graphics.DrawString(reasonText, font, brush, 1, y);
				y += 10;
			}

			if (locationText != "")
			{
				textLayer.Graphics.DrawString(locationText, font, brush, 1, y);
				y += 10;
			}

			if (dateText != "")
			{
				textLayer.Graphics.DrawString(dateText, font, brush, 1, y);
				y += 10;
			}


			PdfFormXObject backgroundLayer = new PdfFormXObject(textWidth, 40);
			backgroundLayer.ContentStreamContainer[PdfNames.Name] = new PdfCosName("/n0");

			// Both layers are stretched to the 100x100 frame, and the frame is then stretched to
			// width by height. The text therefore scales with the rectangle instead of keeping a
			// fixed 10-point size.
			PdfFormXObject frame = new PdfFormXObject(100, 100);
			frame.Graphics.DrawFormXObject(backgroundLayer, 0, 0, frame.Width, frame.Height);
			frame.Graphics.DrawFormXObject(textLayer, 0, 0, frame.Width, frame.Height);


			this.appearance.Graphics.DrawFormXObject(frame, 0, 0, width, height);
		}
	}
}
