namespace SketchChim.Interfaces.ISCRecords
{
	/// <summary>
	/// Marks a template record whose records are placed on the drawing by a click.
	/// </summary>
	public interface ISCPlaceableDummyRecord
	{
	}
}
