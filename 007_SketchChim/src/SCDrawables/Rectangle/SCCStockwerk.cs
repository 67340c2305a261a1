/*
 * Floor container that owns one SCRectangle for the storey body and, once a roof is requested, one
 * SCPath for the roof. CreateNewRoofColor and CreateStockwerkColor toggle between the two: each
 * makes one visible, hides the other and moves the selection frame to the visible one. DachPoints
 * builds the roof outline in local coordinates from the container size.
 */
using Newtonsoft.Json;
using SkiaSharp;
using SketchChim.Records;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using System.Collections.Generic;
using System.Linq;
using static SketchChim.SCProperties.SCProperty;

namespace SketchChim.SCDrawables.Rectangle
{
	public class SCCStockwerk : CBaseRect
	{
		/// <summary>
		/// Serialized so a roof path restored from JSON keeps its paint handle; it stays null until
		/// CreateNewRoofColor first builds a roof, so ChangeDachPaint depends on that call.
		/// </summary>
		[JsonProperty] private ISCPathDrawableData dachHandler;

		public override bool MainContainer
		{
			get { return true; }
		}

		[JsonConstructor]
		public SCCStockwerk() { }

		public SCCStockwerk(ViewType vt, ISCBaseDrawableData handler, bool centered) : base(vt, handler, centered) { }

		public override void Initialize(ISCDrawRecord owner = null)
		{
			base.Initialize(owner);
			// Skipped when the rectangle was restored by deserialization, so Initialize does not
			// add a second body rectangle.
			if (rectangle == null)
			{
				rectangle = new SCRectangle(BaseViewType, GetHandler(BaseViewType));
				AddToDrawables(rectangle);
				owner?.GetPicker("Gebäude")?.GetChosenRec(true);
			}
		}

		//allow changing of paint of the group: GUI access
		public void ChangePaint(PAINT paint)
		{
			handler.SetFillPaint(paint);
		}

		public void ChangeDachPaint(PAINT paint)
		{
			dachHandler.SetFillPaint(paint);
		}

		public override string ToString()
		{
			return "STOCKWERK";
		}


		///<summary>
		///Neue SCPath: Gebäudedach
		///</summary>
		public void CreateNewRoofColor(string typ)
		{
			// A null type leaves both body and roof unchanged.
			if (typ == null) return;

			var pl = DachPoints(typ);

			//Rectangle wird nicht mehr gesehen:
			handler?.SetInvisible(true);

			// Only the first SCPath is treated as the roof; later calls reuse it instead of adding
			// another path.
			var p = FindDrawables<SCPath>().FirstOrDefault();
			if (p == null)
			{
				// Flachdach path data is tied to ViewType.Aufriss, every other roof type to the
				// container's BaseViewType; the SCPath itself uses BaseViewType either way.
				if(typ == "Flachdach")
				{
					dachHandler = new SCPathDrawableData(ViewType.Aufriss, PAINT.STOCKWERK_DACH_BORDER_AUFRISS, CLICKTYPE.All, PAINT.STOCKWERK_FLACHDACH_FILL_AUFRISS);
				}
				else
                {
					dachHandler = new SCPathDrawableData(BaseViewType, PAINT.STOCKWERK_DACH_BORDER_AUFRISS, CLICKTYPE.All, PAINT.SPECIAL_STOCKWERK_DACH_FILL_AUFRISS);
				}
				p = new SCPath(BaseViewType, dachHandler, pl, true);
				AddToDrawables(p);
			}
			else
			{
				// Reuse keeps the existing handler and its view type; only the outline, fill and
				// border paints are swapped.
				p.SetPath(pl);
				if (typ == "Flachdach")
				{
					dachHandler.SetFillPaint(PAINT.STOCKWERK_FLACHDACH_FILL_AUFRISS);
					dachHandler.SetBorderPaint(PAINT.STOCKWERK_DACH_BORDER_AUFRISS);
				}
				else
				{
					dachHandler.SetFillPaint(PAINT.SPECIAL_STOCKWERK_DACH_FILL_AUFRISS);
					dachHandler.SetBorderPaint(PAINT.STOCKWERK_DACH_BORDER_AUFRISS);
				}

			}
			// The selection frame moves from the body rectangle to the roof so only the visible
			// shape shows it.
			p.HideSelection = false;//Selektionsrahmen für das Dach soll sichtbar werden
			var rect = FindDrawables<SCRectangle>().FirstOrDefault();
			if(rect != null) rect.HideSelection = true;//Selektionsrahmen für den Geb-Rect sollen verschwinden
			// Closing the path makes the last point connect back to the first, which the Flachdach
			// outline relies on since it lists no repeat of its start.
			dachHandler?.SetInvisible(false);
			dachHandler?.SetClosed(true);
		}
		public override void Draw(SKCanvas canvas)
		{
			base.Draw(canvas);
		}


		///<summary>
		///Farbe kann sich auf das Stockwerk als solches beziehen oder aber auf seine Selektion im Darstellungsmodus Baugesuch oder Zonen
		///Findet daher im SCCStockwerk statt.
		///</summary>
		public void CreateStockwerkColor(string typ)
		{
			// Reverses CreateNewRoofColor: body visible, roof hidden, selection frame back on the
			// rectangle.
			if (typ == null) return;

			//Dach ist unsichtbar
			handler?.SetInvisible(false);
			dachHandler?.SetInvisible(true);

			// Any other type string keeps the current paints and only changes visibility and
			// selection.
			if (typ == "Keller")
            {
				handler.SetFillPaint(PAINT.STOCKWERK_KELLER_FILL_AUFRISS);
				handler.SetBorderPaint(PAINT.STOCKWERK_BORDER_AUFRISS);
			}
			else if(typ == "über Dach")
            {
				// Both fill and border use the transparent paint, so the storey takes no visible
				// space while still selectable.
				handler.SetFillPaint(PAINT.TRANSPARENT_BORDER);
				handler.SetBorderPaint(PAINT.TRANSPARENT_BORDER);
				
			}
			else if(typ == "Standard")
            {
				handler.SetBorderPaint(PAINT.STOCKWERK_BORDER_AUFRISS);
				handler.SetFillPaint(PAINT.STOCKWERK_FILL_AUFRISS);
			}

			FindDrawables<SCRectangle>().FirstOrDefault().HideSelection = false;
			var outer = FindDrawables<SCPath>().FirstOrDefault();
			if (outer != null)
			{
				outer.HideSelection = true;
			}
		

		}
       
		///<summary>
		///das Dach wird als SCPath erzeugt
		///</summary>
		protected List<SCPoint> DachPoints(string dachtyp)
        {
			List<SCPoint> pts = null;
			// Example for width 200 and height 300 as used in the traces below.
			var siz = GetSize(ViewType.Auto);
			
			// Gable extends 50 past each side: (-50,220) to the ridge (100,0) to (250,220), down
			// to (250,310), across to (-50,310) and back to the start.
			if (dachtyp == "Spitzdach")
            {
				float oben = 50F;
				pts = new List<SCPoint>
				{
					new SCPoint(-oben, siz.Height-80),
					new SCPoint(siz.Width / 2, 0), //Dachspitze
					new SCPoint(siz.Width + oben, siz.Height-80),
					new SCPoint(siz.Width + oben, siz.Height + 10),
					new SCPoint(-oben, siz.Height + 10),
					new SCPoint(-oben, siz.Height-80)
				};
			}
			else if(dachtyp == "Flachdach")
			{
				// The four body corners (0,300), (0,0), (200,0), (200,300), closed by the handler.
				pts = new List<SCPoint>
				{
					new SCPoint(0, siz.Height),
					new SCPoint(0,0),
					new SCPoint(siz.Width, 0),
					new SCPoint(siz.Width, siz.Height)
				};
			}
			else if (dachtyp == "Schrägdach")
            {
				// Slope from the top-left (0,0) down to (200,220), with the base 10 below the body
				// at 310.
				pts = new List<SCPoint>
				{
					new SCPoint(0, siz.Height + 10),
					new SCPoint(0,0), //Dachansatz
					new SCPoint(siz.Width, siz.Height - 80),
					new SCPoint(siz.Width, siz.Height + 10),
					new SCPoint(0, siz.Height + 10),
				};
			}
			// Any other roof type returns null.
			return pts;
		}

        public void ChangePosition()
        {
        }
    }
}
