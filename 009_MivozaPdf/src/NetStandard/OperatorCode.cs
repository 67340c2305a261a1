/*
 * Sparse operator codes from 0 to 24; gaps such as 7 to 11 have no name, and a cast from any int
 * compiles without a check.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum OperatorCode
    {
        Code0 = 0,
        Code1 = 1,
        Code2 = 2,
        Code3 = 3,
        Code4 = 4,
        Code5 = 5,
        Code6 = 6,
        Code12 = 12,
        Code16 = 16,
        Code17 = 17,
        Code19 = 19,
        Code22 = 22,
        Code23 = 23,
        Code24 = 24
    }
}
