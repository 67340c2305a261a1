namespace TouchTracking
{
	public class TouchActionEventArgs
	{
	}
}
