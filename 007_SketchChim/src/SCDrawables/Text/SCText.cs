/*
 * Text drawable whose string comes either from a fixed Text value or from the value of a bound
 * property. RefreshSize applies a text size to the paints and measures the text into the handler's
 * width and height. It also hides the text when the zoom ratio is too low. Draw skips most text
 * while the matching view is missing, panning, or lacks correct bounding boxes, and then marks
 * that view as not fully drawn. Hit tests compare the click point, mapped into local coordinates,
 * with the last measured bounds.
 */
using Newtonsoft.Json;
using SharedChim;
using SketchChim.SCProperties;
using SkiaSharp;
using SketchChim.Records;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using System;
using System.Linq;
using LorleVel;
using Xamarin.Forms;

namespace SketchChim.SCDrawables.Text
{
    public partial interface ISCTextDrawableData : ISCPaintableDrawableData
    {
        void InitWHXY(float wei, float hoe, float xx, float yy);
    }

    public class SCText : SCBaseDrawable, ISCPathTraceable
    {
        /// <summary>
        /// Set only by RefreshSize, so it stays empty until the first refresh and Inside uses it.
        /// </summary>
        protected SKRect textbounds;
        private ISCTextDrawableData handler => (ISCTextDrawableData)base.handler;

        public string Text { get; set; }
        public SCProperty Prop { get; set; }

        public SKRect TextBounds()
        {
            return textbounds;
        }

        public SCText(ViewType vt, ISCTextDrawableData handler, string text) : base(vt, handler)
        {
            this.Text = text;
        }

        public SCText(ViewType vt, ISCTextDrawableData handler, SCProperty prop) : base(vt, handler)
        {
            Prop = prop;
        }

        [JsonConstructor]
        public SCText()
        { }

        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.DRAWABLE_TEXT;
        }

        public override void Initialize( ISCDrawRecord owner = null)
        {
            base.Initialize(owner);
            if(handler.GetBorderPaintName() == PAINT.NONE)
            {
                return;
            }
            handler.GetBorderPaint().StrokeWidth = handler.GetBorderPaint().StrokeWidth;
        }

        public override void Draw(SKCanvas canvas)
        {
           // Picks the first painted view whose view type matches the view type of the owner's
           // current view property.
           var potialpainter = SCViewModel.SketchDataObjekt.Dbrh.Views.ToList().OfType<ISCPaintedViewData>().ToList()?.FirstOrDefault(x => x.ViewType == owner?.CurrentViewProperty()?.VType);
           // Text owned by north and note records bypasses the readiness check below.
           if(owner?.GetPropInfoType() != StaticPropInfo.REC_NORD)
           {
            if (owner?.GetPropInfoType() != StaticPropInfo.REC_NOTIZ)
            {
                // Clearing AllTextDrawn tells the view that at least one text was skipped in this
                // pass.
                if (potialpainter == null || potialpainter.InPanning || !potialpainter.BoundingBoxesCorrect)
                    {
                        if (potialpainter != null)
                        {
                            potialpainter.AllTextDrawn = false;
                        }
                        return;
                    }   
            }
           }
           
            try
            {
                base.Draw(canvas);
            }
            catch (Exception ex)
            {
                // A failed draw is logged and also clears AllTextDrawn on the matching view.
                BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(ex, BraneRa.MhLogEntry.MessageStatus.ERROR);
                if (potialpainter != null)
                {
                    potialpainter.AllTextDrawn = false;
                }
            }
        }

        public virtual void RefreshSize(float? textsize, Zoom zoom = null)
        {
            if (handler.GetBorderPaint() != null && textsize != null)
            {
                // Stroke width is one fifteenth of the text size; a size of 30 gives a stroke of
                // 2. A null size leaves both paints unchanged.
                handler.GetBorderPaint().StrokeWidth = (float)textsize / 15f;
                handler.GetBorderPaint().TextSize = (float)textsize;
            }

            if (handler.GetFillPaint() != null && textsize != null)
            {
                handler.GetFillPaint().StrokeWidth = (float)textsize / 15f;
                handler.GetFillPaint().TextSize = (float)textsize;
            }

            textbounds = new SKRect();

            // Measuring uses the border paint. Without one the bounds stay empty and width and
            // height become 0. Null text is measured as an empty string.
            handler.GetBorderPaint()?.MeasureText(this.text ?? "", ref textbounds);
            handler.SetWidth(textbounds.Width);
            handler.SetHeight(textbounds.Height);

            if (!MhFunctions.NearlyEquals(handler.GetHeight(), textbounds.Height, 0.01f))
            {
                handler.SetHeight(textbounds.Height);
            }

            if (!MhFunctions.NearlyEquals(handler.GetWidth(), textbounds.Width, 0.01f))
            {
                handler.SetWidth(textbounds.Width);
            }

            if (zoom != null)
            {
                // Text is hidden when ZoomFactor divided by WindowFactor is 55 or less. For
                // example, 100 and 2 give 50 and hide it, while 120 and 2 give 60 and show it.
                // Without a zoom the visibility is left as it was.
                if(zoom.ZoomFactor / zoom.WindowFactor <= 55)
                {
                    handler.SetInvisible(true, INVISIBILITY_TYPE.FROMZOOM);
                    return;
                } 
                handler.SetInvisible(false, INVISIBILITY_TYPE.FROMZOOM);
            }
        }

        /// <summary>
        /// A bound property wins over Text; its value becomes a string, or an empty string when the
        /// value is null. Without a property, Text is used and may be null.
        /// </summary>
        protected string text => Prop == null ? this.Text : Prop.Value?.ToString() ?? "";

        protected override void CanvasDraw(SKCanvas canvas, SKPaint paint)
        {
            if (text != null && paint != null)
            {
                // The text is drawn twice at the same start point, first with the stroke paint and
                // then with the handler's fill paint.
                canvas.DrawText(text, handler.GetStartingX(), handler.GetStartingY(), paint);
                // nochmal schreiben, mit füllung
                canvas.DrawText(text, handler.GetStartingX(), handler.GetStartingY(), handler.GetFillPaint());
            }
        }

        protected override void DrawThis(SKCanvas canvas)
        {
            CanvasDraw(canvas, CheckSelectedColor());
        }

        protected override SKPaint GetSelectedColor()
        {
            // A new selection paint is built on each call, with a stroke of one tenth of the
            // border text size.
            return new SKPaint()
            {
                Style = SKPaintStyle.Stroke,
                Color = SKColors.GreenYellow,
                StrokeWidth = handler.GetBorderPaint().TextSize / 10,
                TextSize = handler.GetBorderPaint().TextSize
            };
        }

        public override bool GetsClicked(SCPoint point, SELECTIONTYPE sel = SELECTIONTYPE.Click)
        {
            // ClickedPoint is reset before every test and set again only on a hit.
            ClickedPoint = null;
            var result = base.GetsClicked(point, sel);
            if (result)
            {
                ClickedPoint = point;
            }
            return result;
        }

         public override bool OnText(SCPoint point, out ISCDrawable clickedDrawable)
        {
            // A text hit is the same test as an inside hit.
            return Inside(point, out clickedDrawable);
        }

        public override bool Inside(SCPoint point, out ISCDrawable clickedDrawable)
        {
            var result = false;
            clickedDrawable = null;

            // No hit is possible when the matrix cannot be inverted or the resolved text is empty.
            if(FinalMatrix.TryInvert(out SKMatrix inverted) && !string.IsNullOrEmpty(text))
            {
                SKPoint invertedPoint = inverted.MapPoint(point.GetSKP());
                
                var  textBounds = new SKRect(textbounds.Left, textbounds.Top, textbounds.Right, textbounds.Height);

                // The local point is shifted by the starting position and by the measured top
                // before it is compared with the bounds rectangle.
                if(textBounds.Contains(new SKPoint()
                {
                    X = invertedPoint.X - handler.GetStartingX(),
                    Y = invertedPoint.Y - handler.GetStartingY() - textbounds.Top
                }))
                {
                    clickedDrawable = this;
                    result = true;
                }
            }

            return result;
        }
    }
}
