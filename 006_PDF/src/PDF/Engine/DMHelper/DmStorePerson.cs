/*
 * Saves a person record held by an IRecPersonHolder inside a caller-supplied transaction,
 * resolving its address first. When the street or place looks changed, the postal code and street
 * are checked, and an existing place (Ort) and street address with the same values are reused;
 * otherwise new rows are inserted with ids from GetNextId. The person is then inserted when it has
 * no Id but has a Name1, and posted as an update in every other case. StorePerson snapshots the
 * holder's person, address and place before writing anything, so Rollback can copy those snapshots
 * back into the holder afterwards.
 */
namespace PDF.Engine.DMHelper
{
	using QuaneNo.Base;
	using MeldaVex.DBConnection;
	using MeldaVex.DBLoader;


	public class DmStorePerson : DbConnectionBase
	{
		/// <summary>
		/// Snapshots set by StorePerson and read by Rollback; they hold only the most recent call's
		/// state, so one instance tracks one save at a time.
		/// </summary>
		private EAdresse oldAdresse;
		private EOrt oldOrt;
		private EPerson oldPerson;


		public DmStorePerson( DbController cont )
			: base( cont )
		{
		}


		/// <summary>
		/// Reset to null at the start of each StorePerson call and set to a German message by the
		/// checks below.
		/// </summary>
		public string ErrorMessage
		{
			get;
			private set;
		}

		/// <summary>
		/// Returns false for a null holder, a failed address check, or a failed address or person
		/// post; on success the holder receives the person's Id through SetPersonId. The snapshots
		/// are taken before any step runs, because the later steps write new ids into the holder's
		/// records.
		/// </summary>
		public bool StorePerson( IDataTransaction trans, IRecPersonHolder personHolder )
		{
			this.ErrorMessage = null;
			if( personHolder == null )
			{
				this.ErrorMessage = "Keine Personendaten vorhanden";
				return false;
			}
			this.oldPerson = new EPerson();
			this.oldPerson.CopyFrom( personHolder.SPerson );
			this.oldAdresse = new EAdresse();
			this.oldAdresse.CopyFrom( personHolder.SAdresse );
			this.oldOrt = new EOrt();
			this.oldOrt.CopyFrom( personHolder.SOrt );
			// Address storing runs only on a detected change; otherwise the person keeps its
			// current Adresse reference.
			if( this.AdressChanged( personHolder ) )
			{
				if( !this.CheckValidAdress( trans, personHolder ) ) return false;
				if( !this.StoreNewAdress( trans, personHolder ) ) return false;
			}
			if( this.ChangePerson( trans, personHolder ) )
			{
				personHolder.SetPersonId( personHolder.SPerson.Id );
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only copies the snapshot values back into the holder's three records, which undoes the
		/// ids written by StorePerson; it relies on a prior StorePerson call having filled the
		/// snapshots.
		/// </summary>
		public void Rollback( IRecPersonHolder personHolder )
		{
			personHolder.SPerson.CopyFrom( this.oldPerson );
			personHolder.SAdresse.CopyFrom( this.oldAdresse );
			personHolder.SOrt.CopyFrom( this.oldOrt );
		}

		/// <summary>
		/// Minimum lengths are a postal code of 4 characters and a street of 2, with null counting
		/// as length 0, so "123" fails and "1010" passes. A failure is also reported through the
		/// transaction's ErrorHandler, together with the offending record.
		/// </summary>
		private bool CheckValidAdress( IDataTransaction trans, IRecPersonHolder personHolder )
		{
			if( ( personHolder.SOrt.Plz?.Length ?? 0 ) < 4 )
			{
				this.ErrorMessage = "PLZ ungültig";
				trans.ErrorHandler.WriteError( new System.Exception( this.ErrorMessage ), personHolder.SOrt );
				return false;
			}
			if( ( personHolder.SAdresse.Strasse?.Length ?? 0 ) < 2 )
			{
				this.ErrorMessage = "Keine Strasse angegeben oder Strassenname leer";
				trans.ErrorHandler.WriteError( new System.Exception( this.ErrorMessage ), personHolder.SAdresse );
				return false;
			}
			return true;
		}

		private bool ChangePerson( IDataTransaction trans, IRecPersonHolder personHolder )
		{
			// The insert path needs both a missing Id and a non-empty Name1; a person with no Id
			// and an empty Name1 still goes to PostUpdates.
			if( !personHolder.SPerson.Id.HasValue && !string.IsNullOrEmpty( personHolder.SPerson.Name1 ) ) return this.CreatePerson( trans, personHolder.SPerson );
			return trans.PostUpdates( personHolder.SPerson );
		}

		/// <summary>
		/// A copy is inserted, so the caller's record gets the new Id only after a successful post;
		/// success also requires that Id to be positive.
		/// </summary>
		private bool CreatePerson( IDataTransaction trans, EPerson person )
		{
			var newRec = new EPerson();
			newRec.CopyFrom( person );
			newRec.Table = TableFactory.GetTablePerson( this.Controller.DevInfo.DbLoader.DbVersion );
			newRec.Id = this.GetNextId( trans );
			newRec.UpdateState = RecordBase.UpdateStates.Inserted;
			if( !trans.PostUpdates( newRec ) ) return false;
			person.Id = newRec.Id;
			return newRec.Id > 0;
		}

		private bool StoreNewAdress( IDataTransaction trans, IRecPersonHolder personHolder )
		{
			// A place is stored only when OrtChanged holds. The result of StoreOrt, which is null
			// when the insert fails, becomes both the address's Ort reference and the place's Id.
			if( this.OrtChanged( personHolder ) )
			{
				personHolder.SAdresse.Ort = this.StoreOrt( trans, personHolder );
				personHolder.SOrt.Id = personHolder.SAdresse.Ort;
			}
			return this.StoreAdresse( trans, personHolder );
		}

		/// <summary>
		/// Reuses a place with the same Ort and Plz, and inserts one only when the lookup finds
		/// none.
		/// </summary>
		private int? StoreOrt( IDataTransaction trans, IRecPersonHolder person )
		{
			var ortId = this.FindOrt( trans, person.SOrt );
			if( ortId == null ) return this.CreateOrt( trans, person.SOrt );
			return ortId;
		}

		/// <summary>
		/// Matches exact Ort and Plz values; when several rows match, the first loaded row wins.
		/// </summary>
		private int? FindOrt( IDataTransaction trans, EOrt sOrt )
		{
			var rs = new RecordList<EOrt>( this.DbConn, TableFactory.GetTableOrt( this.Controller.DevInfo.DbLoader.DbVersion ) );
			rs.Table.SqlCondition = "WHERE Ort=@Ort AND Plz=@Plz";
			rs.Table.GetParameterByName( "@Ort" ).Value = sOrt.Ort;
			rs.Table.GetParameterByName( "@Plz" ).Value = sOrt.Plz;
			rs.Load( trans );
			if( rs.Count == 0 ) return null;
			return rs[0].Id;
		}

		private int? CreateOrt( IDataTransaction trans, EOrt sOrt )
		{
			var newRec = new EOrt();
			newRec.Table = TableFactory.GetTableOrt( this.Controller.DevInfo.DbLoader.DbVersion );
			newRec.CopyValues( sOrt );
			newRec.UpdateState = RecordBase.UpdateStates.Inserted;
			newRec.Id = this.GetNextId( trans );
			if( !trans.PostUpdates( newRec ) ) return null;
			return newRec.Id;
		}

		private bool StoreAdresse( IDataTransaction trans, IRecPersonHolder personHolder )
		{
			// The street lookup is keyed on Strasse plus the place id. A null or non-positive id
			// leaves the person and address ids untouched and makes the call fail, because a null
			// int? compared with > 0 is false.
			var addressId = this.FindStrasse( trans, personHolder.SAdresse ) ?? this.CreateStrasse( trans, personHolder.SAdresse );
			if( addressId > 0 )
			{
				personHolder.SPerson.Adresse = addressId;
				personHolder.SAdresse.Id = addressId;
			}
			return addressId > 0;
		}

		private int? FindStrasse( IDataTransaction trans, EAdresse sAdresse )
		{
			var rs = new RecordList<EAdresse>( this.DbConn, TableFactory.GetTableAdresse( this.Controller.DevInfo.DbLoader.DbVersion ) );
			rs.Table.SqlCondition = "WHERE Strasse=@Strasse AND Ort=@Ort";
			rs.Table.GetParameterByName( "@Strasse" ).Value = sAdresse.Strasse;
			rs.Table.GetParameterByName( "@Ort" ).Value = sAdresse.Ort;
			rs.Load( trans );
			if( rs.Count == 0 ) return null;
			return rs[0].Id;
		}

		private int? CreateStrasse( IDataTransaction trans, EAdresse sAdresse )
		{
			// Without a place id no street row is created, so StoreAdresse returns false.
			if( !sAdresse.Ort.HasValue ) return null;
			var newRec = new EAdresse();
			newRec.Table = TableFactory.GetTableAdresse( this.Controller.DevInfo.DbLoader.DbVersion );
			newRec.CopyValues( sAdresse );
			newRec.UpdateState = RecordBase.UpdateStates.Inserted;
			newRec.Id = this.GetNextId( trans );
			if( !trans.PostUpdates( newRec ) ) return null;
			return newRec.Id;
		}

		private bool AdressChanged( IRecPersonHolder person )
		{
			// Because || short-circuits, OrtChanged runs only when the street part is false. For
			// example, a Strasse marked changed to "Hauptweg" returns true without checking the
			// place.
			return ( person.SAdresse.ChangedRecords.Contains( "Strasse" ) && !string.IsNullOrEmpty( person.SAdresse.Strasse ) ) || this.OrtChanged( person );
		}

		private bool OrtChanged( IRecPersonHolder person )
		{
			// When neither Plz nor Ort is marked changed, ErrorMessage is set and no change is
			// reported. Otherwise a change counts only if both Ort and Plz are non-empty.
			if( !person.SOrt.ChangedRecords.Contains( "Plz" ) && !person.SOrt.ChangedRecords.Contains( "Ort" ) )
			{
				this.ErrorMessage = "Keine PLZ oder kein Ort angegeben";
				return false;
			}
			return !string.IsNullOrEmpty( person.SOrt.Ort ) && !string.IsNullOrEmpty( person.SOrt.Plz );
		}
	}
}
