using System;
using SketchChim.SCProperties.InitValues;

namespace SketchChim.SCProperties
{
    /// <summary>
    /// The template part of a property descriptor: its initial value and the settings a property
    /// of that kind copies when it is created.
    /// </summary>
    public interface ISCPropertyDummy
    {
        Object GetValue();
        ISCInitValue GetInitializer();
    }
}
