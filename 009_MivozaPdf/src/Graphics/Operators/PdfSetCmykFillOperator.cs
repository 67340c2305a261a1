/*
 * Holds the cyan, magenta, yellow and black components of a fill colour and writes them before the
 * CMYK fill keyword. Each component goes through a setter that clamps it into the range 0 to 1,
 * and the four-argument constructor assigns through those setters. Stored values therefore stay in
 * that range, except that NaN fails both comparisons and is stored unchanged.
 */
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
    public class PdfSetCmykFillOperator : PdfContentStreamOperator
    {
        private double cyan;
        private double magenta;
        private double yellow;
        private double black;
        public PdfSetCmykFillOperator()
          : base(PdfContentStreamOperatorType.SetCmykFill)
        {
        }
        public PdfSetCmykFillOperator(double c, double m, double y, double k)
          : base(PdfContentStreamOperatorType.SetCmykFill)
        {
            // Assigning through the properties instead of the fields makes the constructor clamp
            // too: (1.2, -0.1, 0.5, 0) is stored as (1, 0, 0.5, 0).
            C = c;
            M = m;
            Y = y;
            K = k;
        }
        public double C
        {
            get
            {
                return cyan;
            }
            set
            {
                double clamped;
                // Values of exactly 0 or 1 fall through to the last branch and are kept as given.
                if (value < 0.0)
                    clamped = 0.0;
                else if (value > 1.0)
                {
                    clamped = 1.0;
                }
                else
                {
                    double component = value;
                    clamped = component;
                }
                cyan = clamped;
            }
        }
        public double M
        {
            get
            {
                return magenta;
            }
            set
            {
                double clamped;
                if (value < 0.0)
                    clamped = 0.0;
                else if (value > 1.0)
                {
                    clamped = 1.0;
                }
                else
                {
                    double component = value;
                    clamped = component;
                }
                magenta = clamped;
            }
        }
        public double Y
        {
            get
            {
                return yellow;
            }
            set
            {
                // Applies the same clamping as the other components, written as a single
                // expression: 1.5 becomes 1 and -2 becomes 0.
                yellow = value < 0.0 ? 0.0 : (value > 1.0 ? 1.0 : value);
            }
        }
        public double K
        {
            get
            {
                return black;
            }
            set
            {
                double clamped;
                if (value < 0.0)
                    clamped = 0.0;
                else if (value > 1.0)
                {
                    clamped = 1.0;
                }
                else
                {
                    double component = value;
                    clamped = component;
                }
                black = clamped;
            }
        }
        internal override void WriteTo(Stream stream)
        {
            // The components are written in c m y k order, as the keyword expects.
            PdfTokenWriter.WriteNumbers(stream, new double[4] { cyan, magenta, yellow, black });
            base.WriteTo(stream);
        }
    }
}
