/*
 * Wraps a PDF dictionary of Type RichMediaActivation and exposes its Condition entry and an
 * optional configuration through typed properties. The public constructor builds a new dictionary
 * with Condition XA and a Presentation subdictionary whose four flags are false and whose Style is
 * Embedded. The internal constructor wraps an existing dictionary as it is. Each setter writes
 * straight into that one dictionary, and internal code reaches it through CosDictionary.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents the Rich Media Activation.
    /// </summary>
    public class PdfRichMediaActivation
    {
        /// <summary>
        /// The dictionary that every property reads and writes, and the object that CosDictionary
        /// hands out.
        /// </summary>
        private PdfCosDictionary cosDictionary;
        /// <summary>
        /// Holds only what was last assigned through Configuration. Neither constructor fills it,
        /// so for a wrapped dictionary it stays null even if that dictionary has a Configuration
        /// entry.
        /// </summary>
        private PdfRichMediaConfiguration configuration;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the PdfRichMediaActivation class.
        /// </summary>
        public PdfRichMediaActivation()
        {
            PdfCosDictionary presentation = new PdfCosDictionary();
            presentation[PdfNames.NavigationPane] = PdfCosBoolean.False;
            presentation[PdfNames.PassContextClick] = PdfCosBoolean.False;
            presentation[PdfNames.Toolbar] = PdfCosBoolean.False;
            presentation[PdfNames.Transparent] = PdfCosBoolean.False;
            presentation[PdfNames.Style] = PdfNames.Embedded;

            cosDictionary = new PdfCosDictionary();
            cosDictionary[PdfNames.Condition] = PdfNames.XA;
            cosDictionary[PdfNames.Presentation] = presentation;
            cosDictionary[PdfNames.Type] = PdfNames.RichMediaActivation;
        }

        /// <summary>
        /// Adds no defaults and checks no Type, so Condition and Presentation are only what the
        /// supplied dictionary already holds.
        /// </summary>
        internal PdfRichMediaActivation(PdfCosDictionary activationDictionary)
        {
            this.cosDictionary = activationDictionary;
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
        /// Gets or sets the condition that triggers the activation of Rich Media annotated object.
        /// </summary>
        public PdfRichMediaActivationCondition ActivationCondition
        {
            get
            {
                PdfRichMediaActivationCondition result = PdfRichMediaActivationCondition.ExplicitActivation;

                // The returned string is matched against three names. Any other string keeps the
                // ExplicitActivation value set above.
                string condition = cosDictionary.CleanPath("/Condition", @"/XA");

                switch (condition)
                {
                    case @"/XA":
                        result = PdfRichMediaActivationCondition.ExplicitActivation;
                        break;
                    case @"/PO":
                        result = PdfRichMediaActivationCondition.PageOpen;
                        break;
                    case @"/PV":
                        result = PdfRichMediaActivationCondition.PageVisible;
                        break;
                }

                return result;
            }
            set
            {
                // An enum value outside the three cases matches none of them and leaves the
                // existing Condition entry unchanged.
                switch (value)
                {
                    case PdfRichMediaActivationCondition.ExplicitActivation:
                        cosDictionary[PdfNames.Condition] = PdfNames.XA;
                        break;
                    case PdfRichMediaActivationCondition.PageOpen:
                        cosDictionary[PdfNames.Condition] = PdfNames.PO;
                        break;
                    case PdfRichMediaActivationCondition.PageVisible:
                        cosDictionary[PdfNames.Condition] = PdfNames.PV;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets an optional RichMediaConfiguration that specifies a specific configuration to be used when the presentation is activated. If not specified, then the RichMediaConfiguration is used.
        /// </summary>
        public PdfRichMediaConfiguration Configuration
        {
            get
            {
                return configuration;
            }
            set
            {
                // The field and the dictionary entry are set together. Assigning null writes null
                // under Configuration and makes the getter return null.
                configuration = value;
                cosDictionary[PdfNames.Configuration] = configuration != null ? configuration.CosDictionary : null;
            }
        }

        #endregion Public Properties
    }
}
