using System;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Actions;

namespace Mivoza.Pdf.Forms
{
	public class PdfRadioButtonWidget : PdfCheckWidget
	{
		/// <summary>
		/// Builds an unchecked widget: appearance state Off, a 0,0,1,1 Rect, the print flag, and a
		/// normal appearance dictionary with one Yes entry. ZapfDingbats at size 1, black text, and
		/// checked and unchecked appearances of 1 by 1 match that unit Rect.
		/// </summary>
		public PdfRadioButtonWidget()
		{
			this.AnnotationDictionary[PdfNames.Type] = PdfNames.Annot;
			this.AnnotationDictionary[PdfNames.Subtype] = PdfNames.Widget;
			this.AnnotationDictionary[PdfNames.H] = PdfNames.I;
			this.AnnotationDictionary[PdfNames.AS] = PdfNames.Off;
			this.AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[4] { 0, 0, 1, 1 });
			this.AnnotationDictionary[PdfNames.F] = new PdfCosNumber((Int32)PdfAnnotationFlags.Print);
			PdfCosDictionary choices = new PdfCosDictionary();
			choices[PdfNames.Yes] = PdfCosNull.Instance;
			PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
			appearanceDictionary[PdfNames.N] = choices;
			this.AnnotationDictionary[PdfNames.AP] = appearanceDictionary;
			this.Font = new PdfStandardFont(PdfStandardFontFace.ZapfDingbats, 1);
			this.TextColor = new PdfRgbColor(0, 0, 0);
			this.CheckedStateNormalAppearance = new PdfAnnotationAppearance(1, 1);
			this.UncheckedStateNormalAppearance = new PdfAnnotationAppearance(1, 1);
		}
		/// <summary>
		/// Wraps an existing annotation dictionary and adds no entries of its own to it.
		/// </summary>
		internal PdfRadioButtonWidget(PdfCosDictionary dictionary)
			: base(dictionary)
		{

		}

		internal override void DrawBackground(PdfAnnotationAppearance appearance)
		{
			PdfColor backgroundColor = this.BackgroundColor;
			// With no background color, nothing is painted.
			if (backgroundColor != null)
			{
				PdfBrush brush = new PdfBrush(backgroundColor);
				// Circle style fills an ellipse inscribed in the appearance box, and every other
				// style fills the full rectangle.
				if (this.CheckStyle == PdfCheckStyle.Circle)
				{
					appearance.Graphics.DrawEllipse(brush, 0, 0, appearance.Width, appearance.Height);
				}
				else
				{
					appearance.Graphics.DrawRectangle(brush, 0, 0, appearance.Width, appearance.Height);
				}
			}
		}

		internal override double[] InsertDisk(PdfAnnotationAppearance appearance, bool checkedState)
		{
			PdfColor borderColor = this.BorderColor;
			double borderWidth = this.BorderWidth;

			// A color with zero width still gets a 1-point border, and a width with no color gets
			// a black one. A border is therefore drawn whenever either the width or the color is
			// set.
			if (borderWidth == 0 && borderColor != null)
			{
				borderWidth = 1d;
			}

			if (borderWidth != 0 && borderColor == null)
			{
				borderColor = new PdfRgbColor(0, 0, 0);
			}


			double left = 0;
			double top = 0;
			double right = 0;
			double bottom = 0;
			if (borderColor != null)
			{
				PdfPen pen = new PdfPen(borderColor, borderWidth);
				if (this.CheckStyle == PdfCheckStyle.Circle)
				{
					// The stroke is centered on its path, so offsetting by half the width and
					// shrinking by the full width keeps it inside the box. For example, width 2 on
					// a 20x20 box draws at (1,1) with size 18x18, which paints from 0 to 20.
					appearance.Graphics.DrawEllipse(pen, borderWidth / 2, borderWidth / 2, appearance.Width - borderWidth, appearance.Height - borderWidth);
				}
				else
				{
					appearance.Graphics.DrawRectangle(pen, borderWidth / 2, borderWidth / 2, appearance.Width - borderWidth, appearance.Height - borderWidth);
				}

				// All four insets equal the border width, and with no border they stay 0.
				bottom = right = top = left = borderWidth;
			}

			return new double[4] { left, top, right, bottom };
		}
	}
}
