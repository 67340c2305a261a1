using MDPlattformAdapter;
using BraneRa;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.Interfaces;
using SketchChim.Interfaces.ISCRecords;
using SketchChim.PlatformAdapter;
using SketchChim.Records;
using SketchChim.Records.Dummies;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCEngine;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SkiaSharp;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;


//Basic menu action
namespace SketchChim.Menus
{
    /// <summary>
    /// Base menu entry. The default handlers accept every event and leave navigation to the caller,
    /// so subclasses override only what they react to.
    /// </summary>
    public class SCMAction : SCBaseMenu, ISCActionMenu  {

		/// <summary>
		/// Snapshot restored by DoOnCancel in subclasses. SCMAddRecord reads it as a
		/// List&lt;ISCDrawable&gt; and then clears it.
		/// </summary>
		protected object SavedForCancel { get; set; }

		// What do I do if this menu entry is taken
		[JsonIgnore]
		public MENUACTIONID ActionId { get; private set; }

		//Some Graphical support to un bloat graphical routines
		public SCCClickmarker Markers { get; set; }

		//Some Graphical support to un bloat graphical routines
		public ISCDrawRecord Reference { get; set; }

		public ISCDrawRecord Owner { get; set; }

		protected virtual void ChangeInfo(string text)
        {
            ISCMInfoText info=GetInfo();
            if (info != null)
            {
                _ = Owner?.GetProperty("Bezeichnung")?.Value;
                info.ChangeText(text, VMMain.TemplView);
                VMMain.TemplView.ReloadAndRepaint();
            }
        }

        /// <summary>
        /// Plain actions clear the SeriousAction flag. Back actions override this to set it.
        /// </summary>
        protected virtual void DetermineSeriousAction()
		{
            VMMain.SeriousAction.SetValue(false);
		}

		public SCMAction() { }
        public SCMAction(MENUACTIONID actionId, ISCActionMenu parent, string Name, SCFileInfo File) : base(parent, Name, File)
        {
            ActionId = actionId;
		}

        //Reset the menu after a return to the main menu in the flow.
        public virtual void ResetMenu()
		{
            JumpOutOfMenu();
		}

		public virtual bool DoOnBack()
		{
			return true;
		}

		public virtual bool DoOnMouseUp(SCPoint point, SCMenuEventParams menuParams)
		{
			return true;
		}

		/// <summary>
		/// Sets the serious-action flag first, then marks Redraw. Always returns false. Subclasses
		/// set goTo before calling this base.
		/// </summary>
		public async virtual Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
		{
			DetermineSeriousAction();
			SketchChim.SCViewModel.SketchDataObjekt.Dbrh.Redraw = true; //Standard transition function to mark it in order for us to paint again.
			return await Task.FromResult(false);
		}

		public virtual bool DoOnClick(SCPoint point, SCSelection selection, ISCPaintedViewData paintedView, IVMViewBase vb, SCMenuEventParams menuParams)
		{
            menuParams.goTo = MENUSWITCHER.DO_NOTHING;
			menuParams.Handled = false;
            return true;
		}

        public virtual bool DoOnMouseMove()
		{
			return true;
		}

        /// <summary>
        /// Clears the flag and refreshes, then drops Reference and Markers so the next flow starts
        /// without a reference or marker container.
        /// </summary>
        public virtual void JumpOutOfMenu()
        {
            VMMain.SeriousAction.SetValue(false);
            DispatchRefresh();

            Reference = null;
            Markers = null;
        }

        /// <summary>
        /// Reuses the first click-marker container already on refrec, or adds one if there is none.
        /// Markers always ends up pointing at the container that received the new marker.
        /// </summary>
        public virtual SCCircle CreateMarkerCircle(SCPoint np, ISCDrawRecord refrec, ViewType vt)
        {
            var container = refrec?.FindDrawables<SCCClickmarker>()?.FirstOrDefault();
            if (container == null) container = refrec.AddClickMarkerContainer(vt);
            Markers = container;
            return container.AddMarker(np);
        }

        /// <summary>
        /// Owner is handed down to inner action menus only when it is non-null, so nested entries
        /// such as info text, cancel and finish share it.
        /// </summary>
        public virtual void Init(ISCDrawRecord owner)
        {
            SetTemplatesView(VMMain.TemplView);
            Owner= owner;
            if (Owner != null && InnerMenus != null && InnerMenus.Count > 0)
            {
                foreach (var im in InnerMenus.OfType<ISCActionMenu>())
                {
                    im.Init(Owner);
                }
            }
        }
		/// <summary>
		/// Clearing Reference ends the add flow. Redraw is set only when Dbrh exists.
		/// </summary>
		public virtual void DoOnFinish(SCMenuEventParams menuParams)
		{
			Reference = null; //End of add flow....
			if (SketchDataObjekt.Dbrh != null) SketchDataObjekt.Dbrh.Redraw = true; //Standard transition function to mark it in order for us to paint again.
		}

		public virtual bool DoOnCancel()
		{
            return false;
		}
	}
}
