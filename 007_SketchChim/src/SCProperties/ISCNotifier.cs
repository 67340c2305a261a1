namespace SketchChim.SCProperties
{
	public interface ISCNotifier
	{
	}
}
