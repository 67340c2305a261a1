using System;
using MeldaVex.DBConnection;
using SketchChim.Records;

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
    }
}
