/*
 * Holds the SQL for a sync engine as constants that update, delete or re-state rows in LOG_TOSYNC,
 * CHANGES, Anwender and Objekt, plus a constructor that registers named table definitions in the
 * inherited collection. Each definition gets a select and sometimes a condition, order, primary
 * key, write statements and typed parameters, which callers fill by their @-names. The constructor
 * flag isPc changes just the declared size of the CHANGES data parameter. Several constants move
 * CHANGES.State between numeric bands by fixed offsets, so a row's band decides which query picks
 * it up next.
 */
using MeldaVex.DBConnection;

namespace JALVORO.Engine
{
	/// <summary>
	/// Nothing is registered until the constructor runs, but the constants can be used without an
	/// instance.
	/// </summary>
	internal class TablesChanges : TableCollection
	{
		/// <summary>
		/// Keyed by ID together with IDRANGE, so the same log ID can be tracked separately for each
		/// range; the chained variant also stores ChainedId.
		/// </summary>
		public const string SQL_UPDATE_LOG_TOSYNC = "UPDATE LOG_TOSYNC SET Status=@Status WHERE ID=@Id AND IDRANGE=@Idrange";
		public const string SQL_UPDATE_LOG_TOSYNC_CHAINED = "UPDATE LOG_TOSYNC SET Status=@Status, ChainedId=@ChainedId WHERE ID=@Id AND IDRANGE=@Idrange";

		public const string SQL_CHECKSYNCYEAR = "EXECUTE PROCEDURE CHECK_SYNCYEAR (@Idrange, @Jahr)";

		public const string SQL_REMOVE_CHANGES = "DELETE FROM CHANGES WHERE ID=@ChangeId";

		/// <summary>
		/// Removes one log entry of one range, whereas SQL_DEL_SYNC_IDRANGE below clears every
		/// entry of that range.
		/// </summary>
		public const string SQL_DEL_SYNC = "DELETE FROM LOG_TOSYNC WHERE ID=@Id AND IDRANGE=@Idrange";

		/// <summary>
		/// Same statement text as SQL_UPDATE_LOG_TOSYNC.
		/// </summary>
		public const string SQL_APPLY_SYNC = "UPDATE LOG_TOSYNC SET Status=@Status WHERE ID=@Id AND IDRANGE=@Idrange";

		public const string SQL_DEL_SYNC_IDRANGE = "DELETE FROM LOG_TOSYNC WHERE IDRANGE=@Idrange";

		public const string SQL_APPLY_NEWSYNC = "EXECUTE PROCEDURE APPLY_NEWSYNC (@Idrange, @Vonid, @Transid)";

		public const string SQL_CHECKANWENDER = "EXECUTE PROCEDURE CHECKANWENDER (@Idrange)";
		public const string SQL_GETNEXTID = "SELECT AKT_G FROM Anwender where IDRange = @Idrange";

		// Abarbeitung: Alle Changes
		public const string SQL_REFRESH_OBJEKTSTATUS = "EXECUTE PROCEDURE REFRESH_OBJEKTSTATUS(NULL)";
		/// <summary>
		/// Both refresh procedures receive NULL as their argument.
		/// </summary>
		public const string SQL_REFRESH_TERMINSTATUS = "EXECUTE PROCEDURE REFRESH_TERMINSTATUS(NULL)";

		/// <summary>
		/// Subtracts 10 from states 11 to 19, e.g. 15 becomes 5, which then falls under the CHANGES
		/// condition State&lt;10.
		/// </summary>
		public const string SQL_DATENAUFHOLEN = "UPDATE Changes SET State=State-10 WHERE State>10 AND State<20";

		// Am Ende der Sync die höchste Generatorid abspeichern
		public const string SQL_APPLY_GENERATORID = "UPDATE Anwender SET LastSync='now', AKT_CHANGE=@Changeid WHERE IDRANGE=@Idrange AND AKT_CHANGE<@Changeid";
		// Am Ende der Sync die höchste Generatorid abspeichern
		public const string SQL_APPLY_GENERATORIDFORMOBILE = "UPDATE Anwender SET LastSync='now', AKT_CHANGE=@Changeid, AKT_G=@Changeid WHERE IDRANGE=@Idrange AND AKT_G<@Changeid";

		/// <summary>
		/// States 101 to 109 drop by 80, e.g. 105 becomes 25; only rows with Cnt below 10 are
		/// moved, and the mobile variant lowers that limit to 5.
		/// </summary>
		public const string SQL_RETRYFOREIGNKEYS = "UPDATE Changes SET State=State-80 WHERE State>100 AND State<110 AND Cnt<10";
		public const string SQL_RETRYFOREIGNKEYS_MOBILE = "UPDATE Changes SET State=State-80 WHERE State>100 AND State<110 AND Cnt<5";

		/// <summary>
		/// States 91 to 99 drop by 70, e.g. 95 becomes 25, so they land in the same 21 to 29 band
		/// as the foreign-key retries; the Cnt limits are again 10 and 5.
		/// </summary>
		public const string SQL_RETRYDEADLOCKS = "UPDATE Changes SET State=State-70 WHERE State>90 AND State<100 AND Cnt<10";
		public const string SQL_RETRYDEADLOCKS_MOBILE = "UPDATE Changes SET State=State-70 WHERE State>90 AND State<100 AND Cnt<5";

		public const string SQL_SET_SERVER = "UPDATE Anwender SET Typ=2 WHERE Name=@Name";

		public const string SQL_PREPARESYNC = "EXECUTE PROCEDURE PREPARE_SYNC";

		/// <summary>
		/// Declared static rather than const, like the next field, so its value can be reassigned
		/// at runtime; it moves Typ 5 to 7 for one range.
		/// </summary>
		public static string SQL_SET_ANDROID_SUSPENDED = "UPDATE Anwender SET Typ='7' WHERE Typ='5' AND IDRange=@Idrange";
		/// <summary>
		/// Moves Typ 4 to 6 for one range, the counterpart of the Android statement above.
		/// </summary>
		public static string SQL_SET_PC_SUSPENDED = "UPDATE Anwender SET Typ='6' WHERE Typ='4' AND IDRange=@Idrange";

		/// <summary>
		/// Reverses the suspension by name, 6 back to 4 here and 7 back to 5 for Android, and also
		/// sets Jahr and LastSync.
		/// </summary>
		public const string SQL_ACTIVATE_PC_CLIENT = "UPDATE Anwender SET Typ='4', Jahr=@Jahr, LastSync='now' WHERE Typ='6' AND Name=@Name";
		public const string SQL_ACTIVATE_ANDROID_CLIENT = "UPDATE Anwender SET Typ='5', Jahr=@Jahr, LastSync='now' WHERE Typ='7' AND Name=@Name";

		/// <summary>
		/// Updates only when the stored date is NULL or older, so an equal or newer date leaves
		/// both LETZTEKEHRUNG and STATUSID untouched.
		/// </summary>
		public const string SQL_OBJEKT_LETZTEKEHRUNG = "UPDATE Objekt SET LETZTEKEHRUNG=@LetzteKehrung, STATUSID=@StatusId WHERE Nummer=@Objekt AND (LETZTEKEHRUNG IS NULL OR LETZTEKEHRUNG<@LetzteKehrung)";


		/// <summary>
		/// Registers each definition with AddNewItem under a fixed name, then fills its SQL and
		/// parameter list.
		/// </summary>
		public TablesChanges(bool isPc)
		{
			// "CHANGES"
			var changes = AddNewItem("CHANGES");
			// The condition State<10 restricts reads to the lowest state band, and ORDER BY ID
			// returns them in ascending ID order.
			changes.SqlSelect = "SELECT ID, TABID, TRANSID, STATE, ERRORMESS, REFERENZID, Cnt, DATA FROM CHANGES";
			changes.SqlCondition = "WHERE State<10";
			changes.PrimaryKey = "ID";
			changes.SqlOrder = "ORDER BY ID";
			// Writes back only State, ErrorMess and Cnt, matched by ID.
			changes.SqlUpdate = "UPDATE Changes SET State=@State, ErrorMess=@ErrorMess, Cnt=@Cnt WHERE ID=@Id";
			// The insert sets neither Cnt nor ErrorMess.
			changes.SqlInsert = @"INSERT INTO Changes (ID, TABID, TRANSID, STATE, REFERENZID, DATA)
                                          VALUES (@Id, @Tabid, @Transid, @State, @Referenzid, @Data)";
			changes.SqlDelete = "DELETE FROM Changes WHERE Id=@Id";
			changes.Parameters.Add(new SqlParameterData("@Id", System.Data.DbType.Int32));
			changes.Parameters.Add(new SqlParameterData("@Tabid", System.Data.DbType.Int16));
			changes.Parameters.Add(new SqlParameterData("@Transid", System.Data.DbType.Int32));
			changes.Parameters.Add(new SqlParameterData("@State", System.Data.DbType.Int16));
			changes.Parameters.Add(new SqlParameterData("@Cnt", System.Data.DbType.Int16));
			changes.Parameters.Add(new SqlParameterData("@Referenzid", System.Data.DbType.Int32));
			// isPc selects size 0, otherwise 32000.
			changes.Parameters.Add(new SqlParameterData("@Data", System.Data.DbType.String, isPc ? 0 : 32000));    // max. 32k, kein Blobfeld!
			changes.Parameters.Add(new SqlParameterData("@ErrorMess", System.Data.DbType.String));


			// "TRANSID" abarbeitung
			var transIdTable = AddNewItem("TRANSID");
			// Returns the largest LOG_ACTIVITIES ID below the BIS bound that GetRange yields for
			// @Idrange, together with CURRENT_TRANSACTION.
			transIdTable.SqlSelect = "SELECT MAX(ID), CURRENT_TRANSACTION FROM LOG_ACTIVITIES\r\n                            WHERE ID < (Select BIS FROM GetRange(@Idrange))";
			transIdTable.Parameters.Add(new SqlParameterData("@Idrange", System.Data.DbType.Int32));

			// REWRITESTATUS
			var rewriteStatus = AddNewItem("REWRITESTATUS");
			// ObjektID is aliased to ID.
			rewriteStatus.SqlSelect = "Select ObjektID ID, Arbeitsstatus, Terminstatus FROM Objekt_Jahr WHERE Jahr=@Jahr";
			rewriteStatus.Parameters.Add(new SqlParameterData("@Jahr", System.Data.DbType.Int16));

			// "LOGACTIVITIES" (Deleted Records)
			var logActivities = AddNewItem("LOGACTIVITIES");
			// bin_and(7, Activity_Mode) keeps the low three bits, e.g. mode 13 gives state 5; only
			// LOG_TOSYNC rows with Status 0 for the given range are joined.
			logActivities.SqlSelect = "SELECT LA.ID, LA.LOGID REFERENZID, bin_and(7, LA.Activity_Mode) State, LA.TABID, LA.TRANSID, LA.KEYVALUE DATA, LT.TABNAME, LA.JAHR\r\n                            FROM LOG_ACTIVITIES LA\r\n                            JOIN LOG_TOSYNC LS ON LA.ID=LS.ID AND LS.Status=0 AND LS.IDRANGE=@IDRange\r\n                            JOIN LOG_TABLES LT ON LA.TABID=LT.TABID";
			logActivities.SqlOrder = "ORDER BY LS.ID";
			logActivities.PrimaryKey = "ID";
			logActivities.Parameters.Add(new SqlParameterData("@Idrange", System.Data.DbType.Int32));

			// "LOGFIELDS" (Altered Records)
			var logFields = AddNewItem("LOGFIELDS");
			// Collects the changed field values of one LOGID and table, starting at sync ID @Id;
			// ORDER BY 1 sorts by LS.ID.
			logFields.SqlSelect = "SELECT LS.ID, bin_and(7, LA.Activity_Mode) State, LF.FieldName, LF.NewValue\r\n                                         FROM Log_Activities LA\r\n                                         JOIN log_Fields LF ON LF.ID=LA.ID\r\n                                         JOIN LOG_TOSYNC LS ON LA.ID=LS.ID AND LS.Status=0 AND LS.IDRANGE=@IdRange\r\n                                         WHERE LA.LOGID=@Logid\r\n                                         AND LS.ID>=@Id\r\n                                         AND LA.TABID=@Tabid";
			logFields.SqlOrder = "ORDER BY 1";
			logFields.PrimaryKey = "ID";
			logFields.Parameters.Add(new SqlParameterData("@Id", System.Data.DbType.Int32));
			logFields.Parameters.Add(new SqlParameterData("@Logid", System.Data.DbType.Int32));
			logFields.Parameters.Add(new SqlParameterData("@Tabid", System.Data.DbType.Int32));
			logFields.Parameters.Add(new SqlParameterData("@Idrange", System.Data.DbType.Int32));

			// "LOGBLOBFIELDS" (Altered Records)
			var logBlobFields = AddNewItem("LOGBLOBFIELDS");
			// Same filter and state bits as LOGFIELDS, read from log_BlobFields instead.
			logBlobFields.SqlSelect = "SELECT LS.ID, bin_and(7, LA.Activity_Mode) State, LF.FieldName, LF.NewValue\r\n                             FROM Log_Activities LA\r\n                             JOIN log_BlobFields LF ON LF.ID=LA.ID\r\n                             JOIN LOG_TOSYNC LS ON LA.ID=LS.ID AND LS.Status=0 AND LS.IDRANGE=@IdRange\r\n                             WHERE LA.LOGID=@Logid \r\n                             AND LS.ID>=@Id\r\n                             AND LA.TABID=@Tabid";
			logBlobFields.SqlOrder = "ORDER BY 1";
			logBlobFields.PrimaryKey = "ID";
			logBlobFields.Parameters.Add(new SqlParameterData("@Id", System.Data.DbType.Int32));
			logBlobFields.Parameters.Add(new SqlParameterData("@Logid", System.Data.DbType.Int32));
			logBlobFields.Parameters.Add(new SqlParameterData("@Tabid", System.Data.DbType.Int32));
			logBlobFields.Parameters.Add(new SqlParameterData("@Idrange", System.Data.DbType.Int32));

			// "SERVER"
			var server = AddNewItem("SERVER");
			// Selects active Anwender rows whose IDRANGE is 0.
			server.SqlSelect = "SELECT ID, NAME, Typ FROM ANWENDER WHERE Aktiv='J' AND IDRANGE=0";

			// "OPTIONS"
			var options = AddNewItem("OPTIONS");
			// Reads the USERNAME option, with Name aliased to Kennung and Wert to Text.
			options.SqlSelect = "SELECT ID, Name Kennung, Wert Text FROM Options WHERE Name='USERNAME'";

			var mobileOptions = AddNewItem("MOBILEOPTIONS");
			// Matches every option whose name starts with MOBILE.
			mobileOptions.SqlSelect = "SELECT ID, Name Kennung, Wert Text FROM Options WHERE Name LIKE  'MOBILE%'";

			// "OPTIONSDBVERSION" (DB_VERSION)
			var optionsDbVersion = AddNewItem("OPTIONSDBVERSION");
			optionsDbVersion.SqlSelect = "SELECT ID, Name Kennung, Wert Text FROM Options";
			// Restricts the options read to the row with ID 1.
			optionsDbVersion.SqlCondition = "WHERE ID=1";

			// "REWRITEPOOLLEISTUNG"
			var rewritePoolLeistung = AddNewItem("REWRITEPOOLLEISTUNG");
			// Takes activated Kehrbuch entries of the year before @Jahr whose object belongs to a
			// pool of that same earlier year.
			rewritePoolLeistung.SqlSelect = "SELECT K.KBID, P.Objekt, K.Jahr, K.Tarif, P.KehrungPlan, K.Kehrung, K.Mitarbeiter, K.Plantag, K.Kehrtag, K.Versuche,\r\n                            K.Erschwernis, K.Brennstoff, K.Kehrinfo,\r\n                            K.Stk, K.GM, K.Pauschale, K.Zuschlag, K.GebZuschlag, K.Planleistung,\r\n                            K.Planmitarbeiter, P.LfdNr, P.Bezeichnung, P.Text, P.Rechnungstext, P.Jahresmodus, P.JahrNext,\r\n                            P.Kunde, P.ParteiID, P.Rauchfang, P.Feuerstaette, P.LetzteKehrung,\r\n                            P.KURZTEXT, P.TEXTFELD1, P.TEXTFELD2, P.TEXTFELD3, P.GRUPPE\r\n                            FROM Kehrbuch K\r\n                            JOIN Planleistung P ON K.Planleistung=P.ID\r\n                            WHERE K.Aktiviert='J' AND K.Jahr=(@Jahr-1)\r\n                            AND EXISTS (\r\n                               SELECT * FROM PoolObjekt PO\r\n                               JOIN Pool ON PO.PoolID=Pool.ID\r\n                               WHERE PO.Objekt=P.Objekt AND Pool.Jahr=(@Jahr-1))";
			rewritePoolLeistung.Parameters.Add(new SqlParameterData("@Jahr", System.Data.DbType.Int16));

			var rewriteTerminLeistung = AddNewItem("REWRITETERMINLEISTUNG");
			// Takes activated entries of the year before @Jahr that are linked to a Termin dated
			// within @Jahr itself.
			rewriteTerminLeistung.SqlSelect = @"SELECT K.KBID, P.Objekt, K.Jahr, K.Tarif, P.KehrungPlan, K.Kehrung, K.Mitarbeiter, K.Plantag, K.Kehrtag, K.Versuche,
                            K.Erschwernis, K.Brennstoff, K.Kehrinfo,
                            K.Stk, K.GM, K.Pauschale, K.Zuschlag, K.GebZuschlag, K.Planleistung,
                            K.Planmitarbeiter, P.LfdNr, P.Bezeichnung, P.Text, P.Rechnungstext, P.Jahresmodus, P.JahrNext,
                            P.Kunde, P.ParteiID, P.Rauchfang, P.Feuerstaette, P.LetzteKehrung,
                            P.KURZTEXT, P.TEXTFELD1, P.TEXTFELD2, P.TEXTFELD3, P.GRUPPE
                            FROM Kehrbuch K
                            JOIN Planleistung P ON K.Planleistung=P.ID
                            JOIN Kehrbuch_Termin KT ON KT.KBID=K.KBID
                            JOIN  Termin T ON T.ID=KT.TerminID
                            WHERE K.Jahr=(@Jahr-1) and U_Year(T.Datum)=@Jahr AND K.Aktiviert='J'";
			rewriteTerminLeistung.Parameters.Add(new SqlParameterData("@Jahr", System.Data.DbType.Int16));

			var script = AddNewItem("SCRIPT");
			script.SqlSelect = "SELECT ID, Typ, Data FROM Script";
			// Reads script types 20 to 100 inclusive.
			script.SqlCondition = "WHERE Typ>=20 AND Typ<=100";
			// Deletes every Script row of the given Typ, not a single ID.
			script.SqlDelete = "DELETE FROM Script WHERE Typ=@Typ";
			script.Parameters.Add(new SqlParameterData("@Typ", System.Data.DbType.Int32));
		}
    }
}
