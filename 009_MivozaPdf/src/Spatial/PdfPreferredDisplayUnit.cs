/*
 * Display units grouped by hundreds: 1 to 6 are lengths, 101 to 106 areas and 201 to 202 angles,
 * so integer division by 100 separates them (105 / 100 = 1).
 */
namespace Mivoza.Pdf.Spatial
{
    /// <summary>
    /// Defines the preferred display units.
    /// </summary>
    public enum PdfPreferredDisplayUnit : int
    {
        Metre = 1,
        Kilometre = 2,
        Foot = 3,
        USFoot = 4,
        Mile = 5,
        NauticalMile = 6,
        SquareMetre = 101,
        Hectare = 102,
        SquareKilometre = 103,
        SquareUSFoot = 104,
        Acre = 105,
        SquareMile = 106,
        Degree = 201,
        Grad = 202,
    }
}
