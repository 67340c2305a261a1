/*
 * Steps back one record inside an add flow. It is enabled only while the owner's current view
 * already holds a path point. On selection the parent template drops its latest record, the record
 * that is now last is reopened for editing, and the menu stays in place, with the serious-action
 * flag raised.
 */
using MDPlattformAdapter;
using Newtonsoft.Json;
using SketchChim.Interfaces;
using SketchChim.Interfaces.ISCRecords;
using SketchChim.PlatformAdapter;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SkiaSharp;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;


//Action for stepping back within an add flow.
namespace SketchChim.Menus
{
	public abstract class SCMAddBack : SCMBack
	{
		/// <summary>
		/// Parent is cast to the record template so DeleteLatest and GetLastCreatedRecord can be
		/// called; a parent of any other type makes this cast throw.
		/// </summary>
		public new ISCRecordTemplate Parent => (ISCRecordTemplate)base.Parent;
		public SCMAddBack(ISCActionMenu parent) : base(parent){}

		#region Base Menu Methods -> Overwritten
        public override bool IsExecutable()
		{
			IsEnabled = Parent.Owner.CurrentViewProperty().GetPath(out ISCPathTraceable traceable).Count>0; //If we have not drawn anything we do not allow to go back where there is nothing.
			return IsEnabled.Value;
		}

        protected override void DetermineSeriousAction()
        {
            VMMain.SeriousAction.SetValue(true);
		}

		public override async Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
		{
			// DeleteLatest must run first: GetLastCreatedRecord then returns the previous record,
			// and that record is set back to InBearbeitung.
			Parent.DeleteLatest();
			Parent.DispatchRefresh();
			var rec = Parent?.GetLastCreatedRecord();
			if (rec != null) rec.InBearbeitung = true;
			if (!menuParams.Handled)
			{
				menuParams.goTo = SCViewData.MENUSWITCHER.STAY;
				menuParams.Handled = true;
			}
			return await base.DoOnSelect(iar, menuParams);
		}
		#endregion
	}
}
