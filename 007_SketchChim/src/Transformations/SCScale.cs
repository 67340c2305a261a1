/*
 * A scale by separate X and Y factors about the origin. The order flag selects these factors or
 * their reciprocals, and the Add flag is read when SCTransRotScale merges scales.
 */
using Newtonsoft.Json;
using SkiaSharp;

namespace SketchChim.Transformations
{
    public class SCScale : SCBaseTransformation
    {
        public float X { get; set; }
        public float Y { get; set; }
        public bool Add { get; set; }
      
        public SCScale(float X, float Y, bool Add = false, TRANSFORMATIONORDER order = TRANSFORMATIONORDER.STANDARD) : base(order)
        {
            this.X = X;
            this.Y = Y;
            this.Add = Add;
        }

        /// <summary>
        /// Copies both factors and always sets Add to true.
        /// </summary>
        public SCScale(SCScale scale, TRANSFORMATIONORDER order) : base(order)
        {
            X = scale.X;
            Y = scale.Y;
            Add = true;
        }

        [JsonConstructor]
        public SCScale() { }
        
        public override SKMatrix GetTransformationMatrix()
        {
            SKMatrix matrix = SKMatrix.CreateIdentity();
            if (order == TRANSFORMATIONORDER.STANDARD)
            {
                SKMatrix.PreConcat(ref matrix, SKMatrix.CreateScale(X, Y));
              
            }
            else if(order == TRANSFORMATIONORDER.REVERSE)
            {
                // The inverse uses reciprocals, so factors (2, 4) become (0.5, 0.25). A zero
                // factor gives an infinite reciprocal under float division.
                SKMatrix.PreConcat(ref matrix, SKMatrix.CreateScale(1 / X, 1 / Y));
            }
            return matrix;
        }

       

    }
}
