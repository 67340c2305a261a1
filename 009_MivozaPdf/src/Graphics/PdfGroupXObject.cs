using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// PdfGroupXObject - Represents group XObject dictionary.
    /// </summary>
    public class PdfGroupXObject
    {
        /// <summary>
        /// Initializes a new instance of a PdfGroupXObject class.
        /// </summary>
        internal PdfGroupXObject()
        {
            // A new group starts with only Type /Group; the S entry is left to subclasses.
            cosGroup = new PdfCosDictionaryContainer();
            cosGroup[PdfNames.Type] = PdfNames.Group;
        }

        /// <summary>
        /// Initializes a new instance of a PdfGroupXObject class.
        /// </summary>
        /// <param name="cosGroup">The PdfCosDictionary representing the group XObject.</param>
        internal PdfGroupXObject(PdfCosDictionary cosGroup)
        {
            this.cosGroup = cosGroup;
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return cosGroup; }
        }

        /// <summary>
        /// Picks the subclass by the S entry: /Transparency yields a PdfTransparencyGroup, and any
        /// other or missing S yields the base group. A dictionary without S reads as empty and goes
        /// to the base type.
        /// </summary>
        internal static PdfGroupXObject CreateInstance(PdfCosDictionary groupDict)
        {
            PdfGroupXObject group = null;
            if(groupDict.GetKeyValueAsString(PdfNames.S, "") == "/Transparency")
            {
                group = new PdfTransparencyGroup(groupDict);
            }
            else
            {
                group = new PdfGroupXObject(groupDict);
            }
            return group;
        }

        protected PdfCosDictionary cosGroup;

    }
}
