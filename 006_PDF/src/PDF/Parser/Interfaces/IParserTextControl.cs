/*
 * Text control with a Unit string and a hook receiving validation exceptions.
 */
using System;

namespace PDF.Parser.Interfaces
{
    public interface IParserTextControl : IParserControl
    {
        string Unit { get; set; }


        void ValidationError(Exception e);
    }
}
