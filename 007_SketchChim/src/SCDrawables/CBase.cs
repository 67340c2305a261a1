/*
 * An abstract container drawable that keeps an ordered list of child drawables and passes
 * selection flags, owner initialization, file loading, zoom changes, hit tests and drawing down to
 * them. Its own transformations live in a dictionary keyed by StaticPropInfo; Draw turns them into
 * one matrix, optionally shifts by half the container size, applies it to the canvas and then
 * draws each child in that space. RefreshPosition derives the handler's starting point from its
 * standard position, the current zoom and the alignment. SCStandardContainer is the concrete
 * variant flagged as main container, which disables the centering shift.
 */
using MDPlattformAdapter;
using BraneRa;
using Newtonsoft.Json;
using SketchChim.Records;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCDrawables.Containers;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using SketchChim.Transformations;

namespace SketchChim.SCDrawables
{
    public abstract class CBase : SCBaseDrawable, ICBase
    {
        /// <summary>
        /// RecordChildren only differ from RecordChildren from the DrawRecord, because Text needs to be drawn on top
        /// </summary>
        List<ISCDrawRecord> RecordChildren;
        
        /// <summary>
        /// Child drawables in draw order: DrawThis paints them first to last, so later entries end
        /// up on top, and the hit tests stop at the first child that matches.
        /// </summary>
        [JsonProperty(Order = -2)]//to ensure this is loaded before ProportyHolder
        protected List<ISCDrawable> Drawables { get; set; } = new List<ISCDrawable>();
        /// <summary>
        /// When true, Draw skips the half-size centering shift even if Centered is set;
        /// SCStandardContainer overrides this to true.
        /// </summary>
        public virtual bool MainContainer { get; set; } = false;
        /// <summary>
        /// Serialized backing field for the transformation dictionary; it stays null until first
        /// read through Transformations or until filled by deserialization.
        /// </summary>
        [JsonProperty]
        private ISCTransformationDictionary transformations { get; set; }
        protected ISCTransformationDictionary Transformations { 
            get
            {
                // Created lazily on first access, keyed by the owner's dummy prop info type, which
                // is null when no owner has been set yet.
                return transformations ?? (transformations = new SCTransformation(VType, owner?.GetDummyPropInfoType(), TRANSFORMATIONORDER.STANDARD));///For the standardtransformation
            }
            set
            {
                transformations = value;
            }
        }
        [JsonIgnore]
        public override bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                // Setting the flag is passed on to every direct child, and child containers pass
                // it further down their own children.
                selected = value;
                if (Drawables == null)
                    return;
                foreach (var item in Drawables)
                {
                    item.Selected = value;
                }
            }
        }
        public override bool Selectable
        {
            get
            {
                return selectable;
            }
            set
            {
                selectable = value;
                if (Drawables == null)
                    return;
                foreach (var item in Drawables)
                {
                    item.Selectable = value;
                }
            }
        }
        public override bool HideSelection
        {
            get
            {
                return hideSelection;
            }
            set
            {
                hideSelection = value;
                if (Drawables == null)
                    return;
                foreach (var item in Drawables)
                {
                    item.HideSelection = value;
                }
            }
        }
        /// <summary>
        /// When true, Draw shifts the content by half its size and SetRotation pivots around the
        /// center of the container.
        /// </summary>
        public bool Centered { get; set; }
        [JsonProperty]
        public ViewType VType { protected get; set; }
        /// <summary>
        /// When false, clickmarkers handed to AddToDrawables are forwarded to the child containers
        /// instead of being stored here.
        /// </summary>
        public bool ClickMarkerContainer { get; set; } = false; //this needs to be property

        /// <summary>
        /// Parameterless constructor chosen by Newtonsoft.Json; the owner is only set later through
        /// Initialize(owner).
        /// </summary>
        [JsonConstructor]
        public CBase()
        {
           
        }
        public CBase(ViewType vt, ISCBaseDrawableData handler, bool centered) : base(vt, handler)
        {
            Centered = centered;
        }
        public CBase(ViewType vt, ISCBaseDrawableData handler, bool centered, bool clickmarker) : base(vt, handler)
        {
            this.ClickMarkerContainer = clickmarker;
            Centered = centered;
        }

        /// <summary>
        /// Scales the standard position by ZoomFactor as a percentage, e.g. (200, 80) at 150
        /// becomes (300, 120), then shifts by the alignment: with width 100, LEFT keeps 300, RIGHT
        /// gives 200 and CENTER gives 250.
        /// </summary>
        public override void RefreshPosition()
        {
            float x = 0f;
            float y = 0f;
            SCPoint start = new SCPoint(handler.GetStandardPosition());
            if (currentZoom != null)
            {
                start.X = (float)(start.X * currentZoom.ZoomFactor / 100f);
                start.Y = (float)(start.Y * currentZoom.ZoomFactor / 100f);
            }
            if (start != null)
            {
                switch (handler.GetPositioning().AlignmentX)
                {
                    case ALIGNMENTX.LEFT:
                        x = start.X;
                        break;
                    case ALIGNMENTX.RIGHT:
                        x = start.X - handler.GetWidth();
                        break;
                    case ALIGNMENTX.CENTER:
                        x = start.X - handler.GetWidth() / 2f;
                        break;
                }
                // A text is drawn from its baseline, so it adds the height instead and hangs
                // below its anchor for BOTTOM.
                float height = handler is Text.ISCTextDrawableData ? -handler.GetHeight() : handler.GetHeight();
                switch (handler.GetPositioning().AlignmentY)
                {
                    case ALIGNMENTY.TOP:
                        y = start.Y;
                        break;
                    case ALIGNMENTY.BOTTOM:
                        // Vertical alignment subtracts the height likewise, e.g. start 50 and height 20
                        // give 30 for BOTTOM and 40 for MIDDLE (a text: 70 and 60). The PROP_
                        // variants place the same way as their plain counterparts.
                        y = start.Y - height;
                        break;
                    case ALIGNMENTY.MIDDLE:
                        y = start.Y - height / 2f;
                        break;
                    case ALIGNMENTY.PROP_BOTTOM:
                        y = start.Y - height;
                        break;
                    case ALIGNMENTY.PROP_MIDDLE:
                        y = start.Y - height / 2f;
                        break;
                    case ALIGNMENTY.PROP_TOP:
                        y = start.Y;
                        break;
                }
            }
            // Always written back to the handler; an alignment value matched by no case leaves
            // that coordinate at 0.
            handler.SetStartingPosition(new SCPoint(x, y));
        }

        public void SetLokalTransformation(ISCTransformation toadd, StaticPropInfo which)
        {
            Transformations.SetLokalTransformation(toadd, which);

        }

        /// <summary>
        /// Save and Restore bracket the drawing, so this container's matrix affects only its own
        /// children and not later siblings.
        /// </summary>
        public override void Draw(SKCanvas canvas)
        {
            canvas.Save();
            matrix = SKMatrix.CreateIdentity();
            // For a 100 by 40 container the centering step below adds a translation of (-50, -20)
            // to the transformation matrix.
            SCSize wh = GetSize(ViewType.Auto);

            //setting the transformation
            SKMatrix.PreConcat(ref matrix, Transformations.GetTransformationMatrix());

            //wraps it around the center instead of the topleft

            if (!MainContainer && Centered)
                SKMatrix.PostConcat(ref matrix, SKMatrix.CreateTranslation(-wh.Width / 2f, -wh.Height / 2f));
            canvas.Concat(ref matrix);

            // TotalMatrix includes the transforms applied by enclosing containers, not only this
            // container's own matrix.
            FinalMatrix = canvas.TotalMatrix; // for correct touch elements
            DrawThis(canvas);
            canvas.Restore();
        }
        /// <summary>
        /// Stores the given list reference as is; the list is not copied, so later changes by the
        /// caller are visible here.
        /// </summary>
        public void SetChildren(List<ISCDrawRecord> children)
        {
            RecordChildren = children;

        }
        
        /// <summary>
        /// Null is ignored. With pos set, the drawable is inserted at that index, which List.Insert
        /// rejects when outside 0 to Count; otherwise it is appended.
        /// </summary>
        public void AddToDrawables(ISCDrawable drawable, int? pos = null, bool preventDoubleInit = false)
        {
            if(drawable == null)
                return;
            if (drawable is ICBase container)
            {
                container.VType = VType;
            }
            // A clickmarker is not kept here but passed to each direct child container, which
            // applies the same rule; with no child containers it is not stored anywhere.
            if (!ClickMarkerContainer && drawable is SCCClickmarker)
            {
                foreach(var child in Drawables.OfType<ICBase>())
                {
                    child.AddToDrawables(drawable);
                }
            }
            else
            {
                if (pos != null)
                {
                    Drawables.Insert((int)pos, drawable);
                }
                else
                {
                    Drawables.Add(drawable);
                }
                // Initialization uses this container's owner, so children added before
                // Initialize(owner) receive whatever owner is set at that time.
                if (!preventDoubleInit)
                    drawable.Initialize(owner);
            }
        }

        /// <summary>
        /// Removes direct children of type T first and then recurses into the containers that
        /// remain; ClearDrawables() removes every child, so nothing is left to recurse into.
        /// </summary>
        public void ClearDrawables<T>()
        {
            Drawables.RemoveAll(x => x is T);
            foreach (var item in Drawables.OfType<CBase>())
            {
                item.ClearDrawables<T>();
            }
        }
        public void ClearDrawables()
        {
            ClearDrawables<ISCDrawable>();
        }
        /// <summary>
        /// Each list entry removes only its first occurrence; a null list does nothing.
        /// </summary>
        public void RemoveDrawables(List<ISCDrawable> list)
        {
            list?.ForEach(x => Drawables?.Remove(x));
        }
        public void RemoveDrawable(ISCDrawable iscd)
        {
            Drawables?.Remove(iscd);
        }
        public void RemoveDrawable(int i)
        {
            Drawables?.RemoveAt(i);
        }

        public List<ISCDrawable> GetDrawables()
            => GetDrawables<ISCDrawable>();
        /// <summary>
        /// Looks only at direct children and returns a new list each call.
        /// </summary>
        public List<T> GetDrawables<T>()
            => Drawables?.OfType<T>().ToList();
        /// <summary>
        /// Collects matches recursively through nested containers; Distinct after each merge keeps
        /// an instance reached more than once only a single time.
        /// </summary>
        public List<T> FindDrawables<T>()
        {
            List<T> output;
            output = Drawables?.OfType<T>().ToList();
            foreach(var item in Drawables)
            {
                if(item is CBase container)
                {
                    output.AddRange(container.FindDrawables<T>());
                    output = output.Distinct().ToList();
                }
            }
            return output;
        }

        public float GetCombinedRotation()
        {
            return Transformations.GetCombinedRotation();
        }
        public ISCTransformation GetTransformation() { return Transformations; }
        public SKMatrix? GetTransformationMatrix() => Transformations?.GetTransformationMatrix();
        public SortedDictionary<StaticPropInfo, ISCTransformation> GetTransformationDictionary()
        => Transformations?.GetDictionary();

        /// <summary>
        /// Is a function to add a rotation to a drawable
        /// </summary>
        /// <param name="val">Rot</param>
        public void SetRotation(float val, StaticPropInfo which, bool add = false)
        {
            // An empty slot or a plain SCTransformation is replaced by an SCTransRotScale holding
            // only the rotation; when Centered, a 100 by 40 area pivots around (50, 20).
            try
            {
                SCSize area = GetSize(ViewType.Auto);
                if (Transformations.GetTransformation(which) == null || Transformations.GetTransformation(which) is SCTransformation)
                {
                    SetTransformation(new SCTransRotScale(
                        null,
                        new SCRotation(
                            val, false,
                            Centered ? new SCTranslation(
                                area.Width / 2f, area.Height / 2f,
                                false,
                                TRANSFORMATIONORDER.STANDARD) : null,
                            TRANSFORMATIONORDER.STANDARD),
                        null, TRANSFORMATIONORDER.STANDARD), which);

                }
                else if (Transformations.GetTransformation(which) is SCTransRotScale trs)
                {
                    // Only the rotation part is replaced, keeping translation and scale; with add
                    // set, 30 followed by add 15 gives 45, otherwise the new value overwrites the
                    // old one.
                    trs.Rot = new SCRotation(
                        (add ? (trs.Rot?.Rotation ?? 0) + val : val),
                        add,
                        Centered ? new SCTranslation(
                            area.Width / 2f, area.Height / 2f,
                            false,
                            TRANSFORMATIONORDER.STANDARD) : null,
                        TRANSFORMATIONORDER.STANDARD);

                }
                else
                    throw new Exception("Tried to add rotation to a transformation dictionary");
            }
            catch (Exception ex) { SingletonProvider<MhErrorLogger>.Instance.Add(ex); }
        }

        protected override void ChangeSizesOnZoom(Zoom zooming)
        {
            base.ChangeSizesOnZoom(zooming);
            // A snapshot of the list is iterated, so children may change the list while reacting
            // to the zoom without breaking the loop.
            foreach (ISCBaseDrawRec item in Drawables.ToList())
                item?.OnZoom(zooming, false);
        }

        public void ResetLokalTransformations()
        {
            Transformations.ResetLokalTransformations();
        }
        public void AddLocalTranslation(SCPoint toadd, StaticPropInfo which)
        {
            try
            {
                if (Transformations == null) return;
                // An empty or plain slot gets a new SCTransRotScale with only this translation,
                // created with the flag set to true.
                if (Transformations.GetTransformation(which) == null || Transformations.GetTransformation(which) is SCTransformation)
                {
                    SetTransformation(new SCTransRotScale(
                        new SCTranslation(toadd.X, toadd.Y, true, TRANSFORMATIONORDER.STANDARD),
                        null,
                        null, TRANSFORMATIONORDER.STANDARD), which);

                }
                else if (Transformations.GetTransformation(which) is SCTransRotScale trs)
                {
                    // Accumulates onto the existing translation, e.g. (10, 5) plus (3, -2) gives
                    // (13, 3), keeping rotation and scale.
                    trs.Trans = new SCTranslation(
                         (trs.Trans?.X ?? 0) + toadd.X,
                         (trs.Trans?.Y ?? 0) + toadd.Y,
                         false,
                         TRANSFORMATIONORDER.STANDARD);

                }
                else throw new Exception("Tried to add translation to a transformation dictionary");

            }
            catch (Exception ex) { SingletonProvider<MhErrorLogger>.Instance.Add(ex); }
        }
        /// <summary>
        /// Replaces whatever transformation the slot held for this key.
        /// </summary>
        public void SetTransformation(ISCTransformation toadd, StaticPropInfo which)
        {
            Transformations.SetTransformation(toadd, which);
        }
        /// <summary>
        /// True when any child overlaps; an empty container never overlaps.
        /// </summary>
        public override bool Overlap(ISCDrawable otherdrawable)
        {
            foreach (ISCDrawable item in Drawables)
            {
                if (item.Overlap(otherdrawable))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Runs after deserialization: base state first, then the transformation dictionary is
        /// resorted, then each child loads.
        /// </summary>
        public override void LoadAfterFile()
        {
            base.LoadAfterFile();
            Transformations.Resort();
            foreach (ISCDrawable drawable in Drawables)
            {
                drawable?.LoadAfterFile();
            }
        }
        /// <summary>
        /// Every child receives the same owner as this container.
        /// </summary>
        public override void Initialize(ISCDrawRecord owner)
        {
            base.Initialize(owner);
            foreach (ISCDrawable drawable in Drawables)
            {
                drawable?.Initialize(owner);
            }
        }
        public override void LoadBeforeDraw()
        {
            base.LoadBeforeDraw();
            foreach (ISCDrawable drawable in Drawables)
                drawable?.LoadBeforeDraw();
        }

        public void ResetTransformations(StaticPropInfo? which, bool alsoLokal = false) => Transformations?.ResetTransformations(which, alsoLokal);

        protected override void CanvasDraw(SKCanvas canvas, SKPaint paint)
        {
        }
        protected override void DrawThis(SKCanvas canvas)
        {
            // Iterates a snapshot and logs each child's exception, so one failing child does not
            // stop the remaining children from drawing.
            foreach (ISCDrawable item in Drawables.ToList())
            {
                try
                {
                    item?.Draw(canvas);
                }
                catch (Exception ex)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(ex);

                }
            }
        }
        /// <summary>
        /// Clears the selection and clicked point of all children first; the first child that
        /// reports a hit sets the clicked point on every child, and only if none hits does the base
        /// hit test run.
        /// </summary>
        public override bool GetsClicked(SCPoint point, SELECTIONTYPE sel = SELECTIONTYPE.Click)
        {
            if (!Selectable)
                return false;
            Selected = false;
            ClickedPoint = null;
            foreach (ISCBaseDrawRec s in Drawables)
            {
                if (s.GetsClicked(point, sel))
                {
                    ClickedPoint = point;
                    return true;
                }
            }
            return base.GetsClicked(point, sel);
        }
        /// <summary>
        /// Unlike the other overload, this one has no fallback to the base hit test.
        /// </summary>
        public override bool GetsClicked(SCPoint point, out ISCDrawable clickedDrawable, SELECTIONTYPE sel)
        {
            if (!Selectable)
            {
                clickedDrawable = null;
                return false;
            }
            Selected = false;
            ClickedPoint = null;
            foreach (ISCDrawable s in Drawables)
            {
                // The out value is whatever the hitting child reported, which may be a deeper
                // nested drawable.
                if (s.GetsClicked(point, out clickedDrawable, sel))
                {
                    ClickedPoint = point;
                    return true;
                }
            }

            clickedDrawable = null;
            return false;
        }
        /// <summary>
        /// True as soon as any child claims the point; an empty container claims nothing.
        /// </summary>
        public override bool BelongsTo(SCPoint point)
        {
            foreach (ISCDrawable drawable in Drawables)
            {
                if (drawable.BelongsTo(point))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Returns on the first child whose Inside test succeeds, passing that child's out value
        /// through; OnBorder and OnText below follow the same pattern.
        /// </summary>
        public override bool Inside(SCPoint point, out ISCDrawable clickedDrawable)
        {
            clickedDrawable = null;

            foreach (ISCDrawable s in Drawables)
            {
                if (s.Inside(point, out clickedDrawable))
                    return true;
            }
            return false;

        }
        public override bool OnBorder(SCPoint point, out ISCDrawable clickedDrawable)
        {
            clickedDrawable = null;
            foreach (ISCDrawable s in Drawables)
            {
                if (s.OnBorder(point, out clickedDrawable))
                    return true;
            }
            return false;

        }
        public override bool OnText(SCPoint point, out ISCDrawable clickedDrawable)
        {
            clickedDrawable = null;
            foreach (ISCDrawable s in Drawables)
            {
                if (s.OnText(point, out clickedDrawable))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Not stored here: the setter writes the point to every child and the getter returns the
        /// first non-null point found among them, or null.
        /// </summary>
        [JsonIgnore]
        public override SCPoint ClickedPoint
        {
            get
            {
                return GetClickedPoint();
            }
            set
            {
                SetClickedPoint(value);
            }
        }
    

        private void SetClickedPoint(SCPoint point)
        {
            foreach (ISCDrawable drawable in Drawables)
            {
                drawable.ClickedPoint = point;
            }
        }
        private SCPoint GetClickedPoint()
        {
            foreach (ISCDrawable drawable in Drawables)
            {
                if (drawable.ClickedPoint != null)
                    return drawable.ClickedPoint;
            }
            return null;
        }
        /// <summary>
        /// Marks this container and all children selected, then collects each child's result keyed
        /// by its ToString text.
        /// </summary>
        public override object GotClicked(IAlertReceiver iar)
        {
            Dictionary<string, object> win = new Dictionary<string, object>();
            Selected = true;

            foreach (var child in Drawables)
            {
                // Removing first lets a child with the same ToString as an earlier one replace its
                // entry, where Add alone would throw on the duplicate key.
                win.Remove(child.ToString());
                win.Add(child.ToString(), child.GotClicked(iar));
            }
            return win;

        }
        protected override void Initialize()
        {
            try
            {
                // A second call throws here, and the exception is caught and logged below, so
                // nothing after this line runs again.
                if (!PropertiesInitialized) InitProperties();// Check if properties are initialized
                else throw new Exception("PropertyHolder " + this + (GetOwner() == null ? "" : "(" + GetOwner().ToString() + ")") + " was initialized before");
                if (Properties != null)
                {
                    // Saved properties replace existing ones with the same visible name, so loaded
                    // values take precedence over freshly initialized defaults.
                    foreach (SCProperty toLoadProp in ToSaveProps)
                    {
                        SCProperty allreadyExisting = Properties.FirstOrDefault(x => x.Name.VisibleName.Equals(toLoadProp.Name.VisibleName));
                        if (allreadyExisting != null)
                            Properties.Remove(allreadyExisting);
                        Properties.Add(toLoadProp);
                    }
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }
        /// <summary>
        /// Every container reports the same prop info type, whatever kind of children it holds.
        /// </summary>
        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.DRAWABLE_CONTAINER;
        }
        /// <summary>
        /// Reads the slot keyed by the owner's dummy prop info type, so it needs an owner set
        /// through Initialize before it is called.
        /// </summary>
        public ISCTransformation GetLokalTransformation()
        {
            return Transformations.GetTransformation(owner.GetDummyPropInfoType());
        }

        public override List<SCPoint> GetPath<T>(out T drawable) // the condition "where T : CBase, ISCDrawable" doesn't work!
                                                                 // so it needs to only be T
        {
            // Returns the path of the first direct child of type T that yields one, calling
            // GetPath a second time to produce the returned value; with no match the path is null
            // and drawable is default.
            foreach (T item in Drawables.OfType<T>())
            {
                if (item.GetPath(out drawable) != null)
                {
                    return item.GetPath(out drawable);
                }
            }
            drawable = default(T);
            return null;
        }
    }
    /// <summary>
    /// Concrete container whose MainContainer is always true, so Draw never applies the centering
    /// shift to it.
    /// </summary>
    public class SCStandardContainer : CBase
    {
        [JsonConstructor]
        public SCStandardContainer()
        {

        }
        public SCStandardContainer(ViewType vt, ISCBaseDrawableData handler, bool centered) : base(vt, handler, centered)
        {

        }

        public override bool MainContainer => true; // this wraps around the MainWindowHandler
    }
}
