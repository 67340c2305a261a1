using System;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace SketchChim.Pages
{
	/// <summary>
	/// A page that shows the property templates and handles their events: button clicks, focus
	/// changes and the painting of property canvases.
	/// </summary>
	public interface IDataTemplatePage
	{
		void Button_Click(object sender, EventArgs e);
		void OnPaintPropView(object sender, SKPaintSurfaceEventArgs e);
		void VisualElement_OnFocused(object viewcell, FocusEventArgs e);
		void VisualElement_OnUnfocused(object viewcell, FocusEventArgs e);
	}
}
