/*
 * Represents a Screen annotation whose /A entry is a rendition action. That action holds a media
 * rendition, a media clip and an embedded file with the movie data. The movie properties read and
 * write those nested objects. When no action was loaded, the properties return fixed defaults and
 * their setters change nothing. A placeholder form stored under /MK /I is drawn to fill the normal
 * appearance. The isStandardAppearance flag decides whether CreateAppearance redraws the
 * appearance or only refreshes the Matrix of an appearance loaded from the file.
 */
using System;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Annotations
{
    public class PdfScreenAnnotation : PdfAnnotation
    {
        /// <summary>
        /// Null only when a loaded annotation has no /A dictionary; every media property checks it
        /// first.
        /// </summary>
        private RenditionAction renditionAction;

        /// <summary>
        /// Mirrors the stream under /MK /I; the Placeholder setter keeps the two in step.
        /// </summary>
        private PdfFormXObject placeholderForm;

        public PdfScreenAnnotation() 
        {
            AnnotationDictionary[PdfNames.Subtype] = PdfNames.Screen;

            annotationType = PdfAnnotationType.Screen;

            // The whole rendition chain is created up front, so the media properties can follow it
            // without null checks below the action.
            renditionAction = new RenditionAction();
            renditionAction.ScreenAnnotation = this;

            renditionAction.Rendition = new MediaRendition();
            renditionAction.Rendition.MediaClip = new MediaClipData();
            renditionAction.Rendition.MediaClip.Data = new FileSpecification();
            renditionAction.Rendition.MediaClip.Data.EmbeddedFiles = new PdfFileSpecification();
            renditionAction.Rendition.MediaClip.Data.EmbeddedFiles.EmbeddedFile = new PdfEmbeddedFile();

            // The action's dictionary is stored in /A so that it is written with the annotation.
            AnnotationDictionary[PdfNames.A] = renditionAction.CosAction;
        }

        internal PdfScreenAnnotation(PdfCosDictionary dictionary) : base(dictionary)
        {
            // A missing or non-dictionary /A leaves renditionAction null. The movie getters then
            // return null, false, -1 or an empty string, and their setters do nothing.
            PdfCosDictionary actionDictionary = dictionary[PdfNames.A] as PdfCosDictionary;

            if (actionDictionary != null)
            {
                renditionAction = new RenditionAction(actionDictionary);

                renditionAction.ScreenAnnotation = this;
            }

            PdfCosDictionary characteristics = dictionary[PdfNames.MK] as PdfCosDictionary;

            if (characteristics != null)
            {
                // An icon stream under /MK /I becomes the placeholder form, so a loaded
                // placeholder can be read back and redrawn.
                PdfCosStream iconStream = characteristics[PdfNames.I] as PdfCosStream;

                if (iconStream != null)
                {

                    placeholderForm = new PdfFormXObject(iconStream);
                }
            }

            // An appearance already present in the file is kept. CreateAppearance then only updates
            // its Matrix and does not redraw it.
            if (appearance != null)
            {
                isStandardAppearance = false;
            }
        }

        public string Title
        {

            get { return AnnotationDictionary.CleanPath("/T", ""); }
            set
            {
                // Assigning null removes /T instead of storing an empty string.
                if (value != null)
                {
                    AnnotationDictionary[PdfNames.T] = new PdfCosString(value);
                }
                else
                {
                    AnnotationDictionary[PdfNames.T] = null;
                }
            }

        }

        public byte[] MoviePayload
        {

            get
            {
                byte[] payload = null;

                if (renditionAction != null)
                {
                    payload = renditionAction.Rendition.MediaClip.Data.EmbeddedFiles.EmbeddedFile.Data;
                }

                return payload;
            }
            set
            {
                // Null is refused even when there is no rendition action to receive the data.
                if (value == null)
                {
                    throw new ArgumentNullException("MoviePayload", "MoviePayload cannot be null.");
                }

                if (renditionAction != null)
                {
                    renditionAction.Rendition.MediaClip.Data.EmbeddedFiles.EmbeddedFile.Data = value;
                }
            }
        }

        // The MIME type of the embedded movie data.
        public string MimeType
        {

            get
            {
                string mimeType = null;

                if (renditionAction != null)
                {
                    mimeType = renditionAction.Rendition.MediaClip.Data.EmbeddedFiles.EmbeddedFile.MimeType;
                }

                return mimeType;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("MimeType", "MimeType cannot be null or empty.");
                }

                if (renditionAction != null)
                {
                    // The MIME type goes to both the clip's content type and the embedded file,
                    // but the getter reads only the embedded file's value.
                    renditionAction.Rendition.MediaClip.ContentType = value;

                    renditionAction.Rendition.MediaClip.Data.EmbeddedFiles.EmbeddedFile.MimeType = value;
                }
            }
        }

        public PdfFormXObject Placeholder
        {
            get
            {
                return placeholderForm;
            }
            set
            {
                // The reference comparison makes reassigning the same form a no-op, so an
                // unchanged placeholder does not redraw the appearance.
                if (! ReferenceEquals(placeholderForm, value))
                {
                    placeholderForm = value;

                    if (placeholderForm != null)
                    {
                        PdfCosDictionary characteristics = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;

                        if (characteristics == null)
                        {
                            characteristics = new PdfCosDictionary();

                            AnnotationDictionary[PdfNames.MK] = characteristics;
                        }

                        characteristics[PdfNames.I] = placeholderForm.ContentStreamContainer;
                    }
                    else
                    {
                        PdfCosDictionary characteristics = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;

                        if (characteristics != null)
                        {
                            characteristics[PdfNames.I] = null;

                            // When clearing /I leaves /MK empty, /MK itself is removed so no empty
                            // dictionary stays behind.
                            if (characteristics.Count == 0)
                            {
                                AnnotationDictionary[PdfNames.MK] = null;
                            }
                        }
                    }

                    // Any placeholder change switches to the generated appearance, which replaces
                    // an appearance kept from the file.
                    isStandardAppearance = true;

                    CreateAppearance();
                }
            }
        }

        public bool ShowMoviePlayerUserInterface
        {

            get
            {
                bool showUserInterface = false;

                if (renditionAction != null)
                {
                    showUserInterface = renditionAction.Rendition.ShowControls;
                }

                return showUserInterface;
            }
            set
            {
                if (renditionAction != null)
                {
                    renditionAction.Rendition.ShowControls = value;
                }
            }
        }

        public double Duration
        {
            get
            {
                // A duration of -1 is returned when there is no rendition action.
                double duration = -1.0;

                if (renditionAction != null)
                {
                    duration = renditionAction.Rendition.Duration;
                }

                return duration;
            }
            set
            {
                if (renditionAction != null)
                {
                    renditionAction.Rendition.Duration = value;
                }
            }
        }

        internal override void CreateAppearance()
        {
            if (isStandardAppearance)
            {
                if (placeholderForm != null)
                {
                    double width = 0.0;

                    double height = 0.0;

                    // The size comes from AnnotationRectangle first and VisualRectangle second. If
                    // both are null, the appearance is 0x0.
                    if (AnnotationRectangle != null)
                    {
                        width = AnnotationRectangle.Width;
                        height = AnnotationRectangle.Height;
                    }
                    else if (VisualRectangle != null)
                    {
                        width = VisualRectangle.Width;
                        height = VisualRectangle.Height;
                    }

                    PdfAnnotationAppearance normalAppearance = new PdfAnnotationAppearance(width, height);

                    // The placeholder is stretched to the full appearance size, whatever its own
                    // size is.
                    normalAppearance.Graphics.DrawFormXObject(placeholderForm, 0, 0, normalAppearance.Width, normalAppearance.Height);

                    NormalAppearance = normalAppearance;
                }
                else
                {
                    NormalAppearance = null;
                }
            }
            else
            {
                PdfCosArray matrix = GetRotationMatrix();

                appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
            }
        }

        public string MovieFile
        {
            get
            {
                string movieFile = "";

                if (renditionAction != null)
                {
                    movieFile = renditionAction.Rendition.MediaClip.Data.FileName;
                }

                return movieFile;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("MovieFile", "MovieFile cannot be null or empty.");
                }

                if (renditionAction != null)
                {
                    // The same file name is written to the clip data's file name, the rendition
                    // name and the clip name; the getter reads back only the first.
                    string movieFile = value;

                    renditionAction.Rendition.MediaClip.Data.FileName = movieFile;

                    renditionAction.Rendition.Name = movieFile;

                    renditionAction.Rendition.MediaClip.Name = movieFile;
                }
            }
        }
    }
}
