using SketchChim.Records;
namespace SketchChim.Menus
{
	/// <summary>
	/// menu to create the execution ready document with added file parts
	/// </summary>
	public class SCMDachfirstAddFinish : SCMenuFinish
	{
		/// <summary>
		/// check if the menu should be started, otherwise do nothing
		/// </summary>
		/// <returns>if true is returned, execution will start</returns>
		public override bool IsExecutable()
		{
			// A null Parent, null CreatedRecords or an empty list all compare as false, so the
			// menu stays disabled until at least one record exists.
			IsEnabled = ((ISCRecordTemplate)Parent)?.CreatedRecords?.Count > 0;
			// The value just set is always true or false, never null.
			return (bool)IsEnabled;
		}
		/// <summary>
		/// create an instance
		/// </summary>
		/// <param name="parent">parent menu</param>
		/// <param name="differentName">for the case where the standard name is not suitable</param>
		public SCMDachfirstAddFinish(ISCActionMenu parent, string differentName = null) : base(parent, differentName) { }
	}
}
