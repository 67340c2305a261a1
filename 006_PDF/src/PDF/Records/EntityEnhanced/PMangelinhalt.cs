/*
 * Extends EMangelinhalt with two flags that are kept mutually exclusive. Setting either one to
 * true sets the other to false through its own setter.
 */
using QuaneNo.Base;

namespace PDF.Records.EntityEnhanced
{
    /// <summary>
    /// Klasse mit der Bekanntmachungen von Mängeln
    /// </summary>
    public class PMangelinhalt : EMangelinhalt
    {

        bool nichtzuordnen;
        bool zuordnen;


        public bool Zuordnen
        {
            get
            {
                return zuordnen;
            }
            set
            {
                zuordnen = SetPropValue("Zuordnen", zuordnen, value, true);
                // For example, setting Zuordnen to true sets NichtZuordnen to false. That setter's
                // if then sees false, so the calls stop there.
                if (Zuordnen)
                {
                    NichtZuordnen = false;
                }
            }
        }

        public bool NichtZuordnen
        {
            get
            {
                return nichtzuordnen;
            }
            set
            {
                nichtzuordnen = SetPropValue("NichtZuordnen", nichtzuordnen, value, true);
                if (NichtZuordnen)
                {
                    Zuordnen = false;
                }
            }
        }
    }
}
