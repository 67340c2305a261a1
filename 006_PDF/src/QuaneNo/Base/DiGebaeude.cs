/*
 * Pairs a two-field data item with a record wrapper. EGebaeude owns one DiGebaeude, created on
 * first access, and sets both text fields to null in its constructor. Its setters go through
 * SetPropValue, and LoadProperty fills the item from an IDataReader, handing any other column name
 * to the base class.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.Common;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
	public class  DiGebaeude:DiId
	{
		[DbProperty] public System.String Objektnr { get; set; }
		[DbProperty] public System.String Bezeichnung { get; set; }
	}
	
	
	public class EGebaeude : RecordId
	{
		DiGebaeude ditem=null;
		public DiGebaeude Ditem => ditem??(ditem=(DiGebaeude)CreateDataItem());

		protected override DiBase CreateDataItem()
		{
			return new DiGebaeude();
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

		public EGebaeude():base()
		{
			Ditem.Objektnr=null;
			Ditem.Bezeichnung=null;
		}

		public System.String Objektnr
		{
			get => Ditem.Objektnr;
			set => Ditem.Objektnr=SetPropValue(nameof(Objektnr),Ditem.Objektnr, value, true);
		}

		public System.String Bezeichnung
		{
			get => Ditem.Bezeichnung;
			set => Ditem.Bezeichnung=SetPropValue(nameof(Bezeichnung),Ditem.Bezeichnung, value, true);
		}

		/// <summary>
		/// A NULL in either column leaves null on the item. Names other than these two go to
		/// RecordId.LoadProperty, and its result is returned.
		/// </summary>
		public override bool LoadProperty(IDataReader reader, string propName, int index)
		{
			switch (CheckPrefix(propName))
			{
				case "OBJEKTNR":
					Ditem.Objektnr=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				case "BEZEICHNUNG":
					Ditem.Bezeichnung=reader.IsDBNull(index)?default(System.String):reader.GetString(index);
					return true;
				default:
					return base.LoadProperty(reader, propName, index);
			}
		}

	}
}
