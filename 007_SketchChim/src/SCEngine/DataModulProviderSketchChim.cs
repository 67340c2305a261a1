using LorleVel;
using MeldaVex.DBLoader;

namespace SketchChim.SCEngine
{
    /// <summary>
    /// Creates SketchChim's data modules by name: the sketch's DataBaseRecordHolder and the
    /// overview's DataModulOverview.
    /// </summary>
    public class DataModulProviderSketchChim : DataModulProviderBase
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
                    return null;
            }
        }
    }
}
