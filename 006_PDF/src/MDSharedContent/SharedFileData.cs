using System.Threading.Tasks;

namespace MDSharedContent
{
    /// <summary>
    /// The received content and whether receiving succeeded, once it has finished.
    /// </summary>
    public class SharedFileData
    {
        public object Data { get; set; }
        public TaskCompletionSource<bool> Successful { get; } = new TaskCompletionSource<bool>();
    }
}
