/*
 * Extends a transformation with a separate local part. It can reset parts, optionally with local
 * ones, and re-sort. It also exposes the local part and the sorted dictionary.
 */
using SketchChim.SCProperties;
using System.Collections.Generic;

namespace SketchChim.Transformations
{
    public interface ISCTransformationDictionary : ISCTransformation
    {
        void ResetTransformations(StaticPropInfo? which, bool alsoLokal = false);
        void ResetLokalTransformations();
        void SetLokalTransformation(ISCTransformation transformation, StaticPropInfo where);

        void Resort();

        ISCTransformation GetLocalTransformation();
        SortedDictionary<StaticPropInfo, ISCTransformation> GetDictionary();

    }
}
