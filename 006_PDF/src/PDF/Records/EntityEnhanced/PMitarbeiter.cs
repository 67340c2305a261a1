/*
 * Extends EMitarbeiter with three sub-records: SPerson, SAdresse and SOrt, registered under
 * "SPERSON", "SADRESSE" and "SORT". Each getter creates an empty record and registers it on first
 * access. The RegisterSubRecord override captures records registered elsewhere under the same
 * keys. The setters only assign the field. SetPersonId writes the id into Person.
 */
using System;
using QuaneNo.Base;

namespace PDF.Records.EntityEnhanced
{
    /// <summary>
    /// Klasse mit der Bekanntmachung von Mitarbeitern
    /// </summary>
    public class PMitarbeiter : EMitarbeiter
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

                // The empty person becomes a registered sub-record, so reading the property alone
                // adds it to the record.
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
            // The person id is stored in the Person column of this record.
            Person = id;
        }

        protected override void RegisterSubRecord(string name, MeldaVex.DBConnection.IRecBase subRec)
        {
            // The base registration runs first. Then each of the three checks is tested on its
            // own, and a field is set only when both the type and the exact key match.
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
    }
}
