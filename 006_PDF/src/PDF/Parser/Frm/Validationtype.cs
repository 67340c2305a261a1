/*
 * Kinds of input validation: none, number, date or time.
 */
namespace PDF.Parser.Frm
{

    public enum Validationtype
    {
        NONE, NUMBER, DATE, TIME
    }
}
