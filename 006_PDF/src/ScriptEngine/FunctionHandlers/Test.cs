  /// <summary>
  /// Test-klasse für Skripts
  /// </summary>

namespace ScriptEngine.FunctionHandlers
{
  /// <summary>
  /// Testklasse
  /// </summary>
  public class Test
  {
    /// <summary>
    /// TestMethode
    /// </summary>
    /// <param name="number">num1</param>
    /// <param name="number2">num2</param>
    /// <returns>Ergebnis</returns>
    public double TestMethod(double number, double number2)
    {
      // Reached as Test.TestMethod(a, b) through SystemFunctionHandler, which passes both
      // arguments as doubles.
      return number * number2;
    }
  }
}
