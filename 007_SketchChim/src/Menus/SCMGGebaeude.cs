/*
 * Building menu that builds its submenus lazily and, when selected, shows the building's corner
 * markers unless the building is fixed.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Threading.Tasks;
using MDPlattformAdapter;
using SketchChim.Records;
using SketchChim.SCViewModel;

namespace SketchChim.Menus
{
    public class SCMGGebaeude : SCMAction
    {
        /// <summary>
        /// Cache for InnerMenus; once filled, later gets return the same list, so the submenus are
        /// created only once per instance.
        /// </summary>
        protected List<ISCVisibleMenu> templates;

        /// <summary>
        /// JsonIgnore keeps the lazily built submenus out of JSON serialization.
        /// </summary>
        [JsonIgnore]
        public override List<ISCVisibleMenu> InnerMenus
        {
            get
            {
                if (templates == null)
                {
                    SCMGGebaeudeDownload gdl = new SCMGGebaeudeDownload(this);
                    SCMGGebaeudeRedraw gdr = new SCMGGebaeudeRedraw(this);
                    RecordMenus.Grundriss.SCMGGebaeude.SCMGRauchfangAdd gRauch = new RecordMenus.Grundriss.SCMGGebaeude.SCMGRauchfangAdd(this, "Rauchfang", new FileSync.SCFileInfo(FileSync.FILETYPE.FROMRESOURCES, "Fang.png"));
                    SCMGRauchfanggruppeAdd gList = new SCMGRauchfanggruppeAdd(this);
                    SCMGGebaeudeAlign gn = new SCMGGebaeudeAlign(this, "An Kante orientieren", new FileSync.SCFileInfo(FileSync.FILETYPE.FROMRESOURCES, "Rotate.png"));
                    SCMDachfirstAdd dfAdd = new SCMDachfirstAdd(this);
                    SCMGTuerAdd gt = new SCMGTuerAdd(this);
                    SCMGebaeudeDelete gThrow = new SCMGebaeudeDelete(this);

                    // The submenus are listed in this order: download, redraw, chimney, chimney
                    // group, align, ridge, door, delete.
                    templates = new List<ISCVisibleMenu>() { gdl, gdr, gRauch, gList, gn, dfAdd, gt, gThrow };
                }
                return templates;
            }
        }


        public SCMGGebaeude(ISCActionMenu parent, string Name, FileSync.SCFileInfo File) : base(MENUACTIONID.ENTER, parent, Name, File)
        { }

        public async override Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
        {
            if (menuParams.PreviousSelected != this)
            {
                // Do this menu's functions:
                var record = Owner as SCGebaeudeRecord;
                // Only a building record whose Fixiert property is not true gets its corners
                // shown, and the returned markers become this menu's Markers. Reselecting the menu
                // changes nothing before the call to base.
                if (record != null && !record.IsPropertyTrue("Fixiert"))
                {
                    Markers = record.ShowCorners();
                    
                }

                
            }

            return await base.DoOnSelect(iar, menuParams);
        }

    }
}
