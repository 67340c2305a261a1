namespace SketchChim.SCViewModel
{
    /// <summary>
    /// Routes between the settings pages, by the ids of the views they lead to.
    /// </summary>
    public enum RequestCodes
    {
        ROUTE_SETTINGS = ConstSCViewType.SETTINGS,
        ROUTE_PROPSETTINGS = ConstSCViewType.PROPERTY
    }
}
