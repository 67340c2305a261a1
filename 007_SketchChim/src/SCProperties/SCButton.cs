using System;
using SketchChim.Records;

namespace SketchChim.SCProperties
{
    /// <summary>
    /// A button in the property view. Its title comes from the SCButtonDummy and its Value names
    /// the action the owning record runs when it is pressed.
    /// </summary>
    public class SCButton : SCProperty
    {
        public string Title { get; set; }

        public SCButton()
        {
        }

        public SCButton(SCPropertyDescriptor pd, SCButtonDummy dummy, Type type, ISCPropertyHolder owner) : base(pd, type, owner)
        {
            Title = dummy?.Title;
        }

        public override void CopyFrom(SCProperty tocopy)
        {
            if (tocopy is SCButton scb)
                Title = scb.Title;
            base.CopyFrom(tocopy);
        }
    }
}
