/*
 * Wraps a RichMedia annotation dictionary together with typed objects for its RichMediaSettings
 * and RichMediaContent entries, plus an optional placeholder form stored under MK /I. The public
 * setters edit these objects in place. FlashPayload creates the first asset and wires it into the
 * first configuration's first instance; FlashFile then renames that asset, so FlashPayload must be
 * set first. The appearance is either generated from the placeholder or, when one was loaded with
 * the dictionary, kept and only given a new rotation matrix. Assigning a different Placeholder
 * switches to the generated mode.
 */
namespace Mivoza.Pdf.Annotations;

using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;



/// <summary>
/// Represents the RichMedia annotation.
/// </summary>
public class PdfRichMediaAnnotation : PdfAnnotation
{
    private PdfRichMediaSettings settings;
    private PdfRichMediaContent richMediaContent;
    /// <summary>
    /// The form stored under MK /I; it is drawn into the normal appearance while
    /// isStandardAppearance is true.
    /// </summary>
    private PdfFormXObject placeholder;

    #region ==================================================== Constructors ====================================================

    /// <summary>
    /// Construct RichMedia annotation.
    /// </summary>
    public PdfRichMediaAnnotation() : base()
    {
        AnnotationDictionary[PdfNames.Subtype] = PdfNames.RichMedia;

        annotationType = PdfAnnotationType.RichMedia;

        // A new annotation starts with both a content object and a settings object, each linked
        // into the dictionary through its CosDictionary.
        richMediaContent = new PdfRichMediaContent();
        AnnotationDictionary[PdfNames.RichMediaContent] = richMediaContent.CosDictionary;

        settings = new();
        AnnotationDictionary[PdfNames.RichMediaSettings] = settings.CosDictionary;
    }//PdfRichMediaAnnotation()


    internal PdfRichMediaAnnotation(PdfCosDictionary annotationDictionary) : base(annotationDictionary)
    {
        annotationType = PdfAnnotationType.RichMedia;

        // After loading, settings are always present, created if the entry is missing. Content
        // stays null when its entry is absent, which is why the properties below test
        // richMediaContent for null.
        var richMediaSettings = AnnotationDictionary[PdfNames.RichMediaSettings] as PdfCosDictionary;
        if (richMediaSettings != null)
        {
            settings = new PdfRichMediaSettings(richMediaSettings);
        }
        else
        {
            settings = new();
            AnnotationDictionary[PdfNames.RichMediaSettings] = settings.CosDictionary;
        }


        var richMediaContentDictionary= AnnotationDictionary[PdfNames.RichMediaContent] as PdfCosDictionary;
        if (richMediaContentDictionary != null)
        {
            richMediaContent = new PdfRichMediaContent(richMediaContentDictionary);
        }

        // A placeholder is read only from an /I stream inside an MK dictionary; any other shape
        // leaves it null.
        var pdfCosDictionary = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
        if (pdfCosDictionary != null)
        {
            var pdfCosStream = pdfCosDictionary[PdfNames.I] as PdfCosStream;

            if(pdfCosStream != null)
            {
                placeholder = new PdfFormXObject(pdfCosStream);
            }
        }

        // A loaded appearance is kept as it is; CreateAppearance then only updates its matrix instead
        // of redrawing it.
        if(appearance != null)
        {
            isStandardAppearance = false;
        }
    }//PdfRichMediaAnnotation()

    #endregion

    #region ==================================================== Properties ==================================================

    /// <summary>
    /// Get or set the RichMedia Settings for this annotation.
    /// </summary>
    public PdfRichMediaSettings Settings
    {
        get
        {
            return settings;
        }
        internal set
        {
            settings = value;
            // A null value stores null under RichMediaSettings.
            AnnotationDictionary[PdfNames.RichMediaSettings] = settings?.CosDictionary;
        }
    }//Settings


    /// <summary>
    /// Get RichMedia content.
    /// </summary>
    public PdfRichMediaContent RichMediaContent
    {
        get
        {
            return richMediaContent;
        }
        internal set
        {
            // Only the field changes; the RichMediaContent entry in AnnotationDictionary is not
            // written here, unlike the Settings setter.
            richMediaContent = value;
        }
    }//RichMediaContent


    /// <summary>
    /// Gets or sets the flash playable content.
    /// </summary>
    public byte[] FlashPayload
    {
        get
        {
            // Only asset 0 is read. Null is returned when the content, the assets or the first
            // asset's embedded files are missing.
            byte[] data = null;

            if (richMediaContent != null)
            {
                if (richMediaContent.Assets != null)
                {
                    if (richMediaContent.Assets.Count > 0)
                    {
                        if (richMediaContent.Assets[0].FileSpec.EmbeddedFiles != null)
                        {
                            data = richMediaContent.Assets[0].FileSpec.EmbeddedFiles.EmbeddedFile.Data;
                        }
                    }
                }
            }

            return data;
        }
        set
        {
            if (value == null)
            {
                throw new ArgumentNullException("FlashPayload", "FlashPayload data cannot be null.");
            }

            // Content is created and linked if it is absent, for example after loading a
            // dictionary that has no RichMediaContent entry.
            if (richMediaContent == null)
            {
                richMediaContent = new PdfRichMediaContent();
                AnnotationDictionary[PdfNames.RichMediaContent] = richMediaContent.CosDictionary;
            }

            PdfRichMediaAsset asset = new("FlashData", value);
            // A missing or empty collection is replaced by a new one holding the asset. Otherwise
            // asset 0 is replaced and any other assets stay.
            if (richMediaContent.Assets == null || richMediaContent.Assets.Count == 0)
            {
                richMediaContent.Assets = new PdfRichMediaAssetCollection();
                richMediaContent.Assets.Add(asset);
            }
            else
            {
                richMediaContent.Assets[0] = new PdfRichMediaAsset("FlashData", value);
            }

            // Each call appends one configuration, adds one instance to the first configuration,
            // and points the first instance of the first configuration at asset 0. Repeated calls
            // therefore make these lists grow.
            richMediaContent.Configurations.Add(new PdfRichMediaConfiguration());
            richMediaContent.Configurations[0].Instances.Add(new PdfRichMediaInstance());
            richMediaContent.Configurations[0].Instances[0].Asset = richMediaContent.Assets[0];
        }
    }//FlashPayload


    /// <summary>
    /// Gets or sets how annotation will be activated.
    /// </summary>
    public PdfRichMediaActivationCondition ActivationCondition
    {
        get
        {
            // ExplicitActivation is returned when settings or their MediaActivation are null.
            var activationCondition = PdfRichMediaActivationCondition.ExplicitActivation;
            if (settings != null)
            {
                if (settings.MediaActivation != null)
                {
                    activationCondition = settings.MediaActivation.ActivationCondition;
                }
            }

            return activationCondition;
        }
        set
        {
            // Settings are created on demand, and the condition is then written through
            // MediaActivation.
            if (settings == null)
            {
                settings = new();
                AnnotationDictionary[PdfNames.RichMediaSettings] = settings.CosDictionary;
            }

            settings.MediaActivation.ActivationCondition = value;
        }
    }//ActivationCondition


    /// <summary>
    /// Gets or sets how annotation will be deactivated.
    /// </summary>
    public PdfRichMediaDeactivationCondition DeactivationCondition
    {
        get
        {
            // Falls back to ExplicitDeactivation only when settings is null.
            var deactivationCondition = PdfRichMediaDeactivationCondition.ExplicitDeactivation;
            if (settings != null)
            {
                deactivationCondition = settings.MediaDeactivation.DeactivationCondition;
            }

            return deactivationCondition;
        }
        set
        {
            if (settings == null)
            {
                settings = new();
                AnnotationDictionary[PdfNames.RichMediaSettings] = settings.CosDictionary;
            }

            settings.MediaDeactivation.DeactivationCondition = value;
        }
    }//DeactivationCondition


    /// <summary>
    /// Get or set the placeholder image to draw when the annotation is inactive.
    /// </summary>
    public PdfFormXObject Placeholder
    {
        get
        {
            return placeholder;
        }
        set
        {
            // Assigning the same object again does nothing, so the appearance is not rebuilt.
            if (placeholder != value)
            {
                placeholder = value;
                if (placeholder != null)
                {
                    PdfCosDictionary appearanceWrapper = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
                    if (appearanceWrapper == null)
                    {
                        appearanceWrapper = new PdfCosDictionary();
                        AnnotationDictionary[PdfNames.MK] = appearanceWrapper;
                    }

                    appearanceWrapper[PdfNames.I] = placeholder.ContentStreamContainer;
                }
                else
                {
                    // MK is set to null if clearing /I leaves it with no entries.
                    if (AnnotationDictionary[PdfNames.MK] is PdfCosDictionary appearanceWrapper)
                    {
                        appearanceWrapper[PdfNames.I] = null;

                        if (appearanceWrapper.Count == 0)
                        {
                            AnnotationDictionary[PdfNames.MK] = null;
                        }
                    }
                }
                // Any change of placeholder switches to the generated appearance, so the next line
                // replaces a loaded appearance.
                isStandardAppearance = true;
                CreateAppearance();
            }
        }
    }//Placeholder

    #endregion

    #region ======================================================= Methods ==================================================

    internal override void CreateAppearance()
    {
        if (isStandardAppearance)
        {
            // In generated mode the placeholder form is stretched over the w x h box; for example,
            // a 50x50 form drawn into a 200x100 rectangle is scaled 4 across and 2 down.
            if (placeholder != null)
            {
                double w = 0, h = 0;
                // The size comes from AnnotationRectangle first, then from VisualRectangle. With
                // neither, a 0x0 appearance is built.
                if (AnnotationRectangle != null)
                {
                    w = AnnotationRectangle.Width;
                    h = AnnotationRectangle.Height;
                }
                else if (VisualRectangle != null)
                {
                    w = VisualRectangle.Width;
                    h = VisualRectangle.Height;
                }

                PdfAnnotationAppearance app = new PdfAnnotationAppearance(w, h);
                app.Graphics.DrawFormXObject(placeholder, 0, 0, app.Width, app.Height);

                NormalAppearance = app;
            }
            else
            {
                // Without a placeholder, the normal appearance is cleared.
                NormalAppearance = null;
            }
        }
        else
        {
            // In loaded mode the content is kept and only its Matrix is replaced with the rotation
            // matrix.
            PdfCosArray matrix = GetRotationMatrix();

            appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
        }
    }//CreateAppearance()

    #endregion

    #region ==================================================== Properties ==================================================

    /// <summary>
    /// Gets or set flash file name.
    /// </summary>
    public string FlashFile
    {
        get
        {
            // An empty string, not null, is returned when asset 0 with embedded files does not
            // exist.
            string flashName = "";

            if (richMediaContent != null)
            {
                if (richMediaContent.Assets != null && richMediaContent.Assets.Count > 0)
                {
                    if (richMediaContent.Assets[0].FileSpec != null)
                    {
                        if (richMediaContent.Assets[0].FileSpec.EmbeddedFiles != null)
                        {
                            flashName = richMediaContent.Assets[0].FileSpec.FileName;
                        }
                    }
                }
            }

            return flashName;
        }
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                // An empty string also raises ArgumentNullException.
                throw new ArgumentNullException("FlashFile", "FlashFile cannot be null or empty.");
            }

            // The name is stored on asset 0, which the FlashPayload setter creates.
            if (richMediaContent == null || richMediaContent.Assets == null || richMediaContent.Assets.Count == 0)
            {
                throw new InvalidOperationException("FlashFile requires a flash asset; set FlashPayload first.");
            }

            // The file name and the asset name are given the same value.
            richMediaContent.Assets[0].FileSpec.FileName = value;
            richMediaContent.Assets[0].AssetName = value;
        }
    }//FlashFile

    #endregion
}//PdfRichMediaAnnotation
