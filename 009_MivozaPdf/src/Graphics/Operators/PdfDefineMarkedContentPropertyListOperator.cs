/*
 * Represents the marked-content point operator that pairs a tag with a property list, serialized
 * as the tag, then the properties, then the keyword, with a space after each operand. It works
 * like the begin-sequence variant, except that it marks a single point and opens no sequence that
 * needs a matching end operator.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
    public class PdfDefineMarkedContentPropertyListOperator : PdfContentStreamOperator
    {
        private PdfCosName tagName;
        private PdfCosObject propertyList;
        public PdfDefineMarkedContentPropertyListOperator()
          : base(PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
        {
        }
        /// <summary>
        /// Takes the arguments as they are, so a properties object that is neither a name nor a
        /// dictionary passes here even though the setter would reject it.
        /// </summary>
        public PdfDefineMarkedContentPropertyListOperator(PdfCosName tag, PdfCosObject properties)
          : base(PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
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
                // The type check comes after the null test, because reading Type on a null value
                // would throw before the intended ArgumentNullException could be raised.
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
                // Written only when present. The tag is handled separately, so either operand can
                // appear without the other.
                propertyList.Save(new SaveContext(0, stream, new PassThroughSecurityHandler(), false), 0L);
                stream.WriteByte((byte)32);
            }
            base.WriteTo(stream);
        }
    }
}
