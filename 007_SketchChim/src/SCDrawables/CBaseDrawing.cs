/*
 * Maps each PAINT value to a newly built SkiaSharp paint and defines small serializable geometry
 * types used by the drawables. SCPaint.GetPaint is a single if/else chain, so the first matching
 * branch decides the paint and unmatched values yield null. SCPoint holds a coordinate and pushes
 * a Notify to every registered ISCPropertyHolder whenever X or Y is assigned through its
 * properties. Its listener list is persisted by Json. SCSize is a plain width/height pair.
 * SpecialSKPaint copies a chosen set of settings from an existing paint and tags the copy with the
 * PAINT value it was built for.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BraneRa;
using Newtonsoft.Json;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SkiaSharp;
using SketchChim.Records;

namespace SketchChim.SCDrawables
{
    public static class SCPaint
    {
        /// <summary>
        /// Each non-null branch constructs a new SKPaint, so every call hands the caller a separate
        /// disposable object. PAINT.NONE and any value not listed here return null, so callers must
        /// check for null before drawing with the result.
        /// </summary>
        public static SKPaint GetPaint(PAINT paint)
        {
            if (paint == PAINT.GEBAEUDE_BORDER_GRUNDRISS)
            {
                SKPaint p = new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Orange, StrokeWidth = 30 };
                // The join is set by parsing the SKStrokeJoin member name; if the parse failed,
                // TryParse would leave the default value. Miter gives sharp corners on this
                // 30-wide outline, and other branches use the same pattern with "Round".
                Enum.TryParse("Miter", out SKStrokeJoin join);
                p.StrokeJoin = join;
                return p;
            }
            else if (paint == PAINT.GEBAEUDE_BORDER_GRUNDRISSEXPORT)
            {
                SKPaint p = new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Black, StrokeWidth = 30 };
                Enum.TryParse("Miter", out SKStrokeJoin join);
                p.StrokeJoin = join;
                return p;
            }
            else if (paint == PAINT.GEBAEUDE_DRAWING_BORDER_GRUNDRISS)
            {
                SKPaint p = new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.DarkViolet, StrokeWidth = 30f };
                Enum.TryParse("Miter", out SKStrokeJoin join);
                p.StrokeJoin = join;
                return p;
            }
            else if (paint == PAINT.ZEICHNUNG_BORDER)
            {
                SKPaint p = new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Black, StrokeWidth = 15f };
                Enum.TryParse("Round", out SKStrokeJoin join);
                p.StrokeJoin = join;
                return p;
            }
            else if (paint == PAINT.GEBAEUDE_WHITE_FILL_GRUNDRISS)
            {
                return new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.White };
            }
            else if (paint == PAINT.GEBAEUDE_TRANSPARENT_FILL_GRUNDRISS)
            {
                // WithAlpha takes 0–255, so 80 is about 31% opaque white and lets the drawing
                // beneath show through; the next branch's 64 is 25%.
                return new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.White.WithAlpha(80) };
            }
            else if (paint == PAINT.GEBAEUDE_DRAWING_FILL_GRUNDRISS)
            {
                return new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.White.WithAlpha(64) };
            }
            else if (paint == PAINT.FANG_DUMMY_BRICKWALL_FILL_AUFRISS)
            {
                // Uses stroke style with the same colour and width as FANG_BORDER_AUFRISS, so both
                // entries draw identically.
                return new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.LightGray, StrokeWidth = 30f };
            }
            else if (paint == PAINT.FANG_BORDER_AUFRISS)
            {
                return new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.LightGray, StrokeWidth = 30f };
            }
            else if (paint == PAINT.FANG_EMPTY_FILL_AUFRISS)
            {
                // Darken keeps the darker of source and destination per channel, so these fills
                // never lighten what is already drawn. The coloured variants below use alpha 128,
                // about 50% opacity.
                return new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.Gray, BlendMode = SKBlendMode.Darken, StrokeWidth = 0 };
            }
            else if (paint == PAINT.FANG_FEST_FILL_AUFRISS)
            {
                return new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.Red.WithAlpha(128), BlendMode = SKBlendMode.Darken, StrokeWidth = 0 };
            }
            else if (paint == PAINT.FANG_GAS_FILL_AUFRISS)
            {
                return new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.Yellow.WithAlpha(128), BlendMode = SKBlendMode.Darken, StrokeWidth = 0 };
            }
            else if (paint == PAINT.FANG_OEL_FILL_AUFRISS)
            {
                return new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.Green.WithAlpha(128), BlendMode = SKBlendMode.Darken, StrokeWidth = 0 };
            }
            else if (paint == PAINT.VERBINDUNGSSTUECK_BORDER_AUFRISS)
            {
                // Connector borders are 15 wide, half the 30 of the fills' borders, and use the
                // same red/yellow/green at alpha 128 as the matching FANG fills.
                return new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.White.WithAlpha(128), BlendMode = SKBlendMode.Darken, StrokeWidth = 15f };
            }
            else if (paint == PAINT.VERBINDUNGSSTUECK_FEST_BORDER_AUFRISS)
            {
                return new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Red.WithAlpha(128), BlendMode = SKBlendMode.Darken, StrokeWidth = 15f };
            }
            else if (paint == PAINT.VERBINDUNGSSTUECK_GAS_BORDER_AUFRISS)
            {
                return new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Yellow.WithAlpha(128), BlendMode = SKBlendMode.Darken, StrokeWidth = 15f };
            }
            else if (paint == PAINT.VERBINDUNGSSTUECK_OEL_BORDER_AUFRISS)
            {
                return new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Green.WithAlpha(128), BlendMode = SKBlendMode.Darken, StrokeWidth = 15f };
            }
            else if (paint == PAINT.STREET_BORDER_GRUNDRISS)
            {
                // At 60 wide the street outline is twice the 30-wide building outline, and Round
                // joins soften its corners.
                SKPaint p = new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.LightGray, StrokeWidth = 60f };
                Enum.TryParse("Round", out SKStrokeJoin join);
                p.StrokeJoin = join;
                return p;
            }
            else if (paint == PAINT.STOCKWERK_BORDER_AUFRISS)
            {
                return new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Orange, StrokeWidth = 30f };
            }
            else if (paint == PAINT.STOCKWERK_DACH_BORDER_AUFRISS)
            {
                SKPaint p = new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.DarkRed, StrokeWidth = 25f };
                Enum.TryParse("Round", out SKStrokeJoin join);
                p.StrokeJoin = join;
                return p;
            }
            else if (paint == PAINT.STOCKWERK_FILL_AUFRISS)
            {
                return new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.AliceBlue, StrokeWidth = 30f };
            }
            else if (paint == PAINT.STOCKWERK_KELLER_FILL_AUFRISS)
            {
                // Alpha 225 of 255 is about 88% opaque white.
                return new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.White.WithAlpha(225), StrokeWidth = 30f };
            }
            else if (paint == PAINT.STOCKWERK_FLACHDACH_FILL_AUFRISS)
            {
                return new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.LightGray };
            }
            else if (paint == PAINT.RIDGE_BORDER_GRUNDRISS)
            {
                float[] intervals = { 5, 5 };
                // Intervals {5, 5} give 5 units drawn and 5 skipped, a period of 10; phase 30 is
                // three whole periods, so the dash starts exactly as with phase 0.
                SKPaint p = new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Gray, PathEffect = SKPathEffect.CreateDash(intervals, 30), StrokeWidth = 8f };
                Enum.TryParse("Miter", out SKStrokeJoin join);
                p.StrokeJoin = join;
                return p;
            }
            else if (paint == PAINT.ENTRY_BORDER_GRUNDRISS)
            {
                SKPaint p = new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Red, StrokeWidth = 20f };
                Enum.TryParse("Round", out SKStrokeJoin join);
                p.StrokeJoin = join;
                return p;
            }
            else if (paint == PAINT.CLICKMARKER_BORDER_GRUNDRISS)
            {
                // Same settings as ENTRY_BORDER_GRUNDRISS, so both draw identically.
                SKPaint p = new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Red, StrokeWidth = 20f };
                Enum.TryParse("Round", out SKStrokeJoin join);
                p.StrokeJoin = join;
                return p;
            }
            else if (paint == PAINT.CLICKMARKER_ECKE_GRUNDRISS)
            {
                SKPaint p = new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.DarkBlue, StrokeWidth = 20f };
                Enum.TryParse("Round", out SKStrokeJoin join);
                p.StrokeJoin = join;
                return p;
            }
            else if (paint == PAINT.RAUCHFANGGRUPPE_BORDER_GRUNDRISS)
            {
                return new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Black, StrokeWidth = 10f };
            }
            else if (paint == PAINT.RAUCHFANGGRUPPE_FILL_GRUNDRISS)
            {
                return new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.LightGray };
            }
            else if (paint == PAINT.FOTO_FILL)
            {
                return new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.LightGray };
            }
            else if (paint == PAINT.FOTO_BORDER)
            {
                return new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Brown, StrokeWidth = 10f };
            }
            else if (paint == PAINT.DACHLUKE_BORDER_GRUNDRISS)
            {
                return new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Blue, StrokeWidth = 5f };
            }
            else if (paint == PAINT.FANG_SCHALUNG_BORDER_AUFRISS)
            {
                return new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Black, StrokeWidth = 5f };
            }
            else if (paint == PAINT.NORTH_N_TEXT_GRUNDRISS)
            {
                // StrokeAndFill both fills the glyphs and outlines them with the 0.3 stroke.
                return new SKPaint() { Style = SKPaintStyle.StrokeAndFill, Color = SKColors.Black, TextSize = 0.3F, StrokeWidth = 0.3f };
            }
            else if (paint == PAINT.NORTH_RING_BORDER_GRUNDRISS)
            {
                return new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Blue, StrokeWidth = 0.5f };
            }
            else if (paint == PAINT.TEXT)
            {
                // Stroke style draws glyph outlines only; FILL_TEXT below fills them instead, at
                // the same size 16.
                return new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Black, TextSize = 16f, StrokeWidth = 3f };
            }
            else if (paint == PAINT.FILL_TEXT)
            {
                return new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.Black, TextSize = 16F };
            }
            else if (paint == PAINT.BIGGER_TEXT)
            {
                return new SKPaint() { Style = SKPaintStyle.StrokeAndFill, Color = SKColors.Black, TextSize = 50F, StrokeWidth = 3f };
            }
            else if (paint == PAINT.NONE)
            {
                // NONE deliberately produces no paint; callers receive null.
                return null;
            }
            else if (paint == PAINT.TRANSPARENT_BORDER)
            {
                return new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Transparent, StrokeWidth = 30 };
            }
            else if (paint == PAINT.FANG_BORDER_GRUNDRISS)
            {
                // No Style is set, so SKPaint's default Fill applies; with a transparent colour
                // nothing visible is drawn.
                return new SKPaint() { Color = SKColors.Transparent, StrokeWidth = 5 };
            }
            else if (paint == PAINT.TRANSPARENT_FILL)
            {
                return new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.Transparent };
            }
            else if (paint == PAINT.GEBAEUDE_BORDER_AUFRISS)
            {
                return new SKPaint() { Style = SKPaintStyle.Stroke, StrokeWidth = 40f, Color = SKColors.White.WithAlpha(96) };
            }
            else
            {
                // Any PAINT value not handled above falls through to null, the same result as
                // NONE.
                return null;
            }            
        }
    }

    /// <summary>
    /// Coordinate holder that notifies observers on change. HasValue marks whether the point was
    /// given real coordinates.
    /// </summary>
    public class SCPoint:ISCNotifier
    {
        /// <summary>
        /// Kept private and marked JsonProperty, so the observer list is serialized with the point.
        /// </summary>
        [JsonProperty]
        private List<ISCPropertyHolder> listeners;
        /// <summary>
        /// Creates the list on first access, so a point whose list came back null, for example from
        /// Json, can still take listeners.
        /// </summary>
        protected List<ISCPropertyHolder> Listeners
        {
            get
            {
                if(listeners == null)
                {
                    listeners = new List<ISCPropertyHolder>();
                }
                return listeners;
            }
        }

        public PAINT Color{ get; set; }
        /// <summary>
        /// Assigning through the property notifies listeners. Constructors write the field
        /// directly, so building a point sends no notification.
        /// </summary>
        public float X { get => x; set
            {
                this.x = value;
                NotifyListeners();
            }
        }
        public float Y { get => y;
            set
            {
                this.y = value;
                NotifyListeners();
            }
        }
        /// <summary>
        /// Passes the point itself to each listener. A listener that adds or removes listeners
        /// during Notify changes the list mid-enumeration, which List rejects with an exception.
        /// </summary>
        private void NotifyListeners()
        {
            foreach(ISCPropertyHolder p in Listeners)
            {
                p.Notify(this);
            }
        }
        /// <summary>
        /// Duplicates are not checked: adding the same listener twice notifies it twice, and each
        /// RemoveListener call removes only one occurrence.
        /// </summary>
        public void AddListener(ISCPropertyHolder listener)
        {
            Listeners.Add(listener);
        }
        public void RemoveListener(ISCPropertyHolder listener)
        {
            Listeners.Remove(listener);
        }

        private float x, y;
        /// <summary>
        /// Set only by constructors given coordinates or by the HasValue setter. Changing X or Y
        /// does not touch it.
        /// </summary>
        private bool hasValue;
        public bool HasValue { get => this.hasValue;
            set
            {
                this.hasValue = value;
            }
        }

        /// <summary>
        /// Leaves x, y at 0 and HasValue false; Json then fills the public properties.
        /// </summary>
        [JsonConstructor]public SCPoint() { }
        public SCPoint(SKPoint point, PAINT color)
        {
            this.x = point.X;
            this.y = point.Y;
            this.hasValue = true;
            this.Color = color;
        }
        /// <summary>
        /// Both null and SKPoint.Empty leave HasValue false. Empty is (0,0), so a real point at the
        /// origin is also treated as having no value.
        /// </summary>
        public SCPoint(SKPoint? point)
        {
            if(point != null)
            {
                if (point != SKPoint.Empty)
                {
                    x = point.Value.X;
                    y = point.Value.Y;
                    hasValue = true;
                }
            }
        }
        public SCPoint(float X,float Y)
        {
            x = X;
            y = Y;
            hasValue = true;
        }
        /// <summary>
        /// Copies only the coordinates: Color stays default, listeners are not carried over, and
        /// HasValue becomes true even if the source had none.
        /// </summary>
        public SCPoint(SCPoint toCopy)
        {
            x = toCopy.X;
            y = toCopy.Y;
            hasValue = true;
        }
        /// <summary>
        /// Builds the SKPoint from the raw fields whether or not HasValue is set.
        /// </summary>
        public SKPoint GetSKP()
        {
            return new SKPoint(x,y);
        }
        /// <summary>
        /// X and Y are assigned in turn, so listeners get two notifications. The first one sees the
        /// new X with the old Y.
        /// </summary>
        public void ChangeXY(SCPoint skp)
        {
            X = skp.X;
            Y = skp.Y;
        }
    }    
    public class SCSize
    {
        public float Width { get; set; }
        public float Height { get; set; }
        [JsonConstructor]public SCSize() { }
        public SCSize(float width, float height)
        {
            this.Width = width;
            this.Height = height;
        }
        public SCSize(SCSize tocopy)
        {
            this.Width = tocopy.Width;
            this.Height = tocopy.Height;
        }
    }

    /// <summary>
    /// A paint that carries the PAINT value it was created from.
    /// </summary>
    public class SpecialSKPaint : SKPaint
    {
        public PAINT Identifier { get; set; }

        /// <summary>
        /// Only the listed settings are copied, so others, such as the Darken BlendMode some
        /// GetPaint entries use, keep SKPaint defaults. The PathEffect object is shared with the
        /// source paint, not duplicated.
        /// </summary>
        public SpecialSKPaint(SKPaint p, PAINT id)
        {
            this.Identifier = id;
            this.StrokeWidth = p.StrokeWidth;
            this.StrokeJoin = p.StrokeJoin;
            this.StrokeMiter = p.StrokeMiter;
            this.StrokeCap = p.StrokeCap;
            this.Style = p.Style;
            this.TextSize = p.TextSize;
            this.Color = p.Color;
            this.PathEffect = p.PathEffect;
        }

        public SpecialSKPaint():base() { }
    }
}
