/*
 * Base view model holding the controller it belongs to.
 */
namespace LorleVel
{
   public class ViewModelBase : IViewModel
   {
      public ViewModelBase(ControllerBase ctrl)
      {
         Ctrl = ctrl;
      }

      protected ControllerBase Ctrl { get; }
   }
}
