/*
 * A numeric property with a slider range. Minimum, Maximum and Ticks are copied from an
 * SCSlideableDummy in each constructor that takes a descriptor. Changes to Minimum and Maximum
 * raise a property change notification under their own names. Neither setter checks the other
 * bound or the current Value.
 */
using System;
using MeldaVex.DBConnection;
using SketchChim.Records;

namespace SketchChim.SCProperties
{
    public class SCSlideable : SCProperty
    {
        private float maximum;
        private float minimum;

        public float Maximum
        {
            get {return maximum; }
            // Raises a notification named Maximum so that bound views refresh. Ticks has no such
            // notification, so a later change to it is not announced.
            set {
                maximum = value;
                OnPropertyChanged("Maximum");
            }
        }
        public float Minimum
        {
            get { return minimum; }
            set
            {
                minimum = value;
                OnPropertyChanged("Minimum");
            }
        }

        public float Ticks { get; set; }

        public SCSlideable()
        {
            
        }
        
        public SCSlideable(SCPropertyDescriptor pd, Type type, ISCPropertyHolder owner) : base(pd,type,owner)
        {
            // The dummy must be an SCSlideableDummy. Minimum is assigned before Maximum, so
            // listeners see two notifications in that order.
            var dummy = (SCSlideableDummy) pd.GetDummy();
            Minimum = dummy.Minimum;
            Maximum = dummy.Maximum;
            Ticks = dummy.Ticks;
        }

        public SCSlideable(SCPropertyDescriptor pd, IRecId dbrec, Type type, int index,
            ISCPropertyHolder owner) : base(dbrec, pd, type, index, owner)
        {
            var dummy = (SCSlideableDummy) pd.GetDummy();
            Minimum = dummy.Minimum;
            Maximum = dummy.Maximum;
            Ticks = dummy.Ticks;
        }

        public SCSlideable(SCPropertyDescriptor pd, string tablename, Type type, int index, 
            ISCPropertyHolder owner) : base(tablename, pd, type, index,owner)
        {
            var dummy = (SCSlideableDummy) pd.GetDummy();
            Minimum = dummy.Minimum;
            Maximum = dummy.Maximum;
            Ticks = dummy.Ticks;
        }
    }
}
