/*
 * Wraps a DiLeistungsabrechnung record as a RecordId entity whose state lives entirely in that
 * data item. The item is created lazily on first access to Ditem through the overridden
 * CreateDataItem, and the id and all public properties read from and write to it. Property setters
 * pass the old and new values through SetPropValue and store whatever it returns, while the
 * constructor and LoadProperty write to the item directly. LoadProperty fills the item one column
 * at a time from an IDataReader, and InternalCheckValue limits Probe to J, N or X.
 */
using System.Data;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    public class ELeistungsabrechnung : RecordId
    {
        /// <summary>
        /// Backing field for the lazily created data item; it stays null until Ditem is first read.
        /// </summary>
        private DiLeistungsabrechnung ditem;
        /// <summary>
        /// Creates the item on first use and reuses it afterwards. An override of CreateDataItem
        /// must return a DiLeistungsabrechnung, because the as cast would otherwise leave Ditem
        /// null and every property access would throw.
        /// </summary>
        public DiLeistungsabrechnung Ditem => ditem ?? (ditem = CreateDataItem() as DiLeistungsabrechnung);

        /// <summary>
        /// Factory that Ditem calls once to build the backing record.
        /// </summary>
        protected override DiBase CreateDataItem()
        {
            return new DiLeistungsabrechnung();
        }

        /// <summary>
        /// Hands out the live data item cast to T, with no copy made.
        /// GetData&lt;DiLeistungsabrechnung&gt;() returns it, while a request for an unrelated type
        /// such as DiMangel returns null because of the as cast.
        /// </summary>
        public override T GetData<T>()
        {
            return Ditem as T;
        }
		
        /// <summary>
        /// The id is kept inside the data item rather than in a separate field, so the item
        /// returned by GetData always carries the current id.
        /// </summary>
        protected override int? IdGetter()
        {
            return Ditem.Id;
        }

        /// <summary>
        /// Writes the id straight into the item, next to the other columns.
        /// </summary>
        protected override void IdSetter(int? value)
        {
            Ditem.Id = value;
        }

      #region Constructors

        /// <summary>
        /// Seeds the listed numeric fields with zero and Extraleistung with false by writing to
        /// Ditem directly, which bypasses the property setters and SetPropValue. Fields not listed
        /// here, such as Kehrbuch, Kennzahl, Parteiid, Lastchangeid and most strings, stay null in
        /// a new record.
        /// </summary>
        public ELeistungsabrechnung() 
        {  
            // The first Ditem access here creates the data item. Objekt is set to null, which is
            // the same value a new string property already holds.
            Ditem.Objekt				= null; 
            Ditem.Rechnung				= 0; 
            Ditem.Kontoname				= 0; 
            Ditem.Tariftyp				= 0; 
            Ditem.Hlpreis				= 0.0D; 
            Ditem.Nlpreis				= 0.0D; 
            Ditem.Mindestpreis			= 0.0D; 
            Ditem.Zuschlag				= 0.0F; 
            Ditem.Vonmonat				= 0; 
            Ditem.Bismonat				= 0; 
            Ditem.Stk					= 0.0F; 
            Ditem.Gm					= 0.0F; 
            Ditem.Anzahl				= 0.0F; 
            Ditem.Isbrutto				= 0; 
            Ditem.Lfdnr					= 0; 
            Ditem.Extraleistung			= false; 
            Ditem.Ekpreis				= 0.0D; 
            Ditem.Eknebenpreis			= 0.0D; 
        } 

	    #endregion
		
      #region Public Properties
        public string Objekt
        {
            get => Ditem.Objekt;
            // Each setter passes the property name, the current value, the new value and true to
            // SetPropValue and stores its return value. SetPropValue therefore decides what
            // actually ends up in the item, and every other property below follows the same
            // pattern.
            set => Ditem.Objekt = SetPropValue(nameof(Objekt), Ditem.Objekt, value, true);
        }

        public int? Rechnung
        {
            get => Ditem.Rechnung;
            set => Ditem.Rechnung = SetPropValue(nameof(Rechnung), Ditem.Rechnung, value, true);
        }

        public int? Kehrbuch
        {
            get => Ditem.Kehrbuch;
            set => Ditem.Kehrbuch = SetPropValue(nameof(Kehrbuch), Ditem.Kehrbuch, value, true);
        }

        public int? Kontoname
        {
            get => Ditem.Kontoname;
            set => Ditem.Kontoname = SetPropValue(nameof(Kontoname), Ditem.Kontoname, value, true);
        }

        public string Tarifbez
        {
            get => Ditem.Tarifbez;
            set => Ditem.Tarifbez = SetPropValue(nameof(Tarifbez), Ditem.Tarifbez, value, true);
        }

        public short? Tariftyp
        {
            get => Ditem.Tariftyp;
            set => Ditem.Tariftyp = SetPropValue(nameof(Tariftyp), Ditem.Tariftyp, value, true);
        }

        public double? Hlpreis
        {
            get => Ditem.Hlpreis;
            set => Ditem.Hlpreis = SetPropValue(nameof(Hlpreis), Ditem.Hlpreis, value, true);
        }

        public double? Nlpreis
        {
            get => Ditem.Nlpreis;
            set => Ditem.Nlpreis = SetPropValue(nameof(Nlpreis), Ditem.Nlpreis, value, true);
        }

        public double? Mindestpreis
        {
            get => Ditem.Mindestpreis;
            set => Ditem.Mindestpreis = SetPropValue(nameof(Mindestpreis), Ditem.Mindestpreis, value, true);
        }

        public float? Zuschlag
        {
            get => Ditem.Zuschlag;
            set => Ditem.Zuschlag = SetPropValue(nameof(Zuschlag), Ditem.Zuschlag, value, true);
        }

        public int? Vonmonat
        {
            get => Ditem.Vonmonat;
            set => Ditem.Vonmonat = SetPropValue(nameof(Vonmonat), Ditem.Vonmonat, value, true);
        }

        public int? Bismonat
        {
            get => Ditem.Bismonat;
            set => Ditem.Bismonat = SetPropValue(nameof(Bismonat), Ditem.Bismonat, value, true);
        }

        public float? Stk
        {
            get => Ditem.Stk;
            set => Ditem.Stk = SetPropValue(nameof(Stk), Ditem.Stk, value, true);
        }

        public float? Gm
        {
            get => Ditem.Gm;
            set => Ditem.Gm = SetPropValue(nameof(Gm), Ditem.Gm, value, true);
        }

        public short? Kennzahl
        {
            get => Ditem.Kennzahl;
            set => Ditem.Kennzahl = SetPropValue(nameof(Kennzahl), Ditem.Kennzahl, value, true);
        }

        public string Einheithl
        {
            get => Ditem.Einheithl;
            set => Ditem.Einheithl = SetPropValue(nameof(Einheithl), Ditem.Einheithl, value, true);
        }

        public string Einheitnl
        {
            get => Ditem.Einheitnl;
            set => Ditem.Einheitnl = SetPropValue(nameof(Einheitnl), Ditem.Einheitnl, value, true);
        }

        public int? Parteiid
        {
            get => Ditem.Parteiid;
            set => Ditem.Parteiid = SetPropValue(nameof(Parteiid), Ditem.Parteiid, value, true);
        }

        public string Tarif
        {
            get => Ditem.Tarif;
            set => Ditem.Tarif = SetPropValue(nameof(Tarif), Ditem.Tarif, value, true);
        }

        public float? Anzahl
        {
            get => Ditem.Anzahl;
            set => Ditem.Anzahl = SetPropValue(nameof(Anzahl), Ditem.Anzahl, value, true);
        }

        public short? Isbrutto
        {
            get => Ditem.Isbrutto;
            set => Ditem.Isbrutto = SetPropValue(nameof(Isbrutto), Ditem.Isbrutto, value, true);
        }

        public string Detailtext
        {
            get => Ditem.Detailtext;
            set => Ditem.Detailtext = SetPropValue(nameof(Detailtext), Ditem.Detailtext, value, true);
        }

        public short? Lfdnr
        {
            get => Ditem.Lfdnr;
            set => Ditem.Lfdnr = SetPropValue(nameof(Lfdnr), Ditem.Lfdnr, value, true);
        }

        public string Rechnungstext
        {
            get => Ditem.Rechnungstext;
            set => Ditem.Rechnungstext = SetPropValue(nameof(Rechnungstext), Ditem.Rechnungstext, value, true);
        }

        public string Probe
        {
            get => Ditem.Probe;
            set => Ditem.Probe = SetPropValue(nameof(Probe), Ditem.Probe, value, true);
        }

        /// <summary>
        /// Unlike the nullable properties, this one has no null state; it is read and written as a
        /// plain bool.
        /// </summary>
        public bool Extraleistung
        {
            get => Ditem.Extraleistung;
            set => Ditem.Extraleistung = SetPropValue(nameof(Extraleistung), Ditem.Extraleistung, value, true);
        }

        public double? Ekpreis
        {
            get => Ditem.Ekpreis;
            set => Ditem.Ekpreis = SetPropValue(nameof(Ekpreis), Ditem.Ekpreis, value, true);
        }

        public double? Eknebenpreis
        {
            get => Ditem.Eknebenpreis;
            set => Ditem.Eknebenpreis = SetPropValue(nameof(Eknebenpreis), Ditem.Eknebenpreis, value, true);
        }

        public string Kehrtag
        {
            get => Ditem.Kehrtag;
            set => Ditem.Kehrtag = SetPropValue(nameof(Kehrtag), Ditem.Kehrtag, value, true);
        }

        public string Mitarbeiter
        {
            get => Ditem.Mitarbeiter;
            set => Ditem.Mitarbeiter = SetPropValue(nameof(Mitarbeiter), Ditem.Mitarbeiter, value, true);
        }

        public int? Lastchangeid
        {
            get => Ditem.Lastchangeid;
            set => Ditem.Lastchangeid = SetPropValue(nameof(Lastchangeid), Ditem.Lastchangeid, value, true);
        }
      #endregion

		#region Helpers

        /// <summary>
        /// Maps one reader column into the data item by matching the name returned by CheckPrefix
        /// against upper-case column names. It returns true when the column is handled and
        /// otherwise defers to the base class. Values go straight into Ditem, so loading does not
        /// pass through SetPropValue. The typed reader call in each case must match the column's
        /// stored type, for example GetInt16 for short fields and GetFloat for float fields.
        /// </summary>
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (CheckPrefix(propName))
            {
				// Each case maps DBNull to null. For example, a TARIFTYP column that is NULL
				// leaves Tariftyp null, while a value of 3 loads as 3.
				case "OBJEKT":
					Ditem.Objekt			= reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "RECHNUNG":
					Ditem.Rechnung			= reader.IsDBNull(index) ? default(int?) : reader.GetInt32(index);
					return true;
				case "KEHRBUCH":
					Ditem.Kehrbuch			= reader.IsDBNull(index) ? default(int?) : reader.GetInt32(index);
					return true;
				case "KONTONAME":
					Ditem.Kontoname			= reader.IsDBNull(index) ? default(int?) : reader.GetInt32(index);
					return true;
				case "TARIFBEZ":
					Ditem.Tarifbez			= reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "TARIFTYP":
					Ditem.Tariftyp			= reader.IsDBNull(index) ? default(short?) : reader.GetInt16(index);
					return true;
				case "HLPREIS":
					Ditem.Hlpreis			= reader.IsDBNull(index) ? default(double?) : reader.GetDouble(index);
					return true;
				case "NLPREIS":
					Ditem.Nlpreis			= reader.IsDBNull(index) ? default(double?) : reader.GetDouble(index);
					return true;
				case "MINDESTPREIS":
					Ditem.Mindestpreis		= reader.IsDBNull(index) ? default(double?) : reader.GetDouble(index);
					return true;
				case "ZUSCHLAG":
					Ditem.Zuschlag			= reader.IsDBNull(index) ? default(float?) : reader.GetFloat(index);
					return true;
				case "VONMONAT":
					Ditem.Vonmonat			= reader.IsDBNull(index) ? default(int?) : reader.GetInt32(index);
					return true;
				case "BISMONAT":
					Ditem.Bismonat			= reader.IsDBNull(index) ? default(int?) : reader.GetInt32(index);
					return true;
				case "STK":
					Ditem.Stk				= reader.IsDBNull(index) ? default(float?) : reader.GetFloat(index);
					return true;
				case "GM":
					Ditem.Gm				= reader.IsDBNull(index) ? default(float?) : reader.GetFloat(index);
					return true;
				case "KENNZAHL":
					Ditem.Kennzahl			= reader.IsDBNull(index) ? default(short?) : reader.GetInt16(index);
					return true;
				case "EINHEITHL":
					Ditem.Einheithl			= reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "EINHEITNL":
					Ditem.Einheitnl			= reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "PARTEIID":
					Ditem.Parteiid			= reader.IsDBNull(index) ? default(int?) : reader.GetInt32(index);
					return true;
				case "TARIF":
					Ditem.Tarif				= reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "ANZAHL":
					Ditem.Anzahl			= reader.IsDBNull(index) ? default(float?) : reader.GetFloat(index);
					return true;
				case "ISBRUTTO":
					Ditem.Isbrutto			= reader.IsDBNull(index) ? default(short?) : reader.GetInt16(index);
					return true;
				case "DETAILTEXT":
					Ditem.Detailtext		= reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "LFDNR":
					Ditem.Lfdnr				= reader.IsDBNull(index) ? default(short?) : reader.GetInt16(index);
					return true;
				case "RECHNUNGSTEXT":
					Ditem.Rechnungstext		= reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "PROBE":
					Ditem.Probe				= reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "EXTRALEISTUNG":
					// This column is stored as text, not as a number. Only the exact string J
					// gives true, so NULL, N or a lower-case j all give false.
					Ditem.Extraleistung		= !reader.IsDBNull(index) && reader.GetString(index) == "J";
					return true;
				case "EKPREIS":
					Ditem.Ekpreis			= reader.IsDBNull(index) ? default(double?) : reader.GetDouble(index);
					return true;
				case "EKNEBENPREIS":
					Ditem.Eknebenpreis		= reader.IsDBNull(index) ? default(double?) : reader.GetDouble(index);
					return true;
				case "KEHRTAG":
					Ditem.Kehrtag			= reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "MITARBEITER":
					Ditem.Mitarbeiter		= reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "LASTCHANGEID":
					Ditem.Lastchangeid		= reader.IsDBNull(index) ? default(int?) : reader.GetInt32(index);
					return true;
                // Any name not listed above, including the id column if present, is left for
                // RecordId to handle.
                default:
					return base.LoadProperty(reader, propName, index);
             }
         }

        /// <summary>
        /// Validates a candidate value by parameter name and never throws. A null value always
        /// passes, and Probe must be one of three exact strings. Other names go to the base check,
        /// and any exception is turned into false.
        /// </summary>
        protected override bool InternalCheckValue(object value, string paramName)
        {
            try
            {
                // This check comes before paramName is touched, so a null value passes even when
                // paramName is null.
                if (value == null) return true;
                // Upper-casing makes the name match case-insensitive, so probe, Probe and PROBE
                // all reach the same case. A null paramName throws here, and the catch below turns
                // that into false.
                switch (paramName.ToUpper())
                {
                    case "PROBE":
						// These comparisons use object Equals, so they are exact and
						// case-sensitive. The string J passes, while a lower-case j or the char
						// 'J' falls through to false.
						if(Equals(value, "J")) return true;
						if(Equals(value, "N")) return true;
						if(Equals(value, "X")) return true;
                        return false;
                }

                return base.InternalCheckValue(value, paramName);
            }
            catch (System.Exception)
            {
                // Any exception, whether from the name handling or from the base check, counts as
                // a failed check.
                return false;
            }
        }

		#endregion
    }
}
