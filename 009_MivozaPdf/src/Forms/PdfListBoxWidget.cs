/*
 * Builds the normal appearance stream for a list box widget. It sizes the form to the annotation
 * rectangle, swapping width and height for quarter-turn rotations, then draws the background and
 * border and clips to the inner box. It then registers the widget's Font in both the annotation's
 * DR and the stream's own resources, and draws a window of item names with the selected row
 * highlighted. The field's Items and SelectedIndex decide which rows appear. The widget's Font,
 * TextColor and Rotation decide how they look. With no Font, only the background and border are
 * drawn.
 */
using System;
using System.Linq;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Forms
{
	/// <summary>
	/// Represents a field widget of a <see cref="PdfListBoxField" /> field.
	/// </summary>
	public class PdfListBoxWidget : PdfFieldWidget
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfListBoxWidget" /> class.
		/// </summary>
		public PdfListBoxWidget()
		{
		}

		internal PdfListBoxWidget(PdfCosDictionary dictionary)
			: base(dictionary)
		{
		}

		internal PdfListBoxField ListField => Field as PdfListBoxField;

		internal override void CreateAppearance()
		{
			if (AnnotationRectangle.IsEmpty)
			{
				return;
			}
			PdfStandardRectangle storedRect = AnnotationRectangle;

			double width = storedRect.Width;
			double height = storedRect.Height;

			int angle = Rotation;

			// At a quarter turn the form is drawn unrotated and then turned by the matrix, so its
			// box must use the rectangle's sides swapped.
			if (angle == 90 || angle == 270 || angle == -90 || angle == -270)
			{
				double buffer = width;
				width = height;
				height = buffer;
			}

			NormalAppearance = new PdfAnnotationAppearance(width, height);
			NormalAppearance.Graphics.ClearContent();

			PdfCosArray matrix = GetRotationMatrix();

			appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

			DrawBackground(appearance);

			// The returned insets are used below as left, bottom, right and top, in that index
			// order.
			double[] borderWidth = InsertDisk(appearance, false);

			ContentStreamWriter.Rectangle(appearance.Graphics.ContentStream.InternalStream, borderWidth[0], borderWidth[1], width - borderWidth[0] - borderWidth[2],
				height - borderWidth[1] - borderWidth[3], 0.0);

			// Clipping to the inner box keeps highlight and text from painting over the border.
			ContentStreamWriter.ClipNonZero(appearance.Graphics.ContentStream.InternalStream);

			if (Font == null)
				return;

			PdfCosDictionary dr = AnnotationDictionary[PdfNames.DR] as PdfCosDictionary;
			if (dr == null)
			{
				dr = new PdfCosDictionary();
				AnnotationDictionary[PdfNames.DR] = dr;
			}

			// A fresh font dictionary replaces any earlier DR font entries, so only the current
			// Font is listed.
			PdfCosDictionary drFont = new PdfCosDictionary();
			dr[PdfNames.Font] = drFont;
			drFont[Font.FontName] = Font.FontDictionary;

			string daStr = BuildDefaultAppearance(Font, TextColor);
			AnnotationDictionary[PdfNames.DA] = new PdfCosString(daStr);

			// The content's Tf operator names the font, so the stream's own resources must map
			// that name as well.
			PdfCosDictionary apResources = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			if (apResources == null)
			{
				apResources = new PdfCosDictionary();
				appearance.ContentStreamContainer[PdfNames.Resources] = apResources;
			}

			PdfCosDictionary apFont = apResources[PdfNames.Font] as PdfCosDictionary;
			if (apFont == null)
			{
				apFont = new PdfCosDictionary();
				apResources[PdfNames.Font] = apFont;
			}

			apFont[Font.FontName] = Font.FontDictionary;

			PdfCosArray apProcSet = new PdfCosArray();
			apProcSet.Add(PdfNames.PDF);
			apProcSet.Add(PdfNames.Text);
			apProcSet.Add(PdfNames.ImageC);
			apProcSet.Add(PdfNames.ImageB);
			apProcSet.Add(PdfNames.ImageI);
			apResources[PdfNames.ProcSet] = apProcSet;

			const double fontMultiplier = 1.2f;

			double fontHeight = Font.Size * fontMultiplier;
			// The first baseline sits one font size below the top inset; if the box is shorter
			// than that, it is pushed up to 1.
			double fontStartPosition = height - borderWidth[3] - Font.Size;

			if (fontStartPosition < 0.0)
				fontStartPosition = 1.0;

			// Truncating division: height 50, insets 1 and 1, size 10 gives fontHeight 12 and 48 /
			// 12 = 4 rows.
			int visibleItems = (int)((height - borderWidth[1] - borderWidth[3]) / fontHeight);

			int from = 0;
			int to = ListField.Items.Count - 1;

			// With 10 items, 4 visible rows and selection 6, rows 3..6 are drawn; with selection 2
			// or none, rows 0..3.
			if (visibleItems < ListField.Items.Count)
			{
				if (ListField.SelectedIndex != -1 && ListField.SelectedIndex >= visibleItems)
				{
					to = ListField.SelectedIndex;
					from = to - visibleItems + 1;
				}
				else
					to = visibleItems - 1;
			}

			PdfTokenWriter.WriteString(appearance.Graphics.ContentStream.InternalStream, "/Tx BMC\n");

			if (ListField.SelectedIndex != -1)
			{
				int pos = ListField.SelectedIndex - from;
				// pos is the selected row's place within the drawn window, so the bar moves down
				// one fontHeight per row.
				var selectionBoundsTop = height - borderWidth[3] * 2.0f - fontHeight - pos * fontHeight;

				PdfBrush highlightBrush = new PdfBrush(new PdfRgbColor(0, 0, 224));
				appearance.Graphics.DrawRectangle(highlightBrush, 0, selectionBoundsTop, width, fontHeight);
			}

			PdfTokenWriter.WriteString(appearance.Graphics.ContentStream.InternalStream, "BT\n");

			// Re-emitting the default appearance string inside BT sets the font and fill colour
			// for the item text.
			string acroForm = BuildDefaultAppearance(Font, TextColor);

			PdfTokenWriter.WriteString(appearance.Graphics.ContentStream.InternalStream, acroForm);
			PdfTokenWriter.WriteString(appearance.Graphics.ContentStream.InternalStream, "\n");

			double vert = fontStartPosition;
			double horiz = Math.Max(borderWidth[0] * 2.0f, 2.0f);

			for (int i = from; i <= to; ++i)
			{
				PdfTokenWriter.WriteNumbers(appearance.Graphics.ContentStream.InternalStream, new[] { horiz, vert });
				PdfTokenWriter.WriteString(appearance.Graphics.ContentStream.InternalStream, "Td\n");
				byte[] temp = Font.EncodePdfString(ListField.Items[i].Name);
				appearance.Graphics.ContentStream.InternalStream.Write(temp, 0, temp.Length);
				PdfTokenWriter.WriteString(appearance.Graphics.ContentStream.InternalStream, " Tj\n");
				// Td is relative to the previous line start, so after the first item each move is
				// only one line down.
				horiz = 0.0f;
				vert = -Font.Size * fontMultiplier;
			}

			PdfTokenWriter.WriteString(appearance.Graphics.ContentStream.InternalStream, "ET\nEMC\n");

			appearance.Graphics.CompressAndClose();
		}
	}
}
