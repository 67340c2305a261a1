/*
 * Wraps one DiRauchfang data item in a RecordId-derived entity and exposes its fields as typed
 * properties. The item is created lazily by the Ditem property. Every member below goes through
 * Ditem, so once the item exists they all share that one instance. Property writes pass through
 * SetPropValue. LoadProperty copies one reader column at a time straight into the item and hands
 * unknown column names to the base class. InternalCheckValue limits three string fields to a small
 * set of codes and leaves every other field to the base check.
 */
using System;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    /// <summary>
    /// Entity for one record whose field storage lives in a DiRauchfang. The base class reaches
    /// that storage only through the overridden CreateDataItem, GetData, IdGetter, IdSetter,
    /// LoadProperty and InternalCheckValue members below.
    /// </summary>
    public class ERauchfang : RecordId
    {
        /// <summary>
        /// Backing store for Ditem. It is null until the first access and is assigned only inside
        /// that getter.
        /// </summary>
        DiRauchfang ditem;
        /// <summary>
        /// Single access point to the data item. The properties, the id accessors and the loader
        /// all go through here, so whichever member runs first creates the item and all later calls
        /// share it.
        /// </summary>
        public DiRauchfang Ditem
        {
            // The as-cast means CreateDataItem has to return a DiRauchfang or a subtype. With any
            // other result the field stays null, and each later access calls CreateDataItem again.
            get { return ditem ?? (ditem = CreateDataItem() as DiRauchfang); }
        }

        /// <summary>
        /// Factory called by the Ditem getter. Overriding it in a subclass changes the storage
        /// behind every property here, so a replacement must still be a DiRauchfang.
        /// </summary>
        protected override DiBase CreateDataItem()
        {
            // Builds a new item on each call. Ditem keeps the first result, so in normal use this
            // runs once per entity.
            return new DiRauchfang();
        }

        /// <summary>
        /// Hands out the raw data item by type. Because of the as-cast, asking for DiRauchfang, one
        /// of its base types or an interface it implements returns the item. Any other reference
        /// type gives null instead of throwing.
        /// </summary>
        public override T GetData<T>()
        {
            return Ditem as T;
        }

        /// <summary>
        /// Routes the base class's id reads to the data item, so the id the base class sees is
        /// DiRauchfang.Id. A fresh entity reports whatever Id the new item starts with.
        /// </summary>
        protected override int? IdGetter()
        {
            return Ditem.Id;
        }

        /// <summary>
        /// Counterpart of IdGetter. Writing null clears the id on the data item, and this write
        /// does not pass through SetPropValue.
        /// </summary>
        protected override void IdSetter(int? value)
        {
            Ditem.Id = value;
        }

        /// <summary>
        /// The base constructor runs before this body, so these defaults are applied after RecordId
        /// has done its own setup.
        /// </summary>
        public ERauchfang() : base()
        {
            // Defaults are written straight to the data item rather than through the public
            // setters, so SetPropValue is not called for them. Only Objekt, Bezeichnung and the
            // seven boolean fields are set here. All other fields keep whatever DiRauchfang gives
            // them on creation.
            Ditem.Objekt = null;
            Ditem.Bezeichnung = null;
            // Every boolean field starts as false, which is also what LoadProperty produces for a
            // NULL column. A new entity and a loaded row with NULL flags therefore look the same.
            Ditem.Befeuerung = false;
            Ditem.Kehrtuer = false;
            Ditem.Putztuer = false;
            Ditem.Zugang = false;
            Ditem.Cezeichenvorh = false;
            Ditem.Uazeichenvorh = false;
            Ditem.Aussen = false;
				}

        /// <summary>
        /// Each public property below has the same shape. The getter returns the data item's field.
        /// The setter passes the field name, the current value and the new value to SetPropValue
        /// and stores whatever it returns.
        /// </summary>
        public string Objekt
        {
            get { return Ditem.Objekt; }
            // The stored value is SetPropValue's return value, not value itself, so SetPropValue
            // decides the final content. nameof yields the bare member name, here "Objekt", not
            // "Ditem.Objekt".
            set { Ditem.Objekt = SetPropValue(nameof(Ditem.Objekt), Ditem.Objekt, value, true); }
        }
        /// <summary>
        /// Bezeichnung, like Objekt, is set to null explicitly in the constructor, so a new entity
        /// starts without it.
        /// </summary>
        public string Bezeichnung
        {
            get { return Ditem.Bezeichnung; }
            set { Ditem.Bezeichnung = SetPropValue(nameof(Ditem.Bezeichnung), Ditem.Bezeichnung, value, true); }
        }
        public string Typbezeichnung
        {
            get { return Ditem.Typbezeichnung; }
            set { Ditem.Typbezeichnung = SetPropValue(nameof(Ditem.Typbezeichnung), Ditem.Typbezeichnung, value, true); }
        }
        /// <summary>
        /// Nullable float fields such as this stay null until they are set or loaded. LoadProperty
        /// reads them with GetFloat, so the matching column must be readable as a single-precision
        /// value.
        /// </summary>
        public float? Durchmesser1
        {
            get { return Ditem.Durchmesser1; }
            set { Ditem.Durchmesser1 = SetPropValue(nameof(Ditem.Durchmesser1), Ditem.Durchmesser1, value, true); }
        }
        public float? Durchmesser2
        {
            get { return Ditem.Durchmesser2; }
            set { Ditem.Durchmesser2 = SetPropValue(nameof(Ditem.Durchmesser2), Ditem.Durchmesser2, value, true); }
        }
        /// <summary>
        /// Fanghoehe and Wirkfanghoehe are separate float fields. Nothing in this class computes
        /// Wirkfanghoehe from Fanghoehe or from any other value.
        /// </summary>
        public float? Fanghoehe
        {
            get { return Ditem.Fanghoehe; }
            set { Ditem.Fanghoehe = SetPropValue(nameof(Ditem.Fanghoehe), Ditem.Fanghoehe, value, true); }
        }
        public string Fangart
        {
            get { return Ditem.Fangart; }
            set { Ditem.Fangart = SetPropValue(nameof(Ditem.Fangart), Ditem.Fangart, value, true); }
        }
        /// <summary>
        /// Short-typed fields like this are loaded with GetInt16, so only values from -32768 to
        /// 32767 fit here.
        /// </summary>
        public short? Waermeschutz
        {
            get { return Ditem.Waermeschutz; }
            set { Ditem.Waermeschutz = SetPropValue(nameof(Ditem.Waermeschutz), Ditem.Waermeschutz, value, true); }
        }
        /// <summary>
        /// Boolean fields have no null state in the entity. On load, a NULL column and any text
        /// other than "J" both become false.
        /// </summary>
        public bool Befeuerung
        {
            get { return Ditem.Befeuerung; }
            set { Ditem.Befeuerung = SetPropValue(nameof(Ditem.Befeuerung), Ditem.Befeuerung, value, true); }
        }
        public bool Kehrtuer
        {
            get { return Ditem.Kehrtuer; }
            set { Ditem.Kehrtuer = SetPropValue(nameof(Ditem.Kehrtuer), Ditem.Kehrtuer, value, true); }
        }
        public bool Putztuer
        {
            get { return Ditem.Putztuer; }
            set { Ditem.Putztuer = SetPropValue(nameof(Ditem.Putztuer), Ditem.Putztuer, value, true); }
        }
        public bool Zugang
        {
            get { return Ditem.Zugang; }
            set { Ditem.Zugang = SetPropValue(nameof(Ditem.Zugang), Ditem.Zugang, value, true); }
        }
        public string Notiz
        {
            get { return Ditem.Notiz; }
            set { Ditem.Notiz = SetPropValue(nameof(Ditem.Notiz), Ditem.Notiz, value, true); }
        }
        public string Lage
        {
            get { return Ditem.Lage; }
            set { Ditem.Lage = SetPropValue(nameof(Ditem.Lage), Ditem.Lage, value, true); }
        }
        /// <summary>
        /// Fangart_druck keeps its underscore. LoadProperty matches it as "FANGART_DRUCK", so the
        /// column name carries the underscore too.
        /// </summary>
        public string Fangart_druck
        {
            get { return Ditem.Fangart_druck; }
            set { Ditem.Fangart_druck = SetPropValue(nameof(Ditem.Fangart_druck), Ditem.Fangart_druck, value, true); }
        }
        /// <summary>
        /// Nebenluft is one of the three fields that InternalCheckValue restricts to "J", "N", "X"
        /// or null.
        /// </summary>
        public string Nebenluft
        {
            get { return Ditem.Nebenluft; }
            set { Ditem.Nebenluft = SetPropValue(nameof(Ditem.Nebenluft), Ditem.Nebenluft, value, true); }
        }
        /// <summary>
        /// Explosion shares the "J"/"N"/"X" restriction with Nebenluft and Klappeimfang.
        /// </summary>
        public string Explosion
        {
            get { return Ditem.Explosion; }
            set { Ditem.Explosion = SetPropValue(nameof(Ditem.Explosion), Ditem.Explosion, value, true); }
        }
        public string Baustoff
        {
            get { return Ditem.Baustoff; }
            set { Ditem.Baustoff = SetPropValue(nameof(Ditem.Baustoff), Ditem.Baustoff, value, true); }
        }
        public string Kondensatablauf
        {
            get { return Ditem.Kondensatablauf; }
            set { Ditem.Kondensatablauf = SetPropValue(nameof(Ditem.Kondensatablauf), Ditem.Kondensatablauf, value, true); }
        }
        public string Kopfausbildung
        {
            get { return Ditem.Kopfausbildung; }
            set { Ditem.Kopfausbildung = SetPropValue(nameof(Ditem.Kopfausbildung), Ditem.Kopfausbildung, value, true); }
        }
        /// <summary>
        /// Klappeimfang is the third code-restricted string. Any other non-null value is rejected
        /// by InternalCheckValue.
        /// </summary>
        public string Klappeimfang
        {
            get { return Ditem.Klappeimfang; }
            set { Ditem.Klappeimfang = SetPropValue(nameof(Ditem.Klappeimfang), Ditem.Klappeimfang, value, true); }
        }
        public string Lageputztuer
        {
            get { return Ditem.Lageputztuer; }
            set { Ditem.Lageputztuer = SetPropValue(nameof(Ditem.Lageputztuer), Ditem.Lageputztuer, value, true); }
        }
        public string Lagekehrtuer
        {
            get { return Ditem.Lagekehrtuer; }
            set { Ditem.Lagekehrtuer = SetPropValue(nameof(Ditem.Lagekehrtuer), Ditem.Lagekehrtuer, value, true); }
        }
        public string Kehrungvon
        {
            get { return Ditem.Kehrungvon; }
            set { Ditem.Kehrungvon = SetPropValue(nameof(Ditem.Kehrungvon), Ditem.Kehrungvon, value, true); }
        }
        public string Anschluss
        {
            get { return Ditem.Anschluss; }
            set { Ditem.Anschluss = SetPropValue(nameof(Ditem.Anschluss), Ditem.Anschluss, value, true); }
        }
        /// <summary>
        /// Anzahl is a short? like Waermeschutz and Gruppe. Null means no value was loaded or set,
        /// which is not the same as zero.
        /// </summary>
        public short? Anzahl
        {
            get { return Ditem.Anzahl; }
            set { Ditem.Anzahl = SetPropValue(nameof(Ditem.Anzahl), Ditem.Anzahl, value, true); }
        }
        public float? Wirkfanghoehe
        {
            get { return Ditem.Wirkfanghoehe; }
            set { Ditem.Wirkfanghoehe = SetPropValue(nameof(Ditem.Wirkfanghoehe), Ditem.Wirkfanghoehe, value, true); }
        }
        /// <summary>
        /// Frei1 to Frei9 here and Frei10 to Frei15 further down are plain string pass-throughs.
        /// Their values are judged only by the base check.
        /// </summary>
        public string Frei1
        {
            get { return Ditem.Frei1; }
            set { Ditem.Frei1 = SetPropValue(nameof(Ditem.Frei1), Ditem.Frei1, value, true); }
        }
        public string Frei2
        {
            get { return Ditem.Frei2; }
            set { Ditem.Frei2 = SetPropValue(nameof(Ditem.Frei2), Ditem.Frei2, value, true); }
        }
        public string Frei3
        {
            get { return Ditem.Frei3; }
            set { Ditem.Frei3 = SetPropValue(nameof(Ditem.Frei3), Ditem.Frei3, value, true); }
        }
        public string Frei4
        {
            get { return Ditem.Frei4; }
            set { Ditem.Frei4 = SetPropValue(nameof(Ditem.Frei4), Ditem.Frei4, value, true); }
        }
        public string Frei5
        {
            get { return Ditem.Frei5; }
            set { Ditem.Frei5 = SetPropValue(nameof(Ditem.Frei5), Ditem.Frei5, value, true); }
        }
        public string Frei6
        {
            get { return Ditem.Frei6; }
            set { Ditem.Frei6 = SetPropValue(nameof(Ditem.Frei6), Ditem.Frei6, value, true); }
        }
        public string Frei7
        {
            get { return Ditem.Frei7; }
            set { Ditem.Frei7 = SetPropValue(nameof(Ditem.Frei7), Ditem.Frei7, value, true); }
        }
        public string Frei8
        {
            get { return Ditem.Frei8; }
            set { Ditem.Frei8 = SetPropValue(nameof(Ditem.Frei8), Ditem.Frei8, value, true); }
        }
        public string Frei9
        {
            get { return Ditem.Frei9; }
            set { Ditem.Frei9 = SetPropValue(nameof(Ditem.Frei9), Ditem.Frei9, value, true); }
        }
        /// <summary>
        /// Gruppe is a short. Rauchfanggruppeid further down is a separate int field, and nothing
        /// in this class keeps the two in step.
        /// </summary>
        public short? Gruppe
        {
            get { return Ditem.Gruppe; }
            set { Ditem.Gruppe = SetPropValue(nameof(Ditem.Gruppe), Ditem.Gruppe, value, true); }
        }
        public string Fangsystem
        {
            get { return Ditem.Fangsystem; }
            set { Ditem.Fangsystem = SetPropValue(nameof(Ditem.Fangsystem), Ditem.Fangsystem, value, true); }
        }
        /// <summary>
        /// Sortfang has no setter, so callers cannot change it through the entity. Its only writer
        /// here is the SORTFANG case in LoadProperty, which assigns straight to the data item.
        /// </summary>
        public string Sortfang
        {
            get { return Ditem.Sortfang; }
        }
        /// <summary>
        /// Cezeichenvorh and Cezeichen are independent fields: setting the flag to false does not
        /// clear the text. The same holds for Uazeichenvorh and Uazeichen.
        /// </summary>
        public bool Cezeichenvorh
        {
            get { return Ditem.Cezeichenvorh; }
            set { Ditem.Cezeichenvorh = SetPropValue(nameof(Ditem.Cezeichenvorh), Ditem.Cezeichenvorh, value, true); }
        }
        public string Cezeichen
        {
            get { return Ditem.Cezeichen; }
            set { Ditem.Cezeichen = SetPropValue(nameof(Ditem.Cezeichen), Ditem.Cezeichen, value, true); }
        }
        public string Anrgeschosse
        {
            get { return Ditem.Anrgeschosse; }
            set { Ditem.Anrgeschosse = SetPropValue(nameof(Ditem.Anrgeschosse), Ditem.Anrgeschosse, value, true); }
        }
        /// <summary>
        /// Leckratesoll and Leckrateist are stored side by side. This class derives no value from
        /// them and does not compare them.
        /// </summary>
        public float? Leckratesoll
        {
            get { return Ditem.Leckratesoll; }
            set { Ditem.Leckratesoll = SetPropValue(nameof(Ditem.Leckratesoll), Ditem.Leckratesoll, value, true); }
        }
        public float? Leckrateist
        {
            get { return Ditem.Leckrateist; }
            set { Ditem.Leckrateist = SetPropValue(nameof(Ditem.Leckrateist), Ditem.Leckrateist, value, true); }
        }
        public bool Uazeichenvorh
        {
            get { return Ditem.Uazeichenvorh; }
            set { Ditem.Uazeichenvorh = SetPropValue(nameof(Ditem.Uazeichenvorh), Ditem.Uazeichenvorh, value, true); }
        }
        public string Uazeichen
        {
            get { return Ditem.Uazeichen; }
            set { Ditem.Uazeichen = SetPropValue(nameof(Ditem.Uazeichen), Ditem.Uazeichen, value, true); }
        }
        /// <summary>
        /// Lastchangeid is an ordinary settable field here. Nothing in this class updates it when
        /// another property changes.
        /// </summary>
        public int? Lastchangeid
        {
            get { return Ditem.Lastchangeid; }
            set { Ditem.Lastchangeid = SetPropValue(nameof(Ditem.Lastchangeid), Ditem.Lastchangeid, value, true); }
        }
        public string Stringfeld
        {
            get { return Ditem.Stringfeld; }
            set { Ditem.Stringfeld = SetPropValue(nameof(Ditem.Stringfeld), Ditem.Stringfeld, value, true); }
        }
        /// <summary>
        /// Ftyp is a short? loaded with GetInt16. It is distinct from the string fields Fangtype
        /// and Fangart.
        /// </summary>
        public short? Ftyp
        {
            get { return Ditem.Ftyp; }
            set { Ditem.Ftyp = SetPropValue(nameof(Ditem.Ftyp), Ditem.Ftyp, value, true); }
        }
        /// <summary>
        /// Laenge, Hoehekalt, Hoehedach and Ringspalt are independent float fields with no
        /// cross-checks in this class.
        /// </summary>
        public float? Laenge
        {
            get { return Ditem.Laenge; }
            set { Ditem.Laenge = SetPropValue(nameof(Ditem.Laenge), Ditem.Laenge, value, true); }
        }
        public float? Hoehekalt
        {
            get { return Ditem.Hoehekalt; }
            set { Ditem.Hoehekalt = SetPropValue(nameof(Ditem.Hoehekalt), Ditem.Hoehekalt, value, true); }
        }
        public float? Hoehedach
        {
            get { return Ditem.Hoehedach; }
            set { Ditem.Hoehedach = SetPropValue(nameof(Ditem.Hoehedach), Ditem.Hoehedach, value, true); }
        }
        public float? Ringspalt
        {
            get { return Ditem.Ringspalt; }
            set { Ditem.Ringspalt = SetPropValue(nameof(Ditem.Ringspalt), Ditem.Ringspalt, value, true); }
        }
        /// <summary>
        /// B01 to B15 are string fields, and Z01 to Z15 below are nullable floats. Each one loads
        /// from the column whose name is its own in upper case.
        /// </summary>
        public string B01
        {
            get { return Ditem.B01; }
            set { Ditem.B01 = SetPropValue(nameof(Ditem.B01), Ditem.B01, value, true); }
        }
        public string B02
        {
            get { return Ditem.B02; }
            set { Ditem.B02 = SetPropValue(nameof(Ditem.B02), Ditem.B02, value, true); }
        }
        public string B03
        {
            get { return Ditem.B03; }
            set { Ditem.B03 = SetPropValue(nameof(Ditem.B03), Ditem.B03, value, true); }
        }
        public string B04
        {
            get { return Ditem.B04; }
            set { Ditem.B04 = SetPropValue(nameof(Ditem.B04), Ditem.B04, value, true); }
        }
        public string B05
        {
            get { return Ditem.B05; }
            set { Ditem.B05 = SetPropValue(nameof(Ditem.B05), Ditem.B05, value, true); }
        }
        public string B06
        {
            get { return Ditem.B06; }
            set { Ditem.B06 = SetPropValue(nameof(Ditem.B06), Ditem.B06, value, true); }
        }
        public string B07
        {
            get { return Ditem.B07; }
            set { Ditem.B07 = SetPropValue(nameof(Ditem.B07), Ditem.B07, value, true); }
        }
        public string B08
        {
            get { return Ditem.B08; }
            set { Ditem.B08 = SetPropValue(nameof(Ditem.B08), Ditem.B08, value, true); }
        }
        public string B09
        {
            get { return Ditem.B09; }
            set { Ditem.B09 = SetPropValue(nameof(Ditem.B09), Ditem.B09, value, true); }
        }
        public string B10
        {
            get { return Ditem.B10; }
            set { Ditem.B10 = SetPropValue(nameof(Ditem.B10), Ditem.B10, value, true); }
        }
        public string B11
        {
            get { return Ditem.B11; }
            set { Ditem.B11 = SetPropValue(nameof(Ditem.B11), Ditem.B11, value, true); }
        }
        public string B12
        {
            get { return Ditem.B12; }
            set { Ditem.B12 = SetPropValue(nameof(Ditem.B12), Ditem.B12, value, true); }
        }
        public string B13
        {
            get { return Ditem.B13; }
            set { Ditem.B13 = SetPropValue(nameof(Ditem.B13), Ditem.B13, value, true); }
        }
        public string B14
        {
            get { return Ditem.B14; }
            set { Ditem.B14 = SetPropValue(nameof(Ditem.B14), Ditem.B14, value, true); }
        }
        public string B15
        {
            get { return Ditem.B15; }
            set { Ditem.B15 = SetPropValue(nameof(Ditem.B15), Ditem.B15, value, true); }
        }
        public float? Z01
        {
            get { return Ditem.Z01; }
            set { Ditem.Z01 = SetPropValue(nameof(Ditem.Z01), Ditem.Z01, value, true); }
        }
        public float? Z02
        {
            get { return Ditem.Z02; }
            set { Ditem.Z02 = SetPropValue(nameof(Ditem.Z02), Ditem.Z02, value, true); }
        }
        public float? Z03
        {
            get { return Ditem.Z03; }
            set { Ditem.Z03 = SetPropValue(nameof(Ditem.Z03), Ditem.Z03, value, true); }
        }
        public float? Z04
        {
            get { return Ditem.Z04; }
            set { Ditem.Z04 = SetPropValue(nameof(Ditem.Z04), Ditem.Z04, value, true); }
        }
        public float? Z05
        {
            get { return Ditem.Z05; }
            set { Ditem.Z05 = SetPropValue(nameof(Ditem.Z05), Ditem.Z05, value, true); }
        }
        public float? Z06
        {
            get { return Ditem.Z06; }
            set { Ditem.Z06 = SetPropValue(nameof(Ditem.Z06), Ditem.Z06, value, true); }
        }
        public float? Z07
        {
            get { return Ditem.Z07; }
            set { Ditem.Z07 = SetPropValue(nameof(Ditem.Z07), Ditem.Z07, value, true); }
        }
        public float? Z08
        {
            get { return Ditem.Z08; }
            set { Ditem.Z08 = SetPropValue(nameof(Ditem.Z08), Ditem.Z08, value, true); }
        }
        public float? Z09
        {
            get { return Ditem.Z09; }
            set { Ditem.Z09 = SetPropValue(nameof(Ditem.Z09), Ditem.Z09, value, true); }
        }
        public float? Z10
        {
            get { return Ditem.Z10; }
            set { Ditem.Z10 = SetPropValue(nameof(Ditem.Z10), Ditem.Z10, value, true); }
        }
        public float? Z11
        {
            get { return Ditem.Z11; }
            set { Ditem.Z11 = SetPropValue(nameof(Ditem.Z11), Ditem.Z11, value, true); }
        }
        public float? Z12
        {
            get { return Ditem.Z12; }
            set { Ditem.Z12 = SetPropValue(nameof(Ditem.Z12), Ditem.Z12, value, true); }
        }
        public float? Z13
        {
            get { return Ditem.Z13; }
            set { Ditem.Z13 = SetPropValue(nameof(Ditem.Z13), Ditem.Z13, value, true); }
        }
        public float? Z14
        {
            get { return Ditem.Z14; }
            set { Ditem.Z14 = SetPropValue(nameof(Ditem.Z14), Ditem.Z14, value, true); }
        }
        public float? Z15
        {
            get { return Ditem.Z15; }
            set { Ditem.Z15 = SetPropValue(nameof(Ditem.Z15), Ditem.Z15, value, true); }
        }
        public string Frei10
        {
            get { return Ditem.Frei10; }
            set { Ditem.Frei10 = SetPropValue(nameof(Ditem.Frei10), Ditem.Frei10, value, true); }
        }
        public string Frei11
        {
            get { return Ditem.Frei11; }
            set { Ditem.Frei11 = SetPropValue(nameof(Ditem.Frei11), Ditem.Frei11, value, true); }
        }
        public string Frei12
        {
            get { return Ditem.Frei12; }
            set { Ditem.Frei12 = SetPropValue(nameof(Ditem.Frei12), Ditem.Frei12, value, true); }
        }
        public string Frei13
        {
            get { return Ditem.Frei13; }
            set { Ditem.Frei13 = SetPropValue(nameof(Ditem.Frei13), Ditem.Frei13, value, true); }
        }
        public string Frei14
        {
            get { return Ditem.Frei14; }
            set { Ditem.Frei14 = SetPropValue(nameof(Ditem.Frei14), Ditem.Frei14, value, true); }
        }
        public string Frei15
        {
            get { return Ditem.Frei15; }
            set { Ditem.Frei15 = SetPropValue(nameof(Ditem.Frei15), Ditem.Frei15, value, true); }
        }
        public string Bez1
        {
            get { return Ditem.Bez1; }
            set { Ditem.Bez1 = SetPropValue(nameof(Ditem.Bez1), Ditem.Bez1, value, true); }
        }
        public string Bez2
        {
            get { return Ditem.Bez2; }
            set { Ditem.Bez2 = SetPropValue(nameof(Ditem.Bez2), Ditem.Bez2, value, true); }
        }
        public string Bez3
        {
            get { return Ditem.Bez3; }
            set { Ditem.Bez3 = SetPropValue(nameof(Ditem.Bez3), Ditem.Bez3, value, true); }
        }
        /// <summary>
        /// Baujahr is read with GetInt16 and stored as short?, so a NULL in the row gives null here
        /// rather than zero.
        /// </summary>
        public short? Baujahr
        {
            get { return Ditem.Baujahr; }
            set { Ditem.Baujahr = SetPropValue(nameof(Ditem.Baujahr), Ditem.Baujahr, value, true); }
        }
        public string Fabrikat
        {
            get { return Ditem.Fabrikat; }
            set { Ditem.Fabrikat = SetPropValue(nameof(Ditem.Fabrikat), Ditem.Fabrikat, value, true); }
        }
        public string Fangtype
        {
            get { return Ditem.Fangtype; }
            set { Ditem.Fangtype = SetPropValue(nameof(Ditem.Fangtype), Ditem.Fangtype, value, true); }
        }
        public string Temperaturklasse
        {
            get { return Ditem.Temperaturklasse; }
            set { Ditem.Temperaturklasse = SetPropValue(nameof(Ditem.Temperaturklasse), Ditem.Temperaturklasse, value, true); }
        }
        public string Russbrandklasse
        {
            get { return Ditem.Russbrandklasse; }
            set { Ditem.Russbrandklasse = SetPropValue(nameof(Ditem.Russbrandklasse), Ditem.Russbrandklasse, value, true); }
        }
        public string Kondensatklasse
        {
            get { return Ditem.Kondensatklasse; }
            set { Ditem.Kondensatklasse = SetPropValue(nameof(Ditem.Kondensatklasse), Ditem.Kondensatklasse, value, true); }
        }
        /// <summary>
        /// The Chk fields are free strings. Unlike Nebenluft, InternalCheckValue puts no code
        /// restriction on them.
        /// </summary>
        public string Chkrussbrand
        {
            get { return Ditem.Chkrussbrand; }
            set { Ditem.Chkrussbrand = SetPropValue(nameof(Ditem.Chkrussbrand), Ditem.Chkrussbrand, value, true); }
        }
        public string Chkfeuchte
        {
            get { return Ditem.Chkfeuchte; }
            set { Ditem.Chkfeuchte = SetPropValue(nameof(Ditem.Chkfeuchte), Ditem.Chkfeuchte, value, true); }
        }
        public string Chkluft
        {
            get { return Ditem.Chkluft; }
            set { Ditem.Chkluft = SetPropValue(nameof(Ditem.Chkluft), Ditem.Chkluft, value, true); }
        }
        public string Chkrueckstrom
        {
            get { return Ditem.Chkrueckstrom; }
            set { Ditem.Chkrueckstrom = SetPropValue(nameof(Ditem.Chkrueckstrom), Ditem.Chkrueckstrom, value, true); }
        }
        public string Chkpruefoeffnung
        {
            get { return Ditem.Chkpruefoeffnung; }
            set { Ditem.Chkpruefoeffnung = SetPropValue(nameof(Ditem.Chkpruefoeffnung), Ditem.Chkpruefoeffnung, value, true); }
        }
        /// <summary>
        /// The id fields from Kesaherstellerid to Rauchfanggruppeid are nullable ints read with
        /// GetInt32. They are stored as plain numbers, and nothing here loads the records they
        /// refer to.
        /// </summary>
        public int? Kesaherstellerid
        {
            get { return Ditem.Kesaherstellerid; }
            set { Ditem.Kesaherstellerid = SetPropValue(nameof(Ditem.Kesaherstellerid), Ditem.Kesaherstellerid, value, true); }
        }
        public int? Kesatypid
        {
            get { return Ditem.Kesatypid; }
            set { Ditem.Kesatypid = SetPropValue(nameof(Ditem.Kesatypid), Ditem.Kesatypid, value, true); }
        }
        public int? Herstellerid
        {
            get { return Ditem.Herstellerid; }
            set { Ditem.Herstellerid = SetPropValue(nameof(Ditem.Herstellerid), Ditem.Herstellerid, value, true); }
        }
        public int? Parteiid
        {
            get { return Ditem.Parteiid; }
            set { Ditem.Parteiid = SetPropValue(nameof(Ditem.Parteiid), Ditem.Parteiid, value, true); }
        }
        public int? Stockwerkid
        {
            get { return Ditem.Stockwerkid; }
            set { Ditem.Stockwerkid = SetPropValue(nameof(Ditem.Stockwerkid), Ditem.Stockwerkid, value, true); }
        }
        public int? Rauchfanggruppeid
        {
            get { return Ditem.Rauchfanggruppeid; }
            set { Ditem.Rauchfanggruppeid = SetPropValue(nameof(Ditem.Rauchfanggruppeid), Ditem.Rauchfanggruppeid, value, true); }
        }
        /// <summary>
        /// Aussen is the last flag field. Like the others, it defaults to false in the constructor
        /// and loads as true only from "J".
        /// </summary>
        public bool Aussen
        {
            get { return Ditem.Aussen; }
            set { Ditem.Aussen = SetPropValue(nameof(Ditem.Aussen), Ditem.Aussen, value, true); }
        }

        /// <summary>
        /// Copies one column of the current reader row, given by name and ordinal, into the data
        /// item. It returns true when this class recognised the column. Unrecognised names go to
        /// RecordId, and its result is returned unchanged.
        /// </summary>
        public override bool LoadProperty(System.Data.IDataReader reader, string propName, int index)
        {
            // Case labels are upper-case column names, so a field loads only if CheckPrefix
            // returns a name in that exact form. No case handles the id, so it is left to the base
            // implementation.
            switch (CheckPrefix(propName))
            {
                // String columns map NULL to null and otherwise take GetString as it is, with no
                // trimming or change of case.
                case "OBJEKT": Ditem.Objekt = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "BEZEICHNUNG": Ditem.Bezeichnung = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "TYPBEZEICHNUNG": Ditem.Typbezeichnung = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                // The cast to float? on the null branch gives both arms of the conditional a
                // common nullable type, so NULL becomes null instead of 0.
                case "DURCHMESSER1": Ditem.Durchmesser1 = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "DURCHMESSER2": Ditem.Durchmesser2 = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "FANGHOEHE": Ditem.Fanghoehe = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "FANGART": Ditem.Fangart = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                // Short columns go through GetInt16 and int columns through GetInt32. The typed
                // getter has to suit the column's stored type.
                case "WAERMESCHUTZ": Ditem.Waermeschutz = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index); break;
                // Flags are kept as text in the row, and only a non-NULL value equal to "J" gives
                // true. IsDBNull is tested first, so GetString is never called on NULL. "N", "j",
                // "J " with a trailing space and NULL all give false.
                case "BEFEUERUNG": Ditem.Befeuerung = !reader.IsDBNull(index) && reader.GetString(index) == "J"; break;
                case "KEHRTUER": Ditem.Kehrtuer = !reader.IsDBNull(index) && reader.GetString(index) == "J"; break;
                case "PUTZTUER": Ditem.Putztuer = !reader.IsDBNull(index) && reader.GetString(index) == "J"; break;
                case "ZUGANG": Ditem.Zugang = !reader.IsDBNull(index) && reader.GetString(index) == "J"; break;
                case "NOTIZ": Ditem.Notiz = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "LAGE": Ditem.Lage = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "FANGART_DRUCK": Ditem.Fangart_druck = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "NEBENLUFT": Ditem.Nebenluft = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "EXPLOSION": Ditem.Explosion = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "BAUSTOFF": Ditem.Baustoff = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "KONDENSATABLAUF": Ditem.Kondensatablauf = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "KOPFAUSBILDUNG": Ditem.Kopfausbildung = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "KLAPPEIMFANG": Ditem.Klappeimfang = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "LAGEPUTZTUER": Ditem.Lageputztuer = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "LAGEKEHRTUER": Ditem.Lagekehrtuer = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "KEHRUNGVON": Ditem.Kehrungvon = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "ANSCHLUSS": Ditem.Anschluss = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "ANZAHL": Ditem.Anzahl = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index); break;
                case "WIRKFANGHOEHE": Ditem.Wirkfanghoehe = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "FREI1": Ditem.Frei1 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "FREI2": Ditem.Frei2 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "FREI3": Ditem.Frei3 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "FREI4": Ditem.Frei4 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "FREI5": Ditem.Frei5 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "FREI6": Ditem.Frei6 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "FREI7": Ditem.Frei7 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "FREI8": Ditem.Frei8 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "FREI9": Ditem.Frei9 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "GRUPPE": Ditem.Gruppe = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index); break;
                case "FANGSYSTEM": Ditem.Fangsystem = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                // This is the only place Sortfang is filled, since its public property is
                // read-only.
                case "SORTFANG": Ditem.Sortfang = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "CEZEICHENVORH": Ditem.Cezeichenvorh = !reader.IsDBNull(index) && reader.GetString(index) == "J"; break;
                case "CEZEICHEN": Ditem.Cezeichen = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "ANRGESCHOSSE": Ditem.Anrgeschosse = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "LECKRATESOLL": Ditem.Leckratesoll = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "LECKRATEIST": Ditem.Leckrateist = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "UAZEICHENVORH": Ditem.Uazeichenvorh = !reader.IsDBNull(index) && reader.GetString(index) == "J"; break;
                case "UAZEICHEN": Ditem.Uazeichen = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "LASTCHANGEID": Ditem.Lastchangeid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index); break;
                case "STRINGFELD": Ditem.Stringfeld = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "FTYP": Ditem.Ftyp = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index); break;
                case "LAENGE": Ditem.Laenge = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "HOEHEKALT": Ditem.Hoehekalt = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "HOEHEDACH": Ditem.Hoehedach = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "RINGSPALT": Ditem.Ringspalt = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                // B01 to B15 load as strings under the same NULL rule as the named string columns.
                case "B01": Ditem.B01 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "B02": Ditem.B02 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "B03": Ditem.B03 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "B04": Ditem.B04 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "B05": Ditem.B05 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "B06": Ditem.B06 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "B07": Ditem.B07 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "B08": Ditem.B08 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "B09": Ditem.B09 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "B10": Ditem.B10 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "B11": Ditem.B11 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "B12": Ditem.B12 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "B13": Ditem.B13 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "B14": Ditem.B14 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "B15": Ditem.B15 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                // Z01 to Z15 load as floats under the same NULL rule as Durchmesser1.
                case "Z01": Ditem.Z01 = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "Z02": Ditem.Z02 = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "Z03": Ditem.Z03 = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "Z04": Ditem.Z04 = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "Z05": Ditem.Z05 = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "Z06": Ditem.Z06 = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "Z07": Ditem.Z07 = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "Z08": Ditem.Z08 = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "Z09": Ditem.Z09 = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "Z10": Ditem.Z10 = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "Z11": Ditem.Z11 = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "Z12": Ditem.Z12 = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "Z13": Ditem.Z13 = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "Z14": Ditem.Z14 = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "Z15": Ditem.Z15 = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index); break;
                case "FREI10": Ditem.Frei10 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "FREI11": Ditem.Frei11 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "FREI12": Ditem.Frei12 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "FREI13": Ditem.Frei13 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "FREI14": Ditem.Frei14 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "FREI15": Ditem.Frei15 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "BEZ1": Ditem.Bez1 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "BEZ2": Ditem.Bez2 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "BEZ3": Ditem.Bez3 = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "BAUJAHR": Ditem.Baujahr = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index); break;
                case "FABRIKAT": Ditem.Fabrikat = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "FANGTYPE": Ditem.Fangtype = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "TEMPERATURKLASSE": Ditem.Temperaturklasse = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "RUSSBRANDKLASSE": Ditem.Russbrandklasse = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "KONDENSATKLASSE": Ditem.Kondensatklasse = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "CHKRUSSBRAND": Ditem.Chkrussbrand = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "CHKFEUCHTE": Ditem.Chkfeuchte = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "CHKLUFT": Ditem.Chkluft = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "CHKRUECKSTROM": Ditem.Chkrueckstrom = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                case "CHKPRUEFOEFFNUNG": Ditem.Chkpruefoeffnung = reader.IsDBNull(index) ? null : reader.GetString(index); break;
                // These reference ids map NULL to null rather than zero, so a missing link stays
                // distinct from an id of 0.
                case "KESAHERSTELLERID": Ditem.Kesaherstellerid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index); break;
                case "KESATYPID": Ditem.Kesatypid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index); break;
                case "HERSTELLERID": Ditem.Herstellerid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index); break;
                case "PARTEIID": Ditem.Parteiid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index); break;
                case "STOCKWERKID": Ditem.Stockwerkid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index); break;
                case "RAUCHFANGGRUPPEID": Ditem.Rauchfanggruppeid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index); break;
                // Aussen follows the same "J" rule as the other six flags.
                case "AUSSEN": Ditem.Aussen = !reader.IsDBNull(index) && reader.GetString(index) == "J"; break;

                // Any name not matched above, including the id column, goes to RecordId. Returning
                // its result lets the base class decide whether the column was handled.
                default:
                    return base.LoadProperty(reader, propName, index);
            }
            // Reached only after one of the cases above has assigned a field, so true signals that
            // this class consumed the column.
            return true;
        }
        /// <summary>
        /// Validates a proposed value for the field named by paramName. Null passes for every
        /// field. Nebenluft, Explosion and Klappeimfang accept only the exact strings "J", "N" and
        /// "X", and every other field is decided by RecordId. Any exception during the check
        /// becomes false.
        /// </summary>
        protected override bool InternalCheckValue(object value, string paramName)
        {
			try {
	            // This test comes before paramName is used, so a null value is accepted even when
	            // paramName is null or names a restricted field.
	            if(value == null) { 
					return true; 
				}
				// Upper-casing makes the match independent of the caller's casing, so "Nebenluft"
				// and "NEBENLUFT" reach the same case. A null paramName throws here and ends up as
				// false through the catch.
				switch(paramName.ToUpper()) {
					case "NEBENLUFT":
						// object.Equals with a string value compares text case-sensitively: "J"
						// passes and "j" does not. A non-string value such as the char 'J' does
						// not equal the string "J" and fails.
						if(object.Equals(value,"J")) { 
							return true;
						}
						if(object.Equals(value,"N")) { 
							return true;
						}
						if(object.Equals(value,"X")) { 
							return true;
						}
						// Any other non-null value for this field is rejected, including the empty
						// string.
						return false;
					// Same three codes as NEBENLUFT. For example, "X" returns true, while "Y"
					// falls through to the return false below.
					case "EXPLOSION":
						if(object.Equals(value,"J")) { 
							return true;
						}
						if(object.Equals(value,"N")) { 
							return true;
						}
						if(object.Equals(value,"X")) { 
							return true;
						}
						return false;
					// The third restricted field, again accepting only "J", "N" or "X".
					case "KLAPPEIMFANG":
						if(object.Equals(value,"J")) { 
							return true;
						}
						if(object.Equals(value,"N")) { 
							return true;
						}
						if(object.Equals(value,"X")) { 
							return true;
						}
						return false;
					// Fields without a rule here, including the boolean flags and all numeric
					// fields, are judged by the base class. It receives the original paramName,
					// not the upper-cased one.
					default:
						return base.InternalCheckValue(value,paramName);
	            }
			}
			catch (Exception){
                // Any exception, whether from ToUpper on a null name or from the base check, marks
                // the value invalid instead of reaching the caller.
                return false;
            }
        }
    }
}
