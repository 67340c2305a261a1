/*
 * Defines a roof hatch record shown in the Grundriss view as an image whose size follows its
 * "Breite" and "Höhe" properties. Initialize builds the image data and an SCCGDachluke container
 * once. OnPropertyChanged later resizes that container when either dimension changes and marks the
 * image as changed. Errors during resizing are logged, and the base change handling always runs
 * afterward.
 */
using BraneRa;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Images;
using System;
using System.Collections.Generic;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SKPath = SkiaSharp.SKPath;

namespace SketchChim.Records
{
    public class SCDachlukeRecord : SCBaseDrawRecord
    {
        /// <summary>
        /// Image data shared with the container. OnPropertyChanged sets its ImageChanged flag after
        /// each resize.
        /// </summary>
        private SCImageDrawableData handler;

        protected override void Initialize()
        {
            base.Initialize();

            if (GrundrissVP != null && GrundrissVP.GetContainer() == null)
            {

                // The double cast truncates each size property to a whole number, so a "Breite" of
                // 12.7 becomes 12.
                handler = new SCImageDrawableData(this.Id,
                    new SCFileInfo(FILETYPE.FROMRESOURCES, "Roof Entry.png"),
                    (float)(int)(float)GetProperty("Breite").Value,
                    (float)(int)(float)GetProperty("Höhe").Value,
                    ViewType.Grundriss,
                    CLICKTYPE.All,
                    null,
                    null,
                    PAINT.TRANSPARENT_FILL,
                    PAINT.DACHLUKE_BORDER_GRUNDRISS);

                GrundrissVP.SetContainer(new SCCGDachluke(ViewType.Grundriss, handler, true), this);
            }


        }

        /// <summary>
        /// Only "Value" changes matter here. A width change keeps the container's current height,
        /// and a height change keeps its current width. Names are compared in upper case, so
        /// "Breite" and "BREITE" both match.
        /// </summary>
        protected override void OnPropertyChanged(SCProperty prop, string propname)
        {
            try
            {
                if (propname == "Value")
                {

                    if (GrundrissVP.GetContainer() != null)
                    {
                        var gdachlukecour = (SCCGDachluke)this.GrundrissVP.GetContainer();

                        if (prop.Name.ToString().ToUpper() == "BREITE")
                        {
                            gdachlukecour.SetSize(new SCSize((float)(int)(float)GetProperty("Breite").Value, this.GrundrissVP.GetContainer().GetSize().Height), ViewType.Auto);
                            this.handler.ImageChanged = true;
                        }


                        if (prop.Name.ToString().ToUpper() == "HÖHE")
                        {
                            gdachlukecour.SetSize(new SCSize(this.GrundrissVP.GetContainer().GetSize().Width, (float)(int)(float)GetProperty("Höhe").Value), ViewType.Auto);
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
            // This runs even when the resize above threw, so base change handling is never
            // skipped.
            base.OnPropertyChanged(prop, propname);
        }

        [JsonConstructor]
        public SCDachlukeRecord() : base()
        {

        }
        public SCDachlukeRecord(bool fromFile) : base(SCDummyDachlukeRecord.VIEWPROPERTIES)
        {

        }

        public override List<string> GetParentOrderGrundriss()
        {
            return new List<string>() { "Gebäude" };
        }

        public override SCProperties.StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_DACHLUKE;
        }
        public override SCProperties.StaticPropInfo GetMenuPropInfoType()
        {
            return SCDummyDachlukeRecord.MENUID;
        }

        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_DACHLUKE;
        }

        public override string GetMeaningfulName()
        {
            return SCDummyDachlukeRecord.MEANINGFULNAME;
        }

    }
}
