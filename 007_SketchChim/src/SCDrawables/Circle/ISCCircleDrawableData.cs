namespace SketchChim.SCDrawables.Circle
{
	/// <summary>
	/// Drawable data of a circle: the centre is its starting position.
	/// </summary>
	public interface ISCCircleDrawableData : ISCBaseDrawableData
	{
	}
}
