/*
 * Serves Bezeichnung as key, name and short text for lists and selection, and builds display
 * strings for boiler type and output. Inspection dates and interval go through virtual
 * getter/setter pairs that derived classes can override; LoadFromRecord fills them from a chained
 * scheduling record, and two flags test them against today.
 */
using System;

namespace QuaneNo.Records
{
    public class RecordFeuer : QuaneNo.Base.EFeuerstaette, MeldaVex.DBConnection.IRecKennung, LorleVel.ISelectable
    {
        /// <summary>
        /// Trim drops the joining space when either part is empty.
        /// </summary>
        public string Kesseltype => (Kesselhersteller + " " + W_type).Trim();
        /// <summary>
        /// Empty when no maximum output is set; 24 gives "24 kW".
        /// </summary>
        public string Leistung => Nennleistung_max.HasValue ? Nennleistung_max.ToString() + " kW" : "";

        public override object GetKey()
        {
            return Bezeichnung;
        }

        public override object GetName()
        {
            return Bezeichnung;
        }

        public int RecId()
        {
            // -1 marks a record without Id.
            return Id == null ? -1 : (int)Id;
        }

        public string Kurz()
        {
            return Bezeichnung;
        }

        public string Lang()
        {
            return Typbezeichnung;
        }

        public override string ToString() { return Bezeichnung; }

        public override void LoadFromRecord(MeldaVex.DBConnection.RecordBase chainedRec)
        {
            // Any other record type leaves all three values unchanged.
            if (chainedRec is IRecTermin iR)
            {
                this.SetPropValue("Pruefintervall", Intervall, iR.Periode, false);
                LetzteMessung = iR.Letztedurchfuehrung;
                NaechsteMessung = iR.Faelligbis;
            }
        }

        public override bool LoadProperty(System.Data.IDataReader reader, string propName, int index)
        {
            // For LETZTEPRUEFUNG the base result is discarded and true is reported.
            if (propName == "LETZTEPRUEFUNG") { base.LoadProperty(reader, propName, index); return true; }
            return base.LoadProperty(reader, propName, index);
        }

        public DateTime? LetzteMessung
        {
            get => GetLetzteMessung();
            set => SetLetzteMessung(value);
        }

        public DateTime? NaechsteMessung
        {
            get => GetNaechsteMessung();
            set => SetNaechsteMessung(value);
        }


        public short? Intervall
        {
            get => GetIntervall();
            set => SetIntervall(value);
        }

        protected virtual DateTime? GetLetzteMessung() { return Letztepruefung; }

        protected virtual void SetLetzteMessung(DateTime? value) { this.Letztepruefung = value; }

        protected virtual DateTime? GetNaechsteMessung() { return Naechstepruefung; }

        protected virtual void SetNaechsteMessung(DateTime? value) { this.Naechstepruefung = value; }

        protected virtual short? GetIntervall() { return Pruefintervall; }

        protected virtual void SetIntervall(short? value) { this.Pruefintervall = value; }

        /// <summary>
        /// On the 10th, any measurement from the 8th at midnight onward counts.
        /// </summary>
        public bool JetztGeprueft => this.LetzteMessung != null && this.LetzteMessung >= DateTime.Today.AddDays(-2);

        public bool PruefungFaellig
        {
            get
            {
                // Without an interval or a next date nothing is due; a next date already past or
                // up to three months ahead counts as due.
                if (Intervall == null) return false;
                DateTime? nP = GetNaechsteMessung();
                DateTime dt = DateTime.Now.AddMonths(3);
                if (nP == null) return false;
                return nP <= dt;
            }
        }
    }
}
