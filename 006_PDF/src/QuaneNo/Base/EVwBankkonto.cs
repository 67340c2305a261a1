/*
 * Declares both the DiVwBankkonto data item and the EVwBankkonto entity that wraps it, following
 * the same pattern as EVwAdrbuch. The item is created lazily, property setters pass every
 * assignment through SetPropValue, and LoadProperty copies reader columns onto the item by name.
 * The constructor sets Blz to 0 and Aktiv to false. Every other property starts at its type
 * default, so Konto is null while Blz is 0.
 */
using MeldaVex.DBConnection;
namespace QuaneNo.Base
{
    #region entity
	                
    public class DiVwBankkonto : DiId
    {
        [DbProperty]
        public int? Blz { get; set; }
        [DbProperty]
        public string Ktonr { get; set; }
        [DbProperty]
        public int? Konto { get; set; }
        [DbProperty]
        public string Iban { get; set; }
        /// <summary>
        /// Non-nullable bool with an explicit dbtBoolean type; it defaults to false, which the
        /// constructor also sets.
        /// </summary>
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Aktiv { get; set; }
        [DbProperty]
        public string Empfaengerzeile1 { get; set; }
        [DbProperty]
        public string Empfaengerzeile2 { get; set; }
        [DbProperty]
        public string Swift { get; set; }
        [DbProperty]
        public string Bankname { get; set; }
    }

    public class EVwBankkonto : RecordId
	{
		private DiVwBankkonto ditem = null;
		public DiVwBankkonto Ditem
		{
			// The constructor's first assignment already creates the item, so later accesses reuse
			// that one instance.
			get { return ditem ?? (ditem = CreateDataItem() as DiVwBankkonto); }
		}

		protected override DiBase CreateDataItem()
		{
			return new DiVwBankkonto();
		}

		public override T GetData<T>()
		{
			return Ditem as T;
		}

		protected override int? IdGetter()
		{
			return Ditem.Id;
		}
		protected override void IdSetter(int? value)
		{
			Ditem.Id = value;
		}

		public EVwBankkonto()
		{
			Ditem.Blz = 0;
			Ditem.Aktiv = false;
		}

        /// <summary>
        /// Blz and Konto are int? while Ktonr is a string. They are stored separately, and
        /// LoadProperty reads Blz and Konto with GetInt32, so those columns must hold 32-bit
        /// integers.
        /// </summary>
        public int? Blz
        {
            get => Ditem.Blz;
            set => Ditem.Blz = SetPropValue(nameof(Blz), Ditem.Blz, value);
        }
        
        public string Ktonr
        {
            get => Ditem.Ktonr;
            set => Ditem.Ktonr = SetPropValue(nameof(Ktonr), Ditem.Ktonr, value);
        }
        
        public int? Konto
        {
            get => Ditem.Konto;
            set => Ditem.Konto = SetPropValue(nameof(Konto), Ditem.Konto, value);
        }
        
        public string Iban
        {
            get => Ditem.Iban;
            set => Ditem.Iban = SetPropValue(nameof(Iban), Ditem.Iban, value);
        }
        
        public bool Aktiv
        {
            get => Ditem.Aktiv;
            set => Ditem.Aktiv = SetPropValue(nameof(Aktiv), Ditem.Aktiv, value);
        }
        
        public string Empfaengerzeile1
        {
            get => Ditem.Empfaengerzeile1;
            set => Ditem.Empfaengerzeile1 = SetPropValue(nameof(Empfaengerzeile1), Ditem.Empfaengerzeile1, value);
        }
        
        public string Empfaengerzeile2
        {
            get => Ditem.Empfaengerzeile2;
            set => Ditem.Empfaengerzeile2 = SetPropValue(nameof(Empfaengerzeile2), Ditem.Empfaengerzeile2, value);
        }
        
        public string Swift
        {
            get => Ditem.Swift;
            set => Ditem.Swift = SetPropValue(nameof(Swift), Ditem.Swift, value);
        }
        
        public string Bankname
        {
            get => Ditem.Bankname;
            set => Ditem.Bankname = SetPropValue(nameof(Bankname), Ditem.Bankname, value);
        }
        
        public override bool LoadProperty(System.Data.IDataReader reader, string propName, int index)
		{
            switch (CheckPrefix(propName))
            {
                case "BLZ":
                    Ditem.Blz = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
                    return true;
                case "KTONR":
                    Ditem.Ktonr =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "KONTO":
                    Ditem.Konto = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
                    return true;
                case "IBAN":
                    Ditem.Iban =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "AKTIV":
                    // Aktiv is read as text, not as a database boolean: the column must hold a
                    // string, and only exactly "J" gives true. For example, "J" becomes true,
                    // while "N", "j", " J" or NULL all become false.
                    Ditem.Aktiv =(reader.IsDBNull(index) ? false : reader.GetString(index) == "J");
                    return true;
                case "EMPFAENGERZEILE1":
                    Ditem.Empfaengerzeile1 =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "EMPFAENGERZEILE2":
                    Ditem.Empfaengerzeile2 =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "SWIFT":
                    Ditem.Swift =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "BANKNAME":
                    Ditem.Bankname =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                // Other names, including inherited ones, go to the base implementation with the
                // original propName.
                default:
                    return base.LoadProperty(reader, propName, index);
			}
		}
    }
	#endregion
}
