/*
 * Adds to PPartei a read-only Titelname taken from SPerson, which is null when SPerson is null.
 */
using MeldaVex.DBConnection;
using SCRecords;
using PDF.Records.EntityEnhanced;

namespace SCRecords.EntityEnhanced
{
  public class SCPartei : PPartei
  {

    public SCPartei() 
    {
    }

    public string Titelname
    {
      get { return SPerson?.Titelname; }
    }
  }
}
