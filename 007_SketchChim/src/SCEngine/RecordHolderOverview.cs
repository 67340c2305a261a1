/*
 * Record holder for the overview screen, whose only default view is an SCOverViewData. Its helper
 * methods find the Überblick view and forward refresh, status and marker calls to it.
 */
using SketchChim.Records;
using SketchChim.Records.Dummies;
using SketchChim.SCViewData;
using System.Collections.Generic;
using System.Linq;
using QuaneNo.Records;
using QuaneNo.Base;

namespace SketchChim.SCEngine
{
    public class RecordHolderOverview : RecordHolderBase
	{

		public RecordHolderOverview() : base(null, null)
		{

		}
		/// <summary>
		/// Refreshes the RecordsList
		/// </summary>
		public void RefreshDataSet()
		{
            ((SCOverViewData)views.FirstOrDefault(x => x.ViewType == ViewType.Überblick)).RefreshDataSet();
		}

		/// <summary>
		/// Sets the status
		/// </summary>
		/// <param name="status">New Status</param>
		/// <param name="entries">Has entries</param>
		public void NewStatus(string status, bool entries)
		{
            ((SCOverViewData)views.FirstOrDefault(x => x.ViewType == ViewType.Überblick)).NewStatus(status, entries);
        }
		

		/// <summary>
		/// These helpers read views directly, not ViewDatas. ViewDatas must therefore have been
		/// read once, creating the Überblick view, before they are called.
		/// </summary>
		public void RefreshMarkers()
		{
            ((SCOverViewData)views.FirstOrDefault(x => x.ViewType == ViewType.Überblick)).RefreshMarkers();
        }

		public void RemoveMarkers()
		{
            ((SCOverViewData)views.FirstOrDefault(x => x.ViewType == ViewType.Überblick)).RemoveMarkersWithID();
        }

		public override List<ISCMainViewData> ViewDatas
		{
			get
			{
				if (views == null || views.Count == 0)
				{
					views = new List<ISCMainViewData>()
					{
						new SCOverViewData()
					};

				}
				return views;
			}
			set => views = value;

		}

		public override void LoadRecordsIntoViews()
		{

            // Unlike the base version, this iterates the live Records collection rather than a
            // snapshot.
            ClearViews();

            foreach (var item in Records)
            {
                InsertForViews(item.GetDummyName(), item);
            }
        }
    }


}
