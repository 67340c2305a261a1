namespace MeldaVex.DBConnection
{
    /// <summary>
    /// Builds table layouts from the database schema.
    /// </summary>
    public interface IEntityGenerator
    {
        ISqlGenerator GetSqlGenerator(string tablename);
        void GenerateEntities(string filePath, string configFile);
    }
}
