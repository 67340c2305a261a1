using BraneRa;
using SketchChim.FileSync;
using SketchChim.SCDrawables;
using System;
using System.Collections.Generic;
using static BraneRa.SingletonProvider<BraneRa.MhErrorLogger>;

namespace SketchChim.SCViewData {

    /// <summary>
    /// Base for the platform adapters; holds the file helper, size settings and the paint table.
    /// </summary>
    public abstract class SCBPlatformAdatper {

        public SCBPlatformAdatper() {

        }

        public SCBPlatformAdatper(ISCFileHelper helper) {
            FileHelper = helper;
        }

        public ISCFileHelper FileHelper { get; set; }

        public float DragDirection { get { return 1; } }

        /// <summary>
        /// current zoom value
        /// </summary>
        public float Zoom { get; set; }

        /// <summary>
        /// start size of fonts etc
        /// </summary>
        public float? Startsize { get; set; }
        /// <summary>
        /// user accessible factor to scale objects up or down. updated by ratio
        /// </summary>
        public float SizeFactor { get; set; }

        /// <summary>
        /// SKPaint's and our own SpecialSKPaint, which has a translateable name
        /// </summary>
        public Dictionary<PAINT, SpecialSKPaint> SpecialPaints { get; set; }

        /// <summary>
        /// an SpecialSKPaint with an language translateable label
        /// is returned for the enum value given.
        /// </summary>
        /// <param name="paintID">enum type</param>
        /// <returns>paint object with label corresponding with the enum</returns>
        public SpecialSKPaint GetPaint(PAINT paintID) {
            SpecialSKPaint combPaint = null;
            try {
                // PAINT.NONE means no paint and gives null.
                if (paintID == PAINT.NONE)
                    return null;
                // Paints known to SCPaint are wrapped in a new SpecialSKPaint on every call; only
                // when it returns null is the SpecialPaints table used.
                var paintVar = SCPaint.GetPaint(paintID);
                if (paintVar == null) {
                    combPaint = SpecialPaints[paintID];
                }
                else {
                    combPaint = new SpecialSKPaint(paintVar, paintID);
                }
            }
            catch (Exception ex) {
                // An ID missing from SpecialPaints, or a null table, throws; the error is logged
                // and null returned.
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.LogError);
            }

            return combPaint;
        }

        public virtual void Repaint() { }

        public virtual void RepaintProperties(string name) { }

    }
}
