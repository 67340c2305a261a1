namespace SketchChim.SCProperties
{
	/// <summary>
	/// Marks a value that notifies its property holder when it changes (a point of a path).
	/// </summary>
	public interface ISCNotifier
	{
	}
}
