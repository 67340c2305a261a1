/*
 * A property that can stand in for another property, possibly one held by a different record. Once
 * bound through the two-argument constructor, Load or CopyFrom, it reads and writes Value through
 * the target and shows the target's Appearances. While unbound it falls back to its own base state
 * for reads.
 */
using System;
using BraneRa;
using SketchChim.Records;
using MeldaVex.DBConnection;

namespace SketchChim.SCProperties
{
    public class SCSharedProperty : SCProperty
    {
        /// <summary>
        /// Target of all Value reads and writes. Null means the property is unbound.
        /// </summary>
        SCProperty referencedProperty = null;
        ISCBaseRecord referencedOwner = null;

        public  override object Value
        { 
            get
            {
                if (referencedProperty != null)
                    return referencedProperty.Value;
                return base.Value;

            }
            set
            {
                // Without a target the assignment is dropped. base.Value is never written here, so
                // an unbound instance keeps whatever base value it already had.
                if (referencedProperty != null)
                    referencedProperty.Value = value;
            }
        }

        public override System.Collections.ObjectModel.ObservableCollection<Appearance> Appearances
        {
            get
            {
                if (referencedProperty != null)
                    return referencedProperty.Appearances;
                return base.Appearances;
            }
            set
            {
                // Always stores the collection on the base, even while a target exists. The stored
                // collection only becomes visible once referencedProperty is null.
                base.Appearances = value;
            }
        }

        public SCSharedProperty()
        {

        }


        public SCSharedProperty(SCProperty scp, ISCBaseRecord owner)
        {
            referencedProperty= scp;
            referencedOwner= owner;
        }

        /// <summary>
        /// The dummy argument is not read, and the instance starts unbound until Load is called.
        /// </summary>
        public SCSharedProperty(SCPropertyDescriptor pd,  SCSharedPropertyDummy dummy, Type type, ISCPropertyHolder owner) : base(pd, type, owner)
        {
          
        }

        public override void CopyFrom(SCProperty tocopy)
        {

            // Casts without a type check, so a source that is not an SCSharedProperty throws.
            // Afterwards both instances point at the same target.
            var dum = (SCSharedProperty)tocopy;
            base.CopyFrom(tocopy);
            referencedOwner = dum.referencedOwner;
            referencedProperty = dum.referencedProperty;
        }



        public Type GetReferencedType()
        {
            if (referencedProperty != null)
                return referencedProperty.Typ;
            return Typ;
        }

        public ISCBaseRecord GetOwner()
        {
            return referencedOwner;
        }

        public override string ToString()
        {
            return Value?.ToString();
        }

        /// <summary>
        /// Rebinds to a new target, and later Value reads and writes go to scp.
        /// </summary>
        public void Load(SCProperty scp, ISCBaseRecord owner)
        {
            referencedProperty = scp;
            referencedOwner = owner;
        }
    }

    public class SCSharedPropertyDummy : SCPropertyDummy
    {
        public SCSharedPropertyDummy(InitValues.ISCInitValue val) : base(val)
        {
        }

        
    }
}
