/*
 * Extends ERauchfanggruppe with a Gebaeude value read from the data reader, plus the ISCIDRec
 * members. LoadProperty fills Gebaeude from a GEBAEUDE column and passes every other column to the
 * base. IsNew is reported by IsInserted and cleared by Refresh. SCID is held in memory.
 */
using System.Text;
using QuaneNo.Base;
using MeldaVex.DBConnection;

namespace PDF.Records.EntityEnhanced
{
    /// <summary>
    /// Entit zu Rauchfanggruppe
    /// </summary>
    public class PRauchfanggruppe : ERauchfanggruppe, ISCIDRec
    {
        string gebaeude;
        bool isNew;

        public string Gebaeude
        {
            get
            {
                return gebaeude;
            }
            set
            {
                gebaeude = SetPropValue("Gebaeude", gebaeude, value, true);
            }
        }

        public bool IsNew
        {
            get
            {
                return isNew;
            }
            set
            {
                isNew = SetPropValue("isNew", isNew, value, true);
            }
        }

        public override bool LoadProperty(System.Data.IDataReader reader, string propName, int index)
        {

            // Only a column that CheckPrefix maps to "GEBAEUDE" is handled here; all others go to
            // the base loader.
            if (CheckPrefix(propName) == "GEBAEUDE")
            {
                // The value is written to the field directly, bypassing SetPropValue. A database
                // null becomes null.
                gebaeude = reader.IsDBNull(index) ? null : reader.GetString(index);
                // Returning true marks the column as consumed.
                return true;
            }
            return base.LoadProperty(reader, propName, index);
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
            // Cleared before the base refresh runs, whatever that refresh returns.
            IsNew = false;
            return base.Refresh(trans);
        }

    }
}
