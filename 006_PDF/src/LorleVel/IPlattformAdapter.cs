
/*
 * Platform adapter contract exposing the configuration and a change-notification event.
 */
namespace LorleVel
{
    public interface IPlattformAdapter
    {
        IConfiguration Configuration { get; }

        event ControllerBase.NotifyChangeEventHandler OnNotifyChange;
    }
}
