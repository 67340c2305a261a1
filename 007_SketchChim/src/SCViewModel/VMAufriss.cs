/*
 * View-model handlers for the sketch's SCAufrissViewData view. Most mouse and menu events are
 * accepted without changing anything: clicks and moves report true, while menu selection and
 * button functions report false. Record lookups go through FView, which finds the view anew on
 * every access, so they return null while no such view exists. StopPaint resets a template-owned
 * menu and clears the click marker.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using SharedChim;

using SketchChim;
using SketchChim.Menus;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCViewData;

namespace SketchChim.SCViewModel
{
    public class VMAufriss : VMViewBase
    {
        protected JsonRecordSaver jrs;
        /// <summary>
        /// The ref parameter's value is copied into the field, so reassigning the caller's variable
        /// later does not change it.
        /// </summary>
        public VMAufriss(ref JsonRecordSaver jrs)
        {
            this.jrs = jrs;
        }
        private SCAufrissViewData FView => SketchDataObjekt.Dbrh.Views.FirstOrDefault(x => x is SCAufrissViewData) as SCAufrissViewData;
        /// <summary>
        /// The getter gives null when there is no selection.
        /// </summary>
        protected ISCActionMenu selectedMenu { get { return Selection?.SelectedMenu; } set { Selection.SelectedMenu = value; } }
        public override bool ClickWithActiveMenu(SCPoint point, SCMenuEventParams menuParams)
        {
            return true;
        }

        public override async Task<bool> SelectMenu(SCMenuEventParams menuParams)
        {
            return await Task.FromResult(false);
        }


        public override bool MouseUpWithActiveMenu(SCPoint point, SCMenuEventParams menuParams)
        {
            // goTo is set only when no earlier handler marked the event handled, so an existing
            // choice is kept.
            if (!menuParams.Handled)
            {
                menuParams.goTo = MENUSWITCHER.DO_NOTHING;
                menuParams.Handled = true;
            }

            return true;
        }

        public override bool MouseMoveWithActiveMenu(SCPoint point)
        {
            return true;
        }

        public override ISCDrawRecord GetReference(SCPoint point)
        {
            // The first shown background record serves as the reference for any point.
            return FView?.GetShownRecords().FirstOrDefault(x => x is SCAufrissHintergrund) as SCAufrissHintergrund;
        }

        public override void SelectNextMenu(MENUSWITCHER switcher)
        {
        }

        public override ISCDrawRecord MoveSelectedRecord(ISCDrawRecord record, SCPoint point)
        {
            return null;
        }

        public override void MouseUp(SCPoint scp, ISCDrawRecord record, bool outside = false)
        {

        }

        public override ISCDrawRecord GetNearestRecord<T>(SCPoint point)
        {
            return FView?.GetNearestRecord<T>(point);
        }

        public override async Task<bool> ButtonFunction(SCProperties.SCProperty dataContext)
        {
            return await Task.FromResult(false);
        }

        public override bool StopPaint(MENUSWITCHER switcher)
        {
            // The menu is reset only when a template owns it; the click marker is deleted in every
            // case.
            if (selectedMenu?.Parent is ISCRecordTemplate)
            {
                (selectedMenu.Parent as ISCRecordTemplate).ResetMenu();
            }
            DeleteClickmarker();
            return true;
        }
    }
}
