/*
 * Callback that receives a file's data on success, or only its name on failure.
 */
namespace MDSharedContent
{
   public interface ISharedFileRecipient
   {
      void OnReceiveFileSuccess(string filename, object data);
      void OnReceiveFileFailure(string filename);
   }
}
