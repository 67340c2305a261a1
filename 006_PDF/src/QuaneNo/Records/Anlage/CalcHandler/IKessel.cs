/*
 * Kessel record contract combining IRecBase and Hdb data: BrennstoffKoeffizienten, an
 * EmissionGrenzHandler, Brennstoff and operating descriptors, Nennleistung_max, W_baujahr and an
 * all-measurements-ok flag, with settable last and next measurement dates and interval.
 */
using MeldaVex.DBConnection;
using System;
using QuaneNo.Records.Anlage.CalcHandler;

namespace QuaneNo.Records.Anlage.CalcHandler
{
    public interface IKessel : IRecBase, IHdb
    {
        BrennstoffKoeffizienten Koeffizienten { get; }
        EmissionGrenzHandler GrenzValue { get; }
        string Brennstoffart { get; }
        string Brennstofftyp { get; }
        string Fav { get; }

        float? Nennleistung_max { get; }
        string Warmwasser { get; }
        string Heizung { get; }
        string Beschickungsart { get; }
        string Hdbbetrieb { get; }
        bool AlleMessungenOk { get; }

        short? W_baujahr { get; }
        
        DateTime? LetzteMessung { get; set; }
        DateTime? NaechsteMessung { get; set; }
        short? Intervall { get; set; }
    }
}
