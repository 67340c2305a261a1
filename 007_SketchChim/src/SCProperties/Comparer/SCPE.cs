/*
 * Extension methods that compare an SCProperty's Value with a picker's text, another property's
 * value, a string or a nullable int. Each method returns false when a required operand is null.
 * Each method also catches any exception, such as a failed cast when Value holds another type,
 * logs it to the MhErrorLogger singleton and returns false. A type mismatch therefore reads as
 * "not equal" or "not bigger" and never reaches the caller as an exception.
 */
using System;
using System.Collections.Generic;
using BraneRa;

namespace SketchChim.SCProperties.Comparer
{
    public static class SCPE
    {
        /// <summary>
        /// Compares Value, cast to string, with the picker's Text using ordinal string equality.
        /// </summary>
        public static bool StrComparePicker(this SCProperty scp1, SCPicker scp2)
        {
            try
            {
                if (scp1 == null || scp2 == null)
                    return false;
                // The cast throws when Value is not a string, and the catch turns that into a
                // logged false. A null Value casts to null and is equal to a null Text.
                return (string)scp1.Value == scp2.Text;
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
                return false;
            }
        }
        public static bool StrCompareProperties(this SCProperty scp1, SCProperty scp2)
        {
            try
            {
                if (scp1 == null || scp2 == null)
                    return false;
                return (string)scp1.Value == (string)scp2.Value;
            }
            catch(Exception e) {

                SingletonProvider<MhErrorLogger>.Instance.Add(e);
                return false;
            }
        }

        public static bool StrCompare(this SCProperty scp1, string str)
        {
            try
            {
                if (scp1 == null )
                    return false;
                return (string)scp1.Value == str;
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
                return false;
            }
        }

        /// <summary>
        /// The unboxing cast works only when Value is a boxed int or null. A boxed long or a string
        /// throws and is logged. A null Value and a null id compare equal, which gives true.
        /// </summary>
        public static bool IntCompare(this SCProperty scp1, int? id)
        {
            try
            {
                if (scp1 == null )
                    return false;
                return (int?)scp1.Value == id;
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
                return false;
            }
        }
        public static bool IntBigger(this SCProperty scp1, int? id)
        {
            try
            {
                if (scp1 == null)
                    return false;
                // This is a lifted comparison. Value 5 against id 3 gives true, and Value 5
                // against a null id gives false, as does a null Value.
                return (int?)scp1.Value > id;
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
                return false;
            }
        }
        /// <summary>
        /// Works like the int overload, but both sides come from properties. A null property on
        /// either side returns false before any cast.
        /// </summary>
        public static bool IntBigger(this SCProperty scp1, SCProperty scp2)
        {
            try
            {
                if (scp1 == null)
                    return false;
                if (scp2 == null)
                    return false;
                return (int?)scp1.Value > (int?)scp2.Value;
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
                return false;
            }
        }


    }
}
