/*
 * Runs short scripts through ScriptExecuter with a FunctionHolder and checks the variables left in
 * the results dictionary. Run builds a ParserDataBasis on a fresh host controller, registers the
 * script function handler and asserts that Execute succeeded. Tests needing the Boolean or
 * combobox handler set up their holder themselves. Numbers come back as double and comparisons as
 * bool.
 */
using System.Collections.Generic;
using System.Globalization;
using MeldaVex.DBConnection;
using MeldaVex.DBLoader;
using MHPlattformAdapter;
using PDF.Engine.DataModuls;
using ScriptEngine;
using ScriptEngine.FunctionHandlers;
using Xunit;

namespace SketchChim.Tests.Part006
{
   public class ScriptEngineTests
   {
      [Fact]
      public void ScriptRunsWhileAndIfOnItsVariables()
      {
         var data = new ParserDataBasis(new Part006Host().Controller);
         var holder = new FunctionHolder(data);
         holder.AddHandler(new ScriptFunctionHandler(data));
         var results = new Dictionary<string, object>();

         // The loop counts X up to 3, so the first IF sets Y and the second never runs, which
         // leaves no Z key at all.
         var ok = new ScriptExecuter(data, holder).Execute(
            "X=0; WHILE(SMALLER(VARIABLE('X'),3)){X=ADD(VARIABLE('X'),1);} " +
            "IF(EQUALS(VARIABLE('X'),3)){Y='drei';} IF(EQUALS(VARIABLE('X'),4)){Z='vier';}", null, results);

         Assert.True(ok);
         Assert.Equal(3.0, results["X"]);
         Assert.Equal("drei", results["Y"]);
         Assert.False(results.ContainsKey("Z"));
      }

      private static Dictionary<string, object> Run(string script)
      {
         var data = new ParserDataBasis(new Part006Host().Controller);
         var holder = new FunctionHolder(data);
         holder.AddHandler(new ScriptFunctionHandler(data));
         var results = new Dictionary<string, object>();
         Assert.True(new ScriptExecuter(data, holder).Execute(script, null, results));
         return results;
      }

      [Fact]
      public void OperatorsKeepTheirPrecedence()
      {
         // Multiplication binds before addition, giving 1 + 6 = 7, and addition binds before the
         // comparison, giving 3 > 2, which is true.
         var results = Run("X = 1 + 2 * 3; Y = 1 + 2 > 2;");

         Assert.Equal(7.0, results["X"]);
         Assert.Equal(true, results["Y"]);
      }

      [Fact]
      public void AnAssignmentKeepsTheComparisonOnItsRightSide()
      {
         // The == and != are evaluated on the right-hand side, so X gets true and Y gets false.
         var results = Run("X = 1 == 1; Y = 1 != 1;");

         Assert.Equal(true, results["X"]);
         Assert.Equal(false, results["Y"]);
      }

      [Fact]
      public void ADecimalLiteralKeepsItsPointOnADotCulture()
      {
         // Saves the culture and switches to the invariant one, which uses a dot as decimal
         // separator. Finally restores it so other tests keep theirs.
         var culture = CultureInfo.CurrentCulture;
         CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
         try
         {
            // 1.5 plus 1 gives 2.5 only if the dot in the literal is read as a decimal point.
            Assert.Equal(2.5, Run("X = ADD(1.5, 1);")["X"]);
         }
         finally
         {
            CultureInfo.CurrentCulture = culture;
         }
      }

      [Fact]
      public void WhileRunsOverAVariableWithIfInItsName()
      {
         // DIFF contains the letters IF, yet the loop still counts it from 0 to 3, so the name is
         // not split at the keyword.
         Assert.Equal(3.0, Run("DIFF=0; WHILE(SMALLER(VARIABLE('DIFF'),3)){DIFF=ADD(VARIABLE('DIFF'),1);}")["DIFF"]);
      }

      [Fact]
      public void LikeIsFalseForATextWithoutTheCharacterAfterThePercentSign()
      {
         var data = new ParserDataBasis(new Part006Host().Controller);
         var holder = new FunctionHolder(data);
         holder.AddHandler(new BooleanFunctionHandler(data));
         var results = new Dictionary<string, object>();

         // Kamin does not end in ofen, so LIKE gives false; Kachelofen does, so it gives true.
         Assert.True(new ScriptExecuter(data, holder).Execute("X = LIKE('Kamin', '%ofen'); Y = LIKE('Kachelofen', '%ofen');", null, results));
         Assert.Equal(false, results["X"]);
         Assert.Equal(true, results["Y"]);
      }

      [Fact]
      public void AddEntryStoresTheFirstEntryOfTheEmptyInputList()
      {
         // ParserDataObjekt on a Beldadex controller reaches the database, and only the combobox
         // handler is registered.
         var controller = new DbController(new PlattformAdapterBeldadex(), new Part006Host.HostViewGenerator());
         var data = new ParserDataObjekt(controller);
         var holder = new FunctionHolder(data);
         holder.AddHandler(new ComboboxFunctionHandler(data));
         var results = new Dictionary<string, object>();
         try
         {
            // The arguments match the table, column, value and TYP=1 that the count query below
            // checks for exactly one row.
            Assert.True(new ScriptExecuter(data, holder).Execute("X = ADDENTRY('EINGABE', 'WERT', 'Kachelofen', 'TYP=1');", null, results));

            Assert.Equal(true, results["X"]);
            using (var conn = controller.DbConnection.OpenDataConnection())
            using (var trans = conn.GetDataTransaction())
               Assert.Equal(1, System.Convert.ToInt32(trans.ExecuteScalar(new TableDescription("EINGABE") { SqlSelect = "SELECT COUNT(*) FROM EINGABE WHERE WERT = @Wert AND TYP = 1", Parameters = { new SqlParameterData("@Wert", System.Data.DbType.String, "Kachelofen") } })));
         }
         finally
         {
            // Removes every EINGABE row with WERT Kachelofen, not only the one added here.
            using (var conn = controller.DbConnection.OpenDataConnection())
            using (var trans = conn.GetDataTransaction())
               trans.ExecuteCommand(new SqlCommand("DELETE FROM EINGABE WHERE WERT = @Wert") { Parameters = { new SqlParameterData("@Wert", System.Data.DbType.String, "Kachelofen") } });
         }
      }
   }
}
