using SketchChim.Records;
using System;

//Action for stepping back to the previously created record.
namespace SketchChim.Menus
{
    public class SCMAddRecordBack : SCMAddBack
	{
		public new ISCMAddRecordPath Parent => (ISCMAddRecordPath)base.Parent;

		#region Base Menu Methods -> Overwritten
		public override bool IsExecutable()
		{
			// A null parent or list counts as disabled, because the lifted comparison yields
			// false.
			IsEnabled = Parent?.CreatedRecords?.Count>0; //If we have not drawn anything we do not allow to go back where there is nothing.
			return IsEnabled.Value;
		}
		#endregion

		public SCMAddRecordBack(ISCActionMenu parent) : base(parent)
		{
		}

	}
}
