using System.ComponentModel;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Rendering.Core
{
    /// <summary>
    /// Line settings of a stroke command, with the running state of the dash pattern while the
    /// path is walked.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class StrokeContext
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfMatrix Ctm;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfLineJoin LineJoin;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfLineCap LineCap;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double LineWidth;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double MiterLimit;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double Flatness;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] DashPattern;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double DashPhase;

        /// <summary>
        /// Index of the current dash pattern entry.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Offset;

        /// <summary>
        /// Length already used of the current dash pattern entry.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double Phase;

        /// <summary>
        /// True while the current dash pattern entry is a gap.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Toggle;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsDot;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Sn;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Bn;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public StrokeContext()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public StrokeContext(StrokeContext source)
        {
            Ctm = source.Ctm;
            LineJoin = source.LineJoin;
            LineCap = source.LineCap;
            LineWidth = source.LineWidth;
            MiterLimit = source.MiterLimit;
            Flatness = source.Flatness;
            DashPattern = source.DashPattern;
            DashPhase = source.DashPhase;
            Offset = source.Offset;
            Phase = source.Phase;
            Toggle = source.Toggle;
            IsDot = source.IsDot;
            Sn = source.Sn;
            Bn = source.Bn;
        }
    }
}
