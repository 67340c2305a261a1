using System;
using System.Windows;
using System.Windows.Controls;
using SkiaSharp.Views.Desktop;
using System.Windows.Media;

namespace SketchChim.Wpf.XAMLResources
{
    /// <summary>
    /// Sammlung von Section-Bearbeitungsfunktion im SubWindow (das aufrufende XAML muss sich in einem SubWindow befinden)
    /// </summary>
    public interface IDataTemplateWindow
    {
        /// <summary>
        /// Handlers that DataTemplate XAML binds to; the implementing SubWindow must supply every
        /// one.
        /// </summary>
        void Button_Click(object sender, RoutedEventArgs e);
        /// <summary>
        /// Paints the property preview through the SkiaSharp surface event.
        /// </summary>
        void OnPaintPropView(object sender, SKPaintSurfaceEventArgs e);
        void VisualElement_OnFocused(object sender, System.EventArgs e);
        void Focusable_OnSelectionChanged(object sender, SelectionChangedEventArgs e);
        /// <summary>
        /// The colour is nullable, so handlers must allow no selected colour.
        /// </summary>
        void Focusable_OnColorChanged(object sender, RoutedPropertyChangedEventArgs<Color?> e);
    }
}
