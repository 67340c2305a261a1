/*
 * Wraps a 3D lighting scheme dictionary whose Subtype name selects a Pdf3DLightingStyle. The
 * public constructor creates a plain PdfCosDictionary, unlike the other 3D classes here, which use
 * PdfCosDictionaryContainer. It then sets the style to Artwork through the setter. The internal
 * constructor wraps an existing dictionary unchanged.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a 3D lighting scheme style.
    /// </summary>
    public class Pdf3DLightingScheme
    {
        private PdfCosDictionary cosDictionary;

        /// <summary>
        /// Creates new instance of Pdf3DLightingScheme class.
        /// </summary>
        public Pdf3DLightingScheme()
        {
            cosDictionary = new PdfCosDictionary();
            // Goes through the Style setter, so a new scheme holds /Artwork under Subtype.
            Style = Pdf3DLightingStyle.Artwork;
        }

        internal Pdf3DLightingScheme(PdfCosDictionary dictionary)
        {
            this.cosDictionary = dictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return cosDictionary;
            }
            set
            {
                cosDictionary = value;
            }
        }

        /// <summary>
        /// Gets or sets lightning scheme style.
        /// </summary>
        public Pdf3DLightingStyle Style
        {
            get
            {
                Pdf3DLightingStyle style = Pdf3DLightingStyle.Artwork;

                // Twelve subtype names are recognised; any other name, like the second argument
                // /Artwork itself, reads as Artwork.
                string subtype = cosDictionary.CleanPath("/Subtype", "/Artwork");

                // Comparisons are exact string matches, so case matters: /day is not recognised
                // and reads as Artwork.
                if (subtype == "/Artwork")
                {
                    style = Pdf3DLightingStyle.Artwork;
                }
                else if (subtype == "/None")
                {
                    style = Pdf3DLightingStyle.None;
                }
                else if (subtype == "/White")
                {
                    style = Pdf3DLightingStyle.White;
                }
                else if (subtype == "/Day")
                {
                    style = Pdf3DLightingStyle.Day;
                }
                else if (subtype == "/Night")
                {
                    style = Pdf3DLightingStyle.Night;
                }
                else if (subtype == "/Hard")
                {
                    style = Pdf3DLightingStyle.Hard;
                }
                else if (subtype == "/Primary")
                {
                    style = Pdf3DLightingStyle.Primary;
                }
                else if (subtype == "/Blue")
                {
                    style = Pdf3DLightingStyle.Blue;
                }
                else if (subtype == "/Red")
                {
                    style = Pdf3DLightingStyle.Red;
                }
                else if (subtype == "/Cube")
                {
                    style = Pdf3DLightingStyle.Cube;
                }
                else if (subtype == "/CAD")
                {
                    style = Pdf3DLightingStyle.CAD;
                }
                else if (subtype == "/Headlamp")
                {
                    style = Pdf3DLightingStyle.Headlamp;
                }

                return style;
            }
            set
            {
                // The name is the enum member's name with a leading slash, for example Headlamp is
                // stored as /Headlamp and CAD as /CAD, exactly the strings the getter compares.
                cosDictionary[PdfNames.Subtype] = new PdfCosName("/" + value.ToString());
            }
        }
    }
}
