/*
 * Models a PDF annotation on top of its COS dictionary, which most properties read from and write
 * to directly. New annotations start from a fresh dictionary with default entries. Loaded ones
 * wrap an existing dictionary, pick up /AP /N and the /A and /AA actions, and CreateFromDictionary
 * chooses the subclass from /Subtype. Attaching a page turns the cached visual rectangle into
 * /Rect and may adopt the page rotation. Flatten draws the normal appearance into a tagged page
 * content stream through WriteAppearance, registers it as an XObject and then removes the
 * annotation from the page.
 */
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Graphics;
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents base PDF annotation.
    /// </summary>
    public class PdfAnnotation
    {
        /// <summary>
        /// Scratch array of 32 doubles allocated by both constructors; it is protected, so
        /// subclasses can reach it.
        /// </summary>
        protected double[] doubleBuffer;

        /// <summary>
        /// Starts as Unknown in both constructors and Type returns it unchanged, so any other value
        /// has to be set by a subclass.
        /// </summary>
        protected PdfAnnotationType annotationType;

        /// <summary>
        /// The dictionary behind the annotation: flags, rectangle, dates, rotation, ID and actions
        /// are all read from and written into it directly.
        /// </summary>
        private PdfCosDictionary annotationDictionary;
        /// <summary>
        /// Cached action objects, one per /AA trigger. The property setters keep them and the /AA
        /// entries in step, and LoadActions fills them from an existing dictionary.
        /// </summary>
        private PdfAction mouseEnterAction;
        private PdfAction mouseLeaveAction;
        private PdfAction mouseDownAction;
        private PdfAction mouseUpAction;
        private PdfAction pageOpenAction;
        private PdfAction pageCloseAction;
        private PdfAction pageVisibleAction;
        private PdfAction pageInvisibleAction;

        protected PdfPage page;
        /// <summary>
        /// Rectangle in the page's visual coordinates, used while no page is attached; the Page and
        /// VisualRectangle setters turn it into /Rect through PdfPageHelper.
        /// </summary>
        protected PdfVisualRectangle visualRectangle;
        protected PdfAnnotationAppearance appearance;

        /// <summary>
        /// Cleared once NormalAppearance is given an explicit appearance object.
        /// </summary>
        protected bool isStandardAppearance = true;

        /// <summary>
        /// Builds a new annotation dictionary. Flag 4 sets the Print bit, /M is set to the current
        /// time, /NM gets a fresh GUID in D format, and /Rect starts as the unit square 0 0 1 1
        /// until a real rectangle is assigned.
        /// </summary>
        protected PdfAnnotation()
        {
            doubleBuffer = new double[32];

            this.annotationDictionary = new PdfCosDictionaryContainer();
            this.annotationDictionary[PdfNames.Type] = PdfNames.Annot;
            this.annotationDictionary[PdfNames.F] = new PdfCosNumber(4);
            this.annotationDictionary[PdfNames.M] = new PdfCosString(PdfStringHelper.FormatPdfDate(DateTime.Now));
            this.annotationDictionary[PdfNames.NM] = new PdfCosString(Guid.NewGuid().ToString("D"));
            this.annotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });

            this.visualRectangle = new PdfVisualRectangle(0, 0, 1, 1);
            annotationType = PdfAnnotationType.Unknown;
            // Assigned through the CreationDate setter, which stores it as a PDF date string when
            // it differs from what is read back.
            CreationDate = DateTime.Now;
        }

        /// <summary>
        /// Wraps an existing dictionary without adding defaults. The visual rectangle stays null
        /// here, so attaching a page later keeps the stored /Rect. Appearance is loaded before
        /// actions; both calls are virtual, so subclass overrides run from this constructor before
        /// the subclass constructor body.
        /// </summary>
        internal PdfAnnotation(PdfCosDictionary annotationDictionary)
        {
            this.annotationDictionary = annotationDictionary;
            annotationType = PdfAnnotationType.Unknown;
            doubleBuffer = new double[32];
            LoadAppearance();
            LoadActions();
        }

        /// <summary>
        /// Gets type of annotation.
        /// </summary>
        public PdfAnnotationType Type
        {
            get
            {
                return annotationType;
            }
        }

        internal PdfCosDictionary AnnotationDictionary
        {
            get
            {
                return this.annotationDictionary;
            }
            set
            {
                this.annotationDictionary = value;
            }
        }

        /// <summary>
        /// Returns the same dictionary instance that the annotation edits, so changes made through
        /// it show up in the properties.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return this.annotationDictionary;
            }
        }
        /// <summary>
        /// Gets or sets action performed when the cursor enters the annotation's active area.
        /// </summary>
        public PdfAction MouseEnter
        {
            get
            {
                return mouseEnterAction;
            }
            // Storing the action also writes it under /E in the /AA dictionary, and null removes
            // that key (see SetAdditionalAction). The other trigger setters follow this pattern,
            // each with its own key.
            set
            {
                this.mouseEnterAction = value;
                SetAdditionalAction("/E", mouseEnterAction);
            }
        }
        /// <summary>
        /// Gets or sets action performed when the cursor exits the annotation's active area.
        /// </summary>
        public PdfAction MouseLeave
        {
            get
            {
                return this.mouseLeaveAction;
            }
            set
            {
                this.mouseLeaveAction = value;
                SetAdditionalAction("/X", this.mouseLeaveAction);
            }
        }
        /// <summary>
        /// Gets or sets action performed when the mouse button is pressed inside the annotation's active area.
        /// </summary>
        public PdfAction MouseDown
        {
            get
            {
                return this.mouseDownAction;
            }
            set
            {
                this.mouseDownAction = value;
                SetAdditionalAction("/D", this.mouseDownAction);
            }
        }
        /// <summary>
        /// Gets or sets action performed when the mouse button is released inside the annotation's active area.
        /// </summary>
        public PdfAction MouseUp
        {
            get
            {
                return this.mouseUpAction;
            }
            // Besides writing /AA /U, this clears /A, so the mouse-up action afterwards lives only
            // in /AA. LoadActions reads /A into this same field, so either form comes back as
            // MouseUp.
            set
            {
                this.mouseUpAction = value;
                SetAdditionalAction("/U", this.mouseUpAction);
                this.annotationDictionary[PdfNames.A] = null;
            }
        }
        /// <summary>
        /// Gets or sets action performed when the page containing the annotation is open.
        /// </summary>
        public PdfAction PageOpen
        {
            get
            {
                return this.pageOpenAction;
            }
            set
            {
                this.pageOpenAction = value;
                SetAdditionalAction("/PO", this.pageOpenAction);
            }
        }
        /// <summary>
        /// Gets or sets action performed when the page containing the annotation is closed.
        /// </summary>
        public PdfAction PageClose
        {
            get
            {
                return this.pageCloseAction;
            }
            set
            {
                this.pageCloseAction = value;
                SetAdditionalAction("/PC", this.pageCloseAction);
            }
        }
        /// <summary>
        /// Gets or sets action performed when the page containing the annotation becomes visible.
        /// </summary>
        public PdfAction PageVisible
        {
            get
            {
                return this.pageVisibleAction;
            }
            set
            {
                this.pageVisibleAction = value;
                SetAdditionalAction("/PV", this.pageVisibleAction);
            }
        }
        /// <summary>
        /// Gets or sets action performed when the page containing the annotation becomes invisible.
        /// </summary>
        public PdfAction PageInvisible
        {
            get
            {
                return this.pageInvisibleAction;
            }
            set
            {
                this.pageInvisibleAction = value;
                SetAdditionalAction("/PI", this.pageInvisibleAction);
            }
        }
        /// <summary>
        /// Gets or sets page containing this annotation.
        /// </summary>
        public PdfPage Page
        {
            get
            {
                return page;
            }
            // Runs when the annotation is attached to a page; setting null only clears the field.
            // On attach, a cached visual rectangle is converted against the page into /Rect.
            internal set
            {
                page = value;

                if (page != null)
                {
                    if (visualRectangle != null)
                    {
                        AnnotationRectangle = PdfPageHelper.ConvertVisualRectangleToStandard(visualRectangle, this.page);
                    }
                    // Example: a new annotation with Rotation 0 placed on a page rotated 90 gets
                    // Rotation 90, which writes /Rotate 90 and turns its appearance matrix. A
                    // nonzero /Rotate or a /P entry leaves the rotation alone.
                    if (Rotation == 0)
                    {
                        if (page.Rotation != 0)
                        {
                            if (annotationDictionary["/P"] == null)
                            {
                                Rotation = page.Rotation;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the amounf of clock rotation of an annotation's visual presentation clockwise.
        /// </summary>
        public virtual int Rotation
        {
            get
            {
                // Reads /Rotate with 0 as the default; a negative value is folded by adding 360,
                // so -90 reads as 270.
                int rotation = this.annotationDictionary.EditMenu("/Rotate", 0);
                if (rotation < 0)
                {
                    rotation = 360 + rotation;
                }
                return rotation;
            }
            set
            {
                // Accepts only 0, 90, 180 and 270. Anything else, including -90 or 360, throws
                // ArgumentOutOfRangeException before the dictionary is touched. A valid value is
                // also pushed into the current appearance, so its /Matrix follows.
                switch (value)
                {
                    case 0:
                    case 90:
                    case 180:
                    case 270:
                        {
                            this.annotationDictionary[PdfNames.Rotate] = new PdfCosNumber(value);
                            if (appearance != null)
                            {
                                appearance.Rotation = value;
                            }
                            break;
                        }
                    default:
                        throw new ArgumentOutOfRangeException("Rotation");
                }
            }
        }

        public string ID
        {
            get
            {
                // Reads /NM, giving an empty string when the entry is absent.
                return this.annotationDictionary.GetKeyValueAsString(PdfNames.NM, "");
            }
            set
            {
                // Null clears /NM instead of storing an empty string.
                if (value != null)
                {
                    this.annotationDictionary[PdfNames.NM] = new PdfCosString(value);
                }
                else
                {
                    this.annotationDictionary[PdfNames.NM] = null;
                }
            }
        }

        public virtual string Contents
        {
            get
            {
                return this.annotationDictionary.CleanPath("/Contents", "");
            }
            set
            {
                // Writes only when the new text differs from what is read back. Because a missing
                // entry reads as "", setting "" on an annotation without /Contents adds nothing.
                if (value != Contents)
                {
                    this.annotationDictionary[PdfNames.Contents] = new PdfCosString(value);
                }
            }
        }

        public DateTime CreationDate
        {
            get
            {
                return PdfStringHelper.ParsePdfDate(this.annotationDictionary.CleanPath("/CreationDate", ""));
            }
            set
            {
                // Compared after a round trip through the PDF date format, so /CreationDate is
                // rewritten only when the parsed stored date differs.
                if (value != CreationDate)
                {
                    this.annotationDictionary[PdfNames.CreationDate] = new PdfCosString(PdfStringHelper.FormatPdfDate(value));
                }
            }
        }

        public DateTime ModifiedDate
        {
            get
            {
                // Reads "/M", the same key that the setter writes.
                return PdfStringHelper.ParsePdfDate(this.annotationDictionary.CleanPath("/M", ""));
            }
            set
            {
                // Same compare-before-write rule as CreationDate, checked against the date parsed
                // from /M.
                if (value != ModifiedDate)
                {
                    this.annotationDictionary[PdfNames.M] = new PdfCosString(PdfStringHelper.FormatPdfDate(value));
                }
            }
        }

        public bool Invisible
        {
            get
            {
                // The flag properties each map to one bit of the integer /F entry: 1 Invisible, 2
                // Hidden, 4 Print, 8 NoZoom, 16 NoRotate, 32 NoView, 64 ReadOnly, 128 Locked, 256
                // ToggleNoView and 512 LockedContents, matching the PDF annotation flags.
                return GetFlag(1);
            }
            set
            {
                SetFlag(1, value);
            }
        }

        public bool Hidden
        {
            get
            {
                return GetFlag(2);
            }
            set
            {
                SetFlag(2, value);
            }
        }

        public bool Print
        {
            get
            {
                // True for a newly created annotation, since the constructor writes /F 4.
                return GetFlag(4);
            }
            set
            {
                SetFlag(4, value);
            }
        }

        public bool NoZoom
        {
            get
            {
                return GetFlag(8);
            }
            set
            {
                SetFlag(8, value);
            }
        }

        public bool NoRotate
        {
            get
            {
                return GetFlag(16);
            }
            set
            {
                SetFlag(16, value);
            }
        }

        public bool NoView
        {
            get
            {
                return GetFlag(32);
            }
            set
            {
                SetFlag(32, value);
            }
        }

        public bool ReadOnly
        {
            get
            {
                return GetFlag(64);
            }
            set
            {
                SetFlag(64, value);
            }
        }

        public bool Locked
        {
            get
            {
                return GetFlag(128);
            }
            set
            {
                SetFlag(128, value);
            }
        }

        public bool ToggleNoView
        {
            get
            {
                return GetFlag(256);
            }
            set
            {
                SetFlag(256, value);
            }
        }

        public bool LockedContents
        {
            get
            {
                return GetFlag(512);
            }
            set
            {
                SetFlag(512, value);
            }
        }

        internal virtual PdfStandardRectangle AnnotationRectangle
        {
            get
            {
                // Returns null when /Rect is missing or is not an array; otherwise it builds a new
                // rectangle object from that array on each call.
                PdfStandardRectangle rect = null;
                PdfCosArray rectArray = this.annotationDictionary[PdfNames.Rect] as PdfCosArray;
                if (rectArray != null)
                {
                    rect = new PdfStandardRectangle(rectArray);
                }
                return rect;
            }
            set
            {
                // Rejects null, then orders the corners so that LLX ≤ URX and LLY ≤ URY before
                // storing. Example: LLX 200 and URX 100 are stored as 100 and 200. The swap works
                // on the passed instance, so the caller's rectangle changes too.
                if (value == null)
                {
                    throw new ArgumentNullException("PdfRectangle", "The annotation rectangle cannot be null.");
                }

                if (value.LLX > value.URX)
                {
                    double temp = value.LLX;
                    value.LLX = value.URX;
                    value.URX = temp;
                }

                if (value.LLY > value.URY)
                {
                    double temp = value.LLY;
                    value.LLY = value.URY;
                    value.URY = temp;
                }

                // Stores InsertPath of the rectangle as the new /Rect, replacing the previous
                // array.
                this.annotationDictionary[PdfNames.Rect] = value.InsertPath;
            }
        }

        public virtual PdfVisualRectangle VisualRectangle
        {
            get
            {
                PdfVisualRectangle visualRectangle;
                // Without a page, the cached rectangle is returned as it was set. Once attached,
                // /Rect is the source and is converted to visual coordinates on every read, so
                // later edits to /Rect show up here.
                if (page == null)
                {
                    visualRectangle = this.visualRectangle;
                }
                else
                {
                    visualRectangle = PdfPageHelper.ConvertStandardRectangleToVisual(AnnotationRectangle, Page);
                }
                return visualRectangle;
            }
            set
            {
                // The cache is always updated, so a rectangle set before attaching is applied when
                // Page is set.
                this.visualRectangle = value;
                if (page != null)
                {
                    AnnotationRectangle = PdfPageHelper.ConvertVisualRectangleToStandard(value, this.page);
                }
            }
        }

        public virtual PdfAnnotationAppearance NormalAppearance
        {
            get
            {
                return this.appearance;
            }
            set
            {
                // Acts only when a different object, compared by reference, is given. A new
                // appearance replaces the whole /AP with a fresh dictionary holding only /N, which
                // drops any other appearance entries; null removes /AP.
                if (appearance != value)
                {
                    appearance = value;
                    if (appearance != null)
                    {
                        PdfCosDictionary dictionary = new PdfCosDictionary();
                        dictionary[PdfNames.N] = appearance.ContentStreamContainer;
                        this.annotationDictionary[PdfNames.AP] = dictionary;
                        isStandardAppearance = false;
                    }
                    else
                    {
                        this.annotationDictionary[PdfNames.AP] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Expects the page's /Contents to be an array of streams. An existing stream tagged
        /// /XFSPDF:Type /AnnotationsLayer is reused, so flattening several annotations appends to
        /// one layer; otherwise a new tagged stream is created and appended after drawing.
        /// </summary>
        public virtual void Flatten()
        { 
            PdfCosStream stream = null;
            bool addLayerFlag = true;
            PdfCosArray namesList = this.Page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            // The loop keeps scanning after a match, so when several streams carry the tag the
            // last one is used.
            for (int i = 0; i < namesList.Length; i++)
            {
                PdfCosStream stream1 = namesList[i] as PdfCosStream;
                if (stream1.CleanPath("/XFSPDF:Type", "") == "/AnnotationsLayer")
                {
                    stream = stream1;
                    addLayerFlag = false;
                }
            }

            if (stream == null)
            {
                stream = new PdfCosStream();
                stream["/XFSPDF:Type"] = new PdfCosName("/AnnotationsLayer");
                stream.InternalStream = new PdfBlockStream();
            }

            // Drawn while the annotation is still on the page, because WriteAppearance adds the
            // XObject to Page's resources.
            WriteAppearance(stream.InternalStream);
            bool done = Page.Annotations.Remove(this);
            // Only a newly created layer is appended; a reused one is already in /Contents.
            if (addLayerFlag)
            {
                namesList.Add(stream);
            }
        }
        /// <summary>
        /// Chooses the wrapper class from /Subtype. Highlight, Underline, StrikeOut and Squiggly
        /// all map to PdfTextMarkupAnnotation, and a missing or unlisted subtype yields a plain
        /// PdfAnnotation, so this method never returns null.
        /// </summary>
        internal static PdfAnnotation CreateFromDictionary(PdfCosDictionary annotationDictionary)
        {
            PdfAnnotation annotation = null;
            string subtype = annotationDictionary.CleanPath("/Subtype", "");
            if (subtype == "/Text")
            {
                annotation = new PdfTextAnnotation(annotationDictionary);
            }
            else if (subtype == "/Stamp")
            {
                annotation = new PdfRubberStampAnnotation(annotationDictionary);
            }
            else if (subtype == "/FileAttachment")
            {
                annotation = new PdfFileAttachmentAnnotation(annotationDictionary);
            }
            else if (subtype == "/Circle")
            {
                annotation = new PdfCircleAnnotation(annotationDictionary);
            }
            else if (subtype == "/Square")
            {
                annotation = new PdfSquareAnnotation(annotationDictionary);
            }
            else if (subtype == "/Ink")
            {
                annotation = new PdfInkAnnotation(annotationDictionary);
            }
            else if (subtype == "/Line")
            {
                annotation = new PdfLineAnnotation(annotationDictionary);
            }
            else if (subtype == "/Link")
            {
                annotation = new PdfLinkAnnotation(annotationDictionary);
            }
            else if (subtype == "/Highlight")
            {
                annotation = new PdfTextMarkupAnnotation(annotationDictionary);
            }
            else if (subtype == "/Underline")
            {
                annotation = new PdfTextMarkupAnnotation(annotationDictionary);
            }
            else if (subtype == "/StrikeOut")
            {
                annotation = new PdfTextMarkupAnnotation(annotationDictionary);
            }
            else if (subtype == "/Squiggly")
            {
                annotation = new PdfTextMarkupAnnotation(annotationDictionary);
            }
            else if (subtype == "/FreeText")
            {
                annotation = new PdfFreeTextAnnotation(annotationDictionary);
            }
            else if (subtype == "/Screen")
            {
                annotation = new PdfScreenAnnotation(annotationDictionary);
            }
            else if (subtype == "/Sound")
            {
                annotation = new PdfSoundAnnotation(annotationDictionary);
            }
            else if (subtype == "/RichMedia")
            {
                annotation = new PdfRichMediaAnnotation(annotationDictionary);
            }
            else if (subtype == "/Polygon")
            {
                annotation = new PdfPolygonAnnotation(annotationDictionary);
            }
            else if (subtype == "/PolyLine")
            {
                annotation = new PdfPolylineAnnotation(annotationDictionary);
            }
            else if (subtype == "/3D")
            {
                annotation = new Pdf3DAnnotation(annotationDictionary);
            }
            else if (subtype == "/Redact")
            {
                annotation = new PdfRedactionAnnotation(annotationDictionary);
            }
            else
            {
                annotation = new PdfAnnotation(annotationDictionary);
            }
            return annotation;
        }
        internal virtual PdfCosStream GetNormalAppearanceStream()
        {
            // Returns null when there is no /AP or no /N, or when the chosen entry is not a
            // stream.
            PdfCosStream stream = null;
            PdfCosDictionary dictionary = this.annotationDictionary[PdfNames.AP] as PdfCosDictionary;
            // With no "/AP", subclasses get a chance to build one through CreateAppearance before it
            // is read again.
            if (dictionary == null)
            {
                CreateAppearance();
                dictionary = this.annotationDictionary[PdfNames.AP] as PdfCosDictionary;
            }

            if (dictionary != null)
            {
                PdfCosDictionary dic = dictionary[PdfNames.N] as PdfCosDictionary;
                // For a state-based appearance, /AS names the entry inside /N to use; for example,
                // /AS /On picks /N /On.
                string state = this.annotationDictionary.CleanPath("/AS", "");

                if (state != "" && dic != null)
                {
                    dic = dic[state] as PdfCosDictionary;
                }
                // The cast yields null when the chosen entry is a plain dictionary rather than a
                // stream.
                stream = dic as PdfCosStream;
            }
            return stream;
        }

        /// <summary>
        /// Base annotations build nothing here, so GetNormalAppearanceStream keeps returning null
        /// for them when /AP is absent.
        /// </summary>
        internal virtual void CreateAppearance()
        {
            //override in subclasses
        }

        internal virtual void LoadAppearance()
        {
            // Only a /N that is directly a stream becomes the appearance object; a state
            // dictionary under /N leaves the appearance field unset.
            PdfCosDictionary dictionary = this.annotationDictionary[PdfNames.AP] as PdfCosDictionary;
            if (dictionary != null)
            {
                PdfCosStream stream = dictionary[PdfNames.N] as PdfCosStream;
                if (stream != null)
                {
                    appearance = new PdfAnnotationAppearance(stream);
                    // Appearance loaded from an existing stream has its IsDirty turned off.
                    stream.IsDirty = false;
                }
            }
        }

        internal virtual void LoadActions()
        {
            // Each trigger field is filled from /AA and left unchanged when its key is absent. /A
            // is read afterwards, so when both /A and /AA /U exist, the /A action becomes MouseUp.
            PdfCosDictionary AAdictionary = this.annotationDictionary[PdfNames.AA] as PdfCosDictionary;
            if (AAdictionary != null)
            {
                InitAdditionalAction(AAdictionary, "/E", ref mouseEnterAction);
                InitAdditionalAction(AAdictionary, "/X", ref mouseLeaveAction);
                InitAdditionalAction(AAdictionary, "/D", ref mouseDownAction);
                InitAdditionalAction(AAdictionary, "/U", ref mouseUpAction);
                InitAdditionalAction(AAdictionary, "/PO", ref pageOpenAction);
                InitAdditionalAction(AAdictionary, "/PC", ref pageCloseAction);
                InitAdditionalAction(AAdictionary, "/PV", ref pageVisibleAction);
                InitAdditionalAction(AAdictionary, "/PI", ref pageInvisibleAction);
            }
            PdfCosDictionary actionDictionary = this.annotationDictionary[PdfNames.A] as PdfCosDictionary;
            if (actionDictionary != null)
            {
                mouseUpAction = PdfAction.CreateAction(actionDictionary);
            }
        }

        protected void InitAdditionalAction(PdfCosDictionary aaDictionary, string actionKey, ref PdfAction action)
        {
            // Leaves the referenced field as it was when the key is missing or does not hold a
            // dictionary.
            PdfCosDictionary adictionary = aaDictionary[actionKey] as PdfCosDictionary;
            if (adictionary != null)
            {
                action = PdfAction.CreateAction(adictionary);
            }
        }

        internal void SetAdditionalAction(string actionKey, PdfAction action)
        {
            // Shared by all trigger setters. A non-null action creates /AA on demand and stores
            // its CosAction under the key. Null removes the key, and an /AA left with no entries
            // is removed as well.
            if (action != null)
            {
                PdfCosDictionary dictionary = this.annotationDictionary[PdfNames.AA] as PdfCosDictionary;
                if (dictionary == null)
                {
                    dictionary = new PdfCosDictionary();
                    this.annotationDictionary[PdfNames.AA] = dictionary;
                }

                dictionary[actionKey] = action.CosAction;
            }
            else
            {
                PdfCosDictionary dictionary = this.annotationDictionary[PdfNames.AA] as PdfCosDictionary;
                if (dictionary != null)
                {
                    dictionary[actionKey] = null;

                    if (dictionary.Count == 0)
                    {
                        this.annotationDictionary[PdfNames.AA] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Appends operators to the end of the given stream that paint the normal appearance inside
        /// the annotation rectangle, then registers that appearance in the page's /XObject
        /// resources under a new name. Nothing is written when there is no appearance stream or the
        /// rectangle has zero width or height.
        /// </summary>
        internal void WriteAppearance(Stream stream)
        {
            PdfStandardRectangle rect = AnnotationRectangle;
            double left = Math.Min(rect.LLX, rect.URX);
            double bottom = Math.Min(rect.LLY, rect.URY);
            double width = rect.Width;
            double height = rect.Height;

            PdfCosStream appearanceStream = GetNormalAppearanceStream();
            if (appearanceStream != null && width > 0 && height > 0)
            {
                double[] values = null;
                PdfMatrix matrix = new PdfMatrix();

                // The form's /Matrix is applied to the BBox before scaling, so the scale fits the
                // transformed box; without /Matrix the identity is used.
                PdfCosArray MatrixArray = appearanceStream[PdfNames.Matrix] as PdfCosArray;
                if (MatrixArray != null)
                {
                    values = MatrixArray.CheckImage();
                    matrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
                }

                PdfCosArray BBoxArray = appearanceStream[PdfNames.BBox] as PdfCosArray;
                // A missing BBox is filled in as the unit square and stored on the appearance
                // stream.
                if (BBoxArray == null)
                {
                    BBoxArray = new PdfCosArray(new double[] { 0, 0, 1, 1 });
                    appearanceStream[PdfNames.BBox] = BBoxArray;
                }
                values = BBoxArray.CheckImage();

                values = matrix.TransformRectangle(values[0], values[1], values[2], values[3]);

                // The scale maps the transformed BBox onto the rectangle, and a BBox side of zero
                // length gets scale 0. Example: a rectangle at 100, 200 sized 50 by 20 with BBox 0
                // 0 10 10 and no matrix gives scaleX 5, scaleY 2 and offsets 100, 200.
                double scaleX = values[2] == values[0] ? 0 : width / (values[2] - values[0]);
                double scaleY = values[3] == values[1] ? 0 : height / (values[3] - values[1]);

                // Offset moves the BBox origin to the rectangle's lower-left corner. The BBox
                // origin is multiplied by the scale, because the scale is applied to it first.
                double offsetX = (left - values[0] * scaleX);
                double offsetY = (bottom - values[1] * scaleY);

                // Seeks to the end, so existing content stays and the new operators follow it.
                long originalPosition = stream.Seek(0, SeekOrigin.End);
                // For the example, the output is q, a clip to 100 200 50 20 via re W n, a 5 0 0 2
                // 100 200 cm, a Do of the new name, then Q. The q and Q pair keeps the clip and
                // transform from reaching later content.
                PdfTokenWriter.WriteString(stream, " q\n");

                PdfTokenWriter.WriteNumbers(stream, new double[] { left, bottom, width, height });
                PdfTokenWriter.WriteString(stream, " re W n\n");

                PdfTokenWriter.WriteNumbers(stream, new double[] { scaleX, 0, 0, scaleY, offsetX, offsetY });
                PdfTokenWriter.WriteString(stream, " cm\n");

                // A new GUID on each call gives each drawn appearance its own resource name, so
                // flattening several annotations does not overwrite earlier entries.
                string str = "/" + Guid.NewGuid().ToString().ToUpper();

                PdfTokenWriter.WriteString(stream, str + " Do\n");

                PdfTokenWriter.WriteString(stream, " Q\n");

                // Page resources and their /XObject dictionary are created when missing, so the
                // name used by Do always has an entry.
                PdfCosDictionary resources = this.Page.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                if (resources == null)
                {
                    resources = new PdfCosDictionary();
                    this.Page.ContentStreamContainer[PdfNames.Resources] = resources;
                }
                PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
                if (xObjects == null)
                {
                    xObjects = new PdfCosDictionary();
                    resources[PdfNames.XObject] = xObjects;
                }

                xObjects[str] = appearanceStream;
            }
        }

        internal void FinishAppearanceFonts()
        {
            // Walks every key of /AP and finishes the subset fonts in each appearance's resources,
            // whether the entry is a form stream or a dictionary of state streams.
            PdfCosDictionary dictionary = this.annotationDictionary[PdfNames.AP] as PdfCosDictionary;
            if (dictionary != null)
            {
                foreach (string key in dictionary.Keys)
                {
                    PdfCosName name = PdfNames.GetMatchingName(key);
                    PdfCosDictionary xObject = dictionary[name] as PdfCosDictionary;
                    if (xObject != null)
                    {
                        ReplaceAppearanceResources(xObject);
                    }
                }
            }
        }

        internal PdfCosArray GetRotationMatrix()
        {
            // Builds a matrix that turns content by Rotation within the rectangle, with W and H as
            // the rectangle's width and height. It stays the identity for 0 or any unlisted value;
            // 90 maps (x, y) to (W − y, x), 180 maps it to (W − x, H − y), and 270 maps it to (y,
            // H − x).
            PdfCosArray matrixArray = new PdfCosArray(new double[] { 1, 0, 0, 1, 0, 0 });

            int rotate = Rotation;
            switch (rotate)
            {
                case 90:
                case -270:
                    matrixArray = new PdfCosArray(new double[] { 0, 1, -1, 0, AnnotationRectangle.Width, 0 });
                    break;
                case 180:
                case -180:
                    matrixArray = new PdfCosArray(new double[] { -1, 0, 0, -1, AnnotationRectangle.Width, AnnotationRectangle.Height });
                    break;
                case 270:
                case -90:
                    matrixArray = new PdfCosArray(new double[] { 0, -1, 1, 0, 0, AnnotationRectangle.Height });
                    break;
            }

            return matrixArray;
        }

        private void ReplaceAppearanceResources(PdfCosDictionary appearanceDictionary)
        {
            // An entry of subtype /Form is an appearance stream itself, and its resources are
            // finished directly. Any other entry is treated as a state dictionary, and each of its
            // state streams is processed.
            string Subtype = appearanceDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
            if (Subtype == "/Form")
            {
                PdfCosDictionary resources = appearanceDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    PdfPageHelper.FinishSubsetFonts(resources);
                }
            }
            else
            {
                string[] keys = appearanceDictionary.Keys;
                PdfCosName states = null;
                for (int i = 0; i < keys.Length; i++)
                {
                    states = PdfNames.GetMatchingName(keys[i]);
                    PdfCosDictionary fdictionary = appearanceDictionary[states] as PdfCosDictionary;
                    if (fdictionary != null)
                    {
                        PdfCosDictionary resources = fdictionary[PdfNames.Resources] as PdfCosDictionary;
                        if (resources != null)
                        {
                            PdfPageHelper.FinishSubsetFonts(resources);
                        }
                    }
                }
            }
        }

        private bool GetFlag(int flag)
        {
            // A missing /F counts as 0, so every flag reads false; a flag reads true only when its
            // bit is set in the stored number.
            int flags = 0;
            PdfCosNumber numberTemp = this.annotationDictionary[PdfNames.F] as PdfCosNumber;
            if (numberTemp != null)
            {
                flags = (int)numberTemp.Value;
            }

            return ((flags & flag) == flag);
        }

        internal void SetFlag(int flag, bool value)
        {
            // Creates /F when it is missing, then sets or clears only the given bit. Example: with
            // /F 4, Hidden true gives 4 | 2 = 6, and Print false then gives 6 & ~4 = 2.
            PdfCosNumber flagsNumber = this.annotationDictionary[PdfNames.F] as PdfCosNumber;
            if (flagsNumber == null)
            {
                flagsNumber = new PdfCosNumber();
                this.annotationDictionary[PdfNames.F] = flagsNumber;
            }
            int flags = (int)flagsNumber.Value;
            if (value)
            {
                flags |= flag;
            }
            else
            {
                flags &= ~flag;
            }

            flagsNumber.Value = flags;
        }
    }
}
