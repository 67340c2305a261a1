using System.Collections;
using System.Collections.Generic;
using SketchChim.Menus;
using SketchChim.SCViewData;
using Xamarin.Forms;

namespace SketchChim.Pages
{
    /// <summary>
    /// The list of menus and record templates on the main page. The menu view data tells it to
    /// repaint when the entries change and when menus are deleted.
    /// </summary>
    public class TemplatesListView : ListView, ITemplatesListView
    {
        public TemplatesListView() : base(ListViewCachingStrategy.RetainElement)
        {
        }

        /// <summary>
        /// Binds the same source again, so every cell is rebuilt; the selection is kept.
        /// </summary>
        public void Repaint()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                object selected = SelectedItem;
                IEnumerable source = ItemsSource;
                ItemsSource = null;
                ItemsSource = source;
                SelectedItem = selected;
            });
        }

        /// <summary>
        /// A deleted menu is no longer selected.
        /// </summary>
        public void OnDeleteTemplate(IList<ISCVisibleMenu> menus)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (SelectedItem is ISCVisibleMenu menu && menus != null && menus.Contains(menu))
                {
                    SelectedItem = null;
                }
            });
            Repaint();
        }
    }
}
