/*
 * Builds and runs a heatmap view. Clicks on its property panel add or remove numbered groups of
 * descriptors, and Search turns those settings into one database query per selection for each time
 * step. ButtonFunction reads the clicked button's string value and routes it to the matching Add
 * or Remove helper. Each helper edits both this view's Properties list and the shared descriptor
 * configuration in SketchDataObjekt.Dbrh.scpc, matching only descriptors whose record reference
 * equals GetPropInfoType(), and then refreshes the panel. Groups are tied together only by name: a
 * prefix such as Select, Color, Size, Border or Filter, followed by a number. Search finds them
 * again by probing names such as Select1XXXName, Select2XXXName until one is missing. For each
 * step it fills scov with color ramps, sizes and bounds, tags every returned record with its
 * selection index and step value, and stores the records under that step value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BraneRa;
using SketchChim.SCProperties;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using MeldaVex.DBConnection;

namespace SketchChim.Records
{
    public class SCVHeatmap : SCVBaseView
    {
        /// <summary>
        /// Operators accepted for a filter besides "%". Search trims the chosen operator and throws
        /// for anything not in this list; the per-filter catch logs that exception.
        /// </summary>
        private static readonly string[] FilterOperators = { "=", "<", ">", "<=", ">=", "<>", "!=" };

        /// <summary>
        /// Renders a filter value for the WHERE clause. Text that parses as an invariant-culture
        /// double is returned as is; anything else is wrapped in single quotes with inner quotes
        /// doubled. Examples: 3.5 gives 3.5, "1e5" gives 1e5, and O'Neil gives 'O''Neil'.
        /// </summary>
        private static string SqlFilterValue(object val)
        {
            // Convert.ToString returns an empty string for null, so a missing value becomes ''
            // instead of throwing. The invariant culture writes a decimal point rather than a
            // comma.
            string s = Convert.ToString(val, CultureInfo.InvariantCulture) ?? "";
            double d;
            // NumberStyles.Float allows a sign, a decimal point and an exponent but no thousands
            // separators, so "1,000" is quoted as text.
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                return s;
            }
            return "'" + s.Replace("'", "''") + "'";
        }

        /// <summary>
        /// Handles a "RemoveSizeN" click. It deletes every property of size group N and puts an add
        /// button in its place; that button's value "AddSizeN" routes back to AddSize.
        /// </summary>
        private bool RemoveSize(SCProperty dataContext, string function)
        {
            //index des zu löschenden Values bestimmen
            string substrSize = function.Substring("RemoveSize".Length, function.Length - "RemoveSize".Length);
            // Parses the group number from the suffix: "RemoveSize3" gives "3" and then 3. A
            // non-numeric suffix throws FormatException, which ButtonFunction catches and logs.
            int size = Convert.ToInt32(substrSize);
            // The position is taken before any deletion, one above the clicked button's
            // descriptor; a button at index 12 gives 11. First throws if no descriptor matches
            // both the button's name and this view's reference.
            int positionAddRemove = SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())) - 1;
            // ToList snapshots the matches, so Properties can be modified inside the loop without
            // breaking the enumeration.
            var size_props = Properties.Where(x => IsOfGroup(x, "Size", size)).ToList();
            foreach (var delete in size_props)
            {
                Properties.Remove(delete);

                // Each removed property's descriptor is looked up by name and by this view's
                // reference. A property without such a descriptor makes First throw, which stops
                // the loop midway.
                SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == delete.Name && x.Record.Reference == GetPropInfoType()));
            }
            // The replacement button goes to the position captured before the deletions, not to a
            // position looked up afterwards.
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Size" + size + " Hinzufügen", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCButton), new SCButtonDummy( "Größenmodifkator" + size + " Hinzufügen", new StandardInitValue("AddSize" + size))), positionAddRemove, true);
            // Redraws the property panel once, after all descriptor changes for this click.
            SketchDataObjekt.Dbrh.scpc.RefreshView();
            return true;
        }
        /// <summary>
        /// Handles an "AddSizeN" click. It inserts a size block at the clicked button's position: a
        /// header separator, a size picker defaulting to "3", a "RemoveSizeN" button and a closing
        /// separator. It then removes the properties that formed size group N before the insert.
        /// </summary>
        private bool AddSize(SCProperty dataContext, string function)
        {
            string INFO = "";
            string substrColor = function.Substring("AddSize".Length, function.Length - "AddSize".Length);
            int size = Convert.ToInt32(substrColor);
            // This snapshot is taken before the inserts, so only the group's earlier members are
            // deleted at the end; the newly added descriptors are not in this list.
            var color_props = Properties.Where(x => IsOfGroup(x, "Size", size)).ToList();
            // The picker's choices come from sizeDescriptors, the same source AddSelection uses
            // for its size picker.
            ChosenFrom sizes = new ChosenFrom(sizeDescriptors);
            // The insert index is looked up from the clicked button again for every descriptor
            // instead of being cached. Each call therefore places its descriptor relative to where
            // the button sits after the previous inserts.
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Size" + size + " Seperator1", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCSeperator), new SCSeperatorDummy(INFO + "Größe für " + size, "#000000", 2f)), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            // The default "3" matches the size Search falls back to when a selection has no
            // VisualDetail property.
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Size" + size + "XXXVisualDetail", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, INFO + "(Größe) Größen-Wert " + size) }, typeof(SCPicker), new SCPickerDummy(new StandardInitValue("3")) { ChosenFrom = new ChosenFrom(sizes) }), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            // The value "RemoveSizeN" is what ButtonFunction later parses to remove this same
            // group number.
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Size" + size + " Entfernen", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCButton), new SCButtonDummy(INFO + "Größenmodifikator " + size + " Entfernen", new StandardInitValue("RemoveSize" + size))), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Size" + size + " Seperator2", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCSeperator), new SCSeperatorDummy(INFO, "#000000", 2f)), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);

            foreach (var delete in color_props)
            {
                Properties.Remove(delete);

                SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == delete.Name && x.Record.Reference == GetPropInfoType()));
            }
            SketchDataObjekt.Dbrh.scpc.RefreshView();
            return true;
        }
        /// <summary>
        /// Handles "AddColorN" the way AddSize handles sizes. A color block with a header, a color
        /// picker, a "RemoveColorN" button and a closing separator goes to the clicked button's
        /// position. The properties of color group N found before the insert are then removed.
        /// </summary>
        private bool AddColor(SCProperty dataContext, string function)
        {
            string INFO = "  ";
            string substrColor = function.Substring("AddColor".Length, function.Length - "AddColor".Length);
            int color = Convert.ToInt32(substrColor);
            // Snapshot taken before any descriptor is added, so the block inserted below survives
            // the deletion loop.
            var color_props = Properties.Where(x => IsOfGroup(x, "Color", color)).ToList();
            // The picker offers the colorDescriptors entries plus an extra "Interpolieren" choice,
            // which the color pickers created by AddSelection do not get.
            ChosenFrom colors = new ChosenFrom(colorDescriptors);
            colors.Add(new SCValueDescriptor("Interpolieren"));
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Color" + color + " Seperator1", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCSeperator), new SCSeperatorDummy(INFO + "Farbe für " + color + " ", "#000000", 2f)), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Color" + color + "XXXVisualDetail", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "Farbe: " ) }, typeof(SCPicker), new SCPickerDummy(new StandardInitValue(INFO + "(Farbe) Farb-Wert " + color)) { ChosenFrom = new ChosenFrom(colors) }), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Color" + color + " Entfernen", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCButton), new SCButtonDummy(INFO + "Farbmodifikator " + color + " Entfernen", new StandardInitValue("RemoveColor" + color))), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Color" + color + " Seperator2", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCSeperator), new SCSeperatorDummy(INFO, "#000000", 2f)), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            foreach (var delete in color_props)
            {
                Properties.Remove(delete);

                SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == delete.Name && x.Record.Reference == GetPropInfoType()));
            }
            SketchDataObjekt.Dbrh.scpc.RefreshView();
            return true;
        }

        /// <summary>
        /// Mirror of RemoveSize for color group N. It captures the slot above the clicked button,
        /// deletes the group's properties, then inserts an "AddColorN" button at that slot.
        /// </summary>
        private bool RemoveColor(SCProperty dataContext, string function)
        {
            string INFO = "";

            string substrColor = function.Substring("RemoveColor".Length, function.Length - "RemoveColor".Length);
            int color = Convert.ToInt32(substrColor);
            // Computed before deletion; if the lookup fails, First throws before anything has been
            // removed.
            int positionAddRemove = SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())) - 1;
            var color_props = Properties.Where(x => IsOfGroup(x, "Color", color)).ToList();
            foreach (var delete in color_props)
            {
                Properties.Remove(delete);

                SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == delete.Name && x.Record.Reference == GetPropInfoType()));
            }

            // The button value "AddColorN" is what ButtonFunction later parses to rebuild the same
            // group number.
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Color" + color + " Hinzufügen", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCButton), new SCButtonDummy(INFO + "FarbModifikator" + color + " Hinzufügen", new StandardInitValue("AddColor" + color))), positionAddRemove, true);
            SketchDataObjekt.Dbrh.scpc.RefreshView();
            return true;
        }
        /// <summary>
        /// Handles "RemoveTime". It deletes every property whose name begins with "Time"; all four
        /// names AddTime gives its descriptors start that way. No add button is inserted here.
        /// </summary>
        private bool RemoveTime()
        {
            // Name is converted with ToString before the prefix test. The test is case-sensitive,
            // so "time..." would not match.
            var time_props = Properties.Where(x => x.Name.ToString().StartsWith("Time")).ToList();
            foreach (var delete in time_props)
            {
                Properties.Remove(delete);

                SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == delete.Name && x.Record.Reference == GetPropInfoType()));
            }
            SketchDataObjekt.Dbrh.scpc.RefreshView();
            return true;
        }
        /// <summary>
        /// Handles "AddFilter". It picks the lowest filter number whose XXXFrom property is missing
        /// and inserts a filter block at the clicked button's position: a header, a table picker, a
        /// "RemoveFilterN" button and a closing separator.
        /// </summary>
        private bool AddFilter(SCProperty dataContext)
        {
            // Probing stops at the first gap. With Filter1 and Filter2 present the new block gets
            // 3; if only Filter2 exists, the new block reuses 1.
            int filter = 1;
            while (GetProperty("Filter" + filter + "XXXFrom") != null)
            {
                filter++;
            }
            // Filter, selection and time blocks use 4f separators, while color and size sub-blocks
            // use 2f.
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Filter" + filter + " Seperator1", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCSeperator), new SCSeperatorDummy("Filter " + filter, "#000000", 4f)), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            // The four table choices start with O, F, R and E. Search uses that first letter as
            // the table alias, matching OBJEKT O, FEUERSTAETTE F, RAUCHFANG R and EMISSION E.
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Filter" + filter + "XXXFrom", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "Filter " + filter) }, typeof(SCPicker), new SCPickerDummy { ChosenFrom = new ChosenFrom { new SCValueDescriptor("Objekte"), new SCValueDescriptor("Feuerstätten"), new SCValueDescriptor("Rauchfänge"), new SCValueDescriptor("Emissionen") } }), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Filter" + filter + " Entfernen", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCButton), new SCButtonDummy("Filter " + filter + " Entfernen", new StandardInitValue("RemoveFilter" + filter))), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Filter" + filter + " Seperator2", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCSeperator), new SCSeperatorDummy("", "#000000", 4f)), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            SketchDataObjekt.Dbrh.scpc.RefreshView();
            return true;
        }
        /// <summary>
        /// Handles "RemoveFilterN" by deleting every property of filter group N. The remaining
        /// filters keep their numbers and no add button is inserted.
        /// </summary>
        private bool RemoveFilter(string function)
        {
            string substrFilter = function.Substring("RemoveFilter".Length, function.Length - "RemoveFilter".Length);
            // "RemoveFilter2" yields 2. An empty suffix throws FormatException, which reaches
            // ButtonFunction's catch.
            int filter = Convert.ToInt32(substrFilter);
            var filter_props = Properties.Where(x => IsOfGroup(x, "Filter", filter)).ToList();
            foreach (var delete in filter_props)
            {
                Properties.Remove(delete);

                SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == delete.Name && x.Record.Reference == GetPropInfoType()));
            }
            SketchDataObjekt.Dbrh.scpc.RefreshView();
            return true;
        }

        /// <summary>
        /// Handles "AddSelection". It picks the lowest free selection number and inserts one block
        /// containing the table picker, a color ramp (min and max color plus normalization bounds),
        /// a size picker, a "RemoveSelectionN" button and separators. Every part carries that
        /// number so Search can find them by index.
        /// </summary>
        private bool AddSelection(SCProperty dataContext)
        {
            string INFO = "";

            // Same first-gap probing as AddFilter, here on "SelectNXXXFrom".
            int selection = 1;
            while (GetProperty("Select" + selection + "XXXFrom") != null)
            {
                selection++;
            }
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Select" + selection + " Seperator1", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCSeperator), new SCSeperatorDummy("Symbol " + selection + " ", "#000000", 4f)), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Select" + selection + "XXXFrom", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Symbol) Tabelle " + selection) }, typeof(SCPicker), new SCPickerDummy { ChosenFrom = new ChosenFrom { new SCValueDescriptor("Objekte"), new SCValueDescriptor("Feuerstätten"), new SCValueDescriptor("Rauchfänge"), new SCValueDescriptor("Emissionen") } }), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);

            //Color
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Color" + selection + " Seperator1", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCSeperator), new SCSeperatorDummy(INFO + "Farbe für " + selection + " ", "#000000", 2f)), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            // The default ramp runs from #00ff00 at fraction 0 to #ff0000 at fraction 1. Search
            // builds the ramp only when both pickers and both NormalizeMin and NormalizeMax values
            // exist.
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Color" + selection + "XXXMinColor", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, INFO + "(Farbe) Min-Farbe " + selection) }, typeof(SCPicker), new SCPickerDummy(new StandardInitValue("#00ff00")) { ChosenFrom = new ChosenFrom(colorDescriptors) }), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Color" + selection + "XXXMaxColor", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, INFO + "(Farbe) Max-Farbe " + selection) }, typeof(SCPicker), new SCPickerDummy(new StandardInitValue("#ff0000")) { ChosenFrom = new ChosenFrom(colorDescriptors) }), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            // Bounds start at 0 and both allow flags start false. Search copies them into scov as
            // ValMin, ValMax, AllowMin and AllowMax.
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Border" + selection + "XXXNormalizeMin", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, INFO + "(Grenze) Min-Wert ") }, typeof(float), new SCFloatPropertyDummy(0f)), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Border" + selection + "XXXNormalizeMinAllow", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, INFO + "(Grenze) Erlaube 'x < min' ") }, typeof(bool), new SCBoolPropertyDummy(false)), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Border" + selection + "XXXNormalizeMax", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, INFO + "(Grenze) Max-Wert ") }, typeof(float), new SCFloatPropertyDummy(0f)), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Border" + selection + "XXXNormalizeMaxAllow", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, INFO + "(Grenze) Erlaube 'x > max' ") }, typeof(bool), new SCBoolPropertyDummy(false)), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Color" + selection + " Seperator2", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCSeperator), new SCSeperatorDummy(INFO, "#000000", 2f)), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);

            //Size
            ChosenFrom sizes = new ChosenFrom(sizeDescriptors);
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Size" + selection + " Seperator1", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCSeperator), new SCSeperatorDummy(INFO + "Größe für " + selection, "#000000", 2f)), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            // Default "3", the same value Search uses when a selection has no size picker.
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Size" + selection + "XXXVisualDetail", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, INFO + "(Größe) Größen-Wert " + selection) }, typeof(SCPicker), new SCPickerDummy(new StandardInitValue("3")) { ChosenFrom = new ChosenFrom(sizes) }), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Size" + selection + " Seperator2", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCSeperator), new SCSeperatorDummy(INFO, "#000000", 2f)), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);

            // The button value "RemoveSelectionN" makes RemoveSelection delete every group
            // carrying this number.
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Select" + selection + " Entfernen", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCButton), new SCButtonDummy("Symbol " + selection + " Entfernen", new StandardInitValue("RemoveSelection" + selection))), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            // The closing separator is the last descriptor added for the block.
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Select" + selection + " Seperator2", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCSeperator), new SCSeperatorDummy("", "#000000", 4f)), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);

            SketchDataObjekt.Dbrh.scpc.RefreshView();
            return true;
        }
        /// <summary>
        /// Handles "AddTime". It inserts the time block at the clicked button's position: a header,
        /// a table picker, a "RemoveTime" button and a closing separator. It then deletes the
        /// "Time" properties that existed before the insert.
        /// </summary>
        private bool AddTime(SCProperty dataContext)
        {
            // Snapshot taken before the inserts, so the new Time descriptors are not among those
            // deleted below.
            var time_props = Properties.Where(x => x.Name.ToString().StartsWith("Time")).ToList();
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Time Seperator1", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCSeperator), new SCSeperatorDummy("Zeitraffer", "#000000", 4f)), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            // The table choice's first letter becomes the alias Search uses for the time column.
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "TimeXXXFrom", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Zeitraffer) Tabelle: ") }, typeof(SCPicker), new SCPickerDummy { ChosenFrom = new ChosenFrom { new SCValueDescriptor("Objekte"), new SCValueDescriptor("Feuerstätten"), new SCValueDescriptor("Rauchfänge"), new SCValueDescriptor("Emissionen") } }), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Time Entfernen", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCButton), new SCButtonDummy("Zeitraffer Entfernen", new StandardInitValue("RemoveTime"))), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);
            SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Time Seperator2", new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCSeperator), new SCSeperatorDummy("", "#000000", 4f)), SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == dataContext.Name && x.Record.Reference == GetPropInfoType())), true);

            foreach (var delete in time_props)
            {
                Properties.Remove(delete);

                SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == delete.Name && x.Record.Reference == GetPropInfoType()));
            }
            SketchDataObjekt.Dbrh.scpc.RefreshView();
            return true;
        }
        /// <summary>
        /// Handles "RemoveSelectionN". It removes every property in the Select, Border, Color, Size
        /// or Symbol group numbered N, which covers all the groups AddSelection creates for that
        /// number. No add button is inserted.
        /// </summary>
        private bool RemoveSelection(string function)
        {
            //index des zu löschenden Values bestimmen
            string substrSelection = function.Substring("RemoveSelection".Length, function.Length - "RemoveSelection".Length);
            // "RemoveSelection2" gives 2; a non-numeric suffix throws and is logged by
            // ButtonFunction.
            int selection = Convert.ToInt32(substrSelection);

            // Color and size groups share numbering with selections, so removing selection N also
            // removes color group N and size group N.
            var select_props = Properties.Where(x => IsOfGroup(x, "Select", selection) || IsOfGroup(x, "Border", selection) || IsOfGroup(x, "Color", selection) || IsOfGroup(x, "Size", selection) || IsOfGroup(x, "Symbol", selection)).ToList();
            foreach (var delete in select_props)
            {
                Properties.Remove(delete);

                SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == delete.Name && x.Record.Reference == GetPropInfoType()));
            }

            SketchDataObjekt.Dbrh.scpc.RefreshView();
            return true;
        }
        /// <summary>
        /// interpoliert zwischen 2 Hex-Farben
        /// </summary>
        /// <param name="hexMin">min value</param>
        /// <param name="hexMax">max value</param>
        /// <param name="fraction">zw. 0 und 1; je größer desto näher an max</param>
        /// <returns></returns>
        protected override string ColorInterpolation(string hexMin, string hexMax, float fraction)
        {
            // Drops the first character, the leading '#', so the channel pairs start at 0. Both
            // inputs need at least seven characters, as in "#RRGGBB".
            hexMin = hexMin.Substring(1);
            hexMax = hexMax.Substring(1);

            // Each channel is a base-16 pair; "FF" gives 255 and "00" gives 0. Either letter case
            // parses.
            int minRed = Convert.ToInt32(hexMin.Substring(0, 2), 16);
            int maxRed = Convert.ToInt32(hexMax.Substring(0, 2), 16);

            int minGreen = Convert.ToInt32(hexMin.Substring(2, 2), 16);
            int maxGreen = Convert.ToInt32(hexMax.Substring(2, 2), 16);

            int minBlue = Convert.ToInt32(hexMin.Substring(4, 2), 16);
            int maxBlue = Convert.ToInt32(hexMax.Substring(4, 2), 16);

            // Linear blend per channel, floored. From #00FF00 to #FF0000 at fraction 0.5: red =
            // floor(255*0.5) = 127, green = floor(-255*0.5+255) = 127, blue = 0. Fractions outside
            // 0 to 1 extrapolate past the end colors.
            int red = (int)Math.Floor((maxRed - minRed) * fraction + minRed);
            int green = (int)Math.Floor((maxGreen - minGreen) * fraction + minGreen);
            int blue = (int)Math.Floor((maxBlue - minBlue) * fraction + minBlue);

            // The result is a CSS rgba string with opacity 1, for example "rgba(127, 127, 0, 1)",
            // not a hex value.
            return "rgba(" + red + ", " + green + ", " + blue + ", 1)";
        }

        /// <summary>
        /// Passes the heatmap's default property set from SCDummyHeatmap to the base view.
        /// </summary>
        public SCVHeatmap() : base(SCDummyHeatmap.VIEWPROPERTIES) { }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return StaticPropInfo.MENU_HEATMAP;
        }

        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_HEATMAP;
        }

        public override string GetMeaningfulName()
        {
            return SCDummyHeatmap.MEANINGFULNAME;
        }

        /// <summary>
        /// Every descriptor lookup in this class compares Record.Reference against this value, so
        /// only this view's descriptors are found or removed.
        /// </summary>
        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.SCV_HEATMAP;
        }

        /// <summary>
        /// Dispatches a click by the string stored in the button's value. Fixed names (AddFilter,
        /// AddSelection, AddTime, RemoveTime) are compared whole; numbered ones are matched by
        /// prefix so the suffix can carry the group number. Values that match nothing fall through
        /// to false.
        /// </summary>
        public override bool ButtonFunction(SCProperty dataContext)
        {
            try
            {
                // A non-string value throws InvalidCastException here. A null value passes the
                // equality tests and then throws at the first StartsWith. Both cases are logged
                // and yield false.
                string function = (string)dataContext.Value;
                if (function == "AddFilter")
                {
                    return AddFilter(dataContext);
                }
                else if (function.StartsWith("RemoveFilter"))
                {
                    return RemoveFilter(function);
                }
                else if (function == "AddSelection")
                {
                    return AddSelection(dataContext);
                }
                else if (function.StartsWith("RemoveSelection"))
                {
                    return RemoveSelection(function);
                }
                else if (function == "AddTime")
                {
                    return AddTime(dataContext);
                }
                else if (function == "RemoveTime")
                {
                    return RemoveTime();
                }
                else if (function.StartsWith("AddColor"))
                {
                    return AddColor(dataContext, function);
                }
                else if (function.StartsWith("RemoveColor"))
                {
                    return RemoveColor(dataContext, function);
                }
                else if (function.StartsWith("AddSize"))
                {
                    AddSize(dataContext, function);
                }
                else if (function.StartsWith("RemoveSize"))
                {
                    return RemoveSize(dataContext, function);
                }
            }
            catch (Exception ex)
            {
                // Every failure inside a helper ends here, such as a missing descriptor or an
                // unparsable number. It is logged and the click reports false, even if some
                // descriptors were already changed.
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
            }
            return false;
        }
        /// <summary>
        /// Builds the records to draw, grouped by time step. For each of up to maxtimes steps it
        /// composes a base query, runs one query for each selection number, tags the results and
        /// merges them; the merged list is stored under the step's value. Running is checked in
        /// both loops, so clearing it ends the search early and the steps finished so far are
        /// returned.
        /// </summary>
        public override Dictionary<float, SynchronizedCollection<ISCDrawRecord>> Search(ref bool Running, SCOverViewData scov, int maxtimes)
        {
            Dictionary<float, SynchronizedCollection<ISCDrawRecord>> groups = new Dictionary<float, SynchronizedCollection<ISCDrawRecord>>();

            try
            {
                // All settings are read from the visualization held by scov, not from this view's
                // own Properties.
                ISCDrawRecord oBJEKT = scov.currentVisualization;
                for (int MyFloat = 0; MyFloat < maxtimes && Running; MyFloat++)
                {
                    // These lists are recreated per step, so after the loop they hold only the
                    // last step's colors, sizes and symbols.
                    scov.Symbols = new List<string>();
                    scov.Colors = new List<string>();
                    scov.Sizes = new List<string>();
                    int SQLidx = 1;
                    // Base columns; each selection appends its own columns after these.
                    string SQL_Select = "SELECT DISTINCT O.LATITUDE, O.LONGITUDE, ";
                    // Implicit join of the four tables, aliased with the same first letters the
                    // table pickers produce.
                    string SQL_From = "FROM OBJEKT O, FEUERSTAETTE F, RAUCHFANG R, EMISSION E ";
                    // Fixed join conditions plus a filter on non-zero coordinates. The clause ends
                    // with " AND " so every later condition is appended the same way, and the
                    // trailing one is cut off at the end.
                    string SQL_Where = "WHERE O.LATITUDE != 0 AND O.LONGITUDE != 0 AND F.OBJEKT = O.NUMMER AND R.OBJEKT = O.NUMMER AND E.OBJEKT = O.NUMMER AND E.FEUERSTAETTE = F.BEZEICHNUNG AND ";

                    float value = 0;
                    // The time lapse is optional. Without TimeXXXFrom, value stays 0 for every
                    // step.
                    if (oBJEKT.GetProperty("TimeXXXFrom") != null)
                    {
                        string SQL_From2 = (string)oBJEKT.GetProperty("TimeXXXFrom").Value;
                        // The first letter of the chosen table names the alias; "Rauchfänge" gives
                        // R.
                        SQL_Select += SQL_From2.Substring(0, 1);
                        string name = (string)oBJEKT.GetProperty("TimeXXXName").Value;
                        SQL_Select += "." + name + ",";
                        string op = (string)oBJEKT.GetProperty("TimeXXXOp").Value;
                        // Step value = TimeXXXMin + TimeXXXIntervall × step. With min 2000 and
                        // interval 5, steps 0, 1 and 2 give 2000, 2005 and 2010.
                        value = ((float)oBJEKT.GetProperty("TimeXXXMin").Value) + (((float)oBJEKT.GetProperty("TimeXXXIntervall").Value) * MyFloat);
                        // "><" selects a half-open window from value up to value plus the
                        // interval. With the numbers above, step 1 covers 2005 up to but excluding
                        // 2010. Any other operator compares the column with value alone.
                        if (op == "><")
                        {
                            SQL_Where += " " + SQL_From2.Substring(0, 1) + "." + name + " >= " + value + " AND ";
                            SQL_Where += " " + SQL_From2.Substring(0, 1) + "." + name + " < " + (value + (float)oBJEKT.GetProperty("TimeXXXIntervall").Value) + " AND ";
                        }
                        else
                        {
                            SQL_Where += " " + SQL_From2.Substring(0, 1) + "." + name + " " + op + " " + value + " AND ";
                        }
                    }

                    // Starts empty; the Union below chains each selection's results onto it.
                    IEnumerable<ISCDrawRecord> selection_records = new RecordList<SCVisualizations.SCOVRecordFields>();
                    // Runs while SelectNXXXName exists, starting at 1 and stopping at the first
                    // missing number. The non-short-circuit & evaluates GetProperty even when
                    // Running is false, but the result is still the logical AND of both.
                    for (; ((oBJEKT.GetProperty("Select" + SQLidx + "XXXName")) != null & Running); SQLidx++)
                    {
                        // A failure in one selection is logged and the loop moves on to the next
                        // number.
                        try
                        {
                            string query = SQL_Select;
                            string SQL_From2 = (string)oBJEKT.GetProperty("Select" + SQLidx + "XXXFrom").Value;
                            query += SQL_From2.Substring(0, 1);
                            // The ID column is aliased as SCOVId. Column order becomes LATITUDE,
                            // LONGITUDE, the optional time column, SCOVId, the selected column,
                            // then the optional color and size columns.
                            query += ".ID as SCOVId, ";
                            string Select = (string)oBJEKT.GetProperty("Select" + SQLidx + "XXXName").Value;
                            query += SQL_From2.Substring(0, 1);
                            query += "." + Select + ", ";

                            // Per-selection copy of the step's WHERE clause, so conditions added
                            // for one selection do not carry into the next.
                            string SQL_Where2 = SQL_Where;

                            // Optional color column; rows where it is NULL are excluded from this
                            // selection.
                            if (oBJEKT.GetProperty("Color" + SQLidx + "XXXFrom") != null)
                            {
                                string color = (string)oBJEKT.GetProperty("Color" + SQLidx + "XXXFrom").Value;
                                query += color.Substring(0, 1);
                                string colorValue = (string)oBJEKT.GetProperty("Color" + SQLidx + "XXXName").Value;
                                query += "." + colorValue + ", ";


                                SQL_Where2 += " " + color.Substring(0, 1) + "." + colorValue + " is not null AND ";
                            }

                            // Optional size column, handled the same way: the column is selected
                            // and NULL rows are excluded.
                            if (oBJEKT.GetProperty("Size" + SQLidx + "XXXFrom") != null)
                            {
                                string size = (string)oBJEKT.GetProperty("Size" + SQLidx + "XXXFrom").Value;
                                query += size.Substring(0, 1);
                                string sizeValue = (string)oBJEKT.GetProperty("Size" + SQLidx + "XXXName").Value;
                                query += "." + sizeValue + ", ";

                                SQL_Where2 += " " + size.Substring(0, 1) + "." + sizeValue + " is not null AND ";
                            }

                            string valueLoc = (string)oBJEKT.GetProperty("Select" + SQLidx + "XXXValue").Value;
                            // Overwritten per selection, so scov ends up with the last selection's
                            // column name.
                            scov.ValueName = Select;
                            // An empty or null match value becomes "%", which with LIKE matches
                            // any non-null value of the column.
                            if (string.IsNullOrEmpty(valueLoc))
                            {
                                valueLoc = "%";
                            }

                            // Cuts the trailing ", " left by the last appended column.
                            query = query.Substring(0, query.Length - 2);
                            // The selected column must match valueLoc with LIKE. Single quotes are
                            // doubled so the value stays inside the literal.
                            SQL_Where2 += " " + SQL_From2.Substring(0, 1) + "." + Select + " like '" + valueLoc.Replace("'", "''") + "' AND ";

                            // Filters are read in number order until the first missing
                            // FilterNXXXValue, and each one is applied to every selection. After
                            // Filter1 is removed, none are read.
                            for (int idx = 1; ((oBJEKT.GetProperty("Filter" + idx + "XXXValue")) != null & Running); idx++)
                            {
                                try
                                {
                                    string from = (string)oBJEKT.GetProperty("Filter" + idx + "XXXFrom").Value;
                                    SQL_Where2 += (from.Substring(0, 1));
                                    string name = (string)oBJEKT.GetProperty("Filter" + idx + "XXXName").Value;
                                    SQL_Where2 += ("." + name);
                                    string op = (string)oBJEKT.GetProperty("Filter" + idx + "XXXOp").Value;
                                    // "%" means "contains": the value is wrapped as '%value%' for
                                    // LIKE, with quotes doubled.
                                    if (op == "%")
                                    {
                                        SQL_Where2 += (" like '%" + Convert.ToString(oBJEKT.GetProperty("Filter" + idx + "XXXValue").Value).Replace("'", "''") + "%' AND ");
                                    }
                                    else
                                    {
                                        // Any other operator must be in FilterOperators after
                                        // trimming, so " >= " is accepted as ">=". Anything else
                                        // throws; the catch below logs it and continues with the
                                        // next filter.
                                        if (op == null || !FilterOperators.Contains(op.Trim()))
                                        {
                                            throw new ArgumentException("Unbekannter Operator: " + op);
                                        }
                                        SQL_Where2 += (" " + op.Trim() + " " + SqlFilterValue(oBJEKT.GetProperty("Filter" + idx + "XXXValue").Value) + " AND ");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
                                }
                            }

                            // Removes the final " AND " (five characters). There is always one,
                            // because the LIKE condition above ends with it.
                            SQL_Where2 = SQL_Where2.Substring(0, SQL_Where2.Length - " AND ".Length);


                            // One query per selection and step; the result records come from
                            // GetArbitraryTable.
                            IEnumerable<ISCDrawRecord> searchResult = SketchDataObjekt.Dbrh.GetArbitraryTable(query + " " + SQL_From + " " + SQL_Where2);
                            // With 16 as the divisor, k runs 0 to 16 inclusive, giving 17 ramp
                            // entries at fractions 0, 0.0625, ... up to 1.
                            float colormax = 16f;
                            for (int k = 0; k <= colormax; k++)
                            {
                                SCProperty color_prop = oBJEKT.GetProperty("Color" + SQLidx + "XXXMinColor");
                                SCProperty color_prop2 = oBJEKT.GetProperty("Color" + SQLidx + "XXXMaxColor");
                                SCProperty color_prop3 = oBJEKT.GetProperty("Border" + SQLidx + "XXXNormalizeMin");
                                SCProperty color_prop4 = oBJEKT.GetProperty("Border" + SQLidx + "XXXNormalizeMax");
                                // The ramp is built only when both colors and both bounds exist;
                                // otherwise this selection adds no colors.
                                if (color_prop != null && color_prop2 != null && color_prop3 != null && color_prop4 != null)
                                {
                                    float fraction = k / colormax;
                                    // Colors is shared by all selections of a step. Selection n's
                                    // ramp occupies entries 17*(n-1) to 17*n-1 when every earlier
                                    // selection added a full ramp.
                                    scov.Colors.Add(ColorInterpolation(((string)color_prop.Value).ToUpper(), ((string)color_prop2.Value).ToUpper(), fraction));
                                    // Bounds and allow flags are rewritten on every pass and by
                                    // every selection, so scov keeps the values of the last
                                    // selection that has a ramp.
                                    scov.ValMax = ToFloat(oBJEKT.GetProperty("Border" + SQLidx + "XXXNormalizeMax").Value);
                                    scov.ValMin = ToFloat(oBJEKT.GetProperty("Border" + SQLidx + "XXXNormalizeMin").Value);
                                    scov.AllowMin = (bool)oBJEKT.GetProperty("Border" + SQLidx + "XXXNormalizeMinAllow").Value;
                                    scov.AllowMax = (bool)oBJEKT.GetProperty("Border" + SQLidx + "XXXNormalizeMaxAllow").Value;
                                }
                            }

                            // Each record is tagged with the zero-based selection index as both
                            // symbol and size (selection 1 gives 0) and with the step value as
                            // RafferId. A record that is not SCOVRecordFields fails the cast and
                            // is logged on its own.
                            foreach (var record in searchResult)
                            {
                                try
                                {
                                    ((SCVisualizations.SCOVRecordFields)record).Symbol = SQLidx - 1;
                                    ((SCVisualizations.SCOVRecordFields)record).Size = SQLidx - 1;
                                    ((SCVisualizations.SCOVRecordFields)record).RafferId = value;
                                }
                                catch (Exception ex)
                                {
                                    SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
                                }
                            }


                            // One size per selection, taken from the size picker or defaulting to
                            // "3". Entry i pairs with records whose Size is i when every earlier
                            // selection reached this point.
                            if (oBJEKT.GetProperty("Size" + SQLidx + "XXXVisualDetail") != null)
                            {
                                scov.Sizes.Add((string)oBJEKT.GetProperty("Size" + SQLidx + "XXXVisualDetail").Value);
                            }
                            else
                            {
                                scov.Sizes.Add("3");
                            }

                            // Union drops duplicates according to the records' equality and is
                            // evaluated lazily; nothing is enumerated until ToList below.
                            selection_records = selection_records.Union(searchResult);
                        }
                        catch (Exception ex)
                        {
                            SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
                        }

                    }
                    // The step's records are stored under its value. Dictionary.Add throws on a
                    // repeated key; the outer catch then logs the exception and the groups
                    // collected so far are returned.
                    groups.Add(value, new SynchronizedCollection<ISCDrawRecord>(new object(), selection_records.ToList()));
                }
            }
            catch (Exception ex)
            {
                // Any failure outside the inner catches ends the search here, and the partly
                // filled dictionary is still returned.
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
            }
            return groups;
        }
    }
}
