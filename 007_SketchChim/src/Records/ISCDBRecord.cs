/*
 * Combines a drawn record with the PDF parser's container, control, field and collection
 * interfaces, and adds one call to refresh DB-bound properties.
 */
namespace SketchChim.Records
{
	public interface ISCDBRecord  : ISCDrawRecord, PDF.Parser.Interfaces.IParserContainerControl, PDF.Parser.Interfaces.IParserControl, PDF.Parser.Interfaces.IParserField, PDF.Parser.Interfaces.IParserMandatoryCollection, PDF.Parser.Interfaces.IParserFieldCollection
	{
		void RefreshDBProperties();
	}
}
