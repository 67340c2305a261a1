/*
 * Declares DiTarif, the data item for one Tarif row, as a flat set of DbProperty-tagged
 * properties; this file contains no record wrapper or loading code for it. Nullable numbers and
 * strings hold columns that may be empty, and every Boolean is non-nullable and tagged dbtBoolean.
 * Sorttarif is the only property marked ReadOnly.
 */
using System;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    /// <summary>
    /// Like the other data items in this namespace, it derives from DiId, which supplies the Id
    /// that the record classes read and write.
    /// </summary>
    public class DiTarif:DiId
    {
        [DbProperty]
        public String Tarifnr{get;set; }
        
        [DbProperty]
        public String Name2{get;set; }
        
        /// <summary>
        /// Int16? and Int32? are mixed across this class: Firma is Int16?, while Route and the id
        /// references are Int32?. The loaders in this document call GetInt16 or GetInt32 to match
        /// the property type, so a type change here needs the matching read.
        /// </summary>
        [DbProperty]
        public Int16? Firma{get;set; }
        
        [DbProperty]
        public String Mitarbeiter{get;set; }
        
        /// <summary>
        /// Every Boolean here carries dbtBoolean. The loaders in this document read such columns as
        /// text and map only "J" to true. Because these properties are non-nullable, an absent
        /// value shows up as false rather than null.
        /// </summary>
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Kehrbuchdruck{get;set; }
        
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Kehrlistendruck{get;set; }
        
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Rechdruck{get;set; }
        
        /// <summary>
        /// Hauptzeit, Nebenzeit, Zuschlag, Sonderzeit, Schmutzarbeit and Gewicht are Single?. A
        /// loader must read them into a Single, not a Double.
        /// </summary>
        [DbProperty]
        public Single? Hauptzeit{get;set; }
        
        [DbProperty]
        public Single? Nebenzeit{get;set; }
        
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Verwendemindest{get;set; }
        
        [DbProperty]
        public Int16? Jahresmodus{get;set; }
        
        [DbProperty]
        public String Kehrschema{get;set; }
        
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Aliquot{get;set; }
        
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Quittierung{get;set; }
        
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Vonrechts{get;set; }
        
        [DbProperty]
        public String Einheithl{get;set; }
        
        [DbProperty]
        public String Einheitnl{get;set; }
        
        [DbProperty]
        public String Name{get;set; }
        
        [DbProperty]
        public Int32? Route{get;set; }
        
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Terminevergeben{get;set; }
        
        [DbProperty]
        public String Namekehrbuch{get;set; }
        
        [DbProperty]
        public String Kategorie{get;set; }
        
        [DbProperty]
        public Int16? Grundgeschosse{get;set; }
        
        [DbProperty]
        public String Namerech{get;set; }
        
        /// <summary>
        /// This is the only DbProperty in the class with ReadOnly=true; keep that flag if the
        /// property is edited, because it is what marks this column differently from every other
        /// one here.
        /// </summary>
        [DbProperty(ReadOnly=true)]
        public String Sorttarif{get;set; }
        
        [DbProperty]
        public String Extra{get;set; }
        
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Aktiviert{get;set; }
        
        [DbProperty]
        public String Gruppentext{get;set; }
        
        [DbProperty]
        public Int16? Filternr{get;set; }
        
        [DbProperty]
        public Int16? Tariftyp{get;set; }
        
        [DbProperty]
        public Int32? Kontoname{get;set; }
        
        [DbProperty]
        public String Artikelmatchcode{get;set; }
        
        [DbProperty]
        public Int32? Lieferid{get;set; }
        
        /// <summary>
        /// Ekpreis and Eknebenpreis are the only Double? properties in the class, unlike the
        /// Single? fields above.
        /// </summary>
        [DbProperty]
        public Double? Ekpreis{get;set; }
        
        [DbProperty]
        public Double? Eknebenpreis{get;set; }
        
        [DbProperty]
        public Int16? Bestellmenge{get;set; }
        
        [DbProperty]
        public Int16? Lagermenge{get;set; }
        
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Lagerbar{get;set; }
        
        [DbProperty]
        public String Lagerort{get;set; }
        
        [DbProperty]
        public Single? Zuschlag{get;set; }
        
        [DbProperty]
        public Int32? Statusid{get;set; }
        
        [DbProperty]
        public Single? Sonderzeit{get;set; }
        
        [DbProperty]
        public Single? Schmutzarbeit{get;set; }
        
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Fuerleistung{get;set; }
        
        [DbProperty]
        public String Ean{get;set; }
        
        [DbProperty]
        public Int16? Palmenge{get;set; }
        
        [DbProperty]
        public Int16? Rabgruppe{get;set; }
        
        [DbProperty]
        public Single? Gewicht{get;set; }
        
        [DbProperty]
        public String Text{get;set; }
        
        [DbProperty]
        public String Textintern{get;set; }
        
        [DbProperty]
        public String Orgtxt1{get;set; }
        
        [DbProperty]
        public String Orgtxt2{get;set; }
        
        [DbProperty]
        public String Orgtxt3{get;set; }
        
        [DbProperty]
        public String Arttxt1{get;set; }
        
        [DbProperty]
        public String Arttxt2{get;set; }
        
        [DbProperty]
        public String Arttxt3{get;set; }
        
        /// <summary>
        /// Lastchangeid has the same Int32? type and name as the one on DiSepamandat.
        /// </summary>
        [DbProperty]
        public Int32? Lastchangeid{get;set; }
        
        [DbProperty]
        public String Brennstoff{get;set; }
        
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Fuermobile{get;set; }
        
        [DbProperty]
        public String Routenindex{get;set; }
        
        [DbProperty]
        public Int32? Rabattid{get;set; }
        
        [DbProperty]
        public String Mobilepflicht{get;set; }
        
        [DbProperty]
        public String Verbundtarif{get;set; }
        
        [DbProperty]
        public Int16? Termintyp{get;set; }
        
        [DbProperty]
        public Int16? Rechtexttyp{get;set; }
        
        [DbProperty]
        public String Formular{get;set; }
        
        [DbProperty]
        public Int16? Katart{get;set; }
        
    }
}
