/*
 * Defines a stairs record drawn in the Grundriss view as an image sized by its "Breite" and "Höhe"
 * properties. Initialize creates the image data and an SCCGStiege container once.
 * OnPropertyChanged keeps the container in step with either dimension and flags the image as
 * changed. When the record is created from a template, it takes its "Gebäude" value from the
 * outline record's "Bezeichnung".
 */
using BraneRa;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Images;
using SketchChim.SCDrawables.Text;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SCProperty = SketchChim.SCProperties.SCProperty;
using SKPath = SkiaSharp.SKPath;
using System;
using System.Collections.Generic;

using Xamarin.Forms;

namespace SketchChim.Records
{
    public class SCStiegeRecord : SCBaseDrawRecord
    {
        /// <summary>
        /// Image data shared with the container. It is set only when Initialize builds the
        /// container, and resizing flags it through ImageChanged.
        /// </summary>
        protected SCImageDrawableData handler;


        [JsonConstructor()]
        public SCStiegeRecord() : base()
        {

        }
        public SCStiegeRecord(bool fromFile) : base(SCDummyStiegeRecord.VIEWPROPERTIES)
        {

        }

        protected override void Initialize()
        {
            base.Initialize();

            if (GrundrissVP != null && GrundrissVP.GetContainer() == null)
            {

                var pathfinfo = new SCFileInfo(FILETYPE.FROMRESOURCES, "Stairs.png");

                // Each size property is truncated to a whole number by the double cast, so a
                // "Höhe" of 30.9 gives 30.
                handler = new SCImageDrawableData(this.Id,
                    pathfinfo,
                    (float)(int)(float)GetProperty("Breite").Value,
                    (float)(int)(float)GetProperty("Höhe").Value,
                    ViewType.Grundriss,
                    CLICKTYPE.All,
                    null,
                    null,
                    PAINT.TRANSPARENT_FILL,
                    PAINT.DACHLUKE_BORDER_GRUNDRISS);

                GrundrissVP.SetContainer(new SCCGStiege(ViewType.Grundriss, handler, false), this);
            }
        }

        /// <summary>
        /// Reacts only to "Value" changes, and names are compared in upper case. A width change
        /// keeps the current container height, and a height change keeps the current width.
        /// Exceptions are logged, and the base handler still runs.
        /// </summary>
        protected override void OnPropertyChanged(SCProperty prop, string propname)
        {
            try
            {
                if (propname == "Value")
                {

                    if (GrundrissVP.GetContainer() != null)
                    {
                        var gstiegecour = (SCCGStiege)this.GrundrissVP.GetContainer();

                        if (prop.Name.ToString().ToUpper() == "BREITE")
                        {
                            gstiegecour.SetSize(new SCSize((float)(int)(float)GetProperty("Breite").Value, this.GrundrissVP.GetContainer().GetSize().Height), ViewType.Auto);
                            this.handler.ImageChanged = true;
                        }


                        if (prop.Name.ToString().ToUpper() == "HÖHE")
                        {
                            gstiegecour.SetSize(new SCSize(this.GrundrissVP.GetContainer().GetSize().Width, (float)(int)(float)GetProperty("Höhe").Value), ViewType.Auto);
                            this.handler.ImageChanged = true;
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

        /// <summary>
        /// Base creation runs first so the properties exist. The "Gebäude" property is then set
        /// from the outline record's "Bezeichnung", which links the stairs to that building.
        /// </summary>
        public override void CreateFromTemplate(SCDrawables.SCPoint scp, ISCDrawRecord umriss, ISCPaintedViewData pvd, List<SCProperty> templateProps)
        {
            base.CreateFromTemplate(scp, umriss, pvd, templateProps);
            GetProperty("Gebäude").Value = umriss.GetProperty("Bezeichnung").Value;
        }


        public override List<string> GetParentOrderGrundriss()
        {
            return new List<string>() { "Gebäude" };
        }


        public override SCProperties.StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_STIEGE;
        }

        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_STIEGE;
        }
        public override string GetMeaningfulName()
        {
            return SCDummyStiegeRecord.MEANINGFULNAME;
        }

        public override SCProperties.StaticPropInfo GetMenuPropInfoType()
        {
            return SCDummyStiegeRecord.MENUID;
        }
    }
}
