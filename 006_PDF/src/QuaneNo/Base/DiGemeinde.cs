/*
 * Pairs a four-field data item with a record wrapper. EGemeinde creates its DiGemeinde lazily
 * through Ditem and keeps the record id on that item. Property writes go through SetPropValue, and
 * LoadProperty reads columns from an IDataReader, falling back to the base class for names it does
 * not handle.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.Common;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
	public class  DiGemeinde:DiId
	{
		[DbProperty] public System.Int32? Nr { get; set; }
		[DbProperty] public System.String Gemeinde { get; set; }
		[DbProperty] public System.Int32? Person { get; set; }
		[DbProperty] public System.Int32? Lastchangeid { get; set; }
	}
	
	
	public class EGemeinde : RecordId
	{
		DiGemeinde ditem=null;
		public DiGemeinde Ditem => ditem??(ditem=(DiGemeinde)CreateDataItem());

		protected override DiBase CreateDataItem()
		{
			return new DiGemeinde();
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
			Ditem.Id=value;
		}

		/// <summary>
		/// Only Nr gets a default of zero; Gemeinde, Person and Lastchangeid stay null until set or
		/// loaded. The zero is written directly to Ditem, without SetPropValue.
		/// </summary>
		public EGemeinde():base()
		{
			Ditem.Nr=(System.Int32)0;
		}

		public System.Int32? Nr
		{
			get => Ditem.Nr;
			set => Ditem.Nr=SetPropValue(nameof(Nr),Ditem.Nr, value, true);
		}

		public System.String Gemeinde
		{
			get => Ditem.Gemeinde;
			set => Ditem.Gemeinde=SetPropValue(nameof(Gemeinde),Ditem.Gemeinde, value, true);
		}

		public System.Int32? Person
		{
			get => Ditem.Person;
			set => Ditem.Person=SetPropValue(nameof(Person),Ditem.Person, value, true);
		}

		public System.Int32? Lastchangeid
		{
			get => Ditem.Lastchangeid;
			set => Ditem.Lastchangeid=SetPropValue(nameof(Lastchangeid),Ditem.Lastchangeid, value, true);
		}

		/// <summary>
		/// Example: a NULL in the column matched as "NR" replaces the constructor's zero with null,
		/// because loading writes straight to the item.
		/// </summary>
		public override bool LoadProperty(IDataReader reader, string propName, int index)
		{
			switch (CheckPrefix(propName))
			{
				case "NR":
					Ditem.Nr=reader.IsDBNull(index)?default(System.Int32?):reader.GetInt32(index);
					return true;
				case "GEMEINDE":
					Ditem.Gemeinde=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "PERSON":
					Ditem.Person=reader.IsDBNull(index)?default(System.Int32?):reader.GetInt32(index);
					return true;
				case "LASTCHANGEID":
					Ditem.Lastchangeid=reader.IsDBNull(index)?default(System.Int32?):reader.GetInt32(index);
					return true;
				default:
					return base.LoadProperty(reader, propName, index);
			}
		}

	}
}
