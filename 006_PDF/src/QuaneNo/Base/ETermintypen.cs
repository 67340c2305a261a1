/*
 * Wraps a DiTermintypen data item for the RecordId base in the same way as ETerminerledigt: Ditem
 * creates the item on first use, properties read it directly and write through SetPropValue, and
 * LoadProperty copies reader columns into it. Dosync and Schmutzarbeit are the two boolean fields,
 * loaded from text columns where only "J" means true. With no InternalCheckValue override in this
 * class, value checks are left to the base class.
 */
using MeldaVex.DBConnection;

namespace QuaneNo.Base
   {
   public class ETermintypen : RecordId
      {
      private DiTermintypen ditem = null;
      /// <summary>
      /// The item is built once on first access and reused; the as-cast would leave the field null
      /// if CreateDataItem returned another type.
      /// </summary>
      public DiTermintypen Ditem => ditem ?? (ditem = CreateDataItem() as DiTermintypen);

      protected override DiBase CreateDataItem() => new DiTermintypen();
      /// <summary>
      /// Yields the wrapped item, or null when it is not a T.
      /// </summary>
      public override T GetData<T>() => Ditem as T;
      protected override int? IdGetter() => Ditem.Id;
      protected override void IdSetter(int? value) => Ditem.Id = value;

      /// <summary>
      /// Starting values are written straight to the item, bypassing SetPropValue: both flags start
      /// false, Sortnr and Defaultperiode start at 0 instead of null, and the remaining nullable
      /// fields stay null.
      /// </summary>
      public ETermintypen() : base()
         {
         Ditem.Kategorie = null;
         Ditem.Dosync = false;
         Ditem.Sortnr = 0;
         Ditem.Defaultperiode = 0;
         Ditem.Schmutzarbeit = false;
         }
      public string Kategorie
         {
         get => Ditem.Kategorie;
         set => Ditem.Kategorie = SetPropValue("Kategorie", Ditem.Kategorie, value, true);
         }
      public int? Farbe
         {
         get => Ditem.Farbe;
         set => Ditem.Farbe = SetPropValue("Farbe", Ditem.Farbe, value, true);
         }
      public int? Farbeerledigt
         {
         get => Ditem.Farbeerledigt;
         set => Ditem.Farbeerledigt = SetPropValue("Farbeerledigt", Ditem.Farbeerledigt, value, true);
         }
      public int? Musterrechnungid
         {
         get => Ditem.Musterrechnungid;
         set => Ditem.Musterrechnungid = SetPropValue("Musterrechnungid", Ditem.Musterrechnungid, value, true);
         }
      public bool Dosync
         {
         get => Ditem.Dosync;
         set => Ditem.Dosync = SetPropValue("Dosync", Ditem.Dosync, value, true);
         }
      public short? Sortnr
         {
         get => Ditem.Sortnr;
         set => Ditem.Sortnr = SetPropValue("Sortnr", Ditem.Sortnr, value, true);
         }
      public string Tarif
         {
         get => Ditem.Tarif;
         set => Ditem.Tarif = SetPropValue("Tarif", Ditem.Tarif, value, true);
         }
      public short? Defaultperiode
         {
         get => Ditem.Defaultperiode;
         set => Ditem.Defaultperiode = SetPropValue("Defaultperiode", Ditem.Defaultperiode, value, true);
         }
      public string Defaulttext
         {
         get => Ditem.Defaulttext;
         set => Ditem.Defaulttext = SetPropValue("Defaulttext", Ditem.Defaulttext, value, true);
         }
      public short? Options
         {
         get => Ditem.Options;
         set => Ditem.Options = SetPropValue("Options", Ditem.Options, value, true);
         }
      public string Formular
         {
         get => Ditem.Formular;
         set => Ditem.Formular = SetPropValue("Formular", Ditem.Formular, value, true);
         }
      public bool Schmutzarbeit
         {
         get => Ditem.Schmutzarbeit;
         set => Ditem.Schmutzarbeit = SetPropValue("Schmutzarbeit", Ditem.Schmutzarbeit, value, true);
         }


      /// <summary>
      /// Same scheme as ETerminerledigt.LoadProperty: CheckPrefix(propName) picks the case, each
      /// typed read is guarded by IsDBNull, and unmatched names go to the base with the original
      /// propName.
      /// </summary>
      public override bool LoadProperty(System.Data.IDataReader reader, string propName, int index)
         {
         switch (CheckPrefix(propName))
            {

            case "KATEGORIE": Ditem.Kategorie = (reader.IsDBNull(index) ? null : reader.GetString(index));
               return true;
            case "FARBE": Ditem.Farbe = (reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index));
               return true;
            case "FARBEERLEDIGT": Ditem.Farbeerledigt = (reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index));
               return true;
            case "MUSTERRECHNUNGID": Ditem.Musterrechnungid = (reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index));
               return true;
            // The column is read as text: "J" gives true, while null, "N" or any other text such
            // as "j" gives false, so after loading a null column cannot be told apart from an
            // explicit false.
            case "DOSYNC": Ditem.Dosync = (!reader.IsDBNull(index) && (reader.GetString(index) == "J"));
               return true;
            case "SORTNR": Ditem.Sortnr = (reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index));
               return true;
            case "TARIF": Ditem.Tarif = (reader.IsDBNull(index) ? null : reader.GetString(index));
               return true;
            case "DEFAULTPERIODE": Ditem.Defaultperiode = (reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index));
               return true;
            case "DEFAULTTEXT": Ditem.Defaulttext = (reader.IsDBNull(index) ? null : reader.GetString(index));
               return true;
            case "OPTIONS": Ditem.Options = (reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index));
               return true;
            case "FORMULAR": Ditem.Formular = (reader.IsDBNull(index) ? null : reader.GetString(index));
               return true;
            // Schmutzarbeit follows the same "J"-only rule as Dosync.
            case "SCHMUTZARBEIT": Ditem.Schmutzarbeit = (!reader.IsDBNull(index) && (reader.GetString(index) == "J"));
               return true;
            default: return base.LoadProperty(reader, propName, index);
            }
         }
      }
   }
