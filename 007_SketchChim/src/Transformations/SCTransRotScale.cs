/*
 * Combines an optional translation, rotation and scale into one matrix, and can merge another
 * instance into itself component by component. The forward order applies rotation, then
 * translation, then scale to a point. Cloning with REVERSE produces the inverse. Merging uses each
 * incoming component's Add flag and order flag to decide whether to replace, add or subtract. The
 * dictionary-style members of the interface give empty results, since this type has no nested
 * entries.
 */
using BraneRa;
using Newtonsoft.Json;
using SketchChim.SCProperties;
using SkiaSharp;
using System;
using System.Collections.Generic;
namespace SketchChim.Transformations
{
    public class SCTransRotScale : SCBaseTransformation, ISCTransformation
    {
        [JsonConstructor]
        public SCTransRotScale() { }

        /// <summary>
        /// Each non-null component is copied with the given order. The component copy constructors
        /// set Add to true, and a copied rotation shares its pivot with the source.
        /// </summary>
        public SCTransRotScale(SCTransRotScale transrot, TRANSFORMATIONORDER order) : base(order)
        {
            if (transrot.Trans != null)
            {
                Trans = new SCTranslation(transrot.Trans, order);
            }
            if (transrot.Rot != null)
            {
                Rot = new SCRotation(transrot.Rot, order);
            }
            if (transrot.Scale != null)
            {
                Scale = new SCScale(transrot.Scale, order);
            }
        }

        public SCTransRotScale(SCTranslation trans = null, SCRotation rot = null, SCScale scale = null, TRANSFORMATIONORDER order = TRANSFORMATIONORDER.STANDARD) : base(order)
        {
            Trans = trans;
            Rot = rot;
            Scale = scale;
          
        }

        public SCTranslation Trans { get; set; }
        public SCRotation Rot { get; set; }
        public SCScale Scale { get; set; }

        /// <summary>
        /// Only this object's own angle, or 0 when there is no rotation.
        /// </summary>
        public float GetCombinedRotation()
        {
            return Rot?.Rotation ?? 0;
        }

        /// <summary>
        /// Pre-concatenation gives M = S·T·R, so a point is rotated first, then translated, then
        /// scaled.
        /// </summary>
        public override SKMatrix GetTransformationMatrix()
        {   
            SKMatrix matrix = SKMatrix.CreateIdentity();
            if (order == TRANSFORMATIONORDER.STANDARD)
            {
                if (Scale != null)
                {
                    SKMatrix.PreConcat(ref matrix, Scale.GetTransformationMatrix());
                }

                if (Trans != null)
                {
                    SKMatrix.PreConcat(ref matrix, Trans.GetTransformationMatrix());
                }

                if (Rot != null)
                {
                    SKMatrix.PreConcat(ref matrix, Rot.GetTransformationMatrix());
                }               
            }
            else if(order == TRANSFORMATIONORDER.REVERSE)
            {
                // When the components also carry REVERSE, as GetClone(REVERSE) arranges, this
                // gives R⁻¹·T⁻¹·S⁻¹ = (S·T·R)⁻¹, the exact inverse of the forward matrix.
                if (Rot != null)
                {
                    SKMatrix.PreConcat(ref matrix, Rot.GetTransformationMatrix());
                }

                if (Trans != null)
                {
                    SKMatrix.PreConcat(ref matrix, Trans.GetTransformationMatrix());
                }

                if (Scale != null)
                {
                    SKMatrix.PreConcat(ref matrix, Scale.GetTransformationMatrix());
                }
            }
            return matrix;
        }



        public SCTranslation GetTranslation()
        {
            return this.Trans;
        }

        public SCRotation GetRotation()
        {
            return this.Rot;
        }

        public SCScale GetScale()
        {
            return this.Scale;
        }

        public void SetTransformation(ISCTransformation transformation, StaticPropInfo which)
        {
            
            try
            {
                // Any other ISCTransformation fails this cast; the exception is logged and nothing
                // changes. On success this object takes over the incoming order, after the merge,
                // which compares the incoming components with its own order.
                SCTransRotScale T = (SCTransRotScale)transformation;
                // A component is merged when this object lacks it or the incoming one has it. If
                // this object has a component and the incoming one does not, the component is
                // kept. When the incoming component is missing, its Add value defaults to true.
                if (GetTranslation() == null || T.GetTranslation() != null)
                {
                    AddToTranslation(T.GetTranslation()?.Add ?? true, T.GetTranslation());
                }
                if (GetRotation() == null || T.GetRotation() != null)
                {
                    AddToRotation(T.GetRotation()?.Add ?? true, T.GetRotation());
                }

                if (GetScale() == null || T.GetScale() != null)
                {
                    AddToScale(T.GetScale()?.Add ?? true, T.GetScale());
                }
                this.order = T.order;
            }
            catch (Exception ex)
            {
                BraneRa.SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }
        }

        /// <summary>
        /// With no translation yet, this object takes the incoming object itself, not a copy, so
        /// later merges also change the caller's instance. The replace test amounts to !add: in
        /// that case the incoming value, which may be null, replaces the current one. Otherwise the
        /// values are added, or subtracted when the orders differ. For example, (10, 5) merged with
        /// (3, 2) gives (13, 7), or (7, 3) when the orders differ. A null translation with add set
        /// changes nothing.
        /// </summary>
        private void AddToTranslation(bool add, SCTranslation trans)
        {
            if (Trans == null)
            {
                Trans = trans;
                return;
            }
            if ((trans == null && !add) || !add)
            {
                Trans = trans;
                return;
            }
            //if it was just the opposite order, invert the additional value
            if (trans != null && trans.order != this.order)
            {
                Trans.X -= trans.X;
                Trans.Y -= trans.Y;
                return;
            }

            Trans.X += trans?.X ?? 0;
            Trans.Y += trans?.Y ?? 0;
           
        }

        /// <summary>
        /// Same rules as for translation, but the factors are summed, not multiplied. A scale of
        /// (1, 1) merged with (0.5, 0.5) becomes (1.5, 1.5).
        /// </summary>
        private void AddToScale(bool add, SCScale scale)
        {
            if (Scale == null)
            {
                Scale = scale;
                return;
            }
            if ((scale == null && !add) || !add)
            {
                Scale = scale;                
                return;
            }
            if (scale != null && scale.order != this.order)//if it was just the opposite order, invert the additional value
            {
                Scale.X -= scale.X;
                Scale.Y -= scale.Y;
                return;
            }

            Scale.X += scale?.X ?? 0;
            Scale.Y += scale?.Y ?? 0;
        }

        /// <summary>
        /// Same rules, applied to the angle in degrees. 30 merged with 15 gives 45, or 15 when the
        /// orders differ.
        /// </summary>
        private void AddToRotation(bool add, SCRotation rot)
        {
            if (Rot == null)
            {
                Rot = rot;
                return;
            }
            if ((rot == null && !add) || !add)
            {
                Rot = rot;
                return;
            }
            if(rot !=null && rot.order !=this.order)//if it was just the opposite order, invert the additional value
            {
                Rot.Rotation -= rot.Rotation;
                return;
            }

            Rot.Rotation += rot?.Rotation ?? 0;
         
        }
        /// <summary>
        /// The copy constructor applies order to this object and to every component.
        /// </summary>
        public ISCTransformation GetClone(TRANSFORMATIONORDER order)
        {            
            return new SCTransRotScale(this, order);
        }

        /// <summary>
        /// There are no nested entries here, so a lookup by identifier always gives null.
        /// </summary>
        public ISCTransformation GetTransformation(StaticPropInfo which)
        {
            return null;
        }

        /// <summary>
        /// Always a new empty list, so SCTransformation.GetTypes gets nothing from this object when
        /// it recurses.
        /// </summary>
        public List<StaticPropInfo> GetTypes(bool recursive = true)
        {
            return new List<StaticPropInfo>();
        }

        public void RemoveType(StaticPropInfo spi)
        {
            // Whatever the argument, this only sets the order back to STANDARD.
            this.order = TRANSFORMATIONORDER.STANDARD;
        }
    }
}
