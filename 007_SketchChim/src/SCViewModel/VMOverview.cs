using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using LorleVel;
using SketchChim.Records;
using SketchChim.SCEngine;
using SketchChim.SCProperties;
using SketchChim.SCViewData;

namespace SketchChim.SCViewModel
{
    /// <summary>
    /// View model of the overview page: the objects of the overview data module on the map, their
    /// property view, and the map's zoom.
    /// </summary>
    public class VMOverview : ISCViewModel, INotifyPropertyChanged
    {
        private ControllerSketchChim ctrl;
        private DataModulOverview dataModul;
        private float zoomFactor = 100f;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The map's zoom in percent; 100 shows it at its own size.
        /// </summary>
        public float ZoomFactor
        {
            get => zoomFactor;
            set
            {
                zoomFactor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ZoomFactor)));
            }
        }

        public SCPropertiesViewData PropView { get; } = new SCPropertiesViewData(PropViewId.PROPERTIES_VIEW);

        public void Init(ControllerBase cont)
        {
            ctrl = (ControllerSketchChim)cont;
        }

        public void SetRecordHolder()
        {
            dataModul = ctrl?.DataProvider.GetDataModul(nameof(DataModulOverview)) as DataModulOverview;
        }

        /// <summary>
        /// Puts the overview's records into its views: the objects of the database, taken into the
        /// overview once.
        /// </summary>
        public void LoadFromFile()
        {
            if (dataModul == null)
                return;
            if (!dataModul.Records.OfType<SCOVObjekt>().Any())
                foreach (var objekt in SketchDataObjekt.Dbrh.Scovos ?? Enumerable.Empty<SCOVObjekt>())
                    dataModul.AddRecord(objekt);
            dataModul.LoadRecordsIntoViews();
        }

        /// <summary>
        /// Looks up the coordinates of every overview object.
        /// </summary>
        public async Task GetOpenStreetMapData()
        {
            if (dataModul == null)
                return;
            foreach (var objekt in dataModul.Records.OfType<SCOVObjekt>().ToList())
                await objekt.GetOpenStreetMapData();
        }

        /// <summary>
        /// A pinch scales the zoom by its factor.
        /// </summary>
        public void Pinch(float newZoom)
        {
            ZoomFactor = ZoomFactor * newZoom;
        }

        public void Reset()
        {
            ZoomFactor = 100f;
        }

        public Task OnReconnect() => Task.CompletedTask;

        public Task OnDisconnect() => Task.CompletedTask;
    }
}
