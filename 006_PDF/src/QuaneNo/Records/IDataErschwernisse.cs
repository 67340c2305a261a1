namespace QuaneNo.Records
{
	/// <summary>
	/// The difficulty surcharges (ERSCHWERNIS), looked up by their code.
	/// </summary>
	public interface IDataErschwernisse
	{
		/// <summary>
		/// Surcharge in percent; 0 for an unknown code.
		/// </summary>
		float GetErschwernisZuschlag(string kennung);

		/// <summary>
		/// Amount (or count of extra charges); 0 for an unknown code.
		/// </summary>
		double GetErschwernisBetrag(string kennung);
	}
}
