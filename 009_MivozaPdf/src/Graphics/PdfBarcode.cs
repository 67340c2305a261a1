using System;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents an abstract bar code. Must be inherited by all barcodes classes.
    /// </summary>
    public abstract class PdfBarcode
    {
        /// <summary>
        /// Gets or sets the graphics the barcode is drawn on.
        /// </summary>
        internal PdfGraphics TargetGraphics { get => renderer.Graphics; set => renderer.Graphics = value; }

        /// <summary>
        /// Gets the left quiet zone (in X dimensions) of the bar code.
        /// </summary>
        internal double LeftQuietZone => quietZones.Left;

        /// <summary>
        /// Gets the right quiet zone (in X dimensions) of the bar code.
        /// </summary>
        internal double RightQuietZone => quietZones.Right;

        /// <summary>
        /// Gets the top quiet zone (in X dimensions) of the bar code.
        /// </summary>
        internal double TopQuietZone => quietZones.Top;

        /// <summary>
        /// Gets the bottom quiet zone (in X dimensions) of the bar code.
        /// </summary>
        internal double BottomQuietZone => quietZones.Bottom;

        /// <summary>
        /// Contains the X coordinate of the upper left corner of the barcode.
        /// </summary>
        internal double Left { get => left; set => left = value; }

        /// <summary>
        /// Contains the Y coordinate of the upper left corner of the barcode.
        /// </summary>
        internal double Top { get => top; set => top = value; }

        /// <summary>
        /// Draws the barcode elements.
        /// </summary>
        internal BarcodePainter renderer;

        /// <summary>
        /// Specifies X coordinate of the upper left corner of the bar code.
        /// </summary>
        protected double left;

        /// <summary>
        /// Specifies Y coordinate of the upper left corner of the bar code.
        /// </summary>
        internal double top;

        /// <summary>
        /// Specifies the background color of the barcode. If set to null no background is drawn.
        /// </summary>
        protected PdfColor backgroundColor;

        /// <summary>
        /// Specifies the color of the bars in the barcode.
        /// </summary>
        protected PdfColor barColor;

        /// <summary>
        /// Specifies the color of the text in the barcode.
        /// </summary>
        protected PdfColor textColor;

        /// <summary>
        /// The data to be visualized as barcode.
        /// </summary>
        protected string data;

        /// <summary>
        /// Contains the width of the narrow bar.
        /// </summary>
        protected double xDimension;

        /// <summary>
        /// Contains the height of the bar.
        /// </summary>
        protected double yDimension;

        /// <summary>
        /// Quiet zones are stored in X dimensions, not points. Callers multiply them by xDimension
        /// to get page space.
        /// </summary>
        private PdfBarcodeQuietZones quietZones;

        /// <summary>
        /// Initlizes new instance of the base barcode abstract class. Used in inheriting barcode classes only.
        /// </summary>
        public PdfBarcode()
        {
            // These defaults give white background, black bars and text, and a 3 X dimension quiet
            // zone on every side. Pdf1DBarcode later narrows left and right to 2.
            backgroundColor = new PdfRgbColor(255, 255, 255);
            barColor = new PdfRgbColor(0, 0, 0);
            textColor = new PdfRgbColor(0, 0, 0);
            renderer = new BarcodePainter();
            xDimension = 0.864;
            yDimension = 50;
            quietZones = new PdfBarcodeQuietZones();
            quietZones.Left = quietZones.Right = quietZones.Top = quietZones.Bottom = 3;
        }

        /// <summary>
        /// Gets width of the barcode with current XDimension and quiet zones.
        /// </summary>
        public double Width => GetActualWidth();

        /// <summary>
        /// Gets height of the barcode with current YDimension and quiet zones.
        /// </summary>
        public double Height => GetActualHeight();

        /// <summary>
        /// Gets or sets the background color of the barcode. You can disable drawing of background by setting this property to null.
        /// </summary>
        public PdfColor BackgroundColor { get => backgroundColor; set => backgroundColor = value; }

        /// <summary>
        /// Gets or sets the color of the bars in the barcode.
        /// </summary>
        public PdfColor BarColor { get => barColor; set => barColor = value; }

        /// <summary>
        /// Gets or sets the color of the text in the barcode (if the barcode type supports text).
        /// </summary>
        public PdfColor TextColor { get => textColor; set => textColor = value; }

        /// <summary>
        /// Gets or sets the data to encode in barcode.
        /// </summary>
        public string Data
        {
            get => data; set
            {
                // ValidateData is virtual, so the rule applied here is the one of the most derived
                // class. A rejected value leaves the previous data unchanged.
                if (!ValidateData(value))
                    throw new ArgumentOutOfRangeException(nameof(Data), "Unsupported characters in barcode data or invalid data length.");
                data = value;
            }
        }

        /// <summary>
        /// Gets the quiet zones in the barcode. Quiet zone is a space outside barcode that is not filled by anything in barcode.
        /// </summary>
        public PdfBarcodeQuietZones QuietZones => quietZones;

        /// <summary>
        /// X dimension of the barcode. X dimensions is a width of the narrowest element in the barcode. X dimension is specified in points.
        /// </summary>
        public double XDimension
        {
            get => xDimension;
            set
            {
                // Zero or negative values are rejected because every bar width, gap and quiet zone
                // is scaled by this value.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException(nameof(XDimension), "XDimension cannot be less than or equal to zero.");
                xDimension = value;
            }
        }

        /// <summary>
        /// Y dimension of the barcode. Y dimension is a height of the narrowest element in the barcode. Y dimension is specified in points.
        /// </summary>
        public virtual double YDimension
        {
            get => yDimension; set
            {
                // Zero or negative values are rejected because yDimension becomes the bar height
                // used in layout.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException(nameof(YDimension), "YDimension cannot be less than or equal to zero.");
                yDimension = value;
            }
        }

        /// <summary>
        /// Initializes all needed properties before rendering. Used in inherited classes only.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Gets actual barcode width.
        /// </summary>
        /// <returns>Actual barcode width.</returns>
        protected virtual double GetActualWidth()
        {
            return 0;
        }

        /// <summary>
        /// Gets actual barcode height.
        /// </summary>
        /// <returns>Actual barcode height.</returns>
        protected virtual double GetActualHeight()
        {
            return 0;
        }

        /// <summary>
        /// Validates barcode data for unsupported characters and invalid length. Used in inherited classes only.
        /// </summary>
        /// <param name="rawData">The data to validate.</param>
        /// <returns>True if data is valid, false otherwise.</returns>
        protected internal virtual bool ValidateData(string rawData)
        {
            return true;
        }

        /// <summary>
        /// Renders barcode into the <see cref="PdfGraphics"/> instance.
        /// </summary>
        protected internal virtual void Render()
        {
        }

        /// <summary>
        /// Renders a single barcode symbol and returns its width.
        /// </summary>
        internal virtual double RenderSymbol(char symbol, double x, double y, double barHeight, double barWidth)
        {
            return 0;
        }

        /// <summary>
        /// Renders the bars.
        /// </summary>
        /// <param name="bars">The list of bars to render.</param>
        /// <param name="left">The X postition to start rendering in user space. </param>
        /// <param name="top">The Y position to start rendering in user space.</param>
        /// <param name="barWidth">The width of the narrowest bar.</param>
        /// <param name="barHeight">The height of the bar.</param>
        /// <param name="evenIsBar">A value indicating is the even bars are bars.</param>
        /// <returns>The length of rendered bars.</returns>
        protected internal double RenderBars(byte[] bars, double left, double top, double barWidth, double barHeight, bool evenIsBar)
        {
            // Entries alternate between bar and space, starting with a bar when evenIsBar is true.
            // Each entry is a width in multiples of barWidth. For example, bars {1,2,1} with
            // barWidth 0.5 draw at offsets 0 and 1.5 and return 2.
            double startLeft = left;
            bool isBar = evenIsBar;
            for (int i = 0; i < bars.Length; i++)
            {
                if (isBar)
                    renderer.DrawBar(left, top, bars[i] * barWidth, barHeight, barColor);
                left += bars[i] * barWidth;
                isBar = !isBar;
            }
            // The returned length includes spaces as well as bars.
            return left - startLeft;
        }

        /// <summary>
        /// Gets bars array from bit code.
        /// </summary>
        /// <param name="bitCode">Bit code.</param>
        /// <param name="bitCount">Number of bits in bit code.</param>
        /// <param name="barCount">Number of bars.</param>
        /// <param name="stopBarWidth">Width of stop space (if specified).</param>
        /// <returns>Array of bars.</returns>
        protected internal byte[] GetBarsArray(int bitCode, byte bitCount, int barCount, byte stopBarWidth)
        {
            // One extra trailing slot holds the stop element when stopBarWidth is positive.
            byte[] retValue = new byte[stopBarWidth > 0 ? barCount + 1 : barCount];

            // Runs are written from the end backwards, so the run from the highest bits comes
            // first. For example, bitCode 0b0110, bitCount 4, barCount 3 gives {1,2,1}; with
            // stopBarWidth 5 it gives {1,2,1,5}.
            int index = retValue.Length - 1;

            if (stopBarWidth > 0)
            {
                retValue[index] = stopBarWidth;
                index--;
            }

            byte currentBarWeight = 0;
            // i starts equal to bit 0 so the first bit extends the first run instead of closing an
            // empty one.
            int i = bitCode & 1;
            for (int j = 0; j < bitCount; j++)
            {
                int nextBit = (bitCode >> j) & 1;
                if (nextBit == i)
                {
                    currentBarWeight++;
                }
                else
                {
                    retValue[index] = currentBarWeight;
                    index--;

                    currentBarWeight = 1;
                }
                i = nextBit;
            }
            // barCount must equal the number of runs in the low bitCount bits. With fewer runs,
            // leading entries stay zero; with more, index goes below zero.
            retValue[index] = currentBarWeight;
            return retValue;
        }
    }

    /// <summary>
    /// Represents the barcode exception.
    /// </summary>
    public class PdfBarcodeException : Mivoza.Pdf.Core.Exceptions.PdfException
    {
        /// <summary>
        /// Initializes new instance of the PdfBarcodeException class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public PdfBarcodeException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Represents quite zones of the the barcode. Quite zone is a space around the barcode.
    /// </summary>
    public class PdfBarcodeQuietZones
    {
        /// <summary>
        /// Left quiet zone (in X dimensions) of the bar code.
        /// </summary>
        public double Left
        {
            get => left;
            set => left = value;
        }

        /// <summary>
        /// Right quiet zone (in X dimensions) of the bar code.
        /// </summary>
        public double Right
        {
            get => right;
            set => right = value;
        }

        /// <summary>
        /// Top quiet zone (in X dimensions) of the bar code.
        /// </summary>
        public double Top
        {
            get => top;
            set => top = value;
        }

        /// <summary>
        /// Bottom quiet zone (in X dimensions) of the bar code.
        /// </summary>
        public double Bottom
        {
            get => bottom;
            set => bottom = value;
        }

        private double left;
        /// <summary>
        /// Right quiet zone (in X dimensions) of the bar code.
        /// </summary>
        protected double right;

        /// <summary>
        /// Top quiet zone (in X dimensions) of the bar code.
        /// </summary>
        protected double top;

        /// <summary>
        /// Bottom quiet zone (in X dimensions) of the bar code.
        /// </summary>
        protected double bottom;
    }
}
