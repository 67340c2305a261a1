namespace SketchChim.SCViewModel
{
	/// <summary>
	/// Told when a file it waits for has arrived (loaded or downloaded).
	/// </summary>
	public interface IFileWatcher
	{
		void NotifyFileArrival(string name);
	}
}
