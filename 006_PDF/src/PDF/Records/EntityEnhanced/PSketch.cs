/*
 * Extends ESketch with the ISCIDRec members. IsNew is reported by IsInserted and cleared by
 * Refresh before the base refresh. SCID is a plain in-memory property.
 */
using QuaneNo.Base;
using MeldaVex.DBConnection;

namespace PDF.Records.EntityEnhanced
{
    /// <summary>
    /// Klasse mit der Bekanntmachung einer Skizze
    /// </summary>
    public class PSketch : ESketch, ISCIDRec
    {
        bool isNew;

        public bool IsNew
        {
            get
            {
                return isNew;
            }
            set
            {
                // The flag is stored under the property name "isNew".
                isNew = SetPropValue("isNew", isNew, value, true);
            }
        }


        public int? SCID { get; set; }

        public void SetSCID(int? scid)
        {
            SCID = scid;
        }

        public int? GetSCID()
        {
            return SCID;
        }

        public bool IsInserted()
        {
            return IsNew;
        }

        public override bool Refresh(IDataTransaction trans)
        {
            // The flag is cleared first, so it is false even if the base refresh returns false.
            IsNew = false;
            return base.Refresh(trans);
        }
    }
}
