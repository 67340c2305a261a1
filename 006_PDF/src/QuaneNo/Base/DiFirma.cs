/*
 * Holds one row of company settings and exposes it as an editable record. DiFirma is a plain set
 * of properties marked DbProperty. EFirma owns one DiFirma instance, created on first use, and
 * routes everything through it. The constructor seeds defaults, each public property reads from
 * the item and writes through SetPropValue, LoadProperty fills the item column by column from an
 * IDataReader, and InternalCheckValue range-checks the three Verzugszinsen values. The record id
 * also lives on the item, so IdGetter, IdSetter, GetData and the properties all see the same
 * object.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.Common;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
	/// <summary>
	/// Every column is either a reference type or a Nullable value type, so a database NULL can be
	/// held as null. Each property's CLR type is paired by hand with the reader getter used for it
	/// in EFirma.LoadProperty, for example Single? with GetFloat and Double? with GetDouble, so
	/// changing one means changing the other.
	/// </summary>
	public class  DiFirma:DiId
	{
		[DbProperty] public System.Int16? Bezeichnung { get; set; }
		[DbProperty] public System.Int32? Person { get; set; }
		[DbProperty] public System.Double? Mahngebuehr_1 { get; set; }
		[DbProperty] public System.Double? Mahngebuehr_2 { get; set; }
		[DbProperty] public System.Double? Mahngebuehr_3 { get; set; }
		[DbProperty] public System.String Mahntext_1 { get; set; }
		[DbProperty] public System.String Mahntext_2 { get; set; }
		[DbProperty] public System.String Mahntext_3 { get; set; }
		[DbProperty] public System.String Werbung { get; set; }
		[DbProperty] public System.Single? Verzugszinsen { get; set; }
		[DbProperty] public System.String Firmenbuchnr { get; set; }
		[DbProperty] public System.Byte[] Logo { get; set; }
		[DbProperty] public System.String Dvrnr { get; set; }
		[DbProperty] public System.String Uidnr { get; set; }
		[DbProperty] public System.Int32? Bank { get; set; }
		[DbProperty] public System.String Text1 { get; set; }
		[DbProperty] public System.String Text2 { get; set; }
		[DbProperty] public System.String Text3 { get; set; }
		[DbProperty] public System.String Text4 { get; set; }
		[DbProperty] public System.String Text5 { get; set; }
		[DbProperty] public System.Single? Verzugszinsen_2 { get; set; }
		[DbProperty] public System.Single? Verzugszinsen_3 { get; set; }
		[DbProperty] public System.Int32? Lastchangeid { get; set; }
		[DbProperty] public System.String Dgnr { get; set; }
		[DbProperty] public System.String Creditorid { get; set; }
		[DbProperty] public System.String Betriebnr { get; set; }
		[DbProperty] public System.String Hdbuser { get; set; }
		[DbProperty] public System.String Hdbpasswort { get; set; }
		[DbProperty] public System.String Eiblieferid { get; set; }
		[DbProperty] public System.String Eibuser { get; set; }
		[DbProperty] public System.String Eibpasswort { get; set; }
		[DbProperty] public System.String Stringfeld { get; set; }
		[DbProperty] public System.String Frei1 { get; set; }
		[DbProperty] public System.String Frei2 { get; set; }
		[DbProperty] public System.String Frei3 { get; set; }
		[DbProperty] public System.String Frei4 { get; set; }
		[DbProperty] public System.String Frei5 { get; set; }
		[DbProperty] public System.String Steuernr { get; set; }
		[DbProperty] public System.Int32? Eiblfdnr { get; set; }
	}
	
	
	/// <summary>
	/// Wraps DiFirma so that callers get setters that go through SetPropValue, row loading and
	/// value checks. The item itself is reachable through Ditem, and writing to Ditem directly
	/// bypasses SetPropValue.
	/// </summary>
	public class EFirma : RecordId
	{
		/// <summary>
		/// Backing field for Ditem; it stays null until Ditem is first read.
		/// </summary>
		DiFirma ditem=null;
		/// <summary>
		/// Creates the item through the virtual CreateDataItem on the first read and returns that
		/// same instance afterwards. If the base constructor calls IdGetter or IdSetter before this
		/// class's constructor body runs, they still find an item instead of null.
		/// </summary>
		public DiFirma Ditem => ditem??(ditem=(DiFirma)CreateDataItem());

		/// <summary>
		/// Factory used by Ditem. It has to return a DiFirma, because Ditem casts the result and
		/// would throw InvalidCastException otherwise.
		/// </summary>
		protected override DiBase CreateDataItem()
		{
			return new DiFirma();
		}

		/// <summary>
		/// Returns the shared item reference itself, so changes made through the result skip
		/// SetPropValue. The result is null when T is neither DiFirma nor one of its base types.
		/// </summary>
		public override T GetData<T>()
		{
			return Ditem as T;
		}
		
		/// <summary>
		/// The record id is read from and written to Ditem.Id, so the id travels with the data
		/// item, for example into the object returned by GetData.
		/// </summary>
		protected override int? IdGetter()
		{
			return Ditem.Id;
		}

		protected override void IdSetter(int? value)
		{
			Ditem.Id=value;
		}

		/// <summary>
		/// Seeds Bezeichnung, Person and the three Mahngebuehr fields with zero; every other field
		/// stays null. These defaults are written straight to Ditem, so SetPropValue is not called
		/// for them.
		/// </summary>
		public EFirma():base()
		{
			Ditem.Bezeichnung=(System.Int16)0;
			Ditem.Person=(System.Int32)0;
			Ditem.Mahngebuehr_1=(System.Double)0;
			Ditem.Mahngebuehr_2=(System.Double)0;
			Ditem.Mahngebuehr_3=(System.Double)0;
		}

		/// <summary>
		/// Every property below follows the same pattern. The getter reads Ditem. The setter passes
		/// the property name, the current value and the new value to SetPropValue and stores
		/// whatever that call returns, which is not necessarily the assigned value.
		/// </summary>
		public System.Int16? Bezeichnung
		{
			get => Ditem.Bezeichnung;
			set => Ditem.Bezeichnung=SetPropValue(nameof(Bezeichnung),Ditem.Bezeichnung, value, true);
		}

		public System.Int32? Person
		{
			get => Ditem.Person;
			set => Ditem.Person=SetPropValue(nameof(Person),Ditem.Person, value, true);
		}

		public System.Double? Mahngebuehr_1
		{
			get => Ditem.Mahngebuehr_1;
			set => Ditem.Mahngebuehr_1=SetPropValue(nameof(Mahngebuehr_1),Ditem.Mahngebuehr_1, value, true);
		}

		public System.Double? Mahngebuehr_2
		{
			get => Ditem.Mahngebuehr_2;
			set => Ditem.Mahngebuehr_2=SetPropValue(nameof(Mahngebuehr_2),Ditem.Mahngebuehr_2, value, true);
		}

		public System.Double? Mahngebuehr_3
		{
			get => Ditem.Mahngebuehr_3;
			set => Ditem.Mahngebuehr_3=SetPropValue(nameof(Mahngebuehr_3),Ditem.Mahngebuehr_3, value, true);
		}

		public System.String Mahntext_1
		{
			get => Ditem.Mahntext_1;
			set => Ditem.Mahntext_1=SetPropValue(nameof(Mahntext_1),Ditem.Mahntext_1, value, true);
		}

		public System.String Mahntext_2
		{
			get => Ditem.Mahntext_2;
			set => Ditem.Mahntext_2=SetPropValue(nameof(Mahntext_2),Ditem.Mahntext_2, value, true);
		}

		public System.String Mahntext_3
		{
			get => Ditem.Mahntext_3;
			set => Ditem.Mahntext_3=SetPropValue(nameof(Mahntext_3),Ditem.Mahntext_3, value, true);
		}

		public System.String Werbung
		{
			get => Ditem.Werbung;
			set => Ditem.Werbung=SetPropValue(nameof(Werbung),Ditem.Werbung, value, true);
		}

		/// <summary>
		/// InternalCheckValue accepts only values from 0 to 100 for this field and for
		/// Verzugszinsen_2 and Verzugszinsen_3.
		/// </summary>
		public System.Single? Verzugszinsen
		{
			get => Ditem.Verzugszinsen;
			set => Ditem.Verzugszinsen=SetPropValue(nameof(Verzugszinsen),Ditem.Verzugszinsen, value, true);
		}

		public System.String Firmenbuchnr
		{
			get => Ditem.Firmenbuchnr;
			set => Ditem.Firmenbuchnr=SetPropValue(nameof(Firmenbuchnr),Ditem.Firmenbuchnr, value, true);
		}

		public System.Byte[] Logo
		{
			get => Ditem.Logo;
			set => Ditem.Logo=SetPropValue(nameof(Logo),Ditem.Logo, value, true);
		}

		public System.String Dvrnr
		{
			get => Ditem.Dvrnr;
			set => Ditem.Dvrnr=SetPropValue(nameof(Dvrnr),Ditem.Dvrnr, value, true);
		}

		public System.String Uidnr
		{
			get => Ditem.Uidnr;
			set => Ditem.Uidnr=SetPropValue(nameof(Uidnr),Ditem.Uidnr, value, true);
		}

		public System.Int32? Bank
		{
			get => Ditem.Bank;
			set => Ditem.Bank=SetPropValue(nameof(Bank),Ditem.Bank, value, true);
		}

		public System.String Text1
		{
			get => Ditem.Text1;
			set => Ditem.Text1=SetPropValue(nameof(Text1),Ditem.Text1, value, true);
		}

		public System.String Text2
		{
			get => Ditem.Text2;
			set => Ditem.Text2=SetPropValue(nameof(Text2),Ditem.Text2, value, true);
		}

		public System.String Text3
		{
			get => Ditem.Text3;
			set => Ditem.Text3=SetPropValue(nameof(Text3),Ditem.Text3, value, true);
		}

		public System.String Text4
		{
			get => Ditem.Text4;
			set => Ditem.Text4=SetPropValue(nameof(Text4),Ditem.Text4, value, true);
		}

		public System.String Text5
		{
			get => Ditem.Text5;
			set => Ditem.Text5=SetPropValue(nameof(Text5),Ditem.Text5, value, true);
		}

		public System.Single? Verzugszinsen_2
		{
			get => Ditem.Verzugszinsen_2;
			set => Ditem.Verzugszinsen_2=SetPropValue(nameof(Verzugszinsen_2),Ditem.Verzugszinsen_2, value, true);
		}

		public System.Single? Verzugszinsen_3
		{
			get => Ditem.Verzugszinsen_3;
			set => Ditem.Verzugszinsen_3=SetPropValue(nameof(Verzugszinsen_3),Ditem.Verzugszinsen_3, value, true);
		}

		public System.Int32? Lastchangeid
		{
			get => Ditem.Lastchangeid;
			set => Ditem.Lastchangeid=SetPropValue(nameof(Lastchangeid),Ditem.Lastchangeid, value, true);
		}

		public System.String Dgnr
		{
			get => Ditem.Dgnr;
			set => Ditem.Dgnr=SetPropValue(nameof(Dgnr),Ditem.Dgnr, value, true);
		}

		public System.String Creditorid
		{
			get => Ditem.Creditorid;
			set => Ditem.Creditorid=SetPropValue(nameof(Creditorid),Ditem.Creditorid, value, true);
		}

		public System.String Betriebnr
		{
			get => Ditem.Betriebnr;
			set => Ditem.Betriebnr=SetPropValue(nameof(Betriebnr),Ditem.Betriebnr, value, true);
		}

		public System.String Hdbuser
		{
			get => Ditem.Hdbuser;
			set => Ditem.Hdbuser=SetPropValue(nameof(Hdbuser),Ditem.Hdbuser, value, true);
		}

		public System.String Hdbpasswort
		{
			get => Ditem.Hdbpasswort;
			set => Ditem.Hdbpasswort=SetPropValue(nameof(Hdbpasswort),Ditem.Hdbpasswort, value, true);
		}

		public System.String Eiblieferid
		{
			get => Ditem.Eiblieferid;
			set => Ditem.Eiblieferid=SetPropValue(nameof(Eiblieferid),Ditem.Eiblieferid, value, true);
		}

		public System.String Eibuser
		{
			get => Ditem.Eibuser;
			set => Ditem.Eibuser=SetPropValue(nameof(Eibuser),Ditem.Eibuser, value, true);
		}

		public System.String Eibpasswort
		{
			get => Ditem.Eibpasswort;
			set => Ditem.Eibpasswort=SetPropValue(nameof(Eibpasswort),Ditem.Eibpasswort, value, true);
		}

		public System.String Stringfeld
		{
			get => Ditem.Stringfeld;
			set => Ditem.Stringfeld=SetPropValue(nameof(Stringfeld),Ditem.Stringfeld, value, true);
		}

		public System.String Frei1
		{
			get => Ditem.Frei1;
			set => Ditem.Frei1=SetPropValue(nameof(Frei1),Ditem.Frei1, value, true);
		}

		public System.String Frei2
		{
			get => Ditem.Frei2;
			set => Ditem.Frei2=SetPropValue(nameof(Frei2),Ditem.Frei2, value, true);
		}

		public System.String Frei3
		{
			get => Ditem.Frei3;
			set => Ditem.Frei3=SetPropValue(nameof(Frei3),Ditem.Frei3, value, true);
		}

		public System.String Frei4
		{
			get => Ditem.Frei4;
			set => Ditem.Frei4=SetPropValue(nameof(Frei4),Ditem.Frei4, value, true);
		}

		public System.String Frei5
		{
			get => Ditem.Frei5;
			set => Ditem.Frei5=SetPropValue(nameof(Frei5),Ditem.Frei5, value, true);
		}

		public System.String Steuernr
		{
			get => Ditem.Steuernr;
			set => Ditem.Steuernr=SetPropValue(nameof(Steuernr),Ditem.Steuernr, value, true);
		}

		public System.Int32? Eiblfdnr
		{
			get => Ditem.Eiblfdnr;
			set => Ditem.Eiblfdnr=SetPropValue(nameof(Eiblfdnr),Ditem.Eiblfdnr, value, true);
		}

		/// <summary>
		/// Copies one column of the current reader row into Ditem. CheckPrefix(propName) selects
		/// the case; a NULL column becomes null, and otherwise the matching typed getter reads the
		/// value. Returns true for the names listed here; any other name goes to the base
		/// implementation, and its answer is returned. Assignments go straight to Ditem, so loading
		/// does not call SetPropValue. Example: 7.5 in the column matched as "VERZUGSZINSEN" stores
		/// 7.5f, while a NULL there stores null.
		/// </summary>
		public override bool LoadProperty(IDataReader reader, string propName, int index)
		{
			// The case labels are uppercase, so a name only matches here if CheckPrefix yields it
			// in that exact form.
			switch (CheckPrefix(propName))
			{
				case "BEZEICHNUNG":
					Ditem.Bezeichnung=reader.IsDBNull(index)?default(System.Int16?):reader.GetInt16(index);
					return true;
				case "PERSON":
					Ditem.Person=reader.IsDBNull(index)?default(System.Int32?):reader.GetInt32(index);
					return true;
				case "MAHNGEBUEHR_1":
					Ditem.Mahngebuehr_1=reader.IsDBNull(index)?default(System.Double?):reader.GetDouble(index);
					return true;
				case "MAHNGEBUEHR_2":
					Ditem.Mahngebuehr_2=reader.IsDBNull(index)?default(System.Double?):reader.GetDouble(index);
					return true;
				case "MAHNGEBUEHR_3":
					Ditem.Mahngebuehr_3=reader.IsDBNull(index)?default(System.Double?):reader.GetDouble(index);
					return true;
				case "MAHNTEXT_1":
					Ditem.Mahntext_1=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "MAHNTEXT_2":
					Ditem.Mahntext_2=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "MAHNTEXT_3":
					Ditem.Mahntext_3=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "WERBUNG":
					Ditem.Werbung=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "VERZUGSZINSEN":
					Ditem.Verzugszinsen=reader.IsDBNull(index)?default(System.Single?):reader.GetFloat(index);
					return true;
				case "FIRMENBUCHNR":
					Ditem.Firmenbuchnr=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "LOGO":
					// The byte array column is read with GetBlob instead of one of the typed
					// reader getters; a NULL still maps to a null array.
					Ditem.Logo=reader.IsDBNull(index)?default(System.Byte[]):reader.GetBlob(index);
					return true;
				case "DVRNR":
					Ditem.Dvrnr=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "UIDNR":
					Ditem.Uidnr=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "BANK":
					Ditem.Bank=reader.IsDBNull(index)?default(System.Int32?):reader.GetInt32(index);
					return true;
				case "TEXT1":
					Ditem.Text1=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "TEXT2":
					Ditem.Text2=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "TEXT3":
					Ditem.Text3=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "TEXT4":
					Ditem.Text4=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "TEXT5":
					Ditem.Text5=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "VERZUGSZINSEN_2":
					Ditem.Verzugszinsen_2=reader.IsDBNull(index)?default(System.Single?):reader.GetFloat(index);
					return true;
				case "VERZUGSZINSEN_3":
					Ditem.Verzugszinsen_3=reader.IsDBNull(index)?default(System.Single?):reader.GetFloat(index);
					return true;
				case "LASTCHANGEID":
					Ditem.Lastchangeid=reader.IsDBNull(index)?default(System.Int32?):reader.GetInt32(index);
					return true;
				case "DGNR":
					Ditem.Dgnr=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "CREDITORID":
					Ditem.Creditorid=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "BETRIEBNR":
					Ditem.Betriebnr=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "HDBUSER":
					Ditem.Hdbuser=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "HDBPASSWORT":
					Ditem.Hdbpasswort=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "EIBLIEFERID":
					Ditem.Eiblieferid=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "EIBUSER":
					Ditem.Eibuser=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "EIBPASSWORT":
					Ditem.Eibpasswort=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "STRINGFELD":
					Ditem.Stringfeld=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "FREI1":
					Ditem.Frei1=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "FREI2":
					Ditem.Frei2=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "FREI3":
					Ditem.Frei3=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "FREI4":
					Ditem.Frei4=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "FREI5":
					Ditem.Frei5=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "STEUERNR":
					Ditem.Steuernr=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "EIBLFDNR":
					Ditem.Eiblfdnr=reader.IsDBNull(index)?default(System.Int32?):reader.GetInt32(index);
					return true;
				default:
					return base.LoadProperty(reader, propName, index);
			}
		}

		protected override bool InternalCheckValue(object value, string paramName)
		{
			try
			{
				// Null is accepted before the name is looked at, so clearing any field passes this
				// check.
				if (value is null)
					return true;
						// Upper-casing makes the match case-insensitive, so "verzugszinsen" and
						// "Verzugszinsen" hit the same rule. A null paramName throws here and ends
						// as false.
						switch (paramName.ToUpper())
						{
							case "VERZUGSZINSEN":
									// Both bounds are inclusive: 0 and 100 pass, while -0.01 and
									// 100.01 fail.
									return Convert.ToDouble(value)>=0 && Convert.ToDouble(value)<=100;
							case "VERZUGSZINSEN_2":
									return Convert.ToDouble(value)>=0 && Convert.ToDouble(value)<=100;
							case "VERZUGSZINSEN_3":
									return Convert.ToDouble(value)>=0 && Convert.ToDouble(value)<=100;
						}
				return base.InternalCheckValue(value, paramName);
			}
			catch (Exception)
			{
				// Because every exception becomes false, a value that cannot be converted is
				// reported as invalid instead of escaping to the caller.
				return false;
			}
		}

			
	}
}
