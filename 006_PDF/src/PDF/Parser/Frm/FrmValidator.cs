/*
 * Validates and normalises a text control's value against the limits in a TextValidation: numbers,
 * maximum length, and dates or times. Each validator reads dtp.Value as a string, may rewrite it
 * into a canonical form, and returns true. Any exception, whether thrown with a message or raised
 * by parsing or casting, is caught, passed to dtp.ValidationError and turned into false. Range
 * checks run only when MinValue and MaxValue have different string forms, so leaving both null or
 * equal switches them off.
 */
using System;
using System.Globalization;

namespace PDF.Parser.Frm
{
    public static class FrmValidator
    {
        public static bool NumberValidation(Interfaces.IParserTextControl dtp, TextValidation validation)
        {
            try
            {
                // An empty or null value passes and is left unchanged; a Value that is not a
                // string throws on the cast and is reported as an error.
                if (string.IsNullOrEmpty((string) dtp.Value))
                {
                    return true;
                }
                bool chkRanges = validation.MinValue?.ToString() != validation.MaxValue?.ToString();
                string result;
                if (validation.Digits != null && validation.Digits > 0)
                {
                    var res = double.Parse(((string) dtp.Value).Replace(',', '.'),
                        CultureInfo.InvariantCulture);
                    // A comma is first turned into a dot for the invariant parse. The format gets
                    // Digits zeros after the point, e.g. Digits 2 gives "0.00", so "3,14159"
                    // becomes "3.14" or "3,14" depending on the current culture, and the Replace
                    // below makes it "3,14".
                    var formater = "0.";
                    for (var i = 0; i < validation.Digits; i++)
                    {
                        formater += "0";
                    }
                    result = res.ToString(formater);
                    // The limits are unboxed as decimal, so MinValue and MaxValue must hold boxed
                    // decimals; the unrounded number is checked, and both ends are allowed.
                    if (chkRanges &&
                        (res < (double) (decimal) validation.MinValue || res > (double) (decimal) validation.MaxValue))
                    {
                        throw new Exception("Wert liegt nicht in vorgesehenem Bereich(" +
                                            ((double) (decimal) validation.MinValue).ToString(formater) + " - " +
                                            ((double) (decimal) validation.MaxValue).ToString(formater) +
                                            ")!");
                    }
                    var chpDt = result.Replace('.', ',');
                    if ((string) dtp.Value != chpDt)
                    {
                        dtp.Value = chpDt;
                    }
                }
                else
                {
                    // Without Digits the value is converted with the current culture and rounded
                    // with Math.Round's default round-half-to-even, e.g. 2.5 gives 2 and 3.5 gives
                    // 4; the result is written back in invariant form.
                    double double_res = Math.Round(Convert.ToDouble(dtp.Value));
                    result = double_res.ToString(CultureInfo.InvariantCulture);
                    // Here the limits are truncated to int, e.g. a MinValue of 1.9 acts as 1, and
                    // both ends are allowed.
                    if (chkRanges && (double_res < (int) (decimal) validation.MinValue ||
                                      double_res > (int) (decimal) validation.MaxValue))
                    {
                        throw new Exception("Wert liegt nicht in vorgesehenem Bereich (" +
                                            (int) (decimal) validation.MinValue + " - " +
                                            (int) (decimal) validation.MaxValue + ")!");
                    }

                    if ((string) dtp.Value != result)
                    {
                        dtp.Value = result;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                dtp.ValidationError(e);
                return false;
            }
        }

        public static bool MaxLengthValidation(Interfaces.IParserTextControl dtp, TextValidation validation)
        {
            try
            {
                // A null MaxLength disables the check; e.g. MaxLength 5 rejects "abcdef" with a
                // message showing 6/5, while exactly 5 characters pass.
                if (validation.MaxLength != null && validation.MaxLength < ((string) dtp.Value).Length)
                {
                    throw new Exception("Text ist zu lange (Zeichenlänge: " + ((string) dtp.Value).Length +
                                        "/" + validation.MaxLength + ")!");
                }

                return true;
            }
            catch (Exception e)
            {
                dtp.ValidationError(e);
                return false;
            }
        }

        public static bool DateTimeValidation(Interfaces.IParserTextControl dtp, TextValidation validation)
        {
            try
            {
                // wenn alles leer ist, dann ist kein wert einzugeben 
                if (string.IsNullOrWhiteSpace(dtp.Value?.ToString()))
                {
                    return true;
                }

                string result;
                DateTime tmp;
                bool chkRanges = validation.MinValue?.ToString() != validation.MaxValue?.ToString();
                // Only DATE and TIME are handled; any other Type falls through the switch and the
                // value passes unchanged.
                switch (validation.Type)
                {
                    case Validationtype.DATE:
                        try
                        {
                            try
                            {
                                // The strict dd.MM.yyyy pattern is tried first, then a general
                                // current-culture parse; if both fail, the outer catch replaces
                                // the parser error with the format message. On success the result
                                // is always rewritten as dd.MM.yyyy.
                                tmp = DateTime.ParseExact((string) dtp.Value, "dd.MM.yyyy",
                                                CultureInfo.CurrentCulture);
                                result = tmp.ToString("dd.MM.yyyy", CultureInfo.CurrentCulture);
                            }
                            catch
                            {
                                tmp = DateTime.Parse((string) dtp.Value, CultureInfo.CurrentCulture);
                                result = tmp.ToString("dd.MM.yyyy", CultureInfo.CurrentCulture);
                            }
                        }
                        catch (Exception)
                        {
                            throw new Exception("Wert muss dem Zeitformat \"dd.MM.yyyy\" entsprechen!");
                        }

                        // Both bounds are exclusive: a value equal to MinValue or MaxValue fails,
                        // because Compare returns 0.
                        if (chkRanges &&
                            (DateTime.Compare(tmp, Convert.ToDateTime(validation.MinValue)) <= 0 ||
                             DateTime.Compare(Convert.ToDateTime(validation.MaxValue), tmp) <= 0))
                        {
                            throw new Exception("Wert liegt nicht in vorgesehenem Bereich (" +
                                                Convert.ToDateTime(validation.MinValue)
                                                    .ToShortDateString() + " - " +
                                                Convert.ToDateTime(validation.MaxValue)
                                                    .ToShortDateString() + ")!");
                        }

                        if ((string) dtp.Value != result)
                        {
                            dtp.Value = result;
                        }
                        break;
                    case Validationtype.TIME:
                        try
                        {
                            // A single-digit hour is padded, e.g. "9:05" becomes "09:05" to fit
                            // HH:mm; this write to dtp.Value happens before parsing and stays even
                            // when parsing then fails.
                            if (((string) dtp.Value).IndexOf(":", StringComparison.Ordinal) == 1)
                            {
                                dtp.Value = "0" + (string) dtp.Value;
                            }

                            try
                            {
                                tmp = DateTime.ParseExact((string) dtp.Value, "HH:mm",
                                                CultureInfo.CurrentCulture);
                                result = tmp.ToString("HH:mm", CultureInfo.CurrentCulture);
                            }
                            catch
                            {
                                tmp = DateTime.Parse((string) dtp.Value, CultureInfo.CurrentCulture);
                                result = tmp.ToString("HH:mm", CultureInfo.CurrentCulture);
                            }
                        }
                        catch (Exception)
                        {
                            throw new Exception("Wert muss dem Zeitformat \"HH:mm\" entsprechen!");
                        }

                        // Only the time of day is compared, and the date parts of the limits are
                        // ignored; the bounds are exclusive, e.g. limits 08:00 and 17:00 reject
                        // 08:00 and accept 08:01.
                        if (chkRanges &&
                            (TimeSpan.Compare(tmp.TimeOfDay,
                                 Convert.ToDateTime(validation.MinValue).TimeOfDay) <= 0f ||
                             TimeSpan.Compare(Convert.ToDateTime(validation.MaxValue).TimeOfDay,
                                 tmp.TimeOfDay) <= 0f))
                        {
                            throw new Exception("Wert liegt nicht in vorgesehenem Bereich (" +
                                                Convert.ToDateTime(validation.MinValue)
                                                    .ToString("HH:mm", CultureInfo.CurrentCulture) + " - " +
                                                Convert.ToDateTime(validation.MaxValue)
                                                    .ToString("HH:mm", CultureInfo.CurrentCulture) + ")!");
                        }

                        if ((string) dtp.Value != result)
                        {
                            dtp.Value = result;
                        }
                        break;
                }

                return true;
            }
            catch (Exception e)
            {
                dtp.ValidationError(e);
                return false;
            }
        }
    }

    /// <summary>
    /// Limits for one text control. Digits null or not above zero selects whole-number rounding,
    /// and MaxLength null disables the length check. MinValue and MaxValue are unboxed as decimal
    /// for numbers and passed to Convert.ToDateTime for dates and times. Type picks the date or
    /// time branch.
    /// </summary>
    public class TextValidation
    {
        public int? Digits;
        public int? MaxLength;
        public object MaxValue;
        public object MinValue;
        public Validationtype Type;
    }
}
