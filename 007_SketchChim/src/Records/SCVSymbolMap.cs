/*
 * Builds and maintains the property editor of a symbol map, then turns its settings into database
 * queries whose rows become drawable records. ButtonFunction handles button commands by inserting
 * or removing named blocks of entries: filters, symbols with their color and size modifiers, and a
 * single time-lapse block. It keeps Properties and the scpc configuration list in step and
 * refreshes the view after each command. Filtering, TimeSelection, ColorSelection, SizeSelection
 * and SymbolSelection grow a block stage by stage as each picker is set, removing whatever
 * depended on an earlier choice. Search reads these entries by their composed names, builds one
 * SQL statement per symbol and time step with names checked by TableAlias, ColumnName and
 * ComparisonOperator, and tags each record with indexes into the symbol, color and size lists it
 * fills on scov.
 */
using BraneRa;
using SketchChim.Records.SCVisualizations;
using SketchChim.SCProperties;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms;
using System.Linq;
using MeldaVex.DBConnection;
using Newtonsoft.Json;
using SkiaSharp;

namespace SketchChim.Records
{
    /// <summary>
    /// SCVSymbolMap Presenter
    /// </summary>
    public class SCVSymbolMap : SCVBaseView
    {

        /// <summary>
        /// Object default constructor
        /// </summary>
        public SCVSymbolMap() : base(SCDummySymbolMap.VIEWPROPERTIES) { }

        /// <summary>
        /// Returns the static PropInfo type
        /// </summary>
        /// <returns></returns>
        public override StaticPropInfo GetPropInfoType() => StaticPropInfo.SCV_SYMBOLMAP;


        /// <summary>
        /// OnClick method
        /// </summary>
        /// <param name="dataContext"></param>
        /// <returns></returns>
        public override bool ButtonFunction(SCProperty dataContext)
        {
            // Every branch that handles a command returns true after refreshing the view. Any
            // exception inside is logged by the catch below, and the method returns false. This
            // includes a failed number parse and a First lookup that finds no configuration.
            // Entries inserted or removed before the exception stay as they are.
            try
            {
                // Label prefix for the color and size sub-blocks. It stays empty for the top-level
                // commands and becomes two spaces once they have been ruled out below.
                string parent = "";


                // The button's value carries the command string, such as AddFilter or the
                // RemoveFilter3 and AddColor2 strings given to the buttons this method creates. A
                // value that is not a string makes the cast throw. A null value passes the
                // equality tests but makes the first StartsWith throw, and both cases end in the
                // catch.
                string type = (string) dataContext.Value;

                // AddFilter appends a filter block of four entries: a titled separator, the table
                // picker FilterzXXXFrom, a remove button carrying RemoveFilterz, and a closing
                // separator. The later stages XXXName, XXXOp and XXXValue are added by Filtering
                // as the user makes choices.
                if(type == "AddFilter")
                {
                    int z = 1;
                    // Takes the lowest filter number without a FilterzXXXFrom entry, so numbers
                    // freed by RemoveFilter are reused. Example: with filters 1 and 3 present z
                    // becomes 2; with none present it stays 1.
                    while (GetProperty("Filter" + z + "XXXFrom") != null)
                        z++;

                    // Each insert looks up the index of the clicked button's configuration again,
                    // matching both its name and this view's PropInfo type so that same-named
                    // entries of other views are ignored. Re-reading the index each time gives
                    // every new entry the button's current position after the earlier inserts of
                    // this command have moved it.
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        "Filter"+z+" Seperator1",                          
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                        typeof(SCSeperator),
                        new SCSeperatorDummy("Filter "+z, "#000000", 4)),
                        SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);




                    // The picker offers the four selectable tables. Any table offered here must
                    // also be known to TableAlias, which throws for unknown names, and to the join
                    // code in Search, which adds joins only for the names it tests.
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        "Filter"+z + "XXXFrom",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "Filter "+z) }),
                        typeof(SCPicker),
                        new SCPickerDummy()
                        {
                            ChosenFrom = new ChosenFrom()
                                {
                                    new SCValueDescriptor("Objekte"),
                                    new SCValueDescriptor("Feuerst\u00E4tten"),
                                    new SCValueDescriptor("Rauchf\u00E4nge"),
                                    new SCValueDescriptor("Emissionen"),
                                }
                         }),
                        SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);

                    


                    // The button's init value is RemoveFilter followed by the filter number, which
                    // the RemoveFilter branch parses back into z.
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), 
                        "Filter"+z+" Entfernen",                        
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),                        
                        typeof(SCButton),
                        new SCButtonDummy("Filter " + z + " Entfernen", new StandardInitValue("RemoveFilter"+z))),
                        SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);


                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        "Filter"+z + " Seperator2",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW)}),
                        typeof(SCSeperator),
                        new SCSeperatorDummy("", "#000000", 4)),
                        SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);

                   
                    // RefreshView runs once, after all inserts of the command are done.
                    SketchDataObjekt.Dbrh.scpc.RefreshView(null);
                    return true;
                }else if (type.StartsWith("RemoveFilter"))
                {
                    // Parses the digits after the prefix. For RemoveFilter12 the prefix has length
                    // 12, so the substring starts at 12 with length 2 and yields 12. Any
                    // non-numeric suffix throws a FormatException, which the outer catch logs.
                    int z = Convert.ToInt32(type.Substring("RemoveFilter".Length, type.Length - "RemoveFilter".Length));
                    

                    // ToList takes a snapshot first because the loop removes items from Properties
                    // and must not enumerate the collection it changes. IsOfGroup decides which
                    // entries belong to filter z.
                    foreach (var x in Properties.Where(x => IsOfGroup(x, "Filter", z)).ToList())
                    {
                        Properties.Remove(x);
                        // Each removed property also loses its configuration in scpc, found by
                        // name and this view's PropInfo type. First throws if none exists; the
                        // command then ends in the catch, and the group's remaining entries stay
                        // in place.
                        SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));                       
                    }
                    SketchDataObjekt.Dbrh.scpc.RefreshView(null);
                    return true;
                
                }else if(type == "AddSelection")
                {
                    // AddSelection builds a symbol block: a titled separator, the shape picker
                    // SymbolzXXXVisualDetail, the table picker SelectzXXXFrom, buttons to add a
                    // color or size modifier for this z, a remove button and a closing separator.
                    // As with filters, it takes the lowest z without a SelectzXXXFrom entry.
                    int z = 1;
                    while (GetProperty("Select" + z + "XXXFrom") != null)
                        z++;

                    string start = "https://www.colorhexa.com/";

                    // Every entry of the block is inserted at the clicked button's freshly
                    // looked-up index, as in AddFilter.
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                       new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                       "Select" + z + " Seperator1",
                       new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                       typeof(SCSeperator),
                       new SCSeperatorDummy("Symbol " + z+" ", "#000000", 4)),
                       SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);


                    // Search counts a block as a symbol only while this SymbolzXXXVisualDetail
                    // entry exists, and it stores the picked value in scov.Symbols for that
                    // symbol. The picker's initial value comes from start.
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        "Symbol" + z + "XXXVisualDetail",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "Symbol " + z) }),
                        typeof(SCPicker),
                        new SCPickerDummy(new StandardInitValue(start)) {
                            ChosenFrom = new ChosenFrom()
                            {
                                new SCValueDescriptor("Quadrat" ,"https://www.colorhexa.com/"),
                                new SCValueDescriptor("Kreis"),
                                new SCValueDescriptor("Daumen hoch", "http://icons.iconarchive.com/icons/graphicloads/colorful-long-shadow/128/Hand-thumbs-up-like-2-icon.png"),
                                new SCValueDescriptor("Daumen runter", "http://icons.iconarchive.com/icons/graphicloads/flat-finance/128/dislike-icon.png"),
                                new SCValueDescriptor("Warnung", "http://icons.iconarchive.com/icons/paomedia/small-n-flat/128/sign-warning-icon.png"),
                                new SCValueDescriptor("Wolke", "http://icons.iconarchive.com/icons/custom-icon-design/pretty-office-12/128/cloud-icon.png"),
                                new SCValueDescriptor("Rufzeichen", "http://icons.iconarchive.com/icons/tatice/cristal-intense/128/Exclamation-icon.png"),
                                new SCValueDescriptor("Ok", "http://icons.iconarchive.com/icons/paomedia/small-n-flat/128/sign-check-icon.png"),
                                new SCValueDescriptor("M\u00FCnze", "http://icons.iconarchive.com/icons/custom-icon-design/pretty-office-11/48/coin-euro-icon.png"),
                            }
                        }),
                        SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);


                    // SymbolSelection extends this table picker stage by stage with the field,
                    // value and visualization entries that Search reads under the Select prefix.
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        "Select" + z + "XXXFrom",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW,"(Symbol) Tabelle "+z) }),
                        typeof(SCPicker),
                        new SCPickerDummy()
                        {
                            ChosenFrom = new ChosenFrom()
                                {
                                    new SCValueDescriptor("Objekte"),
                                    new SCValueDescriptor("Feuerst\u00E4tten"),
                                    new SCValueDescriptor("Rauchf\u00E4nge"),
                                    new SCValueDescriptor("Emissionen"),
                                }
                         }),
                        SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);

          
                    // The two add buttons carry AddColorz and AddSizez. The AddColor and AddSize
                    // branches parse z back out of them, and RemoveColor and RemoveSize put
                    // buttons with the same names and commands back.
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        "Color" + z + " Hinzuf\u00FCgen",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                        typeof(SCButton),
                        new SCButtonDummy("FarbModifikator" + z + "\u00A0Hinzuf\u00FCgen", new StandardInitValue("AddColor"+ z ))),
                        SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);


                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        "Size" + z + " Hinzuf\u00FCgen",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                        typeof(SCButton),
                        new SCButtonDummy("Gr\u00F6\u00DFenmodifkator" + z + "\u00A0Hinzuf\u00FCgen", new StandardInitValue("AddSize"+z))),
                        SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);

                   


                    // The remove button carries RemoveSelectionz for the branch below.
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        "Select" + z + " Entfernen",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                        typeof(SCButton),
                        new SCButtonDummy("Symbol "+z+" Entfernen", new StandardInitValue("RemoveSelection"+ z))),
                        SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);


                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        "Select" + z + " Seperator2",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                        typeof(SCSeperator),
                        new SCSeperatorDummy("", "#000000", 4)),
                        SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);


                    SketchDataObjekt.Dbrh.scpc.RefreshView(null);
                    return true;
                }else if (type.StartsWith("RemoveSelection"))
                {
                    // Same parse as RemoveFilter with the longer prefix: RemoveSelection4 yields
                    // 4.
                    int z = Convert.ToInt32(type.Substring("RemoveSelection".Length, type.Length - "RemoveSelection".Length));


                    // Removes all four groups that share number z, so the symbol's color and size
                    // modifiers and its Symbol shape entry go together with the Select entries. If
                    // the Symbol entry stayed, Search would still treat z as a symbol.
                    foreach (var x in Properties.Where(x => IsOfGroup(x, "Select", z)|| IsOfGroup(x, "Color", z) || IsOfGroup(x, "Size", z) || IsOfGroup(x, "Symbol", z))
                        .ToList())
                    {
                        Properties.Remove(x);
                        SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name &&  y.Record.Reference == GetPropInfoType()));
                    }
                    SketchDataObjekt.Dbrh.scpc.RefreshView(null);
                    return true;
                    
                }else if(type == "AddTime")
                {
                    // The existing Time entries are captured before the new block is inserted, so
                    // the fresh entries are not in the list. They are removed only after all
                    // inserts no longer need the clicked button's position. Pressing the button
                    // again therefore replaces the block and discards any field, operator and
                    // range chosen before.
                    List<SCProperty> backup = Properties.Where(x => x.Name.ToString().StartsWith("Time")).ToList();
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        "Time Seperator1",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                        typeof(SCSeperator),
                        new SCSeperatorDummy("Zeitraffer", "#000000", 4)),
                        SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);



                    // TimeXXXFrom is the fixed name that TimeSelection and Search look for. Its
                    // presence alone makes Search add a time column and condition to every
                    // symbol's query.
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        "TimeXXXFrom",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Zeitraffer) Tabelle: ") }),
                        typeof(SCPicker),
                        new SCPickerDummy()
                        {
                            ChosenFrom = new ChosenFrom()
                                {
                                    new SCValueDescriptor("Objekte"),
                                    new SCValueDescriptor("Feuerst\u00E4tten"),
                                    new SCValueDescriptor("Rauchf\u00E4nge"),
                                    new SCValueDescriptor("Emissionen"),
                                }
                         }),
                        SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);


                    // The command RemoveTime is matched exactly, unlike the numbered commands.
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                       new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                       "Time Entfernen",
                       new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                       typeof(SCButton),
                       new SCButtonDummy("Zeitraffer Entfernen", new StandardInitValue("RemoveTime"))),
                       SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);


                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        "Time Seperator2",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                        typeof(SCSeperator),
                        new SCSeperatorDummy("", "#000000", 4)),
                        SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);

                    // Removes the time block that existed before this click, including its
                    // separators and remove button, since their names also start with Time.
                    foreach (var x in backup)
                    {
                        Properties.Remove(x);
                        SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                    }

                    SketchDataObjekt.Dbrh.scpc.RefreshView(null);
                    return true;
                }else if(type== "RemoveTime")
                {
                    // Uses the same Time prefix test as AddTime, so the whole block goes,
                    // including separators and the remove button.
                    foreach (var x in Properties.Where(x => x.Name.ToString().StartsWith("Time")).ToList())
                    {
                        Properties.Remove(x);
                        SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                    }
                    SketchDataObjekt.Dbrh.scpc.RefreshView(null);
                    return true;
                }


                // Labels of the color and size modifier entries below begin with these two spaces,
                // which sets them off from the top-level blocks.
                parent += "  ";

                if (type.StartsWith("AddColor"))
                {
                    // AddColor5 yields z = 5 by the same prefix parse as the remove commands.
                    int z = Convert.ToInt32(type.Substring("AddColor".Length, type.Length - "AddColor".Length));

                    // Captures the color group z as it is before this click. These entries are
                    // removed only after the new block is inserted, so the fresh entries are not
                    // in the list and the clicked button's position can still be found during the
                    // inserts.
                    List<SCProperty> backup = Properties.Where(x => IsOfGroup(x, "Color", z)).ToList();

                    // The fixed colors plus an Interpolieren choice. Choosing Interpolieren later
                    // makes ColorSelection add the table, field and range entries for a computed
                    // color.
                    ChosenFrom colors = new ChosenFrom(colorDescriptors);
                    colors.Add(new SCValueDescriptor("Interpolieren"));


                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                       new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                       "Color" + z + " Seperator1",
                       new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                       typeof(SCSeperator),
                       new SCSeperatorDummy(parent+"Farbe f\u00FCr " + z+" " , "#000000", 2)),
                       SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);




                    // ColorzXXXVisualDetail is the entry ColorSelection reacts to, and its value
                    // is what Search puts into scov.Colors for the symbol. Without it, Search uses
                    // its default color.
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        "Color" +z+ "XXXVisualDetail",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "Farbe: ") }),
                        typeof(SCPicker),
                        new SCPickerDummy(new StandardInitValue(parent+ "(Farbe) Farb-Wert " + z))
                        {
                            ChosenFrom = new ChosenFrom(colors)
                        }),
                        SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);

                    // The button carries RemoveColorz, which lets RemoveColor drop this block and
                    // restore the add button.
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                         new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                         "Color" + z + " Entfernen",
                         new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                         typeof(SCButton),
                         new SCButtonDummy(parent+"Farbmodifikator "+ z + " Entfernen", new StandardInitValue("RemoveColor"+ z))),
                         SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);


                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        "Color" +z + " Seperator2",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                        typeof(SCSeperator),
                        new SCSeperatorDummy(parent, "#000000", 2)),
                        SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);



                    // Removes the entries captured before the inserts, leaving only the new block
                    // for color z.
                    foreach (var x in backup)
                    {
                        Properties.Remove(x);
                        SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                    }
                    SketchDataObjekt.Dbrh.scpc.RefreshView(null);
                    return true;
                }
                else if(type.StartsWith("RemoveColor"))
                {
                    // RemoveColor3 yields z = 3.
                    int z = Convert.ToInt32(type.Substring("RemoveColor".Length, type.Length - "RemoveColor".Length));

                    // Position of the block's first separator. All color entries lie at or below
                    // it, so it stays valid after they are removed. The add button is put back there.
                    int pos = SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name.ToString() == "Color" + z + " Seperator1" && x.Record.Reference == GetPropInfoType()));

                    // Removes the color group z as IsOfGroup defines it, again from a snapshot so
                    // Properties is not changed while being enumerated.
                    foreach (var x in Properties.Where(x => IsOfGroup(x, "Color", z)).ToList())
                    {
                        Properties.Remove(x);
                        SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                    }


                    // Puts the add button back at the saved position with the name and command
                    // that AddSelection gave it, so a later AddColor click works the same way.
                    // Here its label gets the two-space prefix.
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                         new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                         "Color" + z + " Hinzuf\u00FCgen",                        
                         new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                         typeof(SCButton),
                         new SCButtonDummy(parent+"FarbModifikator" + z +"\u00A0Hinzuf\u00FCgen", new StandardInitValue("AddColor"+z))),
                         pos, true);


                    SketchDataObjekt.Dbrh.scpc.RefreshView(null);
                    return true;
                }else if (type.StartsWith("AddSize"))
                {
                    // AddSize mirrors AddColor under the Size prefix: AddSize2 yields z = 2.
                    int z = Convert.ToInt32(type.Substring("AddSize".Length, type.Length - "AddSize".Length));

                    // Captured before the inserts and removed after them, for the same reasons as
                    // the color block.
                    List<SCProperty> backup = Properties.Where(x => IsOfGroup(x, "Size", z)).ToList();

                    // The fixed sizes plus Interpolieren, which makes SizeSelection add the table,
                    // field and range entries.
                    ChosenFrom sizes = new ChosenFrom(sizeDescriptors);
                    sizes.Add(new SCValueDescriptor("Interpolieren"));


                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                       new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                       "Size" +z+ " Seperator1",
                       new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                       typeof(SCSeperator),
                       new SCSeperatorDummy(parent+"Gr\u00F6\u00DFe f\u00FCr " + z , "#000000", 2)),
                       SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);




                    // SizezXXXVisualDetail starts at 3, the same value Search uses for a symbol
                    // without a size entry. Its value is what Search copies into scov.Sizes.
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        "Size" +z+ "XXXVisualDetail",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW,parent+"(Gr\u00F6\u00DFe) Gr\u00F6\u00DFen-Wert " + z) }),
                        typeof(SCPicker),
                        new SCPickerDummy(new StandardInitValue("3"))
                        {
                            ChosenFrom = new ChosenFrom(sizes)
                        }),
                        SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);

                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                         new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                         "Size" +z+ " Entfernen",
                         new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                         typeof(SCButton),
                         new SCButtonDummy(parent+"Gr\u00F6\u00DFenmodifikator " + z + " Entfernen", new StandardInitValue("RemoveSize"+z))),
                         SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);


                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        "Size" +z+ " Seperator2",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                        typeof(SCSeperator),
                        new SCSeperatorDummy(parent, "#000000", 2)),
                        SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);



                    foreach (var x in backup)
                    {
                        Properties.Remove(x);
                        SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                    }
                    SketchDataObjekt.Dbrh.scpc.RefreshView(null);
                    return true;
                }
                if (type.StartsWith("RemoveSize"))
                {
                    // RemoveSize6 yields z = 6. This branch is reached only after every earlier
                    // command has been ruled out, since each earlier branch returns.
                    int z = Convert.ToInt32(type.Substring("RemoveSize".Length, type.Length - "RemoveSize".Length));

                    // Position of the block's first separator. All size entries lie at or below
                    // it, so it stays valid after they are removed. The add button is put back there.
                    int pos = SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name.ToString() == "Size" + z + " Seperator1" && x.Record.Reference == GetPropInfoType()));

                    // Removes the size group z from a snapshot, as in RemoveColor.
                    foreach (var x in Properties.Where(x => IsOfGroup(x, "Size", z)).ToList())
                    {
                        Properties.Remove(x);
                        SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                    }


                    // Restores the add button with its original name and command at the position
                    // of the removed block's first separator.
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                         new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                         "Size" + z + " Hinzuf\u00FCgen",
                         new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                         typeof(SCButton),
                         new SCButtonDummy(parent+"Gr\u00F6\u00DFenmodifkator" + z + "\u00A0Hinzuf\u00FCgen", new StandardInitValue("AddSize"+z))),
                         pos, true);


                    SketchDataObjekt.Dbrh.scpc.RefreshView(null);
                    return true;
                }


            }
            catch(Exception e)
            {
                // Errors go to the shared MhErrorLogger instance instead of propagating, so the
                // caller only sees the false result.
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
            // Reached when the command matched no branch or a branch threw.
            return false;
        }

        /// <summary>
        /// Returns the static PropInfo type dummy
        /// </summary>
        /// <returns></returns>
        public override StaticPropInfo GetDummyPropInfoType() => StaticPropInfo.DUMMY_SYMBOLMAP;

        /// <summary>
        /// Handling of filtering
        /// </summary>
        /// <param name="changedProperty"></param>
        private void Filtering(SCProperty changedProperty)
        {
            // Extracts the filter number between the Filter prefix and the first XXX. Example: in
            // Filter12XXXOp, XXX is at index 8, so the substring starts at 6 with length 2 and
            // gives 12. A name without XXX makes IndexOf return -1, and Substring throws.
            int i = Convert.ToInt32(changedProperty.Name.ToString().Substring("Filter".Length, changedProperty.Name.ToString().IndexOf("XXX") - "Filter".Length));


            // Collects the later-stage entries of this filter as removal candidates. Including XXX
            // in the prefix keeps filter 1 from matching Filter12XXX entries. The From picker,
            // buttons and separators are excluded, so they survive every stage.
            List<SCProperty> backups = Properties.Where(x => x.Name.ToString().StartsWith("Filter" + i + "XXX") && !x.Name.ToString().EndsWith("From") && !(x is SCButton) && !(x is SCSeperator))
                .ToList();

            // New entries go directly after the changed picker. The index is taken before any
            // removal.
            int pos = SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.FirstOrDefault(x => x.Name == changedProperty.Name && x.Record.Reference == GetPropInfoType())) + 1;

            // Stage 1: a new table invalidates everything chosen after it, so the field, operator
            // and value entries are removed. A field picker listing every property of the chosen
            // table's record type is then inserted.
            if (changedProperty.Name.ToString().EndsWith("XXXFrom"))
            {


                foreach (var x in backups)
                {
                    Properties.Remove(x);
                    SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                }



                SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        "Filter" + i + "XXXName",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Filter) Feld " + i) }),
                        typeof(SCPicker),
                        new SCPickerDummy()
                        {
                            ChosenFrom = new ChosenFrom(GetRecordProperties((string)changedProperty.Value).Select(x => new SCValueDescriptor(x.Name)).ToList())
                        }),
                        pos, true);
            }

            // From here on the field picker is no longer a candidate, so later stages remove only
            // what depends on the field. Example: changing Filter2XXXName removes Filter2XXXOp and
            // Filter2XXXValue but keeps Filter2XXXName itself.
            backups = backups.Where(x => !x.Name.ToString().EndsWith("XXXName")).ToList();


            // Stage 2: the chosen field decides which operators fit. Numeric fields get six
            // comparisons; these are int, short, float and double and their nullable forms. Any
            // other type gets Enthält paired with % and Außer paired with !=.
            if (changedProperty.Name.ToString().EndsWith("XXXName"))
            {

                foreach (var x in backups)
                {
                    Properties.Remove(x);
                    SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                }

                ChosenFrom operators;

                SCProperty from = GetProperty("Filter" + i + "XXXFrom");

                // Looks the field up by name among the properties of the table chosen in
                // FilterzXXXFrom. Its declared property type drives the operator list below.
                PropertyInfo field = GetRecordProperties((string) from.Value).FirstOrDefault(x => x.Name == (string)changedProperty.Value);

                if(field.PropertyType == typeof(int?) || field.PropertyType == typeof(int) || field.PropertyType == typeof(short?) || field.PropertyType == typeof(short) || 
                    field.PropertyType == typeof(float?) || field.PropertyType == typeof(float) || field.PropertyType == typeof(double?) || field.PropertyType == typeof(double))
                {
                    operators = new ChosenFrom()
                        {
                            new SCValueDescriptor(">"),
                            new SCValueDescriptor(">="),
                            new SCValueDescriptor("<"),
                            new SCValueDescriptor("<="),
                            new SCValueDescriptor("="),
                            new SCValueDescriptor("!=")
                        };
                }
                else
                {
                    operators = new ChosenFrom()
                        {
                            new SCValueDescriptor("Enth\u00E4lt", "%"),
                            new SCValueDescriptor("Au\u00DFer","!="),
                        };
                }


                 // Search sends every operator except % through ComparisonOperator, which accepts
                 // exactly the six numeric comparisons listed here, including the != also used by
                 // Außer. It turns % into a contains match.
                 SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        "Filter" + i + "XXXOp",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Filter) Vergleichsoperator " + i) }),
                        typeof(SCPicker),
                        new SCPickerDummy()
                        {
                            ChosenFrom = new ChosenFrom(operators)
                        }),
                        pos, true);
            }

            // Stage 3 keeps the operator as well and removes only what follows it.
            backups = backups.Where(x => !x.Name.ToString().EndsWith("XXXOp")).ToList();


            if (changedProperty.Name.ToString().EndsWith("XXXOp"))
            {

                foreach (var x in backups)
                {
                    Properties.Remove(x);
                    SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                }

                SCProperty from = GetProperty("Filter" + i + "XXXFrom");
                PropertyInfo field = GetRecordProperties((string)from.Value).FirstOrDefault(x => x.Name == (string)changedProperty.Value);



                // A Brennstoffart field gets a picker of fixed codes with % for all values; other
                // fields get a free-text value. Search's filter loop runs over consecutive numbers
                // while FilterjXXXValue exists. A filter therefore takes effect only from this
                // stage on, and a lower-numbered filter without a value stops the loop before
                // higher ones.
                if ((string)GetProperty("Filter" + i + "XXXName").Value == "Brennstoffart")
                {
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                          new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                          "Filter" + i + "XXXValue",
                          new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Filter) Wert " + i) }),
                          typeof(SCPicker),
                          new SCPickerDummy()
                          {
                              ChosenFrom = new ChosenFrom()
                                {
                                    new SCValueDescriptor("Alle", "%"),
                                    new SCValueDescriptor("Frei", "-"),
                                    new SCValueDescriptor("Fest","F"),
                                    new SCValueDescriptor("Gas","G"),
                                    new SCValueDescriptor("\u00D6l","\u00D6"),
                                }
                          }),
                          pos, true);
                }
                else
                {
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                          new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                          "Filter" + i + "XXXValue",
                          new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Filter) Wert " + i) }),
                          typeof(string),
                          new SCStringPropertyDummy("")),
                          pos, true);
                }
            }
            // Refreshes once after whichever stage ran. A name that matches no stage still
            // triggers a refresh, without changing the block.
            SketchDataObjekt.Dbrh.scpc.RefreshView(null);
        }
        /// <summary>
        /// Handling of time interpolation
        /// </summary>
        /// <param name="changedProperty"></param>
        private void TimeSelection(SCProperty changedProperty)
        {
            // The time block has one fixed prefix and no number, so names such as TimeXXXName are
            // built directly from it.
            string type = "Time";                                            

            // Candidates are Time entries other than the From picker, buttons and separators, such
            // as TimeXXXName, TimeXXXOp and the four range entries.
            List<SCProperty> backups = Properties.Where(x => x.Name.ToString().StartsWith(type) && !x.Name.ToString().EndsWith("From") && !(x is SCButton) && !(x is SCSeperator))
                .ToList();
            int pos = SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.FirstOrDefault(x => x.Name == changedProperty.Name && x.Record.Reference == GetPropInfoType())) + 1;

            // A new table removes all later stages and offers only numeric fields, since Search
            // compares the field with a float time value.
            if (changedProperty.Name.ToString().EndsWith("XXXFrom"))
            {

                foreach (var x in backups)
                {
                    Properties.Remove(x);
                    SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                }

                SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        type + "XXXName",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Zeitraffer) Feld ") }),
                        typeof(SCPicker),
                        new SCPickerDummy()
                        {
                            ChosenFrom = new ChosenFrom(GetRecordProperties((string)changedProperty.Value).Where(y => y.PropertyType == typeof(int?) || y.PropertyType == typeof(int) || y.PropertyType == typeof(short?) || y.PropertyType == typeof(short)
                                                                                            || y.PropertyType == typeof(float?) || y.PropertyType == typeof(float) || y.PropertyType == typeof(double?) || y.PropertyType == typeof(double))
                                                                                            .Select(x => new SCValueDescriptor(x.Name)).ToList())
                        }),
                        pos, true);
            }


            // The field picker leaves the candidates, so choosing a field removes only the
            // operator and range entries.
            backups = backups.Where(x => !x.Name.ToString().EndsWith("XXXName")).ToList();


            // A new field offers seven operators and starts at >. Search handles >< as a half-open
            // range of one interval and never passes it to ComparisonOperator.
            if (changedProperty.Name.ToString().EndsWith("XXXName"))
            {

                foreach (var x in backups)
                {
                    Properties.Remove(x);
                    SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                }

                ChosenFrom operators;

                SCProperty from = GetProperty(type + "XXXFrom");
                PropertyInfo field = GetRecordProperties((string)from.Value).FirstOrDefault(x => x.Name == (string)changedProperty.Value);


                operators = new ChosenFrom()
                        {
                            new SCValueDescriptor(">"),
                            new SCValueDescriptor(">="),
                            new SCValueDescriptor("<"),
                            new SCValueDescriptor("<="),
                            new SCValueDescriptor("="),
                            new SCValueDescriptor("!="),
                            new SCValueDescriptor("><")                            
                        };


                SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                       new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                       type + "XXXOp",
                       new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Zeitraffer) Vergleichsoperator: ") }),
                       typeof(SCPicker),
                       new SCPickerDummy(new StandardInitValue(">"))
                       {
                           ChosenFrom = new ChosenFrom(operators)
                       }),
                       pos, true);
            }


            backups = backups.Where(x => !x.Name.ToString().EndsWith("XXXOp")).ToList();

            // Choosing an operator replaces the range entries with four new ones set to 0. Search
            // computes step m's time as TimeXXXMin + TimeXXXIntervall × m, so with everything at 0
            // every step gets time 0.
            if (changedProperty.Name.ToString().EndsWith("XXXOp"))
            {

                foreach (var x in backups)
                {
                    Properties.Remove(x);
                    SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                }





                SCProperty from = GetProperty(type + "XXXFrom");
                PropertyInfo field = GetRecordProperties((string)from.Value).FirstOrDefault(x => x.Name == (string)changedProperty.Value);

                SCProperty selected = GetProperty(type + "XXXName");

                SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                      new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                      type + "XXXMax",
                      new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Zeitraffer) Max-Wert ") }),
                      typeof(float),
                      new SCFloatPropertyDummy(0)),
                      pos, true);

                SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                     new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                     type + "XXXMin",
                     new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Zeitraffer) Min-Wert ") }),
                     typeof(float),
                     new SCFloatPropertyDummy(0)),
                     pos, true);

                SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                     new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                     type + "XXXIntervall",
                     new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Zeitraffer) Intervall ") }),
                     typeof(float),
                     new SCFloatPropertyDummy(0)),
                     pos, true);

                SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                     new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                     type + "XXXSeconds",
                     new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Zeitraffer) Sekunden ") }),
                     typeof(float),
                     new SCFloatPropertyDummy(0)),
                     pos, true);
            }

            SketchDataObjekt.Dbrh.scpc.RefreshView(null);
        }
          /// <summary>
        /// Handling of color interpolation
        /// </summary>
        /// <param name="changedProperty"></param>
        private void ColorSelection(SCProperty changedProperty)
        {
            // Two-space label prefix, matching the prefix ButtonFunction uses for color modifier
            // entries.
            string parent = "  ";

            string type = "Color";
            // Color7XXXFrom gives 7: the digits between the Color prefix and the first XXX.
            int i = Convert.ToInt32(changedProperty.Name.ToString().Substring(type.Length, changedProperty.Name.ToString().IndexOf("XXX") - type.Length));

            // Candidates exclude the VisualDetail picker that starts the chain, plus buttons and
            // separators. Because the prefix includes XXX, color 1 does not match Color12XXX
            // entries.
            List<SCProperty> backups = Properties.Where(x => x.Name.ToString().StartsWith(type + i + "XXX") && !x.Name.ToString().EndsWith("XXXVisualDetail") && !(x is SCButton) && !(x is SCSeperator))
                .ToList();



            int pos = SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.FirstOrDefault(x => x.Name == changedProperty.Name && x.Record.Reference == GetPropInfoType())) + 1;


            // Stage 1: a new VisualDetail value clears the interpolation entries. Only the
            // Interpolieren choice adds a table picker. A fixed color ends the chain, and Search
            // then uses that color through scov.Colors.
            if (changedProperty.Name.ToString().EndsWith("XXXVisualDetail"))
            {


                foreach (var x in backups)
                {
                    Properties.Remove(x);
                    SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                }
                if ((string)changedProperty.Value == "Interpolieren")
                {
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                      new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                      type + i + "XXXFrom",
                      new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW,parent+"(Farbe) Tabelle "+ i) }),
                      typeof(SCPicker),
                      new SCPickerDummy()
                      {
                          ChosenFrom = new ChosenFrom()
                                {
                                    new SCValueDescriptor("Objekte"),
                                    new SCValueDescriptor("Feuerst\u00E4tten"),
                                    new SCValueDescriptor("Rauchf\u00E4nge"),
                                    new SCValueDescriptor("Emissionen"),
                                }
                      }),
                      pos, true);
                }

            }

            // The table picker leaves the candidates, so a table change removes only the field and
            // range entries.
            backups = backups.Where(x => !x.Name.ToString().EndsWith("XXXFrom")).ToList();
           
            // Stage 2 lists only numeric fields of the chosen table, since Search converts the
            // field value with ToFloat for interpolation.
            if (changedProperty.Name.ToString().EndsWith("XXXFrom"))
            {

                foreach (var x in backups)
                {
                    Properties.Remove(x);
                    SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                }


                SketchChim.SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchChim.SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        type + i + "XXXName",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, parent+"(Farbe) Feld " + i) }),
                        typeof(SCPicker),
                        new SCPickerDummy()
                        {
                            ChosenFrom = new ChosenFrom(GetRecordProperties((string)changedProperty.Value).Where(x => x.PropertyType == typeof(int?) || x.PropertyType == typeof(int) || x.PropertyType == typeof(short?) || x.PropertyType == typeof(short)
                            || x.PropertyType == typeof(float?) || x.PropertyType == typeof(float) || x.PropertyType == typeof(double?) || x.PropertyType == typeof(double)).Select(x => new SCValueDescriptor(x.Name)).ToList())
                        }),
                        pos, true);
            }
            backups = backups.Where(x => !x.Name.ToString().EndsWith("XXXName")).ToList();
           

            // Stage 3 adds range bounds at 0 and end colors with preset hex values; Search
            // interpolates only when all four exist. There the value maps to (value −
            // NormalizeMin) / (NormalizeMax − NormalizeMin), clamped to 0..1 and passed to
            // ColorInterpolation with MinColor and MaxColor. Example: bounds 10 and 20 with value
            // 15 give 0.5.
            if (changedProperty.Name.ToString().EndsWith("XXXName"))
            {

                foreach (var x in backups)
                {
                    Properties.Remove(x);
                    SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                }



                SCProperty from = GetProperty(type+i + "XXXFrom");
                PropertyInfo field = GetRecordProperties((string)from.Value).FirstOrDefault(x => x.Name == (string)changedProperty.Value);


                SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                      new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                      type + i + "XXXNormalizeMax",
                      new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, parent+"(Farbe) Max-Wert " + i) }),
                      typeof(float),
                      new SCFloatPropertyDummy(0)),
                      pos, true);

                SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                     new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                     type + i + "XXXNormalizeMin",
                     new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, parent + "(Farbe) Min-Wert " + i) }),
                     typeof(float),
                     new SCFloatPropertyDummy(0)),
                     pos, true);

                SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                  new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                  type + i + "XXXMaxColor",
                  new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, parent + "(Farbe) Max-Farbe " + i) }),
                  typeof(SCPicker),
                  new SCPickerDummy(new StandardInitValue("#ff0000"))
                  {
                      ChosenFrom = new ChosenFrom(colorDescriptors)
                  }),
                  pos, true);

                SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                              new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                              type + i + "XXXMinColor",
                              new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, parent + "(Farbe) Min-Farbe " + i) }),
                                typeof(SCPicker),
                                new SCPickerDummy(new StandardInitValue("#00ff00"))
                                {
                                    ChosenFrom = new ChosenFrom(colorDescriptors)
                                }),
                              pos, true);
            }


            SketchDataObjekt.Dbrh.scpc.RefreshView(null);
        }

          /// <summary>
        /// Handling of size interpolation
        /// </summary>
        /// <param name="changedProperty"></param>
        protected override void SizeSelection(SCProperty changedProperty)
        {
            // Follows the same staged layout as ColorSelection, under the Size prefix and with
            // sizes instead of colors.
            string parent = "  ";
            string type = "Size";

            // Size4XXXName gives 4: the digits between the Size prefix and the first XXX.
            int i = Convert.ToInt32(changedProperty.Name.ToString().Substring(type.Length, changedProperty.Name.ToString().IndexOf("XXX") - type.Length));

            List<SCProperty> backups = Properties.Where(x => x.Name.ToString().StartsWith(type + i + "XXX") && !x.Name.ToString().EndsWith("XXXVisualDetail") && !(x is SCButton) && !(x is SCSeperator))
                .ToList();



            int pos = SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.FirstOrDefault(x => x.Name == changedProperty.Name && x.Record.Reference == GetPropInfoType())) + 1;


            // Stage 1 mirrors the color case: only Interpolieren adds a table picker. A fixed size
            // ends the chain, and Search uses it through scov.Sizes.
            if (changedProperty.Name.ToString().EndsWith("XXXVisualDetail"))
            {


                foreach (var x in backups)
                {
                    Properties.Remove(x);
                    SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                }

                if ((string)changedProperty.Value == "Interpolieren")
                {
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                      new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                      type + i + "XXXFrom",
                      new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, parent+"(Gr\u00F6\u00DFe) Tabelle " + i) }),
                      typeof(SCPicker),
                      new SCPickerDummy()
                      {
                          ChosenFrom = new ChosenFrom()
                                {
                                    new SCValueDescriptor("Objekte"),
                                    new SCValueDescriptor("Feuerst\u00E4tten"),
                                    new SCValueDescriptor("Rauchf\u00E4nge"),
                                    new SCValueDescriptor("Emissionen"),
                                }
                      }),
                      pos, true);
                }
            }

            backups = backups.Where(x => !x.Name.ToString().EndsWith("XXXFrom")).ToList();
           
            // Stage 2 lists only numeric fields, since Search converts the value with ToFloat.
            if (changedProperty.Name.ToString().EndsWith("XXXFrom"))
            {

                foreach (var x in backups)
                {
                    Properties.Remove(x);
                    SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                }


                SketchChim.SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchChim.SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        type + i + "XXXName",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, parent+"(Gr\u00F6\u00DFe) Feld " + i) }),
                        typeof(SCPicker),
                        new SCPickerDummy()
                        {
                            ChosenFrom = new ChosenFrom(GetRecordProperties((string)changedProperty.Value).Where(y => y.PropertyType == typeof(int?) || y.PropertyType == typeof(int) || y.PropertyType == typeof(short?) || y.PropertyType == typeof(short)
                                                                                            || y.PropertyType == typeof(float?) || y.PropertyType == typeof(float) || y.PropertyType == typeof(double?) || y.PropertyType == typeof(double))
                                                                                            .Select(x => new SCValueDescriptor(x.Name)).ToList())
                        }),
                        pos, true);
            }


            backups = backups.Where(x => !x.Name.ToString().EndsWith("XXXName")).ToList();
           

            // Stage 3 adds range bounds at 0 and end sizes, with MaxSize starting at 10 and
            // MinSize at 1. Search maps value v to MinSize + (MaxSize − MinSize) × (v −
            // NormalizeMin) / (NormalizeMax − NormalizeMin), clamped between MinSize and MaxSize.
            // Example: bounds 0 and 100, sizes 1 and 10, v = 50 give 5.5.
            if (changedProperty.Name.ToString().EndsWith("XXXName"))
            {

                foreach (var x in backups)
                {
                    Properties.Remove(x);
                    SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                }


                SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                      new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                      type + i + "XXXNormalizeMax",
                      new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, parent+"(Gr\u00F6\u00DFe) Max-Wert " + i) }),
                      typeof(float),
                      new SCFloatPropertyDummy(0)),
                      pos, true);

                SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                     new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                     type + i + "XXXNormalizeMin",
                     new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, parent + "(Gr\u00F6\u00DFe) Min-Wert " + i) }),
                     typeof(float),
                     new SCFloatPropertyDummy(0)),
                     pos, true);

                SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                  new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                  type + i + "XXXMaxSize",
                  new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, parent + "(Gr\u00F6\u00DFe) Max-Gr\u00F6\u00DFe " + i) }),
                  typeof(SCPicker),
                  new SCPickerDummy(new StandardInitValue(10))
                  {
                      ChosenFrom = new ChosenFrom(sizeDescriptors)
                  }),
                  pos, true);

                SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                              new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                              type + i + "XXXMinSize",
                              new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, parent + "(Gr\u00F6\u00DFe) Min-Gr\u00F6\u00DFe " + i) }),
                                typeof(SCPicker),
                                 new SCPickerDummy(new StandardInitValue("1"))
                                {
                                    ChosenFrom = new ChosenFrom(sizeDescriptors)
                                }),
                              pos, true);
            }


            SketchDataObjekt.Dbrh.scpc.RefreshView(null);
        }

         /// <summary>
        /// Handling of symbol interpolation
        /// </summary>
        /// <param name="changedProperty"></param>
        private void SymbolSelection(SCProperty changedProperty)
        {
            // Select3XXXFrom gives 3: the digits between the Select prefix and the first XXX.
            int i = Convert.ToInt32(changedProperty.Name.ToString().Substring("Select".Length, changedProperty.Name.ToString().IndexOf("XXX") - "Select".Length));


            // Candidates are the later-stage Select entries of symbol i, excluding the table
            // picker, buttons and separators. The symbol's shape entry has the Symbol prefix, so
            // no stage here removes it.
            List<SCProperty> backups = Properties.Where(x => x.Name.ToString().StartsWith("Select" + i + "XXX") && !x.Name.ToString().EndsWith("From") && !(x is SCButton) && !(x is SCSeperator))
                .ToList();

            int pos = SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.FirstOrDefault(x => x.Name == changedProperty.Name && x.Record.Reference == GetPropInfoType())) + 1;

            // Stage 1: a new table removes all later entries and lists every field of its record
            // type, not only numeric ones, since Search matches the symbol field with LIKE.
            if (changedProperty.Name.ToString().EndsWith("XXXFrom"))
            {


                foreach (var x in backups)
                {
                    Properties.Remove(x);
                    SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                }



                SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        "Select" + i + "XXXName",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Symbol) Feld " + i) }),
                        typeof(SCPicker),
                        new SCPickerDummy()
                        {
                            ChosenFrom = new ChosenFrom(GetRecordProperties((string)changedProperty.Value).Select(x => new SCValueDescriptor(x.Name)))
                        }),
                        pos, true);
            }

            backups = backups.Where(x => !x.Name.ToString().EndsWith("XXXName")).ToList();


            // Stage 2 adds the value that Search matches the field against with LIKE; an empty
            // value becomes % there and matches any non-null value. A Brennstoffart field gets
            // fixed codes instead of free text.
            if (changedProperty.Name.ToString().EndsWith("XXXName"))
            {

                foreach (var x in backups)
                {
                    Properties.Remove(x);
                    SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                }

                SCProperty from = GetProperty("Select" + i + "XXXFrom");
                PropertyInfo field = GetRecordProperties((string)from.Value).FirstOrDefault(x => x.Name == (string)changedProperty.Value);

                if ((string)GetProperty("Select" + i + "XXXName").Value == "Brennstoffart")
                {
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                          new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                          "Select" + i + "XXXValue",
                          new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Symbol) Wert " + i) }),
                          typeof(SCPicker),
                          new SCPickerDummy()
                          {
                              ChosenFrom = new ChosenFrom()
                                {
                                    new SCValueDescriptor("Alle", "%"),
                                    new SCValueDescriptor("Frei", "-"),
                                    new SCValueDescriptor("Fest","F"),
                                    new SCValueDescriptor("Gas","G"),
                                    new SCValueDescriptor("\u00D6l","\u00D6"),
                                }
                          }),
                          pos, true);
                }
                else
                {
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                          new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                          "Select" + i + "XXXValue",
                          new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Symbol) Wert " + i) }),
                          typeof(string),
                          new SCStringPropertyDummy("")),
                          pos, true);
                }
            }

            // Further stages react to entries ending in XXXValue and XXXVisualization, each
            // removing only the candidates still left after it.
            backups = backups.Where(x => !x.Name.ToString().EndsWith("XXXValue")).ToList();

            if (changedProperty.Name.ToString().EndsWith("XXXValue"))
            {

                foreach (var x in backups)
                {
                    Properties.Remove(x);
                    SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                }
            }

            backups = backups.Where(x => !x.Name.ToString().EndsWith("XXXVisualization")).ToList();


            // Choosing Symbol as the visualization adds a SelectiXXXVisualDetail text entry with a
            // preset start value; other choices add nothing.
            if (changedProperty.Name.ToString().EndsWith("XXXVisualization"))
            {

                foreach (var x in backups)
                {
                    Properties.Remove(x);
                    SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(y => y.Name == x.Name && y.Record.Reference == GetPropInfoType()));
                }

                string start = "";

                if ((string)changedProperty.Value == "Symbol")
                {
                    start = "https://developers.google.com/maps/documentation/javascript/examples/full/images/beachflag.png";
                    SketchDataObjekt.Dbrh.scpc.AddDescriptor(
                        new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(),
                        "Select" + i + "XXXVisualDetail",
                        new System.Collections.ObjectModel.ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),                        
                        typeof(string), new SCStringPropertyDummy(start)),
                        pos, true);
                }
            }

            SketchDataObjekt.Dbrh.scpc.RefreshView(null);
        }

        /// <summary>
        /// Formats a user value for a query: numbers as they are, everything else as a quoted string
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ToSqlLiteral(object value)
        {
            // A null value becomes an empty string, which is then quoted as ''.
            string text = value?.ToString() ?? "";
            double number;
            // A value passes through unchanged only if it parses as a finite double in the
            // invariant culture. Examples: 42, 3.5 and 1e3 stay as they are, while 3,5 does not
            // parse and becomes '3,5'. NaN and Infinity parse but are not finite, so they are
            // quoted too.
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) && !double.IsNaN(number) && !double.IsInfinity(number))
                return text;
            // Doubles any single quote inside the text, as SQL string literals require: it's
            // becomes 'it''s'.
            return "'" + text.Replace("'", "''") + "'";
        }

        /// <summary>
        /// Returns the table alias of one of the selectable tables
        /// </summary>
        /// <param name="universe"></param>
        /// <returns></returns>
        private static string TableAlias(string universe)
        {
            // Matches without regard to case by upper-casing with the current culture, so Objekte
            // and OBJEKTE both pass. A null name matches no case and reaches the throw.
            switch (universe?.ToUpper())
            {
                case "OBJEKTE":
                case "FEUERSTÄTTEN":
                case "RAUCHFÄNGE":
                case "EMISSIONEN":
                    // The alias is the first character of the name as given: Objekte gives O,
                    // Feuerstätten F, Rauchfänge R and Emissionen E. These are the letters the
                    // FROM list in Search declares.
                    return universe.Substring(0, 1);
            }
            // Any other name throws; the catch around the caller decides how much of the search is
            // abandoned.
            throw new ArgumentException("Unknown table " + universe);
        }

        /// <summary>
        /// Returns the field name if it is a field of the given table
        /// </summary>
        /// <param name="universe"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        private string ColumnName(string universe, string field)
        {
            // Accepts a field only if GetRecordProperties lists a property with exactly that name
            // for the table; the comparison is case-sensitive. The name is returned unchanged and
            // placed into the SQL text as the column.
            if (field == null || !GetRecordProperties(universe).Any(p => p.Name == field))
                throw new ArgumentException("Unknown field " + field);
            return field;
        }

        /// <summary>
        /// Returns the comparison operator if it is one of the selectable operators
        /// </summary>
        /// <param name="op"></param>
        /// <returns></returns>
        private static string ComparisonOperator(string op)
        {
            // Accepts exactly the six comparisons that Filtering and TimeSelection offer for
            // numeric fields. Callers handle >< and % before calling this, and anything else
            // throws.
            switch (op)
            {
                case ">":
                case ">=":
                case "<":
                case "<=":
                case "=":
                case "!=":
                    return op;
            }
            throw new ArgumentException("Unknown operator " + op);
        }

        /// <summary>
        /// Searches special record
        /// </summary>
        /// <param name="Running">Stops search on false</param>
        public override Dictionary<float, SynchronizedCollection<ISCDrawRecord>> Search(ref bool Running, SCOverViewData scov, int maxtimes)
        {
            // Holds one entry per time step, keyed by the step's time value, with the records of
            // all symbols for that step.
            Dictionary<float, SynchronizedCollection<ISCDrawRecord>> ret = new Dictionary<float, SynchronizedCollection<ISCDrawRecord>>();
            try
            {
                // All settings are read from the current visualization's properties by their
                // composed names, not from this instance's Properties.
                ISCDrawRecord curVis = scov.currentVisualization;
                // Runs at most maxtimes steps. Running is passed by ref and read before each step,
                // each symbol and each filter, so a change to the caller's variable stops the
                // search at the next check.
                for (int m = 0; m < maxtimes && Running; m++)
                {
                    // The symbol, color and size lists are rebuilt at every step, so after the
                    // loop they describe the last step. Record indexes point into these lists.
                    scov.Symbols = new List<string>();
                    scov.Colors = new List<string>();
                    scov.Sizes = new List<string>();
                    // Symbol numbering starts at 1, matching the names ButtonFunction creates.
                    int i = 1;




                    // Every query selects the object coordinates, and the base condition excludes
                    // rows with missing or zero latitude or longitude. Columns are appended with
                    // trailing commas and conditions with trailing AND, and both are trimmed
                    // before the query runs.
                    string query = "SELECT DISTINCT O.LATITUDE, O.LONGITUDE, ";
                    string condition = "WHERE O.LATITUDE is not null AND O.LONGITUDE is not null AND O.LATITUDE != 0 AND O.LONGITUDE != 0 AND ";

                    // Stays 0 when there is no time block. The result key and each record's
                    // RafferId take this value.
                    float time = 0;


                    List<string> tables = new List<string>();
                    // With a time block, every symbol's query for this step gets the time column
                    // and a condition on it. The time table goes into tables so that its join is
                    // included.
                    if (curVis.GetProperty("TimeXXXFrom") != null)
                    {
                        string universe = (string)curVis.GetProperty("TimeXXXFrom").Value;
                        tables.Add(universe);




                        // Only the outer catch covers this block, so an unknown table, field or
                        // operator here ends the whole search and keeps the steps collected so
                        // far.
                        string alias = TableAlias(universe);
                        query += alias;
                        string field = ColumnName(universe, (string)curVis.GetProperty("TimeXXXName").Value);
                        query += "." + field + ",";
                        string op = (string)curVis.GetProperty("TimeXXXOp").Value;
                        // The range operator >< is not a SQL operator, so it skips
                        // ComparisonOperator and is expanded into two conditions below.
                        if (op != "><")
                            op = ComparisonOperator(op);

                        // Example: TimeXXXMin 2000, TimeXXXIntervall 5 and m = 3 give time 2015.
                        time = (float)curVis.GetProperty("TimeXXXMin").Value + ((float)curVis.GetProperty("TimeXXXIntervall").Value) * m;

                        if (op == "><")
                        {
                            // For >< each step covers a half-open range of one interval. With time
                            // 2015 and interval 5 the conditions are field >= 2015 and field <
                            // 2020, so neighbouring steps do not overlap.
                            condition += " " + alias + "." + field + " >= " + time + " AND ";
                            condition += " " + alias + "." + field + " < " + ((float)(time) + ((float)curVis.GetProperty("TimeXXXIntervall").Value)) + " AND ";
                        }
                        else
                        {
                            // Other operators compare the field with the step's start only, for
                            // example field > 2015.
                            condition += " " + alias + "." + field + " " + op + " " + time + " AND ";
                        }

                        
                    }

                    // Starts empty and collects each symbol's records through Union.
                    IEnumerable<ISCDrawRecord> records = new RecordList<SCOVRecordFields>();





                    // Reads symbols 1, 2, 3 and so on while SymboliXXXVisualDetail exists. The
                    // first missing number ends the loop, so symbols above a gap in the numbering
                    // are not queried.
                    while ((curVis.GetProperty("Symbol" + i + "XXXVisualDetail") != null) && Running)
                    {
                        // A failure in one symbol is logged, and that symbol is skipped while the
                        // others still run.
                        try
                        {
                            // Copying the shared table list, query and condition lets each symbol
                            // add its own columns and conditions without affecting the next
                            // symbol.
                            List<string> tablesSymbol = new List<string>(tables);


                            string tempQuery = query;
                            string tempCondition = condition;

                            //search
                            string universe = (string)curVis.GetProperty("Select" + i + "XXXFrom").Value;                            
                            tablesSymbol.Add(universe);



                            string alias = TableAlias(universe);
                            tempQuery += alias;
                            // Returns the row id as SCOVId, followed by the symbol's chosen field.
                            tempQuery += ".ID as SCOVId, ";
                            string field = ColumnName(universe, (string)curVis.GetProperty("Select" + i + "XXXName").Value);
                            tempQuery += alias;
                            tempQuery += "." + field + ", ";


                            // A color table exists only after the color modifier was set to
                            // Interpolieren and a table chosen. Its field is then selected, and
                            // rows where it is null are excluded so that interpolation has a
                            // value.
                            if (curVis.GetProperty("Color" + i + "XXXFrom") != null)
                            {
                                string colorUniverse = (string)curVis.GetProperty("Color" + i + "XXXFrom").Value;
                                tablesSymbol.Add(colorUniverse);


                                string colorAlias = TableAlias(colorUniverse);
                                tempQuery += colorAlias;
                                string colorField = ColumnName(colorUniverse, (string)curVis.GetProperty("Color" + i + "XXXName").Value);
                                tempQuery += "." + colorField + ", ";

                                tempCondition += " " + colorAlias + "." + colorField + " is not null AND ";
                            }
                            // The size modifier adds its column and not-null condition the same
                            // way.
                            if (curVis.GetProperty("Size" + i + "XXXFrom") != null)
                            {
                                string sizeUniverse = (string)curVis.GetProperty("Size" + i + "XXXFrom").Value;
                                tablesSymbol.Add(sizeUniverse);


                                string sizeAlias = TableAlias(sizeUniverse);
                                tempQuery += sizeAlias;
                                string sizeField = ColumnName(sizeUniverse, (string)curVis.GetProperty("Size" + i + "XXXName").Value);
                                tempQuery += "." + sizeField + ", ";

                                tempCondition += " " + sizeAlias + "." + sizeField + " is not null AND ";
                            }




                            {
                                // Matches the symbol's value with LIKE, with single quotes
                                // doubled. An empty value becomes %, which matches any non-null
                                // field value. scov.ValueName ends up holding the field of the
                                // last symbol processed.
                                string symbolFilter = (string)curVis.GetProperty("Select" + i + "XXXValue").Value;
                                scov.ValueName = field;
                                if (string.IsNullOrEmpty(symbolFilter))
                                {
                                    symbolFilter = "%";
                                }

                                // Removes the trailing comma and space left by the last appended
                                // column.
                                tempQuery = tempQuery.Substring(0, tempQuery.Length - 2);
                                tempCondition += " " + alias + "." + field + " like '" + symbolFilter.Replace("'", "''") + "' AND ";
                            }


                            // Filters apply to every symbol's query. Numbering starts at 1, and
                            // the loop stops at the first j without a FilterjXXXValue entry.
                            for (int j = 1; (curVis.GetProperty("Filter" + j + "XXXValue") != null) && Running; j++)
                            {
                                // Every lookup and check that can throw comes before anything is
                                // appended, so a failing filter is logged and leaves tempCondition
                                // and tablesSymbol untouched.
                                try
                                {
                                    string filterUniverse = (string)curVis.GetProperty("Filter" + j + "XXXFrom").Value;
                                    string filterAlias = TableAlias(filterUniverse);
                                    string filterField = ColumnName(filterUniverse, (string)curVis.GetProperty("Filter" + j + "XXXName").Value);
                                    string op = (string)curVis.GetProperty("Filter" + j + "XXXOp").Value;
                                    // % comes from the Enthält choice in Filtering and becomes a
                                    // contains match; every other operator must pass
                                    // ComparisonOperator.
                                    if (op != "%")
                                        op = ComparisonOperator(op);

                                    tablesSymbol.Add(filterUniverse);


                                    tempCondition += filterAlias;

                                    tempCondition += "." + filterField;

                                    if (op == "%")
                                    {
                                        // Contains match: the value Gas becomes LIKE '%Gas%'.
                                        tempCondition += " like '%" + curVis.GetProperty("Filter" + j + "XXXValue").Value?.ToString()?.Replace("'", "''") + "%' AND ";
                                    }
                                    else
                                    {
                                        // Numbers go in as they are and other text as a quoted
                                        // literal, as ToSqlLiteral decides.
                                        tempCondition += " " + op + " " + ToSqlLiteral(curVis.GetProperty("Filter" + j + "XXXValue").Value) + " AND ";
                                    }


                                }
                                catch (Exception e)
                                {
                                    SingletonProvider<MhErrorLogger>.Instance.Add(e);
                                }
                            }




                            // OBJEKT O is always in the FROM list. Each other table is joined on
                            // its OBJEKT column against O.NUMMER, and only when some part of this
                            // symbol's query names it.
                            string condJoin = "FROM OBJEKT O, ";
                            // Compares the table choices in upper case, so the display names
                            // offered by the pickers select these joins.
                            if (tablesSymbol.FirstOrDefault(x => x.ToUpper() == "FEUERSTÄTTEN") != null)
                            {
                                tempCondition += " F.OBJEKT = O.NUMMER AND ";
                                condJoin += " FEUERSTAETTE F, ";

                            }
                            if (tablesSymbol.FirstOrDefault(x => x.ToUpper() == "EMISSIONEN") != null)
                            {
                                tempCondition += " E.OBJEKT = O.NUMMER AND ";


                                // When Feuerstätten is also present, E.FEUERSTAETTE must match
                                // F.BEZEICHNUNG as well.
                                if (tablesSymbol.FirstOrDefault(x => x.ToUpper() == "FEUERSTÄTTEN") != null)
                                {
                                    tempCondition += " E.FEUERSTAETTE = F.BEZEICHNUNG AND ";
                                }
                                condJoin += " EMISSION E, ";
                            }
                            if (tablesSymbol.FirstOrDefault(x => x.ToUpper() == "RAUCHFÄNGE") != null)
                            {
                                tempCondition += " R.OBJEKT = O.NUMMER AND ";
                                condJoin += " RAUCHFANG R, ";
                            }
                            // Drops the final trailing AND. The condition always ends with one
                            // here, because the symbol's LIKE condition is appended for every
                            // symbol.
                            tempCondition = tempCondition.Substring(0, tempCondition.Length - " AND ".Length);
                            // Drops the trailing comma and space of the FROM list.
                            condJoin = condJoin.Substring(0, condJoin.Length - 2) + " ";

                            // Runs the full statement through GetArbitraryTable. The cast needs a
                            // RecordList<SCOVRecordFields>; any other result throws and the symbol
                            // is logged and skipped.
                            IEnumerable<ISCDrawRecord> recs = (RecordList<SCOVRecordFields>)SketchDataObjekt.Dbrh.GetArbitraryTable(tempQuery + " " + condJoin + " " + tempCondition);

                            #region NumericHandling
                            // The symbol's index is the number of entries already in scov.Symbols
                            // for this step. A symbol that fails before its entry is added takes
                            // no index, so indexes stay consecutive. Example: if symbol 2 fails,
                            // symbol 3 gets index 1.
                            int symbolIndex = scov.Symbols.Count;
                            foreach (var x in recs)
                            {
                                // A failing record is logged and skipped here but stays in recs,
                                // so it is still returned with whatever fields were set before the
                                // failure.
                                try
                                {
                                    ((SCOVRecordFields)x).Symbol = symbolIndex;

                                    SCProperty minColor = curVis.GetProperty("Color" + i + "XXXMinColor");
                                    SCProperty maxColor = curVis.GetProperty("Color" + i + "XXXMaxColor");
                                    SCProperty minColorVal = curVis.GetProperty("Color" + i + "XXXNormalizeMin");
                                    SCProperty maxColorVal = curVis.GetProperty("Color" + i + "XXXNormalizeMax");


                                    // Interpolation applies only when all four color properties
                                    // exist, which ColorSelection creates once a field is chosen
                                    // under "Interpolieren". Otherwise the record uses the
                                    // symbol's fixed color at index symbolIndex.
                                    if (minColor != null && maxColor != null && minColorVal != null && maxColorVal != null)
                                    {
                                        // Reads the color field's value from the record's Fields
                                        // by the field name in upper case. Example: bounds 10 and
                                        // 20 with value 25 give 1.5, clamped to 1, so values
                                        // outside the range take the end colors.
                                        float val = ToFloat(((SCOVRecordFields)x).Fields.FirstOrDefault(y => y.Name.Equals(((string)curVis.GetProperty("Color" + i + "XXXName").Value).ToUpper())).Value);
                                        float normalized = (float)Math.Min(1, Math.Max(0, (val - ToFloat(minColorVal.Value)) / (ToFloat(maxColorVal.Value) - ToFloat(minColorVal.Value))));

                                        ((SCOVRecordFields)x).ColorHex = ColorInterpolation(((string)minColor.Value).ToUpper(), ((string)maxColor.Value).ToUpper(), normalized);
                                    }
                                    else
                                    {
                                        ((SCOVRecordFields)x).Color = symbolIndex;
                                    }


                                    SCProperty minSize = curVis.GetProperty("Size" + i + "XXXMinSize");
                                    SCProperty maxSize = curVis.GetProperty("Size" + i + "XXXMaxSize");
                                    SCProperty minSizeVal = curVis.GetProperty("Size" + i + "XXXNormalizeMin");
                                    SCProperty maxSizeVal = curVis.GetProperty("Size" + i + "XXXNormalizeMax");

                                    // As with color, the computed size is used only when all four
                                    // size properties exist. Otherwise the record uses the fixed
                                    // size at index symbolIndex.
                                    if (minSize != null && maxSize != null && minSizeVal != null && maxSizeVal != null)
                                    {
                                        // Unlike the color case, the normalized value is not
                                        // clamped; the clamp applies to the resulting size
                                        // instead. Example: bounds 0 and 100, sizes 1 and 10,
                                        // value 150 give 1 + 9 × 1.5 = 14.5, clamped to 10 and
                                        // written as +10.
                                        float val = ToFloat(((SCOVRecordFields)x).Fields.FirstOrDefault(y => y.Name.Equals(((string)curVis.GetProperty("Size" + i + "XXXName").Value).ToUpper())).Value);
                                        float normalized = (val - ToFloat(minSizeVal.Value)) / (ToFloat(maxSizeVal.Value) - ToFloat(minSizeVal.Value));

                                        ((SCOVRecordFields)x).ChosenSize = "+" + Math.Min(ToFloat(maxSize.Value), Math.Max(ToFloat(minSize.Value), ToFloat(minSize.Value) + (ToFloat(maxSize.Value) - ToFloat(minSize.Value)) * normalized)).ToString();
                                    }
                                    else
                                    {
                                        ((SCOVRecordFields)x).Size = symbolIndex;
                                    }

                                    ((SCOVRecordFields)x).RafferId = time;

                                }
                                catch (Exception e)
                                {
                                    SingletonProvider<MhErrorLogger>.Instance.Add(e);
                                }
                            }
                            #endregion

                            // One entry per processed symbol is added to Symbols, Colors and
                            // Sizes, in symbol order. The records refer to these entries by the
                            // zero-based symbolIndex.
                            scov.Symbols.Add((string)curVis.GetProperty("Symbol" + i + "XXXVisualDetail").Value);

                            {
                                // A symbol without a color modifier gets #ff0000 in scov.Colors.
                                // Records that were not interpolated point at this entry through
                                // their Color index.
                                SCProperty colorDetail = curVis.GetProperty("Color" + i + "XXXVisualDetail");
                                if (colorDetail != null)
                                {
                                    scov.Colors.Add((string)colorDetail.Value);
                                }
                                else
                                {
                                    scov.Colors.Add("#ff0000");
                                }
                            }


                            {
                                // Likewise, a symbol without a size modifier gets 3 in scov.Sizes.
                                SCProperty sizeDetail = curVis.GetProperty("Size" + i + "XXXVisualDetail");
                                if (sizeDetail != null)
                                {
                                    scov.Sizes.Add((string)sizeDetail.Value);
                                }
                                else
                                {
                                    scov.Sizes.Add("3");
                                }
                            }

                            // Union defers its work until ToList below and drops records that
                            // compare equal to ones already collected.
                            records = records.Union(recs);

                        }
                        catch (Exception e)
                        {
                            SingletonProvider<MhErrorLogger>.Instance.Add(e);
                        }

                        // i advances even after a failure, so one broken symbol does not stop the
                        // loop.
                        i++;
                    }


                    // Copies the step's records into a SynchronizedCollection, which guards its
                    // operations with a lock.
                    SynchronizedCollection<ISCDrawRecord> nSet = new SynchronizedCollection<ISCDrawRecord>();
                    records.ToList().ForEach(x => nSet.Add(x));
                    // Dictionary.Add needs a new key, so each step needs a distinct time. With a
                    // time block, consecutive steps differ by TimeXXXIntervall. A repeated key
                    // throws into the outer catch, which ends the search with the steps collected
                    // so far.
                    ret.Add(time, nSet);
                }
            }
            catch(Exception e)
            {
                // An error outside the per-symbol and per-filter catches ends all remaining steps.
                // The steps already added are still returned.
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
            return ret;
        }

        /// <summary>
        /// Get meaningful name
        /// </summary>
        /// <returns></returns>
        public override string GetMeaningfulName() => SCDummySymbolMap.MEANINGFULNAME;

        /// <summary>
        /// Gets menu PropInfo type
        /// </summary>
        /// <returns></returns>
        public override StaticPropInfo GetMenuPropInfoType() => SCDummySymbolMap.MENUID;

    }

}
