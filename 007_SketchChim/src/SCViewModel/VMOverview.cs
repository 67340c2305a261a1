using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BraneRa;
using LorleVel;
using SketchChim.Menus;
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

        public SCPropertiesViewData PropView { get; } = new SCPropertiesViewData(PropViewId.PROPERTIES_GENERAL);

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
        /// The overview's view data: its menu (heat map, symbol map) and the records the map shows.
        /// </summary>
        public SCOverViewData OverviewData => dataModul?.ViewDatas.OfType<SCOverViewData>().FirstOrDefault();

        /// <summary>
        /// A template of the overview's menu switches the map to its visualization, whose
        /// properties (the search) the property view then shows.
        /// </summary>
        public void TemplateAction(SCMAddRecord template)
        {
            var scov = OverviewData;
            if (scov == null)
                return;
            SCVBaseView visualization = template.ActionId == MENUACTIONID.SWITCH_HEATMAP ? new SCVHeatmap() : new SCVSymbolMap();
            visualization.InitProperties();
            visualization.ViewChanged(ViewType.Überblick, null);
            scov.currentVisualization = visualization;
            PropView.RefreshConfiguration(SketchDataObjekt.Dbrh.scpc);
            PropView.ShowSelected(visualization);
        }

        /// <summary>
        /// A button of the property view runs its function on the visualization.
        /// </summary>
        public Task<bool> ButtonFunction(SCProperty dataContext)
        {
            return Task.FromResult(OverviewData?.currentVisualization?.ButtonFunction(dataContext) ?? false);
        }

        /// <summary>
        /// Searches the database with the visualization's settings and hands the records found to
        /// the map: the heat map's data points or the symbol map's markers. A time lapse shows its
        /// steps from Min to Max one after another, each for its seconds.
        /// </summary>
        public async Task SearchDB()
        {
            try
            {
                var scov = OverviewData;
                var visualization = scov?.currentVisualization;
                if (visualization == null)
                    return;
                bool running = true;
                int steps = 1;
                if (visualization.GetProperty("TimeXXXIntervall")?.Value is float intervall && intervall > 0)
                    steps = (int)(((float)visualization.GetProperty("TimeXXXMax").Value - (float)visualization.GetProperty("TimeXXXMin").Value) / intervall) + 1;
                foreach (var step in visualization.Search(ref running, scov, steps).Values)
                {
                    scov.RemoveAllMarkers();
                    scov.ShownRecords = step;
                    if (visualization is SCVHeatmap)
                        scov.RefreshDataSet();
                    else
                        scov.RefreshMarkers();
                    scov.NewStatus(step.Count + " Einträge", step.Count > 0);
                    if (steps > 1)
                        await Task.Delay(TimeSpan.FromSeconds((float)visualization.GetProperty("TimeXXXSeconds").Value));
                }
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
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
