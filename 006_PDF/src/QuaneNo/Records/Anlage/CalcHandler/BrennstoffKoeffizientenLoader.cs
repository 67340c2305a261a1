/*
 * Turns each fuel's free-text coefficient block into a BrennstoffKoeffizienten object and keeps it
 * in a dictionary keyed by the fuel's Kennung. All parsing happens once, in the constructor, which
 * passes each fuel to LoadKoeffizienten. After that, GetKoeffizienten only looks up the finished
 * objects. Each block is read line by line as KEY=VALUE pairs, and the whole line is upper-cased
 * before matching. A fuel whose block is missing, or has a value that fails to parse, gets no
 * entry, so a lookup for it returns null.
 */
namespace QuaneNo.Records.Anlage.CalcHandler
{
    using System;
    using System.Collections.Generic;
    using QuaneNo.Base;

    /// <summary>
    /// Loader für die BrennstoffKoeffizienten.
    /// </summary>
    public class BrennstoffKoeffizientenLoader
    {
        /// <summary>
        /// Filled only during construction; keys use the default string comparer, so lookups are
        /// ordinal and case-sensitive.
        /// </summary>
        private readonly Dictionary<string, BrennstoffKoeffizienten> koeffizenten;

        /// <summary>
        /// Initializes a new instance of the <see cref="BrennstoffKoeffizientenLoader"/> class.
        /// </summary>
        /// <param name="brennstoffe">The brennstoffe.</param>
        public BrennstoffKoeffizientenLoader(IList<EBrennstoff> brennstoffe)
        {
            this.koeffizenten = new Dictionary<string, BrennstoffKoeffizienten>();
            // Fuels are loaded in list order. A second fuel with a Kennung already present, or a
            // fuel with a null Kennung, makes Dictionary.Add throw; that call sits outside the try
            // block, so the exception leaves the constructor.
            foreach (var brennstoff in brennstoffe)
            {
                this.LoadKoeffizienten(brennstoff); 
            }
        }

        /// <summary>
        /// Gets the koeffizienten.
        /// </summary>
        /// <param name="brennstoffkennung">The brennstoffkennung.</param>
        /// <returns></returns>
        public BrennstoffKoeffizienten GetKoeffizienten(string brennstoffkennung)
        {
            // Returns null both for an unknown Kennung and for a fuel dropped during loading; a
            // null argument makes TryGetValue throw.
            if (this.koeffizenten.TryGetValue(brennstoffkennung, out var result))
            {
                return result;
            }

            return null;
        }

        private void LoadKoeffizienten(EBrennstoff brennstoff)
        {
            // A null fuel, or a fuel without coefficient text, is skipped without error and never
            // gets an entry.
            if (brennstoff?.Koeffizienten == null)
            {
                return;
            }

            // Splitting on '\n' alone leaves a trailing '\r' on CRLF text; the Trim below removes
            // it.
            var lines = brennstoff.Koeffizienten.Split('\n');
            // Properties not named in the text keep their defaults: 0 for numbers, and the zero
            // value of the enum for Typ and Formel.
            var koeffizient = new BrennstoffKoeffizienten { Kennung = brennstoff.Kennung };
            foreach (var line in lines)
            {
                // Only the whole line is trimmed, not the parts. So 'K1 = 2' yields the key 'K1 ',
                // which matches no case, and the line is ignored. Upper-casing makes keys and text
                // values such as 'siegert' case-insensitive. Only data[0] and data[1] are read, so
                // in 'A=1=2' the trailing '2' is ignored.
                var data = line.Trim().ToUpper().Split('=');
                // Lines without '=' are skipped, and unknown keys fall through the switch with no
                // effect.
                if (data.Length > 1)
                {
                    try
                    {
                        switch (data[0])
                        {
                            case "TYP":
                                // Example: 'Typ=2' becomes Öl. Any value other than 1, 2 or 3,
                                // including text, becomes Sonst.
                                if (data[1].Equals("1"))
                                {
                                    koeffizient.Typ = Brennstofftyp.Fest;
                                }
                                else if (data[1].Equals("2"))
                                {
                                    koeffizient.Typ = Brennstofftyp.Öl;
                                }
                                else if (data[1].Equals("3"))
                                {
                                    koeffizient.Typ = Brennstofftyp.Gas;
                                }
                                else
                                {
                                    koeffizient.Typ = Brennstofftyp.Sonst;
                                }
                                break;
                            case "FORMEL":
                                // Unlike TYP, an unrecognised formula name leaves Formel unchanged
                                // instead of picking a fallback.
                                if (data[1].Equals("SIEGERT"))
                                {
                                    koeffizient.Formel = Berechnungsformel.Siegert;
                                }

                                if (data[1].Equals("M7510-1"))
                                {
                                    koeffizient.Formel = Berechnungsformel.M7510A;
                                }

                                if (data[1].Equals("M7510-4"))
                                {
                                    koeffizient.Formel = Berechnungsformel.M7510B;
                                }

                                break;
                            case "K1":
                                {
                                    // double.Parse uses the current culture, so whether '0.5' or
                                    // '0,5' is accepted depends on the machine's culture. A
                                    // FormatException or OverflowException jumps to the catch
                                    // below.
                                    koeffizient.K1 = double.Parse(data[1]);
                                }

                                break;
                            case "HU":
                                {
                                    koeffizient.Hu = double.Parse(data[1]);
                                }

                                break;
                            case "HUB":
                                {
                                    koeffizient.HuB = double.Parse(data[1]);
                                }

                                break;
                            case "VL":
                                {
                                    koeffizient.Vl = double.Parse(data[1]);
                                }

                                break;
                            case "VATR":
                                {
                                    koeffizient.VAtr = double.Parse(data[1]);
                                }

                                break;
                            case "VW":
                                {
                                    koeffizient.Vw = double.Parse(data[1]);
                                }

                                break;
                            case "CO2MAX":
                                {
                                    koeffizient.Co2Max = double.Parse(data[1]);
                                }

                                break;
                            case "A":
                                {
                                    koeffizient.A = double.Parse(data[1]);
                                }

                                break;
                            case "F1":
                                {
                                    koeffizient.F1 = double.Parse(data[1]);
                                }

                                break;
                            case "F2":
                                {
                                    koeffizient.F2 = double.Parse(data[1]);
                                }

                                break;
                            case "O2BEZUG":
                                {
                                    // Parsed as int, so a decimal value such as '11.5' throws and
                                    // drops the whole fuel.
                                    koeffizient.O2Bezug = int.Parse(data[1]);
                                }

                                break;
                            case "A2":
                                {
                                    koeffizient.A2 = double.Parse(data[1]);
                                }

                                break;
                            case "B":
                                {
                                    koeffizient.B = double.Parse(data[1]);
                                }

                                break;
                            case "F":
                                {
                                    koeffizient.F = double.Parse(data[1]);
                                }

                                break;
                        }
                    }
                    catch
                    {
                        // Any exception ends loading for this fuel, and the values already parsed
                        // from earlier lines are discarded with it.
                        return;
                    }
                }
            }

            // On a parse failure the fuel is not added, so GetKoeffizienten returns null for it.
            this.koeffizenten.Add(brennstoff.Kennung, koeffizient);
        }
    }

}
