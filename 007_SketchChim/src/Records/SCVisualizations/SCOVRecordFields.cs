using System;
using System.Collections.Generic;
using System.Linq;
using MeldaVex.DBConnection;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Rectangle;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.Menus;
using SkiaSharp;

namespace SketchChim.Records.SCVisualizations
{
    // Records with the template feature for PDF
    public class SCOVRecordFields : MeldaVex.DBConnection.RecordFields, ISCDrawRecord
    {
        /// <summary>
        /// Throws if no field is named SCOVID in any casing, and the cast succeeds only when the
        /// stored value is a boxed int.
        /// </summary>
        public int SCOVId { get { return (int)(base.Fields.First(y => y.Name.ToUpper() == "SCOVID")).Value; } }
        public int Symbol { get; set; }
        public int Color { get; set; }
        public string ColorHex { get; set; }
        public float RafferId { get; set; }
        public float Size { get; set; }
        public string ChosenSize { get; set; }
        public bool IsSubRecord { get; set; }
        public bool FixedInX { get; set; }
        public bool FixedInY { get; set; }
        public bool HideSelection { get; set; }
        public object FieldTag { get; set; }
        public bool GotRestored { get; set; }
        public ISCVisibleMenu MyMenu { get; set; }

        protected void OnPropertyChanged(string propertyName)
        {
            // Copied to a local so an unsubscribe between the null check and the call cannot leave
            // it null.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Returns null, not an empty list, so callers must check.
        /// </summary>
        public List<ISCDrawRecord        > GetChildren()
        {
            return null;
        }

        public ISCDrawRecord GetParent(ViewType vt = ViewType.None)
        {
            return null;
        }

        public bool IsParentDrawn()
        {
            return false;
        }

        /// <summary>
        /// An out-of-range value is clamped only when its allow flag is set, otherwise 0 is
        /// returned. The result is shifted by min plus 0.01, so an accepted value is never 0.
        /// Example: min 10, max 50, value 60 gives 40.01 with allowMax and 0 without.
        /// </summary>
        internal float Val(string ValueName, float min, float max, bool allowMin, bool allowMax)
        {
            float Value = Val(ValueName);
            if (Value > max & allowMax)
            {
                Value = max;
            }
            if (Value > max & !allowMax)
            {
                return 0;
            }
            if (Value < min & allowMin)
            {
                Value = min;
            }
            if (Value < min & !allowMin)
            {
                return 0;
            }
            return Value - min + 0.01f;
        }
        public float Val(string ValueName)
        {
            // Names match regardless of case.
            object val = Fields.FirstOrDefault(y => y.Name.ToUpper() == ValueName.ToUpper()).Value;
            if (val == null)
            {
                return 0;
            }
            if (val is float || val is int || val is double || val is short || val is decimal)
            {
                if (val is int)
                {
                    return (int)val;
                }
                else if (val is double)
                {
                    return (float)(double)val;
                }
                else if (val is short)
                {
                    return (short)val;
                }
                else
                {
                    if (val is decimal)
                        return Convert.ToSingle(val);
                    else
                    {
                        return (float)val;
                    }
                }
            }
            else
            {
                // Any non-null, non-numeric value reads as 1, while a null value reads as 0.
                return 1;
            }

        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string GetDummyName()
        {
            return System.Enum.GetName(typeof(StaticPropInfo), StaticPropInfo.DUMMY_OVRECORDFIELDS) ?? "INVALID_DUMMY";
        }

        public StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_OVRECORDFIELDS;
        }

        public StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_OVRECORDFIELDS;
        }
    }
}
