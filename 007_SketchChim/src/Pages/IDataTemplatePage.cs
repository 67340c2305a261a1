namespace SketchChim.Pages
{
	public interface IDataTemplatePage
	{
	}
}
