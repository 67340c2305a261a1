/*
 * Receives an integer maximum through SetMax and integer progress through ReportProgress.
 */
namespace SketchChim.SCViewData
{
	public interface IProgressHelper
	{
		void ReportProgress (int i);
		void SetMax (int i);
	}
}
