/*
 * Defines a note record placed in one chosen view. It shows either its short "Bezeichnung" label
 * or its full "Text", depending on the "Zeige ganze Notiz" flag. InitRecord creates the text
 * drawable data before the base setup runs, and Initialize wraps it in an SCCNotiz container on
 * the chosen view. Property changes switch which text element is visible and resize the container
 * to the measured bounds of the visible text.
 */
using BraneRa;
using Newtonsoft.Json;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Text;
using SketchChim.SCViewData;
using System;
using System.Collections.Generic;
using System.Linq;
using SketchChim.SCProperties;
using SKPath = SkiaSharp.SKPath;

using Xamarin.Forms;

namespace SketchChim.Records
{
    public class SCNotizRecord : SCBaseDrawRecord
    {
        /// <summary>
        /// View type given at construction, serialized so a reloaded note finds its view again
        /// through actualVP.
        /// </summary>
        [JsonProperty]
        ViewType actualVT { get; set; }


        /// <summary>
        /// Serialized text drawable data, handed to the SCCNotiz container in Initialize.
        /// </summary>
        [JsonProperty]
        private ISCTextDrawableData handler;


        /// <summary>
        /// Looks up the first view property whose type matches actualVT on every access. It is null
        /// when none matches.
        /// </summary>
        private ViewProperty actualVP
        {
            get
            {
                return this.ViewProperties.FirstOrDefault(x => x.VType == this.actualVT);
            }
        }


        /// <summary>
        /// With showText true, the "Bezeichnung" element is hidden and "Text" is shown. With false,
        /// it is the reverse. The container is then sized to whichever text is visible, so the hit
        /// area matches what is drawn.
        /// </summary>
        private void HideInvisbleText(bool showText, SCCNotiz container)
        {
            SCCText notiz = null;
            SCCText textuell = null;

            notiz = container.FindDrawables<SCCText>().FirstOrDefault(x => x.GetProp().Name.VisibleName == "Bezeichnung");
            textuell = container.FindDrawables<SCCText>().FirstOrDefault(x => x.GetProp().Name.VisibleName == "Text");

            if (showText)
            {
                notiz.GetHandler(ViewType.Auto).SetInvisible(true, INVISIBILITY_TYPE.DEFAULT);
                textuell.GetHandler(ViewType.Auto).SetInvisible(false, INVISIBILITY_TYPE.DEFAULT);
                RecalcSize(container, textuell.GetProp());
            }
            else
            {
                notiz.GetHandler(ViewType.Auto).SetInvisible(false, INVISIBILITY_TYPE.DEFAULT);
                textuell.GetHandler(ViewType.Auto).SetInvisible(true, INVISIBILITY_TYPE.DEFAULT);
                RecalcSize(container, notiz.GetProp());
            }
        }
        /// <summary>
        /// Measures the string with the TEXT paint and sets the container to its bounds. A null or
        /// empty value leaves the bounds at 0×0.
        /// </summary>
        protected void RecalcSize(SCCNotiz container, SCProperty scp)
        {
            var bounds = new SkiaSharp.SKRect(0, 0, 0, 0);

            if (!string.IsNullOrEmpty((string)scp.Value))
            {
                DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.TEXT)
                    .MeasureText((string)scp.Value, ref bounds);
            }


            container.SetSize(new SCSize(bounds.Width, bounds.Height), ViewType.Auto);
        }

        protected override void OnPropertyChanged(SCProperty prop, string propname)
        {
            try
            {


                if (propname == "Value")
                {

                    if (actualVP.GetContainer() != null)
                    {
                        SCCNotiz container = (SCCNotiz)this.actualVP?.GetContainer();

                        // While the label is the visible text, resizes to its measured bounds. An empty label gives 0×0.
                        if (prop.Name.ToString().ToUpper() == "BEZEICHNUNG" && !(bool)GetProperty("Zeige ganze Notiz").Value)
                        {

                            var bounds = new SkiaSharp.SKRect(0, 0, 0, 0);

                            if (!string.IsNullOrEmpty((string)prop.Value))
                            {
                                DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.TEXT)
                                    .MeasureText((string)prop.Value, ref bounds);
                            }


                            container.SetSize(new SCSize(bounds.Width, bounds.Height), ViewType.Auto);

                        }

                        // Toggling the flag swaps the visible element and resizes the container to
                        // the newly visible text.
                        if (prop.Name.ToString().ToUpper() == "ZEIGE GANZE NOTIZ")
                        {
                            HideInvisbleText((bool)prop.Value, container);

                        }

                        // Editing "Text" re-applies the current flag, so the container size tracks
                        // the new text only while the full note is shown.
                        if (prop.Name.ToString().ToUpper() == "TEXT")
                        {
                            HideInvisbleText((bool)GetProperty("Zeige ganze Notiz").Value, container);
                        }
                    }


                }

            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex,
                    MhLogEntry.MessageStatus.Error);
            }

            base.OnPropertyChanged(prop, propname);
        }


        protected override void Initialize()
        {
            base.Initialize();
            if (this.actualVP != null && this.actualVP.GetContainer() == null)
            {
                actualVP.SetContainer(new SCCNotiz(actualVT, handler, true) { ClickMarkerContainer = true }, this);
            }
        }

        [JsonConstructor()]
        public SCNotizRecord() : base()
        {

        }
        public SCNotizRecord(ViewType vt) : base(SCDummyNotizRecord.VIEWPROPERTIES)
        {
            this.actualVT = vt;
        }

        public override List<string> GetParentOrderGrundriss()
        {
            return new List<string> { "Gebäude" };
        }

        public override List<string> GetParentOrderAufriss()
        {
            return new List<string> { "Gebäude" };
        }

        public override string GetMeaningfulName()
        {
            return SCDummyNotizRecord.MEANINGFULNAME;
        }

        /// <summary>
        /// The handler is assigned before base.InitRecord runs, so any setup done there already has
        /// text data to use.
        /// </summary>
        public override void InitRecord()
        {
            this.handler = new SCTextDrawableData(0,
               1,
               actualVT,
               PAINT.FILL_TEXT,
               PAINT.TEXT,
               false);
            base.InitRecord();

        }


        public override void Draw(SkiaSharp.SKCanvas canvas)
        {
            base.Draw(canvas);
        }

        public override SketchChim.SCProperties.StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_NOTIZ;
        }
        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_NOTIZ;
        }

        public override SketchChim.SCProperties.StaticPropInfo GetMenuPropInfoType()
        {
            return SCDummyNotizRecord.MENUID;
        }
    }
}
