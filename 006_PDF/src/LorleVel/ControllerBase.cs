/*
 * Base class for an application controller that ties a platform adapter, a view generator and a
 * set of view models together. The constructor registers the controller with the view generator
 * and subscribes to the adapter, so adapter change notifications are raised again through the
 * controller's own OnNotifyChange. View models come from the subclass factory AddViewModel on
 * first request and are then cached by id, and the data provider is built lazily. Actions and
 * exceptions go to virtual hooks that return false by default, and messages go out through the
 * view generator.
 */
using System;
using System.Collections.Generic;
using static LorleVel.AbstractPlattformAdapter;
using static LorleVel.ControllerBase;

namespace LorleVel
{
   public abstract class ControllerBase
   {
      public class DataRequestEventArgs : EventArgs
      {
         public DataRequestEventArgs(int changeId)
         {
            ChangeId = changeId;
            // Ok starts true, so InvokeDataRequest reports success when no handler objects or when
            // there are no subscribers at all.
            Ok = true;
         }
         public int ChangeId { get; }
         public bool Ok { get; set; }
         public string Message { get; set; }
      }

      public delegate void DataRequestEventHandler(Object sender, DataRequestEventArgs e);

      public class NotifyChangeEventArgs : EventArgs
      {
         public NotifyChangeEventArgs(int changeId, object parameter)
         {
            ChangeId = changeId;
            Parameter = parameter;
         }
         public int ChangeId { get; }
         public object Parameter { get; set; }
      }

      public delegate void NotifyChangeEventHandler(Object sender, NotifyChangeEventArgs e);

      /// <summary>
      /// Cache of view models keyed by id, filled only by GetViewModel; id 0 is never stored here
      /// because it is answered by dataEngine.
      /// </summary>
      private readonly Dictionary<int, IViewModel> viewModels;

      public ControllerBase(IPlattformAdapter pfAdapter, ViewGeneratorBase viewGen)
      {
         // The view generator receives this controller before the fields below are set, so
         // SetController must only store the reference and not call back into the controller.
         viewGen.SetController(this);
         this.viewModels = new Dictionary<int, IViewModel>();
         this.PlattformAdapter = pfAdapter;
         this.ViewGenerator = viewGen;
         IsInDemo = false;



         // Forwards every adapter notification through InvokeNotifyChange, so listeners see the
         // controller as sender rather than the adapter; a null adapter throws here.
         PlattformAdapter.OnNotifyChange += PlattformAdapter_OnNotifyChange;
      }

      public IPlattformAdapter PlattformAdapter { get; }

      IViewModel dataEngine;
      IDataModulProvider dataProvider = null;

      public IDataModulProvider DataProvider
      {
         get
         {
            // Built on first read only; the base CreateDataProvider throws
            // NotImplementedException, so a subclass that reads DataProvider must override it, and
            // a null result is not cached and triggers a new attempt on the next read.
            return dataProvider ?? (dataProvider = CreateDataProvider(this));
         }
      }

      public bool IsInDemo { get; set; }

      protected ViewGeneratorBase ViewGenerator { get; }

      public object ExchangeObject { get; set; }
      public object ExchangeState { get; set; }

      /// <summary>
      /// Sets the object returned by GetViewModel(0); until this is called, id 0 yields null.
      /// </summary>
      protected void SetDataEngine(IViewModel engine)
      {
         dataEngine = engine;
      }

      protected virtual IDataModulProvider CreateDataProvider(ControllerBase controllerBase)
      {
         throw new NotImplementedException();
      }

      private void PlattformAdapter_OnNotifyChange(object sender, NotifyChangeEventArgs e)
      {
         InvokeNotifyChange(e.ChangeId, e.Parameter);
      }

      /// <summary>
      /// Returns id 0 as the data engine, a cached model if one exists, or otherwise asks
      /// AddViewModel and caches a non-null result; a null from the factory is not cached, so the
      /// factory is asked again on the next call for that id.
      /// </summary>
      public IViewModel GetViewModel(int modelId)
      {
         if (modelId == 0)
         {
            return dataEngine;
         }
         if (viewModels.ContainsKey(modelId))
         {
            return viewModels[modelId];
         }
         var vm = this.AddViewModel(modelId);
         if (vm == null)
         {
            return null;
         }
         viewModels.Add(modelId, vm);
         return vm;
      }

      /// <summary>
      /// Factory hook for GetViewModel; the base version knows no ids and returns null for all of
      /// them.
      /// </summary>
      protected virtual IViewModel AddViewModel(int modelId)
      {
         return null;
      }

      public void DoEvents()
      {
         ViewGenerator.DoEvents();
      }

      public bool HandleAction(int actionId, object actionParam)
      {
         return InternalHandleAction(actionId, actionParam);
      }

      public bool HandleAction(ControllerActions.Action actionId, object actionParam)
      {
         return InternalHandleAction((int)actionId, actionParam);
      }

      /// <summary>
      /// Returns false without dispatching when viewId equals actionId, e.g. viewId 30 with
      /// actionId 30; otherwise viewId plays no further part.
      /// </summary>
      public bool HandleAction(int viewId, int actionId, object actionParam)
      {
         if (viewId.Equals(actionId))
            return false;

         return InternalHandleAction(actionId, actionParam);
      }

      public bool HandleException(Exception exception)
      {
         return InternalHandleException(exception);
      }

      protected virtual bool InternalHandleException(Exception exception)
      {
         return false;
      }

      protected virtual bool InternalHandleAction(int actionId, object actionParam)
      {
         return false;
      }

      public bool DisplayMessage(string message, string caption, UnitTypeDefs.MessageTyp messageTyp)
      {
         return ViewGenerator.ShowMessage(message, caption, messageTyp);
      }

      public event DataRequestEventHandler OnDataRequest;

      /// <summary>
      /// Each subscriber may set e.Ok; because all handlers run in turn on the same object, the
      /// value left by the last one is returned.
      /// </summary>
      public bool InvokeDataRequest(DataRequestEventArgs e)
      {
         OnDataRequest?.Invoke(this, e);
         return e.Ok;
      }

      public event NotifyChangeEventHandler OnNotifyChange;


      public void InvokeNotifyChange(int changeid, object parameter)
      {
         OnNotifyChange?.Invoke(this, new NotifyChangeEventArgs(changeid, parameter));
      }

      /// <summary>
      /// Lets the caller pick the sender that listeners see, unlike the two-argument overload that
      /// always passes the controller.
      /// </summary>
      public void InvokeNotifyChange(Object sender, int changeid, object parameter)
      {
         OnNotifyChange?.Invoke(sender, new NotifyChangeEventArgs(changeid, parameter));
      }
   }

}
