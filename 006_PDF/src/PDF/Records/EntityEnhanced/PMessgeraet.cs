/*
 * Adds nothing to RecordMessgeraet; it only provides the type in this namespace.
 */
using QuaneNo.Records.Anlage.EntityEnhanced;

namespace PDF.Records.EntityEnhanced
{
    public class PMessgeraet : RecordMessgeraet
    {
    }
}
