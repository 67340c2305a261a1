/*
 * Adds an IsNew flag and an SCID to the inherited EGebaeude record for ISCIDRec. IsInserted
 * reports IsNew.
 */
using QuaneNo.Base;
using QuaneNo.Records.Anlage.EntityEnhanced;

namespace PDF.Records.EntityEnhanced
{
    public class PGebaeude : EGebaeude, ISCIDRec
    {
        private bool isNew;

        public bool IsNew
        {
            get
            {
                return isNew;
            }
            set
            {
                isNew = SetPropValue("isNew", isNew, value);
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

        /// <summary>
        /// IsNew is cleared before the base refresh runs, so it is false afterwards even if the
        /// refresh throws.
        /// </summary>
        public override bool Refresh(MeldaVex.DBConnection.IDataTransaction trans)
        {
            IsNew = false;
            return base.Refresh(trans);
        }
    }
}
