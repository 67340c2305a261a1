/*
 * Extends ERauchfang with the ISCIDRec members. IsNew is reported by IsInserted and cleared by
 * Refresh before the base refresh runs. SCID is a plain in-memory property.
 */
using QuaneNo.Base;
using MeldaVex.DBConnection;

namespace PDF.Records.EntityEnhanced
{
    /// <summary>
    /// Entit zu Rauchfangberechnung
    /// </summary>
    public class PRauchfang : ERauchfang, ISCIDRec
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
            // Cleared before the base refresh, so the flag is false even when the refresh fails.
            IsNew = false;
            return base.Refresh(trans);
        }

    }
}
