/*
 * Holds the four CMYK components of a stroke colour and writes them ahead of the CMYK stroke
 * keyword. It differs from the fill variant only in its operator type, so stroke and fill colours
 * are set independently. Each setter pins its component to the range 0 to 1 before storing it.
 */
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
    public class PdfSetCmykStrokeOperator : PdfContentStreamOperator
    {
        private double cyan;
        private double magenta;
        private double yellow;
        private double black;
        public PdfSetCmykStrokeOperator()
          : base(PdfContentStreamOperatorType.SetCmykStroke)
        {
        }
        public PdfSetCmykStrokeOperator(double c, double m, double y, double k)
          : base(PdfContentStreamOperatorType.SetCmykStroke)
        {
            // Goes through the setters, so out-of-range arguments are clamped here as well. Only
            // the parameterless constructor leaves all four components at 0.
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
                // A value below 0 becomes 0 and a value above 1 becomes 1: -0.3 stores 0, 1.7
                // stores 1, and 0.25 stays 0.25.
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
                double clamped;
                // NaN fails both comparisons, reaches the last branch and is stored as NaN.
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
                yellow = clamped;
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
                // Clamping does not rescale, so a K of 2 and a K of 1 both end up as full black.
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
            // Written as four numbers in c m y k order, followed by the keyword from the base
            // class.
            PdfTokenWriter.WriteNumbers(stream, new double[4] { cyan, magenta, yellow, black });
            base.WriteTo(stream);
        }
    }
}
