/*
 * Plain data holder with no behaviour: internal fields of double arrays, doubles, ints and one
 * uint that other code reads and writes directly. All fields start at their defaults, so each
 * array stays null until something assigns it.
 */
namespace Mivoza.Pdf.Render.NetStandard
{
	class DialogScope
	{
		internal double[] firstWindow;
		internal double[] variableMap;
		internal double[] idInitialized;
		internal double[] propStoreSet;
		internal double windowDisposed;
		internal int sessionHeader;
		internal int nameCollection;
		internal int propStoreHeader;
		internal int activeWrapper;
		internal double[] rootCancel;
		internal double[] currentQuery;
		internal double containerInstance;
		internal double managerDisposed;
		internal int currentManager;
		internal int firstUrl;
		internal double childVariable;
		internal int addressCollection;
		internal uint firstVersion;
		internal int filterAvailable;
		internal int syncObjectID;
	}
}
