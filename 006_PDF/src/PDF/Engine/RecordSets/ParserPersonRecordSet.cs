/*
 * Record set that stores a record's person data before posting the record itself. If storing the
 * person fails, it marks the post log as failed and skips the base post. The person helper is
 * created once per record set from the controller.
 */
using QuaneNo.Base;
using MeldaVex.DBConnection;
using MeldaVex.DBLoader;

namespace PDF.Engine.RecordSets
{
	public abstract class ParserPersonRecordSet<T> : ParserRecordSet<T> where T : IRecBase
	{
		private readonly DMHelper.DmStorePerson dmStorePerson;

		public ParserPersonRecordSet(DbController cont, ScriptEngine.IScriptData scriptData, PDF.Parser.Interfaces.PrepareLoadDelegate doOnPrepareLoad, string tableName)
			: base(cont, scriptData, doOnPrepareLoad, tableName)
		{
			dmStorePerson = new DMHelper.DmStorePerson(cont);
		}

		protected override bool InternalPostRecord(IDataTransaction trans, IRecBase record)
		{
			// A record that is not an IRecPersonHolder reaches StorePerson as null. The base post
			// runs only after StorePerson returns true.
			if (!dmStorePerson.StorePerson(trans, record as IRecPersonHolder))
			{
				PostLog.Error = true;
				PostLog.Titel = "Fehler beim Speichern der Adresse";
				return false;
			}

			return base.InternalPostRecord(trans, record);
		}
	}
}
