using System.ComponentModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Rendering.Core.Fonts;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Builds the draw list and flushes after every recorded operation. Each override lets the base
    /// class record the operation, passes everything from variableMap onward to the tile renderer
    /// with the stored settings, then resets variableMap to firstWindow so the next operation
    /// starts a new batch.
    /// </summary>
    internal class ReferenceList : ConditionInfo
    {
        private PdfRendererSettings settings; 

        private PdfTileRenderer tileRenderer; 

        /// <summary>
        /// Both arguments are stored as given and used on every flush; neither is checked for null
        /// here.
        /// </summary>
        internal ReferenceList(PdfTileRenderer renderer, PdfRendererSettings rendererSettings)
        {
            tileRenderer = renderer;
            settings = rendererSettings;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplaceComponent(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            // The base call must come first so that its work is part of the batch being flushed.
            // Resetting afterwards keeps the next flush from sending it again.
            base.ReplaceComponent(path, state, matrix);
            tileRenderer.ProcessCommands(this.variableMap, this.settings);
            this.variableMap = this.firstWindow;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ConnectPage(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, PdfFillMode fillMode, bool flag)
        {
            base.ConnectPage(path, state, matrix, fillMode, flag);
            this.tileRenderer.ProcessCommands(this.variableMap, this.settings);
            this.variableMap = this.firstWindow;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OrderCondition(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, PdfFillMode fillMode, bool flag)
        {
            base.OrderCondition(path, state, matrix, fillMode, flag);
            this.tileRenderer.ProcessCommands(this.variableMap, this.settings);
            this.variableMap = this.firstWindow;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BatchBuildPlugin(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            base.BatchBuildPlugin(path, state, matrix);
            tileRenderer.ProcessCommands(this.variableMap, this.settings);
            this.variableMap = this.firstWindow;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ConnectDatabase()
        {
            base.ConnectDatabase();
            tileRenderer.ProcessCommands(variableMap, settings);
            variableMap = firstWindow;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ConnectCondition(GraphicShading shading, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag)
        {
            base.ConnectCondition(shading, state, matrix, flag);
            this.tileRenderer.ProcessCommands(this.variableMap, this.settings);
            this.variableMap = this.firstWindow;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplaceServer(GraphicImage image, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            base.ReplaceServer(image, state, matrix);
            tileRenderer.ProcessCommands(this.variableMap, this.settings);
            this.variableMap = this.firstWindow;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TestBitmap(GraphicImage image, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            base.TestBitmap(image, state, matrix);
            tileRenderer.ProcessCommands(this.variableMap, this.settings);
            this.variableMap = this.firstWindow;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveSolution(GraphicImage image, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            base.RemoveSolution(image, state, matrix);
            tileRenderer.ProcessCommands(this.variableMap, this.settings);
            this.variableMap = this.firstWindow;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplaceEditor(GraphicImage image, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            base.ReplaceEditor(image, state, matrix);
            tileRenderer.ProcessCommands(this.variableMap, this.settings);
            this.variableMap = this.firstWindow;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloneDevice(GraphicPattern pattern, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            base.CloneDevice(pattern, state, matrix);
            tileRenderer.ProcessCommands(this.variableMap, this.settings);
            this.variableMap = this.firstWindow;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateBuilder(GraphicPattern pattern)
        {
            base.UpdateBuilder(pattern);
            tileRenderer.ProcessCommands(variableMap, settings);
            variableMap = this.firstWindow;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolveDisk(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag)
        {
            base.ResolveDisk(path, state, matrix, flag);
            this.tileRenderer.ProcessCommands(this.variableMap, this.settings);
            this.variableMap = this.firstWindow;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterOptions(double[] color, PdfRenderingGraphicsState state)
        {
            // When the state has no UncheckNode the whole call does nothing: no operation is
            // recorded and nothing is flushed.
            if(state.SoftMask != null)
            {
                base.RegisterOptions(color, state);
                tileRenderer.ProcessCommands(this.variableMap, settings);
                this.variableMap = this.firstWindow;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowActivator(PdfRenderingGraphicsState state)
        {
            // Same rule as RegisterOptions: without an UncheckNode nothing is recorded or flushed.
            if(state.SoftMask != null)
            {
                base.ShowActivator(state);
                tileRenderer.ProcessCommands(variableMap, settings);
                variableMap = this.firstWindow;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SelectAssembly(double[] color, PdfRenderingGraphicsState state)
        {
            base.SelectAssembly(color, state);
            // Flushes only when the base call has moved variableMap away from firstWindow, so a
            // call that adds nothing never reaches the tile renderer. The casts to object make
            // this a reference comparison even if the type defines its own == operator.
            if((object)this.variableMap != (object)this.firstWindow)
            {
                tileRenderer.ProcessCommands(this.variableMap, settings);
                this.variableMap = this.firstWindow;
            }            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertStream(PdfRenderingGraphicsState state)
        {
            base.InsertStream(state);
            // Flushes only when variableMap has moved off firstWindow, as in SelectAssembly.
            if((object)variableMap != (object)this.firstWindow)
            {
                tileRenderer.ProcessCommands(variableMap, settings);
                variableMap = this.firstWindow;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckRegistry(double[] color, PdfRenderingGraphicsState state, PdfMatrix matrix, PdfTransparencyGroup transparencyGroup)
        {
            base.UncheckRegistry(color, state, matrix, transparencyGroup);
            this.tileRenderer.ProcessCommands(this.variableMap, this.settings);
            this.variableMap = this.firstWindow;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisposeDockingPane()
        {
            // Flushes every time, even when the base call added nothing, unlike SelectAssembly and
            // InsertStream.
            base.DisposeDockingPane();
            tileRenderer.ProcessCommands(variableMap, settings);
            variableMap = firstWindow;
        }

        internal override void NavigateDockingPane(PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            base.NavigateDockingPane(state, matrix);
            tileRenderer.ProcessCommands(this.variableMap, settings);
            this.variableMap = this.firstWindow;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override int ListEmulator(PdfStream stream, PdfRenderingGraphicsState state, PdfMatrix matrix, PdfMatrix formMatrix)
        {
            // The base result is held until after the flush and reset, so callers get exactly the
            // value the base call produced.
            int result = base.ListEmulator(stream, state, matrix, formMatrix);
            this.tileRenderer.ProcessCommands(this.variableMap, this.settings);
            this.variableMap = this.firstWindow;
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisconnectDrive(GlyphDisplayContext glyphContext)
        {
            base.DisconnectDrive(glyphContext);
            tileRenderer.ProcessCommands(variableMap, settings);
            variableMap = firstWindow;
        }
    }
}
