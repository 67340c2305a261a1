namespace SketchChim.Records
{
	public interface ISCBaseRecord
	{
	}
}
