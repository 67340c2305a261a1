namespace SketchChim.Records
{
	/// <summary>
	/// Marks a record of the sketch, the owner of shared properties.
	/// </summary>
	public interface ISCBaseRecord
	{
	}
}
