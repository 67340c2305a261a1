/*
 * Describes an appearance that shows a property as an image. The constructor tags the base
 * Appearance with ON_PROPSKIA_AS_IMAGE and stores a primary and an alternative image source, a
 * size and a fill flag, and the getters return them unchanged. The private fields carry
 * JsonProperty so Newtonsoft writes and reads them although they are private.
 */
using SketchChim.FileSync;
using SketchChim.SCDrawables;

namespace SketchChim.SCProperties.Appearances
{
    public class SCAImageInProperties : Appearance, ISCAImageInProperties
    {


        /// <summary>
        /// Either image source may be null; nothing here checks them or chooses between them.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute] private SCFileInfo ImageFrom = null;
        [Newtonsoft.Json.JsonPropertyAttribute] private SCFileInfo ImageFromAlternative = null;

        [Newtonsoft.Json.JsonPropertyAttribute] private SCSize size = null;

        /// <summary>
        /// Set from the constructor's Resize argument and reported by FillsSpace.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute] private bool FillSpace = false;

        public static string INVISIBLE = "INVISIBLE";

        /// <summary>
        /// Used by Newtonsoft on load. It leaves all four fields at null or false until the
        /// serialized values are assigned.
        /// </summary>
        [Newtonsoft.Json.JsonConstructorAttribute]
        public SCAImageInProperties()
        {
            
        }

        public SCAImageInProperties(string propertySkiaName, SCPoint position, SCFileInfo type1, SCFileInfo alternative, SCSize size, Positioning positioning = null, bool Resize = false): base(AppearanceEnum.ON_PROPSKIA_AS_IMAGE, propertySkiaName, position, positioning)
        {
            this.FillSpace = Resize;
            this.ImageFrom = type1;
            this.ImageFromAlternative = alternative;
           
            this.size = size;
        }

        public SCFileInfo GetAlternativeFrom()
        {
            return ImageFromAlternative;
        }

        public bool FillsSpace()
        {
            return FillSpace;
        }

        public SCFileInfo GetFrom()
        {
            return ImageFrom;
        }

        public SCSize GetSize()
        {
            return size;
        }

        /// <summary>
        /// Scp is declared on Appearance; this getter only exposes it.
        /// </summary>
        public SCPoint GetStandardPos()
        {
            return Scp;
        }
    }
}
