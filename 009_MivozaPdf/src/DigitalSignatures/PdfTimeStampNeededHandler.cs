/*
 * Time stamp callback taking PdfTimeStampEventData; any result must pass back through that
 * argument or shared state.
 */
using Mivoza.Pdf.DigitalSignatures;

namespace Mivoza.Pdf.DigitalSignatures
{
    public delegate void SignatureTimestampNeeded(PdfTimeStampEventData eventData);
}
