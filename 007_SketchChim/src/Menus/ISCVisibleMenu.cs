using SketchChim.SCViewData;

namespace SketchChim.Menus
{
	/// <summary>
	/// A menu entry shown in the menu list: it can be enabled, show its text and be executable.
	/// </summary>
	public interface ISCVisibleMenu
	{
		ISCActionMenu Parent { get; }
		bool? IsEnabled { get; }
		bool TextEnabled { get; set; }
		bool DeselectAfterSelect { get; }

		bool IsExecutable();
		void EnableText(bool templatesBig);
		void SetTemplatesView(SCMenuViewData tv);
		void InitForView(ISCMenuViewData tlv);
	}
}
