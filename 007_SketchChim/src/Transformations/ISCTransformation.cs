/*
 * A transformation composed of parts keyed by StaticPropInfo. Parts can be set, read or removed,
 * and their keys listed, recursively by default. Their rotation can be combined, and the whole
 * cloned in a given order.
 */
using SketchChim.SCProperties;
using System.Collections.Generic;

namespace SketchChim.Transformations
{
    public interface ISCTransformation : ISCBaseTransformation
    {
        void RemoveType(StaticPropInfo spi);
        void SetTransformation(ISCTransformation transformation, StaticPropInfo where);
        float GetCombinedRotation();
        List<StaticPropInfo> GetTypes(bool recursive = true);
        ISCTransformation GetClone(TRANSFORMATIONORDER order);
        ISCTransformation GetTransformation(StaticPropInfo which);
    }
}
