/*
 * Defines a photo marker record that can live in either the Grundriss or the Aufriss view. The
 * constructor picks which view property to use and stores it in the serialized actualVP.
 * Initialize then attaches a fixed 40×40 SCCFoto image container to that view once. The file path
 * is exposed from the "Pfad" property for serialization.
 */
using BraneRa;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Images;
using System.Collections.Generic;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SKPath = SkiaSharp.SKPath;

namespace SketchChim.Records
{
    public class SCFotoRecord : SCBaseDBRecord
    {
        /// <summary>
        /// Serialized so a reloaded record keeps the view it was placed in. Initialize uses it to
        /// attach the image container.
        /// </summary>
        [JsonProperty]
        private ViewProperty actualVP { get; set; }

        /// <summary>
        /// Serialized under this name and read live from the "Pfad" property. It is null when that
        /// property is absent.
        /// </summary>
        [JsonProperty(PropertyName = "PathPlusFile")]
        public string PathPlusFile => (string)GetProperty("Pfad")?.Value;

        protected override void Initialize()
        {
            base.Initialize();

            if (actualVP != null && actualVP.GetContainer() == null)
            {

                SCImageDrawableData handler = new SCImageDrawableData(this.Id,
                    new SCFileInfo(FILETYPE.FROMRESOURCES, "Foto.png"),
                    40,
                    40,
                    actualVP.VType,
                    CLICKTYPE.All,
                    null,
                    null,
                    null,
                    PAINT.FOTO_BORDER);

                actualVP.SetContainer(new SketchChim.SCDrawables.Images.SCCFoto(actualVP.VType, handler), this);


            }
        }


        [JsonConstructor()]
        public SCFotoRecord() : base()
        {

        }

        /// <summary>
        /// Uses the Grundriss or Aufriss view property only when the requested type matches and
        /// that view exists. Otherwise actualVP stays null and Initialize creates no container.
        /// </summary>
        public SCFotoRecord(ViewType vt) : base(SCDummyFotoRecord.VIEWPROPERTIES)
        {
            if (vt == ViewType.Grundriss && this.GrundrissVP != null)
                this.actualVP = this.GrundrissVP;
            else if (vt == ViewType.Aufriss && this.AufrissVP != null)
                this.actualVP = this.AufrissVP;
        }

        public override List<string> GetParentOrderGrundriss()
        {
            return new List<string>() { "Gebäude" };
        }

        public override List<string> GetParentOrderAufriss()
        {
            return new List<string>() { "Gebäude" };
        }

        public override SCProperties.StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_FOTO;
        }

        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_FOTO;
        }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return SCDummyFotoRecord.MENUID;
        }

        public override string GetMeaningfulName()
        {
            return SCDummyFotoRecord.MEANINGFULNAME;
        }

        public override string GetMeaningfulArtikel()
        {
            return ("das");
        }
    }
}
