using System;
using MeldaVex.DBConnection;
using SketchChim.Records;
using SketchChim.SCProperties.Color;

namespace SketchChim.SCProperties
{
    /// <summary>
    /// A colour property: its Value is an SCColor, chosen with the colour picker.
    /// </summary>
    public class SCColorProperty : SCProperty
    {
        public SCColorProperty()
        {
        }

        public SCColorProperty(SCPropertyDescriptor pd, Type type, ISCPropertyHolder owner) : base(pd, type, owner)
        {
        }

        public SCColorProperty(SCPropertyDescriptor pd, IRecId dbrec, Type type, int index, ISCPropertyHolder owner) : base(dbrec, pd, type, index, owner)
        {
        }

        public SCColorProperty(SCPropertyDescriptor pd, string tablename, Type type, int index, ISCPropertyHolder owner) : base(tablename, pd, type, index, owner)
        {
        }

        /// <summary>
        /// An SCColor is kept as it is, where the base would store it as its text; any other value
        /// goes to the base.
        /// </summary>
        public override object Value
        {
            get => base.Value;
            set
            {
                if (!(value is SCColor))
                {
                    base.Value = value;
                    return;
                }
                if ((owner != null) && owner.PropertiesInitialized && Unchangeable)
                    return;
                if (value.Equals(val) && !Refresh)
                    return;
                oldVal = val;
                val = value;
                IsInitValue = false;
                Refresh = false;
                OnPropertyChanged(nameof(Value));
            }
        }
    }
}
