/*
 * Checkbox parser control with checked state, checked and unchecked values, and an optionally
 * allowed null value.
 */
namespace PDF.Parser.Interfaces
{
    public interface IParserCheckBoxControl : IParserControl
    {
        bool Checked { get; set; }
        string ValueChecked { get; set; }
        string ValueUnChecked { get; set; }
        object ValueNull { get; set; }
        bool ValueNullAllowed { get; set; }
    }
}
