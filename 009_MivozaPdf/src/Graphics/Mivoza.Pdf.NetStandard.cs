/*
 * Writes PDF content-stream operators and models an extended graphics state dictionary.
 * PdfContentStream wraps a PdfGraphics and writes each operator straight into
 * graphics.ContentStream.InternalStream, keeping no buffer of its own, so the output order is the
 * call order. It checks no nesting, so callers must pair BT/ET, q/Q, BMC or BDC with EMC, BX/EX
 * and BI/ID/EI themselves. Fonts, color spaces, XObjects, patterns, shadings and graphics states
 * are written under the name the graphics container returns for them. PdfExtendedGraphicState
 * wraps a COS dictionary and maps overprint, blend mode and alpha to and from its entries.
 */
namespace Mivoza.Pdf.Graphics
{
    using Mivoza.Pdf.Core.Cos;
    using Mivoza.Pdf.Graphics.Operators;
    using Mivoza.Pdf.Graphics.Text;
    using Mivoza.Pdf.NetStandard;
    using System;

    /// <summary>
    /// Thin writer over one PdfGraphics: operands are written first, then the operator keyword,
    /// matching PDF postfix syntax, and every keyword string ends in a space so the next token
    /// stays separate.
    /// </summary>
    public class PdfContentStream
    {
        /// <summary>
        /// Set once in the constructor and never null afterwards; every method reaches the output
        /// stream and the resource container through it.
        /// </summary>
        private PdfGraphics graphics;

        /// <summary>
        /// Rejects a null graphics up front, so later methods can dereference the field without
        /// checks.
        /// </summary>
        public PdfContentStream(PdfGraphics graphics)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            this.graphics = graphics;
        }

        /// <summary>
        /// Raw byte output with no separator added; the caller must supply any whitespace between
        /// tokens.
        /// </summary>
        public void WriteByte(byte b)
        {
            this.graphics.ContentStream.InternalStream.WriteByte(b);
        }

        /// <summary>
        /// Validates the buffer, then delegates to the offset/count overload with the whole array.
        /// </summary>
        public void WriteBytes(byte[] buffer)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            this.WriteBytes(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Lets a prebuilt operator object serialize itself into the same stream, so its output
        /// interleaves with the direct methods in call order.
        /// </summary>
        public void AddOperator(PdfContentStreamOperator op)
        {
            op.WriteTo(this.graphics.ContentStream.InternalStream);
        }

        /// <summary>
        /// Delegates to PdfGraphics.ClearContent, so the effect on content already written is
        /// decided there.
        /// </summary>
        public void Clear()
        {
            this.graphics.ClearContent();
        }

        /// <summary>
        /// These two delegate to the graphics container; the coordinate changes they make are the
        /// container's.
        /// </summary>
        public void ResetPdfCoordinateSystem()
        {
            this.graphics.Container.ResetPdfCoordinateSystem();
        }

        public void RestoreVisualCoordinateSystem()
        {
            this.graphics.Container.RestoreVisualCoordinateSystem();
        }

        /// <summary>
        /// Writes count bytes from offset as-is; bounds checking is left to the underlying stream.
        /// </summary>
        public void WriteBytes(byte[] buffer, int offset, int count)
        {
            this.graphics.ContentStream.InternalStream.Write(buffer, offset, count);
        }

        /// <summary>
        /// Closes, fills and strokes the path: "b " for non-zero winding, "b* " (even-odd) for any
        /// other fill mode.
        /// </summary>
        public void CloseFillNonZeroStroke(PdfFillMode fillMode)
        {
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, fillMode == PdfFillMode.NonZeroWinding ? "b " : "b* ");
        }

        /// <summary>
        /// Fills and strokes without closing the path: "B " for non-zero winding, "B* " otherwise.
        /// </summary>
        public void FillNonZeroStroke(PdfFillMode fillMode)
        {
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, fillMode == PdfFillMode.NonZeroWinding ? "B " : "B* ");
        }

        /// <summary>
        /// Emits "tag properties BDC", where properties is either an inline dictionary or a name.
        /// Nulls are rejected, and any other object type throws before anything is written, so no
        /// partial operator reaches the stream.
        /// </summary>
        public void BeginMarkedContentWithPropertyList(PdfCosName tag, PdfCosObject properties)
        {
            if (tag == null)
            {
                throw new System.ArgumentNullException("tag");
            }

            if (properties == null)
            {
                throw new System.ArgumentNullException("properties");
            }

            if (properties.Type != PdfCosObjectType.Name && properties.Type != PdfCosObjectType.Dictionary)
            {
                throw new System.ArgumentOutOfRangeException("properties", "properties must be either a dictionary or a name object.");
            }

            // Builds a SaveContext over the same internal stream, so the COS objects serialize
            // directly into the content in order.
            SaveContext writer = new SaveContext(0, this.graphics.ContentStream.InternalStream, new PassThroughSecurityHandler(), false);

            tag.Save(writer, 0);
            properties.Save(writer, 0);

            // The leading space keeps BDC from running into the last serialized token of the
            // property list.
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, " BDC ");
        }

        /// <summary>
        /// Starts an inline image; the caller writes the image dictionary entries, then
        /// BeginInlineImageData, the data and EndInlineImage.
        /// </summary>
        public void BeginInlineImage()
        {
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "BI ");
        }

        /// <summary>
        /// Escapes the tag value with PdfSyntax.EscapeName before writing, so the name is written
        /// in escaped form, then follows it with the operator.
        /// </summary>
        public void BeginMarkedContent(PdfCosName tag)
        {
            if (tag == null)
            {
                throw new System.ArgumentNullException("tag");
            }

            string tagName = tag.Value;
            tagName = PdfSyntax.EscapeName(tagName, true);

            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, tagName + " BMC ");
        }

        /// <summary>
        /// Opens a text object; the text-state and text-showing methods below belong between this
        /// and EndText.
        /// </summary>
        public void BeginText()
        {
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "BT ");
        }

        /// <summary>
        /// Starts a BX/EX compatibility section; EndCompatibilitySection must close it.
        /// </summary>
        public void BeginCompatibilitySection()
        {
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "BX ");
        }

        /// <summary>
        /// Full cubic Bezier: two control points then the end point, six operands in x/y order.
        /// </summary>
        public void CCurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { x1, y1, x2, y2, x3, y3 });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "c ");
        }

        /// <summary>
        /// Concatenates (a b c d e f) onto the current transformation matrix; it multiplies rather
        /// than replaces, so q/Q are needed to undo it.
        /// </summary>
        public void ConcatenateMatrix(double a, double b, double c, double d, double e, double f)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { a, b, c, d, e, f });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "cm ");
        }

        /// <summary>
        /// Looks up the container's name for the color space and writes "name cs" for the fill
        /// side; SetStrokeColorSpace writes "CS" for stroking.
        /// </summary>
        public void SetFillColorSpace(PdfColorSpace colorSpace)
        {
            if (colorSpace == null)
            {
                throw new ArgumentNullException("colorSpace");
            }

            string name = this.graphics.Container.GetColorSpaceName(colorSpace);

            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, name + " cs ");
        }

        public void SetStrokeColorSpace(PdfColorSpace colorSpace)
        {
            if (colorSpace == null)
            {
                throw new ArgumentNullException("colorSpace");
            }

            string name = this.graphics.Container.GetColorSpaceName(colorSpace);

            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, name + " CS ");
        }

        /// <summary>
        /// Writes the dash array in brackets, then the phase, then "d". A null or empty pattern
        /// writes an empty array, which gives a solid line.
        /// </summary>
        public void SetLineDashPattern(double dashPhase, double[] dashPattern)
        {
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "[");

            if (dashPattern != null && dashPattern.Length != 0)
            {
                PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, dashPattern);
            }

            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "]");
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { dashPhase });

            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "d ");
        }

        /// <summary>
        /// Writes "name Do" with the name the container returns for the image's dictionary;
        /// ShowFormXObject does the same for a form.
        /// </summary>
        public void ShowImage(PdfImage image)
        {
            string name = this.graphics.Container.GetXObjectName(image.CosDictionary);

            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, name + " Do ");
        }

        public void ShowFormXObject(PdfFormXObject xObject)
        {
            string name = this.graphics.Container.GetXObjectName(xObject.CosDictionary);

            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, name + " Do ");
        }

        /// <summary>
        /// Same validation and serialization as BeginMarkedContentWithPropertyList, but emits the
        /// single marked point operator DP, which needs no EMC.
        /// </summary>
        public void DefineMarkedContentPointWithPropertyList(PdfCosName tag, PdfCosObject properties)
        {
            if (tag == null)
            {
                throw new System.ArgumentNullException("tag");
            }

            if (properties == null)
            {
                throw new System.ArgumentNullException("properties");
            }

            if (properties.Type != PdfCosObjectType.Name && properties.Type != PdfCosObjectType.Dictionary)
            {
                throw new System.ArgumentOutOfRangeException("properties", "properties must be either a dictionary or a name object.");
            }

            SaveContext writer = new SaveContext(0, this.graphics.ContentStream.InternalStream, new PassThroughSecurityHandler(), false);

            tag.Save(writer, 0);
            properties.Save(writer, 0);

            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, " DP ");
        }

        public void EndInlineImage()
        {
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "EI ");
        }

        /// <summary>
        /// Closes the latest BMC or BDC section; nothing here tracks whether one is open.
        /// </summary>
        public void EndMarkedContent()
        {
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "EMC ");
        }

        public void EndText()
        {
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "ET ");
        }

        public void EndCompatibilitySection()
        {
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "EX ");
        }

        /// <summary>
        /// Fills the path: "f " for non-zero winding, "f* " (even-odd) for any other mode.
        /// </summary>
        public void FillPath(PdfFillMode fillMode)
        {
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, fillMode == PdfFillMode.NonZeroWinding ? "f " : "f* ");
        }

        /// <summary>
        /// Clamps the gray level into [0, 1] before writing, e.g. 1.5 becomes 1.0 and -0.2 becomes
        /// 0.0; SetGrayStrokeColor clamps the same way for "G".
        /// </summary>
        public void SetGrayFillColor(double g)
        {
            g = g < 0.0 ? 0.0 : g > 1.0 ? 1.0 : g;
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { g });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "g ");
        }

        public void SetGrayStrokeColor(double g)
        {
            g = g < 0.0 ? 0.0 : g > 1.0 ? 1.0 : g;
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { g });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "G ");
        }

        /// <summary>
        /// Writes "name gs" with the name the container returns for gs; the state object is passed
        /// on without a null check here.
        /// </summary>
        public void SetExtendedGraphicsState(PdfExtendedGraphicState gs)
        {
            string txt = this.graphics.Container.GetExtGStateName(gs);
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, txt + " gs ");
        }

        public void CloseSubpath()
        {
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "h ");
        }

        /// <summary>
        /// Clamps flatness into [0, 100], e.g. 250 is written as 100 and -3 as 0.
        /// </summary>
        public void SetFlatnessTolerance(double flatness)
        {
            flatness = flatness < 0.0 ? 0.0 : flatness > 100.0 ? 100.0 : flatness;
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { flatness });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "i ");
        }

        /// <summary>
        /// Switches from the inline image dictionary to its raw data; the data follows with
        /// WriteBytes and ends with EndInlineImage.
        /// </summary>
        public void BeginInlineImageData()
        {
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "ID ");
        }

        /// <summary>
        /// Writes the enum's integer value as the operand, so the enum values must match the PDF
        /// line join codes; SetLineCap relies on the same for "J".
        /// </summary>
        public void SetLineJoin(PdfLineJoin lineJoin)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { (int)lineJoin });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "j ");
        }

        public void SetLineCap(PdfLineCap lineCap)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { (int)lineCap });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "J ");
        }

        /// <summary>
        /// CMYK components are written unclamped, unlike the gray setters; the same holds for the
        /// RGB setters.
        /// </summary>
        public void SetCmykFillColor(double c, double m, double y, double k)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { c, m, y, k });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "k ");
        }

        public void SetCmykStrokeColor(double c, double m, double y, double k)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { c, m, y, k });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "K ");
        }

        public void LineTo(double x, double y)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { x, y });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "l ");
        }

        public void MoveTo(double x, double y)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { x, y });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "m ");
        }

        /// <summary>
        /// Written unclamped; the value is not checked against any range here.
        /// </summary>
        public void SetMiterLimit(double miterLimit)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { miterLimit });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "M ");
        }

        /// <summary>
        /// Writes an escaped tag name followed by MP, a marked point with no property list.
        /// </summary>
        public void DefineMarkedContentPoint(PdfCosName tag)
        {
            if (tag == null)
            {
                throw new System.ArgumentNullException("tag");
            }

            string tagName = tag.Value;
            tagName = PdfSyntax.EscapeName(tagName, true);

            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, tagName + " MP ");
        }

        /// <summary>
        /// Ends the path without painting it, the usual follow-up to SetClipPath so the clip takes
        /// effect without drawing.
        /// </summary>
        public void EndPath()
        {
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "n ");
        }

        /// <summary>
        /// Pushes the graphics state; each call needs a matching RestoreGraphicsState, which this
        /// class does not enforce.
        /// </summary>
        public void SaveGraphicsState()
        {
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "q ");
        }

        public void RestoreGraphicsState()
        {
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "Q ");
        }

        /// <summary>
        /// Appends a closed rectangle subpath with corner (x, y) and the given width and height.
        /// </summary>
        public void Rectangle(double x, double y, double width, double height)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { x, y, width, height });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "re ");
        }

        public void SetRgbFillColor(double r, double g, double b)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { r, g, b });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "rg ");
        }

        public void SetRgbStrokeColor(double r, double g, double b)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { r, g, b });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "RG ");
        }

        /// <summary>
        /// "s" closes and strokes; StrokePath's "S" strokes without closing.
        /// </summary>
        public void CloseAndStrokePath()
        {
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "s ");
        }

        public void StrokePath()
        {
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "S ");
        }

        /// <summary>
        /// Writes the components for the current fill color space then "sc"; the array length must
        /// match that space, as nothing here checks it.
        /// </summary>
        public void SetFillColor(double[] color)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, color);
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "sc ");
        }

        public void SetStrokeColor(double[] color)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, color);
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "SC ");
        }

        /// <summary>
        /// The two single-argument overloads pass null for the other argument to the combined
        /// overload.
        /// </summary>
        public void SetFillColorN(double[] color)
        {
            this.SetFillColorN(color, null);
        }

        public void SetFillColorN(PdfPattern pattern)
        {
            this.SetFillColorN(null, pattern);
        }

        /// <summary>
        /// Writes any components, then the pattern name if present, then "scn". Components only
        /// gives "c1 c2 c3 scn"; pattern only gives "name scn"; both give "c1 c2 c3 name scn", the
        /// form used for uncolored patterns; both null gives a bare "scn ".
        /// </summary>
        public void SetFillColorN(double[] color, PdfPattern pattern)
        {
            if (color != null)
            {
                PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, color);
            }

            if (pattern != null)
            {
                string name = this.graphics.Container.GetPatternName(pattern);

                PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, name + " ");
            }

            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "scn ");
        }

        public void SetStrokeColorN(double[] color)
        {
            this.SetStrokeColorN(color, null);
        }

        public void SetStrokeColorN(PdfPattern pattern)
        {
            this.SetStrokeColorN(null, pattern);
        }

        /// <summary>
        /// Stroking twin of SetFillColorN with the same write order, ending in "SCN".
        /// </summary>
        public void SetStrokeColorN(double[] color, PdfPattern pattern)
        {
            if (color != null)
            {
                PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, color);
            }

            if (pattern != null)
            {
                string name = this.graphics.Container.GetPatternName(pattern);

                PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, name + " ");
            }

            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "SCN ");
        }

        /// <summary>
        /// Rejects a null shading, then writes "name sh", painting the shading under the current
        /// clip.
        /// </summary>
        public void ShowShading(PdfShading sh)
        {
            if (sh == null)
            {
                throw new ArgumentNullException("sh");
            }

            string txt = this.graphics.Container.GetShadingName(sh);
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, txt + " sh ");
        }

        /// <summary>
        /// Moves to the next line using the current leading, so SetTextLeading or
        /// MoveTextPositionAndSetLeading should run first.
        /// </summary>
        public void MoveToStartOfNextTextLine()
        {
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "T* ");
        }

        public void SetCharacterSpacing(double characterSpacing)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { characterSpacing });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "Tc ");
        }

        /// <summary>
        /// Offsets from the start of the current line by (tx, ty).
        /// </summary>
        public void MoveTextPosition(double tx, double ty)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { tx, ty });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "Td ");
        }

        /// <summary>
        /// Moves like Td and also sets the leading to -ty, so a later T* repeats the same line
        /// step.
        /// </summary>
        public void MoveTextPositionAndSetLeading(double tx, double ty)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { tx, ty });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "TD ");
        }

        /// <summary>
        /// Writes the font's container name, the size, then "Tf".
        /// </summary>
        public void SetTextFontAndSize(PdfFont font, double size)
        {
            if (font == null)
            {
                throw new System.ArgumentNullException("font");
            }

            string name = this.graphics.Container.GetFontName(font);
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, name + " ");

            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { size });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "Tf ");
        }

        /// <summary>
        /// Serializes the string through a SaveContext over the same stream, then appends "Tj".
        /// </summary>
        public void ShowText(PdfCosBinaryString text)
        {
            if (text == null)
            {
                throw new System.ArgumentNullException("text");
            }

            SaveContext writer = new SaveContext(0, this.graphics.ContentStream.InternalStream, new PassThroughSecurityHandler(), false);

            text.Save(writer, 0);

            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "Tj ");
        }

        /// <summary>
        /// Serializes the array of strings and numeric adjustments as one COS array before "TJ".
        /// </summary>
        public void ShowTextArray(PdfCosArray textArray)
        {
            if (textArray == null)
            {
                throw new System.ArgumentNullException("textArray");
            }

            SaveContext writer = new SaveContext(0, this.graphics.ContentStream.InternalStream, new PassThroughSecurityHandler(), false);

            textArray.Save(writer, 0);

            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "TJ ");
        }

        public void SetTextLeading(double textLeading)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { textLeading });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "TL ");
        }

        /// <summary>
        /// Replaces both the text matrix and the line matrix with (a b c d e f), unlike
        /// ConcatenateMatrix, which multiplies.
        /// </summary>
        public void SetTextMatrix(double a, double b, double c, double d, double e, double f)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { a, b, c, d, e, f });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "Tm ");
        }

        /// <summary>
        /// Uses WriteInteger with a long array rather than WriteNumbers, so the mode is written
        /// through the integer path.
        /// </summary>
        public void SetTextRendering(PdfTextRenderingMode textRenderingMode)
        {
            PdfTokenWriter.WriteInteger(this.graphics.ContentStream.InternalStream, new long[] { (int)textRenderingMode });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "Tr ");
        }

        public void SetTextRise(double textRise)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { textRise });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "Ts ");
        }

        public void SetWordSpacing(double wordSpacing)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { wordSpacing });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "Tw ");
        }

        /// <summary>
        /// The value is written as given; in PDF the Tz operand is a percentage, so 100 means no
        /// scaling.
        /// </summary>
        public void SetTextHorizontalScaling(double horizontalScaling)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { horizontalScaling });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "Tz ");
        }

        /// <summary>
        /// "v" takes the current point as the first control point, so only the second control point
        /// and the end point are written.
        /// </summary>
        public void VCurveTo(double x2, double y2, double x3, double y3)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { x2, y2, x3, y3 });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "v ");
        }

        public void SetLineWidth(double lineWidth)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { lineWidth });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "w ");
        }

        /// <summary>
        /// Marks the current path as the clip for the next painting operator: "W " for non-zero
        /// winding, "W* " otherwise.
        /// </summary>
        public void SetClipPath(PdfFillMode fillMode)
        {
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, fillMode == PdfFillMode.NonZeroWinding ? "W " : "W* ");
        }

        /// <summary>
        /// "y" uses the end point as the second control point, so only the first control point and
        /// the end point are written.
        /// </summary>
        public void YCurveTo(double x1, double y1, double x3, double y3)
        {
            PdfTokenWriter.WriteNumbers(this.graphics.ContentStream.InternalStream, new double[] { x1, y1, x3, y3 });
            PdfTokenWriter.WriteString(this.graphics.ContentStream.InternalStream, "y ");
        }
    }
}

namespace Mivoza.Pdf.Graphics
{
    using Mivoza.Pdf.Core;
    using Mivoza.Pdf.Core.Cos;

    /// <summary>
    /// Wraps a COS dictionary container; each property reads or writes one dictionary entry
    /// directly, so changes show at once in CosDictionary.
    /// </summary>
    public class PdfExtendedGraphicState
    {
        private PdfCosDictionaryContainer dictionary;

        /// <summary>
        /// A new state gets /Type /ExtGState; the internal constructor below wraps an existing
        /// dictionary without adding that entry.
        /// </summary>
        public PdfExtendedGraphicState() : this(new PdfCosDictionaryContainer())
        {
            this.dictionary[PdfNames.Type] = PdfNames.ExtGState;
        }

        internal PdfExtendedGraphicState(PdfCosDictionaryContainer dictionary)
        {
            this.dictionary = dictionary;
        }

        /// <summary>
        /// Internal code can swap the wrapped dictionary, and CosDictionary then returns the new
        /// one.
        /// </summary>
        internal PdfCosDictionaryContainer DictionaryContainer
        {
            get { return this.dictionary; }
            set { this.dictionary = value; }
        }

        public PdfCosDictionary CosDictionary
        {
            get { return this.dictionary; }
        }

        /// <summary>
        /// The getter passes the key "/OP" and false to InsertDisk; the setter stores a COS boolean
        /// under PdfNames.OP.
        /// </summary>
        public bool StrokeOverprint
        {
            get { return this.dictionary.InsertDisk("/OP", false); }
            set { this.dictionary[PdfNames.OP] = new PdfCosBoolean(value); }
        }

        /// <summary>
        /// Same pattern for the lowercase /op entry, which controls fill overprint as distinct from
        /// stroke.
        /// </summary>
        public bool FillOverprint
        {
            get { return this.dictionary.InsertDisk("/op", false); }
            set { this.dictionary[PdfNames.op] = new PdfCosBoolean(value); }
        }

        /// <summary>
        /// The getter passes "/OPM" and 0 to EditMenu; the setter stores the integer unchecked as a
        /// COS number.
        /// </summary>
        public int OverprintMode
        {
            get { return this.dictionary.EditMenu("/OPM", 0); }
            set { this.dictionary[PdfNames.OPM] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// The getter passes "/BM" and "/None" to CleanPath and compares the result to each known
        /// blend name. Any name that matches none of them, "/None" included, yields
        /// PdfBlendMode.None.
        /// </summary>
        public PdfBlendMode BlendMode
        {
            get
            {
                PdfBlendMode blendMode = PdfBlendMode.None;
                string name = this.dictionary.CleanPath("/BM", "/None");

                if (name == "/Normal")
                {
                    blendMode = PdfBlendMode.Normal;
                }
                else if (name == "/Multiply")
                {
                    blendMode = PdfBlendMode.Multiply;
                }
                else if (name == "/Screen")
                {
                    blendMode = PdfBlendMode.Screen;
                }
                else if (name == "/Overlay")
                {
                    blendMode = PdfBlendMode.Overlay;
                }
                else if (name == "/Darken")
                {
                    blendMode = PdfBlendMode.Darken;
                }
                else if (name == "/Lighten")
                {
                    blendMode = PdfBlendMode.Lighten;
                }
                else if (name == "/ColorBurn")
                {
                    blendMode = PdfBlendMode.ColorBurn;
                }
                else if (name == "/ColorDodge")
                {
                    blendMode = PdfBlendMode.ColorDodge;
                }
                else if (name == "/HardLight")
                {
                    blendMode = PdfBlendMode.HardLight;
                }
                else if (name == "/SoftLight")
                {
                    blendMode = PdfBlendMode.SoftLight;
                }
                else if (name == "/Difference")
                {
                    blendMode = PdfBlendMode.Difference;
                }
                else if (name == "/Exclusion")
                {
                    blendMode = PdfBlendMode.Exclusion;
                }
                else if (name == "/Hue")
                {
                    blendMode = PdfBlendMode.Hue;
                }
                else if (name == "/Saturation")
                {
                    blendMode = PdfBlendMode.Saturation;
                }
                else if (name == "/Color")
                {
                    blendMode = PdfBlendMode.Color;
                }
                else if (name == "/Luminosity")
                {
                    blendMode = PdfBlendMode.Luminosity;
                }

                return blendMode;
            }

            // None assigns null to the /BM entry. Any other value is written as "/" plus the enum
            // member name, e.g. Multiply becomes "/Multiply", which the getter maps back to
            // Multiply.
            set
            {
                if (value == PdfBlendMode.None)
                {
                    this.dictionary[PdfNames.BM] = null;
                }
                else
                {
                    this.dictionary[PdfNames.BM] = new PdfCosName("/" + value.ToString());
                }
            }
        }

        /// <summary>
        /// The getter passes "/CA" and 1.0 to AttachTemplate.
        /// </summary>
        public double StrokeAlpha
        {
            get { return this.dictionary.AttachTemplate("/CA", 1.0); }

            // Exactly -1.0 assigns null to /CA and returns; other values are clamped into [0, 1].
            // For example -0.5 stores 0 while -1.0 clears the entry.
            set
            {
                if (value == -1.0)
                {
                    this.dictionary[PdfNames.CA] = null;
                    return;
                }

                if (value < 0.0)
                {
                    value = 0.0;
                }

                if (value > 1.0)
                {
                    value = 1.0;
                }

                this.dictionary[PdfNames.CA] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Fill twin of StrokeAlpha on the lowercase /ca key, with the same -1.0 case and [0, 1]
        /// clamping.
        /// </summary>
        public double FillAlpha
        {
            get { return this.dictionary.AttachTemplate("/ca", 1.0); }

            set
            {
                if (value == -1.0)
                {
                    this.dictionary[PdfNames.ca] = null;
                    return;
                }

                if (value < 0.0)
                {
                    value = 0.0;
                }

                if (value > 1.0)
                {
                    value = 1.0;
                }

                this.dictionary[PdfNames.ca] = new PdfCosNumber(value);
            }
        }
    }
}
