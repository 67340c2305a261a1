namespace QuaneNo.Records
{
	/// <summary>
	/// The database's options (OPTIONS), by name.
	/// </summary>
	public interface IDataOptionen
	{
		string GetStrOption(string name);
		bool GetBoolOption(string name);
	}
}
