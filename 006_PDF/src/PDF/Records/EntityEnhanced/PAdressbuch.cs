/*
 * Extends an address-book record with three lazily created subrecords: an EPerson, an EAdresse and
 * an EOrt. Each getter creates an empty subrecord on first access and registers it under a fixed
 * name. The overridden RegisterSubRecord also stores any matching subrecord in its cached field,
 * so subrecords registered by the base class under the same name are what the getters return.
 */
using QuaneNo.Base;
using QuaneNo.Records.Anlage.EntityEnhanced;
using MeldaVex.DBConnection;

namespace PDF.Records.EntityEnhanced
{
    public class PAdressbuch : EAdressbuch, IRecPersonHolder
    {
        private EAdresse sAdresse;
        private EOrt sOrt;
        private EPerson sPerson;

        /// <summary>
        /// Never returns null, because the first call creates and registers an empty EPerson. The
        /// setter only replaces the field and does not register the new object.
        /// </summary>
        public EPerson SPerson
        {
            get
            {
                // if not null, loaded, already answerd questioned, return
                if (sPerson != null)
                {
                    return sPerson;
                }

                // new
                sPerson = new EPerson();

                // subrecord link in field list
                RegisterSubRecord("SPERSON", sPerson);

                // return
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
                // if not null, loaded, already answerd questioned, return
                if (sAdresse != null)
                {
                    return sAdresse;
                }

                // new
                sAdresse = new EAdresse();

                // subrecord link in field list
                RegisterSubRecord("SADRESSE", sAdresse);

                // return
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
                // if not null, loaded, already answerd questioned, return
                if (sOrt != null)
                {
                    return sOrt;
                }

                // new
                sOrt = new EOrt();

                // subrecord link in field list
                RegisterSubRecord("SORT", sOrt);

                // return
                return sOrt;
            }
            set
            {
                sOrt = value;
            }
        }

        #region Interface IRecPersonHolder
        /// <summary>
        /// Stores the given id, null included, in the inherited Person property.
        /// </summary>
        public void SetPersonId(int? id)
        {
            Person = id;
        }

        #endregion Interface IRecPersonHolder
        #region Record Handling
        /// <summary>
        /// Base registration runs first. A subrecord is cached only when both its type and the
        /// case-sensitive name match, so "sperson", or an EAdresse under "SPERSON", is not cached.
        /// </summary>
        protected override void RegisterSubRecord(string name, IRecBase subRec)
        {
            base.RegisterSubRecord(name, subRec);

            if (subRec is EPerson && name.Equals("SPERSON"))
            {
                sPerson = (EPerson)subRec;
            }

            if (subRec is EAdresse && name.Equals("SADRESSE"))
            {
                sAdresse = (EAdresse)subRec;
            }

            if (subRec is EOrt && name.Equals("SORT"))
            {
                sOrt = (EOrt)subRec;
            }
        }
        #endregion

        /// <summary>
        /// SPerson never yields null, so the ?. never short-circuits. Calling ToString creates and
        /// registers an empty EPerson if none exists yet.
        /// </summary>
        public override string ToString()
        {
            return Bezeichnung + ": " + SPerson?.Suchname;
        }
    }
}
