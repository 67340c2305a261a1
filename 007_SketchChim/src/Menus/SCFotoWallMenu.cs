using MDPlattformAdapter;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BraneRa;
using Xamarin.Forms;
using SketchChim.PlatformAdapter;
using Xamarin.Essentials;
using SketchChim.FileSync;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Images;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using SketchChim.SCProperties;

namespace SketchChim.Menus
{
    /// <summary>
    /// Menu action that shows the selected photo record's picture on the image wall. The picture
    /// comes from a web address or from the job's photo folder.
    /// </summary>
    public class SCFotoWallMenu : SCMAction
    {
        private async Task<bool> BlendFotoThread(IAlertReceiver iar, SketchChim.SCViewModel.SCMenuEventParams menuParams)
        {
            string pathPlusFile = (string)((Records.SCFotoRecord)VMViewBase.Selection.SelectedRecord).GetProperty("Pfad").Value;
            // Only absolute http or https addresses are loaded from the web. Any other value,
            // including an absolute file URI, is read through the record's PathPlusFile.
            bool isUri = Uri.TryCreate(pathPlusFile, UriKind.Absolute, out Uri uriResult)
                && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
            // AsyncLoad is off because the image is taken from scImage right after Reload and
            // handed to the wall.
            SCImageDrawableData scImageData = new SCImageDrawableData(new SCFileInfo(isUri ? FILETYPE.FROM_URI : FILETYPE.FROMFILE, isUri ? pathPlusFile : ((Records.SCFotoRecord)VMViewBase.Selection?.SelectedRecord)?.PathPlusFile),
                0f, 0f, ViewType.None, CLICKTYPE.None, null, null,
                null, null, null, false) { AsyncLoad = false };
            SCImage scImage = new SCImage(ViewType.None, scImageData);
            scImage.Initialize();
            scImage.Reload();
            iar.ImageWall(ALERTID.IMAGE_WALL, DependencyService.Get<ISCPlatformAdapter>().FileHelper.GetImage(scImage));

            // An earlier handler's navigation decision is kept. Only an unhandled event is sent up
            // to the parent menu.
            if (!menuParams.Handled)
            {
                menuParams.goTo = SketchChim.SCViewData.MENUSWITCHER.GO_UP;
                menuParams.Handled = true;
            }
            // Nothing here awaits, so the method runs synchronously and always reports true.
            return await Task.FromResult<bool>(true);
        }

        public SCFotoWallMenu(ISCActionMenu parent) :
          base(MENUACTIONID.EXPAND_FOTO, parent, "Foto einblenden",
          new SketchChim.FileSync.SCFileInfo(SketchChim.FileSync.FILETYPE.FROMRESOURCES, "Canvas.png"))
        {
            InnerMenus = new List<ISCVisibleMenu>();
        }

        /// <summary>
        /// Checks if the menu is currently executable in the context, so is available for use in the specific SketchData context.
        /// </summary>
        /// <returns>true if executable, false if not</returns>
        public override bool IsExecutable()
        {
            // A null selection or a record without "Pfad" yields null. Both count like the dummy
            // default path: no photo, so the menu is disabled.
            string pp = (string)((Records.SCFotoRecord)VMViewBase.Selection?.SelectedRecord)?.GetProperty("Pfad")?.Value;
            IsEnabled = !(pp == Records.SCDummyFotoRecord.DEFAULTPATH || pp == null);
            return IsEnabled.Value;
        }

        /// <summary>
        /// Define the reference drawable duuring init of the menu. Usually the owning record of the menu.
        /// </summary>
        /// <param name="owner">Menu or visible record</param>
        public override void Init(Records.ISCDrawRecord owner)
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

        public override bool DoOnClick(SCDrawables.SCPoint point, SCViewModel.SCSelection selection, ISCPaintedViewData paintedView, IVMViewBase vb, SCMenuEventParams menuParams)
        {
            // A click on the menu itself is consumed. The work happens in DoOnSelect.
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
        public override async Task<bool> DoOnSelect(IAlertReceiver iar, SCViewModel.SCMenuEventParams menuParams)
        {
            // The photo is shown before the base selection logic runs. The base result is what the
            // caller receives.
            await BlendFotoThread(iar, menuParams);

            return base.DoOnSelect(iar, menuParams).Result;
        }
        public override void DoOnFinish(SCViewModel.SCMenuEventParams menuParams)
        {
            base.DoOnFinish(menuParams);
        }
    }
}
