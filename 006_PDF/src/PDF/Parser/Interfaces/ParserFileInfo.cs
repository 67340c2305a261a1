/*
 * Property bag for a parse run: destination, form and file names, success state with error text,
 * the master record and a Properties dictionary that starts null.
 */
using System.Collections.Generic;

namespace PDF.Parser.Interfaces
{
	public class ParserFileInfo
	{
    public ParserFileInfoType IsFormular { get; set; }

	  public object Destination{ get; set; }

    public Dictionary<string, object> Properties{ get; set; }

		public ParserSucess Success{ get; set; }

		public string ErrorInfo{ get; set; }

    public string FormularName{ get; set; }

		public string OpenPDFFileName{ get; set; }

    public string SCFileName { get; set; }

		public IBefundParams MasterRec{ get; set; }
	}
}
