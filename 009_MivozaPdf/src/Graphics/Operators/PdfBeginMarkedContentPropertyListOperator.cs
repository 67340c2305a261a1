/*
 * Represents the marked-content operator that opens a tagged sequence with a property list,
 * written as its operands followed by the keyword. The tag and the properties are held as COS
 * objects. The setters reject null and accept only a name or a dictionary as properties. WriteTo
 * emits whichever operands are present, each followed by a space, before the base class appends
 * the keyword.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
    public class PdfBeginMarkedContentPropertyListOperator : PdfContentStreamOperator
    {
        private PdfCosName tagName;
        private PdfCosObject propertyList;
        public PdfBeginMarkedContentPropertyListOperator()
          : base(PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
        {
        }
        /// <summary>
        /// Stores both arguments as given, without the null and type checks that the setters apply.
        /// </summary>
        public PdfBeginMarkedContentPropertyListOperator(PdfCosName tag, PdfCosObject properties)
          : base(PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
        {
            tagName = tag;
            propertyList = properties;
        }
        public PdfCosName Tag
        {
            get
            {
                return tagName;
            }
            set
            {
                if (value == (PdfCosName)null)
                    throw new ArgumentNullException("Tag");
                tagName = value;
            }
        }
        public PdfCosObject Properties
        {
            get
            {
                return propertyList;
            }
            set
            {
                if (value == (PdfCosObject)null)
                    throw new ArgumentNullException("Properties");
                // Only these two COS types are accepted, so an array or a number, for example,
                // throws here.
                if (value.Type != PdfCosObjectType.Name && value.Type != PdfCosObjectType.Dictionary)
                    throw new ArgumentOutOfRangeException("Properties", "Properties must be either a COS name or a COS dictionary.");
                propertyList = value;
            }
        }
        internal override void WriteTo(Stream stream)
        {
            if (tagName != (PdfCosName)null)
            {
                PdfTokenWriter.WriteString(stream, tagName.Value);
                stream.WriteByte((byte)32);
            }
            if (propertyList != (PdfCosObject)null)
            {
                // The property object serializes itself through a new SaveContext over the same
                // stream, so its bytes land between the tag and the keyword.
                propertyList.Save(new SaveContext(0, stream, new PassThroughSecurityHandler(), false), 0L);
                stream.WriteByte((byte)32);
            }
            base.WriteTo(stream);
        }
    }
}
