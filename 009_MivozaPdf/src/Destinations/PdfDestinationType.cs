/*
 * Destination forms, PageDestination being 0 and the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Destinations
{
    public enum PdfDestinationType
    {
        PageDestination,
        PageNumberDestination,
        NamedDestination
    }
}
