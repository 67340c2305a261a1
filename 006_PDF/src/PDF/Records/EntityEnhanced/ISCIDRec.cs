/*
 * Record contract holding a nullable SCID with a getter, a setter and an inserted check.
 */
namespace PDF.Records.EntityEnhanced
{
    public interface ISCIDRec
    {
        int? SCID { get; }
        void SetSCID(int? scid);
        int? GetSCID();
        bool IsInserted();
    }
}
