using System.Collections.Generic;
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

         var ok = new ScriptExecuter(data, holder).Execute(
            "X=0; WHILE(SMALLER(VARIABLE('X'),3)){X=ADD(VARIABLE('X'),1);} " +
            "IF(EQUALS(VARIABLE('X'),3)){Y='drei';} IF(EQUALS(VARIABLE('X'),4)){Z='vier';}", null, results);

         Assert.True(ok);
         Assert.Equal(3.0, results["X"]);
         Assert.Equal("drei", results["Y"]);
         Assert.False(results.ContainsKey("Z"));
      }

      [Fact]
      public void LikeIsFalseForATextWithoutTheCharacterAfterThePercentSign()
      {
         var data = new ParserDataBasis(new Part006Host().Controller);
         var holder = new FunctionHolder(data);
         holder.AddHandler(new BooleanFunctionHandler(data));
         var results = new Dictionary<string, object>();

         Assert.True(new ScriptExecuter(data, holder).Execute("X = LIKE('Kamin', '%ofen'); Y = LIKE('Kachelofen', '%ofen');", null, results));
         Assert.Equal(false, results["X"]);
         Assert.Equal(true, results["Y"]);
      }

      [Fact]
      public void AddEntryStoresTheFirstEntryOfTheEmptyInputList()
      {
         var controller = new DbController(new PlattformAdapterBeldadex(), new Part006Host.HostViewGenerator());
         var data = new ParserDataObjekt(controller);
         var holder = new FunctionHolder(data);
         holder.AddHandler(new ComboboxFunctionHandler(data));
         var results = new Dictionary<string, object>();
         try
         {
            Assert.True(new ScriptExecuter(data, holder).Execute("X = ADDENTRY('EINGABE', 'WERT', 'Kachelofen', 'TYP=1');", null, results));

            Assert.Equal(true, results["X"]);
            using (var conn = controller.DbConnection.OpenDataConnection())
            using (var trans = conn.GetDataTransaction())
               Assert.Equal(1, System.Convert.ToInt32(trans.ExecuteScalar("SELECT COUNT(*) FROM EINGABE WHERE WERT = 'Kachelofen' AND TYP = 1")));
         }
         finally
         {
            using (var conn = controller.DbConnection.OpenDataConnection())
            using (var trans = conn.GetDataTransaction())
               trans.ExecuteCommand(new SqlCommand("DELETE FROM EINGABE WHERE WERT = 'Kachelofen'"));
         }
      }
   }
}
