namespace MeldaVex.DBConnection
{
  /// <summary>
  /// The transaction as handed to a record's post hooks.
  /// </summary>
  public interface IWorkingDataTransaction : IDataTransaction
  {
  }
}
