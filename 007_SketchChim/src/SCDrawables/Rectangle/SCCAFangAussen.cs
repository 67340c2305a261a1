using BraneRa;
using Newtonsoft.Json;
using SketchChim.SCProperties;
using System;

namespace SketchChim.SCDrawables.Rectangle
{
    /// <summary>
    /// Aussenflächen eines Dummy-Rauchfanges
    /// </summary>
    public class SCCAFangAussen : CBaseRect
    {
        /// <summary>
        /// Json-Konstruktor Default-Wert setzen
        /// </summary>
        [JsonConstructor]
        public SCCAFangAussen() { }

        /// <summary>
        /// Standard-Konstruktor
        /// </summary>
        /// <param name="vt">Kennung-ViewType</param>
        /// <param name="rectHandler">Handler für Eigenschaften</param>
        public SCCAFangAussen(SCViewData.ViewType vt, ISCBaseDrawableData rectHandler) : base(vt, rectHandler)
        {
        }

        /// <summary>
        /// Die Eigenschaft konnte bzw. soll nicht in den SCBaseRect-Konstruktur eingebaut werden, da sonst sofort SetInVisible aktiv wird.
        /// Das darf es noch nicht bzw. wird es nicht wegen des dann noch nicht initialisierten ownders
        /// </summary>
        public override bool MainContainer {
            get{
                return false;
            }
        }

        /// <summary>
        /// Durch die Initialisierung kann die Innenfläche in sein Aussehen definiert werden
        /// </summary>
        public override void Initialize(SketchChim.Records.ISCDrawRecord owner = null)
        {
            // Base initialization runs first. The null check keeps a repeated Initialize from
            // adding a second rectangle.
            base.Initialize(owner);
            try
            {
                if (rectangle == null)
                {
                    rectangle = new SCRectangle(BaseViewType, handler);
                    AddToDrawables(rectangle);
                }
                // Shown only when an owner exists and its "Außen" property holds true. A null
                // owner, a missing property or a null value hides the area, and a non-null value
                // must be a bool.
                if (owner != null && owner.GetProperty("Außen")?.Value != null && (bool)owner.GetProperty("Außen").Value)
                {
                    SetInvisible(false, BaseViewType);
                }
                else
                {
                    SetInvisible(true, BaseViewType);
                }
                // Together with the GetsClicked overrides, this means the area can never be
                // selected.
                Selectable = false;
                HideSelection = true;
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Error, null);
            }
        }

        /// <summary>
        /// Abzeichnung siehe Basisklasse
        /// </summary>
        public override void Draw(SkiaSharp.SKCanvas canvas)
        {
            try
            {
                canvas.Save();
                // The matrix is reset on every draw so translations do not pile up. Example: width
                // 40, stroke width 4, owner height 300 and own height 50 give a shift of (-18,
                // 250), which lines up the bottom edges.
                matrix = SkiaSharp.SKMatrix.CreateIdentity();
                SCSize _size = GetSize();
                SkiaSharp.SKMatrix.PostConcat(ref matrix, SkiaSharp.SKMatrix.CreateTranslation(-_size.Width / 2 + SCPaint.GetPaint(PAINT.FANG_DUMMY_BRICKWALL_FILL_AUFRISS).StrokeWidth/2, owner.GetSize(VType).Height - _size.Height));
                canvas.Concat(ref matrix);
                // Taken after the translation, so it includes it.
                FinalMatrix = canvas.TotalMatrix;
                base.Draw(canvas);
                // Pairs with Save so drawables painted later are not shifted.
                canvas.Restore();
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Error, null);
            }
        }

        /// <summary>
        /// Prüfung nie erfolgreich
        /// </summary>
        /// <param name="point">SCPoint</param>
        /// <param name="sel">SELECTIONTYPE-Wert</param>
        /// <returns></returns>
        public override bool GetsClicked(SCPoint point, SCViewData.SELECTIONTYPE sel = SCViewData.SELECTIONTYPE.Click)
        {
            // Always false, and clears any selection state left from earlier.
            Selected = false;
            ClickedPoint = null;
            return false;
        }

        /// <summary>
        /// Prüfung nie erfolgreich
        /// </summary>
        /// <param name="point">SCPoint</param>
        /// <param name="clickedDrawable">Ref auf geklickter Drawable</param>
        /// <param name="sel">SELECTIONTYPE-Wert</param>
        /// <returns></returns>
        public override bool GetsClicked(SCPoint point, out ISCDrawable clickedDrawable, SCViewData.SELECTIONTYPE sel)
        {
            Selected = false;
            ClickedPoint = null;
            clickedDrawable = null;
            return false;
        }
    }
}
