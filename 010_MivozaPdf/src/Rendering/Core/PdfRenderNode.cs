/*
 * Holds one rendering command together with a snapshot of the graphics state it runs under, and
 * links to the next node through Next to form a singly linked command list.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Rendering.Core
{
    /// <summary>
    /// Hidden from IntelliSense by EditorBrowsable, and shown in the debugger by its Command value.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerDisplay("{Command}")]
    public class PdfRenderNode
    {

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderCommand Command;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object DisplayItem;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfMatrix RenderingMatrix;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfMatrix CTM;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfColorSpace ColorSpace;

        /// <summary>
        /// An array reference, so the copy constructor shares it with the source instead of
        /// duplicating it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] Color;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double Alpha;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public GraphicPattern Pattern;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public StrokeContext StrokeCtx;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfBlendMode BlendMode;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public GraphicSoftMask SoftMask;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public UInt32 Flags;

        /// <summary>
        /// LLX, LLY, URX and URY form a box; the command constructor sets it from -999999 to 999999
        /// on both axes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double LLX;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double LLY;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double URX;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double URY;

        /// <summary>
        /// The copy constructor leaves this unset, so a copied node starts unlinked.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderNode Next;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderNode(PdfRenderCommand command)
        {
            Command = command;
            Flags = 0;
            LLX = -999999;
            LLY = -999999;
            URX = 999999;
            URY = 999999;
        }

        /// <summary>
        /// Copies every field except Next, one assignment each, so the copy holds the same Color
        /// array and other references as the source.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderNode(PdfRenderNode source)
        {
            Command = source.Command;
            DisplayItem = source.DisplayItem;
            RenderingMatrix = source.RenderingMatrix;
            CTM = source.CTM;
            ColorSpace = source.ColorSpace;
            Color = source.Color;
            Alpha = source.Alpha;
            Pattern = source.Pattern;
            StrokeCtx = source.StrokeCtx;
            BlendMode = source.BlendMode;
            SoftMask = source.SoftMask;
            Flags = source.Flags;
            LLX = source.LLX;
            LLY = source.LLY;
            URX = source.URX;
            URY = source.URY;
        }
    }
}
