using SketchChim.SCViewData;

namespace SketchChim.SCViewModel
{
	/// <summary>
	/// A menu entry that shows an info text, which the running menu changes.
	/// </summary>
	public interface ISCMInfoText
	{
		void ChangeText(string text, SCMenuViewData tv);
	}
}
