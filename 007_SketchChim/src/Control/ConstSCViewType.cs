namespace SketchChim
{
    /// <summary>
    /// The ids of SketchChim's views, handed to ControllerSketchChim.HandleAction to show one.
    /// A view's view model has the same id (SketchDataObjekt.GetViewModel).
    /// </summary>
    public static class ConstSCViewType
    {
        public const int SKETCH = 60000;
        public const int SETTINGS = 60001;
        public const int PROPERTY = 60002;
        public const int OVERVIEW = 60003;
        public const int TESTER = 60004;
        public const int OBJEKTLIST = 60006;
        public const int CLOUDCONNECT = 60008;
    }
}
