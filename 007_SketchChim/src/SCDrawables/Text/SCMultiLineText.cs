/*
 * Renders text as several stacked lines, breaking it at CRLF, LF or a literal backslash-n
 * sequence. RefreshSize sets the text size on both paints, measures the lines with the border
 * paint, and sizes the handler from the widest line and the line count. It also switches
 * zoom-based invisibility on or off. DrawText splits the text the same way and places each
 * baseline 1.2 × TextSize below the previous one, so the drawn rows match the computed height. For
 * that to hold, the paints' TextSize must already have been set by RefreshSize.
 */
using Newtonsoft.Json;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LorleVel;
using SketchChim.SCProperties;
using SketchChim.SCViewData;

namespace SketchChim.SCDrawables.Text
{
    public class SCMultiLineText : SCText
    {
        public SCMultiLineText(ViewType vt, ISCTextDrawableData handler, string text) : base(vt, handler, text)
        {
        }

        public SCMultiLineText(ViewType vt, ISCTextDrawableData handler, SCProperty prop) : base(vt, handler, prop)
        {
        }
#nullable enable
        [JsonConstructor]

        public SCMultiLineText() : base()
        {
        }
#nullable disable
        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.DRAWABLE_MULTITEXT;
        }

        /// <summary>
        /// One output row: its text and its measured width, both of which include the trailing
        /// spaces.
        /// </summary>
        public class Line
        {
            public string Value { get; set; }
            public float Width { get; set; }
        }

        // https://codereview.stackexchange.com/questions/85734/wordwrap-algorithm-in-c
        private Line[] SplitLines(string text, SKPaint paint)
        {
            // Each word is measured, then one space width is added and one space is appended. For
            // example, "ab cd " gives Value "ab cd " and Width w(ab)+w(cd)+2·space. The final
            // empty word is dropped.
            float spaceWidth = paint.MeasureText(" ");
            // "\\n" matches a literal backslash followed by n. StringSplitOptions.None keeps empty
            // lines, so blank rows still count. Each source line yields exactly one Line.
            return text.Split(new[] { "\r\n", "\n", "\\n" }, StringSplitOptions.None)
            .SelectMany(line =>
            {
                List<Line> list = new List<Line>();
                var words = line.Split(new[] { " " }, StringSplitOptions.None);
                StringBuilder sb = new StringBuilder();
                float lineWidth = 0f;
                for (int index = 0; index < words.Length; index++)
                {
                    var item = words[index];
                    if (index == words.Length - 1 && string.IsNullOrWhiteSpace(item))
                        break;
                    float wordWidth = paint.MeasureText(item) + spaceWidth;
                    string item2 = item + " ";
                    sb.Append(item2);
                    lineWidth += wordWidth;
                }
                list.Add(new Line { Value = sb.ToString(), Width = lineWidth });
                return list.ToArray();
            }).ToArray();
        }

        public override void RefreshSize(float? textsize, Zoom zoom)
        {
            // Stroke width is a fifteenth of the text size, so 30 gives 2. When textsize is null,
            // the paints keep their current values.
            if (handler.GetBorderPaint() != null && textsize.HasValue)
            {
                handler.GetBorderPaint().StrokeWidth = (float)textsize / 15;// 15
                handler.GetBorderPaint().TextSize = (float)textsize;
            }
            if (handler.GetFillPaint() != null && textsize.HasValue)
            {
                handler.GetFillPaint().StrokeWidth = (float)textsize / 15;// 15
                handler.GetFillPaint().TextSize = (float)textsize;
            }
            // Measured with the border paint through the same SplitLines that DrawText uses, so
            // the measured rows match the drawn ones.
            Line[] linesT = SplitLines(text, handler.GetBorderPaint());
            float w = 0f;
            float start = 0f;
            float height = 0f;
            for (int i = 0; i < linesT.Length; i++)
            {
                Line item = linesT[i];
                if (item.Width > w)
                {
                    w = item.Width;
                }
                textbounds = default(SKRect);
                SKRect tb = default(SKRect);
                handler.GetBorderPaint()?.MeasureText(item.Value ?? "", ref tb);
                // The first line contributes its ascent (-Top, since Top is negative) and later
                // lines add the 1.2 × TextSize line spacing used when drawing. For example, Top -22
                // with TextSize 20 and three lines gives 70.
                if (i == 0)
                {
                    start = tb.Top;
                }
                else
                {
                    height += handler.GetBorderPaint().TextSize * 1.2f;
                }
            }

            // The bounds run from the first line's ascent (Top, which is negative) down to the
            // height, and across the widest line's width.
            handler.SetWidth(w);
            handler.SetHeight(-start + height);
            textbounds = new SKRect(0, start, w, -start + height);
            if (!MhFunctions.NearlyEquals(handler.GetHeight(), -start + height, 0.01f))
            {
                handler.SetHeight(-start + height);
            }
            if (!MhFunctions.NearlyEquals(handler.GetWidth(), w, 0.01f))
            {
                handler.SetWidth(w);
            }
            // A ZoomFactor/WindowFactor ratio of 55 or less hides the text; for example, 110/2 =
            // 55 hides it. A higher ratio shows it. A null zoom leaves the flag unchanged.
            if (zoom != null)
            {
                if ((zoom.ZoomFactor / zoom.WindowFactor) <= 55f)
                    handler.SetInvisible(true, INVISIBILITY_TYPE.FROMZOOM);
                else
                    handler.SetInvisible(false, INVISIBILITY_TYPE.FROMZOOM);
            }

        }

        private void DrawText(SKCanvas canvas, string text, SKPaint paint)
        {
            // Must use the same 1.2 factor as RefreshSize so the drawn rows fill exactly the
            // computed height.
            float lineSpace = paint.TextSize * 1.2f;

            Line[] lines = SplitLines(text, paint);

            // The starting Y is the first line's baseline, which is why RefreshSize adds the
            // ascent above it.
            var y = handler.GetStartingY();
            foreach (var item in lines)
            {
                var x = handler.GetStartingX();
                canvas.DrawText(item.Value, x, y, paint);

                if (handler.GetFillPaint() != null)
                    canvas.DrawText(item.Value, x, y, handler.GetFillPaint());



                y += lineSpace;
            }
        }

        protected override void CanvasDraw(SKCanvas canvas, SKPaint paint)
        {
            // Nothing is drawn when the text or the paint is null.
            if (text != null && paint != null)
                DrawText(canvas, text, paint);
        }

    }
}
