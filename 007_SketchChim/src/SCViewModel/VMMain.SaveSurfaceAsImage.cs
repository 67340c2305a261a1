/*
 * Raises the saveSurface flag; AsImageCommand follows the call with a redraw request.
 */
namespace SketchChim.SCViewModel
{
   public partial class VMMain
   {
      public void SaveSurfaceAsImage()
      {
         saveSurface = true;
      }
   }
}
