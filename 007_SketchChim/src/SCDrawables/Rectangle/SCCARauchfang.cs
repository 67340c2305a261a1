using BraneRa;
using Newtonsoft.Json;
using SketchChim.SCProperties;

namespace SketchChim.SCDrawables.Rectangle
{
    /// <summary>
    /// Dummy-Rauchfang, Aussen- und Innen
    /// </summary>
    public class SCCARauchfang : CBaseRect
    {
        #region Private Members
        /// <summary>
        /// Outer wall area, created once in Initialize.
        /// </summary>
        protected SCCAFangAussen fangAussen;
        #endregion

        #region Constructors
        /// <summary>
        /// Json-Konstruktor Default-Wert setzen
        /// </summary>
        [JsonConstructor]
        public SCCARauchfang() { }

        /// <summary>
        /// Standad-Konstruktor
        /// </summary>
        /// <param name="vt">ViewType</param>
        public SCCARauchfang(SCViewData.ViewType vt, ISCBaseDrawableData rectHandler) : base(vt, rectHandler)
        {
           
        }
        #endregion

        /// <summary>
        /// Die Eigenschaft konnte bzw. soll nicht in den SCBaseRect-Konstruktur eingebaut werden, da sonst sofort SetInVisible aktiv wird.
        /// Das darf es noch nicht bzw. wird es nicht wegen des dann noch nicht initialisierten ownders
        /// </summary>
        public override bool MainContainer {
            get{
                return true;
            }
        }

        #region Initialisierung
        /// <summary>
        /// Initialisiert die Außen- (Rahmen) und Innenfläche (Dummyfang) und wird im ISCDrawRecord in CreateDrawablesList aufgerufen.
        /// Durch Initialisieren der Außenfläche wird der geometrische Container festgelegt
        /// </summary>
        /// <param name="owner">Referenz auf den Record</param>
        public override void Initialize(Records.ISCDrawRecord owner = null)
        {
            // Null checks keep repeated calls from adding duplicates. The outer area goes into the
            // drawables before the inner rectangle.
            base.Initialize(owner);
            if (fangAussen == null)
            {
                // Fixed width WALLWIDTH and height 0 with a transparent border. The handler always
                // uses the Aufriss view type, whatever BaseViewType is.
                SCBaseDrawableData outerHandler = new SCBaseDrawableData(Records.SCRauchfangRecord.WALLWIDTH, 0f, SCViewData.ViewType.Aufriss, SCViewData.CLICKTYPE.All, null, PAINT.TRANSPARENT_BORDER, PAINT.FANG_SPECIAL_BRICKWALL_FILL_AUFRISS);
                fangAussen = new SCCAFangAussen(BaseViewType, outerHandler);
                AddToDrawables(fangAussen);
            }
            if (rectangle == null)
            {
                rectangle = new SCRectangle(BaseViewType, GetHandler());
                AddToDrawables(rectangle);
            }
        }
        #endregion

        /// <summary>
        /// Beim Zoomen darf der Aussenbereich nicht abgezeichnet werden.
        /// </summary>
        /// <param name="zoom"></param>
        protected override void ChangeSizesOnZoom(SCViewData.Zoom zoom)
        {
            base.ChangeSizesOnZoom(zoom);
            ISCBaseDrawableData _handler = GetHandler();
            // Zoomed out means below 100 times the window factor. Example: a window factor of 1.5
            // gives a threshold of 150. At zoom 120 the fill is opaque with no border. At zoom 150
            // or more there is a border and the fill has alpha 128.
            if (zoom.ZoomFactor < 100 * zoom.WindowFactor)
            {
                _handler.SetBorderPaint(PAINT.TRANSPARENT_BORDER);
                _handler.GetFillPaint().Color = _handler.GetFillPaint().Color.WithAlpha(255);
            }
            else
            {
                _handler.SetBorderPaint(PAINT.FANG_BORDER_AUFRISS);
                _handler.GetFillPaint().Color = _handler.GetFillPaint().Color.WithAlpha(128);
            }
        }
    }
}
