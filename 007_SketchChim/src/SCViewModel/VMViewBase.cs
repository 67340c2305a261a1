/*
 * Abstract base for view models that turn pointer input and menu choices into edits of sketch
 * records. It declares the contract for clicks, moves, mouse-up and menu switching, holds one
 * selection shared through a static property, and provides a helper that removes every click
 * marker record.
 */
using BraneRa;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.Transformations;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace SketchChim.SCViewModel
{
    public abstract class VMViewBase : IVMViewBase
    {
        /// <summary>
        /// Static, so every view model reads and writes the same selection; setting it from one
        /// view changes it for all.
        /// </summary>
        public static SCSelection Selection { get; set; }
        public abstract bool StopPaint(MENUSWITCHER switcher);

        /// <summary>
        /// Schaltet zum nächsten möglichen Modus
        /// </summary>
        public abstract void SelectNextMenu(MENUSWITCHER switcher);
        public abstract ISCDrawRecord MoveSelectedRecord(ISCDrawRecord record, SCPoint point);
        public abstract Task<bool> ButtonFunction(SCProperty dataContext);
        public abstract ISCDrawRecord GetReference(SCPoint point);
        public abstract bool ClickWithActiveMenu(SCPoint point, SCMenuEventParams menuParams);
        public abstract Task<bool> SelectMenu(SCMenuEventParams menuParams);
        public abstract ISCDrawRecord GetNearestRecord<T>(SCPoint point);
        public abstract bool MouseUpWithActiveMenu(SCPoint point, SCMenuEventParams menuParams);
        public abstract bool MouseMoveWithActiveMenu(SCPoint point);
        public abstract void MouseUp(SCPoint point, ISCDrawRecord cR = null, bool leave = false);

     
    
        /// <summary>
        /// Deletes each click-marker record one at a time, then tells the record handler to clear
        /// its marker state. Any exception is logged rather than thrown, so a failure partway
        /// leaves the remaining markers in place.
        /// </summary>
        protected void DeleteClickmarker()
        {
            try
            {
                // The loop counts down and re-reads the marker list after each deletion, so index
                // a stays in range as the list shrinks. With three markers it deletes indexes 2, 1
                // and 0.
                for (int a = SketchDataObjekt.GetRecordsOfType(StaticPropInfo.REC_CLICKMARKER).Count() - 1; a >= 0; a--)
                {
                    SketchDataObjekt.Dbrh.DeleteRecord(SketchDataObjekt.GetRecordsOfType(StaticPropInfo.REC_CLICKMARKER).ToList()[a]);
                }
                SketchDataObjekt.Dbrh.ClearClickmarker();
            }
            catch(Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }           
        }
      
    }

}
