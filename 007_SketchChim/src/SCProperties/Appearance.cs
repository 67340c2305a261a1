using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SketchChim.SCDrawables;

namespace SketchChim.SCProperties
{
    /// <summary>
    /// Says where a property shows: in the property view, as a text on the ground plan or front
    /// view, on the PDF or nowhere. A text appearance carries its position (Scp) and alignment; a
    /// property-canvas appearance names the canvas property (PropertySkiaName) it is drawn on.
    /// </summary>
    public class Appearance
    {
        /// <summary>
        /// One entry for each AppearanceEnum value, in the order of the enum.
        /// </summary>
        [JsonIgnore]
        public static readonly List<AppearanceType> APPEARANCETYPES = new List<AppearanceType>()
        {
            new AppearanceType(AppearanceEnum.ON_PROPERTYVIEW, "Eigenschaften"),
            new AppearanceType(AppearanceEnum.ON_PROPERTYVIEW_GROUNDPLAN, "Eigenschaften Grundriss"),
            new AppearanceType(AppearanceEnum.ON_PROPERTYVIEW_FRONTVIEW, "Eigenschaften Aufriss"),
            new AppearanceType(AppearanceEnum.ON_GROUNDPLAN, "Grundriss"),
            new AppearanceType(AppearanceEnum.ON_FRONTVIEW, "Aufriss"),
            new AppearanceType(AppearanceEnum.ON_OVERVIEW, "Überblick"),
            new AppearanceType(AppearanceEnum.ON_PROPSKIA_AS_TEXT, "Eigenschaftsbild als Text"),
            new AppearanceType(AppearanceEnum.ON_PROPSKIA_AS_IMAGE, "Eigenschaftsbild als Bild"),
            new AppearanceType(AppearanceEnum.ON_PROPSKIA_AS_IMAGEORTEXT, "Eigenschaftsbild als Bild oder Text"),
            new AppearanceType(AppearanceEnum.PROPSKIA_IMAGE_SIZE, "Eigenschaftsbild Größe"),
            new AppearanceType(AppearanceEnum.INVISIBLE, "Unsichtbar"),
            new AppearanceType(AppearanceEnum.INVISIBLE_FOR_GROUNDPLAN, "Unsichtbar im Grundriss"),
            new AppearanceType(AppearanceEnum.INVISIBLE_FOR_FRONTVIEW, "Unsichtbar im Aufriss"),
            new AppearanceType(AppearanceEnum.ON_PERMPROPERTYVIEW, "Immer in den Eigenschaften"),
            new AppearanceType(AppearanceEnum.ON_PERMPROPERTYVIEW_GROUNDPLAN, "Immer in den Eigenschaften Grundriss"),
            new AppearanceType(AppearanceEnum.ON_PERMPROPERTYVIEW_FRONTVIEW, "Immer in den Eigenschaften Aufriss"),
            new AppearanceType(AppearanceEnum.ON_PDF, "PDF")
        };

        [JsonProperty]
        private AppearanceEnum where;

        /// <summary>
        /// The shared APPEARANCETYPES entry of this appearance's value; setting it sets the value.
        /// </summary>
        [JsonIgnore]
        public AppearanceType Type
        {
            get => APPEARANCETYPES.FirstOrDefault(x => x.appearance == where);
            set => where = value?.appearance ?? AppearanceEnum.ON_PROPERTYVIEW;
        }

        public string Title { get; set; }

        public string PropertySkiaName { get; set; }

        public SCPoint Scp { get; set; }

        public Positioning Positioning { get; set; }

        public bool Multiline { get; set; }

        public int Order { get; set; }

        public bool ShowAlwaysInPdf { get; set; } = true;

        /// <summary>
        /// A new appearance shows in the property view.
        /// </summary>
        [JsonConstructor]
        public Appearance() : this(AppearanceEnum.ON_PROPERTYVIEW)
        {
        }

        public Appearance(AppearanceEnum where)
        {
            this.where = where;
        }

        public Appearance(AppearanceEnum where, string title) : this(where)
        {
            Title = title;
        }

        public Appearance(AppearanceEnum where, SCPoint scp, Positioning positioning) : this(where)
        {
            Scp = scp;
            Positioning = positioning;
        }

        public Appearance(AppearanceEnum where, string propertySkiaName, SCPoint scp, Positioning positioning) : this(where, scp, positioning)
        {
            PropertySkiaName = propertySkiaName;
        }
    }
}
