using System;
using MeldaVex.DBConnection;

namespace AppChim.Engine.Preisberechnung
{
	/// <summary>
	/// One price row of a calculation: a service's (or fee's) unit prices with the count billed in
	/// each month. A unit costs HlPreis + NlPreis * Gm, raised by Zuschlag percent, the same way an
	/// order item (RecArbeit) prices itself. Stk and Kehrart hold one entry per month (index 0 is
	/// January) and have no setter, so CopyFrom leaves a copy with its own empty months.
	/// </summary>
	public class RecordMonatspreise : RecordBase
	{
		public string Bezeichnung { get; set; }
		public int? Kbid { get; set; }
		public short Kehrmonat { get; set; }
		public short AbrMonat { get; set; }
		public string Tarif { get; set; }
		public int? TarifId { get; set; }
		public short Tariftyp { get; set; }
		public int? Kontoname { get; set; }
		public float? Ustproz { get; set; }
		public string Einheit { get; set; }
		public float Gm { get; set; }
		public float Zuschlag { get; set; }
		public double HlPreis { get; set; }
		public double NlPreis { get; set; }
		public double MindestPreis { get; set; }
		public double ZusatzPreis { get; set; }
		public float[] Stk { get; } = new float[12];
		public Kehrart[] Kehrart { get; } = new Kehrart[12];

		/// <summary>
		/// Net amount of the month (0-11), rounded to cents.
		/// </summary>
		public double Nettopreis(int monat)
		{
			return Math.Round(Stk[monat] * (HlPreis + NlPreis * Gm) * (1.0 + Zuschlag / 100.0), 2);
		}

		/// <summary>
		/// Net amount of the month (1-12) to bill. A month marked Nix bills nothing, except in a
		/// trial calculation, which shows every month's amount.
		/// </summary>
		public double Kehrpreis(int monat, bool proberechnung)
		{
			if (!proberechnung && Kehrart[monat - 1] == Preisberechnung.Kehrart.Nix)
				return 0.0;
			return Nettopreis(monat - 1);
		}
	}
}
