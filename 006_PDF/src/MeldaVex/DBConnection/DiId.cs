/*
 * Adds a nullable Id, tagged with the attribute's default string database type.
 */
namespace MeldaVex.DBConnection {
  public class DiId : DiBase, IDiID {
    [DbProperty]
    public int? Id { get; set; }
  }
}
