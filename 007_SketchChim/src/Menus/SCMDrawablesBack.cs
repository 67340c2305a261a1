using System;

//Action for stepping back over the drawn markers.
namespace SketchChim.Menus
{
	public class SCMDrawablesBack : SCMBack
	{
        #region Base Menu Entry
        public override bool IsExecutable()
		{
			// Enabled only while the parent's marker container holds at least one drawable.
			IsEnabled = Parent?.Markers?.GetDrawables()?.Count > 0;
			return IsEnabled.Value;
		}

        #endregion

        public SCMDrawablesBack(ISCActionMenu parent) : base(parent)
		{
		}
	}
}
