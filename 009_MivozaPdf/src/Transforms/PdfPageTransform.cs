/*
 * Serves as the base for transforms that rewrite a container's content streams operator by
 * operator. TransformContent pushes a fresh output stream and lets the parser call ProcessOperator
 * for each operator. It then writes the collected bytes back into the container. ProcessOperator
 * hands each operator to the overridable TransformOperator, writes what comes back, and starts
 * nested runs for forms and tiling patterns. A nested run swaps context and pushes its own stream,
 * so output goes to the container being parsed. Setup and CleanUp bracket each run.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Transforms
{
    public class PdfPageTransform
    {
        /// <summary>
        /// A scratch list that TransformOperator fills for one input operator; it is cleared after
        /// its contents are written.
        /// </summary>
        protected List<PdfContentStreamOperator> outputOperators;
        protected PdfContentStreamContainer context;
        /// <summary>
        /// Holds one output stream per active run. ProcessOperator writes to the top stream, and
        /// TransformContent pops its own stream when it finishes.
        /// </summary>
        protected Stack<PdfBlockStream> transformedStreams;
        protected byte[] workBuffer;
        /// <summary>
        /// Holds the containers of the runs in progress outside the current one, and is used to
        /// stop recursion through forms or patterns that refer back to themselves.
        /// </summary>
        private List<object> activeContainers;

        public PdfPageTransform()
        {
            transformedStreams = new Stack<PdfBlockStream>();
            workBuffer = new byte[4096];
            activeContainers = new List<object>();
        }

        private void TransformNested(PdfContentStreamContainer nested)
        {
            object current = context.ContentStreamContainer;
            object target = nested.ContentStreamContainer;
            // For example, a form that draws itself, or form A drawing B which draws A, is skipped
            // when reached again instead of recursing without end.
            if (ReferenceEquals(target, current) || activeContainers.Exists(c => ReferenceEquals(c, target)))
            {
                return;
            }
            activeContainers.Add(current);
            PdfContentStreamContainer orgContext = context;
            context = nested;
            try
            {
                TransformContent();
            }
            finally
            {
                // Restored in finally, so the outer run continues on its own container even if the
                // nested run throws.
                context = orgContext;
                activeContainers.RemoveAt(activeContainers.Count - 1);
            }
        }

        public PdfContentStreamContainer Context
        {
            get
            {
                return context;
            }
            internal set
            {
                context = value;
            }
        }

        internal virtual void TransformContent()
        {
            transformedStreams.Push(new PdfBlockStream());
            outputOperators = new List<PdfContentStreamOperator>();
            Setup();
            PdfCosArray contentStreams = context.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            // A /Contents entry holding a single stream is parsed as a one-element array. A
            // container with no /Contents is itself the content stream, such as a form or
            // pattern, so it is parsed as a one-element array.
            if (contentStreams == null)
            {
                contentStreams = new PdfCosArray();
                if (context.ContentStreamContainer[PdfNames.Contents] != null)
                {
                    contentStreams.Add(context.ContentStreamContainer[PdfNames.Contents]);
                }
                else
                {
                    contentStreams.Add(Context.ContentStreamContainer);
                }
            }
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
            // Output of 16 bytes or less is stored unfiltered, with filter left null so any old
            // /Filter is cleared; longer output is Flate-encoded.
            PdfBlockStream newContentStream = transformedStreams.Pop();
            PdfCosName filter = null;
            if (newContentStream.Length > 16)
            {
                newContentStream = StreamFilters.FlateEncode(newContentStream);
                filter = PdfNames.FlateDecode;
            }
            // A page's /Contents, whether one stream or many, is replaced by a single new stream,
            // and the page re-reads its content. A form or pattern instead has its own data
            // replaced, and /DecodeParms is cleared because it described the old encoding.
            if (context.ContentStreamContainer[PdfNames.Contents] != null)
            {
                PdfCosStream cosContentStream = new PdfCosStream();
                cosContentStream[PdfNames.Filter] = filter;
                cosContentStream.InternalStream = newContentStream;
                context.ContentStreamContainer[PdfNames.Contents] = cosContentStream;
                (context as PdfPage).ReadPageContent();
            }
            else
            {
                (context.ContentStreamContainer as PdfCosStream).InternalStream = newContentStream;
                context.ContentStreamContainer[PdfNames.Filter] = filter;
                context.ContentStreamContainer[PdfNames.DecodeParms] = null;
            }
            CleanUp();
        }

        internal void ProcessOperator(PdfContentStreamOperator contentOperator)
        {
            contentOperator.Context = context;
            TransformOperator(contentOperator, outputOperators);
            PdfBlockStream newContentStream = transformedStreams.Peek();
            for (int i = 0; i < outputOperators.Count; i++)
            {
                outputOperators[i].WriteTo(newContentStream);
                // A newline after each operator keeps the tokens of adjacent operators apart in
                // the output.
                newContentStream.WriteByte((byte)'\n');
            }
            PdfDisplayFormXObjectOperator displayFormOp = contentOperator as PdfDisplayFormXObjectOperator;
            if (displayFormOp != null)
            {
                // A form is entered only when the transform emitted something for this operator,
                // so a transform that drops the operator also leaves the form unvisited. The list
                // is cleared first because its operators have already been written.
                if (outputOperators.Count > 0)
                {
                    outputOperators.Clear();
                    TransformNested(displayFormOp.FormXObject);
                }
            }
            PdfSetStrokeColorNOperator setStrokeColorNOp = contentOperator as PdfSetStrokeColorNOperator;
            if (setStrokeColorNOp != null)
            {
                // The pattern is followed only when the transform passed this same SCN instance
                // through, as happens in a pattern space; a replacement operator no longer names a
                // pattern.
                if (outputOperators.IndexOf(setStrokeColorNOp) != -1)
                {
                    if (setStrokeColorNOp.PatternID != null)
                    {
                        // A tiling pattern (type 1) carries content of its own, which is rewritten
                        // like a form.
                        PdfCosStream pattern = context.GetPatternResource(setStrokeColorNOp.PatternID) as PdfCosStream;
                        if (pattern != null && pattern.GetInteger("/PatternType", 0) == 1)
                        {
                            outputOperators.Clear();
                            TransformNested(new PdfFormXObject(pattern));
                        }
                    }
                }
            }
            PdfSetFillColorNOperator setFillColorNOp = contentOperator as PdfSetFillColorNOperator;
            if (setFillColorNOp != null)
            {
                if (outputOperators.IndexOf(setFillColorNOp) != -1)
                {
                    if (setFillColorNOp.PatternID != null)
                    {
                        // A tiling pattern (type 1) carries content of its own, which is rewritten
                        // like a form.
                        PdfCosStream pattern = context.GetPatternResource(setFillColorNOp.PatternID) as PdfCosStream;
                        if (pattern != null && pattern.GetInteger("/PatternType", 0) == 1)
                        {
                            outputOperators.Clear();
                            TransformNested(new PdfFormXObject(pattern));
                        }
                    }
                }
            }
            outputOperators.Clear();
        }

        /// <summary>
        /// The default passes each operator through unchanged, so a plain run only re-encodes the
        /// content.
        /// </summary>
        protected virtual void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            output.Add(input);
        }

        /// <summary>
        /// Called at the start of each run, before parsing, including nested runs.
        /// </summary>
        protected virtual void Setup()
        {
        }

        /// <summary>
        /// Called at the end of each run, after the new content has been stored.
        /// </summary>
        protected virtual void CleanUp()
        {
        }
    }
}
