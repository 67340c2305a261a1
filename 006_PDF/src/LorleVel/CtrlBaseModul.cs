/*
 * Base for data modules that keep a reference to their controller.
 */
namespace LorleVel
{
   public abstract class CtrlBaseModul : IDataModul
   {
      protected CtrlBaseModul(ControllerBase cont)
      {
         Ctrl = cont;
      }

      protected ControllerBase Ctrl { get; }
   }
}
