using PDF.Parser.Interfaces;

namespace SketchChim.SCEngine
{
    /// <summary>
    /// Base of SketchChim's data modules. Its parser is an SCParser, and moving the data runs the
    /// parser's move of the loaded sketch into the database.
    /// </summary>
    public abstract class DataModulSketchChim : DataModulSCParser
    {
        protected DataModulSketchChim(ControllerSketchChim cont) : base(cont)
        {
        }

        public override ParserFileInfo MoveData(object progresshandler)
        {
            return ((SCParser)Parser).MoveData((IProgressHandler)progresshandler);
        }
    }
}
