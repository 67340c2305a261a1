/*
 * Base for transformations that turn their settings into a SkiaSharp matrix. It holds the
 * serialized order flag, which subclasses read to build either the forward matrix or its inverse.
 */
using Newtonsoft.Json;
using SkiaSharp;

namespace SketchChim.Transformations
{
    public abstract class SCBaseTransformation : ISCBaseTransformation
    {  
        [JsonProperty]
        public TRANSFORMATIONORDER order { get; set; }

        /// <summary>
        /// Used by Json.NET; order keeps its default until the serialized value is applied.
        /// </summary>
        [JsonConstructor]
        protected SCBaseTransformation() { }

        protected SCBaseTransformation(TRANSFORMATIONORDER order = TRANSFORMATIONORDER.STANDARD)
        {
            this.order = order;
        }
    
        public abstract SKMatrix GetTransformationMatrix();
     
    }
  
  
}
