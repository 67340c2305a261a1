/*
 * A drawn record with nullable longitude and latitude, so callers must handle a missing
 * coordinate.
 */
namespace SketchChim.Records
{
	public interface ISCOVRecord : ISCDrawRecord
	{
		double? Longitude { get; }
		double? Latitude { get; }
	}
}
