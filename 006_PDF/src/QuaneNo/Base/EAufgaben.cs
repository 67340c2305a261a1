/*
 * Keeps one record type in two classes. DiAufgaben is the column-mapped data holder whose
 * properties carry [DbProperty]. EAufgaben wraps one lazily created DiAufgaben and exposes its
 * fields through properties whose setters route through SetPropValue. LoadProperty copies reader
 * columns into the item by upper-case name, and InternalCheckValue rejects years before 1940 for
 * the five date properties. Abgeschlossen is flagged read-only on the data holder, so EAufgaben
 * offers only a getter for it, yet LoadProperty still fills it from the reader.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using LorleVel;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    /// <summary>
    /// Plain data holder with no logic. Every value-type property is nullable, so a database NULL
    /// maps to null, and the Id comes from DiId.
    /// </summary>
    public class DiAufgaben : DiId
    {
          
        [DbProperty]
        public string Objekt {get; set;}
            
        [DbProperty]
        public string Mitarbeiter {get; set;}
            
        [DbProperty]
        public DateTime? Datum {get; set;}
            
        [DbProperty]
        public string Bezeichnung {get; set;}
            
        [DbProperty]
        public string Text {get; set;}
            
        [DbProperty]
        public short? Periode {get; set;}
            
        [DbProperty]
        public short? Termintyp {get; set;}
            
        [DbProperty]
        public int? Parteiid {get; set;}
            
        [DbProperty]
        public int? Referenzid {get; set;}
            
        [DbProperty]
        public string Referenz {get; set;}
            
        [DbProperty]
        public DateTime? Letztedurchfuehrung {get; set;}
            
        [DbProperty]
        public DateTime? Naechstertermin {get; set;}
            
        [DbProperty]
        public DateTime? Faelligbis {get; set;}
            
        [DbProperty]
        public int? Lastchangeid {get; set;}
            
        [DbProperty]
        public DateTime? Basisdatum {get; set;}
            
        /// <summary>
        /// Flagged ReadOnly on its attribute, but the C# property still has a public setter.
        /// LoadProperty uses that setter to fill it, while EAufgaben exposes no setter of its own.
        /// </summary>
        [DbProperty(ReadOnly = true)]
        public string Abgeschlossen {get; set;}
            
        [DbProperty]
        public string Stringfeld {get; set;}
            
    }

    public class EAufgaben : RecordId
    {
          
        private DiAufgaben ditem = null;
        public DiAufgaben Ditem
        {

            // Creates the DiAufgaben on first read and caches it. If CreateDataItem returned any
            // other type, the 'as' cast would leave Ditem null.
            get { return ditem ?? (ditem = CreateDataItem() as DiAufgaben); }
        }

        protected override DiBase CreateDataItem()
        {
            return new DiAufgaben();
        }

        /// <summary>
        /// Returns the cached item by reference, so changes made through it show in this record's
        /// properties. A T that DiAufgaben cannot be cast to gives null.
        /// </summary>
        public override T GetData<T>()
        {
            return Ditem as T;
        }

        #region Id

        /// <summary>
        /// Id is kept on the data item, so the base class's Id hooks read and write Ditem.Id.
        /// </summary>
        protected override int? IdGetter()
        {
            return Ditem.Id;
        }

      

        protected override void IdSetter(int? value)
        {
            Ditem.Id = value;
        }

        #endregion //Id

        #region Defaults
   
        /// <summary>
        /// Reading Ditem here creates the item. Periode and Termintyp start at 0, and every other
        /// field, including all the dates, starts as null. The assignments go straight to the item,
        /// not through SetPropValue.
        /// </summary>
        public EAufgaben()
        {    
        	Ditem.Periode = 0;
        	Ditem.Termintyp = 0;
        }
        #endregion //Defaults

 
    	#region Properties
    	
    	#region Objekt
        /// <summary>
        /// Each setter passes the property name, the current value and the new value to
        /// SetPropValue and stores that call's return value in the item.
        /// </summary>
        public string Objekt { 
    		get { return Ditem.Objekt;}
    		set  { Ditem.Objekt = SetPropValue("Objekt", Ditem.Objekt, value);}
    	}
    	#endregion //Objekt
    	
    	#region Mitarbeiter
        public string Mitarbeiter { 
    		get { return Ditem.Mitarbeiter;}
    		set  { Ditem.Mitarbeiter = SetPropValue("Mitarbeiter", Ditem.Mitarbeiter, value);}
    	}
    	#endregion //Mitarbeiter
    	
    	#region Datum
        public DateTime? Datum { 
    		get { return Ditem.Datum;}
    		set  { Ditem.Datum = SetPropValue("Datum", Ditem.Datum, value);}
    	}
    	#endregion //Datum
    	
    	#region Bezeichnung
        public string Bezeichnung { 
    		get { return Ditem.Bezeichnung;}
    		set  { Ditem.Bezeichnung = SetPropValue("Bezeichnung", Ditem.Bezeichnung, value);}
    	}
    	#endregion //Bezeichnung
    	
    	#region Text
        public string Text { 
    		get { return Ditem.Text;}
    		set  { Ditem.Text = SetPropValue("Text", Ditem.Text, value);}
    	}
    	#endregion //Text
    	
    	#region Periode
        public short? Periode { 
    		get { return Ditem.Periode;}
    		set  { Ditem.Periode = SetPropValue("Periode", Ditem.Periode, value);}
    	}
    	#endregion //Periode
    	
    	#region Termintyp
        public short? Termintyp { 
    		get { return Ditem.Termintyp;}
    		set  { Ditem.Termintyp = SetPropValue("Termintyp", Ditem.Termintyp, value);}
    	}
    	#endregion //Termintyp
    	
    	#region Parteiid
        public int? Parteiid { 
    		get { return Ditem.Parteiid;}
    		set  { Ditem.Parteiid = SetPropValue("Parteiid", Ditem.Parteiid, value);}
    	}
    	#endregion //Parteiid
    	
    	#region Referenzid
        public int? Referenzid { 
    		get { return Ditem.Referenzid;}
    		set  { Ditem.Referenzid = SetPropValue("Referenzid", Ditem.Referenzid, value);}
    	}
    	#endregion //Referenzid
    	
    	#region Referenz
        public string Referenz { 
    		get { return Ditem.Referenz;}
    		set  { Ditem.Referenz = SetPropValue("Referenz", Ditem.Referenz, value);}
    	}
    	#endregion //Referenz
    	
    	#region Letztedurchfuehrung
        public DateTime? Letztedurchfuehrung { 
    		get { return Ditem.Letztedurchfuehrung;}
    		set  { Ditem.Letztedurchfuehrung = SetPropValue("Letztedurchfuehrung", Ditem.Letztedurchfuehrung, value);}
    	}
    	#endregion //Letztedurchfuehrung
    	
    	#region Naechstertermin
        public DateTime? Naechstertermin { 
    		get { return Ditem.Naechstertermin;}
    		set  { Ditem.Naechstertermin = SetPropValue("Naechstertermin", Ditem.Naechstertermin, value);}
    	}
    	#endregion //Naechstertermin
    	
    	#region Faelligbis
        public DateTime? Faelligbis { 
    		get { return Ditem.Faelligbis;}
    		set  { Ditem.Faelligbis = SetPropValue("Faelligbis", Ditem.Faelligbis, value);}
    	}
    	#endregion //Faelligbis
    	
    	#region Lastchangeid
        public int? Lastchangeid { 
    		get { return Ditem.Lastchangeid;}
    		set  { Ditem.Lastchangeid = SetPropValue("Lastchangeid", Ditem.Lastchangeid, value);}
    	}
    	#endregion //Lastchangeid
    	
    	#region Basisdatum
        public DateTime? Basisdatum { 
    		get { return Ditem.Basisdatum;}
    		set  { Ditem.Basisdatum = SetPropValue("Basisdatum", Ditem.Basisdatum, value);}
    	}
    	#endregion //Basisdatum
    	
    	#region Abgeschlossen
        /// <summary>
        /// Getter only; the value arrives through LoadProperty, and code that must change it has to
        /// go through Ditem.
        /// </summary>
        public string Abgeschlossen { 
    		get { return Ditem.Abgeschlossen; }
    	}
    	#endregion //Abgeschlossen
    	
    	#region Stringfeld
        public string Stringfeld { 
    		get { return Ditem.Stringfeld;}
    		set  { Ditem.Stringfeld = SetPropValue("Stringfeld", Ditem.Stringfeld, value);}
    	}
    	#endregion //Stringfeld
    	
        #endregion //Properties
	    #region LoadProperty
	    /// <summary>
	    /// Handles one column per call and matches the key from CheckPrefix against the upper-case
	    /// names below. A match is written directly to Ditem, skipping SetPropValue, and returns
	    /// true. Any other name is passed to the base class, whose result is returned. Date columns
	    /// use GetDateTime, so the reader must supply them as a date type.
	    /// </summary>
	    public override bool LoadProperty(IDataReader reader, string propName, int index)
	    {
	        switch (CheckPrefix(propName))
	        {

                case "OBJEKT":
                    Ditem.Objekt = reader.IsDBNull(index) ? (string) null : reader.GetString(index);
                    break;

                case "MITARBEITER":
                    Ditem.Mitarbeiter = reader.IsDBNull(index) ? (string) null : reader.GetString(index);
                    break;

                case "DATUM":
                    Ditem.Datum = reader.IsDBNull(index) ? (DateTime?) null : reader.GetDateTime(index);
                    break;

                case "BEZEICHNUNG":
                    Ditem.Bezeichnung = reader.IsDBNull(index) ? (string) null : reader.GetString(index);
                    break;

                case "TEXT":
                    Ditem.Text = reader.IsDBNull(index) ? (string) null : reader.GetString(index);
                    break;

                case "PERIODE":
                    Ditem.Periode = reader.IsDBNull(index) ? (short?) null : reader.GetInt16(index);
                    break;

                case "TERMINTYP":
                    Ditem.Termintyp = reader.IsDBNull(index) ? (short?) null : reader.GetInt16(index);
                    break;

                case "PARTEIID":
                    Ditem.Parteiid = reader.IsDBNull(index) ? (int?) null : reader.GetInt32(index);
                    break;

                case "REFERENZID":
                    Ditem.Referenzid = reader.IsDBNull(index) ? (int?) null : reader.GetInt32(index);
                    break;

                case "REFERENZ":
                    Ditem.Referenz = reader.IsDBNull(index) ? (string) null : reader.GetString(index);
                    break;

                case "LETZTEDURCHFUEHRUNG":
                    Ditem.Letztedurchfuehrung = reader.IsDBNull(index) ? (DateTime?) null : reader.GetDateTime(index);
                    break;

                case "NAECHSTERTERMIN":
                    Ditem.Naechstertermin = reader.IsDBNull(index) ? (DateTime?) null : reader.GetDateTime(index);
                    break;

                case "FAELLIGBIS":
                    Ditem.Faelligbis = reader.IsDBNull(index) ? (DateTime?) null : reader.GetDateTime(index);
                    break;

                case "LASTCHANGEID":
                    Ditem.Lastchangeid = reader.IsDBNull(index) ? (int?) null : reader.GetInt32(index);
                    break;

                case "BASISDATUM":
                    Ditem.Basisdatum = reader.IsDBNull(index) ? (DateTime?) null : reader.GetDateTime(index);
                    break;

                // Loaded like any other column even though the property has no setter on the
                // record; this is the path by which its value arrives.
                case "ABGESCHLOSSEN":
                    Ditem.Abgeschlossen = reader.IsDBNull(index) ? (string) null : reader.GetString(index);
                    break;

                case "STRINGFELD":
                    Ditem.Stringfeld = reader.IsDBNull(index) ? (string) null : reader.GetString(index);
                    break;

                default:
                    return base.LoadProperty(reader, propName, index);
            }
            return true;
	    }
	    #endregion //LoadProperty

 
        #region CheckValue
        /// <summary>
        /// A null value is always valid. For the five date properties the year must be 1940 or
        /// later, and other names fall through to the base class. A conversion error, such as a
        /// string that is not a date, is caught and gives false.
        /// </summary>
        protected override bool InternalCheckValue(object value, string paramName)
        {
            try {

                if (value == null)
                    return true;
                switch (paramName.ToUpper())
                {

                    case "DATUM":
                        // 1940-01-01 passes, while 1939-12-31 fails and breaks out to return
                        // false. Convert.ToDateTime parses a string with the current culture, so
                        // the same text can pass on one machine and throw on another.
                        var c4Val = Convert.ToDateTime (value);
                        if (c4Val.Year >= 1940)
                            return true;  
                        break;

                    // Same year-1940 rule as Datum. Each date has its own case, so a new date
                    // column needs a case of its own here.
                    case "LETZTEDURCHFUEHRUNG":
                        var c11Val = Convert.ToDateTime (value);
                        if (c11Val.Year >= 1940)
                            return true;  
                        break;

                    case "NAECHSTERTERMIN":
                        var c12Val = Convert.ToDateTime (value);
                        if (c12Val.Year >= 1940)
                            return true;  
                        break;

                    case "FAELLIGBIS":
                        var c13Val = Convert.ToDateTime (value);
                        if (c13Val.Year >= 1940)
                            return true;  
                        break;

                    case "BASISDATUM":
                        var c15Val = Convert.ToDateTime (value);
                        if (c15Val.Year >= 1940)
                            return true;  
                        break;
                    default:
                        return base.InternalCheckValue(value, paramName);
                }
                // Reached only when a date case failed its year check.
                return false;
                           
            }
         catch(Exception)
            {
                return false;
            }
        }
        #endregion //CheckValue


	}
}
