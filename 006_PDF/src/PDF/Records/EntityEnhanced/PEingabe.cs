/*
 * Uses the record's Wert as its text representation.
 */
using QuaneNo.Base;
using QuaneNo.Records.Anlage.EntityEnhanced;

namespace PDF.Records.EntityEnhanced
{
    public class PEingabe : EEingabe
    {
        public override string ToString()
        {
            return Wert;
        }
    }
}
