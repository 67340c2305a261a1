/*
 * VMMain is the main view model of the sketch editor. It passes pointer and menu events to the
 * view model of the active plan (Grundriss or Aufriss). It loads an objekt from a zipped JSON
 * file, fetched from a connected cloud or found locally, and adds the missing records from
 * database lists. It saves the objekt back as JSON plus a background image, zips it and uploads it
 * when online. Input handlers, loading and saving share the SemaphoreSlim and the InLoad/InSave
 * flags. Background PDF and save runs ask for each view's image through request flags and Redraw,
 * then block on wait handles. The cloud callbacks only show toasts or record the connection state.
 */
using CloudLibrary;
using Google.Apis.Auth.OAuth2;
using MDPlattformAdapter;
using BraneRa;
using Newtonsoft.Json;
using PDF.Records.EntityEnhanced;
using SketchChim.FileSync;
using SketchChim.Menus;
using SketchChim.Pages;
using SketchChim.PlatformAdapter;
using SketchChim.Records;
using SketchChim.Records.Dummies;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Images;
using SketchChim.SCEngine;
using SketchChim.SCProperties;
using SketchChim.SCProperties.Comparer;
using SketchChim.SCViewData;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SkiaSharp;
using LorleVel;
using QuaneNo.Base;
using QuaneNo.Records;
using Xamarin.Forms;

namespace SketchChim.SCViewModel
{
   public partial class VMMain : VMSkiaBase, IAlertReceiver, ISCViewModel, ICloudProgressManager
   {
      /// <summary>
      /// VMViewBase.Selection is reached through the type, so a new VMMain replaces the selection
      /// object shared by every view model. Exceptions are logged and not rethrown, so construction
      /// always completes even if the commands are not built.
      /// </summary>
      public VMMain()
      {
         try
         {
            VMViewBase.Selection = new SCSelection();
            InitCommands();
         }
         catch (Exception e)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }
      }

      /// <summary>
      /// Every can-execute delegate here returns true, so the bound buttons are never disabled. The
      /// commands only do work when the current menu or selection has the matching type.
      /// </summary>
      private void InitCommands()
      {
         PrintWindowCommand = new Command(() =>
         {
            VMPrintWindow vmpw = new VMPrintWindow();
            // The dialog's result decides whether a PDF is made at all. The work runs on a
            // background thread that is added to threads, so OnClose can wait briefly for it when
            // the view closes.
            if (vmpw.GetResult()) { Thread thread = new Thread(() => { CreatePdfThread(vmpw); }) { IsBackground = true, Name = "CreatePdfThread" }; thread.Start(); threads.Add(thread); }
         }, () => true);

         AsImageCommand = new Command(() =>
          {
             this.SaveSurfaceAsImage();
             // Setting the flag alone does nothing visible; forcing Redraw makes the next paint
             // cycle run while saveSurface is set.
             SketchDataObjekt.Dbrh.Redraw = true;
          }, () => true);

         DeleteCommand = new Command(async () =>
         {
            // goTo starts as SHOW_SUBMENUS, and DoOnSelect may overwrite it before SelectNextMenu
            // reads it. If the current menu has no SCMDeleteRecord child, the key press is
            // ignored.
            SCMenuEventParams scmep = new SCMenuEventParams() { PreviousSelected = SelectedMenu, goTo = MENUSWITCHER.SHOW_SUBMENUS };
            SCMDeleteRecord deleteMenu = SelectedMenu?.InnerMenus?.OfType<SCMDeleteRecord>().FirstOrDefault();
            if (deleteMenu == null) { return; }
            SelectedMenu = deleteMenu;
            await deleteMenu.DoOnSelect(this, scmep);
            SelectNextMenu(scmep.goTo);
         }, () => true);

         EnterKeyCommand = new Command(async () =>
         {
            SCMenuEventParams scmep = new SCMenuEventParams() { PreviousSelected = SelectedMenu, goTo = MENUSWITCHER.SHOW_SUBMENUS };
            // This follows the same pattern as DeleteCommand but looks for an SCMenuFinishDelete
            // child, so Enter only does something while a delete flow offers a finish step.
            SCMenuFinishDelete finishMenu = SelectedMenu?.InnerMenus?.OfType<SCMenuFinishDelete>().FirstOrDefault();
            if (finishMenu == null) { return; }
            SelectedMenu = finishMenu;
            await finishMenu.DoOnSelect(this, scmep);
            SelectNextMenu(scmep.goTo);
         }, () => true);

         // Acts only when the selected menu is an SCMInfoText; for any other menu the cast yields
         // null and nothing happens.
         ShowInfoCommand = new Command(() =>
         {
            (SelectedMenu as SCMInfoText)?.GotClicked();
         }, () => true);
      }

      /// <summary>
      /// Captures both plans before building the PDF. For each view in turn (Grundriss, then
      /// Aufriss) it switches the view, drops the selection, raises the image request flag and
      /// forces a redraw. It then waits up to 5 s for the bounding-box handle and up to 10 s for
      /// the image handle. WaitOne results are ignored, so a timeout does not stop the run; the PDF
      /// is then made from whatever state exists. The busy circle is stopped in finally on every
      /// path.
      /// </summary>
      private void CreatePdfThread(VMPrintWindow vmpw)
      {
         try
         {
            DependencyService.Get<IViewDependency>()?.StartBusyCircle(null, BUSYCIRCLEID.CREATE_PDF, "PDF wird erstellt...", 40);
            // Click markers are cleared first, so they are not part of the captured plan images.
            SketchDataObjekt.Dbrh.ClearClickmarker();
            ViewName = ViewType.Grundriss.ToString();
            // The selected record is deselected before the request flag is raised, so each
            // captured image shows the plan with nothing selected.
            selectedRecord?.OnDeselect();
            selectedRecord = null;
            requestGrundrissImage = true;
            SketchDataObjekt.Dbrh.Redraw = true;
            // The bounding-box handle is awaited before the image handle. The two timeouts bound
            // the worst case to about 15 s per view plus the 100 ms pause.
            GrundrissBoundingBoxWait.WaitOne(5000);
            grundrissWait.WaitOne(10000);
            Thread.Sleep(100);
            ViewName = ViewType.Aufriss.ToString();
            selectedRecord?.OnDeselect();
            selectedRecord = null;
            requestAufrissImage = true;
            SketchDataObjekt.Dbrh.Redraw = true;
            AufrissBoundingBoxWait.WaitOne(5000);
            aufrissWait.WaitOne(10000);
            Thread.Sleep(100);
            try
            {
               // UsePdfPropertyField raises a property-changed notification, and pdfRequest is a
               // plain field; both are raised for the CreatePdf call and lowered after it returns.
               // The inner catch keeps a PDF error from reaching the outer handler.
               UsePdfPropertyField = true;
               pdfRequest = true;
               vmpw.CreatePdf(this, 0);
               UsePdfPropertyField = false;
               pdfRequest = false;
            }
            catch (Exception e)
            {
               SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
         }
         catch (Exception e)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }
         finally
         {
            DependencyService.Get<IViewDependency>()?.StopBusyCircle(BUSYCIRCLEID.CREATE_PDF, false);
         }
      }

      /// <summary>
      /// Registered as keyAvailableAction in Init. The unboxing cast throws InvalidCastException
      /// for anything but a boxed bool.
      /// </summary>
      public void CheckVerknuepft(object verknuepft) { Verknuepft = (bool)verknuepft; }

      /// <summary>
      /// Init must run before SetView, the PDF command and OnClose, because it creates
      /// SpecialPaints, the plan view models and the threads list they use. Any exception is logged
      /// and the remaining steps are skipped, which can leave those members unset.
      /// </summary>
      public override void Init(ControllerBase cont)
      {
         try
         {
            base.Init(cont);
            SeriousAction.Init(this);
            keyAvailableAction += CheckVerknuepft;
            ViewModes = new ObservableCollection<string> { "Grundriss", "Aufriss" };
            // If the platform adapter is missing, t is null and the first GetBitmap call throws;
            // the catch then logs it, and nothing after that point in Init runs.
            var t = DependencyService.Get<ISCPlatformAdapter>()?.FileHelper;
            TemplView = new SCMenuViewData(this);

            // The dictionary is keyed by PAINT, and each identifier is added once; Add would throw
            // on a second identical key. SetView later hands this same dictionary to the platform
            // adapter.
            SpecialPaints = new Dictionary<PAINT, SpecialSKPaint>();
            // Each special paint wraps a bitmap, loaded at the given pixel size, in a shader
            // repeated along both axes, so textured fills tile across shapes of any size.
            SpecialSKPaint pbf = new SpecialSKPaint()
            {
               Identifier = PAINT.FANG_SPECIAL_BRICKWALL_FILL_AUFRISS,
               Style = SKPaintStyle.Fill,
               Color = SKColors.LightGray,
               StrokeWidth = 30,
               Shader = SKShader.CreateBitmap(t.GetBitmap("brickwall.jpg", 50, 50), SKShaderTileMode.Repeat, SKShaderTileMode.Repeat)
            };
            SpecialSKPaint pdz = new SpecialSKPaint()
            {
               Identifier = PAINT.SPECIAL_STOCKWERK_DACH_FILL_AUFRISS,
               Shader = SKShader.CreateBitmap(t.GetBitmap("dachziegel.jpg", 150, 150), SKShaderTileMode.Repeat, SKShaderTileMode.Repeat)
            };
            SpecialSKPaint paa = new SpecialSKPaint()
            {
               Identifier = PAINT.HINTERGRUND_SPECIAL_GRASS_BORDER_AUFRISS,
               Style = SKPaintStyle.Stroke,
               Color = SKColors.LightGray,
               StrokeWidth = 40,
               Shader = SKShader.CreateBitmap(t.GetBitmap("grass.png", 1024, 40), SKShaderTileMode.Repeat, SKShaderTileMode.Repeat)
            };
            SpecialSKPaint pbx = new SpecialSKPaint()
            {
               Identifier = PAINT.HINTERGRUND_SPECIAL_ERDE_FILL_AUFRISS,
               Shader = SKShader.CreateBitmap(t.GetBitmap("erde.png", 600, 600), SKShaderTileMode.Repeat, SKShaderTileMode.Repeat)
            };
            SpecialSKPaint pci = new SpecialSKPaint()
            {
               Identifier = PAINT.HINTERGRUND_SPECIAL_LUFT_FILL_AUFRISS,
               Shader = SKShader.CreateBitmap(t.GetBitmap("sky.png", 1168, 600), SKShaderTileMode.Repeat, SKShaderTileMode.Repeat)
            };
            SpecialPaints.Add(PAINT.HINTERGRUND_SPECIAL_LUFT_FILL_AUFRISS, pci);
            SpecialPaints.Add(PAINT.FANG_SPECIAL_BRICKWALL_FILL_AUFRISS, pbf);
            SpecialPaints.Add(PAINT.SPECIAL_STOCKWERK_DACH_FILL_AUFRISS, pdz);
            SpecialPaints.Add(PAINT.HINTERGRUND_SPECIAL_ERDE_FILL_AUFRISS, pbx);
            SpecialPaints.Add(PAINT.HINTERGRUND_SPECIAL_GRASS_BORDER_AUFRISS, paa);
            // A single JsonRecordSaver is passed by reference to both plan view models, so they
            // share it; Reset builds new view models around the same instance.
            jrs = new JsonRecordSaver();
            viewVMs.Add(new VMGrundriss(Ctrl, ref jrs));
            viewVMs.Add(new VMAufriss(ref jrs));

            // threads is created here. The PDF command appends to it and OnClose drains it, so
            // both depend on Init having run.
            stopwatch.Start();
            threads = new List<Thread>();
         }
         catch (Exception e)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }
      }

      public void RestartThreads() { }

      /// <summary>
      /// Blocks the calling thread, polling every 50 ms, until centerRec has a bounding box, has
      /// been drawn and no load is running, then waits another 500 ms. Under the semaphore it
      /// resets rec's local transformation for vt. It takes the centre of centerRec's bounding box,
      /// maps it through the inverse of centerRec's final matrix and places rec so that its own
      /// centre lands there. Example: a box with Left 100, Right 300, Top 50, Bottom 150 has centre
      /// (200, 100); if that maps to (20, 10) and rec is 40 × 20, the translation added is (0, 0).
      /// </summary>
      public void MoveToCenter(SCBaseDrawRecord rec, ISCDrawRecord centerRec, ViewType vt)
      {
         while (centerRec == null || centerRec.BoundingBox == null || !centerRec.Drawn || InLoad) { Thread.Sleep(50); }
         Thread.Sleep(500);
         try {
            SemaphoreSlim.Wait();
            try
            {
               if (centerRec?.BoundingBox != null)
               {
                  if (centerRec?.CurrentViewProperty()?.GetContainer() != null)
                  {
                     // The reset comes first so the added translation is absolute; without it,
                     // repeated calls would add up offsets.
                     rec.ViewProperties.FirstOrDefault(x => x.VType == vt)?.ResetLokalTransformation();
                     SCPoint cp = new SCPoint(centerRec.BoundingBox.Left + (centerRec.BoundingBox.Right - centerRec.BoundingBox.Left) / 2, centerRec.BoundingBox.Top + (centerRec.BoundingBox.Bottom - centerRec.BoundingBox.Top) / 2);
                     // A singular matrix makes TryInvert return false; rec then keeps the reset
                     // transformation and is not moved.
                     if (centerRec.GetFinalMatrix().TryInvert(out SKMatrix inverted))
                     {
                        SKPoint mapped_point = inverted.MapPoint(cp.GetSKP());

                        rec.AddToLokalTranslation(new SCPoint(mapped_point.X - rec.GetSize(vt).Width / 2, mapped_point.Y - rec.GetSize(vt).Height / 2), vt);
                     }
                  }
               }
            }
            finally
            {
               SemaphoreSlim.Release();
            }
         }
         catch (Exception e)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }
      }

      /// <summary>
      /// Only in the Grundriss view is the north arrow's "Fixiert" property consulted. In every
      /// other case, including a missing arrow or property, a non-bool value (cast exception,
      /// logged) or any other error, the method returns true.
      /// </summary>
      public bool RotationFixated()
      {
         try
         {
            if (CurrentView is SCGrundrissViewData)
            {
               var dbr = CurrentView.GetShownRecordOfType<SCNorthArrowRecord>();
               var prp = dbr?.GetProperty("Fixiert");
               if (prp != null)
               {
                  return (bool)prp.Value;
               }
            }
         }
         catch (Exception ex)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(ex);
         }
         return true;
      }

      /// <summary>
      /// Rebuilds records from the database lists. If clear is true, existing records are removed,
      /// and in every case all non-dummy records are taken out of each view's shown list. Each DB
      /// list is then turned into records in a fixed order: sketch, parteien, buildings, objekt,
      /// fixed scene records, floors, default floors, chimney groups, chimneys and fireplaces. A
      /// record is created only when no existing record has the same id, so a call with clear false
      /// after a file load (as ReceiveFileThread does) adds only what the file lacked. Errors
      /// inside a single item are logged, and that item is skipped.
      /// </summary>
      public void LoadFromDBThread(bool clear = true)
      {
         try
         {
            DependencyService.Get<IViewDependency>().StartBusyCircle(null, BUSYCIRCLEID.LOAD_OBJEKT, "...Lade Objekt...", 40);

            // The FROMDB loading type is pushed only around the clearing steps and popped before
            // records are created.
            SketchDataObjekt.Dbrh.PushLoadType(DataBaseRecordHolder.LoadingType.FROMDB);
            if (clear)
            {
               SketchDataObjekt.Dbrh.ClearRecords();
            }

            foreach (ISCMainViewData vd in SketchDataObjekt.Dbrh.Views)
            {
               if (vd?.ShownRecords != null)
               {
                  lock (vd.ShownRecords.SyncRoot)
                  {
                     // The loop runs backwards so each Remove only shifts entries that were
                     // already visited; it holds SyncRoot so other users of the list see no
                     // half-pruned state.
                     for (int i = vd.ShownRecords.Count() - 1; i >= 0; i--)
                     {
                        if (!(vd.ShownRecords[i] is ISCDummyRecord))
                        {
                           vd.ShownRecords.Remove(vd.ShownRecords[i]);
                        }
                     }
                  }
               }
            }
            SketchDataObjekt.Dbrh.PopLoadType();
            try
            {
               try
               {
                  var sketches = SketchDataObjekt.Dbrh.GetDBRecordList(StaticPropInfo.REC_SKETCH);
                  if (sketches != null && sketches.Count > 0)
                  {
                     // Only the first sketch entry is used. With no sketch in the DB, a record
                     // without an id is created and its Grundriss/Aufriss properties are left as
                     // InitRecord set them.
                     currentSketch = new SCSketchRecord(((ESketch)sketches[0]).Id);
                  }
                  else
                  {
                     currentSketch = new SCSketchRecord(null);
                  }
                  currentSketch.InitRecord();
                  if (sketches != null && sketches.Count > 0)
                  {
                     currentSketch.GetProperty("Grundriss").Value = ((ESketch)sketches[0]).Grundriss;
                     currentSketch.GetProperty("Aufriss").Value = ((ESketch)sketches[0]).Aufriss;
                  }
               }
               catch (Exception e)
               {
                  SingletonProvider<MhErrorLogger>.Instance.Add(e);
               }
               // The id comparison prevents duplicate Partei records. The list is fetched again on
               // each pass and for the count, so its length is re-read every iteration.
               for (int i = 0; i < SketchDataObjekt.Dbrh.GetDBRecordList(StaticPropInfo.REC_PARTEI).Count; i++)
               {
                  try
                  {
                     var recip = SketchDataObjekt.Dbrh.GetDBRecordList(StaticPropInfo.REC_PARTEI)[i];
                     if (SketchDataObjekt.Dbrh.Records.FirstOrDefault(x => x.GetId() != null && x.GetId() == recip.Id) == null)
                     {
                        new SCParteiRecord(recip.Id).InitRecord();
                     }
                  }
                  catch (Exception e)
                  {
                     SingletonProvider<MhErrorLogger>.Instance.Add(e);
                  }
               }

               var geblist = SketchDataObjekt.Dbrh.GetDBRecordList(StaticPropInfo.REC_GEBAEUDE);
               for (int i = 0; i < geblist.Count; i++)
               {
                  try
                  {
                     var geb = geblist[i];
                     if (SketchDataObjekt.Dbrh.Records.FirstOrDefault(x => x.GetId() != null && x.GetId() == geb.Id) == null)
                     {
                        SCGebaeudeRecord my = new SCGebaeudeRecord(((EGebaeude)geb).Id);
                        my.InitRecord();
                        // Each new building gets a 200 × 200 placeholder square, shifted 200 units
                        // right per list index, and closed by repeating the first corner (five
                        // points). Example: index 0 spans x −100..100, and index 1 spans x
                        // 100..300, so the squares touch but do not overlap.
                        my.SetCorners(new List<SCPoint>()
                        {
                           new (-100 + i * 200, -100),
                           new (100 + i * 200, -100),
                           new (100 + i * 200, 100),
                           new (-100 + i * 200, 100),
                           new (-100 + i * 200, -100)
                        });
                     }
                  }
                  catch (Exception e)
                  {
                     SingletonProvider<MhErrorLogger>.Instance.Add(e);
                  }
               }
            }
            catch (Exception e)
            {
               SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }

            // Without a prepared objekt id, loading stops here: the sketch, parteien and buildings
            // are already created, but no objekt, floors or chimneys are.
            if (SketchDataObjekt.Dbrh?.GetPreparedObjekt()?.Id == null)
            {
               DependencyService.Get<IViewDependency>().StopBusyCircle(BUSYCIRCLEID.LOAD_OBJEKT, false);
               return;
            }

            CurrentObjekt = new SCObjektRecord((int)SketchDataObjekt.Dbrh.GetPreparedObjekt().Id);
            CurrentObjekt.InitRecord();
            // This is the same Partei pass as above; because of the id check it only adds entries
            // that are still missing once the objekt record exists.
            for (int i = 0; i < SketchDataObjekt.Dbrh.GetDBRecordList(StaticPropInfo.REC_PARTEI).Count; i++)
            {
               try
               {
                  var recip = SketchDataObjekt.Dbrh.GetDBRecordList(StaticPropInfo.REC_PARTEI)[i];
                  if (SketchDataObjekt.Dbrh.Records.FirstOrDefault(x => x.GetId() != null && x.GetId() == recip.Id) == null)
                  {
                     new SCParteiRecord(recip.Id).InitRecord();
                  }
               }
               catch (Exception e)
               {
                  SingletonProvider<MhErrorLogger>.Instance.Add(e);
               }
            }

            bool isHerePlan = false;
            // isHerePlan is fixed to false, so the background is always built from GetHereUrl()
            // and receives false as its flag.
            SCGrundrissHintergrund grundrissHintergrund = new (isHerePlan ? CurrentObjekt.GetGoogleUrl() : CurrentObjekt.GetHereUrl(), isHerePlan, CurrentObjekt.GetObjektNumber());
            grundrissHintergrund.InitRecord();
            SCStrasseRecord strasseRecord = new SCStrasseRecord(true);
            strasseRecord.InitRecord();
            SCReserve scr = new SCReserve(true);
            scr.InitRecord();
            SCMuelleimer scm = new SCMuelleimer(true);
            scm.InitRecord();

            for (int i = 0; i < SketchDataObjekt.Dbrh.GetDBRecordList(StaticPropInfo.REC_STOCKWERK).Count; i++)
            {
               try
               {
                  var sw = SketchDataObjekt.Dbrh.GetDBRecordList(StaticPropInfo.REC_STOCKWERK)[i];
                  if (SketchDataObjekt.Dbrh.Records.FirstOrDefault(x => x.GetId() != null && x.GetId() == sw.Id) == null)
                  {
                     (new SCStockwerkRecord(((PStockwerk)sw).Id, STOCKWERKART.Standard)).InitRecord();
                  }
               }
               catch (Exception e)
               {
                  SingletonProvider<MhErrorLogger>.Instance.Add(e);
               }
            }
            var gebs = SketchDataObjekt.GetRecordsAsList().OfType<SCGebaeudeRecord>().ToList();
            for (int i = 0; i < gebs.Count(); i++)
            {
               try
               {
                  var geb = gebs[i];
                  var stw = SketchDataObjekt.GetRecordsAsList().OfType<SCStockwerkRecord>().ToList();
                  // A building gets two start floors and a roof only when no floor's "Gebäude"
                  // picker matches its "Bezeichnung". The Count() test decides this case, since
                  // Where never returns null.
                  if (stw == null || stw.Where(x => SCPE.StrCompare(geb.GetProperty("Bezeichnung"), (string)x.GetPicker("Gebäude").Value)) == null || stw.Where(x => SCPE.StrCompare(geb.GetProperty("Bezeichnung"), (string)x.GetPicker("Gebäude").Value)).Count() == 0)
                  {
                     geb.AddStartStockwerke(2);
                     geb.AddDach(2);
                  }
               }
               catch (Exception e)
               {
                  SingletonProvider<MhErrorLogger>.Instance.Add(e);
               }
            }
            for (int i = 0; i < SketchDataObjekt.Dbrh.GetDBRecordList(StaticPropInfo.REC_RAUCHFANGGRUPPE).Count; i++)
            {
               try
               {
                  var dbrfg = SketchDataObjekt.Dbrh.GetDBRecordList(StaticPropInfo.REC_RAUCHFANGGRUPPE)[i];
                  if (SketchDataObjekt.Dbrh.Records.FirstOrDefault(x => x.GetId() != null && x.GetId() == dbrfg.Id) == null)
                  {
                     SCRauchfangGruppeRecord dbrfgg = new SCRauchfangGruppeRecord(((PRauchfanggruppe)dbrfg).Id);
                     dbrfgg.InitRecord();
                  }
               }
               catch (Exception e)
               {
                  SingletonProvider<MhErrorLogger>.Instance.Add(e);
               }
            }
            for (int i = 0; i < SketchDataObjekt.Dbrh.GetDBRecordList(StaticPropInfo.REC_RAUCHFANG).Count; i++)
            {
               try
               {
                  var fang = SketchDataObjekt.Dbrh.GetDBRecordList(StaticPropInfo.REC_RAUCHFANG)[i];
                  if (SketchDataObjekt.Dbrh.Records.FirstOrDefault(x => x.GetId() != null && x.GetId() == fang.Id) == null)
                  {
                     SCRauchfangRecord scrr = new SCRauchfangRecord(((RecordFang)fang).Id);
                     scrr.InitRecord();
                     scrr.InitAfterDBLoad();
                     // MoveToCenter blocks until the chimney's building is drawn and loading has
                     // ended, so it runs on its own background thread. These threads are not added
                     // to threads, so OnClose does not wait for them.
                     new Thread(() =>
                     {
                        MoveToCenter(scrr, scrr.GetPicker("Gebäude")?.GetChosenRec(true), ViewType.Grundriss);
                     })
                     { IsBackground = true, Name = "MoveCenterThread" }.Start();
                  }
               }
               catch (Exception e)
               {
                  SingletonProvider<MhErrorLogger>.Instance.Add(e);
               }
            }
            for (int i = 0; i < SketchDataObjekt.Dbrh.GetDBRecordList(StaticPropInfo.REC_FEUERSTAETTE).Count; i++)
            {
               try
               {
                  var feuer = SketchDataObjekt.Dbrh.GetDBRecordList(StaticPropInfo.REC_FEUERSTAETTE)[i];
                  if (SketchDataObjekt.Dbrh.Records.FirstOrDefault(x => x.GetId() != null && x.GetId() == feuer.Id) == null)
                  {
                     SCFeuerstaetteRecord scfr = new SCFeuerstaetteRecord(((RecordFeuer)feuer).Id);
                     scfr.InitRecord();
                  }
               }
               catch (Exception e)
               {
                  SingletonProvider<MhErrorLogger>.Instance.Add(e);
               }
            }

            SCNorthArrowRecord scnr = new SCNorthArrowRecord(true);
            scnr.InitRecord();

            SCAufrissHintergrund scah = new SCAufrissHintergrund();
            scah.InitRecord();

            // Properties are initialised only after every record of the objekt exists, so the
            // properties can refer to other records.
            InitAllProperties();

            PropView.DispatchShowSelected(null);
            PermPropView.DispatchShowSelected(null);
            // The records are loaded into the views before the view is switched; the ViewName
            // setter then raises Redraw and MovingNecessary for the Grundriss view.
            SketchDataObjekt.Dbrh.LoadRecordsIntoViews();
            ViewName = ViewType.Grundriss.ToString();

            DependencyService.Get<IViewDependency>().StopBusyCircle(BUSYCIRCLEID.LOAD_OBJEKT, false);
            DependencyService.Get<IViewDependency>().ToastMessage(null, "Objekt erfolgreich geladen", ToastDuration.Long);
         }
         catch (Exception e)
         {
            // The generic NONE id is used here because the failure may come before or after the
            // LOAD_OBJEKT circle was started.
            DependencyService.Get<IViewDependency>().StopBusyCircle(BUSYCIRCLEID.NONE, false);
            DependencyService.Get<IViewDependency>().ToastMessage(null, "Error", ToastDuration.Long);
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }
      }

      /// <summary>
      /// Returns a finished task without connecting anything.
      /// </summary>
      public async Task ConnectDropbox()
      {
         await Task.CompletedTask;
      }

      public void SaveLocal()
      {
         // The alert passes this as its receiver with SAVE_LOCAL; a Yes answer reaches AlertYes,
         // which calls SaveToFile.
         DependencyService.Get<IViewDependency>().Alert("Achtung!", "Es besteht keine Internetverbindung. Soll diese Skizze trotzdem lokal gespeichert werden und die Änderungen in die Datenbank übernommen werden?", true, ALERTID.SAVE_LOCAL, this, null);
      }

      public void ShowNoInternetWarning()
      {
         DependencyService.Get<IViewDependency>().ToastMessage(null, "Es besteht keine Internetverbindung. Dadurch kann die entstehende Skizze nicht in der Dropbox gespeichert werden, sondern nur lokal.", ToastDuration.Long);
      }

      public void ShowNotLoggedInWarning()
      {
         DependencyService.Get<IViewDependency>().ToastMessage(null, "Es besteht keine Verknüpfung zu Dropbox. Dadurch kann die entstehende Skizze nicht in der Dropbox gespeichert werden, sondern nur lokal.", ToastDuration.Long);
      }

      public void ReceiveFile(string file, bool clear = true)
      {
         try
         {
            // The async lambda becomes async void, so the thread runs only until the first
            // incomplete await inside ReceiveFileThread, and the rest continues elsewhere. The
            // catch below therefore only sees errors from creating or starting the thread.
            Thread thread = new Thread(async () => await ReceiveFileThread(file, clear, FILETYPE.FROMURL)) { IsBackground = true, Name = "LoadFromFileThread" };
            thread.Start();
         }
         catch (Exception ex)
         { 
            SingletonProvider<MhErrorLogger>.Instance.Add(ex);
         }
      }

      /// <summary>
      /// Repeats the final steps of LoadFromDBThread (clear both property panels, load records into
      /// views, show Grundriss) without reading the database.
      /// </summary>
      public void ShowAndLoad()
      {
         try
         {
            PropView.DispatchShowSelected(null);
            PermPropView.DispatchShowSelected(null);
            SketchDataObjekt.Dbrh.LoadRecordsIntoViews();
            ViewName = ViewType.Grundriss.ToString();
         }
         catch (Exception ex)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(ex);
         }
      }

      /// <summary>
      /// Input is ignored while loading or saving. movedDistance is reset here because MouseUp
      /// compares its length with 10 to tell a drag from a tap. The property panel is redispatched
      /// only when the clicked record differs from the previously selected one, which avoids
      /// rebuilding it on repeated taps.
      /// </summary>
      public override void MouseDown(SCPoint point)
      {
         if (InLoad || InSave) { return; }
         SemaphoreSlim.Wait();
         try
         {
            movedDistance = new SCPoint(0, 0);
            base.MouseDown(point);
            PropView.RefreshConfiguration(SketchDataObjekt.Dbrh.scpc);
            PermPropView.RefreshConfiguration(SketchDataObjekt.Dbrh.scpc);
            if (clickedRecord != VMViewBase.Selection.PreviouslySelectedRecord) { PropView.DispatchShowSelected(clickedRecord); }
         }
         catch (Exception e)
         { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
         finally
         {
            // Redraw and the semaphore release sit in finally, so an exception in base.MouseDown
            // cannot leave the semaphore taken.
            SketchDataObjekt.Dbrh.Redraw = true;
            SemaphoreSlim.Release();
         }
      }

      /// <summary>
      /// Runs without the semaphore and does nothing unless MouseDown left a clickedRecord. Zoom is
      /// disabled for the drag, and MouseUp turns it back on. Only the first selected record that
      /// MoveSelectedRecord reports as moved is handled. Moving a background enters panning mode
      /// once, and every exception is swallowed.
      /// </summary>
      public override void GeneralMouseMove(SCPoint point)
      {
         if (InLoad || InSave) { return; }
         try
         {
            if (clickedRecord == null) return;
            ISCDrawRecord moved = null;
            this.ZoomAllowed = false;
            foreach (var rec in CurrentView.GetShownRecords())
            {
               if (rec.Selected)
               {
                  moved = MoveSelectedRecord(rec, point);
                  if (paintedView != null)
                  {
                     // Any move makes the cached bounding boxes stale, so they are marked for
                     // recalculation before the next hit test.
                     paintedView.BoundingBoxesCorrect = false;
                  }
                  if (moved != null) break;
               }
            }
            if (moved is ISCHintergrund)
            {
               if (CurrentView is ISCPaintedViewData viewdata && !viewdata.InPanning)
               {
                  viewdata.BoundingBoxesCorrect = false;
                  viewdata.InPanning = true;
               }
            }
         }
         catch (Exception)
         {
         }
         finally
         {
            SketchDataObjekt.Dbrh.Redraw = true;
         }
      }

      /// <summary>
      /// Tries the moves in this order: the active plan view model (its result is kept as a
      /// fallback), the record's own Move (which ends the call if it succeeds), the north arrow,
      /// background panning, and then drag and drop. A later branch overwrites mover, so a
      /// drag-and-drop record is returned even if the background branch ran too. Errors are logged
      /// and null is returned.
      /// </summary>
      public override ISCDrawRecord MoveSelectedRecord(ISCDrawRecord record, SCPoint point)
      {
         try
         {
            var mover = activeVM?.MoveSelectedRecord(record, point);
            if (record.Move(point)) return record;
            if (record is SCNorthArrowRecord nar)
            {
               nar.ClickedPoint = point;
               nar.GotClicked(this);
               return nar;
            }
            else if (record is ISCHintergrund bgr && clickedRecord == bgr)
            {
               bgr.ClickedPoint = point;
               bgr.GotClicked(this);
               lastPoint = point;
               //thats the mouse on move thing, it does stuff and then moves the bgr with the finger
               SCPoint tp = GetTranslationPoint(lastPoint);
               // Panning is incremental: the delta from Starttranslation is scaled by WindowFactor
               // / Scale and added to Translation, and then Starttranslation moves to the new
               // point.
               float deltax = tp.X - paintedView.Starttranslation.X;
               float deltay = tp.Y - paintedView.Starttranslation.Y;
               float repositionx = paintedView.Translation.X + deltax * paintedView.Zoom.WindowFactor / Scale;
               float repositiony = paintedView.Translation.Y + deltay * paintedView.Zoom.WindowFactor / Scale;
               // The result is clamped to ±limit per axis. Example: with limit 500, a repositionx
               // of 620 becomes 500, −700 becomes −500, and 120 stays 120, so the background
               // cannot be pushed further than half its size.
               float limit = SCCBackground.BACKGROUND_SIZE / 2 * paintedView.Zoom.WindowFactor / Scale;
               float adjustedx = repositionx > limit ? limit : repositionx < -limit ? -limit : repositionx;
               float adjustedy = repositiony > limit ? limit : repositiony < -limit ? -limit : repositiony;
               paintedView.Starttranslation = tp;
               paintedView.Translation = new SCPoint(adjustedx, adjustedy);
               mover = bgr;
            }
            if (record.GetDragAndDrop() && clickedRecord == record)
            {
               record.GetsDragged = true;
               // Both the current and the last pointer position are mapped into the parent's local
               // space, so the translation added is in the units in which the record is
               // positioned.
               var invrm = GetInvertedMatrix(record);
               var tp = new SCPoint(invrm.MapPoint(point.GetSKP()));
               var ldtp = new SCPoint(invrm.MapPoint(dragDroplastPoint.GetSKP()));

               // Axes marked FixedInX or FixedInY receive 0, but movedDistance still accumulates
               // the full delta, so the tap/drag threshold in MouseUp counts movement along a
               // fixed axis too.
               record.AddToLokalTranslation(new SCPoint(record.CurrentViewProperty().FixedInX ? 0 : tp.X - ldtp.X, record.CurrentViewProperty().FixedInY ? 0 : tp.Y - ldtp.Y), CurrentView.ViewType);
               movedDistance = new SCPoint(movedDistance.X + (tp.X - ldtp.X), movedDistance.Y + (tp.Y - ldtp.Y));
               dragDroplastPoint = point;
               mover = record;
            }
            return mover;
         }
         catch (Exception ex)
         { 
            SingletonProvider<MhErrorLogger>.Instance.Add(ex); 
         }
         return null;
      }

      /// <summary>
      /// Top-level records use the view's initial matrix, and records with a parent use the
      /// parent's final matrix. The TryInvert result is ignored, so the returned matrix is used as
      /// is.
      /// </summary>
      private SKMatrix GetInvertedMatrix(ISCDrawRecord rec)
      {
         SKMatrix mat;
         var parent = rec.GetParent(currentViewType);
         if (parent == null)
         {
            paintedView.InitialMatrix.TryInvert(out mat);
         }
         else
         {
            parent.GetFinalMatrix().TryInvert(out mat);
         }
         return mat;
      }

      /// <summary>
      /// The shown records are copied with ToList, so changes made by OnDrop or Assigner during the
      /// loop do not break the enumeration. A selected drag-and-drop record that was the clicked
      /// one is dropped only if it moved more than 10 units. Example: movedDistance (6, 8) has
      /// length 10, which is not above 10, so it counts as a tap. A drop onto the bin returns
      /// early; finally still runs.
      /// </summary>
      public override void MouseUp(SCPoint point, ISCDrawRecord cR = null, bool leave = false)
      {
         if (InLoad || InSave) { return; }
         SemaphoreSlim.Wait();
         mouseDownPoint = null;
         try
         {
            // An explicit cR lets callers finish a gesture for a record other than the one stored
            // in clickedRecord.
            if (cR == null) { cR = clickedRecord; }
            if (CurrentView?.ShownRecords != null)
            {
               foreach (ISCDrawRecord rec in CurrentView.GetShownRecords().ToList())
               {
                  if (rec is SCNorthArrowRecord na)
                  {
                     na.MouseUp(point);
                  }
                  if (rec.Selected)
                  {
                     if (rec.GetDragAndDrop() && cR == rec)
                     {
                        if (GeometryHelper.Distance(new SCPoint(0, 0), movedDistance) > 10)
                        {
                           rec.GetsDragged = false;
                           // Assigner.Assign runs before OnDrop, so the record is linked to
                           // whatever lies under the drop point before its own drop handling.
                           Assigner.Assign(rec, point, currentViewType);
                           rec.OnDrop(point);
                           paintedView.BoundingBoxesCorrect = false;
                           if (ReserveOrRemove(rec, point))
                              return;
                        }
                     }
                  }
                  if (rec.Selected && cR == rec && rec is ISCHintergrund)
                  {
                     // After panning, the current translation is stored as the saved one, which
                     // then serves as the baseline for the next pan.
                     paintedView.Savedtranslation = paintedView.Translation;
                  }
                  activeVM?.MouseUp(point, rec, leave);
               }

            }
            // leave marks a pointer that left the surface; the property panels are then not
            // refreshed.
            if (!leave)
            {
               PropView.RefreshConfiguration(SketchDataObjekt.Dbrh.scpc);
               PermPropView.RefreshConfiguration(SketchDataObjekt.Dbrh.scpc);
               if (cR != VMViewBase.Selection.SelectedRecord) { PropView.DispatchShowSelected(cR); }
            }
            // The same reset runs again in finally, which also covers the early return after a
            // drop onto the bin and any exception.
            clickedRecord = null;
            menu?.DispatchRefresh();
            ZoomAllowed = true;
            ((ISCPaintedViewData)CurrentView).InPanning = false;
         }
         catch (Exception e)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }
         finally
         {
            try
            {
               clickedRecord = null;
               menu?.DispatchRefresh();
               ZoomAllowed = true;
               ((ISCPaintedViewData)CurrentView).InPanning = false;
            }
            catch (Exception e)
            {
               SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
            SketchDataObjekt.Dbrh.Redraw = true;
            // movedDistance is cleared here as well as in MouseDown, so no stale distance reaches
            // the next gesture.
            movedDistance = new SCPoint(0, 0);
            SemaphoreSlim.Release();
         }
      }

      /// <summary>
      /// Delegates to RemoveRecord; true means a delete confirmation was shown and MouseUp must
      /// stop.
      /// </summary>
      private bool ReserveOrRemove(ISCDrawRecord rec, SCPoint point)
      {
         try
         {
            var scr = CurrentView.GetShownRecordOfType<SCReserve>();
            if (RemoveRecord(rec, point)) return true;
         }
         catch (Exception ex)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(ex);
         }
         return false;
      }

      /// <summary>
      /// Backgrounds are never offered for deletion, and neither is anything when no bin is shown
      /// or the drop point is outside it. Nothing is deleted here; only the confirmation alert is
      /// raised with DELETE_OBJEKT and the record as its parameter.
      /// </summary>
      private bool RemoveRecord(ISCDrawRecord rec, SCPoint point)
      {
         try
         {
            var scm = CurrentView.GetShownRecordOfType<SCMuelleimer>();
            if (rec is ISCHintergrund || scm == null || !scm.BelongsTo(point)) return false;
            DependencyService.Get<IViewDependency>().Alert("Löschen", "Wollen Sie " + rec + " wirklich löschen?", true, ALERTID.DELETE_OBJEKT, this, rec);
            clickedRecord = null;
         }
         catch (Exception ex)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            return false;
         }
         return true;
      }

      public void ChangePickerChosenFrom(SCPicker clicked)
      {
         clicked.RefreshPicker();
      }

      /// <summary>
      /// The active plan view model's ButtonFunction and AsyncButtonFunction both run before the
      /// result is checked. Only the plan view model's answer decides whether the submenus are
      /// shown. The method always returns true.
      /// </summary>
      public override async Task<bool> ButtonFunction(SCProperty dataContext)
      {
         var functionToMenu = await activeVM?.ButtonFunction(dataContext); await AsyncButtonFunction(dataContext);
         if (functionToMenu)
         {
            SwitchToInnerMenu();
         }
         return true;
      }

      /// <summary>
      /// Only the "Foto" property is handled. An absolute http or https "Pfad" is loaded from the
      /// web; any other value uses the record's PathPlusFile. AsyncLoad is false, so the image is
      /// loaded before GetImage reads it. The method returns true for "Foto" even when loading
      /// fails, which tells callers the click was consumed.
      /// </summary>
      protected bool PaintedPropertyClicked(string name)
      {
         if (name == "Foto")
         {
            try
            {
               string fp = (string)((SCFotoRecord)VMViewBase.Selection.SelectedRecord).GetProperty("Pfad").Value;
               bool isUri = Uri.TryCreate(fp, UriKind.Absolute, out Uri uriResult) && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
               string filename = isUri ? fp : ((SCFotoRecord)VMViewBase.Selection?.SelectedRecord)?.PathPlusFile;
               SCImageDrawableData d = new SCImageDrawableData(new SCFileInfo( isUri ? FILETYPE.WEBURL : FILETYPE.FROMFILE, filename), 0, 0, currentViewType){ AsyncLoad = false };
               SCImage i = new SCImage(ViewType.None, d);
               i.Initialize();
               i.Reload();
               PopupImage = DependencyService.Get<ISCPlatformAdapter>().FileHelper.GetImage(i);
               ShowPopup = true;
            }
            catch (Exception ex)
            {
               SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
            return true;
         }
         return false;
      }

      /// <summary>
      /// Returns true whenever a menu is active, even if it has no SCMenuFinish child to jump to.
      /// The finish menu is selected synchronously through .Result, so the call blocks until
      /// DoOnSelect completes.
      /// </summary>
      public bool RightMouseDown(SCPoint point, SCMenuEventParams scmep)
      {
         if (InLoad || InSave) { return false; }
         bool ret = false;
         try
         {
            if (SelectedMenu != null)
            {
               ret = true;
               var f = SelectedMenu.InnerMenus.OfType<SCMenuFinish>().FirstOrDefault();
               if (f != null)
               {
                  SelectedMenu = f;
                  _ = SelectMenu(scmep).Result;
               }
               SketchDataObjekt.Dbrh.Redraw = true;
            }
         }
         catch (Exception e)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }
         return ret;
      }

      /// <summary>
      /// Returns false without touching the plan view model when no menu is active.
      /// </summary>
      public override bool StopPaint(MENUSWITCHER switcher)
      {
         if (SelectedMenu == null) { return false; }
         
         activeVM?.StopPaint(switcher);
         return true;
      }
      /// <summary>
      /// Under the semaphore, TemplView computes the menu to show from the current one and the
      /// switcher. FIRST_FROM_VIEW also drops the selected record. For every switcher except STAY,
      /// SHOW_SUBMENUS and 0, the new menu's selection logic runs synchronously, and then the menu
      /// view is reloaded.
      /// </summary>
      public override void SelectNextMenu(MENUSWITCHER switcher)
      {
         if (InLoad || InSave) { return; }
         try
         {
            SemaphoreSlim.Wait();
            DependencyService.Get<ISCPlatformAdapter>()?.Repaint();
            SelectedMenu = TemplView?.SwitchToMenu(switcher, SelectedMenu);
            Console.WriteLine("TouchEffect9");
            if (switcher == MENUSWITCHER.FIRST_FROM_VIEW)
            {
               selectedRecord?.OnDeselect();
               selectedRecord = null;
            }
            if (switcher != MENUSWITCHER.STAY && switcher != MENUSWITCHER.SHOW_SUBMENUS && switcher != 0)
            {
               SCMenuEventParams scmep = new SCMenuEventParams();
               _ = SelectMenu(scmep).Result;
            }
            Console.WriteLine("TouchEffect10");
            TemplView.ReloadAndRepaint();
            Console.WriteLine("TouchEffect11");
         }
         catch (Exception ex)
         { 
            SingletonProvider<MhErrorLogger>.Instance.Add(ex); 
         }
         finally
         {
            SemaphoreSlim.Release();
         }
      }

      /// <summary>
      /// The selected menu gets the click first. If it handled the click and wants to stay, the
      /// menu view is told to stay, and the selection moves up to the parent menu. Only an
      /// unhandled click goes to the active plan view model. A redraw is requested only when
      /// something reported a change.
      /// </summary>
      public override bool ClickWithActiveMenu(SCPoint point, SCMenuEventParams menuParams)
      {
         bool ret = false;
         if (InLoad || InSave) { return ret; }
         SemaphoreSlim.Wait();
         try
         {
            ret = SelectedMenu.DoOnClick(point, VMViewBase.Selection, paintedView, this, menuParams);

            if (menuParams.Handled && menuParams.Stay)
            {
               menuParams.PreviousSelected = SelectedMenu;
               TemplView.SwitchToMenu(MENUSWITCHER.STAY, SelectedMenu);

               SelectedMenu = SelectedMenu.Parent;
            }
            if (activeVM != null && (!menuParams.Handled))
            {
               ret = activeVM.ClickWithActiveMenu(point, menuParams);
            }
         }
         catch (Exception e)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }
         finally
         {
            if (ret)
            {
               SketchDataObjekt.Dbrh.Redraw = true;
            }
            SemaphoreSlim.Release();
         }
         return ret;
      }

      /// <summary>
      /// Yes answers map as follows: CHANGE_LOADTYPE loads the file again, SAVE_LOCAL and
      /// SAVE_CHANGES save, and IGNORE_DB_DELETE deletes the record passed as alertparams. Other
      /// ids are left to the base class.
      /// </summary>
      public override void AlertYes(ALERTID id, object alertparams)
      {
         try
         {
            base.AlertYes(id, alertparams);
            if (id == ALERTID.CHANGE_LOADTYPE)
            {
               LoadFromFile();
            }
            else if (id == ALERTID.SAVE_LOCAL)
            {
               SaveToFile();
            }
            else if (id == ALERTID.SAVE_CHANGES)
            {
               SaveToFile();
            }
            else if (id == ALERTID.IGNORE_DB_DELETE)
            {
               SketchDataObjekt.Dbrh.DeleteRecord((ISCDrawRecord)alertparams);
               // Both the Yes and the No branch of IGNORE_DB_DELETE set mre, so a thread blocked
               // on it resumes whatever the answer.
               mre.Set();
            }
         }
         catch (Exception e)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }
      }

      public override void AlertNo(ALERTID id, object alertparams)
      {
         try
         {
            base.AlertNo(id, alertparams);
            if (id == ALERTID.CHANGE_LOADTYPE)
            {
               window?.Close();
            }
            else if (id == ALERTID.SAVE_CHANGES)
            {
               // Declining to save still closes the objekt through Close, which resets the view
               // model.
               Close();
            }
            else if (id == ALERTID.IGNORE_DB_DELETE)
            {
               mre.Set();
            }
         }
         catch (Exception e)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }
      }

      /// <summary>
      /// Works only while an add-path menu is actively painting. The point is mapped through the
      /// inverse of the view's initial matrix into plan coordinates, and a marker circle is created
      /// there and hidden in the current view. The method always returns true.
      /// </summary>
      private bool MovePainting(SCPoint point)
      {
         try
         {
            if (SelectedMenu is ISCMAddRecordPath && ((ISCMAddRecordPath)SelectedMenu).PaintActive)
            {
               var select = (ISCMAddRecordPath)SelectedMenu;
               paintedView.InitialMatrix.TryInvert(out SKMatrix inverted);
               SCPoint mapped_point = new SCPoint(inverted.MapPoint(point.GetSKP()));
               var test = SelectedMenu.CreateMarkerCircle(mapped_point, VMViewBase.Selection.SelectedRecord, currentViewType);
               test.SetInvisible(true, ViewType.Current);
               SketchDataObjekt.Dbrh.Redraw = true;
            }
         }
         catch (Exception ex)  
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(ex); 
         }
         return true;
      }

      public override bool MouseMoveWithActiveMenu(SCPoint point)
      {
         bool ret = true;
         try
         {
            if (this.SelectedMenu is ISCRecordTemplate irt && irt.Template is SCDummyZeichnungRecord)
            {
               // A drawing template sends every move to MovePainting, and the selected record is
               // not consulted.
               return MovePainting(point);
            }
            if (selectedRecord != null)
            {
               ret = selectedRecord.MouseMoveWithActiveMenu(point);
            }
         }
         catch (Exception ex)
         { 
            SingletonProvider<MhErrorLogger>.Instance.Add(ex); 
         }
         SketchDataObjekt.Dbrh.Redraw = true;
         return ret;
      }

      /// <summary>
      /// Errors from the menu are swallowed, and ret stays true. The refresh and the redraw run in
      /// every case, after the try block.
      /// </summary>
      public override bool MouseUpWithActiveMenu(SCPoint point, SCMenuEventParams menuParams)
      {
         bool ret = true;

         try
         { 
            ret = SelectedMenu.DoOnMouseUp(point, menuParams);
         }
         catch (Exception)
         {
         }

         SelectedMenu.DispatchRefresh();
         SketchDataObjekt.Dbrh.Redraw = true;
         return ret;
      }

      /// <summary>
      /// If a previous menu is given and is neither the current menu nor its parent, it is told to
      /// leave first. If menu is null while a previous menu is given, reading menu.Parent throws,
      /// and the method returns false.
      /// </summary>
      public override async Task<bool> SelectMenu(SCMenuEventParams menuParams)
      {
         try
         {
            if (menuParams?.PreviousSelected != null && menu != menuParams.PreviousSelected && menu.Parent != menuParams.PreviousSelected) { menuParams.PreviousSelected.JumpOutOfMenu(); }
            if (menu != null) { await menu.DoOnSelect(this, menuParams); }
         }
         catch (Exception)
         { 
            return false; 
         }
         return true;
      }

      /// <summary>
      /// The plan view models are rebuilt around the same JsonRecordSaver. saveReminder is cleared
      /// so the next ObjektClosing asks about saving again.
      /// </summary>
      public override void Reset()
      {
         try
         {
            base.Reset();
            viewVMs.Clear();
            viewVMs.Add(new VMGrundriss(Ctrl, ref jrs));
            viewVMs.Add(new VMAufriss(ref jrs));
            saveReminder = false;
            SketchDataObjekt.Dbrh.Redraw = true;
            SketchDataObjekt.Dbrh.ClearParser();
         }
         catch (Exception e)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }
      }

      /// <summary>
      /// AbortThreads is raised, and the tracked threads get up to 20 polls of 50 ms (about 1 s) to
      /// end. The list is then emptied whether or not they finished, and the flag is lowered again,
      /// so it is only visible during that window.
      /// </summary>
      public override void OnClose()
      {
         base.OnClose();
         try
         {
            ((SketchDataObjekt)(Application.Current.Resources["vm"])).VMol.ClosingMainView = true;
            AbortThreads = true;
            int count = 0;
            #pragma warning disable CA1416 // Validate platform compatibility
            while (threads.Any(x => x.IsAlive) && count < 20)
            {
               Thread.Sleep(50);
               count++;
            }
            #pragma warning restore CA1416 // Validate platform compatibility
            for (int i = threads.Count - 1; i >= 0; i--)
            {
               threads.Remove(threads[i]);
            }
            AbortThreads = false;
         }
         catch (Exception e)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }
      }

      public bool AbortThreads { get; set; } = false;

      public override ISCDrawRecord GetReference(SCPoint point)
      {
         // activeVM is null outside the two plan views, so this call then throws.
         return activeVM.GetReference(point);
      }

      public void SwitchToInnerMenu()
      {
         TemplView.SwitchToMenu(MENUSWITCHER.SHOW_SUBMENUS, SelectedMenu);
      }

      /// <summary>
      /// Each call creates a new token source, which AbortSave cancels. A watcher task spins only
      /// while threadToCancel is in the Running state; if it sees a cancel request, it aborts that
      /// thread. Once the thread is in any other state (for example WaitSleepJoin during the
      /// WaitOne calls), or no thread has been stored yet, the watcher ends.
      /// </summary>
      public override void SaveToFile() //Datei speichern unter
      {
         cancelSaveToken = new CancellationTokenSource();
         var token = cancelSaveToken.Token;
         DoWork(this);

         // with continuation
         Task.Factory.StartNew(() =>
         {
            while (token.CanBeCanceled && threadToCancel != null && threadToCancel.ThreadState == System.Threading.ThreadState.Running)
            {
               if (token.IsCancellationRequested)
               {
                  threadToCancel?.Abort();
                  return;
               }
            }
         });
      }

      /// <summary>
      /// Starts SaveToFileThread on a task and returns "Completed" at once; the result is set
      /// before Task.Result is read, so the call never waits for the save.
      /// </summary>
      private static string DoWork(VMMain vmmain)
      {
         TaskCompletionSource<string> completion = new TaskCompletionSource<string>();
         Task.Factory.StartNew(() =>
         {
            // The static field is how the watcher in SaveToFile finds the thread to abort.
            threadToCancel = Thread.CurrentThread;
            // SaveToFileThread is async void, so this task ends at the method's first incomplete
            // await, the upload.
            vmmain.SaveToFileThread();
            Console.WriteLine("Task finished!");
         });
         completion.SetResult("Completed");
         return completion.Task.Result;
      }

      /// <summary>
      /// Static; with no save started, the token source is null, and the call does nothing.
      /// </summary>
      public static void AbortSave()
      {
         cancelSaveToken?.Cancel();
      }

      /// <summary>
      /// Renders both views the same way as CreatePdfThread, then takes the semaphore and sets
      /// InSave. It writes DB changes, refreshes DB properties and prepares every record. It
      /// serialises the record holder to data.sc, saves the background image, zips the folder and
      /// uploads the zip when online. A failed MoveData returns early, but finally still releases
      /// the semaphore, stops the busy circle and clears InSave.
      /// </summary>
      public async void SaveToFileThread()
      {
         try
         {
            SketchDataObjekt.Dbrh.ClearClickmarker();
            ViewName = ViewType.Grundriss.ToString();
            selectedRecord?.OnDeselect();
            selectedRecord = null;
            requestGrundrissImage = true;
            SketchDataObjekt.Dbrh.Redraw = true;
            grundrissWait.WaitOne(10000);
            Thread.Sleep(100);
            ViewName = ViewType.Aufriss.ToString();
            selectedRecord?.OnDeselect();
            selectedRecord = null;
            requestAufrissImage = true;
            SketchDataObjekt.Dbrh.Redraw = true;
            aufrissWait.WaitOne(10000);
            Thread.Sleep(100);
            // The semaphore is taken only after both images have been awaited, so input handlers
            // are not blocked during those waits.
            SemaphoreSlim.Wait();
            InSave = true;
            DependencyService.Get<IViewDependency>().StartBusyCircle(null, BUSYCIRCLEID.SAVE_DB, "...Speichere DB-Änderungen...", 40);
            if (!SketchDataObjekt.Dbrh.MoveData(null, null))
            {
               DependencyService.Get<IViewDependency>().ToastMessage(null, "DB-Änderungen konnten nicht eingetragen werden!", ToastDuration.Long);
               return;
            }
            DependencyService.Get<IViewDependency>().StopBusyCircle(BUSYCIRCLEID.SAVE_DB, false);
            DependencyService.Get<IViewDependency>().StartBusyCircle(null, BUSYCIRCLEID.SAVE_SCC, "...Speichere Dateien...", 40);
            foreach (ISCDBRecord dbRecord in SketchDataObjekt.GetRecordsAsList().OfType<ISCDBRecord>())
            {
               try
               {
                  // Each DB record's properties are refreshed before PrepareSave runs over all
                  // records, so the serialised state includes the values just written to the DB.
                  dbRecord.RefreshDBProperties();
               }
               catch (ThreadAbortException)
               {
                  return;
               }
               catch (Exception e)
               {
                  SingletonProvider<MhErrorLogger>.Instance.Add(e);
               }
            }
            ViewName = ViewType.Grundriss.ToString();
            SketchDataObjekt.Dbrh.Redraw = true;
            foreach (ISCDrawRecord record in SketchDataObjekt.GetRecordsAsList())
            {
               try
               {
                  record.PrepareSave();
               }
               catch (ThreadAbortException)
               {
                  return;
               }
               catch (Exception e)
               {
                  SingletonProvider<MhErrorLogger>.Instance.Add(e);
               }
            }
            // TypeNameHandling.Auto with the custom binder writes type names wherever the declared
            // type differs from the runtime type. PreserveReferencesHandling keeps shared records
            // as references; ReceiveFileThread reads the file back with the same binder.
            string json = JsonConvert.SerializeObject(SketchDataObjekt.Dbrh.RecordHolder, Formatting.Indented, new JsonSerializerSettings
            {
               TypeNameHandling = TypeNameHandling.Auto,
               PreserveReferencesHandling = PreserveReferencesHandling.Objects,
               TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
               SerializationBinder = new TypeNameSerializationBinder()
            });
            // The objekt number is turned into a folder name: '/' becomes '_' and '.' becomes '+'.
            // Example: "12/3.4" becomes "12_3+4". ReceiveFileThread and DeleteOldFiles use the
            // same replacement to find these files.
            string objektName = SketchDataObjekt.Dbrh.GetPreparedObjekt().Nummer.Replace('/', '_').Replace('.', '+');
            DirectoryInfo appDir = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim"));
            DirectoryInfo objektDir = Directory.CreateDirectory(Path.Combine(appDir.FullName, objektName));
            // FileMode.Create overwrites an existing data.sc.
            using (FileStream fs = File.Open(Path.Combine(objektDir.FullName, "data.sc"), FileMode.Create, FileAccess.Write))
            {
               using (StreamWriter writer = new StreamWriter(fs))
               {
                  writer.Write(json);
               }
            }
            // remoteDir is used only for its Name, which equals objektName. The remote path is
            // therefore "<objektName>/<objektName>.zip" under the cloud's base directory.
            DirectoryInfo remoteDir = new DirectoryInfo(objektName);
            string backgroundPath = Path.Combine(objektDir.FullName, "background.jpg");
            SketchDataObjekt.GetRecordsAsList().OfType<SCGrundrissHintergrund>().FirstOrDefault()?.SaveImage(new SCFileInfo(FILETYPE.FROMFILE, backgroundPath));
            // The zip is written next to the objekt folder, as "<objektName>.zip" in the app
            // directory.
            string zipfile = Path.Combine(appDir.FullName, objektName) + ".zip";
            ZipHelper.ZipFile(objektDir.FullName, zipfile);
            string dpfilePath = Path.Combine(remoteDir.Name, objektName + ".zip");
            if (((SketchDataObjekt)Application.Current.Resources["vm"]).HasInternet)
            {
               await Task.Run(async () =>
               {
                  if (SketchDataObjekt.GetConnectedCloud() != null)
                  {
                     // ++TransferId gives each transfer a new id, which OnFinish and OnFailure use
                     // to look the transfer up and check whether it was an upload.
                     await SketchDataObjekt.GetConnectedCloud().UploadFile(zipfile, Path.Combine(SketchDataObjekt.GetConnectedCloud().GetBaseDirectoryName(), dpfilePath), ++BaseCloudConnect.TransferId, this, true);
                  }
               });
            }
            DependencyService.Get<IViewDependency>().ToastMessage(null, "DB-Änderungen und Dateien erfolgreich gespeichert.", ToastDuration.Long);
            UnsavedChanges = false;
         }
         catch (ThreadAbortException ex)
         {
            // Only an abort that carries state 100 shows the failure toast; any other abort ends
            // without a message.
            if (ex.ExceptionState is int state && state == 100)
            {
               DependencyService.Get<IViewDependency>().ToastMessage(null, "Speichern ist fehlgeschlagen oder wurde abgebrochen!", ToastDuration.Long);
            }
         }
         catch (Exception e)
         {
            DependencyService.Get<IViewDependency>().ToastMessage(null, "Es ist leider ein Fehler aufgetreten!", ToastDuration.Long);
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }
         finally
         {
            SemaphoreSlim.Release();
            DependencyService.Get<IViewDependency>().StopBusyCircle(BUSYCIRCLEID.NONE, false);
            InSave = false;
            // saveReminder is set when ObjektClosing asked about saving; after that save, the
            // objekt is closed on the UI dispatcher.
            if (saveReminder)
            {
               DependencyService.Get<IViewDependency>()?.Dispatch(() =>
               {
                  try
                  {
                     Close();
                  }
                  catch (Exception e)
                  {
                     SingletonProvider<MhErrorLogger>.Instance.Add(e);
                  }
               });
            }
            saveReminder = false;
         }
      }

      /// <summary>
      /// OnlyTemplateIcons is the inverse of templatesBig. Each template's text is switched on or
      /// off to match, and then the menu view is repainted.
      /// </summary>
      internal void SetTemplatesBig(bool templatesBig)
      {
         OnlyTemplateIcons = !templatesBig;
         TemplView.OnlyTemplateIcons = OnlyTemplateIcons;
         foreach (ISCVisibleMenu template in Templates)
         {
            template.EnableText(templatesBig);
         }
         TemplView.ReloadAndRepaint();
      }

      /// <summary>
      /// The caller is returned to only when the objekt was preselected or opened from a start
      /// file; in that case the preselection is cleared first.
      /// </summary>
      private void Close()
      {
         window?.Close();
         Reset();
         if (SketchDataObjekt.Dbrh?.PreselectedObjekt != null || ((SketchDataObjekt)Application.Current.Resources["vm"]).Startfile != null)
         {
            SketchDataObjekt.Dbrh.PreselectedObjekt = null;
            DependencyService.Get<IViewDependency>().ReturnToCaller();
         }
      }

      /// <summary>
      /// Takes the semaphore asynchronously. FilePath defaults to "&lt;n&gt;/&lt;n&gt;.zip", where
      /// n is the objekt number with '/'→'_' and '.'→'+', and the local copy lives under
      /// LocalApplicationData/AppName. With a connected cloud or an existing local file, loading
      /// runs in Task.Run and releases the semaphore in that block's finally. Otherwise the objekt
      /// is loaded from the database, and the semaphore is released in the fallback's finally.
      /// </summary>
      public override async Task ReceiveFileThread(string file, bool clear = true, FILETYPE from = FILETYPE.FROMURL)
      {
         string localPath;
         await SemaphoreSlim.WaitAsync();
         try
         {
            FilePath = file ?? Path.Combine(SketchDataObjekt.Dbrh.GetPreparedObjekt().Nummer.Replace('/', '_').Replace('.', '+'), SketchDataObjekt.Dbrh.GetPreparedObjekt().Nummer.Replace('/', '_').Replace('.', '+') + ".zip");
            localPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppName, Path.GetFileName(FilePath));
            if (SketchDataObjekt.GetConnectedCloud() != null || File.Exists(localPath))
            {
               try
               {
                  InLoad = true;
                  DependencyService.Get<IViewDependency>().StartBusyCircle(null, BUSYCIRCLEID.LOAD_OBJEKT, "...Lade Objekt...", 40);
                  SketchDataObjekt.Dbrh.PushLoadType(DataBaseRecordHolder.LoadingType.FROMFILE);
                  await Task.Run(async () =>
                  {
                     try
                     {
                        // A download happens only when the Google status is LOGGED_IN and the file
                        // exists remotely; it overwrites the local copy.
                        if (CurrentCloudConnectionStatus[CloudType.GOOGLE] == CloudConnectionStatus.LOGGED_IN)
                        {
                           if (await SketchDataObjekt.GetConnectedCloud().FindFile(Path.Combine(SketchDataObjekt.GetConnectedCloud().GetBaseDirectoryName(), FilePath)) != null)
                           {
                              await SketchDataObjekt.GetConnectedCloud().DownloadFile(Path.Combine(SketchDataObjekt.GetConnectedCloud().GetBaseDirectoryName(), FilePath), localPath, ++BaseCloudConnect.TransferId, this, false);
                           }
                        }

                        // If there is still no local file, loading falls back to the database with
                        // the given clear flag. The load type pushed above is popped first.
                        if (!File.Exists(localPath))
                        {
                           try
                           {
                              SketchDataObjekt.Dbrh.PopLoadType();
                              LoadFromDBThread(clear);
                              return;
                           }
                           catch (Exception ex)
                           {
                              SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                              return;
                           }
                           finally
                           {
                              InLoad = false;
                           }
                        }

                        // Loading stops here if InLoad was cleared while the download was running.
                        if (!InLoad)
                        {
                           return;
                        }

                        ZipHelper.FastUnzipFile(localPath);

                        // Directory.CreateDirectory returns the existing folder if it is already
                        // there. data.sc is read from the folder named after the converted objekt
                        // number, next to the zip.
                        var dir = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(localPath), SketchDataObjekt.Dbrh.GetPreparedObjekt().Nummer.Replace('/', '_').Replace('.', '+'))).FullName, "data.sc");

                        CurrentObjekt = new SCObjektRecord(SketchDataObjekt.Dbrh.GetPreparedObjekt().Id.Value);
                        CurrentObjekt.InitRecord();
                        var dat2 = File.ReadAllText(dir);
                        try
                        {
                           // ObjectCreationHandling.Replace makes collections read from the file
                           // replace those created by constructors instead of being appended to
                           // them. The binder matches the one used when saving.
                           SketchDataObjekt.Dbrh.RecordHolder = JsonConvert.DeserializeObject<RecordHolderMainView>(dat2, new JsonSerializerSettings
                           {
                              TypeNameHandling = TypeNameHandling.Auto,
                              ObjectCreationHandling = ObjectCreationHandling.Replace,
                              SerializationBinder = new TypeNameSerializationBinder()
                           });
                           SketchDataObjekt.Dbrh.RecordHolder.SetObjekt(SketchDataObjekt.Dbrh.GetPreparedObjekt());
                        }
                        catch (Exception e)
                        {
                           SingletonProvider<MhErrorLogger>.Instance.Add(e);
                           DependencyService.Get<IViewDependency>().StopBusyCircle(BUSYCIRCLEID.NONE, false);
                           SketchDataObjekt.Dbrh.PopLoadType();
                           // A file that cannot be read leads to the CHANGE_LOADTYPE alert; Yes
                           // runs LoadFromFile, and No closes the window.
                           DependencyService.Get<IViewDependency>().Alert("Achtung", "Datei konnte nicht geladen werden. Weitere Informationen finden Sie in der Log-Datei. Wollen Sie stattdessen eine neue Datei mit Informationen aus der Datenbank erstellen?", true, ALERTID.CHANGE_LOADTYPE, this, null);

                           return;
                        }
                        foreach (ISCPaintedViewData va in SketchDataObjekt.Dbrh.Views.OfType<ISCPaintedViewData>())
                        {
                           // These flags mark the views as loaded from a file rather than freshly
                           // started.
                           va.FirstTimePaintAfterStart = false;
                        }
                        firstPaintAfterLoad = true;
                        var Allrecords = SketchDataObjekt.GetRecordsAsList();
                        for (var i = 0; i < Allrecords.Count; i++)
                        {
                           try
                           {
                              // Each deserialised record is initialised and marked as initialised.
                              // A failure is logged for that record only, so one broken record
                              // does not stop the load.
                              Allrecords[i].InitRecord();
                              Allrecords[i].SetInitialized();
                           }
                           catch (Exception e)
                           {
                              SingletonProvider<MhErrorLogger>.Instance.Add(e);
                           }
                        }
                        // With clear false, records from the file are kept, and only DB entries
                        // whose ids are missing from the file are added.
                        LoadFromDBThread(false);
                        SketchDataObjekt.Dbrh.LoadRecordsIntoViews();
                        SketchDataObjekt.Dbrh.PopLoadType();
                        ViewName = ViewType.Grundriss.ToString();
                        OnPropertyChanged("ZoomFactor");
                        DependencyService.Get<IViewDependency>().StopBusyCircle(BUSYCIRCLEID.LOAD_OBJEKT, false);
                        DependencyService.Get<IViewDependency>().ToastMessage(null, "Objekt erfolgreich geladen", ToastDuration.Long);
                     }
                     catch (Exception e)
                     {
                        SingletonProvider<MhErrorLogger>.Instance.Add(e);
                        SketchDataObjekt.Dbrh.PopLoadType();
                        DependencyService.Get<IViewDependency>().StopBusyCircle(BUSYCIRCLEID.NONE, false);
                     }
                     finally
                     {
                        SemaphoreSlim.Release();
                        DependencyService.Get<ISCPlatformAdapter>()?.Repaint();
                        InLoad = false;
                     }
                  });
                  return;
               }
               catch (Exception e)
               {
                  SingletonProvider<MhErrorLogger>.Instance.Add(e);
                  return;
               }
            }

            try
            {
               // Reached when neither a cloud connection nor a local file exists.
               LoadFromDBThread(clear);
            }
            catch (Exception e)
            {
               SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
            finally
            {
               SemaphoreSlim.Release();
               DependencyService.Get<ISCPlatformAdapter>()?.Repaint();
               InLoad = false;
            }
         }
         catch (Exception e)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }
      }

      /// <summary>
      /// Deletes the local objekt folder (recursively) and its zip under
      /// LocalApplicationData/SketchChim. Each deletion has its own catch, so a failure of one
      /// still lets the other run.
      /// </summary>
      protected void DeleteOldFiles(string file)
      {
         try
         {
            var tmp = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim"));

            try
            {
               Directory.Delete(Path.Combine(tmp.FullName, SketchDataObjekt.Dbrh.GetPreparedObjekt().Nummer.Replace('/', '_').Replace('.', '+')), true);
            }
            catch (Exception e)
            {
               SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
            try
            {
               File.Delete(Path.Combine(tmp.FullName, SketchDataObjekt.Dbrh.GetPreparedObjekt().Nummer.Replace('/', '_').Replace('.', '+') + ".zip"));
            }
            catch (Exception e)
            {
               SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
         }
         catch (Exception e)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }
      }

      public override void LoadFromFile(string file = null)
      {
         try
         {
            // Always clears the existing records before loading.
            ReceiveFile(file, true);
         }
         catch (Exception e)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }
      }

      protected string FilePath;

      /// <summary>
      /// The list always holds exactly one DROPBOX entry for the current FilePath; Where filters
      /// nothing, since the element is a new object.
      /// </summary>
      public override List<SCFileInfo> FileInfos { get => new List<SCFileInfo>() { new SCFileInfo(FILETYPE.DROPBOX, FilePath) }.Where(item => item != null).ToList(); }

      /// <summary>
      /// Dispatches to the plan view model of the current view; any other view type yields null.
      /// </summary>
      public override ISCDrawRecord GetNearestRecord<T>(SCPoint point)
      {
         if (currentViewType == ViewType.Grundriss)
         {
            return vmg?.GetNearestRecord<T>(point);
         }
         if (currentViewType == ViewType.Aufriss)
         {
            return vma?.GetNearestRecord<T>(point);
         }
         return null;
      }

      public string AppName { get { return DependencyService.Get<ISCPlatformAdapter>().GetAppName(); } }

      public bool UsePdfPropertyField
      {
         get => usePdfPropertyField;
         // The notification is raised on every set, even when the value does not change.
         set
         {
            usePdfPropertyField = value;
            OnPropertyChanged(nameof(UsePdfPropertyField));
         }
      }

      public string CloudName { get => SketchDataObjekt.ApplicationName; }

      public Dictionary<CloudType, CloudConnectionStatus> CurrentCloudConnectionStatus
      {
         // The dictionary lives on the application-level "vm" resource. Its indexer throws
         // KeyNotFoundException for a cloud type that has no entry.
         get => ((SketchDataObjekt)Application.Current.Resources["vm"]).CurrentCloudConnectionStatus;
      }

      public void SetView(ISCViewPaintedPropBase mainWindow)
      {
         window = mainWindow;
         // Hands the adapter the dictionary built in Init; before Init has run, SpecialPaints
         // would not be set yet.
         DependencyService.Get<ISCPlatformAdapter>().SpecialPaints = SpecialPaints;
      }

      public void OnReceiveFileSuccess(string filename, object data)
      {
      }

      public async void OnReceiveFileFailure(string filename)
      {
         await Task.CompletedTask;
      }

      /// <summary>
      /// Works in two steps. While there are unsaved changes and no reminder is pending, it sets
      /// saveReminder, shows the SAVE_CHANGES alert and returns true. A later call with the
      /// reminder still pending clears UnsavedChanges and returns false. With no unsaved changes it
      /// returns false.
      /// </summary>
      public bool ObjektClosing()
      {
         try
         {
            if (UnsavedChanges)
            {
               if (!saveReminder)
               {
                  saveReminder = true;
                  DependencyService.Get<IViewDependency>().Alert("Achtung!", "Sie beenden die Bearbeitung eines Objekts. Wollen Sie dieses vorher speichern?", true, ALERTID.SAVE_CHANGES, this, null);
                  return true;
               }
               UnsavedChanges = false;
            }
         }
         catch (Exception e)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }
         return false;
      }

      public ControllerBase GetController()
      {
         return Ctrl;
      }

      public string GetRedirectUrl(CloudType ct)
      {
         // Returns the same redirect string for every cloud type.
         return "beldadex.sketchchim:/android_oauth2redirect";
      }

      /// <summary>
      /// HasInternet is set on the UI dispatcher. SaveToFileThread reads it to decide whether to
      /// upload.
      /// </summary>
      public async Task OnReconnect()
      {
         DependencyService.Get<IViewDependency>().ToastMessage(this, "Internetverbindung konnte wiederhergestellt werden.", ToastDuration.Long);
         DependencyService.Get<IViewDependency>()?.Dispatch(() =>
         {
            ((SketchDataObjekt)Application.Current.Resources["vm"]).HasInternet = true;
         });
         await Task.CompletedTask;
      }

      public async Task OnDisconnect()
      {
         DependencyService.Get<IViewDependency>().ToastMessage(this, "Es besteht keine Internetverbindung!", ToastDuration.Long);
         DependencyService.Get<IViewDependency>()?.Dispatch(() =>
         {
            ((SketchDataObjekt)Application.Current.Resources["vm"]).HasInternet = false;
         });
         await Task.CompletedTask;
      }

      /// <summary>
      /// Progress reports are ignored.
      /// </summary>
      public Task OnProgress(CloudType ct, double percent, int transferid)
      {
         return Task.CompletedTask;
      }

      /// <summary>
      /// Toasts are shown only for uploads and only for Google Drive or Dropbox; downloads and
      /// other cloud types finish silently. The transfer is looked up by the id allocated with
      /// ++TransferId.
      /// </summary>
      public Task OnFinish(CloudType ct, int transferid)
      {
         try
         {
            if (SketchDataObjekt.GetConnectedCloud().GetTransfer(transferid).Upload)
            {
               if (ct == CloudType.GOOGLE)
               {
                  DependencyService.Get<IViewDependency>().ToastMessage(null, "Google Drive-Upload erfolgreich.", ToastDuration.Long);
               }
               else if (ct == CloudType.DROPBOX)
               {
                  DependencyService.Get<IViewDependency>().ToastMessage(null, "Dropbox-Upload erfolgreich.", ToastDuration.Long);
               }
            }
         }
         catch (Exception e)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }
         return Task.CompletedTask;
      }

      public Task OnFailure(CloudType ct, int transferid)
      {
         // Uses the same upload-only rule as OnFinish, with failure messages.
         if (SketchDataObjekt.GetConnectedCloud().GetTransfer(transferid).Upload)
         {
            if (ct == CloudType.GOOGLE)
            {
               DependencyService.Get<IViewDependency>().ToastMessage(null, "Google Drive-Upload Fehler!.", ToastDuration.Long);
            }
            else if (ct == CloudType.DROPBOX)
            {
               DependencyService.Get<IViewDependency>().ToastMessage(null, "Dropbox-Upload Fehler!.", ToastDuration.Long);
            }
         }
         return Task.CompletedTask;
      }

      /// <summary>
      /// duration is not used; every toast is shown as Long.
      /// </summary>
      public Task DisplayToastAsync(string msg, int duration = 5000)
      {
         DependencyService.Get<IViewDependency>().ToastMessage(this, msg, ToastDuration.Long);
         return Task.CompletedTask;
      }

      public Task OnLogin(CloudType ct)
      {
         if (ct == CloudType.GOOGLE)
         {
            DependencyService.Get<IViewDependency>().ToastMessage(this, "Google Drive Login erfolgreich.", ToastDuration.Long);
         }
         if (ct == CloudType.DROPBOX)
         {
            DependencyService.Get<IViewDependency>().ToastMessage(this, "Dropbox Login erfolgreich!", ToastDuration.Long);
         }
         return Task.CompletedTask;
      }

      public Task OnFailedLogin(CloudType ct)
      {
         if (ct == CloudType.GOOGLE)
         {
            DependencyService.Get<IViewDependency>().ToastMessage(this, "Google Drive Login nicht erfolgreich!", ToastDuration.Long);
         }
         if (ct == CloudType.DROPBOX)
         {
            DependencyService.Get<IViewDependency>().ToastMessage(this, "Dropbox Login nicht erfolgreich!", ToastDuration.Long);
         }
         return Task.CompletedTask;
      }

      public ClientSecrets GetClientSecret(CloudType ct)
      {
         // The client-secret asset is chosen per cloud type and loaded through the platform's
         // asset loader.
         return DependencyService.Get<IAssetLoader>().GetClientSecret(SketchDataObjekt.GetClientSecretAsset(ct));
      }

      public string GetApplicationName()
      {
         return SketchDataObjekt.ApplicationName;
      }

      public CloudConnectionStatus GetCurrentCloudConnectionStatus(CloudType ct)
      {
         return CurrentCloudConnectionStatus[ct];
      }

      public void SetCurrentCloudConnectionStatus(CloudType ct, CloudConnectionStatus ccs)
      {
         CurrentCloudConnectionStatus[ct] = ccs;
      }

      public string GetUser()
      {
         // Returns null if any link in the controller chain is missing.
         return SketchDataObjekt.Controller?.DevInfo?.DbLoader?.DieserAnwender?.Name;
      }

      /// <summary>
      /// Null for every view type other than Grundriss and Aufriss, which includes the None that
      /// the ViewName setter gives for unknown names.
      /// </summary>
      private IVMViewBase activeVM => currentViewType == ViewType.Grundriss ? vmg : (currentViewType == ViewType.Aufriss ? vma : null);

      /// <summary>
      /// Looked up by type on each access, so after Reset the new instances are found without
      /// further work.
      /// </summary>
      private VMGrundriss vmg => viewVMs.OfType<VMGrundriss>().FirstOrDefault();
      private VMAufriss vma => viewVMs.OfType<VMAufriss>().FirstOrDefault();

      public bool Verknuepft
      {
         get => verknuepft;
         // Notifies only on a real change, so repeated callbacks with the same value raise no
         // events.
         set
         {
            if (value != verknuepft)
            {
               verknuepft = value;
               OnPropertyChanged(nameof(Verknuepft));
            }
         }
      }

      public bool OnlyTemplateIcons
      {
         get => onlyTemplateIcons;
         set
         {
            if (value != onlyTemplateIcons)
            {
               onlyTemplateIcons = value;
               OnPropertyChanged(nameof(OnlyTemplateIcons));
            }
         }
      }

      public SCRecords.EntityEnhanced.SCObjekt PreselectedObjekt
      {
         get
         {
            return SketchDataObjekt.Dbrh.PreselectedObjekt;
         }

         set
         {
            SketchDataObjekt.Dbrh.PreselectedObjekt = value;
         }
      }

      public SCPropertiesViewData PropView
      {
         // Created lazily per instance. PermPropView, by contrast, is backed by a static field, so
         // all VMMain instances share a single permanent panel.
         get => scpropview ?? (scpropview = new SCPropertiesViewData(PropViewId.PROPERTIES_GENERAL));
         set => scpropview = value;
      }
      public SCPropertiesViewData PermPropView
      {
         get => scpermpropview ?? (scpermpropview = new SCPropertiesViewData(PropViewId.PROPERTIES_PERMANENT));
         set => scpermpropview = value;
      }

      public ObservableCollection<SCProperty> Properties
      {
         get => PropView.Properties;
         set => PropView.Properties = value;
      }

      public ObservableCollection<SCProperty> PermProperties
      {
         get => PermPropView.Properties;
         set => PermPropView.Properties = value;
      }

      public string SelectedRecType { get => PropView?.SelectedRec?.GetMeaningfulName(); }

      public ObservableCollection<ISCVisibleMenu> Templates
      {
         get => TemplView.Templates;
         set => TemplView.Templates = value;
      }

      /// <summary>
      /// The getter reports CurrentView's type name, or "Anzeigefehler" when no view exists. The
      /// setter accepts exactly "Grundriss" or "Aufriss"; any other string selects ViewType.None.
      /// InViewChange is raised around the switch, so SetUnsavedChanges does not count a view
      /// change as an edit.
      /// </summary>
      public override String ViewName
      {
         get => CurrentView == null ? "Anzeigefehler" : CurrentView.ViewType.ToString();
         set
         {
            InViewChange = true;
            ViewType vt = ViewType.None;
            switch (value)
            {
               case "Grundriss":
                  vt = ViewType.Grundriss;
                  break;
               case "Aufriss":
                  vt = ViewType.Aufriss;
                  break;
            }
            currentViewType = vt;
            OnPropertyChanged(nameof(ViewName));
            OnPropertyChanged(nameof(ViewAufriss));
            InViewChange = false;
            SketchDataObjekt.Dbrh.Redraw = true;
            SketchDataObjekt.Dbrh.MovingNecessary = true;
         }
      }
      /// <summary>
      /// Setting false always selects Grundriss, even when the current view is None.
      /// </summary>
      public bool ViewAufriss { get => ViewName == ViewType.Aufriss.ToString(); set => ViewName = value ? ViewType.Aufriss.ToString() : ViewType.Grundriss.ToString(); }

      /// <summary>
      /// After the base switch, every record is told the new view and zoom, both property panels
      /// are cleared, and the template menu is reset to the view's submenus. Bounding boxes are
      /// marked for recalculation, and SetTemplatesBig reapplies the current icon mode to the new
      /// templates. For None, only the base switch happens.
      /// </summary>
      public override void ChangeView(ViewType vt)
      {
         try
         {
            base.ChangeView(vt);
            if (vt == ViewType.None) { return; }
            List<ISCDrawRecord> recs = SketchDataObjekt.GetRecordsAsList();
            for (int i = 0; i < recs.Count; i++)
            {
               recs[i].ViewChanged(vt, paintedView.Zoom);
            }
            PropView?.DispatchShowSelected(null);
            PermPropView?.DispatchShowSelected(null);
            VMViewBase.Selection.SelectedMenu = TemplView?.SwitchToMenu(MENUSWITCHER.SHOW_SUBMENUS, CurrentView);
            paintedView.BoundingBoxesCorrect = false;
            SketchDataObjekt.Dbrh.MovingNecessary = true;
            SketchDataObjekt.Dbrh.Redraw = true;
            SetTemplatesBig(!OnlyTemplateIcons);
         }
         catch (Exception e)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }
      }

      public Action<object> KeyAvailableAction => keyAvailableAction;

      public object ActionParam => null;

      /// <summary>
      /// Reset to 0 each time a new bounding-box thread is started.
      /// </summary>
      public static int BoundingBoxCounter { get; set; } = 0;
      private static Thread BBThread = null;
      private static Thread CCThread = null;
      /// <summary>
      /// The threads are static, so at most one bounding-box thread and one centre thread run at a
      /// time across all instances. A call made while one is alive skips that calculation instead
      /// of queuing it. The two calculations start and run independently of each other.
      /// </summary>
      public static void CalcBoundingBoxes(ISCPaintedViewData vd)
      {
         if (vd == null) { return; }
         try
         {
            if (BBThread == null || BBThread.IsAlive == false)
            {
               BoundingBoxCounter = 0;
               BBThread = new Thread(() => { vd?.CalculateBoundingBoxes(); }) { IsBackground = true };
               BBThread.Name = "CalcBoundingBoxThread" + BBThread.ManagedThreadId;
               BBThread.Start();
            }
         }
         catch (Exception e)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }

         try
         {
            if (CCThread == null || CCThread.IsAlive == false)
            {
               // AllTextDrawn is read on the new thread when it starts, not at the time of the
               // call.
               CCThread = new Thread(() => { vd?.CalculateCenters(vd.AllTextDrawn); }) { IsBackground = true };
               CCThread.Name = "CalcCenterThread" + CCThread.ManagedThreadId;
               CCThread.Start();
            }
         }
         catch (Exception e)
         {
            SingletonProvider<MhErrorLogger>.Instance.Add(e);
         }
      }

      public override void SetRecordHolder()
      {
         // Without a prepared objekt nothing changes. Otherwise the file helper gets the
         // unconverted objekt number, and CurrentView is cleared.
         if(SketchDataObjekt.Dbrh?.GetPreparedObjekt() == null){ return; }

         SketchDataObjekt.Dbrh.SetMainHolder();
         DependencyService.Get<ISCPlatformAdapter>().FileHelper.SetObjektPath(SketchDataObjekt.Dbrh.GetPreparedObjekt().Nummer);
         CurrentView = null;
      }

      public const int VM_MAIN = 9000;
      private const int checkInternetRefreshRate = 2000;
      private const int centerPointRefreshRate = 2000;
      private bool usePdfPropertyField;
      /// <summary>
      /// Set by ObjektClosing, read in SaveToFileThread's finally to close after saving, and
      /// cleared there and by Reset.
      /// </summary>
      private bool saveReminder;
      private List<Thread> threads;
      /// <summary>
      /// Static, so all instances share one save cancellation; a new SaveToFile replaces the
      /// previous token source.
      /// </summary>
      private static CancellationTokenSource cancelSaveToken = null;
      private static Thread threadToCancel = null;
      /// <summary>
      /// Static; released by either answer to the IGNORE_DB_DELETE alert.
      /// </summary>
      private static ManualResetEvent mre = new ManualResetEvent(false);
      public static ManualResetEvent BoundingBoxResetter = new ManualResetEvent(false);
      private List<IVMViewBase> viewVMs = new List<IVMViewBase>();
      private SCPropertiesViewData scpropview;
      /// <summary>
      /// Static, so the permanent property panel outlives a single VMMain and is shared by all of
      /// them.
      /// </summary>
      private static SCPropertiesViewData scpermpropview;
      public readonly static SCSeriousAction SeriousAction = new SCSeriousAction();
      /// <summary>
      /// Accumulates drag deltas between MouseDown and MouseUp; MouseUp treats a length above 10 as
      /// a real drag.
      /// </summary>
      private SCPoint movedDistance = new SCPoint(0, 0);
      private bool verknuepft = true;
      private Action<object> keyAvailableAction;
      private bool onlyTemplateIcons = true;
      /// <summary>
      /// Static and shared by every instance. It is set through SetUnsavedChanges and cleared after
      /// a successful save or on the second ObjektClosing call.
      /// </summary>
      public static bool UnsavedChanges { get; private set; } = false;
      public static void SetUnsavedChanges()
      {
         // Changes made while a view switch is running are not counted as edits.
         if (!InViewChange) { UnsavedChanges = true; }
      }

      /// <summary>
      /// Inverts the shared SeriousAction value in both directions.
      /// </summary>
      public bool NotInSeriousAction { get => !SeriousAction.GetValue(); set => SeriousAction.SetValue(!value); }

      /// <summary>
      /// Replaced by both load paths (file and database) with a new record for the prepared objekt.
      /// </summary>
      public static SCObjektRecord CurrentObjekt { get; set; } = null;
      public static bool InViewChange { get; set; } = false;
      /// <summary>
      /// Static and assigned in Init, so the menu view last created by any instance is the one
      /// every instance uses.
      /// </summary>
      public static SCMenuViewData TemplView;
   }
}
