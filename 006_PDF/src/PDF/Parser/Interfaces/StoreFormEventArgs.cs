/*
 * Carries a success state and an error message for event subscribers.
 */
namespace PDF.Parser.Interfaces
{
	public class StoreFormEventArgs
	{
		public string ErrorMessage{ get; set; }

		public ParserSucess Sucess{ get; set; }
	}
}
