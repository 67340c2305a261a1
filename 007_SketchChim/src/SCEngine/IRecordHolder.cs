/*
 * Holds the list of main view data objects and a SynchronizedCollection of drawn records, plus a
 * generic RemoveAll that returns an int.
 */
using System.Collections.Generic;
using MhEntityFramework;
using Xamarin.Forms;
using SketchChim.Records;
using static SketchChim.SCViewData.ISCMainViewData;
using SketchChim.SCViewData;
using PDF.Parser.Interfaces;

namespace SketchChim.SCEngine
{
	public partial interface IRecordHolder
	{
        int RemoveAll<T> ();

        List<ISCMainViewData> ViewDatas { get; set; }
        SynchronizedCollection<ISCDrawRecord> Records { get; set; }
	}
}
