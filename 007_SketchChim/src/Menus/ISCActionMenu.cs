using System.Collections.Generic;
using System.Threading.Tasks;
using MDPlattformAdapter;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;

namespace SketchChim.Menus
{
	/// <summary>
	/// A menu entry that acts on the sketch: it is selected, takes clicks on the drawing and
	/// finishes, cancels or goes back. Owner is the record it works on, Reference a record it
	/// refers to and Markers the click markers it has set.
	/// </summary>
	public interface ISCActionMenu
	{
		ISCActionMenu Parent { get; }
		List<ISCVisibleMenu> InnerMenus { get; }
		ISCDrawRecord Owner { get; set; }
		ISCDrawRecord Reference { get; set; }
		SCCClickmarker Markers { get; set; }

		void Init(ISCDrawRecord owner);
		Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams);
		bool DoOnClick(SCPoint point, SCSelection selection, ISCPaintedViewData paintedView, IVMViewBase vb, SCMenuEventParams menuParams);
		bool DoOnMouseUp(SCPoint point, SCMenuEventParams menuParams);
		void DoOnFinish(SCMenuEventParams menuParams);
		bool DoOnCancel();
		bool DoOnBack();
		void ResetMenu();
		void JumpOutOfMenu();
		void DispatchRefresh();
		SCCircle CreateMarkerCircle(SCPoint np, ISCDrawRecord refrec, ViewType vt);
	}
}
