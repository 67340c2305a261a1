using LorleVel;
using QuaneNo.Records.Anlage.CalcHandler;
using MeldaVex.DBConnection;

namespace QuaneNo.Records.Anlage.CalcHandler
{
    /// <summary>
    /// Conta Emissionen for Oberösterreich for kessel and Anlage
    /// </summary>
    public class EmissionGrenzHandlerOoe : EmissionGrenzHandler
    {
        /// <summary>
        /// Upper Austria limits. Only flue-gas loss and CO defer to the base rules when Fav is set;
        /// NOx and soot use the state values either way.
        /// </summary>
        public EmissionGrenzHandlerOoe(IKessel feuer) : base(feuer)
        {
        }
        /// <summary>
        /// Calculate Cov for Type
        /// </summary>
        /// <returns></returns>
        protected override float? CalcVerlust()
        {
            if (MhFunctions.IsTrue(Feuer.Fav)) return base.CalcVerlust();
            //OÖ V1_2013: ahora para ver referencia a max 400kW, en vez de menos de 400kW
            //Überarbeitung auf Basis der gültigen Fassung der Verordnung
            if (Feuer.Brennstoffart == "F")
            {
                // Thresholds are strict, so a fuel "F" boiler at exactly 50 kW gets 19. Below 50
                // kW, feed type "A" gets 19 and any other feed gets 20.
                if (Feuer.Nennleistung_max < 50) return Feuer.Beschickungsart == "A" ? 19 : 20;//5a_..,ya que es por debajo..
                return 19;
            }
            // Hot water without heating on fuel "G" gets 14. Heating-only or combined boilers fall
            // through to 10.
            if (MhFunctions.IsTrue(Feuer.Warmwasser) && !MhFunctions.IsTrue(Feuer.Heizung)
               && Feuer.Brennstoffart == "G")
            {
                return 14;
            }
            return 10;
        }
        /// <summary>
        /// Calculate Co for Type
        /// </summary>
        /// <returns></returns>
        protected override float? CalcCoMg()
        {
            if (MhFunctions.IsTrue(Feuer.Fav)) return base.CalcCoMg();
            //OÖ V1_2013: ahora para ver referencia a max 400kW, en vez de menos de 400kW
            if (Feuer.Brennstoffart == "F")
            {
                //Überarbeitung auf Basis der gültigen Fassung der Verordnung
                if (Feuer.Koeffizienten != null && Feuer.Koeffizienten.K1 >= 600005)
                {
                    // When K1 is at or above the threshold, non-"A" feed is handled first by
                    // output. "A" feed then gets 1500 below 50 kW and 1000 otherwise, which
                    // differs from the 800/250 of the branch below. For example, "A" at 200 kW
                    // gives 1000 here and 800 without the coefficients.
                    if (Feuer.Nennleistung_max < 50 && Feuer.Beschickungsart != "A") return 3500;
                    if (Feuer.Nennleistung_max < 400 && Feuer.Beschickungsart != "A") return 800;
                    if (Feuer.Beschickungsart != "A") return 250;
                    if (Feuer.Nennleistung_max < 50) return 1500;
                    return 1000;
                }
                if (Feuer.Beschickungsart == "A")
                {
                    if (Feuer.Nennleistung_max < 50) return 1500;
                    if (Feuer.Nennleistung_max < 400) return 800;
                    return 250;
                }
                {
                    if (Feuer.Nennleistung_max < 50) return 3500;
                    if (Feuer.Nennleistung_max < 400) return 800;
                    return 250;
                }

            }
            // Fuel "G" is checked before the hot-water rule, so a hot-water-only "G" boiler gets
            // 100 or 80 and never 200.
            if (Feuer.Brennstoffart == "G")
            {
                // The test is strictly above, so exactly 1000 kW still gets 100.
                if (Feuer.Nennleistung_max > 1000) return 80;
                return 100;
            }
            if (MhFunctions.IsTrue(Feuer.Warmwasser) && !MhFunctions.IsTrue(Feuer.Heizung)) return 200;
            return 100;//others..
        }
        /// <summary>
        /// Calculate Nox for Type
        /// </summary>
        /// <returns></returns>
        protected override float? CalcNoxMg()
        {
            //OÖ V1_2013: ahora para ver referencia a max 400kW, en vez de menos de 400kW
            if (Feuer.Brennstoffart == "Ö")
            {
                // Oil below 50 kW returns 0 rather than null. From 50 kW up to below 1000 kW the
                // limit is 150. At 1000 kW or more it is 450 only when K1 is at or above the
                // threshold, otherwise 0.
                if (Feuer.Nennleistung_max < 50) return 0;
                if (Feuer.Nennleistung_max < 1000) return 150;
                //Überarbeitung auf Basis der gültigen Fassung der Verordnung
                if (Feuer.Koeffizienten != null && Feuer.Koeffizienten.K1 >= 700003) return 450;
                return 0;
            }
            if (Feuer.Brennstoffart == "G")
            {
                return 200;
            }
            return 500;//all others..
        }
        /// <summary>
        /// Calculate RusszahlOrRing for Type
        /// </summary>
        /// <returns></returns>
        protected override int? CalcRuss()
        {
            // A soot value is set only for oil; every other fuel yields null.
            if (Feuer.Brennstoffart == "Ö")
            {
                return 1;
            }
            return null;
        }
    }
    /// <summary>
    /// Conta Emissionen for Salzburg for kessel and Anlage
    /// </summary>
    public class EmissionGrenzHandlerSbg : EmissionGrenzHandler
    {
        /// <summary>
        /// Salzburg limits. FactoryLand also uses this handler for Land code 10.
        /// </summary>
        public EmissionGrenzHandlerSbg(IKessel feuer) : base(feuer)
        {
        }
        /// <summary>
        /// Calculate Cov for Type
        /// </summary>
        /// <returns></returns>
        protected override float? CalcVerlust()
        {
            if (MhFunctions.IsTrue(Feuer.Fav)) return base.CalcVerlust();
            if (Feuer.Brennstoffart == "F")
            {
                // The output step here is 100 kW, not 50 kW as in the other states.
                if (Feuer.Nennleistung_max < 100) return Feuer.Beschickungsart == "A" ? 19 : 20;//5a_..,ya que es por debajo..
                return 19;
            }
            return 10;
        }
        /// <summary>
        /// Calculate Co for Type
        /// </summary>
        /// <returns></returns>
        protected override float? CalcCoMg()
        {
            if (MhFunctions.IsTrue(Feuer.Fav)) return base.CalcCoMg();
            //Überarbeitung auf Basis der gültigen Fassung der Verordnung
            if (Feuer.Brennstoffart == "F")
            {
                // When K1 is at or above the threshold, the CO limits are 1500/3500, otherwise
                // 1800/4500. The split is feed type "A" versus any other feed, whatever the
                // output.
                if (Feuer.Koeffizienten != null && Feuer.Koeffizienten.K1 >= 600004)
                {
                    return Feuer.Beschickungsart == "A" ? (float)1500 : 3500;

                }
                return Feuer.Beschickungsart == "A" ? (float)1800 : 4500;

            }
            // Every fuel other than "F" gets 100, with no hot-water rule in this state.
            return 100;//others..
        }
        /// <summary>
        /// Calculate Nox for Type
        /// </summary>
        /// <returns></returns>
        protected override float? CalcNoxMg()
        {
            // This state sets no NOx limit for any fuel, whether or not Fav is set.
            return null;
        }
        /// <summary>
        /// Calculate RusszahlOrRing for Type
        /// </summary>
        /// <returns></returns>
        protected override int? CalcRuss()
        {
            if (Feuer.Brennstoffart == "Ö")
            {
                return 1;
            }
            return null;
        }
    }
    /// <summary>
    /// Conta Emissionen for Steiermark for kessel and Anlage
    /// </summary>
    public class EmissionGrenzHandlerStmk : EmissionGrenzHandler
    {
        /// <summary>
        /// Styria limits.
        /// </summary>
        public EmissionGrenzHandlerStmk(IKessel feuer) : base(feuer)
        {
        }
        /// <summary>
        /// Calculate Cov for Type
        /// </summary>
        /// <returns></returns>
        protected override float? CalcVerlust()
        {
            if (MhFunctions.IsTrue(Feuer.Fav)) return base.CalcVerlust();
            //Überarbeitung auf Basis der gültigen Fassung der Verordnung
            if (Feuer.Brennstoffart == "F")
            {
                if (Feuer.Nennleistung_max < 50) return Feuer.Beschickungsart == "A" ? 19 : 20;//5a_..,ya que es por debajo..
                return 19;
            }
            if (MhFunctions.IsTrue(Feuer.Warmwasser) && !MhFunctions.IsTrue(Feuer.Heizung) && Feuer.Brennstoffart == "G")
            {
                return 14;
            }
            return 10;//others..
        }
        /// <summary>
        /// Calculate Co for Type
        /// </summary>
        /// <returns></returns>
        protected override float? CalcCoMg()
        {
            if (MhFunctions.IsTrue(Feuer.Fav)) return base.CalcCoMg();
            //Überarbeitung auf Basis der gültigen Fassung der Verordnung
            if (Feuer.Brennstoffart == "F")
            {
                // Unlike Upper Austria there is no 400 kW step here: 50 kW and above always gets
                // 800.
                if (Feuer.Beschickungsart == "A")
                {
                    if (Feuer.Nennleistung_max < 50) return 1500;

                    return 800;
                }
                {
                    if (Feuer.Nennleistung_max < 50) return 3500;

                    return 800;
                }
            }
            // The hot-water-only rule applies to every fuel other than "F", including "G".
            if (MhFunctions.IsTrue(Feuer.Warmwasser) && !MhFunctions.IsTrue(Feuer.Heizung)) return 200;
            return 100;//others..
        }
        /// <summary>
        /// Calculate Nox for Type
        /// </summary>
        /// <returns></returns>
        protected override float? CalcNoxMg()
        {
            //Überarbeitung auf Basis der gültigen Fassung der Verordnung
            if (Feuer.Brennstoffart == "Ö")
            {
                // The test is inclusive, so 2000 kW itself already gets the lower 350.
                if (Feuer.Nennleistung_max >= 2000) return 350;
                return 450;
            }
            if (Feuer.Brennstoffart == "G")
            {
                return 200;
            }
            return 500;//all others..
        }
        /// <summary>
        /// Calculate RusszahlOrRing for Type
        /// </summary>
        /// <returns></returns>
        protected override int? CalcRuss()
        {
            //Überarbeitung auf Basis der gültigen Fassung der Verordnung
            if (Feuer.Brennstoffart == "Ö")
            {
                return 1;
            }
            return null;
        }
    }
}
