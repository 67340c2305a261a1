/*
 * Builds typed operator objects from what the base content parser reports and passes each one, in
 * stream order, to the page transform given at construction. HandleOperator is the entry point.
 * The start of an inline image makes it read the image dictionary and raw data straight from the
 * stream. Any other operator is checked by IsValidOperator and then mapped by CreateOperator.
 * Numeric operands come in an array whose first slot holds their count, so values start at index
 * 1, while names, strings, arrays and dictionaries come in a separate list. Do operators are split
 * into image and form operators by looking the name up in the resources of the container being
 * parsed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Transforms;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Turns a content stream into operator objects, each with its operands, and hands them one by
    /// one to a page transform. Context is the container (page, form or pattern) whose stream is
    /// parsed; it tells image XObjects from form XObjects.
    /// </summary>
    internal class PageTransformParser : PdfContentParser
    {
        /// <summary>
        /// Receives every operator built here; it is set once, in the constructor.
        /// </summary>
        private PdfPageTransform transform;

        internal PageTransformParser(PdfPageTransform transform)
        {
            this.transform = transform;
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            PdfContentStreamOperator contentOperator = null;
            // An operator that fails IsValidOperator leaves contentOperator null and is dropped
            // without notice. The inline image branch skips that check and always produces an
            // operator.
            if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Must run at once, because the image dictionary and data are read straight from
                // the stream and must be consumed before normal parsing goes on.
                contentOperator = ReadInlineImage();
            }
            else if (IsValidOperator(op, doubleOperands, objectOperands))
            {
                contentOperator = CreateOperator(op, doubleOperands, objectOperands);
            }

            if (contentOperator != null)
            {
                transform.ProcessOperator(contentOperator);
            }
        }

        /// <summary>
        /// d[0] is the count of numeric operands and d[1] onward are the values, so a six-number cm
        /// reads d[1] to d[6]. o holds the other operands in order.
        /// </summary>
        private PdfContentStreamOperator CreateOperator(PdfContentStreamOperatorType op, double[] d, List<PdfCosObject> o)
        {
            // The first object operand as a name. It is null when there is no object operand or
            // the first one is of another type.
            PdfCosName name = o.Count > 0 ? o[0] as PdfCosName : null;

            switch (op)
            {
                case PdfContentStreamOperatorType.BeginMarkedContent:
                    return new PdfBeginMarkedContentOperator(name);
                case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
                    // The property list is passed on as the raw second object, whatever its type,
                    // or as null when there is none.
                    return new PdfBeginMarkedContentPropertyListOperator(name, o.Count > 1 ? o[1] : null);
                case PdfContentStreamOperatorType.DefineMarkedContent:
                    return new PdfDefineMarkedContentOperator(name);
                case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
                    return new PdfDefineMarkedContentPropertyListOperator(name, o.Count > 1 ? o[1] : null);
                case PdfContentStreamOperatorType.CCurveTo:
                    return new PdfCCurveToOperator(d[1], d[2], d[3], d[4], d[5], d[6]);
                case PdfContentStreamOperatorType.VCurveTo:
                    return new PdfVCurveToOperator(d[1], d[2], d[3], d[4]);
                case PdfContentStreamOperatorType.YCurveTo:
                    return new PdfYCurveToOperator(d[1], d[2], d[3], d[4]);
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    return new PdfConcatenateMatrixOperator(d[1], d[2], d[3], d[4], d[5], d[6]);
                case PdfContentStreamOperatorType.LineTo:
                    return new PdfLineToOperator(d[1], d[2]);
                case PdfContentStreamOperatorType.MoveTo:
                    return new PdfMoveToOperator(d[1], d[2]);
                case PdfContentStreamOperatorType.Rectangle:
                    return new PdfRectangleOperator(d[1], d[2], d[3], d[4]);
                case PdfContentStreamOperatorType.SetFillColorSpace:
                    return new PdfSetFillColorSpaceOperator(name);
                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    return new PdfSetStrokeColorSpaceOperator(name);
                case PdfContentStreamOperatorType.SetFillColor:
                    // sc and SC take any number of colour components, so the whole numeric list is
                    // copied out rather than indexed.
                    return new PdfSetFillColorOperator(Numbers(d));
                case PdfContentStreamOperatorType.SetStrokeColor:
                    return new PdfSetStrokeColorOperator(Numbers(d));
                case PdfContentStreamOperatorType.SetFillColorN:
                    return new PdfSetFillColorNOperator(Numbers(d), name);
                case PdfContentStreamOperatorType.SetStrokeColorN:
                    return new PdfSetStrokeColorNOperator(Numbers(d), name);
                case PdfContentStreamOperatorType.SetGrayFill:
                    return new PdfSetGrayFillOperator(d[1]);
                case PdfContentStreamOperatorType.SetGrayStroke:
                    return new PdfSetGrayStrokeOperator(d[1]);
                case PdfContentStreamOperatorType.SetRgbFill:
                    return new PdfSetRgbFillOperator(d[1], d[2], d[3]);
                case PdfContentStreamOperatorType.SetRgbStroke:
                    return new PdfSetRgbStrokeOperator(d[1], d[2], d[3]);
                case PdfContentStreamOperatorType.SetCmykFill:
                    return new PdfSetCmykFillOperator(d[1], d[2], d[3], d[4]);
                case PdfContentStreamOperatorType.SetCmykStroke:
                    return new PdfSetCmykStrokeOperator(d[1], d[2], d[3], d[4]);
                case PdfContentStreamOperatorType.SetLineDashPattern:
                    {
                        PdfCosArray dashArray = o.Count > 0 ? o[0] as PdfCosArray : null;
                        // The dash array is the first object operand, and a missing one becomes an
                        // empty array. The phase is the first number, or 0 when d[0] reports no
                        // numbers. For [3 2] 1 d, o[0] is [3 2] and d is {1, 1}, which gives
                        // dashes {3, 2} and phase 1.
                        return new PdfSetLineDashPatternOperator(dashArray != null ? dashArray.ToDoubleArray() : new double[0], d[0] > 0 ? d[1] : 0);
                    }
                case PdfContentStreamOperatorType.SetLineWidth:
                    return new PdfSetLineWidthOperator(d[1]);
                case PdfContentStreamOperatorType.SetLineCap:
                    // The operand is truncated toward zero before the enum cast, so 1.9 gives 1.
                    return new PdfSetLineCapOperator((PdfLineCap)(int)d[1]);
                case PdfContentStreamOperatorType.SetLineJoin:
                    return new PdfSetLineJoinOperator((PdfLineJoin)(int)d[1]);
                case PdfContentStreamOperatorType.SetMiterLimit:
                    return new PdfSetMiterLimitOperator(d[1]);
                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                    return new PdfSetFlatnessToleranceOperator(d[1]);
                case PdfContentStreamOperatorType.SetRenderingIntent:
                    return new PdfSetRenderingIntentOperator(name);
                case PdfContentStreamOperatorType.SetGraphicsState:
                    return new PdfSetGraphicsStateOperator(name);
                case PdfContentStreamOperatorType.SetShading:
                    return new PdfSetShadingOperator(name);
                case PdfContentStreamOperatorType.SetType3GlyphWidth:
                    return new PdfSetType3GlyphWidthOperator(d[1], d[2]);
                case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
                    return new PdfSetType3GlyphWidthAndBoundingBoxOperator(d[1], d[2], d[3], d[4], d[5], d[6]);
                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    return new PdfSetCharacterSpacingOperator(d[1]);
                case PdfContentStreamOperatorType.SetWordSpacing:
                    return new PdfSetWordSpacingOperator(d[1]);
                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    return new PdfSetTextHorizontalScalingOperator(d[1]);
                case PdfContentStreamOperatorType.SetTextLeading:
                    return new PdfSetTextLeadingOperator(d[1]);
                case PdfContentStreamOperatorType.SetTextRendering:
                    return new PdfSetTextRenderingOperator((int)d[1]);
                case PdfContentStreamOperatorType.SetTextRise:
                    return new PdfSetTextRiseOperator(d[1]);
                case PdfContentStreamOperatorType.SetTextMatrix:
                    return new PdfSetTextMatrixOperator(d[1], d[2], d[3], d[4], d[5], d[6]);
                case PdfContentStreamOperatorType.MoveTextPosition:
                    return new PdfMoveTextPositionOperator(d[1], d[2]);
                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    return new PdfMoveTextPositionSetLeadingOperator(d[1], d[2]);
                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    return new PdfSetTextFontAndSizeOperator(name, d[1]);
                case PdfContentStreamOperatorType.ShowText:
                    return new PdfShowTextOperator(o[0] as PdfCosString);
                case PdfContentStreamOperatorType.ShowText2:
                    return new PdfShowText2Operator(o[0] as PdfCosArray);
                case PdfContentStreamOperatorType.ShowText3:
                    return new PdfShowText3Operator(o[0] as PdfCosString);
                case PdfContentStreamOperatorType.ShowText4:
                    return new PdfShowText4Operator(o[0] as PdfCosString, d[1], d[2]);
                case PdfContentStreamOperatorType.DisplayXObject:
                    {
                        PdfCosStream xObject = FindXObject(name);
                        // Only a stream whose /Subtype is /Image becomes an image operator. A
                        // form, any other subtype or a name that could not be found all give a
                        // form operator that carries just the name.
                        if (xObject != null && xObject.GetString("/Subtype", "") == "/Image")
                        {
                            return new PdfDisplayImageXObjectOperator(name, xObject);
                        }
                        return new PdfDisplayFormXObjectOperator(name);
                    }
                default:
                    // Operators without operands: painting, clipping, text objects, state stack,
                    // compatibility sections.
                    return new PdfContentStreamOperator(op);
            }
        }

        /// <summary>
        /// context comes from the base class. When it is not a PdfContentStreamContainer there are
        /// no resources to search, and the result is null.
        /// </summary>
        private PdfCosStream FindXObject(PdfCosName name)
        {
            PdfContentStreamContainer container = context as PdfContentStreamContainer;
            return container != null ? FindXObjectInResources(container.ContentStreamContainer, name) : null;
        }

        /// <summary>
        /// Copies the values out of the count-prefixed array. d = {3, 0.2, 0.4, 0.6} gives {0.2,
        /// 0.4, 0.6}, and d = {0} gives an empty array.
        /// </summary>
        private static double[] Numbers(double[] d)
        {
            double[] numbers = new double[(int)d[0]];
            Array.Copy(d, 1, numbers, 0, numbers.Length);
            return numbers;
        }

        /// <summary>
        /// Reads an inline image (BI dictionary ID data EI, ISO 32000-1, 8.9.7); the data ends at
        /// an EI between white space or delimiters.
        /// </summary>
        private PdfContentStreamOperator ReadInlineImage()
        {
            PdfCosDictionary imageDictionary = reasonHandle.ReadDictionary(workBuffer, 0, 0);
            PdfStream input = reasonHandle.Stream;

            // Consumes the single white-space byte after ID. A CR followed at once by LF counts as
            // one separator, so the LF does not end up in the data.
            int nextByte = input.ReadByte();
            if (nextByte == '\r' && input.Peek() == '\n')
            {
                input.ReadByte();
            }

            MemoryStream data = new MemoryStream();
            // previous starts as a space, so the first data byte is judged as if white space came
            // before it.
            int previous = ' ';
            nextByte = input.ReadByte();
            // If the stream ends before a true EI is found, every byte read so far becomes the
            // image data.
            while (nextByte != -1)
            {
                if (nextByte == 'E' && input.Peek() == 'I' && PdfCharacterClassifier.IsDelimiter(previous))
                {
                    input.ReadByte();
                    if (PdfCharacterClassifier.IsDelimiter(input.Peek()))
                    {
                        // The EI is consumed and kept out of the data, and parsing goes on after
                        // it.
                        break;
                    }
                    // This was not the end after all. E is written here, and I, already read, goes
                    // through the normal write below, so it also becomes previous. For data " EIx"
                    // both letters are kept and scanning goes on at x.
                    data.WriteByte((byte)'E');
                    nextByte = 'I';
                }
                data.WriteByte((byte)nextByte);
                previous = nextByte;
                nextByte = input.ReadByte();
            }

            byte[] bytes = data.ToArray();
            int length = bytes.Length;
            // The white space before EI separates it from the data.
            if (length > 0 && ParserUtils.IsWhiteSpace(bytes[length - 1]))
            {
                // Only one trailing white-space byte is dropped, so data "AB\n\n" before EI yields
                // "AB\n".
                length--;
            }
            Array.Resize(ref bytes, length);

            // The dictionary goes out with the raw bytes as read; no filter is applied here.
            return new PdfBeginImageDataOperator(imageDictionary, bytes);
        }
    }
}
