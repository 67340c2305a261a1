/*
 * Holds the data of one drawable for a single view type: size, starting and standard positions,
 * alignment, click areas, paints and invisibility flags. Most setters compare the new value with
 * the old one and set Changed only on a real difference. Paints are stored by PAINT name, which is
 * serialized, while the paint objects come from the platform adapter through Xamarin.Forms
 * DependencyService and are fetched again lazily. Persisted line width and line color overrides
 * are applied each time the border paint is fetched.
 */
using MDPlattformAdapter;
using Newtonsoft.Json;
using SketchChim.SCViewData;
using LorleVel;
using SKPaint = SkiaSharp.SKPaint;
using SKC = SkiaSharp.SKColor;
using SketchChim.SCProperties;

namespace SketchChim.SCDrawables
{
    public class SCBaseDrawableData : ISCBaseDrawableData
    {
        /// <summary>
        /// Paint objects resolved from the paint names. They are not serialized and are rebuilt on
        /// demand by GetFillPaint and GetBorderPaint.
        /// </summary>
        protected SKPaint fillPaint;
        protected SKPaint borderPaint;

        [JsonProperty]
        private Positioning pos { get; set; }

        /// <summary>
        /// Creates a left/top default alignment when none was loaded.
        /// </summary>
        public Positioning GetPositioning()
        {
            if (pos == null)
            {
                pos = new Positioning()
                {
                    AlignmentX = ALIGNMENTX.LEFT,
                    AlignmentY = ALIGNMENTY.TOP,
                    FromOwnerX = ALIGNMENTX.LEFT,
                    FromOwnerY = ALIGNMENTY.TOP
                };
            }
            return pos;
        }

        /// <summary>
        /// Not serialized. The setters here only ever set it to true.
        /// </summary>
        [JsonIgnore]
        public bool Changed { get; set; }

        [JsonProperty]
        private SCSize size { get; set; }

        /// <summary>
        /// Writes into the existing Size object instead of replacing it. The comparison is exact,
        /// unlike width.
        /// </summary>
        protected float height
        {
            get
            {
                return Size.Height;
            }
            set
            {
                bool changed = Size.Height != value;
                Size.Height = value;
                if (changed)
                {
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// Created lazily as 0 by 0, so Size.Width and Size.Height never hit a null.
        /// </summary>
        protected SCSize Size
        {
            get
            {
                if (size == null)
                {
                    size = new SCSize(0, 0);
                }
                return size;
            }
            set
            {
                // Compares using SCSize's != operator.
                bool changed = size != value;
                size = value;
                if (changed)
                {
                    Changed = true;
                }
            }
        }

        [JsonProperty]
        private bool invisible { get; set; }

        [JsonProperty]
        private bool invisibleFromZoom { get; set; }

        /// <summary>
        /// Either manual or zoom-driven invisibility hides the drawable.
        /// </summary>
        public bool IsInvisible()
        {
            return invisible || invisibleFromZoom;
        }

        /// <summary>
        /// The two flags are independent, so clearing one leaves the drawable hidden while the
        /// other is set.
        /// </summary>
        public void SetInvisible(bool val, INVISIBILITY_TYPE invType = INVISIBILITY_TYPE.DEFAULT)
        {
            switch (invType) {
                case INVISIBILITY_TYPE.DEFAULT:
                    SetDefaultInvisible(val);
                    break;
                case INVISIBILITY_TYPE.FROMZOOM:
                    SetInvisibleFromZoom(val);
                    break;
                // ALL sets both flags to the same value.
                case INVISIBILITY_TYPE.ALL:
                    SetInvisibleFromZoom(val);
                    SetDefaultInvisible(val);
                    break;
                // Unknown types are treated as DEFAULT.
                default:
                    SetDefaultInvisible(val);
                    break;
            }
        }

        protected void SetDefaultInvisible(bool val)
        {
            var oldSetting = invisible;
            invisible = val;
            if (oldSetting != val)
            {
                Changed = true;
            }
        }

        public bool GetInvisibleFromZoom()
        {
            return invisibleFromZoom;
        }

        public void SetInvisibleFromZoom(bool val)
        {
            var oldSetting = invisibleFromZoom;
            invisibleFromZoom = val;
            if (oldSetting != val)
            {
                Changed = true;
            }
        }

        protected float width
        {
            get
            {
                return Size.Width;
            }
            set
            {
                // Differences below 0.01 are stored but do not count as a change. For example, 10
                // to 10.005 updates the width without setting Changed.
                bool changed = !MhFunctions.NearlyEquals(Size.Width, value, 0.01f);
                Size.Width = value;
                if (changed)
                {
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// The view this data belongs to; GetVt returns it for handler lookups in the drawable.
        /// </summary>
        [JsonProperty]
        private SCViewData.ViewType viewType{ get; set; }

        /// <summary>
        /// Click flags used by the drawable's GetsClicked for normal selection.
        /// </summary>
        [JsonProperty]
        private CLICKTYPE selectionArea { get; set; }

        protected CLICKTYPE SelectionArea
        {
            get
            {
                return selectionArea;
            }
            set
            {
                bool changed = selectionArea != value;
                selectionArea = value;
                if (changed)
                {
                    Changed = true;
                }
            }
        }

        [JsonProperty]
        private CLICKTYPE dragAndDropArea { get; set; }

        protected CLICKTYPE DragAndDropArea
        {
            get
            {
                return dragAndDropArea;
            }
            set
            {
                bool changed = dragAndDropArea != value;
                dragAndDropArea = value;
                if (changed)
                {
                    Changed = true;
                }
            }
        }

        [JsonProperty]
        private PAINT borderPaintName { get; set; }

        [JsonProperty]
        private PAINT fillPaintName { get; set; }

        protected PAINT BorderPaintName
        {
            get
            {
                return borderPaintName;
            }
            set
            {
                bool changed = borderPaintName != value;

                // Fetches a fresh paint for the name. It is null when no platform adapter is
                // registered.
                borderPaint = Xamarin.Forms.DependencyService.Get<ISCPlatformAdapter>()?.GetPaint(value);

                // The persisted line width and color are applied after fetching, so custom line
                // settings survive every re-resolve of the paint.
                if (LineWidth.HasValue)
                {
                    borderPaint.StrokeWidth = (float)LineWidth;
                }
                if (LineColor != null)
                {
                    borderPaint.Color = SKC.Parse(LineColor);
                }

                borderPaintName = value;
                if (changed)
                {
                    Changed = true;
                }
            }
        }

        protected PAINT FillPaintName
        {
            get
            {
                return fillPaintName;
            }
            set
            {
                bool changed = fillPaintName != value;

                // Unlike the border paint, no line overrides apply to the fill paint.
                fillPaint = Xamarin.Forms.DependencyService.Get<ISCPlatformAdapter>()?.GetPaint(value);

                fillPaintName = value;
                if (changed)
                {
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// Stores the paint directly, without an adapter lookup, without line overrides and without
        /// setting Changed.
        /// </summary>
        public virtual void SetSpecialPaint(SpecialSKPaint paint, bool border)
        {
            if (paint == null)
                return;

            if (border)
            {
                borderPaintName = paint.Identifier;
                borderPaint = paint;
            }
            else
            {
                fillPaintName = paint.Identifier;
                fillPaint = paint;
            }
        }

        /// <summary>
        /// Sets which kind of paint will be used to fill the drawable.
        /// </summary>
        public void SetFillPaint(PAINT fillPaintName)
        {
            FillPaintName = fillPaintName;
        }

        /// <summary>
        /// Sets which kind of paint will be used to draw the border of the drawable.
        /// </summary>
        public void SetBorderPaint(PAINT borderPaintName)
        {
            BorderPaintName = borderPaintName;
        }

        /// <summary>
        /// Sets the width of the drawable.
        /// </summary>
        public void SetWidth(float width)
        {
            this.width = width;
        }

        /// <summary>
        /// Sets the height of the drawable.
        /// </summary>
        public void SetHeight(float height)
        {
            this.height = height;
        }

        /// <summary>
        /// Returns the paint thats used to fill this drawable.
        /// </summary>
        public SKPaint GetFillPaint()
        {
            // Resolves the fill paint lazily by assigning the name to itself. This runs the
            // setter's lookup without flagging a change. TEMP names are not resolved.
            if (fillPaint == null && Xamarin.Forms.DependencyService.Get<ISCPlatformAdapter>() != null)
            {
                if (FillPaintName != PAINT.TEMP)
                {
                    FillPaintName = FillPaintName;
                }
            }
            return fillPaint;
        }

        /// <summary>
        /// Returns the paind that is used to draw this drawables border.
        /// </summary>
        public SKPaint GetBorderPaint()
        {
            // Same lazy self-assignment as GetFillPaint, but it also applies to TEMP and reapplies
            // line overrides.
            if (borderPaint == null && Xamarin.Forms.DependencyService.Get<ISCPlatformAdapter>() != null)
            {
                BorderPaintName = BorderPaintName;
            }
            return borderPaint;
        }

        /// <summary>
        /// Reads borderPaint directly, so the paint must already have been resolved by a setter or
        /// GetBorderPaint.
        /// </summary>
        public float GetLineWidth()
        {
            return borderPaint.StrokeWidth;
        }

        /// <summary>
        /// The width is also stored in LineWidth, so the next re-resolve of the border paint keeps
        /// it.
        /// </summary>
        public void SetLineWidth(float size)
        {
            LineWidth = size;
            borderPaint.StrokeWidth = size;
        }

        public SKC GetLineColor()
        {
            return borderPaint.Color;
        }

        public void SetLineColor(SKC color)
        {
            // Stored as the color's string form, which the BorderPaintName setter parses back.
            LineColor = color.ToString();
            borderPaint.Color = color;
        }

        /// <summary>
        /// Optional overrides persisted with the data and applied over the named border paint.
        /// </summary>
        [JsonProperty]
        protected float? LineWidth { get; set; }

        [JsonProperty]
        protected string LineColor { get; set; }

        /// <summary>
        /// Returns the width of the drawable.
        /// </summary>
        public float GetWidth()
        {
            return width;
        }

        /// <summary>
        /// Returns the height of the drawable.
        /// </summary>
        public float GetHeight()
        {
            return height;
        }

        /// <summary>
        /// The searched ID for the fill paint object that is used to fill the drawable.
        /// </summary>
        public PAINT GetFillPaintName()
        {
            return FillPaintName;
        }

        /// <summary>
        /// The searched ID for the border paint object that is used to draw the border of this drawable.
        /// </summary>
        public PAINT GetBorderPaintName()
        {
            return BorderPaintName;
        }

        /// <summary>
        /// Returns the size of this drawable.
        /// </summary>
        public SCSize GetSize()
        {
            return Size;
        }

        /// <summary>
        /// Sets the type of clicking area to this drawable.
        /// </summary>
        public void SetSelectionArea(CLICKTYPE ctype)
        {
            SelectionArea = ctype;
        }

        /// <summary>
        /// Returns the clickable area of this drawable.
        /// </summary>
        public CLICKTYPE GetSelectionArea()
        {
            return SelectionArea;
        }

        // Sets the clickable area for drag & drop
        public void SetDragDropArea(CLICKTYPE ctype)
        {
            DragAndDropArea = ctype;
        }

        // Gets the clickable area for drag & drop
        public CLICKTYPE GetDragDropArea()
        {
            return DragAndDropArea;
        }

        /// <summary>
        /// Sets the size of this drawable.
        /// </summary>
        public void SetSize(SCSize size)
        {
            Size = size;
        }

        /// <summary>
        /// Sets the starting point of this drawable, its primary coordinates.
        /// </summary>
        public void SetStartingPosition(SCPoint p)
        {
            StartingPosition = p;
        }

        /// <summary>
        /// Returns the starting point of this drawable, its primary coordinates.
        /// </summary>
        public SCPoint GetStartingPosition()
        {
            return StartingPosition;
        }

        /// <summary>
        /// A second point kept apart from the starting position. Its setters do not set Changed,
        /// and GetStandardPosition may return null.
        /// </summary>
        [JsonProperty]
        private SCPoint standardPosition { get; set; }

        public SCPoint GetStandardPosition()
        {
            return standardPosition;
        }

        // Returns the X of the starting point
        public float GetStartingX()
        {
            return startingX;
        }

        // Returns the Y of the starting point
        public float GetStartingY()
        {
            return startingY;
        }

        // Sets the X of the starting point
        public void SetStartingX(float x)
        {
            startingX = x;
        }

        /// <summary>
        /// Creates the point at 0,0 the first time either coordinate is set.
        /// </summary>
        public void SetStandardX(float x)
        {
            if (standardPosition == null)
            {
                standardPosition = new SCPoint(0, 0);
            }
            standardPosition.X = x;
        }

        public void SetStandardY(float y)
        {
            if (standardPosition == null)
            {
                standardPosition = new SCPoint(0, 0);
            }
            standardPosition.Y = y;
        }

        // Sets the Y of the starting point
        public void SetStartingY(float y)
        {
            startingY = y;
        }

        public ViewType GetVt()
        {
            return viewType;
        }

        /// <summary>
        /// Edits the starting point in place with the same 0.01 tolerance as width.
        /// </summary>
        protected float startingX
        {
            get
            {
                return StartingPosition.X;
            }
            set
            {
                bool changed = !MhFunctions.NearlyEquals(StartingPosition.X, value, 0.01f);
                StartingPosition.X = value;
                if (changed)
                {
                    Changed = true;
                }
            }
        }

        protected float startingY
        {
            get
            {
                return StartingPosition.Y;
            }
            set
            {
                bool changed = !MhFunctions.NearlyEquals(StartingPosition.Y, value, 0.01f);
                StartingPosition.Y = value;
                if (changed)
                {
                    Changed = true;
                }
            }
        }

        [JsonProperty]
        private SCPoint startingPosition { get; set; }

        /// <summary>
        /// Created lazily at 0,0.
        /// </summary>
        protected SCPoint StartingPosition
        {
            get
            {
                if (startingPosition == null)
                {
                    startingPosition = new SCPoint(0, 0);
                }
                return startingPosition;
            }
            set
            {
                // Compares against the getter, so assigning null is compared with a newly created
                // 0,0 point.
                bool changed = StartingPosition != value;
                startingPosition = value;
                if (changed)
                {
                    Changed = true;
                }
            }
        }

        [JsonConstructor]
        public SCBaseDrawableData()
        {

        }

        /// <summary>
        /// Main constructor; optional paint names and alignment fall back to defaults when not
        /// given.
        /// </summary>
        public SCBaseDrawableData(float width, float height, SCViewData.ViewType vt, CLICKTYPE ctype,
            CLICKTYPE? dragdroptype = null, PAINT? fillPaintName = null, PAINT? borderPaintName = null, Positioning pos = null)
        {
            viewType = vt;
            this.width = width;
            this.height = height;
            SelectionArea = ctype;
            // Without a separate drag-and-drop type, drag-and-drop uses the selection area.
            DragAndDropArea = !dragdroptype.HasValue ? ctype : (CLICKTYPE)dragdroptype;
            if (fillPaintName.HasValue)
            {
                FillPaintName = (PAINT)fillPaintName;
            }
            if (borderPaintName.HasValue)
            {
                BorderPaintName = (PAINT)borderPaintName;
            }
            if (pos != null)
            {
                this.pos = pos;
            }
            else
            {
                this.pos = new Positioning()
                {
                    AlignmentX = ALIGNMENTX.LEFT,
                    AlignmentY = ALIGNMENTY.TOP,
                    FromOwnerX = ALIGNMENTX.LEFT,
                    FromOwnerY = ALIGNMENTY.TOP
                };
            }

            // New data always starts flagged as changed, whatever the setters above reported.
            Changed = true;
        }

        /// <summary>
        /// Copy constructor for the data of one view. Invisibility flags and the standard position
        /// are not copied.
        /// </summary>
        public SCBaseDrawableData(SCBaseDrawableData copy)
        {
            width = copy.width;
            height = copy.height;
            viewType = copy.viewType;
            FillPaintName = copy.FillPaintName;
            // The line overrides are copied before BorderPaintName so the fresh border paint
            // lookup applies them.
            LineWidth = copy.LineWidth;
            LineColor = copy.LineColor;
            BorderPaintName = copy.BorderPaintName;
            SelectionArea = copy.SelectionArea;
            DragAndDropArea = copy.DragAndDropArea;
            // The Positioning object is shared with the source, while the starting point is copied
            // into a new SCPoint.
            pos = copy.pos;
            StartingPosition = new SCPoint(copy.StartingPosition.X, copy.StartingPosition.Y);
            // Assigned last because the setters above set Changed to true.
            Changed = copy.Changed;
        }
    }
}
