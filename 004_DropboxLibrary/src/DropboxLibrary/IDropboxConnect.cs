/*
 * Adds the Dropbox sign-in steps to the generic cloud connection contract.
 */
using CloudLibrary;
using System.Threading.Tasks;

namespace DropboxLibrary
{
	public interface IDropboxConnect : ICloudConnect
	{
		Task<bool> Stage2Connect(string code); 
		void InitAuthorization();
	}
}
