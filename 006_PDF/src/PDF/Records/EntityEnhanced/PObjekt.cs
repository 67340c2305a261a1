/*
 * Extends EObjekt with the person, address and place sub-records used by person storage, and with
 * the ISCIDRec members. IsNew marks a record as freshly inserted and is what IsInserted reports.
 * Refresh clears the flag before the base refresh runs. Sub-records are created and registered
 * lazily by the getters and captured by the RegisterSubRecord override. SCID is a plain property
 * with getter and setter methods.
 */
using System;
using QuaneNo.Base;
using MeldaVex.DBConnection;

namespace PDF.Records.EntityEnhanced
{
    /// <summary>
    /// Klasse mit der Bekanntmachung von einem Objekt
    /// </summary>
    public class PObjekt : EObjekt, ISCIDRec, IRecPersonHolder
    {
        EPerson sPerson;
        EAdresse sAdresse;
        EOrt sOrt;
        /// <summary>
        /// The flag is set from outside; inside this class it is only cleared, by Refresh.
        /// </summary>
        bool isNew;

        public bool IsNew
        {
            get
            {
                return isNew;
            }
            set
            {
                // The property name passed here is "isNew" in lower camel case.
                isNew = SetPropValue("isNew", isNew, value, true);
            }
        }

        public EPerson SPerson
        {
            get
            {
                if (sPerson != null)
                {
                    return sPerson;
                }

                // Reading SPerson on an object without a person creates and registers an empty
                // one.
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
            // For an object, the person id goes into Bewohner rather than a Person column.
            this.Bewohner = id;
        }

        public bool IsInserted()
        {
            return IsNew;
        }

        /// <summary>
        /// SCID is held only in memory; no LoadProperty handling for it appears in this class.
        /// </summary>
        public int? SCID { get; set; }

        public void SetSCID(int? scid)
        {
            SCID = scid;
        }

        public int? GetSCID()
        {
            return SCID;
        }

        protected override void RegisterSubRecord(string name, IRecBase subRec)
        {
            base.RegisterSubRecord(name, subRec);
            // The three checks are independent, so a registration sets at most the one field whose
            // type and key both match.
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

        public override bool Refresh(IDataTransaction trans)
        {
            // Cleared before the base refresh, so a refreshed record no longer reports itself as
            // inserted, even if the refresh returns false.
            IsNew = false;
            return base.Refresh(trans);
        }

    }
}
