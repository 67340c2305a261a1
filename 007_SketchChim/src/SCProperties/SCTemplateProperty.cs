/*
 * Property type whose instances start out changeable.
 */
namespace SketchChim.SCProperties
{
    public class SCTemplateProperty : SCProperty
    {
        public SCTemplateProperty()
        {
            Unchangeable = false;
        }

    }
}
