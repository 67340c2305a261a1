/*
 * Numbers the PDF/A validation failures from 0 to 49 without gaps, ordered by the object checked:
 * document, form fields, annotations, graphics state, images, XObjects, fonts, then color.
 */
namespace Mivoza.Pdf.Standards
{
    /// <summary>
    /// Defines the PDF/A validation errors.
    /// </summary>
    public enum PdfAError : int
    {
        /// <summary>
        /// InvalidPdfADocument is 0, which is also the value of an unassigned PdfAError.
        /// </summary>
        InvalidPdfADocument = 0,
        DocumentAttachmentsAreNotAllowed = 1,
        OptionalContentIsNotAllowed = 2,
        DocumentAdditionalActionsAreNotAllowed = 3,
        DocumentOpenActionTypeIsNotAllowed = 4,
        DocumentMetadataIsMissing = 5,
        DocumentAcroFormNeedAppearancesKeyIsNotAllowed = 6,
        /// <summary>
        /// Values 7 to 10 concern form fields and their widgets.
        /// </summary>
        FieldWidgetActionIsNotAllowed = 7,
        FieldWidgetAdditionalActionsAreNotAllowed = 8,
        FieldWidgetAppearanceIsMissing = 9,
        FieldAdditionalActionsAreNotAllowed = 10,
        /// <summary>
        /// Values 11 to 25 concern annotations: type, actions, visibility flags, colors and
        /// appearance streams.
        /// </summary>
        AnnotationTypeIsNotAllowed = 11,
        AnnotationAdditionalActionsAreNotAllowed = 12,
        AnnotationOpacityIsNotAllowed = 13,
        AnnotationFKeyIsMissing = 14,
        AnnotationIsNotVisible = 15,
        AnnotationIsHidden = 16,
        AnnotationIsNotPrintable = 17,
        TextAnnotationCanBeZoomed = 18,
        TextAnnotationCanBeRotated = 19,
        AnnotationColorIsNotRgb = 20,
        AnnotationInteriorColorIsNotRgb = 21,
        AnnotationNormalAppearanceIsMissing = 22,
        AnnotationAppearancesAreNotAllowed = 23,
        AnnotationAppearanceIsInvalid = 24,
        AnnotationActionTypeIsNotAllowed = 25,
        /// <summary>
        /// Values 26 to 33 concern XObject groups and extended graphics state entries.
        /// </summary>
        XObjectSoftMaskIsNotAllowed = 26,
        XObjectTransparencyGroupIsNotAllowed = 27,
        ExtendedGraphicStateSoftMaskIsNotAllowed = 28,
        ExtendedGraphicStateBlendModeIsNotAllowed = 29,
        ExtendedGraphicStateAlphaChannelIsNotAllowed = 30,
        ExtendedGraphicStateTRKeyIsNotAllowed = 31,
        ExtendedGraphicStateTR2KeyIsNotAllowed = 32,
        ExtendedGraphicStateRenderingIntentIsNotAllowed = 33,
        /// <summary>
        /// Values 34 to 37 concern image dictionary keys; 38 to 42 then cover other XObject keys.
        /// </summary>
        ImageAlternatesKeyIsNotAllowed = 34,
        ImageOPIKeyIsNotAllowed = 35,
        ImageInterpolateKeyIsNotAllowed = 36,
        ImageRenderingIntentIsNotAllowed = 37,
        XObjectOPIKeyIsNotAllowed = 38,
        XObjectSubtype2KeyIsNotAllowed = 39,
        XObjectPSKeyIsNotAllowed = 40,
        XObjectRefKeyIsNotAllowed = 41,
        PostScriptFormXObjectIsNotAllowed = 42,
        /// <summary>
        /// Values 43 to 46 concern fonts, one standard-font case and three embedding cases by font
        /// type.
        /// </summary>
        StandardPdfFontIsNotAllowed = 43,
        Type1FontIsNotEmbedded = 44,
        TrueTypeFontIsNotEmbedded = 45,
        Type0FontIsNotEmbedded = 46,
        /// <summary>
        /// Values 47 to 49 concern color: mixed RGB and CMYK, and output profiles that disagree
        /// with the content.
        /// </summary>
        RgbCmykMixIsNotAllowed = 47,
        RgbOutputProfileDoesNotMatchDocumentContent = 48,
        CmykOutputProfileDoesNotMatchDocumentContent = 49,
    }
}
