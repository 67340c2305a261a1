namespace SketchChim.SCDrawables.Circle
{
	public interface ISCCircleDrawableData
	{
	}
}
