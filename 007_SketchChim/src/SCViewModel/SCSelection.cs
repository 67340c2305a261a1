using SketchChim.Menus;
using SketchChim.Records;

namespace SketchChim.SCViewModel
{
    /// <summary>
    /// What is selected in the drawing: the selected menu, the selected record, the record
    /// selected before it and the record last clicked.
    /// </summary>
    public class SCSelection
    {
        public ISCActionMenu SelectedMenu { get; set; }

        public ISCDrawRecord SelectedRecord { get; set; }

        public ISCDrawRecord PreviouslySelectedRecord { get; set; }

        public ISCDrawRecord ClickedRecord { get; set; }
    }
}
