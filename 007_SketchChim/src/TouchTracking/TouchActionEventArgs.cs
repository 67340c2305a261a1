using System;
using Xamarin.Forms;

namespace TouchTracking
{
    /// <summary>
    /// One touch action: which touch (Id), what happened (Type), where (Location), whether the
    /// finger is still down (IsInContact), and for Scaled and Rotated the scale factor or angle
    /// (Value).
    /// </summary>
    public class TouchActionEventArgs : EventArgs
    {
        public TouchActionEventArgs(long id, TouchActionType type, Point location, bool isInContact, float value = 0)
        {
            Id = id;
            Type = type;
            Location = location;
            IsInContact = isInContact;
            Value = value;
        }

        public long Id { get; private set; }

        public TouchActionType Type { get; private set; }

        public Point Location { get; private set; }

        public bool IsInContact { get; private set; }

        public float Value { get; private set; }
    }
}
