using System.Collections.Generic;
using System.IO;
using PDF.Parser.Interfaces;

namespace SketchChim.SCEngine
{
	/// <summary>
	/// A data module that works through a parser: it fills a document from the database and
	/// moves a document's data back into it.
	/// </summary>
	public interface IParserBaseModul
	{
		string VorlagenDir { get; }
		List<string> GetMasterParams(FileInfo fi);
		ParserFileInfo FillDocument(FileInfo fi, object target, IBefundParams masterRec, object progressHandler);
		ParserFileInfo MoveData(object progresshandler);
	}
}
