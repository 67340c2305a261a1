/*
 * Handler signature for the BeforeLoad notification, with its sender and message arguments.
 */
namespace MeldaVex.DBConnection
  {
  public delegate void BeforeLoadEventHandler(object sender, BeforeLoadMessageEventArgs e);
  }
