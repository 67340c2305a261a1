/*
 * Base for platform adapters: Initialize builds the configuration through the subclass factory, so
 * Configuration stays null until it runs, and InvokeNotifyChange raises OnNotifyChange to
 * listeners such as ControllerBase.
 */
namespace LorleVel
{
   public abstract class AbstractPlattformAdapter : IPlattformAdapter
   {

      private IConfiguration configuration;

      protected abstract IConfiguration CreateConfiguration();

      protected virtual void InvokeNotifyChange(ControllerBase.NotifyChangeEventArgs e)
      {
         OnNotifyChange?.Invoke(this, e);
      }
      public event ControllerBase.NotifyChangeEventHandler OnNotifyChange;

      public IConfiguration Configuration => configuration;

      public virtual void Initialize()
      {
         configuration = CreateConfiguration();
      }

   }
}
