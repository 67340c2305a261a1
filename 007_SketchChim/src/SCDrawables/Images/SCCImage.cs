/*
 * Image drawable that wraps an SCSkiaImage child built from an image handler and forwards reload,
 * save, resize, inverse point mapping and path queries to it. Before the base draws, Draw reloads
 * the child whenever the image is not loaded yet or the handler flags a change, but not while the
 * handler is still in progress. SetSize turns a target size into a scale factor and stores it in
 * the transformation slot named by a StaticPropInfo key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SkiaSharp;
using SketchChim.Records;
using System;
using BraneRa;
using SketchChim.SCDrawables.Rectangle;
using SketchChim.SCProperties;
using SketchChim.Transformations;

namespace SketchChim.SCDrawables.Images
{
    public class SCCImage : CBase, ISCPathTraceable, ISCImage
    {

        public SCCImage(SCViewData.ViewType vt, ISCImageDrawableHandler handler) : base(vt, handler, true)
        {
        }

        [JsonConstructor]
        public SCCImage()
        {
        }
        public SCCImage(SCViewData.ViewType vt, ISCImageDrawableHandler imageType, bool centered) : base(vt, imageType, centered)
        {
        }

        new ISCImageDrawableHandler handler => (ISCImageDrawableHandler)base.handler;
        [JsonProperty]
        SCSkiaImage image { get; set; }

        public override bool MainContainer => false;

        public void Reload()
        {
            image?.Reload();
        }

        public void SaveFile(SCFileInfo fi = null)
        {
            image.SaveFile(fi);
        }

        public void Resize(int? width, int? height, bool keepRatio = true)
        {
            image.Resize(width, height, keepRatio);
        }

        /// <summary>
        /// Uses the child image's mapping when the child exists, and the base mapping otherwise.
        /// </summary>
        public override SCPoint GetInversePoint(SCPoint scp, MATRIXTYPE type = MATRIXTYPE.FINAL)
        {
            if (image != null) return image?.GetInversePoint(scp, type);
            return base.GetInversePoint(scp, type);
        }

        public override void Initialize(ISCDrawRecord owner)
        {
            base.Initialize(owner);
            if (image == null)
            {
                image = new SCSkiaImage(BaseViewType, handler);
                AddToDrawables(image);
            }
        }

        public override void Draw(SKCanvas canvas)
        {
            if (handler != null && !handler.InProgress)
            {
                if (!image.Loaded || (image.Loaded && handler.ImageChanged))
                {
                    image.Reload();
                }
            }
            base.Draw(canvas);
        }

        public override List<SCPoint> GetPath(out ISCPathTraceable drawable)
        {
            if (GetInvisible(SCViewData.ViewType.Current)) return base.GetPath(out drawable);
            return image.GetPath(out drawable);
        }

        /// <summary>
        /// Reapplies the current size under the owner's dummy key; it does nothing without an owner
        /// or a size.
        /// </summary>
        public void Resize()
        {
            if (owner != null && GetSize() != null) SetSize(GetSize().Width, GetSize().Height, owner.GetDummyPropInfoType());
        }

        /// <summary>
        /// The scale is the target divided by the image's pixel size: a 200 by 100 image set to 50
        /// by 50 gives 0.25 by 0.5. A missing or plain SCTransformation slot is replaced by a
        /// scale-only SCTransRotScale. An existing SCTransRotScale keeps its translation and
        /// rotation and gets a new scale, or with add the new factor is added to the old one. Any
        /// other slot type, or any failure, is logged rather than thrown.
        /// </summary>
        public void SetSize(float width, float height, StaticPropInfo which, bool add = false)
        {
            try
            {
                if (this.Transformations.GetTransformation(which) == null || this.Transformations.GetTransformation(which) is SCTransformation)
                {
                    this.SetTransformation(new SCTransRotScale(null, null, new SCScale(width / (image.Size?.Width ?? 1), height / (image.Size?.Height ?? 1))), which);
                }
                else if (this.Transformations.GetTransformation(which) is SCTransRotScale)
                {
                    var item = ((SCTransRotScale)this.Transformations.GetTransformation(which));
                    item.Scale = new SCScale(add ? (item.Scale?.X ?? 0) + width / image.Size.Width : width / image.Size.Width, add ? (item.Scale?.Y ?? 0) + height / image.Size.Height : height / image.Size.Height);
                }
                else throw new Exception("Tried to add rotation to a transformation dictionary");
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }
    }
}
