/*
 * Holds one row of columns as plain properties, each marked DbProperty so the database layer can
 * map it, with the id inherited from DiId. Every field can hold null, as a reference type or as
 * int? or short?, so a missing column value stays null rather than becoming a default. No logic
 * runs here; values are only stored and returned.
 */
using MeldaVex.DBConnection;

namespace QuaneNo.Base
   {
   /// <summary>
   /// All properties use DbProperty without a type argument, unlike the boolean fields of
   /// DiTermintypen, so none of them is marked for a boolean mapping.
   /// </summary>
   public class DiVwAdrbuch : DiId
      {
      [DbProperty]
      public string Bezeichnung { get; set; }
      [DbProperty]
      public int? Person { get; set; }
      [DbProperty]
      public string Eintragstyp { get; set; }
      [DbProperty]
      public int? Verwendung { get; set; }
      [DbProperty]
      public int? Personhistoryid { get; set; }
      [DbProperty]
      public string Titelname { get; set; }
      [DbProperty]
      public string Name1 { get; set; }
      [DbProperty]
      public string Name2 { get; set; }
      [DbProperty]
      public string Name3 { get; set; }
      [DbProperty]
      public string Vorname { get; set; }
      [DbProperty]
      public string Titel { get; set; }
      [DbProperty]
      public string Anrede { get; set; }
      [DbProperty]
      public int? Adresseid { get; set; }
      [DbProperty]
      public string Tel1 { get; set; }
      [DbProperty]
      public string Tel2 { get; set; }
      [DbProperty]
      public string Tel3 { get; set; }
      [DbProperty]
      public string Fax { get; set; }
      [DbProperty]
      public string Www { get; set; }
      [DbProperty]
      public string Email { get; set; }
      [DbProperty]
      public string Email2 { get; set; }
      [DbProperty]
      public short? Emailpermission { get; set; }
      [DbProperty]
      public short? Smsindex { get; set; }
      [DbProperty]
      public string Strasse { get; set; }
      /// <summary>
      /// Hnr is numeric while Hnrtxt and Hausnr are strings; each is its own column and nothing
      /// here keeps them in step.
      /// </summary>
      [DbProperty]
      public short? Hnr { get; set; }
      [DbProperty]
      public string Hnrtxt { get; set; }
      [DbProperty]
      public string Hausnr { get; set; }
      [DbProperty]
      public string Anschrift { get; set; }
      [DbProperty]
      public int? Ortid { get; set; }
      [DbProperty]
      public string Plz { get; set; }
      [DbProperty]
      public string Ort { get; set; }
      [DbProperty]
      public string Staat { get; set; }
      [DbProperty]
      public string Bezirk { get; set; }
      [DbProperty]
      public int? Gemeindenr { get; set; }
      [DbProperty]
      public int? Strassenkennziffer { get; set; }
      [DbProperty]
      public int? Ortkennziffer { get; set; }
      }
   }
