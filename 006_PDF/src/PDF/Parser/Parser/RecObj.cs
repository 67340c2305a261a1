/*
 * Holds the master record's keys, read from a PDF's document information through the IDocument
 * constructor. Merge fills gaps from an earlier record. GetKey and GetName expose Id and Objekt.
 */
using System.Collections.Generic;
using LorleVel;
using MeldaVex.DBConnection;
using PDF.Parser.Interfaces;
// ReSharper disable InconsistentNaming

namespace PDF.Parser.Parser
{
    public class RecObj : RecordBase, IBefundParams
    {
        public RecObj()
        {

        }


        public RecObj(IDocument doc)
        {
            LoadFromDoc(doc);
        }

        /// <summary>
        /// FormDataPreserver compares this Id to decide whether preserved values may be restored.
        /// </summary>
        public int? Id { get; set; }
        public int? ParteiId { get; set; }
        public int? RauchfangId { get; set; }
        public int? FeuerstaetteId { get; set; }
        public int? ObjektId { get; set; }
        public int? AufgabenId { get; set; }
        public int? TerminId { get; set; }
        public int? ErledigtId { get; set; }
        public string Objekt { get; set; }
        public int? MessungId { get; set; }
        public int? KbId { get; set; }
        public string FormularFilter { get; set; }
        public List<string> Befundtables { get; set; }

        /// <summary>
        /// Preferred, like Anzeige, always returns null.
        /// </summary>
        public Dictionary<string, string> Preferred => null;

        /// <summary>
        /// Only AufgabenId, TerminId, ErledigtId, MessungId, KbId and ParteiId are taken from the
        /// old record, and only when empty here. A null old record changes nothing.
        /// </summary>
        public void Merge(IBefundParams oldMasterRec)
        {
            if (oldMasterRec == null) return;

            if (!AufgabenId.HasValue)
                AufgabenId = oldMasterRec.AufgabenId;

            if (!TerminId.HasValue)
                TerminId = oldMasterRec.TerminId;

            if (!ErledigtId.HasValue)
                ErledigtId = oldMasterRec.ErledigtId;

            if (!MessungId.HasValue)
                MessungId = oldMasterRec.MessungId;

            if (!KbId.HasValue)
                KbId = oldMasterRec.KbId;

            if (!ParteiId.HasValue)
                ParteiId = oldMasterRec.ParteiId;
        }

        public string Anzeige => null;

        public object GetKey()
        {
            return Id;
        }

        /// <summary>
        ///  Gets the objekt.
        /// </summary>
        public object GetName()
        {
            return Objekt;
        }

        /// <summary>
        /// Lädt die Kopfdaten aus der PDF-Datei
        /// </summary>
        private void LoadFromDoc(IDocument doc)
        {
            // Each numeric entry comes from its info key through ParseLeadingInt. A missing entry
            // leaves null. /ID is written as "value;" by PdfParser.
            Id = doc.GetProperty("/ID")?.Value?.ParseLeadingInt();
            ParteiId = doc.GetProperty("/PARTEIID")?.Value?.ParseLeadingInt();
            RauchfangId = doc.GetProperty("/RAUCHFANGID")?.Value?.ParseLeadingInt();
            FeuerstaetteId = doc.GetProperty("/FEUERSTAETTEID")?.Value?.ParseLeadingInt();
            ObjektId = doc.GetProperty("/OBJEKTID")?.Value?.ParseLeadingInt();
            AufgabenId = (doc.GetProperty("/AUFGABENID")?.Value).ParseLeadingInt();
            TerminId = (doc.GetProperty("/TERMINID")?.Value).ParseLeadingInt();
            ErledigtId = doc.GetProperty("/ERLEDIGTID")?.Value?.ParseLeadingInt();
            MessungId = doc.GetProperty("/MESSUNGID")?.Value?.ParseLeadingInt();
            KbId = doc.GetProperty("/KBID")?.Value?.ParseLeadingInt();
            // Objekt keeps the raw string.
            Objekt = doc.GetProperty("/OBJEKT")?.Value;
        }
    }
}
