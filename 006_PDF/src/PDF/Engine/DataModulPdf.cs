/*
 * PDF-specific data module built on DataModulParser. CreateParser supplies a PdfParser tied to the
 * template directory. DocumentToBmp renders a file to bitmaps through that parser. SaveBefund
 * writes one RecordBefund row describing a produced file. The two MoveData overloads run the
 * parser's move step, either for a given file or for the globally held records to refresh; both
 * then hand the result to the DoAfterMove callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PDF.Parser.Interfaces;
using PDF.Parser.Parser;
using QuaneNo.Base;
using QuaneNo.Records;
using MeldaVex.DBConnection;
using MeldaVex.DBLoader;

namespace PDF.Engine
{
    public class DataModulPdf : DataModulParser
    {

        public DataModulPdf( DbController ctrl ) : base(ctrl)
        {
        }

        public List<object> DocumentToBmp( FileInfo fi, double dpi, object progressHandler )
        {

            // The as-cast returns null instead of throwing when the parser is not a PdfParser.
            return ( this.Parser as PdfParser )?.DocumentToBitmap( fi, dpi, (IProgressHandler)progressHandler );
        }

        public void SaveBefund( ParserFileInfo parserFile, IBefundParams masterRec )
        {
            int? refId = null;
            // If masterRec.Id cannot be converted to an int, refId stays null and the row is saved
            // without a reference.
            try
            {
                refId = Convert.ToInt32(masterRec.Id);
            }
            catch
            {
            }
            // The name falls back to the destination when BEZEICHNUNG is missing, null or blank.
            parserFile.Properties.TryGetValue("BEZEICHNUNG", out var properties);
            if ( string.IsNullOrWhiteSpace(properties?.ToString()) )
            {
                properties = parserFile.Destination;
            }

            // The type defaults to "PDF" when ART is missing or blank.
            parserFile.Properties.TryGetValue("ART", out var property);
            if ( string.IsNullOrWhiteSpace(property?.ToString()) )
            {
                property = "PDF";
            }

            using ( IDataConnection dc = DbConn.OpenDataConnection() )
            {
                using ( IDataTransaction trans = dc.GetDataTransaction(false) )
                {
                    // The row Id comes from the destination file name, so "..._17.pdf" gives 17. A
                    // name without a numeric tail gives a null Id. Date and year are taken at save
                    // time.
                    RecordBefund befund = new RecordBefund
                    {
                        Id = this.GetIdFromFilename(parserFile.Destination.ToString()),
                        Objekt = masterRec.Objekt,
                        Datum = DateTime.Now,
                        Table = TableFactory.GetTableBefund(this.Controller.DevInfo.DbLoader.DbVersion),
                        Art = property.ToString(),
                        Jahr = (short?)DateTime.Today.Year,
                        Name = properties.ToString(),
                        Referenzid = refId
                    };
                befund.SetDateiname( Path.GetFileName( parserFile.Destination.ToString() ) );
                trans.PostUpdates(befund);
                }
            }
        }

        public bool MoveData( FileInfo pdfFile, object progresshandler )
        {
            ((PdfParser)this.Parser).SetDoc(null);
            ParserFileInfo ret = ((PdfParser)this.Parser).MoveData( pdfFile, VorlagenDir, LogDir, (IProgressHandler)progresshandler );
            DoAfterMove?.Invoke(DoAfterMoveParam, ret);
            // The callback runs whatever the outcome, but the method reports true only for
            // MovedBack.
            return ret.Success == ParserSucess.MovedBack;
        }

        protected override IParser CreateParser()
        {
            return new PdfParser(this.Controller.DataProvider, VorlagenDir);
        }

        public override ParserFileInfo MoveData( object progresshandler )
        {
            // Supplies the shared list of records that the move step should refresh.
            GlobalContentHolder globalContentHolder = BraneRa.SingletonProvider<GlobalContentHolder>.Instance;
            ParserFileInfo ret = this.Parser.MoveData((IProgressHandler)progresshandler, globalContentHolder.RecordsToRefresh);
            // Controller actions are raised only when the parser reports MovedBack; DoAfterMove
            // runs in every case.
            if (ret.Success == ParserSucess.MovedBack)
            {
                this.Controller.HandleAction(4, "PDF erstellt: " + ret.FormularName);
                this.Controller.HandleAction(312, null);
            }
            DoAfterMove?.Invoke(DoAfterMoveParam, ret);
            return ret;
        }
    }
}
