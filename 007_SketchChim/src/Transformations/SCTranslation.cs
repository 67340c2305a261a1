/*
 * A shift by X and Y. The order flag selects the shift or its negation, and the Add flag is read
 * when SCTransRotScale merges translations.
 */
using Newtonsoft.Json;
using SkiaSharp;

namespace SketchChim.Transformations
{
    public class SCTranslation : SCBaseTransformation
    {
        public float X { get; set; }
        public float Y { get; set; }
        public bool Add { get; set; }
     
        /// <summary>
        /// Copies both offsets and always sets Add to true, whatever the source had.
        /// </summary>
        public SCTranslation(SCTranslation xy, TRANSFORMATIONORDER order) : base(order)
        {
            X = xy.X;
            Y = xy.Y;
            this.Add = true;
        }

        public SCTranslation(float x, float y, bool Add = false, TRANSFORMATIONORDER order = TRANSFORMATIONORDER.STANDARD) : base(order)
        {
            this.X = x;
            this.Y = y;   
            this.Add = Add; 
        }

        [JsonConstructor]
        public SCTranslation() { }
       
        /// <summary>
        /// The inverse negates both offsets, so (5, -2) becomes (-5, 2). Any other order value
        /// yields the identity.
        /// </summary>
        public override SKMatrix GetTransformationMatrix()
        {
            SKMatrix matrix = SKMatrix.CreateIdentity();
            if (order == TRANSFORMATIONORDER.STANDARD)
            {
                SKMatrix.PreConcat(ref matrix, SKMatrix.CreateTranslation(X, Y));
            }
            else if (order == TRANSFORMATIONORDER.REVERSE)
            {
                SKMatrix.PreConcat(ref matrix, SKMatrix.CreateTranslation(-X, -Y));
            }
            return matrix;
        }
    }
}
