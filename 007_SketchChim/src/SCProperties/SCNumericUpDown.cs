/*
 * Carries the range and step of a numeric up-down property. Each SCNumericUpDown constructor hands
 * its arguments to the SCProperty base and then copies Minimum, Maximum and Ticks from the
 * SCNumericUpDownDummy that the descriptor's GetDummy returns. The descriptor's dummy therefore
 * acts as the template for every property built from it.
 */
using SketchChim.Records;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewModel;
using System;
using MeldaVex.DBConnection;

namespace SketchChim.SCProperties
{
    public class SCNumericUpDown : SCProperty
    {
        public float Minimum { get; set; }
        public float Maximum { get; set; }
        public float Ticks { get; set; }

        /// <summary>
        /// Parameterless constructor leaves all three bounds at 0.
        /// </summary>
        public SCNumericUpDown() { }
        public SCNumericUpDown(SCPropertyDescriptor pd, Type type, ISCPropertyHolder owner) : base(pd, type, owner)
        {
            // The cast throws InvalidCastException if the descriptor's dummy is not an
            // SCNumericUpDownDummy, so every descriptor used here must carry one.
            var dummy = (SCNumericUpDownDummy)pd.GetDummy();
            Minimum = dummy.Minimum;
            Maximum = dummy.Maximum;
            Ticks = dummy.Ticks;
        }
        public SCNumericUpDown(SCPropertyDescriptor pd, IRecId dbrec, Type type, int index, ISCPropertyHolder owner) : base(dbrec, pd, type, index, owner)
        {
            var dummy = (SCNumericUpDownDummy)pd.GetDummy();
            Minimum = dummy.Minimum;
            Maximum = dummy.Maximum;
            Ticks = dummy.Ticks;
        }
        public SCNumericUpDown(SCPropertyDescriptor pd, string tablename, Type type, int index, ISCPropertyHolder owner)
            : base(tablename, pd, type, index, owner)
        {
            var dummy = (SCNumericUpDownDummy)pd.GetDummy();
            Minimum = dummy.Minimum;
            Maximum = dummy.Maximum;
            Ticks = dummy.Ticks;
        }
    }

    public class SCNumericUpDownDummy : SCPropertyDummy
    {
        public float Minimum { get; set; }
        public float Maximum { get; set; }
        public float Ticks { get; set; }
        /// <summary>
        /// Stores the three values as given, without reordering or range checks.
        /// </summary>
        public SCNumericUpDownDummy(float min, float max, float ticks, ISCInitValue init) : base(init)
        {
            Minimum = min;
            Maximum = max;
            Ticks = ticks;
        }
    }
}
