namespace SketchChim.Interfaces.IPlatformAdapters
{
	public interface ISCClosableView
	{
	}
}
