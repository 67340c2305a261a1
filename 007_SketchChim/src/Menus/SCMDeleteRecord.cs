/*
 * Deletes the owner record after a yes/no confirmation. Selecting it opens three inner entries: an
 * info line rewritten to ask about the owner, a cancel entry labelled "Nein" and a finish-delete
 * entry labelled "Ja". On confirmation the owner is notified and removed from the record holder,
 * and the clicked and selected record are cleared. Both property views are then refreshed to show
 * nothing selected, and a redraw is requested. The alert callbacks do nothing.
 */
using MDPlattformAdapter;
using SketchChim.FileSync;
using SketchChim.Interfaces;
using SketchChim.Interfaces.ISCRecords;
using SketchChim.PlatformAdapter;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;


//Action for deleting the selected record after a confirmation.
namespace SketchChim.Menus
{
    public class SCMDeleteRecord : SCMAction, IAlertReceiver
    {
        public SCMDeleteRecord(ISCActionMenu parent) : base(MENUACTIONID.DELETE, parent, "Löschen", new SCFileInfo(FILETYPE.FROMRESOURCES, "TrashCan.png"))
        {
            InnerMenus = new List<ISCVisibleMenu>() { new SCMInfoText(this, "", new SCFileInfo(FILETYPE.FROMRESOURCES, "Info.png")), new SCMCancel(this, "Nein"), new SCMenuFinishDelete(this, "Ja") };            
        }

        public override void DoOnFinish(SCMenuEventParams menuParams)
        {
            // The owner is notified before DeleteRecord removes it from the holder.
            Owner.OnDeletion();
            SketchDataObjekt.Dbrh.DeleteRecord(Owner);
            VMViewBase.Selection.ClickedRecord=null;
            VMViewBase.Selection.SelectedRecord = null;
            // Both the regular and the permanent property view are reset so neither keeps showing
            // the deleted record.
            var vmmain = ((SketchDataObjekt)Xamarin.Forms.Application.Current.Resources["vm"]).VMmain;
            vmmain.PropView.RefreshConfiguration(SketchDataObjekt.Dbrh.scpc);
            vmmain.PropView.DispatchShowSelected(null);
            vmmain.PermPropView.RefreshConfiguration(SketchDataObjekt.Dbrh.scpc);
            vmmain.PermPropView.DispatchShowSelected(null);
            SketchDataObjekt.Dbrh.Redraw = true;
            base.DoOnFinish(menuParams); //<-- Das nur aufrufen, wenn auch gelöscht wird...
            DispatchRefresh();
        }

        public override async Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
        {
            // Without an owner, no submenu opens. Otherwise Init runs again so the question names
            // the current owner.
            if (Owner == null) return false;
            Init(Owner);
            if (!menuParams.Handled)
            {
                menuParams.goTo = SCViewData.MENUSWITCHER.SHOW_SUBMENUS;
                menuParams.Handled = true;
            }
            return await Task.FromResult(false);
        }

        public override void Init(ISCDrawRecord owner)
        {
            base.Init(owner);
            // Example: a Bezeichnung of "K1" puts " 'K1' " into the question, while an empty or
            // whitespace value leaves just one space.
            var bezeichnung = Owner?.GetProperty("Bezeichnung")?.Value as string;

            // The text change is passed to the view dependency's Dispatch; if Get yields null, the
            // question is not updated.
            DependencyService.Get<IViewDependency>()?.Dispatch(() =>
            {
                ChangeInfo("Wollen Sie " + Owner.GetMeaningfulArtikel() + " " + Owner.GetMeaningfulName() + (string.IsNullOrWhiteSpace(bezeichnung) ? " " : " '" + bezeichnung + "' ") + "wirklich löschen?");
            });
        }
        public virtual void AlertYes(ALERTID id, object alertparams)
        {
        }

        public virtual void AlertNo(ALERTID id, object alertparams)
        {
        }

        public virtual void AlertOk(ALERTID id, object alertparams)
        {
        }

        public virtual void ImageWall(ALERTID id, object alertparams)
        {
        }

        public virtual void ImageDialog(ALERTID id, object alertparams)
        {
        }

    }
}
