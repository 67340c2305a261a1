using System.Net.Http;

namespace SketchChim.Interfaces.IPlatformAdapters
{
	/// <summary>
	/// The platform's HTTP handler for the app's web requests (map and geocoding services).
	/// </summary>
	public interface IMyOwnNetService
	{
		HttpClientHandler GetHttpClientHandler();
	}
}
