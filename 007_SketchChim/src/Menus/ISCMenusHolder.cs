namespace SketchChim.Menus
{
	/// <summary>
	/// Marks a menu that holds inner menus.
	/// </summary>
	public interface ISCMenusHolder
	{
	}
}
