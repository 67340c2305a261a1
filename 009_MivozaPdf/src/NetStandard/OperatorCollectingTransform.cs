/*
 * Runs a content parse over a page that records every operator into a collection and writes
 * nothing back to the page. TransformContent follows the base run up to parsing. TransformOperator
 * appends each operator to the collection and forwards only form display operators. Only those are
 * therefore written to the scratch stream, and only they can start a nested run in
 * ProcessOperator.
 */
using System.Collections.Generic;
using Mivoza.Pdf.Transforms;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.NetStandard
{
    internal class OperatorCollectingTransform : PdfPageTransform
    {
        private PdfContentStreamOperatorCollection operators;

        internal OperatorCollectingTransform()
        {
            operators = new PdfContentStreamOperatorCollection();
        }

        internal PdfContentStreamOperatorCollection InsertStream
        {
            get
            {
                return operators;
            }
        }

        internal override void TransformContent()
        {
            // ProcessOperator writes to the top of transformedStreams, so a stream must be on the
            // stack before parsing, even though its bytes are never used.
            transformedStreams.Push(new PdfBlockStream());
            outputOperators = new List<PdfContentStreamOperator>();
            Setup();
            PdfCosArray contentStreams = context.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            // Parsing happens only when /Contents is an array.
            if (contentStreams != null)
            {
                PageTransformParser cspf = new PageTransformParser(this);
                cspf.Context = context;
                for (int i = 0; i < contentStreams.Length; i++)
                {
                    PdfCosStream contentStream = contentStreams[i] as PdfCosStream;
                    if (contentStream != null)
                    {
                        cspf.ParseContent(contentStream.DecodedStream, false, false);
                    }
                }
                cspf.HandleEndParsing();
            }
            CleanUp();
        }

        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            operators.Add(input);
            PdfDisplayFormXObjectOperator displayFormOp = input as PdfDisplayFormXObjectOperator;
            if (displayFormOp != null)
            {
                output.Add(displayFormOp);
            }
        }
    }
}
