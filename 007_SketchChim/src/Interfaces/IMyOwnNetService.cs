namespace SketchChim.Interfaces.IPlatformAdapters
{
	public interface IMyOwnNetService
	{
	}
}
