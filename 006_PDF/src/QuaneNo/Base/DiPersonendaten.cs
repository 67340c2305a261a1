using LorleVel;
using MeldaVex.DBConnection;
using System.ComponentModel.DataAnnotations;

namespace QuaneNo.Base {
	/// <summary>
	/// Personendaten
	/// </summary>
	public class DiPersonendaten : DiId {

		///<summary>
		///Name für Anrede
		/// </summary>
		[DbProperty]
		public string Titelname { get; set; }
		///<summary>
		///Zeile 1
		/// </summary>
		[DbProperty]
		public string Name1 { get; set; }
		///<summary>
		///Zeile 2
		/// </summary>
		[DbProperty]
		public string Name2 { get; set; }
		///<summary>
		///Zeile 3
		/// </summary>
		[DbProperty]
		public string Name3 { get; set; }
		///<summary>
		///Vorname
		/// </summary>
		[DbProperty]
		public string Vorname { get; set; }
		///<summary>
		///Titel
		/// </summary>
		[DbProperty]
		public string Titel { get; set; }
		///<summary>
		///Anrede
		/// </summary>
		[DbProperty]
		public string Anrede { get; set; }
		///<summary>
		///Adresse
		/// </summary>
		[DbProperty]
		public int? Adresseid { get; set; }
		///<summary>
		///Telefon 1
		/// </summary>
		[DbProperty]
		public string Tel1 { get; set; }
		///<summary>
		///Telefon 2
		/// </summary>
		[DbProperty]
		public string Tel2 { get; set; }
		///<summary>
		///Telefon 3
		/// </summary>
		[DbProperty]
		public string Tel3 { get; set; }
		///<summary>
		///E-Mail
		/// </summary>
		[DbProperty]
		public string Email { get; set; }
		///<summary>
		///E-Mail-Adresse 2
		/// </summary>
		[DbProperty]
		public string Email2 { get; set; }
		///<summary>
		///Berechtigung für Rundbriefe
		/// </summary>
		[DbProperty]
		public short? Emailpermission { get; set; }
		///<summary>
		///Bindcombination für SMS
		/// </summary>
		[DbProperty]
		public short? Smsindex { get; set; }
		///<summary>
		///Fax
		/// </summary>
		[DbProperty]
		public string Fax { get; set; }
		///<summary>
		///Strasse
		/// </summary>
		[DbProperty]
		public string Strasse { get; set; }
		///<summary>
		///Hausnummer
		/// </summary>
		[DbProperty]
		public short? Hnr { get; set; }
		///<summary>
		///Hausnummertext
		/// </summary>
		[DbProperty]
		public string Hnrtxt { get; set; }
		///<summary>
		///Hausnummer-Text
		/// </summary>
		[DbProperty]
		public string Hausnr { get; set; }
		///<summary>
		///Anschrift für Brief
		/// </summary>
		[DbProperty]
		public string Anschrift { get; set; }
		///<summary>
		///Orteintrag
		/// </summary>
		[DbProperty]
		public int? Ortid { get; set; }
		///<summary>
		///Postleitzahl
		/// </summary>
		[DbProperty]
		public string Plz { get; set; }
		///<summary>
		///Ort
		/// </summary>
		[DbProperty]
		public string Ort { get; set; }
		///<summary>
		///Staat
		/// </summary>
		[DbProperty]
		public string Staat { get; set; }
		///<summary>
		///Bezirk/Land
		/// </summary>
		[DbProperty]
		public string Bezirk { get; set; }
		///<summary>
		///Ortsvorwahl
		/// </summary>
		[DbProperty]
		public string Vorwahl { get; set; }
		///<summary>
		///Kennziffer Ort
		/// </summary>
		[DbProperty]
		public int? Ortkennziffer { get; set; }
		///<summary>
		///Kennziffer Straße
		/// </summary>
		[DbProperty]
		public int? Strassenkennziffer { get; set; }
		///<summary>
		///Gemeindenummer
		/// </summary>
		[DbProperty]
		public int? Gemeindenr { get; set; }
	}
}
