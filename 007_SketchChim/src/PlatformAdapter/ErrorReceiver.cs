namespace MDPlattformAdapter
{
	public class ErrorReceiver
	{
	}
}
