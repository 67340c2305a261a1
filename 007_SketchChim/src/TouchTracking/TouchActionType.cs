/*
 * Kinds of touch action an event reports, including scaling and rotation.
 */
namespace TouchTracking
{
    public enum TouchActionType
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Exited,
        Cancelled,
        Scaled,
        Rotated
    }
}
