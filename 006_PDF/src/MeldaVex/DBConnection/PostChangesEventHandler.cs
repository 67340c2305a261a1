namespace MeldaVex.DBConnection
  {
  /// <summary>
  /// Posts one pending record in place of the transaction; returns whether it succeeded.
  /// </summary>
  public delegate bool PostChangesEventHandler(object sender, PostEventArgs<IRecBase> e);
  }
