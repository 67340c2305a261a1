/*
 * Six values numbered implicitly from Standard = 0 to Überdach = 5, so reordering them changes
 * their numeric values.
 */
namespace SketchChim.Records
{
	public enum STOCKWERKART
	{
		Standard,
		Keller,
		Spitzdach,
		Flachdach,
		Schrägdach,
		Überdach
	}
}
