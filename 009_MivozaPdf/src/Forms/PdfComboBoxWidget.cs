/*
 * Draws the normal appearance stream of a combo box widget: a box sized to the annotation
 * rectangle with background and border, clipped to its inner area, plus the selected item's text.
 * CreateAppearance reads the owning field through ComboBoxField. An empty rectangle produces no
 * appearance at all. A missing font or an empty selection stops after the box is drawn. Before
 * writing text, the method records the font in the widget's /DR and /DA and in the appearance
 * stream's own resources.
 */
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;
using System;

namespace Mivoza.Pdf.Forms
{
	/// <summary>
	/// Represents PDF form combo box widget annotation.
	/// </summary>
    public class PdfComboBoxWidget : PdfFieldWidget
    {
		/// <summary>
        /// Initializes a new instance of the PdfComboBoxWidget class.
		/// </summary>
        public PdfComboBoxWidget()
            : base()
        {
        }

        internal PdfComboBoxWidget(PdfCosDictionary dictionary)
            : base(dictionary)
        {
        }

        internal PdfComboBoxField ComboBoxField
        {
            get
            {
                return Field as PdfComboBoxField;
            }
        }

        internal override void CreateAppearance()
        {
            if (AnnotationRectangle.IsEmpty)
			{
				return;
			}

            PdfStandardRectangle bbox = AnnotationRectangle;

            // For quarter turns the form is drawn unrotated and turned by the matrix, so width and
            // height swap. A 100 by 20 rectangle at rotation 90 gives a 20 by 100 form.
            int rot = Rotation;

            double width = bbox.Width;
            double height = bbox.Height;

            switch (rot)
            {
                case 90:
                case 270:
                case -90:
                case -270:
                    {
                        double sw = width;
                        width = height;
                        height = sw;
                        break;
                    }
            }

            NormalAppearance = new PdfAnnotationAppearance(width, height);

            NormalAppearance.Graphics.ClearContent();

            PdfCosArray matrix = GetRotationMatrix();
            appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

            DrawBackground(appearance);

            // The returned insets are used as left, bottom, right and top. The clip below keeps
            // all text inside them.
            double[] margin = InsertDisk(appearance, false);

            ContentStreamWriter.Rectangle(appearance.Graphics.ContentStream.InternalStream, margin[0], margin[1], width - margin[0] - margin[2], height - margin[1] - margin[3], 0);
            ContentStreamWriter.ClipNonZero(appearance.Graphics.ContentStream.InternalStream);

            if (Font != null)
            {
                // With nothing selected there is no text, so the method returns with only the
                // background and border drawn.
                if (ComboBoxField.SelectedIndex == -1)
                {
					return;
				}

                PdfCosDictionary dr = (AnnotationDictionary[PdfNames.DR]) as PdfCosDictionary;
                if (dr == null)
				{
					dr = new PdfCosDictionary();
					AnnotationDictionary[PdfNames.DR] = dr;
				}

                // A new font dictionary replaces any existing /Font in /DR, so afterwards it lists
                // only this font.
                PdfCosDictionary fontDR = new PdfCosDictionary();
                dr[PdfNames.Font] = fontDR;
                fontDR[Font.FontName] = Font.FontDictionary;

                string drVariableMap = BuildDefaultAppearance(Font, TextColor);
                AnnotationDictionary[PdfNames.DA] = new PdfCosString(drVariableMap);

                // Unlike /DR, the stream's own resource font dictionary is reused when present,
                // and the font is added to it.
                PdfCosDictionary r = (appearance.ContentStreamContainer[PdfNames.Resources]) as PdfCosDictionary;

                if (r == null)
				{
					r = new PdfCosDictionary();
					appearance.ContentStreamContainer[PdfNames.Resources] = r;
				}

                PdfCosDictionary fr = ((r[PdfNames.Font]) as PdfCosDictionary);

                if (fr == null)
				{
					fr = new PdfCosDictionary();
					r[PdfNames.Font] = fr;
				}

                fr[Font.FontName] = Font.FontDictionary;
                PdfCosArray procSet = new PdfCosArray();
                procSet.Add(PdfNames.PDF);
                procSet.Add(PdfNames.Text);
                procSet.Add(PdfNames.ImageC);
                procSet.Add(PdfNames.ImageB);
                procSet.Add(PdfNames.ImageI);
                r[PdfNames.ProcSet] = procSet;

                // The text is wrapped in a /Tx marked-content sequence.
                PdfTokenWriter.WriteString(appearance.Graphics.ContentStream.InternalStream, "/Tx BMC\nBT\n");

                string var = BuildDefaultAppearance(Font, TextColor);
                

                // Size 0 means auto size in the /DA string written above. The content stream needs
                // a real size, so 10 is used only for this text and 0 is then restored.
                if (Font.Size == 0)
                {
                    Font.Size = 10;
                    var = BuildDefaultAppearance(Font, TextColor);
                    Font.Size = 0;
                }

                PdfTokenWriter.WriteString(appearance.Graphics.ContentStream.InternalStream, var);
                PdfTokenWriter.WriteString(appearance.Graphics.ContentStream.InternalStream, "\n");

                // Centres the ascent vertically: a height of 20 and a scaled ascent of 8 give 6. A
                // font taller than the box would give a negative value, which is replaced by 1.
                double translateY = (height - Font.ScaledAscent) / 2.0;

                if (translateY < 0)
                {
                    translateY = 1;
                }

				// The left indent is twice the left inset, but at least 2. An inset of 1 gives 2
				// and an inset of 3 gives 6.
				double translateX = Math.Max(margin[0] * 2.0, 2.0);

                PdfTokenWriter.WriteNumbers(appearance.Graphics.ContentStream.InternalStream, new double[] { translateX, translateY });
                PdfTokenWriter.WriteString(appearance.Graphics.ContentStream.InternalStream, "Td\n");
                // The font encodes the selected item's name, and the bytes are written raw before
                // the Tj operator.
                byte[] txt = Font.EncodePdfString(ComboBoxField.SelectedItem.Name);
                appearance.Graphics.ContentStream.InternalStream.Write(txt, 0, txt.Length);

                PdfTokenWriter.WriteString(appearance.Graphics.ContentStream.InternalStream, " Tj\n");
                PdfTokenWriter.WriteString(appearance.Graphics.ContentStream.InternalStream, "ET\nEMC\n");

                appearance.Graphics.CompressAndClose();
            }
        }
    }
}
