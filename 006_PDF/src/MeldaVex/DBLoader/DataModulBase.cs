/*
 * Data modules react to controller change notifications and publish their own. The constructor
 * subscribes to the controller's OnNotifyChange. Change id 3001 or SRV_RESET calls ReloadTables,
 * and 3002 passes the parameter to SystemTableChanged. Both methods do nothing here and are left
 * for subclasses to override.
 */
using BraneRa;
using LorleVel;
using QuaneNo.Base;
using MeldaVex.DBConnection;

namespace MeldaVex.DBLoader
{
    public class DataModulBase : DbConnectionBase
	{
        public DataModulBase(DbController cont) : base(cont)
		{
			cont.OnNotifyChange += ControllerOnNotifyChange;
		}
		public event DataChangeEventHandler OnDataChange;
        public virtual string GetTableName() { return ""; }

        protected virtual void ControllerOnNotifyChange(object sender, ControllerBase.NotifyChangeEventArgs e)
		{
			if (e.ChangeId == 3001)
				ReloadTables();
			// A parameter that is not a short reaches SystemTableChanged as null because of the as
			// cast.
			if (e.ChangeId == 3002)
				SystemTableChanged(e.Parameter as short?);
            if (e.ChangeId == UnitTypeDefs.SRV_RESET)
                ReloadTables();
		}
		protected virtual void SystemTableChanged(short? tableId)
        { }
		protected virtual void ReloadTables()
        { }

        protected void InvokeDataChange(int changeId, object parameter)
        {
            // Local subscribers are raised first, then the same id and parameter are handed to the
            // controller.
            OnDataChange?.Invoke(this, new DataChangeEventArgs(changeId, parameter));
			Ctrl.InvokeNotifyChange(changeId, parameter);
        }
    }
}
