using Newtonsoft.Json;
using SkiaSharp;
using SketchChim.Records;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using System;
using System.Linq;
using Xamarin.Forms;

namespace SketchChim.SCDrawables.Text
{
	public class SCCText : CBaseText
	{
		public override bool MainContainer
		{
			get { return false; }
		}

		[JsonProperty]
		private SCSize parentSize { get; set; }

		[JsonProperty]
		private StaticPropInfo dummyName { get; set; }

		[JsonProperty]
		private SCPoint Scp { get; set; }

		[JsonProperty]
		private SCProperty Prop { get; set; }

		[JsonProperty]
		private SCText Text { get; set; }

		[JsonProperty]
		private bool Multiline { get; set; }
		[JsonConstructor]
		public SCCText() { }

		public SCCText(ViewType vt, bool multiline, ISCTextDrawableData handler, SCProperty prop, StaticPropInfo dummyName, SCSize size) :
			base(vt, handler, false)
		{
			Multiline = multiline;
			this.dummyName = dummyName;
			Prop = prop;
			parentSize = size;
		}

		protected override void Initialize()
		{
			base.Initialize();
			InitText();
		}

		public override void Initialize(ISCDrawRecord owner)
		{
			base.Initialize(owner);
			InitText();
		}

		public SCProperty GetProp() => Prop;

        private void InitText()
        {
			// The text drawable is created once. Its size is refreshed on every Initialize from
			// the current TEXT paint, and the container takes the text's size.
			if (Text == null)
            {
				if (Multiline)
					Text = new SCMultiLineText(BaseViewType, handler, Prop);
				else
					Text = new SCText(BaseViewType, handler, Prop);
				AddToDrawables(Text);
			}
			Text.RefreshSize(DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.TEXT).TextSize);
			SetSize(Text.GetSize(ViewType.Auto));
		}

		public override void Draw(SKCanvas canvas)
        {
			if (owner?.BoundingBox != null)
			{
				//Text als Notationstext: SCText immer Translation wie vorher
				ResetTransformations(dummyName);
				// Anchor on the owner's box, e.g. Top 0, Bottom 40 with MIDDLE gives (0-40)/2+40 =
				// 20; Left 10, Right 110 with CENTER gives 60.
				float y = 0, x = 0; //y und x sind die rel. Übernahmekoordinaten

				var pos = handler?.GetPositioning();

				//y: Innerhalb von Y
				if (pos.FromOwnerY == ALIGNMENTY.BOTTOM)
					y = owner.BoundingBox.Bottom;
				else if (pos.FromOwnerY == ALIGNMENTY.MIDDLE)
					y = (owner.BoundingBox.Top - owner.BoundingBox.Bottom) / 2 + owner.BoundingBox.Bottom;
				else
					y = owner.BoundingBox.Top;

				//x:
				if (pos.FromOwnerX == ALIGNMENTX.RIGHT)
					x = owner.BoundingBox.Right;
				else if (pos.FromOwnerX == ALIGNMENTX.CENTER)
					x = (owner.BoundingBox.Right - owner.BoundingBox.Left) / 2 + owner.BoundingBox.Left;
				else
					x = owner.BoundingBox.Left;

				AddLocalTranslation(new SCPoint(x, y), dummyName);
				RefreshPosition();
				// Drawn only when a canvas matrix is available. Save and Restore keep that matrix
				// from affecting later drawing.
				var mat = VMSkiaBase.CanvasMatrix();
				if (mat != null)
				{
					canvas.Save();
					canvas.SetMatrix(mat.Value);
					//Basis-Draw: Zeichnung mit Transformation:
					base.Draw(canvas);
					canvas.Restore();
				}

			}
			else
			{
				//Wenn es ohne SCNotiz-Parent kommt (z.B. layout), werden die Paintings aller anderen Notizausschnitte gelöscht (sonst wird der erste mit dem zweiten
				//            eingefärbt, der dritte mit dem zweiten etc, falls dort ein Parent vorhanden ist)
				var e = SketchDataObjekt.Dbrh.Views.ToList().OfType<ISCPaintedViewData>().ToList()?.FirstOrDefault(x=> x.ViewType == owner?.CurrentViewProperty()?.VType);
				// Without an owner box, the view's AllTextDrawn flag is cleared unless the owner
				// is a note record.
				if (e != null && !(GetOwner() is SCNotizRecord)) e.AllTextDrawn = false;
			}
		}


		///<summary>
		///Draw bei SCPropertyDrawer aufgrund spezialer Transformationen nötig
		///</summary>
		public void DrawOnSkiaProperty(SKCanvas canvas)
        {
			//Als Property: Übernahmekoordinaten sind nach dem Transformationsrect ParentSize
			ResetTransformations(dummyName);
			// Anchor on parentSize, where top and left stay 0; a 200x100 parent with CENTER and
			// MIDDLE gives (100,50).
			float y = 0, x = 0; //y und x sind die rel. Übernahmekoordinaten

			var pos = handler?.GetPositioning();

			//y: Innerhalb von Y
			if (pos.FromOwnerY == ALIGNMENTY.BOTTOM)
				y = parentSize.Height;
			else if (pos.FromOwnerY == ALIGNMENTY.MIDDLE)
				y = parentSize.Height / 2;

			//x:
			if (pos.FromOwnerX == ALIGNMENTX.RIGHT)
				x = parentSize.Width;
			else if (pos.FromOwnerX == ALIGNMENTX.CENTER)
				x = parentSize.Width / 2;

			AddLocalTranslation(new SCPoint(x, y), dummyName);
			RefreshPosition();

			if (owner != null && handler.GetHorizontalize())
			{
				// This cancels the canvas rotation so the text stays upright. For a rotation θ,
				// ScaleX is cos θ and SkewY is sin θ, so atan2 gives 90-θ and the result is -θ. An
				// unrotated canvas gives 0.
				SetRotation((float)(Math.Atan2(canvas.TotalMatrix.ScaleX, canvas.TotalMatrix.SkewY) * 180 / Math.PI) - 90, owner.GetDummyPropInfoType());
			}

			//Basis-Draw: Zeichnung mit Transformation:
			base.Draw(canvas);
		}

		protected ISCTextDrawableData handler { get => (ISCTextDrawableData)base.handler; }

        public override string ToString()
        {
            return "TEXT";
        }

        public void RefreshSize(float? textsize = null, Zoom zoom = null)
        {
			// Only the SCText children are resized; the position is refreshed afterwards to match
			// the new size.
			foreach (var t in this.FindDrawables<SCText>())
			{
				t.RefreshSize(textsize, zoom);
			}
            RefreshPosition();
		}
    }
}
