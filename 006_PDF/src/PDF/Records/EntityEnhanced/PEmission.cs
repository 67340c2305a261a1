/*
 * Adds a nullable Termintyp to a measurement record, set through SetPropValue and loaded from a
 * data reader.
 */
using System.Data;
using LorleVel;
using QuaneNo.Base;
using QuaneNo.Records.Anlage.EntityEnhanced;
using MeldaVex.DBConnection;

namespace PDF.Records.EntityEnhanced
{
    public class PEmission : RecordMessung 
    {
        private int? termintyp;

        public int? Termintyp
        {
            get
            {
                return termintyp;
            }
            set
            {
                termintyp = SetPropValue("Termintyp", termintyp, value);
            }
        }

        // Object load function for data readers
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            // upper case the property name 
            switch (CheckPrefix(propName))
            {
                // Read with GetInt32, unlike the 16-bit read in DGTerminErledigt. NULL gives an
                // empty int?, and every other column is left to the base measurement record.
                case "TERMINTYP":
                    termintyp = reader.IsDBNull(index) ? new int?() : reader.GetInt32(index);
                    return true;
            }
            return base.LoadProperty(reader, propName, index);
        }
    }
}
