/*
 * Contract linked to an IKessel that exposes BrennstoffKoeffizienten, Em_ readings, O2_bezug and
 * B05; only Em_co and Em_nox are settable.
 */
using MeldaVex.DBConnection;

namespace QuaneNo.Records.Anlage.CalcHandler
{
    public interface IMessung 
    {
        IKessel Kessel { get; }

        BrennstoffKoeffizienten Koeffizienten { get; }

        float? Em_abgastemp { get; }

        float? Em_heizraumtemp { get; }

        float? Em_co2 { get; }

        float? Em_o2 { get; }

        float? Em_co { get; set; }

        float? Em_nox { get; set; }

        float? O2_bezug { get; }

        string B05 { get; }
    }


}
