/*
 * View model contract that adds asynchronous reconnect and disconnect handlers.
 */
using System.Threading.Tasks;

namespace LorleVel
{
    public interface ISCViewModel : IViewModel
    {
        Task OnReconnect();
        Task OnDisconnect();
    }
}
