/*
 * A property subclass with no behaviour of its own: each constructor passes its arguments straight
 * to the matching SCProperty constructor.
 */
using System;
using MeldaVex.DBConnection;
using SketchChim.Records;

namespace SketchChim.SCProperties
{
    /// <summary>
    /// A normalisation value: a number that the visualisations scale their values against.
    /// </summary>
    public class SCNormalizeProperty : SCProperty
    {
        public SCNormalizeProperty()
        {
        }

        public SCNormalizeProperty(SCPropertyDescriptor pd, Type type, ISCPropertyHolder owner) : base(pd, type, owner)
        {
        }

        /// <summary>
        /// SCProperty takes the record or table name before the descriptor, so the order is swapped
        /// when forwarding, here and in the next constructor.
        /// </summary>
        public SCNormalizeProperty(SCPropertyDescriptor pd, IRecId dbrec, Type type, int index, ISCPropertyHolder owner) : base(dbrec, pd, type, index, owner)
        {
        }

        public SCNormalizeProperty(SCPropertyDescriptor pd, string tablename, Type type, int index, ISCPropertyHolder owner) : base(tablename, pd, type, index, owner)
        {
        }
    }
}
