namespace SketchChim.SCViewModel
{
	public class JsonRecordSaver
	{
	}
}
