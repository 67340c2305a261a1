/*
 * Extends the main view with state a painted view keeps between repaints. This covers flags for
 * bounding boxes, first-time centering, panning and text drawing, plus window factor, global
 * rotation, an initial matrix, paint order and several translations. Its methods compute bounding
 * boxes and centers, find the nearest record of a type and transform a point.
 */
using SkiaSharp;
using SketchChim.Menus;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.Transformations;
using System.Collections.Generic;

namespace SketchChim.SCViewData
{
    public interface ISCPaintedViewData : ISCMainViewData
    {
        bool BoundingBoxesCorrect { get; set; }
        bool FirstTimeCenterCorrect { get; set; }
        bool FirstTimeCenterRequest { get; set; }
        bool FirstTimePaintAfterStart { get; set; }
        bool InPanning { get; set; }
        float WindowFactor { get; set; }
        float GlobalRotation { get; set; }
        SKMatrix InitialMatrix { get; set; }
        List<ISCDrawRecord> PaintOrder { get; }
        SCPoint CenterTranslation { get; set; }
        SCPoint Translation { get; set; }
        SCPoint Savedtranslation { get; set; }
        SCPoint Starttranslation { get; set; }
        bool AllTextDrawn { get; set; }

        ISCDrawRecord GetNearestRecord<T>(SCPoint point);
        void CalculateBoundingBoxes();
        void CalculateCenters(bool firstTime);
        SCPoint GetTransformedPoint(SCPoint point);

    }
}
