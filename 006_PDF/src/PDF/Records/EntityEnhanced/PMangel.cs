/*
 * Extends EMangel with a lazily created Inhalt sub-record stored under "INHALT", a Zuordnen flag
 * and a ToString of number plus title. Sub-records registered by the base code, or through the
 * public ExternalRegisterSubRecord, are captured into the inhalt field when the type and key
 * match.
 */
using System;
using QuaneNo.Base;

namespace PDF.Records.EntityEnhanced
{
    /// <summary>
    /// Klasse mit der Bekannnmachungen von Mängel
    /// </summary>
    public class PMangel : EMangel
    {
        EMangelinhalt inhalt;

        public EMangelinhalt Inhalt
        {
            get
            {
                if (inhalt != null)
                {
                    return inhalt;
                }

                // On first read an empty EMangelinhalt is created and registered, so later reads
                // return the same instance.
                inhalt = new EMangelinhalt();
                RegisterSubRecord("INHALT", inhalt);
                return inhalt;
            }

            set
            {
                inhalt = value;
            }
        }


        /// <summary>
        /// Diese Hilfsfunktion im Mängel mußte angelegt werden, da das Inhaltsobjekt während des Ladevorgangs
        /// einen "bad data error" auslöst
        /// </summary>
        /// <param name="name"></param>
        /// <param name="subRec"></param>
        public void ExternalRegisterSubRecord(String name, MeldaVex.DBConnection.IRecBase subRec)
        {
            // This does the same as the protected override below, but can be called from outside
            // the class.
            base.RegisterSubRecord(name, subRec);
            if (subRec is EMangelinhalt && name.Equals("INHALT"))
            {
                inhalt = subRec as EMangelinhalt;
            }
        }

        bool zuordnen;

        public bool Zuordnen
        {
            get
            {
                return zuordnen;
            }

            set
            {
                // The field takes whatever SetPropValue returns for the old and new values.
                zuordnen = SetPropValue("Zuordnen", zuordnen, value, true);
            }
        }


        protected override void RegisterSubRecord(string name, MeldaVex.DBConnection.IRecBase subRec)
        {
            base.RegisterSubRecord(name, subRec);
            if (subRec is EMangelinhalt && name.Equals("INHALT"))
            {
                inhalt = subRec as EMangelinhalt;
            }
        }

        public override string ToString()
        {
            // This reads the field rather than the property, so ToString never creates an empty
            // Inhalt. With none set, it gives the number followed by a space.
            return Nummer + " " + (inhalt != null ? inhalt.Titel : null);
        }
    }
}
