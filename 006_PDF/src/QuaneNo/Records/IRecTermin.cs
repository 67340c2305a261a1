/*
 * Combines IRecTe, IRecObjekt, ISelectable and ITermin, adding Objekt, Faelligbis, Mitarbeiter,
 * Zeit, text fields, Formular, Referenz, Periode, Fixtermin, Letztedurchfuehrung, Statusid, Name1
 * and Lfdnr as settable members. Tarif is the only member declared here without a setter.
 */
using System;
using LorleVel;
using System.ComponentModel.DataAnnotations;
using MeldaVex.DBConnection;

namespace QuaneNo.Records
{
    /// <summary>
    /// Represents the TERMIN table
    /// </summary>
    public interface IRecTermin : IRecTe, IRecObjekt, ISelectable, ITermin
    {
        string Objekt { get; set; }
      
        DateTime? Faelligbis { get; set; }
        
        string Mitarbeiter { get; set; }
        
        Int16? Zeit { get; set; }
        
        string Bezeichnung { get; set; }
        
        string TextTermintyp { get; set; }

        string Text { get; set; }
        
        string Formular { get; set; }
        
        string Referenz { get; set; }
        
        Int16? Periode { get; set; }
        
        bool Fixtermin { get; set; }
        
        DateTime? Letztedurchfuehrung { get; set; }
      
        int? Statusid { get; set; }
        
        string Tarif { get; }
        string Name1 { get; set; }

        Int16? Lfdnr { get; set; }
    }
}
