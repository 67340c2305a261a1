/*
 * Progress manager that also supplies the Dropbox context and receives sign-in results or a
 * cancellation.
 */
using CloudLibrary;
using System.Threading.Tasks;

namespace DropboxLibrary
{
	public interface IDropboxProgressManager : ICloudProgressManager
	{
		void SetDropboxContext(IDropboxContext idpc);

		void AfterWebLogin(string code);

		void CanceledLogin();

		Task<IDropboxContext> GetCloudContext();
	}
}
