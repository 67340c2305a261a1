namespace SketchChim.SCDrawables
{
	/// <summary>
	/// Drawable data of a drawable that paints itself (a text), with the paints and position of
	/// ISCBaseDrawableData.
	/// </summary>
	public interface ISCPaintableDrawableData : ISCBaseDrawableData
	{
	}
}
