/*
 * Adds no members to EMessgeraet; it only gives that entity this record name.
 */
using QuaneNo.Base;

namespace QuaneNo.Records.Anlage.EntityEnhanced
{
    public class RecordMessgeraet : EMessgeraet
    {
    }
}
