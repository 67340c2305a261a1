/*
 * Holds the column values of one record as properties marked DbProperty, with the id coming from
 * DiId; ETermintypen owns an instance and fills it from the database.
 */
using MeldaVex.DBConnection;

namespace QuaneNo.Base
   {
   public class DiTermintypen : DiId
      {

      [DbProperty]
      public string Kategorie { get; set; }
      [DbProperty]
      public int? Farbe { get; set; }
      [DbProperty]
      public int? Farbeerledigt { get; set; }
      [DbProperty]
      public int? Musterrechnungid { get; set; }
      /// <summary>
      /// Marked as a boolean column; ETermintypen loads this value as true only from the text "J".
      /// </summary>
      [DbProperty(DataBaseTypes.dbtBoolean)]
      public bool Dosync { get; set; }
      [DbProperty]
      public short? Sortnr { get; set; }
      [DbProperty]
      public string Tarif { get; set; }
      [DbProperty]
      public short? Defaultperiode { get; set; }
      [DbProperty]
      public string Defaulttext { get; set; }
      [DbProperty]
      public short? Options { get; set; }
      [DbProperty]
      public string Formular { get; set; }
      [DbProperty(DataBaseTypes.dbtBoolean)]
      public bool Schmutzarbeit { get; set; }
      }
   }
