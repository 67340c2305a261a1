/*
 * Wraps a PDF dictionary of Type RichMediaDeactivation and maps its Condition name to and from the
 * deactivation condition enum. The public constructor writes Condition XD and the Type. The
 * internal constructor wraps a supplied dictionary unchanged. The property reads and writes that
 * same dictionary, which internal code gets through CosDictionary.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents the Rich Media Deactivation.
    /// </summary>
    public class PdfRichMediaDeactivation
    {
        private PdfCosDictionary cosDictionary;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the PdfRichMediaDeactivation class.
        /// </summary>
        public PdfRichMediaDeactivation()
        {
            cosDictionary = new PdfCosDictionary();
            cosDictionary[PdfNames.Condition] = PdfNames.XD;
            cosDictionary[PdfNames.Type] = PdfNames.RichMediaDeactivation;
        }

        /// <summary>
        /// Adds no defaults, so the Condition entry is whatever the supplied dictionary holds.
        /// </summary>
        internal PdfRichMediaDeactivation(PdfCosDictionary deactivationDictionary)
        {
            this.cosDictionary = deactivationDictionary;
        }

        #endregion Constructors

        #region Internal Properties

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return cosDictionary;
            }
        }

        #endregion Internal Properties

        #region Public Properties

        /// <summary>
        /// Gets or sets the condition that triggers the deactivation of Rich Media annotated object.
        /// </summary>
        public PdfRichMediaDeactivationCondition DeactivationCondition
        {
            get
            {
                PdfRichMediaDeactivationCondition result = PdfRichMediaDeactivationCondition.ExplicitDeactivation;

                // Only XD, PC and PI are recognised. Any other returned string leaves the result
                // at ExplicitDeactivation, the same condition the public constructor writes.
                string condition = cosDictionary.CleanPath("/Condition", @"/XD");

                switch (condition)
                {
                    case @"/XD":
                        result = PdfRichMediaDeactivationCondition.ExplicitDeactivation;
                        break;
                    case @"/PC":
                        result = PdfRichMediaDeactivationCondition.PageClose;
                        break;
                    case @"/PI":
                        result = PdfRichMediaDeactivationCondition.PageInvisible;
                        break;
                }

                return result;
            }
            set
            {
                // Each case writes its matching name. An undefined enum value falls through all
                // the cases and leaves Condition untouched.
                switch (value)
                {
                    case PdfRichMediaDeactivationCondition.ExplicitDeactivation:
                        cosDictionary[PdfNames.Condition] = PdfNames.XD;
                        break;
                    case PdfRichMediaDeactivationCondition.PageClose:
                        cosDictionary[PdfNames.Condition] = PdfNames.PC;
                        break;
                    case PdfRichMediaDeactivationCondition.PageInvisible:
                        cosDictionary[PdfNames.Condition] = PdfNames.PI;
                        break;
                }
            }
        }

        #endregion Public Properties
    }
}
