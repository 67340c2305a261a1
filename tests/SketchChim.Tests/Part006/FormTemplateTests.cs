/*
 * Drives the PDF form parser against the database: a template PDF and its XML config are filled
 * from OBJEKT rows, an edited field is moved back, and the data module wraps the same fill, save
 * and move-back steps. Each test takes a fresh id or uses a fixed record, changes rows through
 * Execute, and undoes them in finally. PdfAdapter points the template, temp and both PDF output
 * paths at one folder, so CreateTemplate's files, the filled PDFs and the parser's DEL folder sit
 * together. Scalar and Execute each open their own connection and transaction.
 */
using System.Data;
using System.IO;
using JALVORO.Config;
using LorleVel;
using MeldaVex.DBConnection;
using MeldaVex.DBLoader;
using MHPlattformAdapter;
using Mivoza.Pdf;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Forms;
using PDF.Engine;
using PDF.Parser.Interfaces;
using PDF.Parser.Parser;
using Xunit;

namespace SketchChim.Tests.Part006
{
   /// <summary>
   /// Form templates on the Firebird database that .ci/run sets up: a PDF with the fields NUMMER
   /// and OBJEKTTYP whose /CONFIGFILES names Objekt.xml in the template folder.
   /// </summary>
   public class FormTemplateTests
   {
      /// <summary>
      /// Lies under the host's per-run temp directory and is shared by every test in this class.
      /// </summary>
      private static readonly string VorlagenDir = Path.Combine(Part006Host.TempDir, "Vorlagen");

      private const string Config = @"<?xml version=""1.0""?>
<BaseParserConfig>
  <Tables>
    <Table><Name>MASTER</Name><SQL>SELECT * FROM OBJEKT WHERE ID = @Id</SQL><FatherTable>OBJEKT</FatherTable>
      <Parameters><Parameter><Name>@Id</Name></Parameter></Parameters></Table>
    <Table><Name>OBJEKT</Name><Condition>X.ID = @Id</Condition>
      <Parameters><Parameter><Name>@Id</Name><ReferenceTable>MASTER</ReferenceTable><ReferenceName>ID</ReferenceName></Parameter></Parameters></Table>
  </Tables>
  <TemplatePages><TemplatePage><PageNumber>0</PageNumber><TemplateFields>
    <TemplateField><TemplateName>NUMMER</TemplateName><Script>Value = [MASTER.NUMMER];</Script><FieldType>Text</FieldType></TemplateField>
    <TemplateField><TemplateName>OID</TemplateName><WritebackScript>Reference = '[OBJEKT.ID]'; FinalValue = [MASTER.ID];</WritebackScript></TemplateField>
    <TemplateField><TemplateName>OBJEKTTYP</TemplateName><Script>Value = [OBJEKT.OBJEKTTYP];</Script><WritebackScript>Reference = '[OBJEKT.OBJEKTTYP]';</WritebackScript><FieldType>Text</FieldType></TemplateField>
  </TemplateFields></TemplatePage></TemplatePages>
</BaseParserConfig>";

      /// <summary>
      /// Redirects the template path, the temp path and both PDF output paths of the Beldadex
      /// configuration to VorlagenDir.
      /// </summary>
      private class PdfConfiguration : BeldadexConfiguration, IPdfConfiguration
      {
         public PdfConfiguration()
         {
            SetPdfVorlagenPath(VorlagenDir);
            SetTempPath(VorlagenDir);
         }

         public string PdfProtokolle => VorlagenDir;

         public string PdfErr => VorlagenDir;
      }

      /// <summary>
      /// Differs from its base only in handing the controller the PdfConfiguration above.
      /// </summary>
      private class PdfAdapter : PlattformAdapterBeldadex
      {
         protected override IConfiguration CreateConfiguration() => new PdfConfiguration();
      }

      /// <summary>
      /// Writes the config as Objekt.xml and a one-page PDF holding the text fields NUMMER and
      /// OBJEKTTYP, then returns the saved Objekt.pdf. Both files are overwritten on each call, so
      /// a test can pass a changed config.
      /// </summary>
      private static FileInfo CreateTemplate(string config = Config)
      {
         // The parser empties the temp folder's DEL after saving.
         Directory.CreateDirectory(Path.Combine(VorlagenDir, "DEL"));
         File.WriteAllText(Path.Combine(VorlagenDir, "Objekt.xml"), config);
         var document = new PdfFixedDocument();
         var page = document.Pages.Add();
         page.Fields.Add(new PdfTextBoxField("NUMMER"));
         page.Fields.Add(new PdfTextBoxField("OBJEKTTYP"));
         document.DocumentInformation.CosDictionary["/CONFIGFILES"] = new PdfCosString("Objekt.xml");
         var template = Path.Combine(VorlagenDir, "Objekt.pdf");
         document.Save(template);
         return new FileInfo(template);
      }

      /// <summary>
      /// Reads the bytes into memory first, so the document does not keep the file open and SetText
      /// can save over the same path.
      /// </summary>
      private static PdfFixedDocument Load(string pdf) => new PdfFixedDocument(new MemoryStream(File.ReadAllBytes(pdf)));

      /// <summary>
      /// Gives null when the field is missing or is not a text box.
      /// </summary>
      private static string Text(string pdf, string field) => (Load(pdf).Form.Fields[field] as PdfTextBoxField)?.Text;

      /// <summary>
      /// Edits one field in the saved file, as a user filling the form would, so that a later
      /// move-back sees a changed value.
      /// </summary>
      private static void SetText(string pdf, string field, string text)
      {
         var document = Load(pdf);
         ((PdfTextBoxField)document.Form.Fields[field]).Text = text;
         document.Save(pdf);
      }

      /// <summary>
      /// Inserts an OBJEKT row under a fresh id, fills the template for it and checks both fields.
      /// It then changes OBJEKTTYP in the PDF, moves it back and expects the new type in the
      /// database. The row is deleted in finally whatever the outcome.
      /// </summary>
      [Fact]
      public void ParserFillsATemplateFromRecordsAndMovesAChangedValueBack()
      {
         var controller = new DbController(new PdfAdapter(), new Part006Host.HostViewGenerator());
         var target = Path.Combine(VorlagenDir, "Befund_1");
         var parser = new PdfParser(controller.DataProvider, VorlagenDir);
         // An object whose id comes from G$ID, as the ids of new records do, with 100002's resident.
         int id;
         using (var conn = controller.DbConnection.OpenDataConnection())
         using (var trans = conn.GetDataTransaction())
            id = controller.DevInfo.DbLoader.GetNextId(trans);
         // The MASTER query finds this row by @Id. 900102 and Mehrparteienhaus are the values the
         // filled form must show.
         Execute(controller, "INSERT INTO OBJEKT (NUMMER, ID, OBJEKTTYP, BEWOHNER) VALUES (@Nummer, @Id, @Typ, @Bewohner)",
            P("@Nummer", "900102"), P("@Id", id), P("@Typ", "Mehrparteienhaus"), P("@Bewohner", 2));
         try
         {
            // RecObj's Id becomes MASTER's @Id. The target has no extension, and the filled file
            // is read as target plus .pdf.
            var filled = parser.Fill(CreateTemplate(), target, new RecObj { Id = id }, null);

            Assert.Equal(ParserSucess.Created, filled.Success);
            Assert.Equal("900102", Text(target + ".pdf", "NUMMER"));
            Assert.Equal("Mehrparteienhaus", Text(target + ".pdf", "OBJEKTTYP"));

            SetText(target + ".pdf", "OBJEKTTYP", "Reihenhaus");
            // A fresh parser instance is used, so the move-back works from the saved PDF and its
            // config rather than from state left by Fill.
            var moved = new PdfParser(controller.DataProvider, VorlagenDir).MoveData(new FileInfo(target + ".pdf"), VorlagenDir, VorlagenDir, null);

            Assert.Equal(ParserSucess.MovedBack, moved.Success);
            // Scalar returns the column as text, so the check compares strings.
            Assert.Equal("Reihenhaus", Scalar(controller, "SELECT OBJEKTTYP FROM OBJEKT WHERE ID = @Id", P("@Id", id)));
         }
         finally
         {
            Execute(controller, "DELETE FROM OBJEKT WHERE ID = @Id", P("@Id", id));
         }
      }

      [Fact]
      public void AnAfterPostCommandBindsAParameterFollowedByAComma()
      {
         // The replacement inserts DefaultCategories right after OBJEKT's Condition. SQL1 holds
         // the statement, and CODE and OID supply the values of its parameters by name.
         var config = Config.Replace("<Condition>X.ID = @Id</Condition>", @"<Condition>X.ID = @Id</Condition>
      <DefaultCategories><DefaultCategory><When>AFTERPOST</When><Defaults>
        <DefaultField><TemplateName>SQL1</TemplateName><WritebackScript>Value = 'UPDATE OBJEKT SET SUCHCODE = @CODE, BEWOHNER = 2 WHERE ID = @OID';</WritebackScript></DefaultField>
        <DefaultField><TemplateName>CODE</TemplateName><WritebackScript>Value = 'Kachelofen';</WritebackScript></DefaultField>
        <DefaultField><TemplateName>OID</TemplateName><WritebackScript>Value = [MASTER.ID];</WritebackScript></DefaultField>
      </Defaults></DefaultCategory></DefaultCategories>");
         var controller = new DbController(new PdfAdapter(), new Part006Host.HostViewGenerator());
         var target = Path.Combine(VorlagenDir, "Befund_2");
         int id;
         using (var conn = controller.DbConnection.OpenDataConnection())
         using (var trans = conn.GetDataTransaction())
            id = controller.DevInfo.DbLoader.GetNextId(trans);
         Execute(controller, "INSERT INTO OBJEKT (NUMMER, ID, OBJEKTTYP, BEWOHNER) VALUES (@Nummer, @Id, @Typ, @Bewohner)", P("@Nummer", "900103"), P("@Id", id), P("@Typ", "Mehrparteienhaus"), P("@Bewohner", 2));
         try
         {
            // The fill result is not checked here; only the move-back is.
            new PdfParser(controller.DataProvider, VorlagenDir).Fill(CreateTemplate(config), target, new RecObj { Id = id }, null);
            SetText(target + ".pdf", "OBJEKTTYP", "Reihenhaus");
            var moved = new PdfParser(controller.DataProvider, VorlagenDir).MoveData(new FileInfo(target + ".pdf"), VorlagenDir, VorlagenDir, null);

            Assert.Equal(ParserSucess.MovedBack, moved.Success);
            Assert.Equal("Kachelofen", Scalar(controller, "SELECT SUCHCODE FROM OBJEKT WHERE ID = @Id", P("@Id", id)));
         }
         finally
         {
            Execute(controller, "DELETE FROM OBJEKT WHERE ID = @Id", P("@Id", id));
         }
      }

      /// <summary>
      /// Goes through the data module instead of the parser: it fills the form for the existing
      /// object 12, stores a BEFUND row for the filled file, then moves an edited OBJEKTTYP back.
      /// Because this test writes into fixed rows, finally restores object 12's type and deletes
      /// the BEFUND row.
      /// </summary>
      [Fact]
      public void DataModulPdfFillsSavesTheBefundAndMovesBack()
      {
         var controller = new DbController(new PdfAdapter(), new Part006Host.HostViewGenerator());
         var modul = (DataModulPdf)controller.DataProvider.GetDataModul(nameof(DataModulPdf));
         // Id drives the MASTER query, and Objekt is the number the BEFUND row is stored under.
         var master = new RecObj { Id = 12, Objekt = "100002" };
         int befundId;
         using (var conn = controller.DbConnection.OpenDataConnection())
         using (var trans = conn.GetDataTransaction())
            befundId = controller.DevInfo.DbLoader.GetNextId(trans);
         // The file name reuses the fresh id, so DATEINAME is expected to be Befund_ followed by
         // that id and .pdf.
         var target = Path.Combine(VorlagenDir, "Befund_" + befundId);

         var filled = modul.FillDocument(CreateTemplate(), target, master, null);
         modul.SaveBefund(filled, master);
         SetText(target + ".pdf", "OBJEKTTYP", "Reihenhaus");
         try
         {
            Assert.Equal(ParserSucess.Created, filled.Success);
            Assert.Equal("Befund_" + befundId + ".pdf", Scalar(controller, "SELECT DATEINAME FROM BEFUND WHERE ID = @Id AND OBJEKT = @Objekt", P("@Id", befundId), P("@Objekt", "100002")));
            // On the module, MoveData reports success as a bool instead of a ParserSucess value.
            Assert.True(modul.MoveData(new FileInfo(target + ".pdf"), null));
            Assert.Equal("Reihenhaus", Scalar(controller, "SELECT OBJEKTTYP FROM OBJEKT WHERE ID = @Id", P("@Id", 12)));
         }
         finally
         {
            // Restores the type object 12 had before the test.
            SetObjektTyp(controller, 12, "Mehrparteienhaus");
            Execute(controller, "DELETE FROM BEFUND WHERE ID = @Id", P("@Id", befundId));
         }
      }

      /// <summary>
      /// Fills a preview for object 12 and renders it. A one-page template must give exactly one
      /// image.
      /// </summary>
      [Fact]
      public void DataModulPdfRendersAFilledFormPerPage()
      {
         var modul = (DataModulPdf)new DbController(new PdfAdapter(), new Part006Host.HostViewGenerator()).DataProvider.GetDataModul(nameof(DataModulPdf));
         var filled = modul.FillDocument(CreateTemplate(), Path.Combine(VorlagenDir, "Vorschau"), new RecObj { Id = 12 }, null);

         Assert.Single(modul.DocumentToBmp(new FileInfo(filled.Destination.ToString()), 72, null));
      }

      private static SqlParameterData P(string name, object value) => new SqlParameterData(name, value is string ? DbType.String : DbType.Int32, value);

      /// <summary>
      /// Runs one query through a throwaway TableDescription named CHECK and returns the value as
      /// text, or null when ExecuteScalar gives null. The transaction is disposed without Commit.
      /// </summary>
      private static string Scalar(DbController controller, string sql, params SqlParameterData[] parameters)
      {
         var table = new TableDescription("CHECK") { SqlSelect = sql };
         foreach (var p in parameters)
            table.Parameters.Add(p);
         using (var conn = controller.DbConnection.OpenDataConnection())
         using (var trans = conn.GetDataTransaction())
            return trans.ExecuteScalar(table)?.ToString();
      }

      /// <summary>
      /// Runs one statement in its own connection and commits, so later connections opened by the
      /// parser or by Scalar see the change.
      /// </summary>
      private static void Execute(DbController controller, string sql, params SqlParameterData[] parameters)
      {
         using (var conn = controller.DbConnection.OpenDataConnection())
         using (var trans = conn.GetDataTransaction())
         {
            var command = new SqlCommand(sql);
            command.Parameters.AddRange(parameters);
            trans.ExecuteCommand(command);
            trans.Commit();
         }
      }

      private static void SetObjektTyp(DbController controller, int id, string typ) =>
         Execute(controller, "UPDATE OBJEKT SET OBJEKTTYP = @Typ WHERE ID = @Id", P("@Typ", typ), P("@Id", id));
   }
}
