namespace SketchChim.Interfaces.ISCRecords
{
	public interface ISCPlaceableDummyRecord
	{
	}
}
