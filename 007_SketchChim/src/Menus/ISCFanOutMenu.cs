namespace SketchChim.Menus
{
	/// <summary>
	/// A visible menu that fans out into its inner menus when selected.
	/// </summary>
	public interface ISCFanOutMenu : ISCVisibleMenu, ISCMenusHolder
	{
	}
}
