using System.Collections.Generic;
using System.IO;

namespace LorleVel
{
    /// <summary>
    /// Interface für drahtlose oder mobile Thermoprinter
    /// arbeitet mit einem anderen Wrapper für PDF-Dokumente
    /// Speziell für Star-Produkte ausgelegt.
    /// Plattformen mit einem anderen Drucker können diese Schnittstelle auch implementieren
    /// aber intern einen anderen Wrapper aufgreifen.
    /// </summary>
    public interface IStarPrinter
    {
        /// <summary>
        /// activity is dynamic so a platform context can be passed. docToBmp renders the PDF to
        /// bitmaps for printing.
        /// </summary>
        void ThermalPrintPdf(dynamic activity, FileInfo fi, bool instantprint, bool deleteAfterPrint, List<string> thermalprops, DocToBmpDelegate docToBmp);
    }
    /// <summary>
    /// Renders the file at the given dpi into a list of bitmaps.
    /// </summary>
    public delegate List<dynamic> DocToBmpDelegate(double dpi, FileInfo fi);
}
