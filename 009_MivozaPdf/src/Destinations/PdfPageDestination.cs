/*
 * Gives typed access to the view parameters of a page destination array. Element 1 of the array
 * holds a mode name such as /XYZ or /FitR, and the numbers after it mean different things
 * depending on that mode. Every coordinate property first reads ZoomMode and then picks the array
 * position used by that mode; where the mode has no such parameter, it returns 0 and ignores
 * writes. Changing ZoomMode rewrites the mode name and then resizes the array so the new mode has
 * the parameter slots it needs.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Destinations
{
    /// <summary>
    /// Represents a page destination in a PDF document.
    /// </summary>
    public abstract class PdfPageDestination : PdfDestination
    {
        #region Constructors

        public PdfPageDestination()
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Falls back to XYZ when element 1 is not a name or holds a name outside the listed modes.
        /// </summary>
        public PdfDestinationZoomMode ZoomMode
        {
            get
            {
                var zoomMode = PdfDestinationZoomMode.XYZ;
                PdfCosName keys = DestinationArray[1] as PdfCosName;

                if (keys != null)
                {
                    string stringValue = keys.Value;
                    if (stringValue == "/XYZ") zoomMode = PdfDestinationZoomMode.XYZ;
                    else if (stringValue == "/Fit") zoomMode = PdfDestinationZoomMode.Fit;
                    else if (stringValue == "/FitH") zoomMode = PdfDestinationZoomMode.FitH;
                    else if (stringValue == "/FitV") zoomMode = PdfDestinationZoomMode.FitV;
                    else if (stringValue == "/FitB") zoomMode = PdfDestinationZoomMode.FitB;
                    else if (stringValue == "/FitR") zoomMode = PdfDestinationZoomMode.FitR;
                    else if (stringValue == "/FitBH") zoomMode = PdfDestinationZoomMode.FitBH;
                    else if (stringValue == "/FitBV") zoomMode = PdfDestinationZoomMode.FitBV;
                }

                return zoomMode;
            }
            set
            {
                // Writes only when the mode actually changes. The enum name gets a leading slash,
                // and NormalizeParameters then resizes the array for the new mode.
                if (value != ZoomMode)
                {
                    (DestinationArray[1] as PdfCosName).Value = "/" + value.ToString();
                    NormalizeParameters();
                }
            }
        }

        /// <summary>
        /// Stored at position 3 for XYZ, position 2 for FitH and FitBH, and position 5 for FitR.
        /// Other modes read 0 and ignore writes. PdfPageDirectDestination overrides this property
        /// to convert against the page height.
        /// </summary>
        public virtual double Top
        {
            get
            {
                var top = 0d;

                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                        top = DestinationArray.GetElementAsNumber(3);
                        break;
                    case PdfDestinationZoomMode.FitH:
                    case PdfDestinationZoomMode.FitBH:
                        top = DestinationArray.GetElementAsNumber(2);
                        break;
                    case PdfDestinationZoomMode.FitR:
                        top = DestinationArray.GetElementAsNumber(5);
                        break;
                }

                return top;
            }
            set
            {
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                        DestinationArray[3] = new PdfCosNumber(value);
                        break;
                    case PdfDestinationZoomMode.FitH:
                    case PdfDestinationZoomMode.FitBH:
                        DestinationArray[2] = new PdfCosNumber(value);
                        break;
                    case PdfDestinationZoomMode.FitR:
                        DestinationArray[5] = new PdfCosNumber(value);
                        break;
                }
            }
        }

        /// <summary>
        /// Shares position 2 across XYZ, FitV, FitBV and FitR. In every other mode it reads 0 and a
        /// write is dropped.
        /// </summary>
        public double Left
        {
            get
            {
                var left = 0d;

                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                    case PdfDestinationZoomMode.FitV:
                    case PdfDestinationZoomMode.FitBV:
                    case PdfDestinationZoomMode.FitR:
                        left = DestinationArray.GetElementAsNumber(2);
                        break;
                }

                return left;
            }
            set
            {
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                    case PdfDestinationZoomMode.FitV:
                    case PdfDestinationZoomMode.FitBV:
                    case PdfDestinationZoomMode.FitR:
                        DestinationArray[2] = new PdfCosNumber(value);
                        break;
                }
            }
        }

        /// <summary>
        /// Bottom and Right exist only in FitR, at positions 3 and 4; other modes read 0 and ignore
        /// writes.
        /// </summary>
        public double Bottom
        {
            get
            {
                var bottom = 0d;

                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.FitR:
                        bottom = DestinationArray.GetElementAsNumber(3);
                        break;
                }

                return bottom;

            }
            set
            {
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.FitR:
                        DestinationArray[3] = new PdfCosNumber(value);
                        break;
                }
            }
        }

        public double Right
        {
            get
            {
                var right = 0d;

                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.FitR:
                        right = DestinationArray.GetElementAsNumber(4);
                        break;
                }

                return right;
            }
            set
            {
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.FitR:
                        DestinationArray[4] = new PdfCosNumber(value);
                        break;
                }
            }
        }

        /// <summary>
        /// Exposed as a percentage while the array holds a factor, so a stored 1.5 reads as 150.
        /// Only XYZ has a zoom slot, at position 4.
        /// </summary>
        public double Zoom
        {
            get
            {
                var zoom = 0d;

                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                        zoom = DestinationArray.GetElementAsNumber(4);
                        break;
                }

                return zoom * 100;
            }
            set
            {
                // Negative input is clamped before storing: setting 150 stores 1.5, and setting
                // -20 stores 0.
                if (value < 0)
                    value = 0;

                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                        DestinationArray[4] = new PdfCosNumber(value / 100);
                        break;
                }
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Fits the array length to the mode. XYZ gets 5 elements, Fit and FitB get 2, and the
        /// single-coordinate modes get 3. FitR is padded to at least 6 but never trimmed. Added
        /// slots hold 0 and surviving slots keep their old numbers. For example, switching from
        /// FitR to FitH trims the array to 3 elements, and Top then reads the old left value at
        /// position 2.
        /// </summary>
        private void NormalizeParameters()
        {
            switch (ZoomMode)
            {
                case PdfDestinationZoomMode.XYZ:
                    while (DestinationArray.Length > 5) DestinationArray.RemoveAt(DestinationArray.Length - 1);
                    while (DestinationArray.Length < 5) DestinationArray.Add(new PdfCosNumber(0));
                    break;
                case PdfDestinationZoomMode.Fit:
                case PdfDestinationZoomMode.FitB:
                    while (DestinationArray.Length > 2) DestinationArray.RemoveAt(DestinationArray.Length - 1);
                    break;
                case PdfDestinationZoomMode.FitH:
                case PdfDestinationZoomMode.FitV:
                case PdfDestinationZoomMode.FitBH:
                case PdfDestinationZoomMode.FitBV:
                    while (DestinationArray.Length > 3) DestinationArray.RemoveAt(DestinationArray.Length - 1);
                    while (DestinationArray.Length < 3) DestinationArray.Add(new PdfCosNumber(0));
                    break;
                case PdfDestinationZoomMode.FitR:
                    while (DestinationArray.Length < 6) DestinationArray.Add(new PdfCosNumber(0));
                    break;
            }
        }

        #endregion Methods
    }
}
