/*
 * Backs a print dialog and builds the PDF it leads to. Print options are loaded from a JSON file
 * in the local application data folder, exposed as bindable booleans and written back when the
 * user confirms. GetResult finds the "PRINTVIEW" view, initializes it with this instance and shows
 * it; Print saves the options and ends the dialog with true, while Close ends it with false.
 * CreatePdf then assembles saved view snapshots and one property table per record into a PDF
 * inside a per-object folder, and can open or print it. On failure CreatePdf retries under a new
 * file name. Images for canvas properties are requested from VMMain on the UI thread and awaited
 * through its wait handle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using SketchChim.PlatformAdapter;
using SketchChim.SCProperties;
using SketchChim.SCProperties.Appearances;
using SketchChim.Settings;
using Xamarin.Forms;
using Mivoza.Pdf;
using Mivoza.Pdf.FlowDocument;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.FormattedContent;
using SketchChim.FileSync;
using SketchChim.SCViewData;
using Newtonsoft.Json;
using SketchChim.Interfaces.IPlatformAdapters;
using LorleVel;

namespace SketchChim.SCViewModel
{
    public class VMPrintWindow : INotifyPropertyChanged, ISCViewModel, IViewModel
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand PrintCommand { get; set; }
        public ICommand CloseCommand { get; set; }

        /// <summary>
        /// Assigned only in GetResult, so Print and Close work only after GetResult has found a
        /// view.
        /// </summary>
        ISCClosableView window;

        /// <summary>
        /// The private bool wrappers below read and write this object directly, so every public
        /// property change lands here at once; only SaveSettings puts it on disk.
        /// </summary>
        PrintSettings pSettings;
        string settingsPath;

        bool showAufriss { get => pSettings.ShowAufriss; set => pSettings.ShowAufriss = value; }
        public bool ShowAufriss
        {
            get => showAufriss;
            set
            {
                // Comparing first keeps a binding that writes back the same value from raising
                // another change event; the same pattern is used by the other option properties.
                if (value != showAufriss)
                {
                    showAufriss = value;
                    OnPropertyChanged("ShowAufriss");
                }
            }
        }
        bool showGrundriss { get => pSettings.ShowGrundriss; set => pSettings.ShowGrundriss = value; }
        public bool ShowGrundriss
        {
            get => showGrundriss;
            set
            {
                if (value != showGrundriss)
                {
                    showGrundriss = value;
                    OnPropertyChanged("ShowGrundriss");
                }
            }
        }
        bool showTabelle { get => pSettings.ShowTabelle; set => pSettings.ShowTabelle = value; }
        public bool ShowTabelle
        {
            get => showTabelle;
            set
            {
                if (value != showTabelle)
                {
                    showTabelle = value;
                    OnPropertyChanged("ShowTabelle");
                }
            }
        }

        bool directPrint { get => pSettings.DirectPrint; set => pSettings.DirectPrint = value; }
        public bool DirectPrint
        {
            get => directPrint;
            set
            {
                if (value != directPrint)
                {
                    directPrint = value;
                    OnPropertyChanged("DirectPrint");
                }
            }
        }

        bool pdfAnzeigen { get => pSettings.PdfAnzeigen; set => pSettings.PdfAnzeigen = value; }
        public bool PdfAnzeigen
        {
            get => pdfAnzeigen;
            set
            {
                if (value != pdfAnzeigen)
                {
                    pdfAnzeigen = value;
                    OnPropertyChanged("PdfAnzeigen");
                }
            }
        }

        public VMPrintWindow()
        {
            // The settings folder is named by the platform adapter's app name, unlike the fixed
            // "SketchChim" folder that CreatePdf writes into.
            string pth = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), DependencyService.Get<ISCPlatformAdapter>().GetAppName());
            settingsPath = Path.Combine(pth, "PrintSettings.json");
            // Defaults apply when no file exists; otherwise the deserialized object replaces them.
            pSettings = new PrintSettings();
            if (File.Exists(settingsPath))
            {
                string fileContent = File.ReadAllText(Path.Combine(pth, "PrintSettings.json"));
                pSettings = JsonConvert.DeserializeObject<PrintSettings>(fileContent);
            }
            // Both commands can always execute.
            PrintCommand = new Command(() => Print(), () => true);
            CloseCommand = new Command(() => Close(), () => true);
        }

        /// <summary>
        /// tryNumber picks the file name and counts retries: 0 gives "Sketch.pdf", 3 gives
        /// "Sketch(3).pdf". A failed attempt calls itself again with the next number, so a file
        /// still locked by a viewer is not reused.
        /// </summary>
        internal void CreatePdf(VMMain vmm, int tryNumber = 0)
        {
            try
            {
                string trynr = tryNumber == 0 ? "" : "(" + tryNumber.ToString() + ")";

                DirectoryInfo di = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim"));
                // The object number becomes a single folder name, e.g. "12/3.4" turns into
                // "12_3+4". CreateAsPDF also looks in this folder for the view snapshots.
                DirectoryInfo diobjekt = Directory.CreateDirectory(Path.Combine(di.FullName, SketchDataObjekt.Dbrh.GetPreparedObjekt().Nummer.Replace('/', '_').Replace('.', '+')));
                var fileName = Path.Combine(diobjekt.FullName, "Sketch" + trynr + ".pdf");
                // FileMode.Create truncates an existing file of the same name. CreateAsPDF closes
                // the stream in its finally block before the using block disposes it.
                using (FileStream fs = File.Open(fileName, FileMode.Create, FileAccess.Write))
                {
                    // A false result is turned into an exception so it takes the same logging and
                    // retry path as any other failure.
                    if (!CreateAsPDF(fs, diobjekt.FullName, vmm))
                    {
                        throw new InvalidOperationException("PDF konnte nicht erstellt werden.");
                    }
                }
                // Opening and printing happen only after the stream has been closed, so the file
                // is complete.
                if (pSettings.PdfAnzeigen)
                {
                    System.Diagnostics.Process.Start(fileName);
                }
                if (pSettings.DirectPrint)
                {
                    DependencyService.Get<IViewDependency>()?.PrintDialog(fileName);
                }
            }
            catch (Exception e)
            {
                BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e);
                tryNumber++;
                // Attempts run with tryNumber 0 to 5, six in all. When the attempt with 5 fails,
                // tryNumber becomes 6 and the toast is shown instead of another call.
                if (tryNumber > 5)
                {
                    DependencyService.Get<IViewDependency>().ToastMessage(null, "Fehler bei PDF Erzeugung!", ToastDuration.Long);
                }
                else
                {
                    CreatePdf(vmm, tryNumber);
                }
            }
        }

        /// <summary>
        /// Only Print calls this, so cancelling through Close leaves the file unchanged even though
        /// pSettings keeps the edited values in memory.
        /// </summary>
        protected void SaveSettings()
        {
            var filecont = JsonConvert.SerializeObject(pSettings);
            File.WriteAllText(settingsPath, filecont);
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Saving comes before closing, so the options are stored before the caller reacts to the
        /// true result.
        /// </summary>
        public void Print()
        {
            SaveSettings();
            window.CloseWithResult(true);
        }

        /// <summary>
        /// Writes a header line with the object number, then the Grundriss snapshot, the Aufriss
        /// snapshot and the property tables, each part only if its option is set. Returns true only
        /// when Save succeeded. Any exception is logged and gives false, and output is closed in
        /// every case.
        /// </summary>
        private bool CreateAsPDF(Stream output, string objektPath, VMMain vmmain)
        {
            try
            {
                var pdfDocument = new PdfFlowDocument();
                var text = new PdfFlowTextContent(new PdfFormattedContent("Objektnr.: " + SketchDataObjekt.Dbrh.GetPreparedObjekt().Nummer.Replace('/', '_').Replace('.', '+')));
                text.OuterMargins = new PdfFlowContentMargins(5d, 5d, 5d, 5d);
                pdfDocument.AddContent(text);
                if (ShowGrundriss)
                {
                    // The file name comes from the enum member name, giving
                    // "Grundriss_Snapshot.png" in the object folder.
                    string grundrissPath = Path.Combine(objektPath, Enum.GetName(typeof(SketchChim.SCViewData.ViewType), SketchChim.SCViewData.ViewType.Grundriss) + "_Snapshot.png");
                    var pdfimageTitle = new PdfFlowTextContent(new PdfFormattedContent("Grundriss:"));
                    pdfimageTitle.OuterMargins = new PdfFlowContentMargins(5d, 5d, 5d, 5d);
                    pdfDocument.AddContent(pdfimageTitle);
                    // GetPdfImage returns null if the snapshot never appears or cannot be read.
                    var pdfimage = new PdfFlowImageContent(GetPdfImage(grundrissPath), 500d, 500d);
                    pdfimage.OuterMargins = new PdfFlowContentMargins(10d, 10d, 10d, 10d);
                    pdfDocument.AddContent(pdfimage);
                }
                if (ShowAufriss)
                {
                    // A page break is added only when the Grundriss section is already on the
                    // page, so each view gets a page of its own.
                    if (ShowGrundriss)
                    {
                        pdfDocument.CloseCurrentPage();
                    }

                    string aufrissPath = Path.Combine(objektPath, Enum.GetName(typeof(SketchChim.SCViewData.ViewType), SketchChim.SCViewData.ViewType.Aufriss) + "_Snapshot.png");
                    var pdfimageTitle = new PdfFlowTextContent(new PdfFormattedContent("Aufriss:"));
                    pdfimageTitle.OuterMargins = new PdfFlowContentMargins(5d, 5d, 5d, 5d);
                    pdfDocument.AddContent(pdfimageTitle);
                    var pdfimage = new PdfFlowImageContent(GetPdfImage(aufrissPath), 500d, 500d);
                    pdfimage.OuterMargins = new PdfFlowContentMargins(10d, 10d, 10d, 10d);
                    pdfDocument.AddContent(pdfimage);
                }
                if (ShowTabelle)
                {
                    // Likewise the tables start on a new page only when a view image precedes
                    // them.
                    if (ShowGrundriss || ShowAufriss)
                    {
                        pdfDocument.CloseCurrentPage();
                    }

                    // If no view has the PDF type, dataView is null and reading ShownRecords
                    // throws; the outer catch logs it and CreateAsPDF returns false.
                    var dataView = SketchDataObjekt.Dbrh.Views.FirstOrDefault(x => x.ViewType == SketchChim.SCViewData.ViewType.PDF);

                    List<SketchChim.Records.ISCDrawRecord> currentRecords = new List<SketchChim.Records.ISCDrawRecord>();
                    // The current object comes first, followed by the records shown in the PDF
                    // view, and each record gets its own table.
                    currentRecords.Add(VMMain.CurrentObjekt);
                    currentRecords.AddRange(dataView.ShownRecords);

                    for (int i = 0; i < currentRecords.Count(); i++)
                    {
                        try
                        {
                            SketchChim.Records.ISCDrawRecord currentRec = currentRecords[i];
                            // A record is skipped unless at least one non-shared property has an
                            // ON_PDF appearance.
                            if (!currentRec.PropertyList().Any(a => !(a is SCSharedProperty) &&
                                                            a.Appearances.FirstOrDefault(x => x.Type.appearance == AppearanceEnum.ON_PDF) != null))
                            {
                                continue;
                            }
                            string bezString = "";
                            // The Bezeichnung value becomes the second header cell, or an empty
                            // string when it is missing or empty.
                            if (!String.IsNullOrEmpty(currentRec?.GetProperty("Bezeichnung")?.Value?.ToString()))
                            {
                                bezString = currentRec.GetProperty("Bezeichnung").Value.ToString();
                            }
                            // Two columns: the property's visible name and its value.
                            PdfFlowTableContent pdfTable = new PdfFlowTableContent(2);
                            var headerrow = pdfTable.HeaderRows.AddRowWithCells(currentRec.GetMeaningfulName(), bezString);

                            var headerFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 16);
                            // The cast relies on AddRowWithCells with string arguments producing
                            // string cells.
                            foreach (PdfFlowTableCell cell in headerrow.Cells)
                            {
                                (cell as PdfFlowTableStringCell).Font = headerFont;
                                cell.InnerMargins = new PdfFlowContentMargins(3d, 2d, 3d, 1d);
                            }

                            pdfTable.Border = new PdfPen(new PdfRgbColor(50, 50, 50), 1);
                            pdfTable.MinRowHeight = 14d;
                            pdfTable.OuterMargins = new PdfFlowContentMargins(10, 10, 10, 10);

                            // Only properties with a PDF order of zero or more are listed, in
                            // ascending order; a negative order excludes a property.
                            foreach (SCProperty prop in currentRec.PropertyList().Where(y => y.GetPdfOrder() >= 0).OrderBy(x => x.GetPdfOrder()).ToList())
                            {
                                try
                                {
                                    // Canvas properties are drawn as images: VMMain is asked on
                                    // the UI thread to render the canvas, and this thread waits on
                                    // propertyImageWait. Unlike the text branch, this branch does
                                    // not check for an ON_PDF appearance or a shared property.
                                    if (prop.Appearances.OfType<ISCAPropertyCanvas>().FirstOrDefault() != null)
                                    {
                                        DependencyService.Get<IViewDependency>()?.Dispatch(() =>
                                        {
                                            vmmain.requestPropertyImage = true;
                                            vmmain.SetCanvas(currentRec, prop);
                                        });
                                        // Waits at most 10000 ms; on timeout the property gets no
                                        // row and the handle is left as it is.
                                        bool wasSet = vmmain.propertyImageWait.WaitOne(10000);
                                        if (!wasSet)
                                        {
                                            continue;
                                        }

                                        // Reset rearms the handle, so the next canvas property
                                        // waits for a new signal instead of seeing this one.
                                        Thread.Sleep(50);
                                        vmmain.propertyImageWait.Reset();

                                        DirectoryInfo di = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim"));
                                        DirectoryInfo diobjekt = Directory.CreateDirectory(Path.Combine(di.FullName, SketchDataObjekt.Dbrh.GetPreparedObjekt().Nummer.Replace('/', '_').Replace('.', '+')));
                                        // The image is read from "<id>_<name>_Property.png" in the
                                        // object folder, e.g. "42_Foto_Property.png".
                                        var fileName = Path.Combine(diobjekt.FullName, currentRec.GetId().ToString() + "_" + prop.Name?.ToString() + "_Property.png");

                                        PdfJpegImage img = GetPdfImage(fileName);
                                        PdfFlowTableContent ptable = new PdfFlowTableContent(1);
                                        PdfFlowTableRow row = ptable.Rows.Add();
                                        // The image keeps its own width and height. It sits in a
                                        // one-column table that is placed in the value column.
                                        PdfFlowTableCell imagecell = new PdfFlowTableImageCell(img) { ImageWidth = img.Width, ImageHeight = img.Height };
                                        imagecell.VerticalAlign = PdfGraphicAlign.Center;
                                        imagecell.HorizontalAlign = PdfGraphicAlign.Near;
                                        row.Cells.Add(imagecell);
                                        foreach (PdfFlowTableCell cell in pdfTable.Rows.AddRowWithCells(prop.Name.VisibleName, ptable).Cells)
                                        {
                                            cell.InnerMargins = new PdfFlowContentMargins(3d, 2d, 3d, 1d);
                                            cell.VerticalAlign = PdfGraphicAlign.Center;
                                        }
                                    }
                                    else
                                    {
                                        string propTxt = "";
                                        // Shared properties and properties without an ON_PDF
                                        // appearance get no row.
                                        if (prop is SCSharedProperty)
                                        {
                                            continue;
                                        }
                                        var appPrint = prop.Appearances.FirstOrDefault(x => x.Type.appearance == AppearanceEnum.ON_PDF);
                                        if (appPrint == null)
                                        {
                                            continue;
                                        }
                                        if (!String.IsNullOrEmpty(prop?.Value?.ToString()))
                                        {
                                            // Pickers show the chosen entry's text rather than
                                            // their raw value.
                                            if (prop is SCPicker pckr)
                                            {
                                                propTxt = pckr.Chosen.Text;
                                            }
                                            else
                                            {
                                                propTxt = prop.Value.ToString();
                                            }
                                        }
                                        // An empty value is skipped unless the appearance asks for
                                        // it to be shown always, in which case the row has an
                                        // empty value cell.
                                        if (String.IsNullOrEmpty(propTxt) && !appPrint.ShowAlwaysInPdf)
                                        {
                                            continue;
                                        }
                                        // Boolean values, whose ToString gives "True" or "False",
                                        // are shown as "Ja" or "Nein".
                                        if (propTxt == "True")
                                        {
                                            propTxt = "Ja";
                                        }
                                        else if (propTxt == "False")
                                        {
                                            propTxt = "Nein";
                                        }
                                        foreach (PdfFlowTableCell cell in pdfTable.Rows.AddRowWithCells(prop.Name.VisibleName, propTxt).Cells)
                                        {
                                            cell.InnerMargins = new PdfFlowContentMargins(3d, 2d, 3d, 1d);
                                            cell.VerticalAlign = PdfGraphicAlign.Center;
                                        }
                                        Console.WriteLine("prop+" + prop.Name.VisibleName);
                                    }
                                }
                                catch (Exception e)
                                {
                                    // A failing property is logged and the rest of the table is
                                    // still built.
                                    BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e);
                                }
                            }
                            // A table is added only if at least one property row was added; a
                            // header alone is not.
                            if (pdfTable.Rows.Count > 0)
                            {
                                pdfDocument.AddContent(pdfTable);
                            }
                        }
                        catch (Exception e)
                        {
                            // A failing record is logged and the loop moves on to the next record.
                            BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e);
                        }
                    }
                }
                pdfDocument.Save(output);
                return true;
            }
            catch (Exception ex)
            {
                BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(ex);
            }
            finally
            {
                // The stream is closed even on success, so the caller cannot write to it
                // afterwards.
                if (output != null)
                {
                    output.Close();
                }
            }
            return false;
        }

        /// <summary>
        /// Waits for the file through BaseFileHelper.WaitForFile and copies it into memory, so the
        /// file handle is closed before the image is built from the memory stream. Returns null if
        /// the wait fails or reading throws.
        /// </summary>
        private PdfJpegImage GetPdfImage(string source)
        {
            try
            {
                if (BaseFileHelper.WaitForFile(source))
                {
                    FileStream input = File.OpenRead(source);
                    MemoryStream ms = new MemoryStream();
                    input.CopyTo(ms);
                    input.Close();
                    // Rewinding is needed because CopyTo leaves the position at the end.
                    ms.Position = 0;
                    PdfJpegImage pdfimg = new PdfJpegImage(ms);

                    return pdfimg;
                }
            }
            catch (Exception e)
            {
                BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e);
            }
            return null;
        }

        /// <summary>
        /// Reconnecting and disconnecting need no work here; both methods complete at once.
        /// </summary>
        public async Task OnReconnect()
        {
            await Task.CompletedTask;
        }
        public async Task OnDisconnect()
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// Ends the dialog with false. An exception, such as when GetResult has not set window, is
        /// logged rather than thrown.
        /// </summary>
        public void Close()
        {
            try
            {
                window.CloseWithResult(false);
            }
            catch (Exception e)
            {
                BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e);
            }
        }

        /// <summary>
        /// Returns false when no "PRINTVIEW" view is available. Otherwise the view is bound to this
        /// instance and shown, and its DialogResult is returned; Print and Close end it with true
        /// or false through CloseWithResult.
        /// </summary>
        public bool GetResult()
        {
            var win = DependencyService.Get<IViewDependency>().GetView("PRINTVIEW");
            window = win;
            if (window == null)
            {
                return false;
            }
            window.Init(this);
            window.ShowDialog();
            return window.DialogResult;
        }
    }
}
