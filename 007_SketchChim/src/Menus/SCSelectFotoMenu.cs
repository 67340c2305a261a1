/*
 * Menu action that lets the user pick an existing photo through the platform upload dialog and
 * attach it to the selected photo record. Selecting it runs SelectFotoThread. That method copies
 * the picked content to <record id>.jpg in a Fotos folder under a per-object directory in local
 * app data. It then writes the relative path into the record's Pfad property and loads the file
 * once through a Skia image. While the dialog is open, the inner menus show an instruction text
 * with cancel and finish entries. The action is flagged as serious.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;
using BraneRa;
using MDPlattformAdapter;
using SketchChim.PlatformAdapter;
using System.Threading.Tasks;
using SketchChim.FileSync;
using System.Dynamic;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SketchChim.SCDrawables.Images;
using Xamarin.Essentials;
using SketchChim.SCDrawables;

namespace SketchChim.Menus
{
    public class SCSelectFotoMenu : SCMAction
    {
        public SCSelectFotoMenu(ISCActionMenu parent) :
          base(MENUACTIONID.SELECT_FOTO, parent, "Foto auswählen",
          new SketchChim.FileSync.SCFileInfo(SketchChim.FileSync.FILETYPE.FROMRESOURCES, "BrowsePictures.png"))
        {
            // Submenu shown while picking: an instruction text, then cancel, then finish.
            InnerMenus = new List<ISCVisibleMenu>() {
                new SCMInfoText(this, "Bitte wählen Sie das gewünschte Foto mithilfe des Dialogs aus und klicken/tippen Sie dann auf 'Fertigstellen'.",
                new SketchChim.FileSync.SCFileInfo(SketchChim.FileSync.FILETYPE.FROMRESOURCES, "Info.png")),
                new SCMCancel(this),
                new SCMenuFinish(this) };

            DeselectAfterSelect = true;
        }

        /// <summary>
        /// Define the reference drawable duuring init of the menu. Usually the owning record of the menu.
        /// </summary>
        /// <param name="owner">Menu or visible record</param>
        public override void Init(SketchChim.Records.ISCDrawRecord owner)
        {
            base.Init(owner);
        }

        /// <summary>
        /// Consumes a click on the menu without further action.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="selection"></param>
        /// <param name="paintedView"></param>
        /// <param name="vb"></param>
        /// <param name="menuParams"></param>
        /// <returns>true if behandelt, false if not</returns>
        public override bool DoOnClick(SketchChim.SCDrawables.SCPoint point, SketchChim.SCViewModel.SCSelection selection, SketchChim.SCViewData.ISCPaintedViewData paintedView, SketchChim.SCViewModel.IVMViewBase vb, SketchChim.SCViewModel.SCMenuEventParams menuParams)
        {
            // A click only marks the event handled with DO_NOTHING; the real work happens in
            // DoOnSelect.
            menuParams.goTo = SketchChim.SCViewData.MENUSWITCHER.DO_NOTHING;
            menuParams.Handled = true;

            return true;
        }

        /// <summary>
        /// Called when the menu is selected.
        /// </summary>
        /// <param name="iar">Alert functions and context</param>
        /// <param name="menuParams">Information of current action; to be passed to all actions</param>
        /// <returns>Information if alert was settled.</returns>
        public override async Task<bool> DoOnSelect(IAlertReceiver iar, SketchChim.SCViewModel.SCMenuEventParams menuParams)
        {
            // The photo is stored before the base selection handling runs, and the base task is
            // then waited on synchronously through Result.
            await SelectFotoThread(menuParams);

            return base.DoOnSelect(iar, menuParams).Result;
        }

        /// <summary>
        /// Returns false when the dialog yields null or any step throws, and true otherwise. In
        /// every case the finally block sets GO_UP and Handled, unless the event was already marked
        /// handled.
        /// </summary>
        protected async Task<bool> SelectFotoThread(SketchChim.SCViewModel.SCMenuEventParams menuParams)
        {
            try
            {
                // Lets the page disappear while the external picker is in front. The flag is reset
                // right after OnUpload returns, and the catch block resets it too in case OnUpload
                // throws.
                VMBase.PageDisappearingAllowed = true;
                object photo = await DependencyService.Get<IViewDependency>().OnUpload();
                VMBase.PageDisappearingAllowed = false;
                if(photo == null)
                {
                    return false;
                }
                // Builds <LocalApplicationData>/SketchChim/<object number>, creating each level if
                // it is missing. The number has '/' replaced by '_' and '.' by '+', so 12/3.4
                // becomes the folder 12_3+4.
                DirectoryInfo di1 = Directory.CreateDirectory(Path.Combine(Directory.CreateDirectory(
                  Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim")).FullName,
                  SketchDataObjekt.Dbrh.GetPreparedObjekt().Nummer.Replace('/', '_').Replace('.', '+')));
                // The copy targets the absolute path, but the Pfad value stored next is relative
                // to local app data. For record 57 it is 12_3+4/Fotos/57.jpg.
                DirectoryInfo photoFolder = Directory.CreateDirectory(Path.Combine(di1.FullName, "Fotos"));
                ((Records.SCFotoRecord)VMViewBase.Selection.SelectedRecord).GetProperty("Pfad").Value = Path.Combine(di1.Name, photoFolder.Name, VMViewBase.Selection.SelectedRecord.GetId().ToString() + ".jpg");
                // OnUpload may return a Stream or another content object; each is copied through
                // the matching IContentResolver call into the same target file.
                if (photo is Stream)
                {
                    await Xamarin.Forms.DependencyService.Get<IContentResolver>().
                       CopyStreamToFile((Stream)photo, Path.Combine(photoFolder.FullName, VMViewBase.Selection.SelectedRecord.GetId().ToString() + ".jpg"));
                }
                else
                {
                    await Xamarin.Forms.DependencyService.Get<IContentResolver>().
                       CopyContentToFile(photo, Path.Combine(photoFolder.FullName, VMViewBase.Selection.SelectedRecord.GetId().ToString() + ".jpg"));
                }

                // Loads the new file once, synchronously because AsyncLoad is off, through a Skia
                // image built from the record's PathPlusFile.
                SCImageDrawableData scImageData = new SCImageDrawableData(new SCFileInfo(FILETYPE.FROMFILE, ((Records.SCFotoRecord)VMViewBase.Selection?.SelectedRecord)?.PathPlusFile),
                      0f, 0f, ViewType.None, CLICKTYPE.Area, null, null,
                      null, null, null, false) { AsyncLoad = false };
                SCSkiaImage scImage = new SCSkiaImage(ViewType.None, scImageData);
                scImage.Initialize();
                 scImage.Reload();
            }
            catch (Exception exc)
            {
                VMBase.PageDisappearingAllowed = false;
                // Errors are logged and reported as false instead of being rethrown.
                SingletonProvider<MhErrorLogger>.Instance.Add(exc);
                return false;
            }
            finally
            {      
              if (!menuParams.Handled)
              {
                menuParams.goTo = SketchChim.SCViewData.MENUSWITCHER.GO_UP;
                menuParams.Handled = true;
               }
            }
            return true;
        }

        /// <summary>
        /// Marks this action as serious by setting the shared VMMain flag to true.
        /// </summary>
        protected override void DetermineSeriousAction()
        {
            VMMain.SeriousAction.SetValue(true);
        }

    }
}
