using Xamarin.Forms;

namespace TouchTracking
{
    /// <summary>
    /// The touch effect a view carries: the platform's effect reports each touch of the view
    /// through OnTouchAction, which raises TouchAction with the view as sender. Capture keeps a
    /// touch with the view it began in.
    /// </summary>
    public class TouchEffect : RoutingEffect
    {
        public event TouchActionEventHandler TouchAction;

        public TouchEffect() : base("SketchChim.TouchEffect")
        {
        }

        public bool Capture { get; set; }

        public void OnTouchAction(Element element, TouchActionEventArgs args)
        {
            TouchAction?.Invoke(element, args);
        }
    }
}
