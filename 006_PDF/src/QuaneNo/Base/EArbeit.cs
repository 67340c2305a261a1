/*
 * Wraps a DiArbeit data item in a record class. The item is created lazily on first access to
 * Ditem, and every typed property reads straight from it. Every setter passes the property name,
 * the old value and the new value to SetPropValue and stores what that call returns. LoadProperty
 * fills the same item from an IDataReader one column at a time, matching on the result of
 * CheckPrefix. InternalCheckValue checks single values, and only Kehrmonat gets its own range
 * there. The constructor sets the numeric fields and Extra so a new record starts at zero and
 * false rather than null, and GetChangeInfo builds a short label from Tarif and Bezeichnung.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using LorleVel;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    public class EArbeit : RecordId, IRecChangeInfo, IRecId, IRecBase, IRec
    {
          
        /// <summary>
        /// Backing field for Ditem; it stays null until the getter first runs, so nothing is
        /// allocated before it is needed.
        /// </summary>
        private DiArbeit ditem = null;
        public DiArbeit Ditem
        {

            // Creates the item on first read and caches it. The 'as' cast yields null if
            // CreateDataItem ever returns another type, so an override must keep returning a
            // DiArbeit.
            get { return ditem ?? (ditem = CreateDataItem() as DiArbeit); }
        }

        /// <summary>
        /// Factory used by the Ditem getter. It returns a fresh, empty DiArbeit on each call, so
        /// calling it directly does not touch the cached item.
        /// </summary>
        protected override DiBase CreateDataItem()
        {
            return new DiArbeit();
        }

        /// <summary>
        /// Hands out the cached item itself, by reference, so changes made through it show in this
        /// record's properties. If T is a type DiArbeit cannot be cast to, the 'as' cast returns
        /// null.
        /// </summary>
        public override T GetData<T>()
        {
            return Ditem as T;
        }

        #region Id

        /// <summary>
        /// Id is kept on the data item; these overrides point the base class's Id hooks at
        /// Ditem.Id, so the Id loaded into the item and the record's Id are the same value.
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
        /// Reading Ditem here creates the data item, and the defaults are then assigned directly to
        /// it rather than through SetPropValue. Fields not listed start as null: Tarif, Kbid, the
        /// text fields, Lastchangeid and Zeit.
        /// </summary>
        public EArbeit()
        {    
        	Ditem.Auftragid = 0;
        	Ditem.Lfdnr = 0;
        	Ditem.Tariftyp = 0;
        	Ditem.Kehrmonat = 0;
        	// Extra is a plain bool with no null state; false is also what LoadProperty produces
        	// for a NULL column.
        	Ditem.Extra = false;
        	Ditem.Stk = 0;
        	Ditem.Gm = 0;
        	Ditem.Anzahl = 0;
        	Ditem.Hlpreis = 0;
        	Ditem.Nlpreis = 0;
        	Ditem.Ekpreis = 0;
        	Ditem.Eknebenpreis = 0;
        	Ditem.Zuschlag = 0;
        	Ditem.Kontoname = 0;
        }
        #endregion //Defaults

 
    	#region Properties
    	
    	#region Auftragid
        public int? Auftragid { 
    		get { return Ditem.Auftragid;}
    		// All setters follow this pattern. The name string matches the property name and goes
    		// to SetPropValue together with the current and new value. The field then takes
    		// SetPropValue's return value, so whatever that call returns is stored, not
    		// necessarily value itself.
    		set  { Ditem.Auftragid = SetPropValue("Auftragid", Ditem.Auftragid, value);}
    	}
    	#endregion //Auftragid
    	
    	#region Lfdnr
        public short? Lfdnr { 
    		get { return Ditem.Lfdnr;}
    		set  { Ditem.Lfdnr = SetPropValue("Lfdnr", Ditem.Lfdnr, value);}
    	}
    	#endregion //Lfdnr
    	
    	#region Tariftyp
        public short? Tariftyp { 
    		get { return Ditem.Tariftyp;}
    		set  { Ditem.Tariftyp = SetPropValue("Tariftyp", Ditem.Tariftyp, value);}
    	}
    	#endregion //Tariftyp
    	
    	#region Tarif
        public string Tarif { 
    		get { return Ditem.Tarif;}
    		set  { Ditem.Tarif = SetPropValue("Tarif", Ditem.Tarif, value);}
    	}
    	#endregion //Tarif
    	
    	#region Kbid
        public int? Kbid { 
    		get { return Ditem.Kbid;}
    		set  { Ditem.Kbid = SetPropValue("Kbid", Ditem.Kbid, value);}
    	}
    	#endregion //Kbid
    	
    	#region Kehrmonat
        /// <summary>
        /// InternalCheckValue accepts only null or 0 to 12 for this property; the constructor
        /// default of 0 lies inside that range.
        /// </summary>
        public short? Kehrmonat { 
    		get { return Ditem.Kehrmonat;}
    		set  { Ditem.Kehrmonat = SetPropValue("Kehrmonat", Ditem.Kehrmonat, value);}
    	}
    	#endregion //Kehrmonat
    	
    	#region Extra
        public bool Extra { 
    		get { return Ditem.Extra;}
    		set  { Ditem.Extra = SetPropValue("Extra", Ditem.Extra, value);}
    	}
    	#endregion //Extra
    	
    	#region Einheithl
        public string Einheithl { 
    		get { return Ditem.Einheithl;}
    		set  { Ditem.Einheithl = SetPropValue("Einheithl", Ditem.Einheithl, value);}
    	}
    	#endregion //Einheithl
    	
    	#region Bezeichnung
        public string Bezeichnung { 
    		get { return Ditem.Bezeichnung;}
    		set  { Ditem.Bezeichnung = SetPropValue("Bezeichnung", Ditem.Bezeichnung, value);}
    	}
    	#endregion //Bezeichnung
    	
    	#region Detailtext
        public string Detailtext { 
    		get { return Ditem.Detailtext;}
    		set  { Ditem.Detailtext = SetPropValue("Detailtext", Ditem.Detailtext, value);}
    	}
    	#endregion //Detailtext
    	
    	#region Rechnungstext
        public string Rechnungstext { 
    		get { return Ditem.Rechnungstext;}
    		set  { Ditem.Rechnungstext = SetPropValue("Rechnungstext", Ditem.Rechnungstext, value);}
    	}
    	#endregion //Rechnungstext
    	
    	#region Stk
        public float? Stk { 
    		get { return Ditem.Stk;}
    		set  { Ditem.Stk = SetPropValue("Stk", Ditem.Stk, value);}
    	}
    	#endregion //Stk
    	
    	#region Gm
        public float? Gm { 
    		get { return Ditem.Gm;}
    		set  { Ditem.Gm = SetPropValue("Gm", Ditem.Gm, value);}
    	}
    	#endregion //Gm
    	
    	#region Anzahl
        public float? Anzahl { 
    		get { return Ditem.Anzahl;}
    		set  { Ditem.Anzahl = SetPropValue("Anzahl", Ditem.Anzahl, value);}
    	}
    	#endregion //Anzahl
    	
    	#region Hlpreis
        public double? Hlpreis { 
    		get { return Ditem.Hlpreis;}
    		set  { Ditem.Hlpreis = SetPropValue("Hlpreis", Ditem.Hlpreis, value);}
    	}
    	#endregion //Hlpreis
    	
    	#region Nlpreis
        public double? Nlpreis { 
    		get { return Ditem.Nlpreis;}
    		set  { Ditem.Nlpreis = SetPropValue("Nlpreis", Ditem.Nlpreis, value);}
    	}
    	#endregion //Nlpreis
    	
    	#region Ekpreis
        public double? Ekpreis { 
    		get { return Ditem.Ekpreis;}
    		set  { Ditem.Ekpreis = SetPropValue("Ekpreis", Ditem.Ekpreis, value);}
    	}
    	#endregion //Ekpreis
    	
    	#region Eknebenpreis
        public double? Eknebenpreis { 
    		get { return Ditem.Eknebenpreis;}
    		set  { Ditem.Eknebenpreis = SetPropValue("Eknebenpreis", Ditem.Eknebenpreis, value);}
    	}
    	#endregion //Eknebenpreis
    	
    	#region Zuschlag
        public float? Zuschlag { 
    		get { return Ditem.Zuschlag;}
    		set  { Ditem.Zuschlag = SetPropValue("Zuschlag", Ditem.Zuschlag, value);}
    	}
    	#endregion //Zuschlag
    	
    	#region Kehrtag
        public string Kehrtag { 
    		get { return Ditem.Kehrtag;}
    		set  { Ditem.Kehrtag = SetPropValue("Kehrtag", Ditem.Kehrtag, value);}
    	}
    	#endregion //Kehrtag
    	
    	#region Mitarbeiter
        public string Mitarbeiter { 
    		get { return Ditem.Mitarbeiter;}
    		set  { Ditem.Mitarbeiter = SetPropValue("Mitarbeiter", Ditem.Mitarbeiter, value);}
    	}
    	#endregion //Mitarbeiter
    	
    	#region Kontoname
        /// <summary>
        /// Despite its name, Kontoname is an int? and is read with GetInt32, so it holds a number,
        /// not text.
        /// </summary>
        public int? Kontoname { 
    		get { return Ditem.Kontoname;}
    		set  { Ditem.Kontoname = SetPropValue("Kontoname", Ditem.Kontoname, value);}
    	}
    	#endregion //Kontoname
    	
    	#region Lastchangeid
        public int? Lastchangeid { 
    		get { return Ditem.Lastchangeid;}
    		set  { Ditem.Lastchangeid = SetPropValue("Lastchangeid", Ditem.Lastchangeid, value);}
    	}
    	#endregion //Lastchangeid
    	
    	#region Zeit
        public short? Zeit { 
    		get { return Ditem.Zeit;}
    		set  { Ditem.Zeit = SetPropValue("Zeit", Ditem.Zeit, value);}
    	}
    	#endregion //Zeit
    	
        #endregion //Properties
	    #region LoadProperty
	    /// <summary>
	    /// Handles one column per call. CheckPrefix turns propName into the key that is compared
	    /// against the upper-case names below. A matched column is written straight to Ditem,
	    /// bypassing SetPropValue, and the method returns true. Unmatched names go to the base
	    /// class, and its answer is returned. Each typed getter expects the column to hold that
	    /// type, and IsDBNull is checked first so that NULL becomes null.
	    /// </summary>
	    public override bool LoadProperty(IDataReader reader, string propName, int index)
	    {
	        switch (CheckPrefix(propName))
	        {

                case "AUFTRAGID":
                    Ditem.Auftragid = reader.IsDBNull(index) ? (int?) null : reader.GetInt32(index);
                    break;

                case "LFDNR":
                    Ditem.Lfdnr = reader.IsDBNull(index) ? (short?) null : reader.GetInt16(index);
                    break;

                case "TARIFTYP":
                    Ditem.Tariftyp = reader.IsDBNull(index) ? (short?) null : reader.GetInt16(index);
                    break;

                case "TARIF":
                    Ditem.Tarif = reader.IsDBNull(index) ? (string) null : reader.GetString(index);
                    break;

                case "KBID":
                    Ditem.Kbid = reader.IsDBNull(index) ? (int?) null : reader.GetInt32(index);
                    break;

                case "KEHRMONAT":
                    Ditem.Kehrmonat = reader.IsDBNull(index) ? (short?) null : reader.GetInt16(index);
                    break;

                case "EXTRA":
                    // Only the exact string "J" gives true. NULL, "N", an empty string or a
                    // lowercase "j" all give false, because string == is an ordinal,
                    // case-sensitive comparison.
                    Ditem.Extra = !reader.IsDBNull(index) && reader.GetString(index) == "J";
                    break;

                case "EINHEITHL":
                    Ditem.Einheithl = reader.IsDBNull(index) ? (string) null : reader.GetString(index);
                    break;

                case "BEZEICHNUNG":
                    Ditem.Bezeichnung = reader.IsDBNull(index) ? (string) null : reader.GetString(index);
                    break;

                case "DETAILTEXT":
                    Ditem.Detailtext = reader.IsDBNull(index) ? (string) null : reader.GetString(index);
                    break;

                case "RECHNUNGSTEXT":
                    Ditem.Rechnungstext = reader.IsDBNull(index) ? (string) null : reader.GetString(index);
                    break;

                case "STK":
                    Ditem.Stk = reader.IsDBNull(index) ? (float?) null : reader.GetFloat(index);
                    break;

                case "GM":
                    Ditem.Gm = reader.IsDBNull(index) ? (float?) null : reader.GetFloat(index);
                    break;

                case "ANZAHL":
                    Ditem.Anzahl = reader.IsDBNull(index) ? (float?) null : reader.GetFloat(index);
                    break;

                case "HLPREIS":
                    Ditem.Hlpreis = reader.IsDBNull(index) ? (double?) null : reader.GetDouble(index);
                    break;

                case "NLPREIS":
                    Ditem.Nlpreis = reader.IsDBNull(index) ? (double?) null : reader.GetDouble(index);
                    break;

                case "EKPREIS":
                    Ditem.Ekpreis = reader.IsDBNull(index) ? (double?) null : reader.GetDouble(index);
                    break;

                case "EKNEBENPREIS":
                    Ditem.Eknebenpreis = reader.IsDBNull(index) ? (double?) null : reader.GetDouble(index);
                    break;

                case "ZUSCHLAG":
                    Ditem.Zuschlag = reader.IsDBNull(index) ? (float?) null : reader.GetFloat(index);
                    break;

                case "KEHRTAG":
                    Ditem.Kehrtag = reader.IsDBNull(index) ? (string) null : reader.GetString(index);
                    break;

                case "MITARBEITER":
                    Ditem.Mitarbeiter = reader.IsDBNull(index) ? (string) null : reader.GetString(index);
                    break;

                case "KONTONAME":
                    Ditem.Kontoname = reader.IsDBNull(index) ? (int?) null : reader.GetInt32(index);
                    break;

                case "LASTCHANGEID":
                    Ditem.Lastchangeid = reader.IsDBNull(index) ? (int?) null : reader.GetInt32(index);
                    break;

                case "ZEIT":
                    Ditem.Zeit = reader.IsDBNull(index) ? (short?) null : reader.GetInt16(index);
                    break;

                default:
                    return base.LoadProperty(reader, propName, index);
            }
            return true;
	    }
	    #endregion //LoadProperty

 
        #region CheckValue
        /// <summary>
        /// Returns whether value is acceptable for the named property. A null value is accepted
        /// before the name is even looked at. Only Kehrmonat has its own rule here; every other
        /// name is handed to the base class. Any exception raised while converting, including one
        /// from a null paramName, makes the result false instead of propagating.
        /// </summary>
        protected override bool InternalCheckValue(object value, string paramName)
        {
            try {

                if (value == null)
                    return true;
                switch (paramName.ToUpper())
                {

                    case "KEHRMONAT":
                        // Convert.ToInt16 accepts numbers and numeric strings. The string "5"
                        // passes as 5, and 13 fails the range check. 70000 overflows a short and
                        // lands in the catch. Those three inputs therefore yield true, false and
                        // false.
                        var c7Val = Convert.ToInt16(value);
                        if (c7Val >= 0 && c7Val <= 12)
                            return true;  
                        break;
                    default:
                        return base.InternalCheckValue(value, paramName);
                }
                return false;
                           
            }
         catch(Exception)
            {
                return false;
            }
        }
        #endregion //CheckValue


		#region additional Code
        /// <summary>
        /// Read-only and always null for this record, unlike EAufgaben, where Objekt is a stored
        /// column.
        /// </summary>
        public string Objekt
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Label made of Tarif and Bezeichnung separated by one space. A null part counts as empty,
        /// so a null Tarif with Bezeichnung "Abc" gives " Abc". The method is virtual, so a
        /// subclass may build a different label.
        /// </summary>
        public virtual string GetChangeInfo()
        {
            return Tarif + " " + Bezeichnung;
        }
		#endregion //additional Code

	}
}
