/*
 * Code-behind for a resource dictionary of property templates, forwarding each event from a
 * template control to the IDataTemplateWindow that owns it. Most handlers find that window with
 * Window.GetWindow on the sender. The button and mouse-down handlers take it from the ISCButton's
 * Tag instead.
 */
using CloudLibrary;
using Nodester;
using SketchChim;
using SketchChim.Helpers;
using SketchChim.SCDrawables;
using SketchChim.SCEditor;
using SketchChim.SCViewModel;
using SketchChim.UiKit;
using SketchChim.Windows;
using SkiaSharp.Views.Desktop;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ColorSpace;

namespace SketchChim.Wpf.XAMLResources
{
    public partial class PropertyDataTemplates : ResourceDictionary
    {
        public void OnPaintPropView(object sender, SKPaintSurfaceEventArgs e)
        {
            // The explicit cast throws if the hosting window does not implement
            // IDataTemplateWindow; the null check only covers a control that has no window.
            var sp = (IDataTemplateWindow)Window.GetWindow(sender as SkiaSharp.Views.WPF.SKElement);
            sp?.OnPaintPropView(sender, e);
        }

        public void Button_Click(object sender, RoutedEventArgs e)
        {
            // sender must be an ISCButton whose Tag holds the window, because this path does not
            // look the window up through the visual tree.
            var sp = (IDataTemplateWindow)(sender as ISCButton).Tag;
            sp?.Button_Click(sender, e);
        }

        private void UIElement_OnGotFocus(object sender, EventArgs e)
        {
            var sp = (IDataTemplateWindow)Window.GetWindow((Control)sender);
            sp?.VisualElement_OnFocused(sender, e);
        }

        private void Focusable_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var sp = (IDataTemplateWindow)Window.GetWindow((Control)sender);
            sp?.Focusable_OnSelectionChanged(sender, e);
        }

        /// <summary>
        /// Forwards a mouse down on the Skia element as a button click, passing the mouse arguments
        /// in place of click arguments.
        /// </summary>
        private void drawskia_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var sp = (IDataTemplateWindow)(sender as ISCButton).Tag;
            sp?.Button_Click(sender, e);
        }

        private void Focusable_SelectedColorChanged(object sender,
            RoutedPropertyChangedEventArgs<System.Nullable<System.Windows.Media.Color>> e)
        {
            var sp = (IDataTemplateWindow)Window.GetWindow((Control)sender);
            sp?.Focusable_OnColorChanged(sender, e);
        }
    }
}
