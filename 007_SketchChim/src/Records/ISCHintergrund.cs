/*
 * A drawn record that can also report the ViewType it belongs to.
 */
namespace SketchChim.Records
{
	public interface ISCHintergrund : ISCDrawRecord
	{
		SCViewData.ViewType GetViewtype();
	}
}
