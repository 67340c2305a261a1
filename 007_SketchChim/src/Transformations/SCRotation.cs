/*
 * A rotation in degrees, optionally about a pivot point held as a translation. The order flag
 * selects the forward rotation or its inverse. The Add flag is read by SCTransRotScale when it
 * merges an incoming rotation into an existing one.
 */
using Newtonsoft.Json;
using SkiaSharp;

namespace SketchChim.Transformations
{
    public class SCRotation : SCBaseTransformation
    {
        public SCTranslation FromCenter { get; set; }
        public float Rotation { get; set; }
        public bool Add { get; set; }
      
        public SCRotation(float rotation, bool Add = false, SCTranslation fromCenter = null, TRANSFORMATIONORDER order = TRANSFORMATIONORDER.STANDARD) : base(order)
        {
            this.FromCenter = fromCenter;
            this.Rotation = rotation;
            this.Add = Add;
        }

        /// <summary>
        /// Copies the angle and the reference to the same pivot object, so both rotations share one
        /// pivot. Add is always set to true, whatever the source had.
        /// </summary>
        public SCRotation(SCRotation rot, TRANSFORMATIONORDER order) : base(order)
        {
            Rotation = rot.Rotation;
            FromCenter = rot.FromCenter;
            Add = true;
        }

        [JsonConstructor]
        public SCRotation() { } 

        /// <summary>
        /// With a pivot, the matrix is built as T·R·T⁻¹ by pre-concatenation, so a point is moved
        /// by the negated pivot, rotated, and moved back. This rotates about (FromCenter.X,
        /// FromCenter.Y). Without a pivot it rotates about the origin.
        /// </summary>
        public override SKMatrix GetTransformationMatrix()
        {
            SKMatrix matrix = SKMatrix.CreateIdentity();
            if (order == TRANSFORMATIONORDER.STANDARD)
            {              
                if (FromCenter != null)
                {
                    // The pivot's own order flag is switched in place to get first T and then T⁻¹.
                    // In this branch it is left at REVERSE afterwards.
                    FromCenter.order = TRANSFORMATIONORDER.STANDARD;
                    SKMatrix.PreConcat(ref matrix, FromCenter.GetTransformationMatrix());
                    SKMatrix.PreConcat(ref matrix, SKMatrix.CreateRotationDegrees(Rotation));

                    FromCenter.order = TRANSFORMATIONORDER.REVERSE;
                    SKMatrix.PreConcat(ref matrix, FromCenter.GetTransformationMatrix());
                }
                else
                {
                    SKMatrix.PreConcat(ref matrix, SKMatrix.CreateRotationDegrees(Rotation));
                }
            }
            else if (order == TRANSFORMATIONORDER.REVERSE)
            {
              
                if (FromCenter != null)
                {
                    FromCenter.order = TRANSFORMATIONORDER.STANDARD;
                    SKMatrix.PreConcat(ref matrix, FromCenter.GetTransformationMatrix());
                    // The inverse rotates by the negated angle, so 30 degrees becomes -30. The
                    // translations around it are unchanged, so the pivot stays the same.
                    SKMatrix.PreConcat(ref matrix, SKMatrix.CreateRotationDegrees(-Rotation));
                   
                    FromCenter.order = TRANSFORMATIONORDER.REVERSE;
                    SKMatrix.PreConcat(ref matrix, FromCenter.GetTransformationMatrix());
                    // Puts the shared pivot's flag back to STANDARD after the inverse has been
                    // built.
                    FromCenter.order = TRANSFORMATIONORDER.STANDARD;
                }
                else
                {                    
                    SKMatrix.PreConcat(ref matrix, SKMatrix.CreateRotationDegrees(-Rotation));
                }               
            }
            return matrix;
        }     
    }
}
