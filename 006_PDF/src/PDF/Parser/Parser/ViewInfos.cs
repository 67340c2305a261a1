/*
 * Copies a PDF stream into MemStream and looks for the first page holding a field with the given
 * name, ignoring case and outer spaces. It draws a green box over each of that field's widgets and
 * records the page, field name and widget corners. The annotated document is then saved back into
 * MemStream for display. When no field matches, the document is re-saved unchanged and page 0 with
 * zero points remains.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using BraneRa;
using PDF.Parser.Configs;
using Mivoza.Pdf;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering;

namespace PDF.Parser.Parser
{
    public class ViewInfos
    {
        public MemoryStream MemStream { get; } = new MemoryStream();

        public string Field;
        public int Page;
        public Point PointEnd;
        public Point PointStart;

        public ViewInfos(Stream fileStream, string fieldname)
        {
            // The source is rewound so the whole stream is copied. Its current position does not
            // matter.
            fileStream.Position = 0;
            fileStream.CopyTo(MemStream);
            MemStream.Position = 0;

            Page = 0;
            PointStart = new Point(0, 0);
            PointEnd = new Point(0, 0);

            try
            {
                PdfFixedDocument doc = new PdfFixedDocument(MemStream);

                PdfField field = null;
                PdfPage pg = null;

                if (!string.IsNullOrEmpty(fieldname))
                {
                    for (int i = 0; i < doc.Pages.Count; i++)
                    {
                        pg = doc.Pages[i];
                        // " name " matches "NAME". The first page with a match wins.
                        field = pg.Fields.FirstOrDefault(p => p.Name.ToUpper().Trim().Equals(fieldname.ToUpper().Trim()));
                        if (field != null)
                        {
                            Page = i;
                            break;
                        }
                    }
                }

                if (field?.Widgets != null)
                {
                    if (field.Widgets.Count > 0)
                    {
                        foreach (var widget in field.Widgets)
                        {
                            CreateBoxAnnotation(widget.VisualRectangle, new PdfRgbColor(0, 255, 0), "", pg);
                            // The points are overwritten for each widget, so they end up
                            // describing the last one, truncated to whole numbers.
                            PointStart = new Point((int)widget.VisualRectangle.Left, (int)widget.VisualRectangle.Top);
                            // For Left 100, Top 50, Width 80 and Height 20, the points are
                            // (100,50) and (180,70).
                            PointEnd = new Point((int)(widget.VisualRectangle.Left + widget.VisualRectangle.Width), (int)(widget.VisualRectangle.Top + widget.VisualRectangle.Height));
                            Field = field.Name;
                        }
                    }
                }

                // The document was opened over MemStream, so it is saved to a separate stream
                // first and then copied over the truncated MemStream.
                using (var saved = new MemoryStream())
                {
                    doc.Save(saved);
                    MemStream.SetLength(0);
                    saved.Position = 0;
                    saved.CopyTo(MemStream);
                }
                MemStream.Position = 0;
            }
            catch (Exception ex)
            {
                // Errors are logged. Page and points keep whatever was set before the failure.
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        private void CreateBoxAnnotation(PdfVisualRectangle pvr, PdfRgbColor rgb, string text, PdfPage page)
        {
            // Border and interior share one colour, and the border is 3 wide.
            var square = new PdfSquareAnnotation { Author = "Beldadex", Contents = text };
            square.BorderColor = rgb;
            square.BorderWidth = 3;
            square.InteriorColor = rgb;
            square.VisualRectangle = pvr;

            page.Annotations.Add(square);
        }
    }
}
