namespace LorleVel
{
    /// <summary>
    /// A view model that the controller hands out by id (ControllerBase.GetViewModel).
    /// </summary>
    public interface IViewModel
    {
    }
}
