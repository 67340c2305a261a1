/*
 * Prices an object's chimney-sweeping services and turns the result into one order with line
 * items. Calculate resets the shared state, builds one 12-month price row per service, and adds
 * rows for special work, linked tariffs and the object fee. It then adds rows for extra flues and
 * minimum fees, fills the netto/Ust/brutto totals, and converts the rows for the billed month
 * range into RecordArbeit items under a single RecAuftrag. SchreibeAuftrag later assigns ids and
 * posts that order and its items inside a caller-supplied transaction. Posted items pass through
 * ArbeitenPostChanges, which logs a change entry for extra items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaneNo.Base;
using QuaneNo.Records;
using MeldaVex.DBConnection;
using MeldaVex.DBLoader;

// ReSharper disable once CheckNamespace
namespace AppChim.Engine.Preisberechnung {
	#region

	

	#endregion

	/// <summary>
	/// One instance is reused for every calculation: the public lists and the private fields below
	/// hold the result of the last Calculate call until the next call clears them.
	/// </summary>
	public class DataPreisberechnung : DataModulBase, IPreisberechnung, IPreise {
		#region Variables
		/// <summary>
		/// Resolved by name from the data provider in the constructor; supplies the surcharge
		/// percent (GetErschwernisZuschlag) and the surcharge amount (GetErschwernisBetrag) for a
		/// service's Erschwernis code.
		/// </summary>
		readonly IDataErschwernisse dmErschwernisse;
		/// <summary>
		/// Scratch list for price lookups. Each GetPreis call clears it and reloads it, so only the
		/// returned record should be kept, not positions in this list.
		/// </summary>
		readonly RecordList<RecordTarifPreis> preise;
		/// <summary>
		/// Set when the Kärnten hardship row has been added, so that at most one such row is
		/// created per Calculate call.
		/// </summary>
		bool erschwernisKaerntenVergeben;
		/// <summary>
		/// Starts as the requested month in Calculate. The flat-rate path raises it to the latest
		/// done service month, and it bounds the end of the billed month range.
		/// </summary>
		short maxKehrmonat;
		/// <summary>
		/// Month the object fee belongs to; it replaces the order's Objgebmonat when larger. It is
		/// reset to 0 on each clear.
		/// </summary>
		short nextObjGebMonat;
		/// <summary>
		/// Twelve flags, index = month − 1, marking months in which an object fee is due. It is
		/// null after a clear, created on first use by GetOoeObjektgebuehrMonate, and OR-ed
		/// together across all services of one calculation.
		/// </summary>
		bool[] objGebMonate;
		/// <summary>
		/// Read once in the constructor, so option changes made after construction are not seen by
		/// this instance.
		/// </summary>
		Preisberechnungsoptionen optionen;
		#endregion

		#region Constructor
		/// <summary>
		/// Creates the item, order and price lists with the table layout for the current database
		/// version. It hooks the item posting handler and then loads the options, which the
		/// calculation methods read.
		/// </summary>
		public DataPreisberechnung(DbController cont) : base(cont) {
			Summen = new RecordList<RecordSumme>();
			Monatspreise = new RecordList<RecordMonatspreise>();
			preise = new RecordList<RecordTarifPreis>(DbConn, TableFactoryPreisberechnung.GetTablePreise(DevInfo.DbLoader.DbVersion));
			Arbeiten = new RecordList<RecordArbeit>(DbConn, TableFactoryPreisberechnung.GetTableArbeit(DevInfo.DbLoader.DbVersion));
			// From here on, each item posted through Arbeiten.Post passes through
			// ArbeitenPostChanges, which writes the item itself and, for extra items, a change
			// entry first.
			Arbeiten.PostChanges += ArbeitenPostChanges;
			Auftrag = new RecordList<RecAuftrag>(DbConn, TableFactoryPreisberechnung.GetTableAuftrag(DevInfo.DbLoader.DbVersion));
			dmErschwernisse = (IDataErschwernisse)Controller.DataProvider.GetDataModul("Erschwernisse");
			LoadOptions();
		}
		#endregion

		#region IPreisberechnung interface
		/// <summary>
		/// When set, the object fee is not pinned to a sweeping month, and the flag is passed to
		/// Kehrpreis when deciding which months produce items.
		/// </summary>
		public bool Proberechnung { get; set; }

		public RecordList<RecordMonatspreise> Monatspreise { get; }

		public RecordList<RecordSumme> Summen { get; }

		public RecordList<RecordArbeit> Arbeiten { get; }

		public RecordList<RecAuftrag> Auftrag { get; }

		/// <summary>
		/// Summed over all items, so a rebate item or balance item added after Calculate is
		/// included.
		/// </summary>
		public double Netto {
			get { return Arbeiten.Sum(arbeit => arbeit.Netto); }
		}

		public double Brutto {
			get { return Arbeiten.Sum(arbeit => arbeit.Brutto); }
		}

		/// <summary>
		/// The transaction is only handed to the price lookups; nothing here commits it. The steps
		/// must run in this order: clear, compute the price rows and totals, build the order from
		/// the rows, then optionally append the open balance as an extra item for cash payment.
		/// </summary>
		public void Calculate(IRecObjektPreis objekt, IList<RecordLeistung> leistungen, short monat, bool barzahlung) {
			using (IDataConnection conn = DbConn.OpenDataConnection()) {
				using (IDataTransaction trans = conn.GetDataTransaction(false)) {
					// The lists and calculation flags survive between calls, so they must be
					// emptied before new rows are added.
					InternalClearListen();
					// Set before the rows are computed because the flat-rate path may raise it and
					// the order builder reads it.
					maxKehrmonat = monat;
					InternCalcMonatsbetrag(objekt, leistungen, trans);
					this.InternalAuftragAusMonatspreisen(objekt, monat);
					if (barzahlung) {
						InternalAddSaldo(objekt);
					}
				}
			}
		}

		/// <summary>
		/// Writes the order built by the last Calculate using the caller's transaction, which is
		/// neither committed nor rolled back here. With no order, for example because the month
		/// range was empty, it returns true without writing. Any exception is passed to the
		/// controller and reported as false.
		/// </summary>
		public bool SchreibeAuftrag(IDataTransaction trans, int? terminId, int? erledigtId, string belegNr,
			double? bezahlt, double rabatt) {
			if (Auftrag.Count == 0) {
				return true;
			}

			try {
				Auftrag[0].Id = GetNextId(trans);
				Auftrag[0].Erledigtid = erledigtId;
				Auftrag[0].Terminid = terminId;

				Auftrag[0].Bezahlt = null;

				Auftrag[0].Belegnr = belegNr;
				Auftrag[0].Bezahlt = bezahlt;
				// A paid amount forces Isbrutto to 3, whatever CreateNewAuftrag set from the
				// brutto option.
				if (bezahlt.HasValue) {
					Auftrag[0].Isbrutto = 3;
				}

				Auftrag[0].Kassakonto = optionen.Kassakonto;
				Auftrag[0].UpdateState = RecordBase.UpdateStates.Inserted;

				// Amounts within ±0.01 count as no rebate. The rebate item is appended before
				// posting so that it receives an id and the order id like the other items.
				if (Math.Abs(rabatt) > 0.01) {
					InsertRabattAbsolut(rabatt);
				}

				// Items get fresh ids and the order id only after the order itself posted
				// successfully; each later step runs only while every earlier one succeeded.
				bool success = Auftrag.Post(trans);
				if (success) {
					foreach (RecordArbeit arbeit in Arbeiten) {
						arbeit.Id = GetNextId(trans);
						arbeit.Auftragid = Auftrag[0].Id;
						arbeit.UpdateState = RecordBase.UpdateStates.Inserted;
					}
					success = Arbeiten.Post(trans);
				}
				// The current user record is posted last, after the order and items, under the
				// same success chain.
				TableDescription changeTable = TableFactory.GetTableAnwender(DevInfo.DbLoader.DbVersion);
				if (success) {
					success = trans.PostUpdates(changeTable, DevInfo.DbLoader.DieserAnwender);
				}
				return success;

			} catch (Exception ex) {
				Controller.HandleException(ex);
				return false;
			}
		}

		/// <summary>
		/// Returns null for a null object. The year falls back to the current user's year when the
		/// object has none, and Isbrutto is 3 for gross prices and 2 for net prices.
		/// </summary>
		public RecAuftrag CreateNewAuftrag(IRecObjektPreis objekt, short vonMonat, short bisMonat) {
			if (objekt == null) {
				return null;
			}

			RecAuftrag auftrag = new RecAuftrag { Objekt = objekt.Objekt };
			auftrag.Jahr = objekt.Jahr ?? DevInfo.DbLoader.DieserAnwender.Jahr;
			auftrag.Auftragsnr = this.GetAuftragNr(objekt.Jahr);

			auftrag.Firma = objekt.Firma;
			auftrag.Kunde = objekt.Kunde;
			auftrag.Ertragsgruppe = 300001;

			auftrag.Termintyp = 1;
			auftrag.Vonmonat = vonMonat;
			auftrag.Bismonat = bisMonat;
			auftrag.Objgebmonat = objekt.ObjGebMonat;
			auftrag.Isbrutto = optionen.PreiseBrutto ? (short)3 : (short)2;
			auftrag.Kassakonto = optionen.Kassakonto;
			return auftrag;
		}

		/// <summary>
		/// Parameterised load by tariff number and price class. When several rows match, only the
		/// first is used; with none it returns null, and the caller then skips the service.
		/// </summary>
		public RecordTarifPreis GetPreis(IDataTransaction trans, string tarifNr, int preisklasse) {
			preise.Clear();
			preise.Table.GetParameterByName("@Tarif").Value = tarifNr;
			preise.Table.GetParameterByName("@Preisklasse").Value = preisklasse;
			preise.Load(trans);
			return (preise.Count > 0) ? preise[0] : null;
		}
		#endregion

		#region RecordList Event Handler
		/// <summary>
		/// Extra items get a change-log entry with a new id, the current time, the user's id range
		/// and the item's update state, written before the item. Because of the &amp;&amp; below,
		/// the item is not posted when that entry fails.
		/// </summary>
		bool ArbeitenPostChanges(object sender, PostEventArgs<IRecBase> e) {
			IDataTransaction trans = e.Transaction;
			RecordArbeit arbeit = e.Record as RecordArbeit;
			bool success = true;

			if (arbeit?.Extra == true) {
				EMobilechanges eMobilechanges = new EMobilechanges {
					Table = TableFactory.GetTableMobilechanges(DevInfo.DbLoader.DbVersion),
					Id = GetNextId(trans),
					Datum = DateTime.Now,
					Idrange = DevInfo.DbLoader.DieserAnwender.Idrange,
					State = (short)arbeit.UpdateState
				};
				if (FillChangesEntry(eMobilechanges, arbeit)) {
					success = trans.PostUpdates(eMobilechanges);
				}
			}

			return success && trans.PostUpdates(arbeit);
		}

		/// <summary>
		/// Only extra items that already carry an id produce an entry; the amount is formatted as
		/// currency in the current culture. For an update state other than inserted, deleted or
		/// updated, the message stays unset but true is still returned, so the entry is posted.
		/// </summary>
		bool FillChangesEntry(EMobilechanges eMobilechanges, IRecBase record) {
			RecordArbeit arbeit = record as RecordArbeit;
			if (arbeit?.Extra == true) {
				if (arbeit.Id != null) {
					eMobilechanges.Referenzid = arbeit.Id;
					eMobilechanges.Objekt = Auftrag[0]?.Objekt;
					eMobilechanges.Tabid = 87;
					if (arbeit.UpdateState == RecordBase.UpdateStates.Inserted) {
						eMobilechanges.Msg = "Neue Auftragsposition angelegt: " + arbeit.Tarif + " " + arbeit.Bezeichnung + " " + string.Format("{0:c}", arbeit.Brutto);
					} else if (arbeit.UpdateState == RecordBase.UpdateStates.Deleted) {
						eMobilechanges.Msg = "Auftragsposition gelöscht: " + arbeit.Tarif + " " + arbeit.Bezeichnung + " " + string.Format("{0:c}", arbeit.Brutto);
					} else if (arbeit.UpdateState == RecordBase.UpdateStates.Updated) {
						eMobilechanges.Msg = "Auftragsposition geändert: " + arbeit.Tarif + " " + arbeit.Bezeichnung + " " + string.Format("{0:c}", arbeit.Brutto);
					}
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Helper
		void LoadOptions() {
			IDataOptionen dmOptionen = (IDataOptionen)Controller.DataProvider.GetDataModul("Optionen");
			optionen = new Preisberechnungsoptionen(Controller, dmOptionen);
		}

		/// <summary>
		/// The rebate is given gross and converted to net with the last item's VAT rate, or 20 when
		/// there are no items. Example: rebate 12 at 20 % gives Hlpreis −12 / 1.2 = −10. It takes
		/// the next running number after the last item.
		/// </summary>
		void InsertRabattAbsolut(double rabatt) {
			RecordArbeit last = Arbeiten.Count > 0 ? Arbeiten[Arbeiten.Count - 1] : null;
			RecordArbeit rabattArbeit = new RecordArbeit {
				Lfdnr = (short?)((last?.Lfdnr ?? 0) + 1),
				Tariftyp = 0,
				Extra = false,
				Bezeichnung = "Rabatt",
				Stk = 1.0f,
				Anzahl = 1.0f,
				Kontoname = 150,
				Ustproz = last?.Ustproz ?? 20,
				Hlpreis = -rabatt / ( 1.0f + (last?.Ustproz ?? 20) / 100.0f )
			};
			Arbeiten.Add(rabattArbeit);
		}

		string GetAuftragNr(short? Jahr) {
			return DevInfo.DbLoader.DieserAnwender.GetAuftragNr(Jahr);
		}

		#endregion

		#region Berechnungsmethoden
		/// <summary>
		/// Clearing objGebMonate to null makes the next fee-month scan start from an empty set
		/// instead of adding to the previous calculation's months.
		/// </summary>
		void InternalClearListen() {
			Auftrag.Clear();
			Monatspreise.Clear();
			Summen.Clear();
			Arbeiten.Clear();
			erschwernisKaerntenVergeben = false;
			objGebMonate = null;
			nextObjGebMonat = 0;
		}

		/// <summary>
		/// Takes one of two paths: a flat object rate, or per-service tariff prices. In the tariff
		/// path, a service without a price is skipped completely. Done services get their main row,
		/// a special-work row when a '2' occurs in their code, and a linked-tariff row when an 'O'
		/// occurs. Every priced service, done or not, is checked for the object fee. Totals are
		/// computed last over all rows and stored as netto, Ust, brutto.
		/// </summary>
		void InternCalcMonatsbetrag(IRecObjektPreis objekt, IList<RecordLeistung> leistungen, IDataTransaction trans) {
			RecordMonatspreise objektgebuehr = null;

			if (objekt.Pauschalbetrag != null) {
				InternalCalcObjektpauschale(objekt, leistungen);
			} else {

				foreach (RecordLeistung leistung in leistungen) {
					RecordTarifPreis tarif = GetPreis(trans, leistung.Tarif, objekt.Preisklasse);
					if (tarif == null) {
						continue;
					}

					if (leistung.Gemacht) {
						InternalCalcLeistung(objekt, leistung, tarif);
						// Vertrag-Erschwerniszuschlag:
						if (leistung.KehrungGemacht.Contains("2")) {
							InternalCalcSonderpreis(objekt, leistung, tarif);
						}
						// STMK 2019
						if (leistung.KehrungGemacht.Contains("O")) {
							InternalCalcVerbundpreis(objekt, leistung, tarif, trans);
						}
					}
					InternalCalcObjektgebuehr(objekt, leistung, tarif, ref objektgebuehr);
				}

				// Tariftyp 1 is set only by the 6/7/21/25 branch of InternalCalcObjektgebuehr.
				// That fee is either pinned to the sweeping month or spread over all fee months,
				// and its month is 12 when the option for the first sweeping month is on.
				if (objektgebuehr != null) {
					if (objektgebuehr.Tariftyp == 1) { // bei OÖ auch die primäre Objektgebr in die bereichsgruppen aufsplitten
						nextObjGebMonat = (short)(optionen.ObjektgebZumErstenKehrmonat ? 12 : objektgebuehr.Kehrmonat);
						if (optionen.ObjektgebZumErstenKehrmonat) {
							// The fee's AbrMonat comes from the object's fee month, so the fee is
							// pinned only outside a trial calculation and only when the object has
							// no fee month yet.
							if (!Proberechnung && objektgebuehr.AbrMonat == 0) {
								// Objektgebuehr Monat wird nur bei der Abrechnung festgelegt
								ObjektgebuehrZumKehrmonat(objektgebuehr);
							}
						} else {
							this.AufteilenObjektgebuehr(objektgebuehr);
						}
					} else {
						nextObjGebMonat = objektgebuehr.Kehrmonat;
					}
					Monatspreise.Add(objektgebuehr);
				}

				// Order matters: extra-flue counts are moved out of type 9 rows first, and only
				// then are rows with a minimum price totalled against that minimum.
				StmkCalcZusatzfaenge();
				StmkCalcMindestkehrgebuehr();
			}

			InternalCalcSummen(out RecordSumme netto, out RecordSumme brutto, out RecordSumme ust, Monatspreise);
			Summen.Add(netto);
			Summen.Add(ust);
			Summen.Add(brutto);
		}

		/// <summary>
		/// Spreads the object's flat amount over month slots. The fee months are collected from
		/// each service code with the default character set. Because that scan creates the flag
		/// array, the quarterly default below applies only when there are no services at all.
		/// </summary>
		void InternalCalcObjektpauschale(IRecObjektPreis objekt, IList<RecordLeistung> leistungen) { // Salzburg
			foreach (RecordLeistung leistung in leistungen) {
				GetOoeObjektgebuehrMonate(leistung.KehrungGemacht, null, false);
				if (leistung.Gemacht) {
					maxKehrmonat = Math.Max(maxKehrmonat, leistung.Kehrmonat);
				}
			}

			if (objGebMonate == null) {
				objGebMonate = new[] { true, false, false, true, false, false, true, false, false, true, false, false };
			}

			RecordMonatspreise pauschale = new RecordMonatspreise {
				Bezeichnung = optionen.TextPauschale,
				AbrMonat = objekt.AbrMonat,
				Tariftyp = 4,
				Kontoname = 150,
				Zuschlag = objekt.Rabatt,
				HlPreis = objekt.Pauschalbetrag ?? 0,
				Ustproz = 20
			};

			// With Modus 1, a month gets one unit only if it is flagged. With Modus > 1, every
			// month index divisible by Modus gets exactly one unit, because sumPerMonat is reset
			// after each slot. Example: Modus 3 gives indexes 0, 3, 6, 9, so stkGesamt = 4, and a
			// flat rate of 240 becomes 60 per slot.
			int perMonat = 1;
			int sumPerMonat = 0;
			int stkGesamt = 0;
			for (int monat = 0; monat < 12; monat++) {
				if (objekt.Modus == 1) {
					perMonat = 1;
				} else {
					if (monat % objekt.Modus == 0) {
						perMonat = ++sumPerMonat;
					}
				}

				if (objGebMonate[monat] || objekt.Modus > 1) {
					if (perMonat > 0) {
						pauschale.Kehrart[monat] = Kehrart.Kehren;
						pauschale.Stk[monat] = perMonat;
						stkGesamt += perMonat;
						sumPerMonat = 0;
						perMonat = 0;
						continue;
					}
				}
				pauschale.Kehrart[monat] = Kehrart.Nix;
				pauschale.Stk[monat] = 0;
			}
			// With no slot at all, no flat-rate row is added and the order builder gets no rows.
			if (stkGesamt > 0) {
				pauschale.HlPreis /= stkGesamt;
				Monatspreise.Add(pauschale);
			}
		}

		/// <summary>
		/// Splits the fee evenly over the flagged months. Example: HlPreis 90 with three flagged
		/// months gives 30 in each, with Stk 1.
		/// </summary>
		void AufteilenObjektgebuehr(RecordMonatspreise objektgebuehr) {
			int anzMonat = 0;
			for (int i = 0; i < 12; i++) {
				if (objGebMonate[i]) {
					objektgebuehr.Kehrart[i] = Kehrart.Objektgebuehr;
					objektgebuehr.Stk[i] = 1;
					anzMonat++;
				} else {
					objektgebuehr.Kehrart[i] = Kehrart.Nix;
					objektgebuehr.Stk[i] = 0;
				}
			}
			objektgebuehr.HlPreis /= anzMonat;
		}

		/// <summary>
		/// Leaves the fee alone if it already has units in its sweeping month. Otherwise it keeps a
		/// single unit there, and only if that month is flagged as a fee month. A Kehrmonat of 0
		/// clears every month.
		/// </summary>
		void ObjektgebuehrZumKehrmonat(RecordMonatspreise objektgebuehr) {
			if (objektgebuehr.Kehrmonat > 0 && objektgebuehr.Stk[objektgebuehr.Kehrmonat - 1] > 0) {
				return;
			}

			for (int i = 0; i < 12; i++) {
				if (objGebMonate[i] && i == objektgebuehr.Kehrmonat - 1) {
					objektgebuehr.Kehrart[i] = Kehrart.Objektgebuehr;
					objektgebuehr.Stk[i] = 1;
				} else {
					objektgebuehr.Kehrart[i] = Kehrart.Nix;
					objektgebuehr.Stk[i] = 0;
				}
			}
		}

		/// <summary>
		/// Brutto uses a fixed 20 % rate, rounded to cents per row, not each row's Ustproz. Ust is
		/// recomputed from the running totals after every row. Example: netto 10.004 gives brutto
		/// 12.00 and Ust round(1.996) = 2.00.
		/// </summary>
		void InternalCalcSummen(out RecordSumme netto, out RecordSumme brutto, out RecordSumme ust,
			IEnumerable<RecordMonatspreise> liste) {

			netto = new RecordSumme { Bezeichnung = "Netto" };
			ust = new RecordSumme { Bezeichnung = "Ust" };
			brutto = new RecordSumme { Bezeichnung = "Brutto" };

			foreach (RecordMonatspreise monatspreise in liste) {
				for (int monat = 0; monat < 12; monat++) {
					netto.Betrag[monat] += monatspreise.Nettopreis(monat);
					brutto.Betrag[monat] += Math.Round(monatspreise.Nettopreis(monat) * 1.20, 2);
					ust.Betrag[monat] = Math.Round(brutto.Betrag[monat] - netto.Betrag[monat], 2);
				}
			}
		}

		/// <summary>
		/// Ermittelt die Kehrkosten und den Kehrmonat einer einzelnen Leistung
		/// </summary>
		/// <param name="objekt">Objekt das die Leistung besitzt</param>
		/// <param name="leistung">Die Kehrleistung</param>
		/// <param name="tarif">Der anzuwendende Preis für den gewünschten Tarif</param>
		/// <param name="istVerbundtarif"></param>
		void InternalCalcLeistung(IRecObjektPreis objekt, RecordLeistung leistung, RecordTarifPreis tarif,
			bool istVerbundtarif = false) {
			RecordMonatspreise monatspreise = CreateMonatspreis(objekt, leistung, tarif, istVerbundtarif);
			RecordMonatspreise zweitpreis = null;

			// A per-service flat amount replaces the whole tariff rule and carries no second
			// price.
			if (leistung.Pauschale != null) {
				monatspreise.HlPreis = (double)leistung.Pauschale;
				monatspreise.NlPreis = 0;
			} else {
				switch ((int?)tarif.Preis.Tariftyp) {
					case 7: //WK
					case 11: //Anstralien (KNDV)
					case 12: //350 mm
					case 13: //380 mm
					case 15: //fix 4
					case 16: //fix 5
					case 17: //Feuerswien
					case 19: //Innsbruck SO
					case 23: // CH Bern
					case 24: // CH
						// The number of months marked T, S or O, plus V when refusals are billed,
						// selects the price column. Example: "TFFFFFSFFFFF" counts 2 and uses
						// Nebenbetrag. Counts of 0 or above 12 give 0.
						int count = optionen.VerweigerungVerrechnen || optionen.VerweigerungObjektgebuehr
							? leistung.KehrungGemacht.Count(p => "TSOV".Contains(p))
							: leistung.KehrungGemacht.Count(p => "TSO".Contains(p));
						switch (count) {
							case 1:
								monatspreise.HlPreis = tarif.Preis.Hauptbetrag ?? 0;
								break;
							case 2:
								monatspreise.HlPreis = tarif.Preis.Nebenbetrag ?? 0;
								break;
							case 3:
								monatspreise.HlPreis = tarif.Preis.Objektbetrag ?? 0;
								break;
							case 4:
								monatspreise.HlPreis = tarif.Preis.Mindestbetrag ?? 0;
								break;
							case 5:
								monatspreise.HlPreis = tarif.Preis.Preis1 ?? 0;
								break;
							case 6:
								monatspreise.HlPreis = tarif.Preis.Preis2 ?? 0;
								break;
							case 7:
								monatspreise.HlPreis = tarif.Preis.Preis2 ?? 0;
								break;
							case 8:
								monatspreise.HlPreis = tarif.Preis.Preis3 ?? 0;
								break;
							case 9:
								monatspreise.HlPreis = tarif.Preis.Preis3 ?? 0;
								break;
							case 10:
								monatspreise.HlPreis = tarif.Preis.Preis3 ?? 0;
								break;
							case 11:
								monatspreise.HlPreis = tarif.Preis.Preis3 ?? 0;
								break;
							case 12:
								monatspreise.HlPreis = tarif.Preis.Preis4 ?? 0;
								break;
							default:
								monatspreise.HlPreis = 0.0;
								break;
						}
						// Einzelzuschlag is a percent per storey above the base storeys held in
						// Gm. Example: 50 with 10 % and Gm 2 gives 50 × 1.2 = 60.
						monatspreise.HlPreis *= 1.0 + ((double?)tarif.Preis.Einzelzuschlag ?? 0.0) * monatspreise.Gm / 100.0;
						monatspreise.NlPreis = 0.0;
						break;
					case 20: //Tirol
						// Tirol picks both prices by the marked-month count: 0 or 1 uses
						// Preis1/Hauptbetrag, 2 uses Preis2/Nebenbetrag, 3 or more uses
						// Preis3/Objektbetrag. Then both are divided by the count, so each marked
						// month carries a share. Example: Preis2 80 over 2 months gives 40.
						int anzahl = optionen.TirolGelbAlsVorgeseheneKehrung
							? leistung.KehrungGemacht.Count(p => "TS2OV".Contains(p))
							: leistung.KehrungGemacht.Count(p => "TSOV".Contains(p));
						switch (anzahl) {
							case 0:
							case 1:
								monatspreise.HlPreis = tarif.Preis.Preis1 ?? 0;
								break;
							case 2:
								monatspreise.HlPreis = tarif.Preis.Preis2 ?? 0;
								break;
							default:
								if (anzahl >= 3) {
									monatspreise.HlPreis = tarif.Preis.Preis3 ?? 0;
								}
								break;
						}
						switch (anzahl) {
							case 0:
							case 1:
								monatspreise.NlPreis = tarif.Preis.Hauptbetrag ?? 0;
								break;
							case 2:
								monatspreise.NlPreis = tarif.Preis.Nebenbetrag ?? 0;
								break;
							default:
								if (anzahl >= 3) {
									monatspreise.NlPreis = tarif.Preis.Objektbetrag ?? 0;
								}
								break;
						}
						if (anzahl > 0) {
							monatspreise.HlPreis /= anzahl;
							monatspreise.NlPreis /= anzahl;
						}
						float zuschErsch = dmErschwernisse.GetErschwernisZuschlag(leistung.Erschwernis);
						// The hardship percent is compounded with the existing surcharge. Example:
						// 10 and 20 give 10 + 20 + 2 = 32, the same as 1.1 × 1.2.
						monatspreise.Zuschlag += zuschErsch + (monatspreise.Zuschlag * zuschErsch / 100.0f);
						break;
					case 25: //Kärnten
						// Hauptbetrag applies up to 4 storeys above base, Nebenbetrag beyond that.
						// The hardship row at Mindestbetrag is created once per calculation, for
						// the first service that has a hardship amount.
						monatspreise.HlPreis = monatspreise.Gm <= 4 ? tarif.Preis.Hauptbetrag ?? 0 : tarif.Preis.Nebenbetrag ?? 0;
						monatspreise.NlPreis = 0.0;
						if (!erschwernisKaerntenVergeben) {
							if ((double)(tarif.Preis.Mindestbetrag ?? 0) > 0 &&
								dmErschwernisse.GetErschwernisBetrag(leistung.Erschwernis) > 0) {
								erschwernisKaerntenVergeben = true;
								zweitpreis = CreateMonatspreis(objekt, leistung, tarif, istVerbundtarif);
								zweitpreis.HlPreis = tarif.Preis.Mindestbetrag ?? 0;
								zweitpreis.NlPreis = 0.0;
								zweitpreis.Bezeichnung = "Erschwernis " + zweitpreis.Bezeichnung;
							}
						}
						break;
					case 6: //Salzburg und OÖ-Grundpreis
						monatspreise.HlPreis = monatspreise.Gm <= 4 ? tarif.Preis.Hauptbetrag ?? 0 : tarif.Preis.Nebenbetrag ?? 0;
						monatspreise.NlPreis = 0.0;
						if (dmErschwernisse.GetErschwernisBetrag(leistung.Erschwernis) > 0) {
							monatspreise.HlPreis += tarif.Preis.Mindestbetrag ?? 0;
						}
						break;
					case 22: //OÖ
						// An Einzelzuschlag of 0 acts as factor 1. Here Gm is the service's full
						// storey value times the factor, raised to at least Grundgeschosse, and
						// the price is Hauptbetrag per 60 units. Example: Hauptbetrag 120 and Gm
						// 30 give 60.
						double zuschlag = (tarif.Preis.Einzelzuschlag ?? 0) == 0 ? 1 : (double)tarif.Preis.Einzelzuschlag;
						monatspreise.Gm = (float)((leistung.Gm ?? 0) * zuschlag);
						if (monatspreise.Gm < tarif.Preis.Grundgeschosse) {
							monatspreise.Gm = tarif.Preis.Grundgeschosse ?? 0;
						}
						monatspreise.HlPreis = (tarif.Preis.Hauptbetrag ?? 0) / 60.0 * monatspreise.Gm;
						monatspreise.NlPreis = 0.0;
						monatspreise.MindestPreis = tarif.Preis.Mindestbetrag ?? 0;
						break;
					case 1: // IKS Preis
					case 8: // IKS Preis
						// Jahresgrundgebühr anlegen
						zweitpreis = CreateMonatspreis(objekt, leistung, tarif, istVerbundtarif);
						zweitpreis.HlPreis = leistung.AnzahlGesamt != 0 ? (tarif.Preis.Hauptbetrag ?? 0) / leistung.AnzahlGesamt : 0;
						zweitpreis.Zuschlag = (leistung.Gebzuschlag ?? 0) + objekt.ObjGeb + objekt.Rabatt;
						zweitpreis.Bezeichnung = "Jahresgrundgebühr " + monatspreise.Bezeichnung;

						// Card-Preis
						monatspreise.NlPreis = tarif.Preis.Nebenbetrag ?? 0;
						monatspreise.Gm += dmErschwernisse.GetErschwernisZuschlag(leistung.Erschwernis);
						break;
					case 14: //STMK FF Preis
					case 18: //STMK FFEinsätze Preis
						// Hauptbetrag is shared over all services and then raised by the combined
						// percent. Example: 100 / 4 = 25, with 20 % gives 30.
						monatspreise.HlPreis = leistung.AnzahlGesamt != 0 ? (tarif.Preis.Hauptbetrag ?? 0) / leistung.AnzahlGesamt : 0;
						float zuschlagWert = (leistung.Gebzuschlag ?? 0) + objekt.ObjGeb;
						monatspreise.HlPreis *= (1.0f + zuschlagWert / 100.0f);
						monatspreise.NlPreis = tarif.Preis.Nebenbetrag ?? 0;
						monatspreise.Gm += dmErschwernisse.GetErschwernisZuschlag(leistung.Erschwernis);
						break;
					case 9: //Zusatzfang
						monatspreise.HlPreis = tarif.Preis.Hauptbetrag ?? 0;
						monatspreise.NlPreis = tarif.Preis.Nebenbetrag ?? 0;
						monatspreise.ZusatzPreis = tarif.Preis.Objektbetrag ?? 0;
						monatspreise.MindestPreis = tarif.Preis.Mindestbetrag ?? 0;
						break;
					case 10: //STMK Mindestgebuehr
						monatspreise.HlPreis = tarif.Preis.Hauptbetrag ?? 0;
						monatspreise.NlPreis = tarif.Preis.Nebenbetrag ?? 0;
						monatspreise.MindestPreis = tarif.Preis.Mindestbetrag ?? 0;
						// The storeys are turned into blocks of ten through integer division: Gm
						// 25 gives 3, Gm 10 gives 2, and 0 or less gives 0.
						if (monatspreise.Gm <= 0.0f) {
						    monatspreise.Gm = 0.0f;
						} else {
						    monatspreise.Gm = (int)monatspreise.Gm / 10 + 1;
						}
						break;
					case 21: //Salzburg
						monatspreise.HlPreis = tarif.Preis.Hauptbetrag ?? 0;
						// Mindestbetrag is multiplied by the hardship amount, so with no hardship
						// only Hauptbetrag remains.
						monatspreise.HlPreis += (tarif.Preis.Mindestbetrag ?? 0) * dmErschwernisse.GetErschwernisBetrag(leistung.Erschwernis);
						monatspreise.NlPreis = tarif.Preis.Nebenbetrag ?? 0;
						break;
					case 26: //Vorarlberg
						monatspreise.HlPreis = tarif.Preis.Hauptbetrag ?? 0;
						monatspreise.NlPreis = tarif.Preis.Nebenbetrag ?? 0;
						monatspreise.MindestPreis = tarif.Preis.Mindestbetrag ?? 0;
						float dmzuschlag = dmErschwernisse.GetErschwernisZuschlag(leistung.Erschwernis);
						monatspreise.Zuschlag += dmzuschlag + (monatspreise.Zuschlag * dmzuschlag / 100.0f);
						break;
					default:
						monatspreise.HlPreis = tarif.Preis.Hauptbetrag ?? 0;
						monatspreise.NlPreis = tarif.Preis.Nebenbetrag ?? 0;
						monatspreise.MindestPreis = tarif.Preis.Mindestbetrag ?? 0;
						break;
				}
			}
			// Each code character gives the month's kind of work. For linked tariffs only fee
			// months become billable sweeps and all others are dropped. Units count in sweep
			// months; the second row only counts in plain sweep months.
			for (int monat = 0; monat < 12; monat++) {
				Kehrart kehrart = this.GetKehrart(tarif, leistung, monat);
				if (istVerbundtarif) {
					//bei Verbundtarifen wird die Objektgebr. zun.anderen Normalkehrung angerechnet
					kehrart = kehrart == Kehrart.Objektgebuehr ? Kehrart.Kehren : Kehrart.Nix;
				}
				monatspreise.Kehrart[monat] = kehrart;
				monatspreise.Stk[monat] = (kehrart == Kehrart.Kehren || kehrart == Kehrart.KehrenUndSonderarbeit) ? leistung.Stk ?? 0 : 0;

				if (zweitpreis != null) {
					zweitpreis.Kehrart[monat] = kehrart;
					zweitpreis.Stk[monat] = kehrart == Kehrart.Kehren ? leistung.Stk ?? 0 : 0;
				}
			}

			Monatspreise.Add(monatspreise);
			if (zweitpreis != null) {
				Monatspreise.Add(zweitpreis);
			}
		}

		/// <summary>
		/// Gm becomes the storeys above the tariff's base, or 0 when it is not above or either
		/// value is missing. Example: 5 storeys with base 3 gives 2. Undone services get Kehrmonat
		/// 0, which the order builder replaces with the requested month.
		/// </summary>
		static RecordMonatspreise CreateMonatspreis(IRecObjektPreis objekt, RecordLeistung leistung,
			RecordTarifPreis tarif, bool istVerbundtarif) {
			float x = 0.0f;
			if (leistung.Gm > tarif.Preis.Grundgeschosse) {
				x = (leistung.Gm ?? 0.0f) - (tarif.Preis.Grundgeschosse ?? 0);
			}

			float gm2 = (float)x;

			RecordMonatspreise monatspreis = new RecordMonatspreise {
				Bezeichnung = istVerbundtarif ? tarif.Tarif.Name : leistung.Bezeichnung,
				Kbid = leistung.Id,
				Kehrmonat = leistung.Gemacht ? leistung.Kehrmonat : (short)0,
				AbrMonat = objekt.AbrMonat,
				Tarif = leistung.Tarif,
				TarifId = tarif.Tarif.Id,
				Tariftyp = tarif.Preis.Tariftyp ?? 0,
				Kontoname = tarif.Tarif?.Kontoname ?? 150,
				Zuschlag = (leistung.Zuschlag ?? 0.0f) + objekt.Rabatt,
				Ustproz = tarif.Kontoname.Ust_proz,
				Einheit = tarif.Tarif.Einheithl,
				Gm = gm2
			};
			return monatspreis;
		}

		/// <summary>
		/// Builds the special-work row for months coded '2', with units only in special-work
		/// months. For types 11 and 26, Zusatzbetrag is divided by 1 + Zuschlag/100. Example: 24
		/// with a 20 % surcharge adds 20.
		/// </summary>
		void InternalCalcSonderpreis(IRecObjektPreis objekt, RecordLeistung leistung, RecordTarifPreis tarif) {
			RecordMonatspreise monatspreise = CreateMonatspreis(objekt, leistung, tarif, false);
			monatspreise.Bezeichnung = tarif.Tarif.Name2;

			double erschwernisfaktor;
			switch ((int?)tarif.Preis.Tariftyp) {
				case 11: //Anstralien (KNDV)
				case 26: //Vorarlberg
					erschwernisfaktor = 1.0f + monatspreise.Zuschlag / 100.0f;
					if (leistung.Pauschale != null) {
						monatspreise.HlPreis = (double)leistung.Pauschale + ((tarif.Preis.Zusatzbetrag / erschwernisfaktor) ?? 0);
						monatspreise.NlPreis = 0.0;
					} else {
						monatspreise.HlPreis = (tarif.Preis.Hauptbetrag ?? 0) + ((tarif.Preis.Zusatzbetrag / erschwernisfaktor) ?? 0);
						monatspreise.NlPreis = tarif.Preis.Nebenbetrag ?? 0;
					}
					monatspreise.Bezeichnung = optionen.TextAusbrennen;
					break;
				case 21: //Salzburg
					monatspreise.HlPreis = tarif.Preis.Hauptbetrag ?? 0;
					monatspreise.NlPreis = tarif.Preis.Nebenbetrag ?? 0;
					monatspreise.Zuschlag = tarif.Preis.Einzelzuschlag ?? 0;
					break;
				case 9: //Zusatzfang NOe und STMK
				case 10: //STMK Mindestkehrgebuehr
					monatspreise.HlPreis = tarif.Preis.Zusatzbetrag ?? 0;
					monatspreise.NlPreis = tarif.Preis.Nebenbetrag ?? 0;
					monatspreise.MindestPreis = tarif.Preis.Mindestbetrag ?? 0;
					break;
				default:
					monatspreise.HlPreis = tarif.Preis.Zusatzbetrag ?? 0;
					monatspreise.NlPreis = 0.0;
					break;
			}
			for (int monat = 0; monat < 12; monat++) {
				Kehrart kehrart = GetKehrart(tarif, leistung, monat);
				monatspreise.Kehrart[monat] = kehrart;
				monatspreise.Stk[monat] = (kehrart == Kehrart.Sonderarbeit || kehrart == Kehrart.KehrenUndSonderarbeit)
					? leistung.Stk ?? 0
					: 0;
			}

			Monatspreise.Add(monatspreise);
		}

		/// <summary>
		/// Prices the same service a second time with the linked tariff, in the same price class,
		/// as a linked-tariff row. It does nothing without a link or without a price for it.
		/// </summary>
		void InternalCalcVerbundpreis(IRecObjektPreis objekt, RecordLeistung leistung, RecordTarifPreis tarif, IDataTransaction trans) {
			if (string.IsNullOrEmpty(tarif.Tarif.Verbundtarif)) {
				return;
			}

			RecordTarifPreis verbundTarif = GetPreis(trans, tarif.Tarif.Verbundtarif, objekt.Preisklasse);
			if (verbundTarif == null) {
				return;
			}

			InternalCalcLeistung(objekt, leistung, verbundTarif, true);
		}

		/// <summary>
		/// A month counts as a house month when any type 9 row has units in it. In house months all
		/// type 9 units move to an extra row per service at ZusatzPreis; otherwise only units
		/// beyond 2 summed over all type 9 rows move. Example: two rows with 2 units each give 0
		/// moved from the first and 2 from the second.
		/// </summary>
		void StmkCalcZusatzfaenge() {
			float[] abgHaus = new float[12];
			bool[] istHaus = new bool[12];

			foreach (RecordMonatspreise p in Monatspreise.Where(p => p.Tariftyp == 10)) {
				for (int i = 0; i < 12; i++) {
					if (p.Stk[i] > 0.0f) {
						istHaus[i] = true;
					}
				}
			}

			RecordList<RecordMonatspreise> zusatzListe = new RecordList<RecordMonatspreise>();
			foreach (RecordMonatspreise einzelfang in Monatspreise.Where(p => p.Tariftyp == 9)) {
				for (int monat = 0; monat < 12; monat++) {
					abgHaus[monat] += einzelfang.Stk[monat];
					if (Math.Abs(einzelfang.Stk[monat]) < 0.01) {
						continue;
					}

					if (!istHaus[monat] && !(abgHaus[monat] > 2.0f)) {
						continue;
					}

					RecordMonatspreise zf = zusatzListe.FirstOrDefault(p => p.Kbid == einzelfang.Kbid);
					if (zf == null) {
						zf = new RecordMonatspreise();
						zf.CopyFrom(einzelfang);
						zf.Bezeichnung = "Zusatzfang " + zf.Bezeichnung;
						zf.HlPreis = einzelfang.ZusatzPreis;
						zusatzListe.Add(zf);
					}
					float zusatzAnzahl = istHaus[monat] ? abgHaus[monat] : abgHaus[monat] - 2;
					zf.Stk[monat] += zusatzAnzahl;
					abgHaus[monat] -= zusatzAnzahl;
					einzelfang.Stk[monat] -= zusatzAnzahl;
				}
			}
			// The extra rows are appended only after the scan over the type 9 rows has finished.
			foreach (RecordMonatspreise monatspreise in zusatzListe) {
				Monatspreise.Add(monatspreise);
			}
		}

		/// <summary>
		/// Totals only the rows that have a minimum price, once, before any change. In a month
		/// whose total is positive but below a row's minimum, that row's units are cleared and a
		/// single minimum row bills one unit. Example: total 30 with minimum 45 bills 45 instead.
		/// </summary>
		void StmkCalcMindestkehrgebuehr() {
			InternalCalcSummen(out RecordSumme netto, out RecordSumme brutto, out RecordSumme ust, Monatspreise.Where(p => p.MindestPreis > 0));

			RecordMonatspreise mindestKehrung = null;
			foreach (RecordMonatspreise monatspreise in Monatspreise.Where(p => p.MindestPreis > 0)) {
				for (int monat = 0; monat < 12; monat++) {
					if (!(netto.Betrag[monat] < monatspreise.MindestPreis) || !(netto.Betrag[monat] > 0)) {
						continue;
					}

					monatspreise.Stk[monat] = 0;
					if (mindestKehrung == null) {
						mindestKehrung = new RecordMonatspreise();
						mindestKehrung.CopyFrom(monatspreise);
						mindestKehrung.Bezeichnung = optionen.TextMindestgebuehr;
						mindestKehrung.HlPreis = monatspreise.MindestPreis;
						mindestKehrung.NlPreis = 0;
						mindestKehrung.MindestPreis = 0;
						mindestKehrung.Zuschlag = 0.0f;
					}
					mindestKehrung.Stk[monat] = 1;
				}
			}

			if (mindestKehrung != null) {
				Monatspreise.Add(mindestKehrung);
			}
		}

		/// <summary>
		/// Without a flat rate, the range is just the requested month. With one, it runs from
		/// AbrMonat + 1 to the first multiple of Modus at or after the latest sweeping month,
		/// capped at 12. Example: AbrMonat 3, Modus 3, latest month 5 gives 4..6.
		/// </summary>
		void InternalAuftragAusMonatspreisen(IRecObjektPreis objekt, short monat) {
			short vonMonat, bisMonat;

			if (objekt.Pauschalbetrag == null) {
				vonMonat = monat;
				bisMonat = monat;
			} else {
				vonMonat = (short)(objekt.AbrMonat + 1);
				bisMonat = monat;
				bisMonat = objekt.Modus;
				while (bisMonat < maxKehrmonat) {
					bisMonat += objekt.Modus;
				}
				if (monat == objekt.AbrMonat && bisMonat == objekt.AbrMonat && objekt.Modus >= 3) {
					bisMonat += objekt.Modus;
				}
				if (bisMonat > 12) {
					bisMonat = 12;
				}
			}

			// An empty range leaves the order list empty, and SchreibeAuftrag then writes nothing.
			if (vonMonat > bisMonat) {
				// keine Monatspreise vorhanden
				return;
			}

			RecAuftrag auftrag = CreateNewAuftrag(objekt, vonMonat, bisMonat);
			if (nextObjGebMonat > auftrag.Objgebmonat) {
				auftrag.Objgebmonat = nextObjGebMonat;
			}
			Auftrag.Add(auftrag);

			short lfdnr = 0;

			foreach (RecordMonatspreise monatspreise in Monatspreise) {
				// Without a flat rate, each row is billed only in its own sweeping month;
				// flat-rate rows cover the whole range. Every month with a non-zero price becomes
				// one item numbered in sequence, and all items carry the requested month.
				short monatspreisKehrMonat = monatspreise.Kehrmonat == 0 ? monat : monatspreise.Kehrmonat;

				if (objekt.Pauschalbetrag == null) {
					vonMonat = monatspreisKehrMonat;
					bisMonat = monatspreisKehrMonat;
				}

				for (short spreisMonat = vonMonat; spreisMonat <= bisMonat; spreisMonat++) {
					if (monatspreise.Kehrpreis(spreisMonat, Proberechnung).CompareTo(0.0f) != 0) {
						RecordArbeit arbeit = new RecordArbeit {
							Lfdnr = ++lfdnr,
							Tariftyp = (short)(monatspreise.Tariftyp == 4 ? 4 : 0),
							Extra = false,
							Bezeichnung = monatspreise.Bezeichnung,
							Stk = monatspreise.Stk[spreisMonat - 1],
							Anzahl = 1.0f,
							Einheithl = monatspreise.Einheit,
							Tarif = monatspreise.Tarif,
							Tarifid = monatspreise.TarifId,
							Kontoname = monatspreise.Kontoname,
							Ustproz = monatspreise.Ustproz,
							Kbid = monatspreise.Kbid,
							Kehrmonat = monat,
							Zuschlag = monatspreise.Zuschlag,
							Hlpreis = monatspreise.HlPreis,
							Nlpreis = monatspreise.NlPreis,
							Gm = monatspreise.Gm,
							IsBrutto = optionen.PreiseBrutto
						};
						Arbeiten.Add(arbeit);
					}
				}
			}
		}

		/// <summary>
		/// Balances under 0.1 in absolute value are ignored. A negative balance becomes a credit
		/// and a positive one arrears, gross at 0 % VAT. Because the item is marked Extra, posting
		/// it also logs a change entry.
		/// </summary>
		void InternalAddSaldo(IRecObjektPreis objekt) {
			if (objekt.Saldo == null || Math.Abs(objekt.Saldo.Value) < 0.1) {
				return;
			}

			RecordArbeit arbeit = new RecordArbeit {
				Lfdnr = 20,
				Tariftyp = 0,
				Extra = true,
				Bezeichnung = (objekt.Saldo.Value < 0) ? "Guthaben" : "Rückstand",
				Stk = 1.0f,
				Anzahl = 1.0f,
				Einheithl = null,
				Tarif = null,
				Tarifid = null,
				Kontoname = 140,
				Ustproz = 0,
				Kbid = null,
				Kehrmonat = 0,
				Zuschlag = 0,
				Hlpreis = objekt.Saldo,
				Nlpreis = 0,
				Gm = 0,
				IsBrutto = true
			};

			Arbeiten.Add(arbeit);
		}

		/// <summary>
		/// Updates one shared fee row across all services through the ref parameter; a code of only
		/// 'F' is ignored. For tariff types outside both groups below, the fee is left unchanged.
		/// </summary>
		void InternalCalcObjektgebuehr(IRecObjektPreis objekt, RecordLeistung leistung, RecordTarifPreis tarif,
			ref RecordMonatspreise objektgebuehr) {
			if ("FFFFFFFFFFFF".Equals(leistung.KehrungGemacht)) {
				return;
			}

			switch ((int?)tarif.Preis.Tariftyp) {
				case 6: //Salzburg und OÖ-Grundpreis
				case 7: //WK
				case 21: // Salzburg
				case 25: // Kärnten
					// Group 6/7/21/25 keeps the highest Objektbetrag and bills it once, in the
					// first flagged month. A missing Objektbetrag does not stop this branch.
					if (tarif.Preis.Objektbetrag <= 0.0)
						break;

					GetOoeObjektgebuehrMonate(leistung.KehrungGemacht, tarif.Preis.Tariftyp,
						tarif.Tarif.Verbundtarif != null);

					if (objektgebuehr == null) {
						objektgebuehr = CreateObjektgebuehr(objekt, tarif);
					}
					objektgebuehr.HlPreis = Math.Max(objektgebuehr.HlPreis, (double)(tarif.Preis.Objektbetrag ?? 0));
					// The first service sets the month even when it is not done; later services
					// can only lower it, and only when they are done.
					objektgebuehr.Kehrmonat = objektgebuehr.Kehrmonat == 0
						? leistung.Kehrmonat
						: Math.Min(objektgebuehr.Kehrmonat, leistung.Gemacht ? leistung.Kehrmonat : objektgebuehr.Kehrmonat);
					objektgebuehr.Tariftyp = 1;
					bool first = true;
					for (int m = 0; m < 12; m++) {
						objektgebuehr.Stk[m] = (first && objGebMonate[m]) ? 1 : 0;
						if (objektgebuehr.Stk[m] > 0) {
							first = false;
							objektgebuehr.Kehrart[m] = Kehrart.Objektgebuehr;
						} else {
							objektgebuehr.Kehrart[m] = Kehrart.Nix;
						}
					}
					break;
				case 0:
				case 11: //Anstralien (KNDV)
				case 17: //Feuerswien
				case 24: // CH
				case 26: //Vorarlberg
					// Types 0, 11 and 26 need a positive Objektbetrag, while 17 and 24 take their
					// amount from other price columns.
					if (tarif.Preis.Objektbetrag <= 0.0 &&
						(tarif.Preis.Tariftyp == 0 || tarif.Preis.Tariftyp == 11 || tarif.Preis.Tariftyp == 26)) {
						break;
					}

					// The count covers all months flagged so far across services, not only this
					// service's months.
					int anzahl = this.GetOoeObjektgebuehrMonate(leistung.KehrungGemacht, tarif.Preis.Tariftyp,
						tarif.Tarif.Verbundtarif != null);

					double betrag = 0;
					switch ((int?)tarif.Preis.Tariftyp) {
						case 17:
							// Type 17 falls as more months are flagged: 1 month uses Preis3, 2 use
							// Preis2, 3 or more use Preis1. For 17 and 24 the amount replaces any
							// earlier fee.
							if (anzahl == 1) {
								betrag = tarif.Preis.Preis3 ?? 0;
							} else if (anzahl == 2) {
								betrag = tarif.Preis.Preis2 ?? 0;
							} else if (anzahl >= 3) {
								betrag = tarif.Preis.Preis1 ?? 0;
							}
							break;
						case 24:
							if (anzahl == 1) {
								betrag = tarif.ObjektTarifPreis?.Hauptbetrag ?? 0;
							} else if (anzahl == 2) {
								betrag = tarif.ObjektTarifPreis?.Nebenbetrag ?? 0;
							} else if (anzahl == 3) {
								betrag = tarif.ObjektTarifPreis?.Objektbetrag ?? 0;
							} else if (anzahl == 4) {
								betrag = tarif.ObjektTarifPreis?.Mindestbetrag ?? 0;
							} else if (anzahl == 5) {
								betrag = tarif.ObjektTarifPreis?.Preis1 ?? 0;
							} else if (anzahl == 6) {
								betrag = tarif.ObjektTarifPreis?.Preis2 ?? 0;
							} else if (anzahl == 7) {
								betrag = tarif.ObjektTarifPreis?.Preis2 ?? 0;
							} else if (anzahl == 8) {
								betrag = tarif.ObjektTarifPreis?.Preis3 ?? 0;
							} else if (anzahl == 9) {
								betrag = tarif.ObjektTarifPreis?.Preis3 ?? 0;
							} else if (anzahl == 10) {
								betrag = tarif.ObjektTarifPreis?.Preis3 ?? 0;
							} else if (anzahl == 11) {
								betrag = tarif.ObjektTarifPreis?.Preis3 ?? 0;
							} else if (anzahl == 12) {
								betrag = tarif.ObjektTarifPreis?.Preis4 ?? 0;
							}
							break;
						default://1-Preis
							if ((tarif.Preis.Objektbetrag ?? 0) <= 0.01) {
								break;
							}
							betrag = Math.Max((double)(tarif.Preis.Objektbetrag ?? 0), objektgebuehr?.HlPreis ?? 0);
							break;
					}

					if (betrag <= 0.01) {
						break;
					}
					// This group bills the fee once in every flagged month and sets Tariftyp 0, so
					// InternCalcMonatsbetrag does not redistribute it.
					if (objektgebuehr == null) {
						objektgebuehr = CreateObjektgebuehr(objekt, tarif);
					}
					objektgebuehr.Tariftyp = 0;
					objektgebuehr.HlPreis = betrag;
					if (leistung.Gemacht) {
						objektgebuehr.Kehrmonat = leistung.Kehrmonat;
					}

					for (int m = 0; m < 12; m++) {
						objektgebuehr.Stk[m] = objGebMonate[m] ? 1 : 0;
						objektgebuehr.Kehrart[m] = objektgebuehr.Stk[m] > 0 ? Kehrart.Objektgebuehr : Kehrart.Nix;
					}
					break;
			}
		}

		/// <summary>
		/// AbrMonat takes the object's fee month, which InternCalcMonatsbetrag checks before
		/// pinning the fee.
		/// </summary>
		RecordMonatspreise CreateObjektgebuehr(IRecObjektPreis objekt, RecordTarifPreis tarif) {
			RecordMonatspreise monatspreise = new RecordMonatspreise {
				Bezeichnung = optionen.TextObjektgebuehr,
				Ustproz = tarif.Kontoname.Ust_proz,
				Kontoname = tarif.Kontoname.Id ?? 150,
				Zuschlag = objekt.ObjGeb,
				AbrMonat = objekt.ObjGebMonat
			};
			return monatspreise;
		}

		/// <summary>
		/// Adds this code's months to the shared flags and returns the total flagged so far. The
		/// code needs at least 12 characters. Example: flags already set for index 0, code
		/// "TFFFFFSFFFFF" adds index 6 and returns 2.
		/// </summary>
		int GetOoeObjektgebuehrMonate(string kehrung, short? tariftyp, bool hasVerbundtarif) {

			if (this.objGebMonate == null) {
				this.objGebMonate = new bool[12];
			}

			int anzahl = 0;
			string validChars = this.GetValidObjGebChars(tariftyp, hasVerbundtarif);

			for (int i = 0; i < 12; i++) {
				if (validChars.Contains(kehrung[i])) {
					this.objGebMonate[i] = true;
				}
				if (this.objGebMonate[i]) {
					anzahl++;
				}
			}
			return anzahl;
		}

		/// <summary>
		/// For Vorarlberg without a linked tariff, 'O' does not count as a fee month; 'V' counts
		/// whenever refusals are billed either way.
		/// </summary>
		string GetValidObjGebChars(short? tariftyp, bool hasVerbundtarif) {
			if (tariftyp == 26 && !hasVerbundtarif) {
				return !optionen.VerweigerungVerrechnen && !optionen.VerweigerungObjektgebuehr ? "TS2" : "TS2V";
			}

			return !optionen.VerweigerungVerrechnen && !optionen.VerweigerungObjektgebuehr ? "TS2O" : "TS2OV";
		}

		/// <summary>
		/// Tariff-specific overrides are checked before the general code meanings. Any exception,
		/// such as a code shorter than the index, ends in Nix. For characters without a meaning,
		/// the month is a sweep only if it is the service's own done month, with Kehrmonat 1-based
		/// and index 0-based.
		/// </summary>
		Kehrart GetKehrart(RecordTarifPreis tarif, RecordLeistung leistung, int index) {
			if (leistung == null) {
				return Kehrart.Nix;
			}
			// ReSharper disable once UseNullPropagation
			if (tarif?.Preis == null) {
				return Kehrart.Nix;
			}

			try {
				char kehreAttr = leistung.KehrungGemacht[index];
				switch (tarif.Preis.Tariftyp) {
					case 24: //CH
						if (kehreAttr == '2') {
							return Kehrart.Kehren;
						}
						break;
					case 20: //Tirol
						if (kehreAttr == '2') {
							return Kehrart.Gratis;
						}
						if (kehreAttr == 'O') {
							return Kehrart.Kehren;
						}
						break;
					case 11: //Anstralien (KNDV)
						if (kehreAttr == '2') {
							return Kehrart.KehrenUndSonderarbeit;
						}
						break;
					case 26: //Vorarlberg
						if (kehreAttr == '2') {
							return Kehrart.KehrenUndSonderarbeit;
						}
						if (kehreAttr == 'O') {
							return Kehrart.Kehren;
						}
						break;
				}
				if (kehreAttr == 'T') {
					return Kehrart.Kehren;
				}
				if (kehreAttr == 'S') {
					return Kehrart.Kehren;
				}
				if (kehreAttr == 'G') {
					return Kehrart.Gratis;
				}
				if (kehreAttr == 'O') {
					// 'O' is the object-fee month only for tariffs without a link; with a link it
					// counts as sweep plus special work.
					return string.IsNullOrEmpty(tarif.Tarif?.Verbundtarif)
						? Kehrart.Objektgebuehr
						: Kehrart.KehrenUndSonderarbeit; //Salzburg + StmK
				}
				if (kehreAttr == '2') {
					return Kehrart.Sonderarbeit;
				}
				if (kehreAttr == 'V') {
					return optionen.VerweigerungObjektgebuehr
						? Kehrart.Objektgebuehr
						: optionen.VerweigerungVerrechnen
							? Kehrart.Kehren
							: Kehrart.Verweigerung;
				}
				if (leistung.Kehrmonat == index + 1 && leistung.Gemacht) {
					return Kehrart.Kehren;
				}
			} catch {
			}
			return Kehrart.Nix;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Reads the calculation options and the fallback cash account 153 once.
		/// VerweigerungObjektgebuehr can be true only when VerweigerungVerrechnen is false, so at
		/// most one refusal rule applies.
		/// </summary>
		class Preisberechnungsoptionen {
			public Preisberechnungsoptionen(DbController cont, IDataOptionen dmOptionen) {
				TextObjektgebuehr = dmOptionen.GetStrOption("BEZOBJEKTGEB");
				TextMindestgebuehr = dmOptionen.GetStrOption("BEZMINDESTGEB");
				TextPauschale = dmOptionen.GetStrOption("BEZPAUSCHALE");
				TextAusbrennen = dmOptionen.GetStrOption("RD_TXTAUSBRENNEN");

				PreiseBrutto = dmOptionen.GetBoolOption("BRUTTO");
				VerweigerungVerrechnen = dmOptionen.GetBoolOption("CALC_VERWEIGERUNG");
				VerweigerungObjektgebuehr = !VerweigerungVerrechnen && dmOptionen.GetBoolOption("CALC_VERWOBJ");
				TirolGelbAlsVorgeseheneKehrung = dmOptionen.GetBoolOption("PLANKEHRUNG_TIROL");
				ObjektgebZumErstenKehrmonat = dmOptionen.GetBoolOption("R_OBJGEBVOLL");
				Kassakonto = cont.DevInfo.DbLoader.DieserAnwender.Kassakonto ?? 153;
			}

			public string TextMindestgebuehr { get; }

			public string TextObjektgebuehr { get; }

			public string TextPauschale { get; }

			public string TextAusbrennen { get; }

			public bool PreiseBrutto { get; }

			public int Kassakonto { get; }

			public bool VerweigerungVerrechnen { get; }

			public bool VerweigerungObjektgebuehr { get; }

			public bool TirolGelbAlsVorgeseheneKehrung { get; }

			public bool ObjektgebZumErstenKehrmonat { get; }
		}
		#endregion
	}
}
