/*
 * Menu action entered with MENUACTIONID.ENTER whose single inner menu is an SCMKehrtuerchenDelete
 * created with this action as its parent.
 */
using Newtonsoft.Json;
using SketchChim.Records;
using SketchChim.SCViewModel;
using System.Collections.Generic;
using SketchChim.FileSync;

namespace SketchChim.Menus
{
    public class SCMAKehrtuerchen : SCMAction
    {
        protected List<ISCVisibleMenu> templates = null;
        [JsonIgnore]
        public override List<ISCVisibleMenu> InnerMenus
        {
            get
            {
                // The list is built on the first read only, and later reads return the same
                // instance, so any change made to it stays with this action.
                if (templates == null)
                {
                    var toDel = new SCMKehrtuerchenDelete(this);
                    templates= new List<ISCVisibleMenu>()
                {
                    toDel
                };
                }
                return templates;
            }
        }
        public SCMAKehrtuerchen(ISCActionMenu parent, string Name, SCFileInfo File) : base(MENUACTIONID.ENTER, parent, Name, File)
        {

        }
    }
}
