/*
 * Controller for a database-backed application; it exposes the platform adapter's device info and
 * connection and supplies a DataModulProvider that creates data modules by name.
 */
using LorleVel;
using MeldaVex.DBConnection;

namespace MeldaVex.DBLoader
{
    public class DbController : ControllerBase
    {
        private const int DbFileChangeRequest = 362;

        public DbController(IDbPlattformAdapter pfAdapter, ViewGeneratorBase viewGen)
            : base(pfAdapter, viewGen)
        {
            // A locked database at construction raises DbFileChangeRequest at once;
            // PlattformAdapterDb sends the same code when the connection asks to change its
            // database file.
            if (pfAdapter.DbConn.DataBaseLocked)
            {
                HandleAction(DbFileChangeRequest, null);
            }
        }
        
        /// <summary>
        /// Yields null if the base adapter does not implement IDbPlattformAdapter.
        /// </summary>
        protected new IDbPlattformAdapter PlattformAdapter 
            => base.PlattformAdapter as IDbPlattformAdapter;

        public IDevInfo DevInfo => PlattformAdapter.DevInfo;

        public IDbConnectionModul DbConnection => PlattformAdapter.DbConn;

        public string Objekt { get; set; }

        /// <summary>
        /// Data modules are created by name (DataModulProvider).
        /// </summary>
        protected override IDataModulProvider CreateDataProvider(ControllerBase controllerBase)
        {
            return new DataModulProvider(this);
        }
    }
}
