/*
 * Declares a data item whose properties, all marked DbProperty, describe one row alongside the Id
 * inherited from DiId. Text columns are strings, numeric columns are Nullable Int16, Int32 or
 * Single, and four flags are plain bool.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data.Common;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
	public class  DiKontoname:DiId
	{
		[DbProperty] public System.String Bezeichnung { get; set; }
		[DbProperty] public System.String Nummer { get; set; }
		[DbProperty] public System.Int16? Kontoart { get; set; }
		[DbProperty] public System.Single? Ust_proz { get; set; }
		/// <summary>
		/// The four flags marked with dbtBoolean are non-nullable bool, so they start as false and
		/// cannot hold null. The Nullable numeric fields, by contrast, start as null.
		/// </summary>
		[DbProperty(DataBaseTypes.dbtBoolean)] public System.Boolean Aktiv { get; set; }
		[DbProperty(DataBaseTypes.dbtBoolean)] public System.Boolean Sichtbar { get; set; }
		[DbProperty] public System.Int32? Ustkonto { get; set; }
		[DbProperty] public System.Int16? Uvacode { get; set; }
		[DbProperty(DataBaseTypes.dbtBoolean)] public System.Boolean Uvasoll { get; set; }
		[DbProperty] public System.Int16? Bawcode { get; set; }
		[DbProperty(DataBaseTypes.dbtBoolean)] public System.Boolean Bawsoll { get; set; }
		[DbProperty] public System.Int16? Eacode { get; set; }
		[DbProperty(DataBaseTypes.dbtBoolean)] public System.Boolean Easoll { get; set; }
		[DbProperty] public System.Single? Privatanteil { get; set; }
		[DbProperty] public System.Int32? Lastchangeid { get; set; }
		[DbProperty] public System.String Taxcode { get; set; }
		[DbProperty] public System.Int32? Zusatzkto { get; set; }
		[DbProperty] public System.Single? Zusatzproz { get; set; }
		[DbProperty] public System.Int16? Verrechnungsart { get; set; }
		[DbProperty] public System.String Rechhinweis { get; set; }
		[DbProperty] public System.String Stgrundlage { get; set; }
		[DbProperty] public System.String Rctyp { get; set; }
	}
}
