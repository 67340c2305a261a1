using LorleVel;
using SketchChim.SCDrawables;

namespace SketchChim.Pages
{
	/// <summary>
	/// A view (page or window) the controller shows, with its title and size.
	/// </summary>
	public interface ISCViewBase : IViewBase
	{
		string Title { get; }
		SCSize Size { get; }
	}
}
