namespace LorleVel
{
    /// <summary>
    /// Action ids the data modules send to the controller.
    /// </summary>
    public static class ControllerActions
    {
        public enum Action
        {
            /// <summary>
            /// Hands the current object number (parameter) to the controller.
            /// </summary>
            SETPARAM = 310
        }
    }
}
