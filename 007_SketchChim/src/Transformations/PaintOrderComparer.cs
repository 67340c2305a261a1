/*
 * Orders property identifiers by the position of their matching record in a view type's
 * paint-order list. SCTransformation uses it as the key comparer of its sorted dictionaries, so
 * entries come out in painting order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraneRa;
using SketchChim.Records;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
namespace SketchChim.Transformations
{
    public class PaintOrderComparer : IComparer<StaticPropInfo>
    {
        #region private fields

        private List<ISCDrawRecord> paintOrder;

        #endregion
        #region Constructor

        /// <summary>
        /// Only the elevation and floor-plan view types choose a list. Any other leaves paintOrder
        /// null, and every comparison then yields 0.
        /// </summary>
        public PaintOrderComparer(ViewType vt)
        {
            if (vt == ViewType.Aufriss)
            {
                this.paintOrder = SCAufrissViewData.PAINTORDER;
            }
            else if (vt == ViewType.Grundriss)
            {
                this.paintOrder = SCGrundrissViewData.PAINTORDER;
            }
        }
        #endregion
        #region IComparer<StaticPropInfo> implements
        public int Compare(StaticPropInfo x, StaticPropInfo y)
        {
            try
            {
                // An identifier with no matching record makes FirstOrDefault return null, so
                // IndexOf gives -1 and it sorts before every listed one. If x sits at index 3 and
                // y is unknown, 3 > -1 returns 1. Two unknown identifiers both give -1 and compare
                // equal, so a sorted dictionary treats them as the same key.
                int difx = paintOrder?.IndexOf(paintOrder.FirstOrDefault(a => a.GetDummyPropInfoType() == x)) ?? 0;
                int dify = paintOrder?.IndexOf(paintOrder.FirstOrDefault(a => a.GetDummyPropInfoType() == y)) ?? 0;

                if (difx > dify)
                    return 1;
                else if (difx == dify)
                    return 0;
                else
                    return -1;
            }
            catch(Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }

            // Reached only after a logged exception.
            return -1;
        }
        #endregion

    }
}
