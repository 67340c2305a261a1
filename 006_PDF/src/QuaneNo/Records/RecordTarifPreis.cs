using MeldaVex.DBConnection;
using QuaneNo.Base;

namespace QuaneNo.Records
{
	/// <summary>
	/// A tariff's price in one price class (the TARIFPREIS row itself), with its tariff and the
	/// tariff's account as sub-records (TableFactoryPreisberechnung.GetTablePreise).
	/// ObjektTarifPreis is the price of the object tariff, when the select supplies one.
	/// </summary>
	public class RecordTarifPreis : ETarifpreis
	{
		public ETarifpreis Preis => this;
		public ETarif Tarif { get; private set; }
		public EKontoname Kontoname { get; private set; }
		public ETarifpreis ObjektTarifPreis { get; private set; }

		protected override void RegisterSubRecord(string name, IRecBase subRec)
		{
			base.RegisterSubRecord(name, subRec);
			if (subRec is ETarif tarif)
				Tarif = tarif;
			else if (subRec is EKontoname kontoname)
				Kontoname = kontoname;
			else if (subRec is ETarifpreis objektTarifPreis)
				ObjektTarifPreis = objektTarifPreis;
		}
	}
}
