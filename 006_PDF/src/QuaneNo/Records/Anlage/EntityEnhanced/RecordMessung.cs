/*
 * Measurement record that holds flue-gas readings and converts CO and NO inputs into the stored
 * Em_ fields. The unit comes either from the record's Einheit or from an explicit givenEinheit.
 * The setters divide by 1.25 for CO or 2.054 for NO. For unit 2 they also divide by the factor 21
 * / (21 - Em_o2), so Em_o2 must be set before unit-2 conversions. GetCo applies the CO conversion
 * without storing it, and EinheitenUmrechner runs it in reverse by multiplying. Fuel coefficients
 * come from the owning IKessel record, and the calculation handler is created lazily by
 * FactoryLand.
 */
namespace QuaneNo.Records.Anlage.EntityEnhanced
{
    using System;
    using QuaneNo.Base;
    using QuaneNo.Records.Anlage.CalcHandler;

    /// <summary>
    ///   Records for TBLE_MESSUNG
    /// </summary>
    public class RecordMessung : EEmission, IMessung, IHdb
    {
        /// <summary>
        /// Cache behind CalcValue: it stays null until first access, and if the factory returns
        /// null it is asked again on the next access.
        /// </summary>
        private EmissionCalcHandler calcValue;

        /// <summary>
        ///   Gets or sets the address of the Prüfer.
        /// </summary>
        /// <value>
        ///   The address of the Prüfer.
        /// </value>
        public EVwAdrbuch AdrPruefer { get; set; }

        /// <summary>
        ///   Gets the emission calc.
        /// </summary>
        /// <value>
        ///   The calculation value.
        /// </value>
        public EmissionCalcHandler CalcValue =>
            calcValue ?? (calcValue = FactoryLand.GetEmissionCalcHandler(this, Table?.DbInfo));

        /// <summary>
        /// Kessel of IMessung
        /// </summary>
        /// <value>
        /// The kessel.
        /// </value>       
        public IKessel Kessel
        {
            get
            {
                // Null when there is no owner record or the owner is not an IKessel.
                return (OwnerRecord as IKessel);
            }
        }


        public BrennstoffKoeffizienten Koeffizienten
        {
            get
            {
                // Throws a NullReferenceException when Kessel is null, so this needs the record to
                // be owned by an IKessel record.
                return Kessel.Koeffizienten;
            }
        }
        /// <summary>
        /// Sets the Kohlenmonoxid.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetCo(float? value, int givenEinheit)
        {
            // givenEinheit picks the input unit directly instead of using Einheit. 0 stores the
            // value as given, 1 and 2 convert it, -1 stores it only if Em_co is still empty, and
            // any other number leaves Em_co untouched.
            if (givenEinheit == 0)
            {
                Em_co = value;
            }
            else if (givenEinheit == 1)
            {
                // Example: 125 in unit 1 is stored as 125 / 1.25 = 100.
                Em_co = value != null ? (float)(value / 1.25) : (float?)null;
            }
            else if (givenEinheit == 2)
            {
                // At exactly 21 the divisor 21 - Em_o2 would be zero, so the branch is skipped and
                // Em_co keeps its previous value.
                if (Em_o2 != 21)
                {
                    if (Em_o2 == null)
                    {
                        // No return follows this line, but with Em_o2 null the lifted arithmetic
                        // below gives a null factor, so Em_co still ends up null.
                        Em_co = null;
                    }

                    var bezug = 21d;
                    var O2Umrechnung = bezug / (bezug - Em_o2);

                    var umgerechnet = value / 1.25;
                    // Example: value 100 with Em_o2 6 gives a factor of 21 / 15 = 1.4 and 100 /
                    // 1.25 = 80, so Em_co = 80 / 1.4 ≈ 57.14.
                    Em_co = umgerechnet != null && O2Umrechnung != null ? (float?)(umgerechnet / O2Umrechnung) : (float?)null;
                }
            }
            else if (givenEinheit == -1)
            {
                // Fills Em_co only when nothing is stored yet, treating the input as unit 0, so an
                // existing value is never overwritten.
                if (Em_co == null)
                {
                    SetCo(value, 0);
                }
            }
        }

        /// <summary>
        /// Returns the Kohlenmonoxid.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public float? GetCo(float? value)
        {
            // Converts without storing, using the record's Einheit. Unlike the setters, it returns
            // null when Em_o2 is exactly 21 or when Einheit is not 0, 1 or 2.
            if (Einheit == 0)
            {
                return value;
            }

            if (Einheit == 1)
            {
                return value != null ? (float?)(value / 1.25) : null ;
            }

            if (Einheit == 2)
            {
                if (Em_o2 != 21)
                {
                    if (Em_o2 == null)
                    {
                        return null;
                    }

                    var bezug = 21d;
                    var O2Umrechnung = (double)(bezug / (bezug - (double)Em_o2));

                    var umgerechnet = value / 1.25;
                    return  ((umgerechnet != null && O2Umrechnung != null) ? (float?)(umgerechnet / O2Umrechnung) : null);
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the Kohlenmonoxid.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetCo(float? value)
        {
            // Same conversion as SetCo(value, givenEinheit), but driven by Einheit and without the
            // -1 mode. An Einheit outside 0 to 2 leaves Em_co unchanged.
            if (Einheit == 0)
            {
                Em_co = value;
            }
            else if (Einheit == 1)
            {
                Em_co = value != null ? (float?)(value / 1.25) : (float?)null ;
            }
            else if (Einheit == 2)
            {
                if (Em_o2 != 21)
                {
                    if (Em_o2 == null)
                    {
                        Em_co = null;
                    }

                    var bezug = 21d;
                    var O2Umrechnung = bezug / (bezug - Em_o2);

                    var umgerechnet = value / 1.25;
                    Em_co = ((umgerechnet != null && O2Umrechnung != null) ? (float?)(umgerechnet / O2Umrechnung) : null);
                }
            }
        }

        /// <summary>
        /// Sets the Kohlenmonoxid.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetCoUnv(float? value, int givenEinheit)
        {
            // Same rules as SetCo(value, givenEinheit), including the Em_o2 = 21 skip, the null
            // Em_o2 result and the -1 fill-if-empty mode, but it writes Em_counverd.
            if (givenEinheit == 0)
            {
                Em_counverd = value;
            }
            else if (givenEinheit == 1)
            {
                Em_counverd = value != null ? (float?)(value / 1.25) : (float?)null;
            }
            else if (givenEinheit == 2)
            {
                if (Em_o2 != 21)
                {
                    if (Em_o2 == null)
                    {
                        Em_counverd = null;
                    }

                    var bezug = 21d;
                    var O2Umrechnung = bezug / (bezug - Em_o2);

                    var umgerechnet = value / 1.25;
                    Em_counverd = ((umgerechnet != null && O2Umrechnung != null) ? (float?)(umgerechnet / O2Umrechnung) : null);
                }
            }
            else if (givenEinheit == -1)
            {
                if (Em_counverd == null)
                {
                    SetCoUnv(value, 0);
                }
            }
        }

        /// <summary>
        /// rechnet die angegebene Einheit in mg/m³ um.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public float? EinheitenUmrechner(float? value)
        {

            // Reverses the unit-1 and unit-2 conversions of GetCo by multiplying where they
            // divide. Example: 57.14 with Einheit 2 and Em_o2 6 gives 57.14 × 1.25 × 1.4 ≈ 100.
            if (value != null)
            {
                if (Einheit == 0)
                {
                    return value;
                }
                else if (Einheit == 1)
                {
                    float? wert = value;
                    float umrechnungsfaktor = 1.25f;
                    return wert != null ? (float?)((float)wert * umrechnungsfaktor) : null;
                }
                else if (Einheit == 2)
                {
                    if (Em_o2 != 21)
                    {
                        if (Em_o2 == null)
                        {
                            return null;
                        }

                        float o2bezug = 21f;
                        float o2umrechnung = o2bezug - (float)Em_o2;
                        float o2bezugsfaktor = o2bezug / o2umrechnung;

                        float? wert = value;
                        float umrechnungsfaktor = 1.25f;

                        return (wert != null) && (o2bezugsfaktor != null) ? (float?)((float)wert * umrechnungsfaktor * o2bezugsfaktor) : null;
                    }
                }
            }

            // Reached for a null value, for an Einheit outside 0 to 2, or when Em_o2 equals 21.
            return null;
        }

        /// <summary>
        /// Sets the Stickoxide.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetNoUnv(float? value, int givenEinheit)
        {
            // Same scheme as SetCoUnv, with 2.054 in place of 1.25, writing Em_nounverd.
            if (givenEinheit == 0)
            {
                Em_nounverd = value;
            }
            else if (givenEinheit == 1)
            {
                // Example: 205.4 in unit 1 is stored as 205.4 / 2.054 = 100.
                Em_nounverd = value != null ? (float?)(value / 2.054) : (float?)null;
            }
            else if (givenEinheit == 2)
            {
                // There is no explicit null check on Em_o2 here, but a null Em_o2 still gives a
                // null factor through lifted arithmetic, so Em_nounverd becomes null.
                if (Em_o2 != 21)
                {
                    var bezug = 21d;
                    var O2Umrechnung = bezug / (bezug - Em_o2);

                    var umgerechnet = value / 2.054;
                    Em_nounverd = ((umgerechnet != null && O2Umrechnung != null) ? (float?)(umgerechnet / O2Umrechnung) : null);
                }
            }
            else if (givenEinheit == -1)
            {
                if (Em_nounverd == null)
                {
                    SetNoUnv(value, 0);
                }
            }
        }


        /// <summary>
        /// Sets the Sticksoxide.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetNox(float? value)
        {
            // Einheit-driven variant of SetNox(value, givenEinheit), without the -1 mode; an
            // Einheit outside 0 to 2 leaves Em_nox unchanged.
            if (Einheit == 0)
            {
                Em_nox = value;
            }
            else if (Einheit == 1)
            {
                Em_nox = value != null ? (float?)(value / 2.054) : (float?)null;
            }
            else if (Einheit == 2)
            {
                if (Em_o2 != 21)
                {
                    if (Em_o2 == null)
                    {
                        Em_nox = null;
                    }

                    var bezug = 21d;
                    var O2Umrechnung = bezug / (bezug - Em_o2);

                    var umgerechnet = value / 2.054;
                    Em_nox = ((umgerechnet != null && O2Umrechnung != null) ? (float?)(umgerechnet / O2Umrechnung) : null);
                }
            }
        }

        /// <summary>
        /// Sets the Sticksoxide.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetNox(float? value, int givenEinheit)
        {
            // Same rules as SetCo(value, givenEinheit), using 2.054 and writing Em_nox.
            if (givenEinheit == 0)
            {
                Em_nox = value;
            }
            else if (givenEinheit == 1)
            {
                Em_nox = value != null ? (float?)(value / 2.054) : (float?)null;
            }
            else if (givenEinheit == 2)
            {
                if (Em_o2 != 21)
                {
                    if (Em_o2 == null)
                    {
                        Em_nox = null;
                    }

                    var bezug = 21d;
                    var O2Umrechnung = bezug / (bezug - Em_o2);

                    var umgerechnet = value / 2.054;
                    Em_nox = ((umgerechnet != null && O2Umrechnung != null) ? (float?)(umgerechnet / O2Umrechnung) : null);
                }
            }
            else if (givenEinheit == -1)
            {
                if (Em_nox == null)
                {
                    SetNox(value, 0);
                }
            }
        }
        /// <summary>
        /// Clears the messwerte.
        /// </summary>
        public void ClearMesswerte()
        {
            // Resets the Em_ readings, Verlust, O2_bezug, Russ1 to Russ3 and the Tl_ fields to
            // null. Em_o2 is cleared too, so unit-2 conversions yield null until it is set again.
            Em_abgastemp = null;
            Em_heizraumtemp = null;
            Em_co2 = null;
            Em_russzahl = null;
            Em_staubgehalt = null;            
            Em_o2 = null;
            Em_h2otemp = null;
            Em_druck = null;
            Em_co = null;
            Em_nox = null;
            Em_counverd = null;
            Em_nounverd = null;
            Verlust = null;
            O2_bezug = null;
            Russ1 = null;
            Russ2 = null;
            Russ3 = null;


            Tl_abgastemp = null;
            Tl_heizraumtemp = null;
            Tl_co2 = null;
            Tl_o2 = null;
            Tl_druck = null;
            Tl_co = null;
            Tl_nox = null;
            Tl_counverd = null;
            Tl_nounverd = null;
            Tl_verlust = null;
            Tl_h2otemp = null;         
        }

        /// <summary>
        ///   Registers the sub-record.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="subRec">The sub record.</param>
        protected override void RegisterSubRecord(string name, MeldaVex.DBConnection.IRecBase subRec)
        {
            // Base registration runs for every sub-record; the check below only also keeps the
            // PRUEFER address.
            base.RegisterSubRecord(name, subRec);

            // string.Equals here is ordinal and case-sensitive, so only the exact name 'PRUEFER'
            // with an EVwAdrbuch record sets AdrPruefer. A later matching registration replaces
            // the earlier one.
            if (subRec is EVwAdrbuch && name.Equals("PRUEFER"))
            {
                AdrPruefer = (EVwAdrbuch)subRec;
            }
        }
    }
}
