/*
 * Extends EStockwerk with a Gebaeude value loaded from a GEBAEUDE column, and with the ISCIDRec
 * members. This class has no Refresh override, so IsNew keeps its value until it is set again.
 */
using System.Text;
using QuaneNo.Base;
using MeldaVex.DBConnection;

namespace PDF.Records.EntityEnhanced
{
    /// <summary>
    /// Entit zu Stockwerk
    /// </summary>
    public class PStockwerk : EStockwerk, ISCIDRec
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

            // Columns that CheckPrefix maps to "GEBAEUDE" are consumed here; the rest go to the
            // base loader.
            if (CheckPrefix(propName) == "GEBAEUDE")
            {
                // The field is set directly without SetPropValue, and a database null becomes
                // null.
                gebaeude = reader.IsDBNull(index) ? null : reader.GetString(index);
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
    }
}
