/*
 * Configuration for SCRefIDForPicker: DbName names the picker property on the owner, and
 * SearchName names the record property to copy, defaulting to "Bezeichnung".
 */
using SketchChim.SCProperties.InitValues;

namespace SketchChim.SCProperties
{
    public class SCRefIDForPickerDummy : SCPropertyDummy
    {
        public string DbName { get; set; }
        public string SearchName { get; set; }

        public SCRefIDForPickerDummy(string dbn, ISCInitValue init, string searchname = "Bezeichnung") : base(init)
        {
            DbName = dbn;
            SearchName = searchname;
        }
    }
}
