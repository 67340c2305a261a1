using MeldaVex.DBConnection;

namespace AppChim.Engine.Preisberechnung
{
	/// <summary>
	/// A sum row of a calculation (net, tax, gross) with one amount per month.
	/// </summary>
	public class RecordSumme : RecordBase
	{
		public string Bezeichnung { get; set; }
		public double[] Betrag { get; } = new double[12];
	}
}
