/*
 * A property canvas that reports only its size, as an SCSize.
 */
using SketchChim.SCDrawables;
namespace SketchChim.SCProperties.Appearances
{
	public interface ISCAPropertyCanvas
	{
		SCSize GetSize();
	}
}
