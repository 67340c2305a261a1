/*
 * Builds the add-chimney submenu: one parent menu fans out into a cancel entry and eight entries.
 * Each entry pairs an embedded icon with a dummy record template whose properties preset fuel type
 * and diameters. Choosing an entry adds a chimney record from its template at the tapped point,
 * links it to the building that owns the grandparent menu, and sends the menu back to the top
 * level.
 */
using System.Collections.Generic;
using SketchChim.Annotations;
using SketchChim.FileSync;
using SketchChim.Interfaces.ISCRecords;
using SketchChim.SCDrawables;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SketchChim.Records;
using SketchChim.Records.Dummies;
using SketchChim.SCProperties;
using BraneRa;

namespace SketchChim.Menus.RecordMenus.Grundriss.SCMGGebaeude

{
    public class SCMGRauchfangAdd : SCMFanOut
    {
        /// <summary>
        /// Opening this submenu marks the main view model as being in a serious action; after a
        /// record is placed, DoOnClick sets menuParams.InSeriousAction to false.
        /// </summary>
        protected override void DetermineSeriousAction()
        {
            VMMain.SeriousAction.SetValue(true);
        }
        public SCMGRauchfangAdd(ISCActionMenu parent, string Name, SCFileInfo File) : base(MENUACTIONID.ADD_RAUCHFANG, parent, Name, File)
        {
            // Entries cover four fuels, Öl ("Ö"), Fest ("F"), Gas ("G") and Frei ("-"), each in a
            // round and an edged shape. Round templates set Durchmesser1 to 15 and Durchmesser2 to
            // -1, edged ones set both to 20. Icon names end in R or E to match the shape, and both
            // Gas entries use the Öl icons. SCMCancel comes first in the list.
            InnerMenus = new List<ISCVisibleMenu>()
            {
                new SCMCancel(this),
                new SCMGRauchfangAddSpecific(this, "Rauchfang Öl/Rund",new SCFileInfo(FILETYPE.FROMRESOURCES,"Fang_Oel_R.png"),new SCDummyRauchfangRecord(new List<SCProperty>() // note, these images follow the convention where last letter is R for round, E for edged
                {
                    new SCTemplateProperty(){ Name=new SCName("Brennstoffart"), Value= "Ö" },
                    new SCTemplateProperty(){ Name=new SCName("Durchmesser1"), Value="15"},
                    new SCTemplateProperty(){ Name=new SCName("Durchmesser2"), Value="-1"}

                })),
                new SCMGRauchfangAddSpecific(this, "Rauchfang Öl/Eckig",new SCFileInfo(FILETYPE.FROMRESOURCES,"Fang_Oel_E.png"),new SCDummyRauchfangRecord(new List<SCProperty>() {
                                                                                                                                                                                   // note, these images follow the convention where last letter is R for round, E for edged
                    new SCTemplateProperty(){ Name=new SCName("Brennstoffart"), Value= "Ö" },
                    new SCTemplateProperty(){ Name=new SCName("Durchmesser1"), Value="20"},
                    new SCTemplateProperty(){ Name=new SCName("Durchmesser2"), Value="20"}

                })),
                new SCMGRauchfangAddSpecific(this, "Rauchfang Fest/Rund",new SCFileInfo(FILETYPE.FROMRESOURCES,"Fang_Fest_R.png"), new SCDummyRauchfangRecord(new List<SCProperty>() {
                                                                                                                                                                                   // note, these images follow the convention where last letter is R for round, E for edged
                    new SCTemplateProperty(){ Name=new SCName("Brennstoffart"), Value= "F" },
                    new SCTemplateProperty(){ Name=new SCName("Durchmesser1"), Value="15"},
                    new SCTemplateProperty(){ Name=new SCName("Durchmesser2"), Value="-1"}
                })),
                new SCMGRauchfangAddSpecific(this, "Rauchfang Fest/Eckig", new SCFileInfo(FILETYPE.FROMRESOURCES, "Fang_Fest_E.png"), new SCDummyRauchfangRecord(new List<SCProperty>() {
                                                                                                                                                                                   // note, these images follow the convention where last letter is R for round, E for edged
                    new SCTemplateProperty(){ Name=new SCName("Brennstoffart"), Value= "F" },
                    new SCTemplateProperty(){ Name=new SCName("Durchmesser1"), Value="20"},
                    new SCTemplateProperty(){ Name=new SCName("Durchmesser2"), Value="20"}
                })),
                new SCMGRauchfangAddSpecific(this, "Rauchfang Gas/Rund",new SCFileInfo(FILETYPE.FROMRESOURCES,"Fang_Oel_R.png"), new SCDummyRauchfangRecord(new List<SCProperty>() {
                                                                                                                                                                                   // note, these images follow the convention where last letter is R for round, E for edged
                    new SCTemplateProperty(){ Name=new SCName("Brennstoffart"), Value= "G" },
                    new SCTemplateProperty(){ Name=new SCName("Durchmesser1"), Value="15"},
                    new SCTemplateProperty(){ Name=new SCName("Durchmesser2"), Value="-1"}
                })),
                new SCMGRauchfangAddSpecific(this, "Rauchfang Gas/Eckig", new SCFileInfo(FILETYPE.FROMRESOURCES, "Fang_Oel_E.png"), new SCDummyRauchfangRecord(new List<SCProperty>() {
                                                                                                                                                                                   // note, these images follow the convention where last letter is R for round, E for edged
                    new SCTemplateProperty(){ Name=new SCName("Brennstoffart"), Value= "G" },
                    new SCTemplateProperty(){ Name=new SCName("Durchmesser1"), Value="20"},
                    new SCTemplateProperty(){ Name=new SCName("Durchmesser2"), Value="20"}
                })),
                new SCMGRauchfangAddSpecific(this, "Rauchfang Frei/Rund",new SCFileInfo(FILETYPE.FROMRESOURCES, "Fang_Frei_R.png"),new SCDummyRauchfangRecord(new List<SCProperty>() {
                                                                                                                                                                                   // note, these images follow the convention where last letter is R for round, E for edged
                    new SCTemplateProperty(){ Name=new SCName("Brennstoffart"), Value= "-" },
                    new SCTemplateProperty(){ Name=new SCName("Durchmesser1"), Value="15"},
                    new SCTemplateProperty(){ Name=new SCName("Durchmesser2"), Value="-1"}
                })),
                new SCMGRauchfangAddSpecific(this, "Rauchfang Frei/Eckig", new SCFileInfo(FILETYPE.FROMRESOURCES, "Fang_Frei_E.png"), new SCDummyRauchfangRecord(new List<SCProperty>() {
                                                                                                                                                                                   // note, these images follow the convention where last letter is R for round, E for edged
                    new SCTemplateProperty(){ Name=new SCName("Brennstoffart"), Value= "-" },
                    new SCTemplateProperty(){ Name=new SCName("Durchmesser1"), Value="20"},
                    new SCTemplateProperty(){ Name=new SCName("Durchmesser2"), Value="20"}
                })),

            };
        }
    }
 
    /// <summary>
    /// Leaf entry that places one chimney record from the template passed in as rec, under the same
    /// ADD_RAUCHFANG action id as its parent menu.
    /// </summary>
    public class SCMGRauchfangAddSpecific : SCMAddRecord
    {

        public SCMGRauchfangAddSpecific(ISCActionMenu parent, string Name, SCFileInfo File, ISCDummyRecord rec) : base(MENUACTIONID.ADD_RAUCHFANG, parent, Name, File, rec) { }

        /// <summary>
        /// Always returns false, since ret is never changed; its effect lies in the placed record
        /// and the menuParams flags. When the template is not an ISCPlaceableDummyRecord, nothing
        /// is added, but the menu still closes to the top level.
        /// </summary>
        public override bool DoOnClick(SCPoint point, SCSelection selection, ISCPaintedViewData paintedView,IVMViewBase vb, SCMenuEventParams menuParams)
        {
            bool ret=false;
            if(Template is ISCPlaceableDummyRecord)
            {
                // The cast expects AddFromTemplate to return an SCRauchfangRecord for these
                // templates; any other record type throws InvalidCastException here.
                var placeable = (SCRauchfangRecord)AddFromTemplate(point, paintedView, vb, menuParams);
                // Links the new chimney to a building by choosing the grandparent menu's Owner in
                // the "Gebäude" picker, passing "Bezeichnung" with it. If either parent is
                // missing, null is passed.
                placeable.GetPicker("Gebäude").SetChosenRec(Parent?.Parent?.Owner, "Bezeichnung");
            }
            // These flags close the menu: it does not stay open, jumps to the uppermost level,
            // marks the event handled and leaves the serious action.
            menuParams.Stay = false;
            menuParams.goTo = SCViewData.MENUSWITCHER.UPMOST;
            menuParams.Handled = true;
            menuParams.InSeriousAction = false;
            return ret;
        }
    }
}
