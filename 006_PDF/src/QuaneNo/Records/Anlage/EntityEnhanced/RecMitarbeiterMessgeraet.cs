/*
 * Adds one nullable integer, Messgeraet1, to the employee record. It is set through SetPropValue
 * and read from the data reader when CheckPrefix returns MESSGERAET1 for the column name. Every
 * other column goes to the base loader.
 */
using System.Data;
using QuaneNo.Base;

namespace QuaneNo.Records.Anlage.EntityEnhanced
{
    public class RecMitarbeiterMessgeraet : EMitarbeiter
    {
        private int? messgeraet1;
        public int? Messgeraet1
        {
            get => messgeraet1;
            set => messgeraet1 = SetPropValue("Messgeraet1", messgeraet1, value);
        }
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
           if (CheckPrefix(propName) == "MESSGERAET1")
            {
                // A DBNull column becomes null; otherwise the value is read as a 32-bit integer.
                messgeraet1 = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
                return true;
            }

            return base.LoadProperty(reader, propName, index);
        }

    }
}
