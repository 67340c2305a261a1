/*
 * Extends EPartei with person, address and place sub-records and IRecPersonHolder support. Each
 * getter creates and registers an empty sub-record on first access. The RegisterSubRecord override
 * captures records registered under "SPERSON", "SADRESSE" and "SORT". SetPersonId stores the id in
 * Person. ToString combines the running number with the person's search name.
 */
using System;
using QuaneNo.Base;

namespace PDF.Records.EntityEnhanced
{
    /// <summary>
    /// Klasse mit der Bekanntmachung einer Partei
    /// </summary>
    public class PPartei : EPartei, IRecPersonHolder
    {
        EPerson sPerson;
        EAdresse sAdresse;
        EOrt sOrt;

        public EPerson SPerson
        {
            get
            {
                if (sPerson != null)
                {
                    return sPerson;
                }

                // The empty person becomes a registered sub-record the first time it is read.
                sPerson = new EPerson();
                RegisterSubRecord("SPERSON", sPerson);
                return sPerson;
            }

            set
            {
                sPerson = value;
            }
        }

        public EAdresse SAdresse
        {
            get
            {
                if (sAdresse != null)
                {
                    return sAdresse;
                }

                sAdresse = new EAdresse();
                RegisterSubRecord("SADRESSE", sAdresse);
                return sAdresse;
            }

            set
            {
                sAdresse = value;
            }
        }

        public EOrt SOrt
        {
            get
            {
                if (sOrt != null)
                {
                    return sOrt;
                }

                sOrt = new EOrt();
                RegisterSubRecord("SORT", sOrt);
                return sOrt;
            }

            set
            {
                sOrt = value;
            }
        }

        public void SetPersonId(int? id)
        {
            // The id goes into Person on the party record itself.
            Person = id;
        }

        protected override void RegisterSubRecord(string name, MeldaVex.DBConnection.IRecBase subRec)
        {
            // The base registration runs first. The fields are then updated only for matching type
            // and key pairs.
            base.RegisterSubRecord(name, subRec);
            if (subRec is EPerson && name.Equals("SPERSON"))
            {
                sPerson = subRec as EPerson;
            }

            if (subRec is EAdresse && name.Equals("SADRESSE"))
            {
                sAdresse = subRec as EAdresse;
            }

            if (subRec is EOrt && name.Equals("SORT"))
            {
                sOrt = subRec as EOrt;
            }
        }

        public override string ToString()
        {
            // This goes through the SPerson getter, so calling ToString creates and registers an
            // empty person if none exists. For example, Lfdnr 3 with search name "Muster" gives
            // "3: Muster"; with no person it gives "3: ".
            return Lfdnr.ToString() + ": " + SPerson?.Suchname;
        }

    }
}
