/*
 * Destination view fits, XYZ through FitBV as 0 to 7; XYZ is the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Destinations
{
    public enum PdfDestinationZoomMode
    {
        XYZ,
        Fit,
        FitH,
        FitV,
        FitR,
        FitB,
        FitBH,
        FitBV
    }
}
