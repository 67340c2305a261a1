/*
 * Text drawable data that adds a serialized horizontalize flag to the base data and fixes the
 * click type to CLICKTYPE.Text; horizontalize defaults to true.
 */
using Newtonsoft.Json;
using SketchChim.SCProperties;
using SketchChim.SCViewData;

namespace SketchChim.SCDrawables.Text
{
	public class SCTextDrawableData : SCBaseDrawableData, ISCTextDrawableData
	{
		[JsonProperty]
		private bool horizontalize { get; set; }

		public bool GetHorizontalize() => horizontalize;

		/// <summary>
		/// Sets size and starting position in one call.
		/// </summary>
		public void InitWHXY(float wei, float hoe, float xx, float yy)
		{
			SetWidth(wei);
			SetHeight(hoe);
			SetStartingX(xx);
			SetStartingY(yy);
		}

		public void SetHorizontalize(bool val)
		{
			// Changed is only raised when the value actually differs, so setting the same value
			// again leaves an existing pending change as it was.
			bool changed = horizontalize != val;
			horizontalize = val;
			if (changed) Changed = true;
		}

		public SCTextDrawableData(float width, float height, ViewType vt, PAINT? fillPaintName = null, PAINT? borderPaintName = null, 
			bool horizontalize = true, Positioning pos = null) : base(width, height, vt, CLICKTYPE.Text, null, fillPaintName, borderPaintName, pos)
		{
			this.horizontalize = horizontalize;
		}

		[JsonConstructor]
		public SCTextDrawableData() { }

	}

}
