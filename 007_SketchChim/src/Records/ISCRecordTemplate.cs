/*
 * A menu item that is also a record template. It holds an ISCDummyRecord, a paint-active flag, and
 * the records created from it; the last created record can be fetched or deleted.
 */
using System.Collections.Generic;
using SketchChim.Menus;
using SketchChim.Records.Dummies;

namespace SketchChim.Records
{
	public interface ISCRecordTemplate : ISCActionMenu, ISCVisibleMenu, ISCMenusHolder
	{
		bool PaintActive { get; set; }
		List<ISCDrawRecord> CreatedRecords { get; set; }
		ISCDummyRecord Template { get; set; }

		void DeleteLatest();
		void AddRecordToTemplate (ISCDrawRecord rec);
		void ClearCreated();
		ISCDrawRecord GetLastCreatedRecord ();
	}
}
