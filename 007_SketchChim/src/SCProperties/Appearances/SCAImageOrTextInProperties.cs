/*
 * An image appearance for a property whose Type is replaced, after the base constructor has run,
 * with the APPEARANCETYPES entry for ON_PROPSKIA_AS_IMAGEORTEXT; all other arguments pass straight
 * to the base. First throws InvalidOperationException if no entry matches.
 */
using System.Linq;

using Newtonsoft.Json;

using SketchChim.FileSync;
using SketchChim.SCDrawables;

using Xamarin.Forms;


namespace SketchChim.SCProperties.Appearances
{
    public class SCAImageOrTextInProperties : SCAImageInProperties
    {
        public SCAImageOrTextInProperties(string propertySkiaName, SCPoint position, SCFileInfo type1, SCFileInfo alternative, SCSize size,
                                          Positioning positioning, bool Resize = false) : base(propertySkiaName, position, type1, alternative, size,
                                                                                               positioning, Resize) {
            Type = Appearance.APPEARANCETYPES
                             .First(x => x.appearance.Equals(AppearanceEnum.ON_PROPSKIA_AS_IMAGEORTEXT));
        }
    }
}
