namespace QuaneNo.Records
{
    using System;
    using LorleVel;
    using QuaneNo.Records;
    using WNInterfaces;
    [Serializable]
    public class RecordSettings : BaseSettings, IRecordSettings, ISettings
    {
        private Boolean nachholkehrung;
        public Boolean Nachholkehrung {
            get { return nachholkehrung; }
            set { nachholkehrung = value; }
        }


        private Boolean leerObjekteLaden;
        public Boolean LeerObjekteLaden {
            get { return leerObjekteLaden; }
            set { leerObjekteLaden = value; }
        }


        private Boolean nachDatumVorsortieren;
        public Boolean NachDatumVorsortieren {
            get { return nachDatumVorsortieren; }
            set { nachDatumVorsortieren = value; }
        }


        private SortOption sortierung;
        public SortOption Sortierung {
            get { return sortierung; }
            set { sortierung = value; }
        }


        private Boolean leereObjekte;
        public Boolean LeereObjekte {
            get { return leereObjekte; }
            set { leereObjekte = value; }
        }


        private Boolean nichtFaelligeObjekte;
        public Boolean NichtFaelligeObjekte {
            get { return nichtFaelligeObjekte; }
            set { nichtFaelligeObjekte = value; }
        }


        private Boolean erledigteTermine;
        public Boolean ErledigteTermine {
            get { return erledigteTermine; }
            set { erledigteTermine = value; }
        }


        private Boolean leistungenZweizeilig;
        public Boolean LeistungenZweizeilig {
            get { return leistungenZweizeilig; }
            set { leistungenZweizeilig = value; }
        }


        private Boolean nichtFaelligeLeistungenAusblenden;
        public Boolean NichtFaelligeLeistungenAusblenden {
            get { return nichtFaelligeLeistungenAusblenden; }
            set { nichtFaelligeLeistungenAusblenden = value; }
        }


        private Boolean textInArbeitsliste;
        public Boolean TextInArbeitsliste {
            get { return textInArbeitsliste; }
            set { textInArbeitsliste = value; }
        }


        private Boolean anzahlKehrgaengeAnzeigen; 
        public Boolean AnzahlKehrgaengeAnzeigen {
            get { return anzahlKehrgaengeAnzeigen; }
            set { anzahlKehrgaengeAnzeigen = value; }
        }

        private EnumSortLeistung sortierungLeistung; 
        public EnumSortLeistung SortierungLeistung {
            get { return sortierungLeistung; }
            set { sortierungLeistung = value; }
        }


        private EnumZusatzLeistung zusatzLeistung1; 
        public EnumZusatzLeistung ZusatzLeistung1 {
            get { return zusatzLeistung1; }
            set { zusatzLeistung1 = value; }
        }


        private EnumZusatzLeistung zusatzLeistung2; 
        public EnumZusatzLeistung ZusatzLeistung2 {
            get { return zusatzLeistung2; }
            set { zusatzLeistung2 = value; }
        }


        private Boolean kehrschemaInErsterZeile;
        public Boolean KehrschemaInErsterZeile {
            get { return kehrschemaInErsterZeile; }
            set { kehrschemaInErsterZeile = value; }
        }


        private string mitarbeiter;
        public string Mitarbeiter {
            get { return mitarbeiter; }
            set { mitarbeiter = value; }
        }


        private string ausfuehrender;
        public string Ausfuehrender {
            get { return ausfuehrender; }
            set { ausfuehrender = value; }
        }


        private string exklusiveTermintypen = "";
        public string ExklusiveTermintypen {
            get { return exklusiveTermintypen; }
            set { exklusiveTermintypen = value; }
        }


        private string username;
        public string Username {
            get { return username; }
            set { username = value; }
        }


        private bool kehrbuchtextVerwenden;
        public bool KehrbuchtextVerwenden
        {
            get { return kehrbuchtextVerwenden; }
            set { kehrbuchtextVerwenden = value; }
        }
        private bool fangStattStk;
        public bool FangStattStk
        {
            get { return fangStattStk; }
            set { fangStattStk = value; }
        }
        private object poolId;
        public object PoolId
        {
            get { return poolId; }
            set { poolId = value; }
        }


        public int VorgabeTermintyp { get; set; }


        public string VorgabeUeberprText { get; set;  }


        private bool alleMitarbeiter;
        public bool AlleMitarbeiter
        {
            get { return alleMitarbeiter; }
            set { alleMitarbeiter = value; }
        }
        private int listentyp;
        public int Listentyp
        {
            get { return listentyp; }
            set { listentyp = value; }
        }

        private string smsText;

        public string SmsText
        {
            get { return smsText; }
            set { smsText = value; }
        }

        private string tarifkategorie;

        public string Tarifkategorie
        {
            get { return tarifkategorie; }
            set { tarifkategorie = value; }
        }
        public bool SuchcodeAnzeigen { get; set; }
        public bool UnterschriftUnterLeistungen { get; set; }


        public bool UnterschriftQuer { get; set; }


        public IRecordSettings Copy()
        {
            return (IRecordSettings)MemberwiseClone();
        }
        #region IRecordSettings Members



        public bool DreiUnterschriften { get; set; }


        public int BildQualitaet { get; set; }


        public bool KehrbuchNr { get; set; }


        public bool SwapKbNr { get; set; }


        public bool PreiseBrutto { get; set; }


        public bool ArbeitszeitAnzeigen { get; set; }


        public bool ShowPreise { get; set; }


        public bool NurLieferscheine { get; set; }
        
        
        public bool Barinkasso { get; set; }


        public bool EditPreise { get; set; }


        public bool EditAdresse { get; set; }


        public bool EditLeistung { get; set; }


        public bool HidePlanleistung { get; set; }


        public string FilterNrTarife { get; set; }


        public bool BerechtigungenExternGesetzt { get; set; }


        public bool UnterschriftEingrenzen { get; set; }


        public bool WarnungPflichtfelder { get; set; }


        public short VerhaltenPflichtfelder { get; set; }


        public bool FormulareImHochformat { get; set; }


        public bool FormulareAutomatischOeffnen { get; set; }


        public string MaskeMessung { get; set; }


        public string MaskeFeuerstaette { get; set; }


        public string MaskeRauchfang { get; set; }


        public short FaelligkeitstypSonderarbeiten { get; set; }


        public short AuswahlMessdatum { get; set; }


        public bool AltanlagenAnzeigen { get; set; }


        public bool MaengelMitBeanstandung { get; set; }


        public short? Farbanzeige { get; set; }


        public bool QuittierteNotizen { get; set; }


        #endregion
    }
}
