/*
 * Declares the platform services the shared code calls: busy indicators keyed by BUSYCIRCLEID,
 * toasts, alerts answered through an IAlertReceiver with an ALERTID, printing, uploads, views and
 * menus looked up by string, and app navigation.
 */
using System;
using SketchChim.Interfaces.IPlatformAdapters;
using SketchChim.Menus;
using MDPlattformAdapter;

namespace SketchChim.PlatformAdapter
{
	public interface IViewDependency
	{
		/// <summary>
		/// additionalText defaults to null and timeout to 40, so a caller can start one with only
		/// itself and an id.
		/// </summary>
		void StartBusyCircle(Object caller, BUSYCIRCLEID id, String additionalText = null, int timeout = 40);
		void StopBusyCircle(BUSYCIRCLEID id = BUSYCIRCLEID.NONE, bool timeout = false);
		bool IsBusyCircleActive(BUSYCIRCLEID id = BUSYCIRCLEID.NONE);
		void PrintDialog(String path);
		void RenewTime(BUSYCIRCLEID id);
		void Dispatch(Action action);
		void ToastMessage(Object caller, String msg, ToastDuration duration = ToastDuration.Long);

		bool IsBrowserInstalled();

		void Alert(string title, string text, bool yesno,
					ALERTID id, IAlertReceiver iar, object alertparams);

		System.Threading.Tasks.Task<object> OnUpload();
		ISCClosableView GetView(String v);
		ISCVisibleMenu GetPlatformDependentMenu(ISCActionMenu parent, String name);
		String LocalFileIcon { get; }

		bool IgnoreNotifications { get; set; }

		void ReturnToCaller();

		void CloseApp();
	}

	public enum ToastDuration
	{
		Short,
		Long
	}
}
