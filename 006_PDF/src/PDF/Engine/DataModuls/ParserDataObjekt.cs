/*
 * Builds the parser's object data module by registering a fixed set of named record sets at
 * construction, and supplies the price module on demand. Script code can add rows through
 * AddEntry. It searches a table for a row that matches every given column=value pair. If none
 * matches and the table is a PEingabe list, it inserts a new row with a fresh id and posts the
 * EINGABE list in a transaction it opens itself.
 */
namespace PDF.Engine.DataModuls
{
	using System.Collections.Generic;
	using AppChim.Engine.Preisberechnung;
	using PDF.Engine.Interfaces;
	using PDF.Engine.RecordSets;
	using PDF.Records.EntityEnhanced;
	using ScriptEngine;
	using LorleVel;
	using QuaneNo.Base;
	using MeldaVex.DBConnection;
	using MeldaVex.DBLoader;


	public class ParserDataObjekt : ParserDataBasis, IEingabeScriptData
	{
		/// <summary>
		/// Holds the price module most recently fetched by LoadPreise; it is fetched again on every
		/// Preise read.
		/// </summary>
		private IPreise preise;


		public ParserDataObjekt( DbController cont )
			: base( cont )
		{
			this.LoadRecordSets();
		}


		/// <summary>
		/// Every read calls LoadPreise, so each read re-triggers the invoice-position action and
		/// sets the TOTALBRUTTO global again.
		/// </summary>
		public IPreise Preise
		{
			get
			{
				return this.LoadPreise();
			}
		}

		/// <summary>
		/// parameter holds "column=value" strings, and reference=entry is appended to the caller's
		/// own list. Returns true only when a row was inserted. For example, reference "NAME",
		/// entry "X" and parameter ["OBJEKT=5"] match an existing row whose OBJEKT is "5" and NAME
		/// is "x", because the comparison ignores case, so nothing is inserted and false is
		/// returned.
		/// </summary>
		public bool AddEntry( string table, string reference, string entry, List<object> parameter )
		{
			if( string.IsNullOrEmpty( entry ) ) return false;
			var l = this.GetTable( table );
			parameter.Add( reference + "=" + entry );
			// found stays false for an empty table, so the table counts as unmatched; for each row
			// it is set true and cleared at the first mismatching pair.
			var found = false;
			foreach( IRecBase row in l )
			{
				found = true;
				foreach( string s in parameter )
				{
					// Only the first two parts of the split are used, so a value containing '=' is
					// cut at its second '='.
					string[] sar = s.Split( new[] { '=' } );
					// A null column value becomes a null string, which never equals the expected
					// text.
					var value = row.GetValueIC( sar[0] )?.ToString();
					if( !sar[1].Equals( value, System.StringComparison.InvariantCultureIgnoreCase ) )
					{
						found = false;
						break;
					}
				}
				if( found ) break;
			}
			if( !found && (l is RecordList<PEingabe>) )
			{
				IRecBase rec = new PEingabe();
				using( var dbcon = this.DbConn.OpenDataConnection() )
				{
					using( var trans = dbcon.GetDataTransaction( false ) )
					{
						// The id is drawn inside the new transaction before the columns are set,
						// and each column then receives the string value from its pair.
						rec.SetValueIC( this.GetNextId( trans ), "ID" );
						foreach( string s in parameter )
						{
							string[] sar = s.Split( new[] { '=' } );
							rec.SetValueIC( sar[1], sar[0] );
						}
						// The row goes into the in-memory list first, so posting the EINGABE
						// record set in the same transaction includes it.
						l.Add( rec );
						( this.GetTable( "EINGABE" ) as IRecordList )?.Post( trans );
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Each record set gets this module and PrepareLoad as its load hook, plus its name string.
		/// </summary>
		private void LoadRecordSets()
		{
			this.RecordSets.Add( new RsObjekte( this.Controller, this, this.PrepareLoad, "OBJEKT" ) );
			this.RecordSets.Add( new RsKunden( this.Controller, this, this.PrepareLoad, "KUNDE" ) );
			this.RecordSets.Add( new RsParteien( this.Controller, this, this.PrepareLoad, "PARTEI" ) );
			this.RecordSets.Add( new RsAdressbuch( this.Controller, this, this.PrepareLoad, "ADRESSBUCH" ) );

			this.RecordSets.Add( new RSGebaeude( this.Controller, this, this.PrepareLoad, "GEBAEUDE" ) );
			this.RecordSets.Add( new RSStockwerk( this.Controller, this, this.PrepareLoad, "STOCKWERK" ) );
			this.RecordSets.Add( new RSRauchfanggruppe( this.Controller, this, this.PrepareLoad, "RAUCHFANGGRUPPE" ) );
			this.RecordSets.Add( new RsRauchfang( this.Controller, this, this.PrepareLoad, "RAUCHFANG" ) );
			this.RecordSets.Add( new RsFeuerstaette( this.Controller, this, this.PrepareLoad, "FEUERSTAETTE" ) );
			this.RecordSets.Add( new RsEmission( this.Controller, this, this.PrepareLoad, "EMISSION" ) );


			this.RecordSets.Add( new RsMessungen( this.Controller, this, this.PrepareLoad, "MESSUNGEN" ) );
			this.RecordSets.Add( new RsAufgaben( this.Controller, this, this.PrepareLoad, "AUFGABEN" ) );
			this.RecordSets.Add( new RsTermineErledigt( this.Controller, this, this.PrepareLoad, "TERMINERLEDIGT" ) );
			this.RecordSets.Add( new RsTermine( this.Controller, this, this.PrepareLoad, "TERMIN" ) );
			this.RecordSets.Add( new RsMangel( this.Controller, this, this.PrepareLoad, "MANGEL" ) );
			this.RecordSets.Add( new RsLeistungen( this.Controller, this, this.PrepareLoad, "LEISTUNG" ) );

			this.RecordSets.Add( new RsFirma( this.Controller, this, this.PrepareLoad, "FIRMA" ) );
			this.RecordSets.Add( new RsEingabe( this.Controller, this, this.PrepareLoad, "EINGABE" ) );
			this.RecordSets.Add( new RsMitarbeiter( this.Controller, this, this.PrepareLoad, "MITARBEITER" ) );
			this.RecordSets.Add( new RsMangelinhalt( this.Controller, this, this.PrepareLoad, "MANGELINHALT" ) );
			this.RecordSets.Add( new RsMessgeraete( this.Controller, this, this.PrepareLoad, "MESSGERAET" ) );
			this.RecordSets.Add( new RsSketch( this.Controller, this, this.PrepareLoad, "SKETCH" ) );
		}


		/// <summary>
		/// Returns null with no side effects when no "DataPreisberechnung" module implementing
		/// IPreise exists. Otherwise it fires DB_Rechnung_Positionen with 0 before reading Brutto
		/// into TOTALBRUTTO.
		/// </summary>
		private IPreise LoadPreise()
		{
			this.preise = this.Controller.DataProvider.GetDataModul( "DataPreisberechnung" ) as IPreise;
			if( this.preise == null ) return null;
			this.Controller.HandleAction( DBAction.DB_Rechnung_Positionen, 0 );
			this.AddGlobal( "TOTALBRUTTO", this.preise.Brutto );
			return this.preise;
		}
	}
}
