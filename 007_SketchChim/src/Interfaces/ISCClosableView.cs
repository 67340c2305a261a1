using LorleVel;

namespace SketchChim.Interfaces.IPlatformAdapters
{
	/// <summary>
	/// A dialog view (the print window) that is shown modally for a view model and closed with a
	/// result.
	/// </summary>
	public interface ISCClosableView
	{
		bool DialogResult { get; }

		void Init(ISCViewModel vm);
		void ShowDialog();
		void CloseWithResult(bool result);
	}
}
