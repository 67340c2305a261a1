using LorleVel;
using MeldaVex.DBLoader;

namespace SketchChim.SCEngine
{
    /// <summary>
    /// Creates SketchChim's data modules by name: the sketch's DataBaseRecordHolder and the
    /// overview's DataModulOverview; the shared libraries' modules (the form parser's data, the
    /// price calculation ...) as the shared provider finds them.
    /// </summary>
    public class DataModulProviderSketchChim : DataModulProvider
    {
        public DataModulProviderSketchChim(DbController controller) : base(controller)
        {
        }

        public override IDataModul CreateDataModul(string moduleName)
        {
            switch (moduleName)
            {
                case nameof(DataBaseRecordHolder):
                    return new DataBaseRecordHolder(Controller);
                case nameof(DataModulOverview):
                    return new DataModulOverview(Controller);
                default:
                    return base.CreateDataModul(moduleName);
            }
        }
    }
}
