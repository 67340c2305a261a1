/*
 * Wraps a database row of fields, inherited from RecordFields, in the sketch record interfaces so
 * it can be handed wherever an ISCDrawRecord is expected. Its data lives in the inherited Fields
 * collection and is read by case-insensitive name. SCOVId demands its field. Val turns any named
 * value into a float with fallbacks, and the ranged Val overload builds on it to clamp or reject
 * values against bounds. Tree queries report no parent or children, two methods separate the
 * record type code from its dummy code, and every drawing and editing member of the interfaces is
 * a stub returning a default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldaVex.DBConnection;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Rectangle;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.Menus;
using SkiaSharp;

namespace SketchChim.Records.SCVisualizations
{
    // Records with the template feature for PDF
    public class SCOVRecordFields : MeldaVex.DBConnection.RecordFields, ISCDrawRecord
    {
        /// <summary>
        /// Takes the first field whose upper-cased name is SCOVID; First throws
        /// InvalidOperationException when no such field exists, and the unboxing cast throws
        /// InvalidCastException unless the value is a boxed int, so even a short or long value
        /// fails here.
        /// </summary>
        public int SCOVId { get { return (int)(base.Fields.First(y => y.Name.ToUpper() == "SCOVID")).Value; } }
        public int Symbol { get; set; }
        public int Color { get; set; }
        public string ColorHex { get; set; }
        public float RafferId { get; set; }
        public float Size { get; set; }
        public string ChosenSize { get; set; }
        public bool IsSubRecord { get; set; }
        public bool FixedInX { get; set; }
        public bool FixedInY { get; set; }
        public bool HideSelection { get; set; }
        public object FieldTag { get; set; }
        public bool GotRestored { get; set; }
        public ISCVisibleMenu MyMenu { get; set; }

        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Returns null rather than an empty list, so code that iterates the result has to check
        /// for null first.
        /// </summary>
        public List<ISCDrawRecord        > GetChildren()
        {
            return null;
        }

        /// <summary>
        /// The view type argument is ignored; no parent is ever returned for any view.
        /// </summary>
        public ISCDrawRecord GetParent(ViewType vt = ViewType.None)
        {
            return null;
        }

        public bool IsParentDrawn()
        {
            return false;
        }

        /// <summary>
        /// Reads the value through Val(string), then clamps it to the range or rejects it with 0,
        /// depending on the allow flags, and finally shifts the accepted value so that min maps to
        /// 0.01.
        /// </summary>
        internal float Val(string ValueName, float min, float max, bool allowMin, bool allowMax)
        {
            float Value = Val(ValueName);
            // Both operands of & are evaluated, and the flag picks between clamping and rejecting.
            // Example: with min 10, max 20 and value 25, allowMax clamps to 20 and the result is
            // 20 - 10 + 0.01 = 10.01; without allowMax the method returns 0.
            if (Value > max & allowMax)
            {
                Value = max;
            }
            if (Value > max & !allowMax)
            {
                return 0;
            }
            // A missing field reads as 0, so with min 10 and allowMin it is clamped to 10 and the
            // result is 0.01, while without allowMin the result is 0.
            if (Value < min & allowMin)
            {
                Value = min;
            }
            if (Value < min & !allowMin)
            {
                return 0;
            }
            // Since Value is at least min here, an accepted value is always at least 0.01 and
            // never equals the 0 returned on rejection; with min 0, a value of 5 gives 5.01.
            return Value - min + 0.01f;
        }
        public float Val(string ValueName)
        {
            // Both names are upper-cased before comparing, so the lookup ignores case, and when
            // names repeat the first match wins; a missing field and a field holding null both
            // give 0.
            object val = Fields.FirstOrDefault(y => y.Name.ToUpper() == ValueName.ToUpper())?.Value;
            if (val == null)
            {
                return 0;
            }
            // Only these five numeric types are converted. Decimal goes through Convert.ToSingle
            // because a boxed decimal cannot be unboxed as float, and each other type is unboxed
            // as its exact boxed type.
            if (val is float || val is int || val is double || val is short || val is decimal)
            {
                if (val is int)
                {
                    return (int)val;
                }
                else if (val is double)
                {
                    return (float)(double)val;
                }
                else if (val is short)
                {
                    return (short)val;
                }
                else
                {
                    if (val is decimal)
                        return Convert.ToSingle(val);
                    else
                    {
                        return (float)val;
                    }
                }
            }
            else
            {
                // Any other non-null value, such as a string, bool or long, reads as 1, not 0.
                return 1;
            }

        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string GetDummyName()
        {
            // Enum.GetName returns null only when the value is not a defined member of
            // StaticPropInfo, and then the fallback name is returned.
            return System.Enum.GetName(typeof(StaticPropInfo), StaticPropInfo.DUMMY_OVRECORDFIELDS) ?? "INVALID_DUMMY";
        }

        /// <summary>
        /// Reports the record type code, which differs from the dummy code below, unlike
        /// SCDummyBaseRecord, whose GetPropInfoType returns its dummy code.
        /// </summary>
        public StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_OVRECORDFIELDS;
        }

        public StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_OVRECORDFIELDS;
        }

        #region Members of the sketch records' interfaces that the overview does not use
        /// <summary>
        /// These explicit implementations are reachable only through an interface reference.
        /// Getters return the type's default, setters discard the value and void members do
        /// nothing. Out parameters are set to default because C# requires them to be assigned
        /// before return.
        /// </summary>
        bool ISCDrawRecord.InBearbeitung { get => default; set { } }
        bool ISCDrawRecord.GetsDragged { get => default; set { } }
        bool ISCDrawRecord.Drawn { get => default; }
        SketchChim.SCDrawables.Rectangle.Rectangle ISCDrawRecord.BoundingBox { get => default; set { } }
        ISCDrawRecord ISCDrawRecord.ParentAufriss { set { } }
        ISCDrawRecord ISCDrawRecord.ParentGrundriss { set { } }
        ViewProperty ISCDrawRecord.GrundrissVP { get => default; }
        ViewProperty ISCDrawRecord.AufrissVP { get => default; }
        void ISCDrawRecord.InitRecord() { }
        void ISCDrawRecord.ViewChanged(ViewType type, Zoom zoom) { }
        void ISCDrawRecord.CreateFromTemplate(SCPoint skp, ISCDrawRecord reference, ISCPaintedViewData pvd, System.Collections.Generic.List<SCProperty> templateProps) { }
        void ISCDrawRecord.AddToLokalTranslation(SCPoint toadd, ViewType? vt) { }
        void ISCDrawRecord.AddDrawable(ISCDrawable d, ViewType vt) { }
        void ISCDrawRecord.PrepareSave() { }
        void ISCDrawRecord.RefreshProperties() { }
        void ISCDrawRecord.RefreshReferenceProperties() { }
        void ISCDrawRecord.SetInitialized() { }
        void ISCDrawRecord.RefreshBeforeDraw(ISCVisibleMenu selectedMenu) { }
        void ISCDrawRecord.ForceRedraw() { }
        void ISCDrawRecord.SetInView(ViewType vt, bool invisible, bool withSubRecords) { }
        void ISCDrawRecord.OnDeletion() { }
        void ISCDrawRecord.AfterDeletion() { }
        void ISCDrawRecord.SetNotNew() { }
        void ISCDrawRecord.OnImageArrival(Interfaces.ISCDrawables.ISCSkiaImage skiaimage) { }
        void ISCDrawRecord.OnDeselect() { }
        Object ISCDrawRecord.InterpretToDB(Object val, SCProperty from) { return default; }
        Boolean ISCDrawRecord.ValidatePickerValue(SCPicker myPicker, SCValueDescriptor newChosen) { return default; }
        void ISCDrawRecord.OnDrop(SCPoint point) { }
        bool ISCDrawRecord.GetDragAndDrop(ViewType? vt) { return default; }
        bool ISCDrawRecord.AddProperty(SCPropertyDescriptor propDescriptor, bool replace, int index) { return default; }
        bool ISCDrawRecord.AddProperty(SCPropertyDescriptor propDescriptor, bool replace) { return default; }
        bool ISCDrawRecord.IsInvisible(ViewType vp) { return default; }
        bool ISCDrawRecord.ButtonFunction(SCProperty dataContext) { return default; }
        bool ISCDrawRecord.Overlap(ISCDrawRecord otherRecord) { return default; }
        bool ISCDrawRecord.Move(SCPoint movedPoint) { return default; }
        bool ISCDrawRecord.MouseMoveWithActiveMenu(SCPoint movedPoint) { return default; }
        bool ISCDrawRecord.IsOnUI(ViewType? vt) { return default; }
        /// <summary>
        /// Returns null regardless of the SCOVID field, so code asking the interface for an id gets
        /// none.
        /// </summary>
        int? ISCDrawRecord.GetId() { return default; }
        String ISCDrawRecord.GetMeaningfulName() { return default; }
        String ISCDrawRecord.GetMeaningfulArtikel() { return default; }
        ViewProperty ISCDrawRecord.CurrentViewProperty() { return default; }
        SKMatrix ISCDrawRecord.GetFinalMatrix() { return default; }
        SCDrawables.SCCClickmarker ISCDrawRecord.AddClickMarkerContainer(ViewType vt) { return default; }
        SCSize ISCDrawRecord.GetSize(ViewType vp) { return default; }
        SCPoint ISCDrawRecord.GetInversePoint(SCPoint pin, ViewType? vt, MATRIXTYPE type) { return default; }
        System.Collections.Generic.List<SCPoint> ISCDrawRecord.GetPath(ViewType vp, out SCDrawables.Paths.ISCPathTraceable drawable) { drawable = default; return default; }
        System.Collections.Generic.List<SCPoint> ISCDrawRecord.GetPath<T>(ViewType vp, out T ipath) { ipath = default; return default; }
        Transformations.ISCTransformation ISCDrawRecord.GetTransformation(ViewType? vt) { return default; }
        System.Collections.Generic.List<T> ISCDrawRecord.FindDrawables<T>(ViewType? vt) { return default; }
        /// <summary>
        /// No database owner, property, picker or property list is available through the interface;
        /// each of these returns null.
        /// </summary>
        SCBaseRecord ISCDrawRecord.GetDBOwner() { return default; }
        SCProperty ISCDrawRecord.GetProperty(String name) { return default; }
        SCPicker ISCDrawRecord.GetPicker(String name) { return default; }
        System.Collections.Generic.List<SCProperty> ISCDrawRecord.PropertyList() { return default; }
        System.Collections.Generic.List<T> ISCDrawRecord.GetDrawables<T>(ViewType? vt) { return default; }
        SCPoint ISCBaseDrawRec.ClickedPoint { get => default; set { } }
        bool ISCBaseDrawRec.Selected { get => default; set { } }
        /// <summary>
        /// Draw paints nothing on the canvas, and each hit test below returns false with a null
        /// clicked drawable.
        /// </summary>
        void ISCBaseDrawRec.Draw(SKCanvas canvas) { }
        void ISCBaseDrawRec.LoadBeforeDraw() { }
        void ISCBaseDrawRec.OnZoom(Zoom zoom, bool force) { }
        bool ISCBaseDrawRec.BelongsTo(SCPoint point) { return default; }
        bool ISCBaseDrawRec.Inside(SCPoint point, out ISCDrawable clickedDrawable) { clickedDrawable = default; return default; }
        bool ISCBaseDrawRec.OnBorder(SCPoint point, out ISCDrawable clickedDrawable) { clickedDrawable = default; return default; }
        bool ISCBaseDrawRec.OnText(SCPoint point, out ISCDrawable clickedDrawable) { clickedDrawable = default; return default; }
        bool ISCBaseDrawRec.IsInitialized(bool streng) { return default; }
        bool ISCBaseDrawRec.GetsClicked(SCPoint point, SELECTIONTYPE sel) { return default; }
        bool ISCBaseDrawRec.GetsClicked(SCPoint point, out ISCDrawable clickedDrawable, SELECTIONTYPE sel) { clickedDrawable = default; return default; }
        /// <summary>
        /// GotClicked returns null without using the alert receiver.
        /// </summary>
        Object ISCBaseDrawRec.GotClicked(MDPlattformAdapter.IAlertReceiver iar) { return default; }
        #endregion
    }
}
