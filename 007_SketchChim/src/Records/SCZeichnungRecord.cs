/*
 * Keeps a drawn path tied to a single view type, actualVT, which is set at construction and picks
 * the ViewProperty whose container holds the path. Initialize creates an SCPathDrawableData
 * handler and an SCCZeichnung container when none exists yet. Later Value changes to line width or
 * colour are pushed into that handler, and both views are then flagged for reconstruction. While
 * InBearbeitung is set, reconstruction in either view copies the marker path from an
 * ISCMAddRecordPath menu into the container.
 */
using SketchChim.SCDrawables;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using System.Collections.Generic;
using SketchChim.Menus;
using SketchChim.SCDrawables.Paths;
using Newtonsoft.Json;
using System;
using System.Linq;
using SkiaSharp;
using SketchChim.Records.Dummies;
using SCColor = SketchChim.SCProperties.Color.SCColor;

namespace SketchChim.Records
{
    /// <summary>
    /// This class represents a line in the grundriss and all of its functionality
    /// </summary>
    public class SCZeichnungRecord : SCBaseDrawRecord
    {
        [JsonProperty] private ViewType actualVT { get; set; }
        /// <summary>
        /// FirstOrDefault gives null when no ViewProperty matches actualVT, and then container is
        /// null too.
        /// </summary>
        private ViewProperty actualVP => ViewProperties.FirstOrDefault(x => x.VType == actualVT);
        private SCCZeichnung container => (SCCZeichnung)actualVP?.GetContainer();
        [JsonProperty]
        private ISCPathDrawableData handler;

        /// <summary>
        /// Reconstructs the SCZeichnungRecord on edit after adding the menu
        /// </summary>
        /// <param name="selectedMenu"></param>
        private void Reconstruct(ISCVisibleMenu selectedMenu)
        {
            // Other menu kinds are ignored, so reconstruction only acts on menus that carry a path
            // of markers.
            if (!(selectedMenu is ISCMAddRecordPath)) return;
            ISCMAddRecordPath menu = (ISCMAddRecordPath)selectedMenu;

            if (menu?.Markers != null)
            {
                // GetPath also returns a marker through the out parameter, but only the path is
                // used here.
                container.SetPath(menu.Markers.GetPath(out var marker));
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            // An existing container is kept, so a second Initialize call does not replace it or
            // its handler.
            if (actualVP != null && actualVP.GetContainer() == null)
            {
                handler = new SCPathDrawableData(actualVT, PAINT.ZEICHNUNG_BORDER, CLICKTYPE.Border);
                // The same handler object goes into the container, which lets OnPropertyChanged
                // restyle the drawn path through the handler field.
                actualVP.SetContainer(new SCCZeichnung(actualVT, handler) { ClickMarkerContainer = true }, this);
            }
        }

        protected override void ReconstructAufriss(ISCVisibleMenu selectedMenu)
        {
            if (InBearbeitung) Reconstruct(selectedMenu);
        }

        protected override void ReconstructGrundriss(ISCVisibleMenu selectedMenu)
        {
            if (InBearbeitung) Reconstruct(selectedMenu);
        }

        protected override void OnPropertyChanged(SCProperty prop, string propname)
        {
            try
            {
                if (propname == "Value")
                {
                    // Names are compared in upper case, so any casing of the property name
                    // matches. A Value that is not a float makes the cast throw, and the catch
                    // below handles it.
                    if (prop.Name.ToString().ToUpper() == "LINIENSTÄRKE") handler?.SetLineWidth((float)prop.Value);

                    if (prop.Name.ToString().ToUpper() == "LINIENFARBE") handler?.SetLineColor(((SCColor)prop.Value).GetSKColor());

                    // Both views are flagged whatever actualVT is, and this happens for every
                    // Value change, not just width or colour.
                    AufrissVP.ReconstructRequested = true;
                    GrundrissVP.ReconstructRequested = true;
                }
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so base.OnPropertyChanged still runs.
                BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e);
            }
            base.OnPropertyChanged(prop, propname);
        }

        [JsonConstructor]
        public SCZeichnungRecord() { }

        /// <summary>
        /// actualVT is fixed here. The JSON constructor leaves it to be filled from its serialized
        /// JsonProperty.
        /// </summary>
        public SCZeichnungRecord(ViewType vt) : base(SCDummyZeichnungRecord.VIEWPROPERTIES)
        {
            actualVT = vt;
        }

        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_ZEICHNUNG;
        }

        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_ZEICHNUNG;
        }

        public override string GetMeaningfulName()
        {
            return SCDummyZeichnungRecord.MEANINGFULNAME;
        }

        public void SetPath(List<SCPoint> points)
        {
            container.SetPath(points);
        }

        public override string GetMeaningfulArtikel()
        {
            return "die";
        }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return SCDummyZeichnungRecord.MENUID;
        }
    }
}
