/*
 * A property that describes a separator line. Its Title and Color come from an SCSeperatorDummy in
 * every constructor that takes a descriptor. Value carries the line thickness and is read back as
 * a float through Thickness. CopyFrom copies the title and colour before the base state, but only
 * from another separator.
 */
using System;
using MeldaVex.DBConnection;
using SketchChim.Records;

namespace SketchChim.SCProperties
{
    public class SCSeperator : SCProperty
    {
        public string Title { get; set; }
        public string Color { get; set; }

        /// <summary>
        /// False for both a null and an empty title.
        /// </summary>
        public bool TitleEnabled => !(string.IsNullOrEmpty(Title));

        /// <summary>
        /// A null Value gives 0 and a numeric string such as "4" gives 4. A non-numeric string
        /// throws.
        /// </summary>
        public float Thickness => System.Convert.ToSingle(Value);
        
        public SCSeperator(SCPropertyDescriptor pd,  string tablename, Type type, int index,
            ISCPropertyHolder owner) : base(tablename,pd, type, index, owner)
        {
            // pd's dummy must be an SCSeperatorDummy, or the cast throws.
            var dummy = (SCSeperatorDummy) pd.GetDummy();
            Title = dummy.Title;
            Color = dummy.Color;
        }

        public SCSeperator(SCPropertyDescriptor pd, IRecId dbrec, Type type, int index,
            ISCPropertyHolder owner) : base(dbrec, pd, type, index, owner)
        {
            var dummy = (SCSeperatorDummy) pd.GetDummy();
            Title = dummy.Title;
            Color = dummy.Color;
        }

        public SCSeperator(SCPropertyDescriptor pd,  Type type, ISCPropertyHolder owner) : base(pd, type, owner)
        {
            var dummy = (SCSeperatorDummy) pd.GetDummy();
            Title = dummy.Title;
            Color = dummy.Color;
        }
        
        public SCSeperator()
        {
            
        }


        public override void CopyFrom(SCProperty tocopy)
        {
            // A source that is not a separator is ignored completely, including the fields that
            // base.CopyFrom would copy.
            if(!(tocopy is SCSeperator))
                return;

            var scs = (SCSeperator)tocopy;
            Title = scs.Title;
            Color = scs.Color;
            
            base.CopyFrom(tocopy);
        }
    }
}
