/*
 * Parameter set identifying a Befund context through nullable ids such as ParteiId, RauchfangId,
 * ObjektId and TerminId, plus Objekt, a form filter, table names and preferred values. Merge
 * combines it with an older master record, and Refresh takes a transaction and returns a success
 * flag.
 */
using System.Collections.Generic;
using MeldaVex.DBConnection;

namespace PDF.Parser.Interfaces
{
    public interface IBefundParams
    {
        int? Id { get; set; }

        int? ParteiId { get; set; }

        int? RauchfangId { get; set; }

        int? FeuerstaetteId { get; set; }

        int? ObjektId { get; set; }

        int? AufgabenId { get; set; }

        int? TerminId { get; set; }

        int? ErledigtId { get; set; }

        string Objekt { get; set; }

        int? MessungId { get; set; }

        int? KbId { get; set; }

        string FormularFilter { get; set; }

        List<string> Befundtables { get; set; }

        Dictionary<string, string> Preferred { get; }

        void Merge(IBefundParams oldMasterRec);

        bool Refresh(IDataTransaction trans);
    }
}
