using System;
using BraneRa;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace SketchChim.Pages.XAMLResources {
	public partial class PropertyDataTemplates : ResourceDictionary {

		private void VisualElement_OnFocused(object sender, FocusEventArgs e)
		{
			// Exceptions from the page handler are logged here, not rethrown out of the focus
			// event.
			try
			{
				GetPage(sender as Xamarin.Forms.Element, out var vc)?.VisualElement_OnFocused(vc, e);
			}
			catch (Exception ex)
			{
				SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Critical);
			}
		}

		/*=================================================================================================
		  
		  GetPage(Xamarin.Forms.Element e, out vc)
		  
		=================================================================================================*/
		/// <summary>
		/// This is a helper to find the layer property page that owns this view.
		/// </summary>
		/// <param name="element">The view to test.</param>
		/// <param name="vc">If found, returns the first ViewCell that is the anscestor of the view</param>
		/// <returns>returns the layer property page if found</returns>
		private IDataTemplatePage GetPage(Xamarin.Forms.Element element, out ViewCell vc)
		{
			vc = null;
			try
			{
				// Walk up the parent chain to the first IDataTemplatePage ancestor. Returns null
				// when the sender is not an Element, has no parent, or has no such ancestor;
				// callers then drop the event through ?.
				while (element?.Parent != null)
				{
					element = element.Parent;
					if (element is ViewCell)
					{
						// Overwritten at each ViewCell passed, so vc ends as the ViewCell nearest
						// the page, not the one nearest the view.
						vc = (ViewCell)element;
					}

					if (element is IDataTemplatePage)
					{
						return (IDataTemplatePage)element;
					}
				}
			}
			catch (Exception ex)
			{
				SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Critical);
			}

			return null;
		}

		private void VisualElement_OnUnfocused(object sender, FocusEventArgs e)
		{
			try
			{
				// A slider row forces a 'PropertyChanged' event on leaving it.
				if (sender is Slider slider)
				{
					slider.Maximum = System.Convert.ToDouble(slider.Maximum);
				}

				GetPage(sender as Xamarin.Forms.Element, out var vc)?.VisualElement_OnUnfocused(vc, e);
			}
			catch (Exception ex)
			{
				SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Critical);
			}
		}

        public void OnPaintPropView(object sender, SKPaintSurfaceEventArgs e)
		{
			// The page gets the original sender here, not the ViewCell.
			GetPage(sender as Xamarin.Forms.Element, out _)?.OnPaintPropView(sender, e);
		}

		public void Button_Click(object sender, EventArgs e) {
			GetPage(sender as Xamarin.Forms.Element, out _)?.Button_Click(sender, e);
		}
	}
}
