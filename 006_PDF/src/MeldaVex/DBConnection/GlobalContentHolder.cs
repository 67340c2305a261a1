/*
 * Settable properties with no logic; RecordsToRefresh stays null until a caller assigns a list.
 */
using System.Collections.Generic;
using LorleVel;

namespace MeldaVex.DBConnection {
  public class GlobalContentHolder {
    public IResultListener ResultListener { get; set; }
    public object CallingView { get; set; }
    public string BarcodeText { get; set; }
    public List<IRecBase> RecordsToRefresh { get; set; }
  }
}
