/*
 * Keeps a popup aligned with its placement target when layout changes or when the window that
 * hosts the target is dragged. On attach, the behavior subscribes to the popup's LayoutUpdated and
 * Loaded events. On load, it finds the topmost ancestor of the placement target and, if that is a
 * Window with an HwndSource, adds a message hook to it. Layout updates and WM_MOVING messages both
 * call Update, which briefly changes the placement mode so the popup recalculates its position.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace SketchChim.Wpf.PlattformAdapter
{
    public class AutoRepositionPopupBehavior : Behavior<Popup>
    {
        private const int WM_MOVING = 0x0216;

        /// <summary>
        /// Walks up the parents until none is left, using the visual tree for Visual and Visual3D
        /// nodes and the logical tree for any other node, and returns the last non-null node. A
        /// null element comes back as null.
        /// </summary>
        private DependencyObject GetTopmostParent(DependencyObject element)
        {
            DependencyObject lastParent = element;
            DependencyObject curParent = element;
            while (curParent != null)
            {
                lastParent = curParent;

                curParent = (curParent is Visual || curParent is Visual3D) ? VisualTreeHelper.GetParent(curParent) : LogicalTreeHelper.GetParent(curParent);
            }
            return lastParent;
        }
        protected override void OnAttached()
        {
            base.OnAttached();

            this.AssociatedObject.LayoutUpdated += (s, e) => Update();
            this.AssociatedObject.Loaded += AssociatedObject_Loaded;
        }
        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // If PlacementTarget is unset or its root is not a Window, no hook is added, and only
            // LayoutUpdated repositions the popup.
            Window win = GetTopmostParent(this.AssociatedObject.PlacementTarget) as Window;
            if (win != null)
            {
                WindowInteropHelper helper = new WindowInteropHelper(win);
                HwndSource src = HwndSource.FromHwnd(helper.Handle);
                if (src != null)
                {
                    src.AddHook(HwndMessageHook);
                }
            }
        }
        private System.IntPtr HwndMessageHook(System.IntPtr hWnd, int msg, System.IntPtr wParam, System.IntPtr lParam, ref bool bHandled)
        {
            switch (msg)
            {
                case AutoRepositionPopupBehavior.WM_MOVING:
                    Update();
                    break;
            }
            return System.IntPtr.Zero;
        }
        /// <summary>
        /// Assigns Relative and then the saved mode, so Placement ends as the value read first.
        /// When that mode differs from Relative, the value changes twice and the popup places
        /// itself again.
        /// </summary>
        public void Update()
        {
            PlacementMode mode = this.AssociatedObject.Placement;
            this.AssociatedObject.Placement = PlacementMode.Relative;
            this.AssociatedObject.Placement = mode;
        }
    }
}
