/*
 * Declares event delegates for status messages and status changes, and an enumeration of status
 * message kinds starting with None.
 */
namespace LorleVel
{
    public delegate void StatusMessageEventHandler(object sender,
        StatusMessageEventArgs e);
    public delegate void StatusChangedEventHandler(object sender,
        StatusChangedEventArgs e);



    public enum StatusMessageTyp
    {
        None,
        Service,
        Progresss,
        ApplicationInfo,
        Notification,
        Error,
    }
}
