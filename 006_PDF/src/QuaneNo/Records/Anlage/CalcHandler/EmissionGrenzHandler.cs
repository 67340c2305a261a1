using LorleVel;

namespace QuaneNo.Records.Anlage.CalcHandler
{
    /// <summary>
    /// Emission limits of a boiler: flue-gas loss (%), CO and NOx (mg/m³) and soot number. These
    /// are the general rules; FactoryLand picks a state's handler, which overrides them, and a
    /// state handler falls back to these rules for boilers under the Feuerungsanlagen-Verordnung
    /// (Fav). Fuel types: "F" solid, "Ö" oil, "G" gas; feed "A" is automatic.
    /// </summary>
    public class EmissionGrenzHandler
    {
        public EmissionGrenzHandler(IKessel feuer)
        {
            Feuer = feuer;
        }

        protected IKessel Feuer { get; }

        public float? Verlust => CalcVerlust();

        public float? CoMg => CalcCoMg();

        public float? NoxMg => CalcNoxMg();

        public int? Russ => CalcRuss();

        /// <summary>
        /// Solid fuel: 20 below 50 kW with manual feed, otherwise 19. Every other fuel: 10.
        /// </summary>
        protected virtual float? CalcVerlust()
        {
            if (Feuer.Brennstoffart == "F")
            {
                if (Feuer.Nennleistung_max < 50) return Feuer.Beschickungsart == "A" ? 19 : 20;
                return 19;
            }
            return 10;
        }

        /// <summary>
        /// Solid fuel below 50 kW: 1500 with automatic feed, 3500 without; from 50 kW: 800. Every
        /// other fuel: 100.
        /// </summary>
        protected virtual float? CalcCoMg()
        {
            if (Feuer.Brennstoffart == "F")
            {
                if (Feuer.Nennleistung_max < 50) return Feuer.Beschickungsart == "A" ? 1500 : 3500;
                return 800;
            }
            return 100;
        }

        /// <summary>
        /// Oil 450, gas 200, every other fuel 500.
        /// </summary>
        protected virtual float? CalcNoxMg()
        {
            if (Feuer.Brennstoffart == "Ö") return 450;
            if (Feuer.Brennstoffart == "G") return 200;
            return 500;
        }

        /// <summary>
        /// A soot number only for oil.
        /// </summary>
        protected virtual int? CalcRuss()
        {
            if (Feuer.Brennstoffart == "Ö") return 1;
            return null;
        }
    }
}
