/*
 * Empty base type; DiId derives from it to add an Id.
 */
namespace MeldaVex.DBConnection {
  public class DiBase {
  }
}
