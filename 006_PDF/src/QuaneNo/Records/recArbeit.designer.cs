namespace QuaneNo.Records
{
    using System;
    using LorleVel;
    using QuaneNo.Records;

    public class RecArbeit : QuaneNo.Base.EArbeit, IBruttoNetto
    {
        /// <summary>
        /// Gibt Auskunft ob die angegebenen Preise brutto oder netto gg satzbezogen sind
        /// </summary>
        public bool IsBrutto { get; set; }

        /// <summary>
        /// Kontonameid
        /// </summary>
        public Int32? Tarifid { get; set; }


        /// <summary>
        /// Einzelpreis ohne Zuschlag netto 
        /// </summary>
        public Double EinzelpreisOhneZuschlag
        {
            get { return (Nlpreis * Gm ?? 0) + (Hlpreis ?? 0); }
        }


        /// <summary>
        /// Einzelpreis inklusive Zuschlag netto
        /// </summary>
        public Double Einzelpreis
        {
            get
            {
                if (Zuschlag != null)
                    return EinzelpreisOhneZuschlag * (1 + (Zuschlag ?? 0d) / 100);
                return EinzelpreisOhneZuschlag;
            }
        }


        /// <summary>
        /// Einzelpreis inklusive Zuschlag brutto
        /// </summary>
        public Double EinzelpreisBrutto
        {
            get { return ToBrutto(Einzelpreis); }
        }


        /// <summary>
        /// Einzelpreis ohne Zuschlag brutto
        /// </summary>
        public Double EinzelpreisOhneZuschlagBrutto
        {
            get { return ToBrutto(EinzelpreisOhneZuschlag); }
        }


        /// <summary>
        /// Nettobetrag der Zeile, wenn der Preis brutto war ausgerechnet
        /// </summary>
        public Double Netto
        {
            get
            {
                if (IsBrutto)
                    return ((double)(Stk ?? 0)) * Einzelpreis;
                else
                    return Math.Round(((double)(Stk ?? 0)) * Einzelpreis, 2);
            }
        }


        /// <summary>
        /// Bruttobetrag der Zeile
        /// </summary>
        public Double Brutto
        {
            get { return (Netto*(1+(Ustproz??0d)/100)).ToCurrency(); }
        }


        /// <summary>
        /// Hauptleistungspreis Brutto
        /// </summary>
        public Double HlPreisBrutto
        {
            get { return ToBrutto(Hlpreis ?? 0); }
            set
            {
                IsBrutto = true;
                Hlpreis = value / (1 + (Ustproz ?? 0d) / 100);
            }
        }


        /// <summary>
        /// Zuschlag absolut gerechnet
        /// </summary>
        public Double ZuschlagAbsolut
        {
            get { return Math.Round(Brutto * (Zuschlag ?? 0) / 100, 2); }
        }


        /// <summary>
        /// Ust Prozentsatz
        /// </summary>
        public float? Ustproz
        {
            get
            {
                return GetUstProz();
            }
            set
            {
                SetUstProz(value);
            }
        }


        /// <summary>
        /// Berechnet den Bruttowert und returniert diesen
        /// </summary>
        /// <param name="betrag">Berechnet den Bruttowert auf den Betrag auf</param>
        public Double ToBrutto(Double betrag)
        {
            return (betrag * (1 + (Convert.ToDouble(Ustproz) / 100))).ToCurrency();
        }


        /// <summary>
        /// Konvertiert den Preis in den Bruttopreis
        /// </summary>
        public void ConvertToBruttoPreis()
        {
            if((Stk??0) == 0)
                return;
            if (Zuschlag == -100)
                return;
            var bruttobetrag = (((double)(Stk ?? 0)) * Einzelpreis * (1 + ((Ustproz ?? 0d) / 100))).ToCurrency();
            var einzelpreis = bruttobetrag / (double)(Stk??0);
            einzelpreis = einzelpreis  / (1 +  ((Zuschlag??0d)/100));
            einzelpreis = einzelpreis / (1 + ((Ustproz ?? 0d) / 100));
            Hlpreis = einzelpreis - ((Nlpreis*(double)(Gm??0))??0);
            IsBrutto = true;
        }

        private float? ustproz;

        /// <summary>
        /// Mit dieser Funktion kann der Wert übersteuert werden
        /// </summary>
        protected virtual void SetUstProz(float? value)
        {
            ustproz = value;
        }
        protected virtual float? GetUstProz()
        {
            return ustproz;
        }

        public override string GetChangeInfo()
        {
            return base.GetChangeInfo() + " " + String.Format("{0:c}", Brutto);
        }
    }
}
