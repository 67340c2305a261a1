/*
 * Abstract factory and host for views, which ControllerBase uses to create views and show
 * messages. The controller hands itself over through SetController in its constructor, so Ctrl is
 * null before that. CreateView, CreateIntent and CheckIntent forward to protected hooks. The other
 * virtual members either do nothing and return a fixed result (null, true or a finished task) or
 * throw NotImplementedException, so a platform subclass overrides those it needs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static LorleVel.UnitTypeDefs;

namespace LorleVel
{
   public abstract class ViewGeneratorBase
   {
      private ControllerBase ctrl;

      protected ControllerBase Ctrl => ctrl;

      protected abstract IViewBase InternalCreateView(ControllerBase contr, int viewType);

      public void SetController(ControllerBase contr)
      {
         ctrl = contr;
      }

      /// <summary>
      /// The controller passed here goes directly to the factory and may differ from the one stored
      /// by SetController.
      /// </summary>
      public IViewBase CreateView(ControllerBase contr, int viewType)
      {
         return InternalCreateView(contr, viewType);
      }

      public abstract void RunApplication(object dm);

      public virtual void OnResult(object activity, int requestCode, object resultCode, object data)
      {
         throw new NotImplementedException();
      }

      public IViewBase CreateIntent(object currentContext, int viewType, Dictionary<string, object> intentParams, object uri = null)
      {
         // The hook's result is cast to IViewBase: the base null passes through, while an object
         // of another type throws InvalidCastException.
         return (IViewBase)InternalCreateIntent(currentContext, viewType, intentParams, uri);
      }

      public int? CheckIntent(object currentcontext, int viewType, object uri)
      {
         return InternalCheckIntent(currentcontext, viewType, uri);
      }

      protected virtual object InternalCreateIntent(object currentContext, int viewType, Dictionary<string, object> intentParams, object uri = null) { return null; }

      protected virtual int? InternalCheckIntent(object currentcontext, int viewType, object uri) { return null; }

      public virtual string GetDeviceId()
      {
         return null;
      }

      public virtual void DoEvents()
      {
      }

      public virtual void StartService(int actionId, object actionParam)
      {
         throw new NotImplementedException();
      }

      public virtual void StartExternal(int actionId, object actionParam)
      {
         throw new NotImplementedException();
      }

      /// <summary>
      /// Returns true without showing anything, which ControllerBase.DisplayMessage passes back to
      /// its caller.
      /// </summary>
      public virtual bool ShowMessage(string message, string caption, MessageTyp messageTyp)
      {
         return true;
      }

      public virtual Task StartAsyncTask(int actionId, object actionParam)
      {
         return Task.CompletedTask;
      }
   }
}
