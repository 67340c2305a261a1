namespace SketchChim.SCDrawables
{
    /// <summary>
    /// Class representing a type of drawable to create a new one. (Outdated)
    /// </summary>
    public class SCDrawableType
    {
        /// <summary>
        /// Has no fields or behaviour. Creating an instance has no effect.
        /// </summary>
        public SCDrawableType()
        {
            
        }
    }
}
