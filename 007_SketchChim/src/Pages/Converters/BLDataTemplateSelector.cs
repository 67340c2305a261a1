namespace SketchChim
{
    /// <summary>
    /// The property templates' selector for the permanent property bar: the same choice by kind
    /// and value type, with the bar's templates.
    /// </summary>
    public class BLDataTemplateSelector : TypeDataTemplateSelector
    {
    }
}
