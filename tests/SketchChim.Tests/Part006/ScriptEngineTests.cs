using System.Collections.Generic;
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
   }
}
