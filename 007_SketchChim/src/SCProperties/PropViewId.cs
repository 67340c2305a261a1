/*
 * Three property view ids, general, permanent and view, numbered 0 to 2.
 */
namespace SketchChim.SCProperties
{
	public enum PropViewId
	{
		PROPERTIES_GENERAL,
		PROPERTIES_PERMANENT,
		PROPERTIES_VIEW
	}
}
