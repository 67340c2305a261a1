/*
 * Opens the photo of the currently selected photo record in a full-screen image dialog. Selecting
 * the entry reads the record's path and builds an image drawable from either a web address or a
 * document file. It then loads the image and hands it to the alert receiver. While this menu is
 * active, clicks on the drawing are consumed without any navigation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MDPlattformAdapter;
using SketchChim.FileSync;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCEngine;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using Xamarin.Forms;
using SketchChim.SCDrawables.Images;

namespace SketchChim.Menus
{
    /// <summary>
    /// Menu for showing the selected photo in its own window
    /// </summary>
    public class SCFotoExpandMenu : SCMAction
    {
        public SCFotoExpandMenu(ISCActionMenu parent) : base(MENUACTIONID.EXPAND_FOTO, parent, "Foto in eigenem Fenster anzeigen",
            new SCFileInfo(FILETYPE.FROMRESOURCES, "ExpandImage.png"))
        {
            InnerMenus = new List<ISCVisibleMenu>() { };
            DeselectAfterSelect = true;
        }
        public override void Init(ISCDrawRecord owner)
        {
            base.Init(owner);
        }

        /// <summary>
        /// Marks every click as handled with DO_NOTHING, so a click on the drawing neither reaches
        /// other handlers nor changes the menu level.
        /// </summary>
        public override bool DoOnClick(SCPoint point, SCSelection selection, ISCPaintedViewData paintedView, IVMViewBase vb, SCMenuEventParams menuParams)
        {
            menuParams.goTo = MENUSWITCHER.DO_NOTHING;
            menuParams.Handled = true;
            return true;
        }

        public override async Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
        {
            // The dialog is opened before the base selection logic runs, so the base logic sees
            // the menuParams values that ExpandFotoThread already set.
            await ExpandFotoThread(iar, menuParams);
            return base.DoOnSelect(iar, menuParams).Result;
        }

        private async Task<bool> ExpandFotoThread(IAlertReceiver iar, SCMenuEventParams menuParams)
        {
            // Precondition: the current selection must be an SCFotoRecord, and its "Pfad" property
            // value is cast to string.
            string fotoPath = (string)((SCFotoRecord)VMViewBase.Selection.SelectedRecord).GetProperty("Pfad").Value;

            // Only absolute http or https addresses count as URLs. A plain file name fails the
            // absolute TryCreate, so it is loaded from the documents folder through PathPlusFile
            // rather than through the raw path.
            bool isUrl = System.Uri.TryCreate(fotoPath, System.UriKind.Absolute, out var uri) && (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps);

            SCImageDrawableData imgData = new SCImageDrawableData(
                                                    fileInfo: new SCFileInfo(isUrl ? FILETYPE.FROMURL : FILETYPE.FROMDOCUMENTS, isUrl ? fotoPath : ((SCFotoRecord)VMViewBase.Selection.SelectedRecord)?.PathPlusFile),
                                                    xSize: 0f, ySize: 0f,
                                                    viewType: ViewType.None,
                                                    touchArea: CLICKTYPE.Area)
            {
                // Asynchronous loading is turned off because GetImage reads the image straight
                // after Reload below.
                AsyncLoad = false
            };

            SCImage srch = new SCImage(ViewType.None, imgData);
            srch.Initialize(null);
            srch.Reload();
            iar.ImageDialog(ALERTID.FULLSCREEN_IMAGE, DependencyService.Get<ISCPlatformAdapter>().FileHelper.GetImage(srch));
            SketchDataObjekt.Controller.HandleAction(ConstSCViewType.TESTER, null);

            // If nothing earlier handled the event, the menu goes one level up after the dialog
            // has been shown.
            if (!menuParams.Handled)
            {
                menuParams.goTo = MENUSWITCHER.GO_UP;
                menuParams.Handled = true;
            }  

            return await Task.FromResult(true);
        }
    }
}
