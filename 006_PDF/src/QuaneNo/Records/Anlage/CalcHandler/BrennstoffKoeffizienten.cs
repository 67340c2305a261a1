namespace QuaneNo.Records.Anlage.CalcHandler
{
    using QuaneNo.Base;

    /// <summary>
    /// Default-Class, die die Koeffizienten eines Brennstoffes enthält.
    /// </summary>
    public class BrennstoffKoeffizienten
    {
        /// <summary>
        /// Gets or sets the kennung.
        /// </summary>
        /// <value>
        /// The kennung.
        /// </value>
        public string Kennung { get; set; }
        /// <summary>
        /// Gets or sets the typ.
        /// </summary>
        /// <value>
        /// The typ.
        /// </value>
        public Brennstofftyp Typ { get; set; }
        /// <summary>
        /// Gets or sets the formel.
        /// </summary>
        /// <value>
        /// The formel.
        /// </value>
        public Berechnungsformel Formel { get; set; }
        /// <summary>
        /// Gets or sets the k1.
        /// </summary>
        /// <value>
        /// The k1.
        /// </value>
        public double K1 { get; set; }
        /// <summary>
        /// Gets or sets the hu.
        /// </summary>
        /// <value>
        /// The hu.
        /// </value>
        public double Hu { get; set; }
        /// <summary>
        /// Gets or sets the hu b.
        /// </summary>
        /// <value>
        /// The hu b.
        /// </value>
        public double HuB { get; set; }
        /// <summary>
        /// Gets or sets the vl.
        /// </summary>
        /// <value>
        /// The vl.
        /// </value>
        public double Vl { get; set; }
        /// <summary>
        /// Gets or sets the v atr.
        /// </summary>
        /// <value>
        /// The v atr.
        /// </value>
        public double VAtr { get; set; }
        /// <summary>
        /// Gets or sets the vw.
        /// </summary>
        /// <value>
        /// The vw.
        /// </value>
        public double Vw { get; set; }
        /// <summary>
        /// Gets or sets the co2 maximum.
        /// </summary>
        /// <value>
        /// The co2 maximum.
        /// </value>
        public double Co2Max { get; set; }
        /// <summary>
        /// Gets or sets a.
        /// </summary>
        /// <value>
        /// a.
        /// </value>
        public double A { get; set; }
        /// <summary>
        /// Gets or sets the f1.
        /// </summary>
        /// <value>
        /// The f1.
        /// </value>
        public double F1 { get; set; }
        /// <summary>
        /// Gets or sets the F2.
        /// </summary>
        /// <value>
        /// The f2.
        /// </value>
        public double F2 { get; set; }
        /// <summary>
        /// Gets or sets the o2 bezug.
        /// </summary>
        /// <value>
        /// The o2 bezug.
        /// </value>
        public int O2Bezug { get; set; }
        /// <summary>
        /// Gets or sets the a2.
        /// </summary>
        /// <value>
        /// The a2.
        /// </value>
        public double A2 { get; set; }
        /// <summary>
        /// Gets or sets the b.
        /// </summary>
        /// <value>
        /// The b.
        /// </value>
        public double B { get; set; }
        /// <summary>
        /// Gets or sets the f.
        /// </summary>
        /// <value>
        /// The f.
        /// </value>
        public double F { get; set; }
    }

}
