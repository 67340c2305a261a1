/*
 * Provides the shared behaviour of every drawable: per-view data lookup, transform bookkeeping,
 * drawing, hit testing and selection highlighting. A drawable keeps a list of view-specific data
 * objects and picks one of them either by its own base view type or by the current view of the
 * owning record, which it finds again on each access through OwnerId. Draw applies the local
 * Matrix to the canvas, records the resulting total matrix in FinalMatrix and then calls DrawThis,
 * CanvasAction and the subclass's CanvasDraw. Overlap, GetInversePoint and GetInverseMatrix use
 * FinalMatrix, so they reflect the transform of the most recent Draw. Most public calls return
 * early until IsInitialized reports the drawable as ready.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraneRa;
using MDPlattformAdapter;
using Newtonsoft.Json;
using SkiaSharp;
using SketchChim.SCDrawables.Rectangle;
using SketchChim.SCViewData;
using SketchChim.Records;
using SKC = SkiaSharp.SKCanvas;
using SKM = SkiaSharp.SKMatrix;
using SKP = SkiaSharp.SKPoint;
using SKCOL = SkiaSharp.SKColors;
using SKPS = SkiaSharp.SKPaintStyle;
using SketchChim.SCProperties;

namespace SketchChim.SCDrawables
{
    /// <summary>
    /// A descendant of this class is what is called a "SCDrawable", which in essence is one line of the drawing area.
    /// Each drawable can be a group, a rectangle, an icon, and so on...
    /// </summary>
    public abstract class SCBaseDrawable : SCPropertyHolder, ISCDrawable, ISCBaseDrawRec
    {
        /// <summary>
        /// Local transform relative to the parent canvas; Transform pre-concatenates onto it and
        /// ResetMatrix sets it back to identity.
        /// </summary>
        protected SKM matrix;
        protected bool selected;
        protected bool hideSelection;
        /// <summary>
        /// Canvas total matrix captured during the last Draw; before the first draw it is replaced
        /// by identity through FinalMatrix.
        /// </summary>
        protected SKM finalMatrix;
        /// <summary>
        /// Configuration stored by RefreshConfiguration.
        /// </summary>
        protected SCPropertiesConfiguration scpc;
        /// <summary>
        /// Zoom last handled by OnZoom.
        /// </summary>
        protected SketchChim.SCViewData.Zoom currentZoom;
        /// <summary>
        /// Chooses the export variant of the base view type in the handler property.
        /// </summary>
        private bool inExport;

        // The actual drawing of the drawable, implemented by every descendant
        protected abstract void CanvasDraw(SKC canvas, SKPaint paint);

        private List<ISCBaseDrawableData> handlerhelpers { get; set; }

        /// <summary>
        /// Serialized list of view-specific data objects. The getter creates an empty list when the
        /// backing value is null, so callers can add to it directly. Lookups take the first entry
        /// whose GetVt matches, so later entries for the same view type are never found.
        /// </summary>
        [JsonProperty]
        protected List<ISCBaseDrawableData> handlers
        {
            get
            {
                if (handlerhelpers == null)
                {
                    handlerhelpers = new();
                }
                return handlerhelpers;
            }
            set
            {
                handlerhelpers = value;
            }
        }

        /// <summary>
        /// Data object for the owner's current view type. It is null when there is no owner, the
        /// owner has no current view property, or no entry matches. Exceptions during the lookup
        /// are logged and also yield null.
        /// </summary>
        protected ISCBaseDrawableData currentHandler
        {
            get
            {
                try
                {
                    if (owner != null && owner.CurrentViewProperty() != null && handlers != null)
                    {
                        return handlers.FirstOrDefault(x => x.GetVt() == owner.CurrentViewProperty().VType);
                    }
                }
                catch (Exception ex)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Linear search of handlers for an exact view type match, or null.
        /// </summary>
        private ISCBaseDrawableData GetRequestedHandler(ViewType vt)
        {
            var list = handlers;
            if (list == null)
            {
                return null;
            }
            return list.FirstOrDefault(x => x.GetVt() == vt);
        }

        /// <summary>
        /// Resolves the special view types. Auto uses the base view through handler, and Current
        /// uses the owner's current view. Any other value is matched directly.
        /// </summary>
        public ISCBaseDrawableData GetHandler(ViewType vt = ViewType.Auto)
        {
            if (vt == ViewType.Auto)
            {
                return handler;
            }
            else if (vt == ViewType.Current)
            {
                // Without an owner view, control falls through and ViewType.Current itself is
                // looked up as a stored view type.
                if (owner?.CurrentViewProperty() != null)
                {
                    return GetRequestedHandler(owner.CurrentViewProperty().VType);
                }
            }
            return GetRequestedHandler(vt);
        }

        /// <summary>
        /// Maps BaseViewType and the export flag to a stored view type. For example, Grundriss
        /// during an export reads the GrundrissExport entry.
        /// </summary>
        protected virtual ISCBaseDrawableData handler
        {
            get
            {
                if (BaseViewType == ViewType.Grundriss && !inExport)
                {
                    return GetRequestedHandler(ViewType.Grundriss);
                }
                else if (BaseViewType == ViewType.Grundriss && inExport)
                {
                    return GetRequestedHandler(ViewType.GrundrissExport);
                }
                else if (BaseViewType == ViewType.Aufriss && !inExport)
                {
                    return GetRequestedHandler(ViewType.Aufriss);
                }
                else if (BaseViewType == ViewType.Aufriss && inExport)
                {
                    return GetRequestedHandler(ViewType.AufrissExport);
                }

                // Base view types other than Grundriss and Aufriss use the entry stored under
                // ViewType.None.
                return GetRequestedHandler(ViewType.None);
            }
        }

        [JsonIgnore]
        public SKM FinalMatrix
        {
            get
            {
                // An all-zero matrix, as a default struct would be, is replaced by identity so
                // mapping and inversion have a usable matrix.
                if (object.Equals(finalMatrix, new SKM(0, 0, 0, 0, 0, 0, 0, 0, 0)))
                {
                    finalMatrix = SKM.CreateIdentity();
                }
                return finalMatrix;
            }
            set
            {
                finalMatrix = value;
            }
        }

        public virtual bool HideSelection
        {
            get
            {
                return hideSelection;
            }
            set
            {
                hideSelection = value;
            }
        }

        /// <summary>
        /// Id of the owning record; the owner property resolves it to a record on each access.
        /// </summary>
        public int? OwnerId { get; set; }

        /// <summary>
        /// A missing handler for the view counts as visible.
        /// </summary>
        public bool GetInvisible(ViewType vt = ViewType.Current)
        {
            return GetHandler(vt)?.IsInvisible() ?? false;
        }

        /// <summary>
        /// Does nothing when no handler exists for the resolved view type.
        /// </summary>
        public void SetInvisible(bool invisible, ViewType vt = ViewType.Current,
            INVISIBILITY_TYPE invType = INVISIBILITY_TYPE.DEFAULT)
        {
            GetHandler(vt)?.SetInvisible(invisible, invType);
        }

        // Whether something shall be selectable or not, called from external view
        public virtual bool Selectable { get { return selectable; } set { selectable = value; } }

        // The point of the screen that was clicked
        [JsonIgnore]
        public virtual SCPoint ClickedPoint { get; set; }

        // The matrix originally laid out for this drawable
        [JsonIgnore]
        public SKM Matrix { get { return matrix; } set { matrix = value; } }

        // This drawable is "selected", so the border will have a new color on Draw
        [JsonIgnore]
        public virtual bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                selected = value;
            }
        }

        // Wether something shall be selectable or not
        protected bool selectable = true;

        /// <summary>
        /// Used during JSON loading; handlers, OwnerId and BaseViewType come from the serialized
        /// data.
        /// </summary>
        [JsonConstructor]
        public SCBaseDrawable()
        {
            Matrix = SKM.CreateIdentity();
        }

        public SCBaseDrawable(ViewType vt, ISCBaseDrawableData handler)
        {
            BaseViewType = vt;
            Matrix = SKM.CreateIdentity();
            if (handler != null)
            {
                handlers.Add(handler);
            }
            // Marks the new handler visible under the default invisibility type.
            SetInvisible(false, vt);
            HideSelection = false;
        }

        /// <summary>
        /// Copies only the local matrix and the selection state. Handlers, owner and base view type
        /// keep their defaults.
        /// </summary>
        public SCBaseDrawable(SCBaseDrawable tocopy)
        {
            Matrix = tocopy.Matrix;
            Selected = tocopy.Selected;
        }

        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.DRAWABLE_BASE;
        }

        public virtual void LoadBeforeDraw()
        {
            // Initializes properties at most once, and only when properties exist.
            if (!PropertiesInitialized && Properties != null)
            {
                InitProperties();
            }
        }

        /// <summary>
        /// Skips uninitialized drawables and null zooms. Unless force is set, it also skips zooms
        /// that report no refresh is needed.
        /// </summary>
        public virtual void OnZoom(SketchChim.SCViewData.Zoom zoom, bool force = false)
        {
            if (!IsInitialized(false))
            {
                return;
            }
            if (zoom == null || (!force && !zoom.ShouldRefresh()))
            {
                return;
            }
            // Subclasses resize here before the zoom is remembered in currentZoom.
            ChangeSizesOnZoom(zoom);
            if (currentZoom == null || currentZoom != zoom)
            {
                currentZoom = zoom;
            }
        }
        public ISCDrawRecord GetOwner()
        {
            return owner;
        }
        /// <summary>
        /// Searches the whole record list of SketchDataObjekt on every access; null when OwnerId is
        /// unset or no record has that id.
        /// </summary>
        protected ISCDrawRecord owner
        {
            get
            {
                if (OwnerId != null)
                {
                    return SketchChim.SCViewModel.SketchDataObjekt.GetRecordsAsList().FirstOrDefault(x => x.GetId() == OwnerId);
                }
                return null;
            }
        }

        protected virtual void ChangeSizesOnZoom(SketchChim.SCViewData.Zoom zooming)
        {
        }

        // Will be needed for area selection of drawables
        public virtual bool Overlap(ISCDrawable otherDrawable)
        {
            if (!IsInitialized(true))
            {
                return false;
            }

            // For a CBase container, this drawable is tested against each drawable the container
            // finds, and the result is true on the first overlap.
            if (otherDrawable is CBase sCG)
            {
                foreach (var d in sCG.FindDrawables<ISCDrawable>())
                {
                    if (Overlap(d))
                    {
                        return true;
                    }
                }
                return false;
            }

            // Both rectangles are mapped through their FinalMatrix into the same canvas space and
            // compared as axis-aligned bounds.
            if (this is ISCRectangle sCThis && otherDrawable is ISCRectangle sCR)
            {
                SKRect rectA = FinalMatrix.MapRect(new SKRect(sCThis.Rect.Left, sCThis.Rect.Top, sCThis.Rect.Right, sCThis.Rect.Bottom));
                SKRect rectB = otherDrawable.FinalMatrix.MapRect(new SKRect(sCR.Rect.Left, sCR.Rect.Top, sCR.Rect.Right, sCR.Rect.Bottom));

                // Edges that only touch still count as overlapping. For example, A spanning 0 to
                // 10 and B spanning 10 to 20 give 10 > 10 false on both tests, so the result is
                // true.
                if (rectA.Left > rectB.Right || rectB.Left > rectA.Right)
                    return false;
                if (rectA.Top > rectB.Bottom || rectB.Top > rectA.Bottom)
                    return false;

                return true;
            }
            return false;
        }

        // Calculate the point inside the drawable according to the screen coordinates
        public virtual SCPoint GetInversePoint(SCPoint skp, MATRIXTYPE type = MATRIXTYPE.FINAL)
        {
            // Maps a screen point back into this drawable's local space. The result is null when
            // the matrix cannot be inverted, the drawable is uninitialized or the type is not
            // FINAL.
            SKP inverse = GetInverseMatrix(out bool success, type).MapPoint(skp.GetSKP());
            if (!success)
            {
                return null;
            }
            return new SCPoint(inverse);
        }

        public virtual List<SCPoint> GetPath(out Paths.ISCPathTraceable drawable)
        {
            drawable = null;
            return null;
        }

        /// <summary>
        /// Delegates to the non-generic GetPath only when this drawable is a T. The cast needs that
        /// override to return a T or null.
        /// </summary>
        public virtual List<SCPoint> GetPath<T>(out T drawable) where T : Paths.ISCPathTraceable
        {
            drawable = default;
            if (this is T)
            {
                var result = GetPath(out Paths.ISCPathTraceable dr);
                drawable = (T)dr;
                return result;
            }
            return null;
        }

        public void RefreshConfiguration(SCPropertiesConfiguration scpc)
        {
            this.scpc = scpc;
        }

        // The external call to Draw
        public virtual void Draw(SKC canvas)
        {
            if (!IsInitialized(true) || GetInvisible(ViewType.Current))
            {
                return;
            }

            // Save and the later Restore keep this drawable's matrix from affecting siblings drawn
            // on the same canvas.
            canvas.Save();
            SKM matr = Matrix;
            canvas.Concat(ref matr);

            // Recorded after concatenation so it holds parent and local transforms together, which
            // hit testing and Overlap rely on.
            FinalMatrix = canvas.TotalMatrix;

            DrawThis(canvas);

            canvas.Restore();
        }

        // Resets the matrix of this drawable
        public void ResetMatrix()
        {
            Matrix = SKM.CreateIdentity();
        }

        // Transforms the matrix of this drawable
        public virtual void Transform(SKM toTransform)
        {
            // The new transform is applied in local space before the existing matrix.
            SKM.PreConcat(ref matrix, toTransform);
        }

        // Checks if a drawable got clicked, overridden by drawables if needed
        public virtual bool GetsClicked(SCPoint point, out ISCDrawable clickedDrawable, SELECTIONTYPE sel = SELECTIONTYPE.Click)
        {
            // Click uses the selection area and DragDrop uses the drag-and-drop area of the
            // current view's handler.
            CLICKTYPE? area = null;
            switch (sel)
            {
                case SELECTIONTYPE.Click:
                    area = currentHandler?.GetSelectionArea();
                    break;
                case SELECTIONTYPE.DragDrop:
                    area = currentHandler?.GetDragDropArea();
                    break;
            }
            clickedDrawable = null;
            // A selection area of None blocks drag-and-drop hits too, because this gate always
            // checks the selection area.
            if (!IsInitialized(true) || currentHandler?.GetSelectionArea() == CLICKTYPE.None || GetInvisible(ViewType.Current))
            {
                return false;
            }
            // Flags are tried in order Area, Border, Text, and the first hit supplies
            // clickedDrawable. For example, Area|Border tries Inside before OnBorder.
            if ((area & CLICKTYPE.Area) != CLICKTYPE.None && Inside(point, out clickedDrawable)) return true;
            if ((area & CLICKTYPE.Border) != CLICKTYPE.None && OnBorder(point, out clickedDrawable)) return true;
            if ((area & CLICKTYPE.Text) != CLICKTYPE.None && OnText(point, out clickedDrawable)) return true;
            return false;
        }

        // Recursive Inside methods to check for area clicks of "Container" drawables, returns a drawable.
        public virtual bool Inside(SCPoint point, out ISCDrawable clickedDrawable)
        {
            clickedDrawable = null;
            IsInitialized(true);
            return false;
        }

        // Recursive OnBorder methods to check for border clicks of "Container" drawables, returns a drawable.
        public virtual bool OnBorder(SCPoint point, out ISCDrawable clickedDrawable)
        {
            clickedDrawable = null;
            IsInitialized(true);
            return false;
        }

        // Recursive OnText methods to check for text clicks of "Container" drawables, returns a drawable.
        public virtual bool OnText(SCPoint point, out ISCDrawable clickedDrawable)
        {
            clickedDrawable = null;
            IsInitialized(true);
            return false;
        }

        // Checks if a drawable got clicked, recursively, overridden by drawables if needed, when none of out-Features are needed.
        public virtual bool GetsClicked(SCPoint point, SELECTIONTYPE sel = SELECTIONTYPE.Click)
        {
            return GetsClicked(point, out _, sel);
        }

        // For Z-point orientation and comparing
        public virtual bool BelongsTo(SCPoint point)
        {
            if (!IsInitialized(true))
            {
                return false;
            }
            // Membership is tested with the drag-and-drop area, not the click area.
            return GetsClicked(point, SELECTIONTYPE.DragDrop);
        }

        // What happens if a drawable got clicked, for external requests and internal controlling
        public virtual object GotClicked(IAlertReceiver iar)
        {
            // Returns a boxed false when uninitialized and null after marking the drawable
            // selected.
            if (!IsInitialized(true))
            {
                return false;
            }
            Selected = true;
            return null;
        }

        // If a mouse button got released. Overridden by drawables if needed.
        public virtual void MouseUp(SCPoint point)
        {
            if (!IsInitialized(true))
            {
                return;
            }
            ClickedPoint = null;
        }

        // Internal drawable action, draws only if the current handler exists and is visible
        protected virtual void CanvasAction(SKC canvas, SKPaint paint)
        {
            // Checks the handler for the owner's current view, not the base view handler.
            if (currentHandler == null || currentHandler.IsInvisible())
            {
                return;
            }
            CanvasDraw(canvas, paint);
        }

        // Internal DrawThis function called from the Draw external function
        protected virtual void DrawThis(SKC canvas)
        {
            try
            {
                // Exceptions from drawing are logged and not rethrown.
                CanvasAction(canvas, CheckSelectedColor());
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }
        }

        // Check the border color of this drawable
        protected SKPaint CheckSelectedColor()
        {
            try
            {
                // The highlight paint is used only when the selection is not hidden, the drawable
                // is selectable and selected, and the border paint is not TEMP. Otherwise the
                // handler's own border paint is used. An exception, such as a missing current
                // handler, is logged and yields null.
                if (!HideSelection && Selectable && Selected && currentHandler.GetBorderPaintName() != PAINT.TEMP)
                {
                    return GetSelectedColor();
                }
                return currentHandler.GetBorderPaint();
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
                return null;
            }
        }

        // Refresh all positions of this overall drawable, to be overridden if needed.
        public virtual void RefreshPosition()
        {
        }

        // The color this drawable gets when selected, overridden by drawables if needed.
        protected virtual SKPaint GetSelectedColor()
        {
            // Creates a new paint on each call and takes its stroke width from the base view
            // handler.
            return new SKPaint()
            {
                Style = SKPS.Stroke,
                Color = SKCOL.GreenYellow,
                StrokeWidth = handler.GetBorderPaint().StrokeWidth
            };
        }

        // Calculates the inverse matrix possible
        public virtual SKM GetInverseMatrix(out bool success, MATRIXTYPE type = MATRIXTYPE.FINAL)
        {
            SKM inverseMatrix = SKM.CreateIdentity();
            if (!IsInitialized(true))
            {
                success = false;
                return inverseMatrix;
            }
            // Only FINAL is supported; any other type reports failure and returns identity.
            switch (type)
            {
                case MATRIXTYPE.FINAL:
                    success = FinalMatrix.TryInvert(out inverseMatrix);
                    break;
                default:
                    success = false;
                    break;
            }
            return inverseMatrix;
        }

        // called after file open
        public virtual void LoadAfterFile()
        {
            // Runs the inherited parameterless Initialize, leaving OwnerId as it was deserialized.
            Initialize();
        }

        public virtual void Initialize(ISCDrawRecord owner)
        {
            // The owner is set before base initialization runs.
            SetOwner(owner);
            base.Initialize();
        }

        public void SetOwner(ISCDrawRecord owner)
        {
            // A null owner keeps the previous OwnerId.
            if (owner != null)
            {
                OwnerId = owner.GetId();
            }
        }

        /// <summary>
        /// Returns the width of the borders of the handler of this drawable.
        /// </summary>
        public float GetBorderWidth()
        {
            // Reads the border paint of the base view handler, not the current view handler.
            return handler.GetBorderPaint().StrokeWidth;
        }

        public ViewType BaseViewType { get; set; }

        public virtual SCSize GetSize(ViewType vt = ViewType.Auto)
        {
            // Resolves Auto to BaseViewType and Current to the owner's view. Without an owner
            // view, Current is looked up as it stands. The result is null when no handler matches.
            switch (vt)
            {
                case ViewType.Auto:
                    vt = BaseViewType;
                    break;
                case ViewType.Current:
                    if (owner is not null && owner.CurrentViewProperty() is not null)
                    {
                        vt = owner.CurrentViewProperty().VType;
                    }
                    break;
            }

            return GetHandler(vt)?.GetSize();
        }

        public virtual void SetSize(SCSize size, ViewType vt = ViewType.Auto)
        {
            // A null size is ignored. Width and height are set separately, so each marks the
            // handler changed on its own.
            if (size is not null)
            {
                switch (vt)
                {
                    case ViewType.Auto:
                        vt = BaseViewType;
                        break;
                    case ViewType.Current:
                        if (owner is not null && owner.CurrentViewProperty() is not null)
                        {
                            vt = owner.CurrentViewProperty().VType;
                        }
                        break;
                }

                GetHandler(vt)?.SetWidth(size.Width);
                GetHandler(vt)?.SetHeight(size.Height);
            }
        }
    }
}
