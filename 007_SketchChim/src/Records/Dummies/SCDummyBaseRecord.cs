/*
 * Abstract base for dummy draw records: each subclass supplies its property descriptors and a
 * dummy type code, and GetPropInfoType reports that dummy code, so both type queries of a subclass
 * return the same value.
 */
using System.Collections.Generic;
using SketchChim.Records.SCVisualizations;
using SketchChim.SCProperties;

namespace SketchChim.Records.Dummies
{
    public abstract class SCDummyBaseRecord : SCBaseDrawRecord, ISCDummyRecord
    {
        public abstract List<SCPropertyDescriptor> PropertyDescriptors { get; }

        public SCDummyBaseRecord(List<SCProperty> initProps)
            : base(initProps)
        { }

        public SCDummyBaseRecord()
        { }

        #region static Info

        public abstract override StaticPropInfo GetDummyPropInfoType();

        public override StaticPropInfo GetPropInfoType()
        {
            return GetDummyPropInfoType();
        }

        #endregion
    }
}
