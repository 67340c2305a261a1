namespace SketchChim.Menus
{
	/// <summary>
	/// Marks a menu that fans out into its inner menus when selected.
	/// </summary>
	public interface ISCFanOutMenu
	{
	}
}
