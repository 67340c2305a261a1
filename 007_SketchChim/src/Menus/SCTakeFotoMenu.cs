/*
 * Menu action that captures a photo with the device camera through the Xamarin.Essentials
 * MediaPicker and attaches it to the selected photo record. TakePhotoAsync uses the same
 * per-object Fotos folder layout as photo selection and sets the record's Pfad to the relative
 * path of <record id>.jpg. It copies the captured file there with LoadPhotoAsync and loads it once
 * through a Skia image. DoOnSelect awaits all of this before the base handling, while a click
 * alone only marks the event handled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;
using BraneRa;
using MDPlattformAdapter;
using System.Threading.Tasks;
using SketchChim.FileSync;
using System.Dynamic;
using SketchChim.SCViewData;
using SketchChim.PlatformAdapter;
using Xamarin.Essentials;
using SketchChim.SCViewModel;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Images;

namespace SketchChim.Menus
{
    public class SCTakeFotoMenu : SCMAction
    {
        /// <summary>
        /// Returns no result. A cancelled capture, a missing camera feature, a denied permission or
        /// any other exception simply ends the method, and only the last kind is logged. The
        /// finally block resets PageDisappearingAllowed and sets GO_UP unless the event is already
        /// handled.
        /// </summary>
        async Task TakePhotoAsync(SCMenuEventParams menuParams)
        {
            try
            {
                // Lets the page disappear while the camera UI is in front; the flag is reset after
                // capture and again in finally.
                VMBase.PageDisappearingAllowed = true;
                var photo = await MediaPicker.CapturePhotoAsync(new MediaPickerOptions());
                VMBase.PageDisappearingAllowed = false;
                // Null means the capture was cancelled; the finally block still runs.
                if (photo == null)
                    return;
                // The folder is <LocalApplicationData>/SketchChim/<object number>, with '/' turned
                // into '_' and '.' into '+', so 12/3.4 becomes 12_3+4.
                DirectoryInfo di1 = Directory.CreateDirectory(Path.Combine(Directory.CreateDirectory(
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim")).FullName, 
                    SketchDataObjekt.Dbrh.GetPreparedObjekt().Nummer.Replace('/', '_').Replace('.', '+')));
                DirectoryInfo photoFolder = Directory.CreateDirectory(Path.Combine(di1.FullName, "Fotos"));
                // Absolute copy target. The Pfad value set next keeps only the relative parts, for
                // example 12_3+4/Fotos/57.jpg for record 57.
                string target = Path.Combine(photoFolder.FullName, VMViewBase.Selection.SelectedRecord.GetId().ToString() + ".jpg");

                ((SCFotoRecord)VMViewBase.Selection.SelectedRecord).GetProperty("Pfad").Value = Path.Combine(di1.Name, photoFolder.Name, VMViewBase.Selection.SelectedRecord.GetId().ToString() + ".jpg");
                // The Pfad is written before this copy, so if the copy throws, the record already
                // names the new file.
                await LoadPhotoAsync(photo, target);

                // Loads the saved file once, synchronously, through a Skia image built from the
                // record's PathPlusFile.
                SCImageDrawableData scImageData = new SCImageDrawableData(new SCFileInfo(FILETYPE.FROMFILE, ((SCFotoRecord)VMViewBase.Selection?.SelectedRecord)?.PathPlusFile),
                      0f, 0f, ViewType.None, CLICKTYPE.Area, null, null,
                      null, null, null, false) { AsyncLoad = false };
                SCSkiaImage scImage = new SCSkiaImage(ViewType.None, scImageData);
                scImage.Initialize();
                scImage.Reload();
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                return;
               }
            catch (PermissionException pEx)
            {
                return;
            }
            catch (Exception exc)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(exc);
                return;
            }
            finally
            {
                VMBase.PageDisappearingAllowed = false;
                   if (!menuParams.Handled)
                        {
                         menuParams.goTo = SketchChim.SCViewData.MENUSWITCHER.GO_UP;
                       menuParams.Handled = true;
                          }
            }
        }
        /// <summary>
        /// Copies the captured file into newFile; File.Create truncates any existing file of that
        /// name. A null photo is ignored.
        /// </summary>
        private async Task LoadPhotoAsync(FileResult photo, string newFile)
        {
            if (photo == null)
            {
                return;
            }
            // canceled
            // Save the file into local storage
            using (var stream = await photo.OpenReadAsync())
            using (var newStream = File.Create(newFile))
                await stream.CopyToAsync(newStream);
        }
        public SCTakeFotoMenu(ISCActionMenu parent) :
          base(MENUACTIONID.USE_CAMERA, parent, "Kamera",
          new SketchChim.FileSync.SCFileInfo(SketchChim.FileSync.FILETYPE.FROMRESOURCES, "Camera.png"))
        {
            InnerMenus = new List<ISCVisibleMenu>();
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
            // Capture and copy finish before the base handling, whose task result is read
            // synchronously.
            await TakePhotoAsync(menuParams); 

             return base.DoOnSelect(iar, menuParams).Result;
        }

    }
}
