using System;
using System.Collections.Generic;
using System.IO;

using Mivoza.Pdf;
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Destinations;
using Mivoza.Pdf.NetStandard;


namespace Mivoza.Pdf.Actions
{
    /// <summary>
    /// Represents an action that executes JavaScript code.
    /// </summary>
    /// <remarks>
    /// If PDF contains a <see cref="PdfJavaScriptAction"/> and the document is opened in the non-interactive mode, JavaScript will not be executed.
    /// </remarks>
    public class PdfJavaScriptAction : PdfAction
    {
        #region public features

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfJavaScriptAction"/> class.
        /// </summary>
        public PdfJavaScriptAction()
        {
            CosAction[PdfNames.S] = PdfNames.JavaScript;
        }
        #endregion

        #region Internal features

        internal PdfJavaScriptAction(PdfCosDictionary actionDictionary) : base(actionDictionary)
        {
            PdfCosStream scriptStream = actionDictionary[PdfNames.JS] as PdfCosStream;

            if (scriptStream == null)
            {
                scriptStream = new PdfCosStream();
                // A /JS given as a string rather than a stream is converted into a stream here, so
                // Script can always read it through the stream path.
                string scriptText = actionDictionary.CleanPath("/JS", "");

                // An empty or absent string leaves an empty stream with no Filter, but /JS is
                // still replaced by a stream below.
                if (scriptText != "")
                {
                    // A leading U+FEFF followed by big-endian UTF-16 makes the script a
                    // byte-order-marked text string, so the two prefix bytes are always present. A
                    // 3-character script gives 2 + 6 = 8 bytes.
                    byte[] scriptBytes = System.Text.Encoding.BigEndianUnicode.GetBytes("\uFEFF" + scriptText);
                    // Only payloads above 64 bytes are compressed and marked FlateDecode; shorter
                    // ones are stored raw. The same threshold is used in the Script setter, so
                    // both paths produce the same stream layout for the same text. A 32-character
                    // script gives 2 + 64 = 66 bytes and is compressed.
                    if (scriptBytes.Length > 64)
                    {
                        scriptStream.InternalStream = StreamFilters.FlateEncode(new MemoryStream(scriptBytes));
                        // The Filter entry must be set together with the compressed data; without
                        // it readers would treat the deflated bytes as raw script text.
                        scriptStream[PdfNames.Filter] = PdfNames.FlateDecode;
                    }
                    else
                    {
                        scriptStream.Stream = scriptBytes;
                    }
                }

                // After this line /JS always holds a stream for any action read from a dictionary,
                // which is what the Script getter casts to.
                actionDictionary[PdfNames.JS] = scriptStream;
            }
        }
        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets JavaScript code.
        /// </summary>
        public string Script
        {
            get
            {
                // The constructors that read a dictionary guarantee /JS is a stream; the public
                // constructor does not create /JS, so a missing /JS reads as an empty script.
                PdfCosStream scriptStream = CosAction[PdfNames.JS] as PdfCosStream;

                if (scriptStream == null)
                {
                    return "";
                }

                byte[] scriptBytes = (scriptStream.DecodedStream as PdfBlockStream).ResolveDisk();

                return PdfStringHelper.DecodeTextString(scriptBytes, 0, scriptBytes.Length);
            }

            set
            {
                // Null is treated as an empty script, so the setter never throws for null.
                if (value == null)
                {
                    value = "";
                }

                PdfCosStream scriptStream = CosAction[PdfNames.JS] as PdfCosStream;

                if (scriptStream == null)
                {
                    scriptStream = new PdfCosStream();
                    CosAction[PdfNames.JS] = scriptStream;
                }

                // The same BOM-prefixed big-endian encoding as the dictionary constructor; even an
                // empty script gives 2 bytes.
                byte[] scriptBytes = System.Text.Encoding.BigEndianUnicode.GetBytes("\uFEFF" + value);

                // When a long script is replaced by a short one, the existing FlateDecode Filter
                // entry is removed in the else branch.
                if (scriptBytes.Length > 64)
                {
                    scriptStream.InternalStream = StreamFilters.FlateEncode(new MemoryStream(scriptBytes));
                    scriptStream[PdfNames.Filter] = PdfNames.FlateDecode;
                }
                else
                {
                    // A fresh block stream replaces any earlier content, so a short script never
                    // appends to the data of a previous, longer one.
                    scriptStream.InternalStream = new PdfBlockStream();
                    scriptStream.InternalStream.Write(scriptBytes, 0, scriptBytes.Length);
                    scriptStream[PdfNames.Filter] = null;
                }
            }
        }
        #endregion
    }
}


namespace Mivoza.Pdf.Actions
{
    /// <summary>
    /// Represents action that launches an application, which is not necessarily PDF viewer.
    /// If application is a PDF file, this file will be open and, if specified by destination, specific page of this file will be displayed.
    /// </summary>
    /// <remarks>
    /// If PDF contains a <see cref="PdfLaunchAction"/> and the document is opened in the non-interactive mode, the application won't be executed.
    /// </remarks>
    public class PdfLaunchAction : PdfAction
    {
        #region public features

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfLaunchAction"/> class.
        /// </summary>
        public PdfLaunchAction()
        {
            CosAction[PdfNames.S] = PdfNames.Launch;
        }
        #endregion

        #region Internal features

        internal PdfLaunchAction(PdfCosDictionary actionDictionary) : base(actionDictionary)
        {
        }
        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets file name.
        /// </summary>
        public string FileName
        {
            get
            {
                string fileName = "";

                //first, attempt to retrieve the file using Windows dictionary
                PdfCosDictionary winDictionary = CosAction[PdfNames.Win] as PdfCosDictionary;

                if (winDictionary != null)
                {
                    fileName = winDictionary.CleanPath("/F", "");
                }

                //in case windows dictionary does not contain "F" key, get the value from file specification
                if (fileName == "")
                {
                    PdfCosDictionary fileSpec = CosAction[PdfNames.F] as PdfCosDictionary;

                    if (fileSpec != null)
                    {
                        fileName = fileSpec.CleanPath("/F", "");
                    }
                    else
                    {
                        // /F may be a plain string on the action itself instead of a file
                        // specification dictionary.
                        fileName = CosAction.CleanPath("/F", "");
                    }
                }

                return fileName;
            }

            // The setter writes the name into both the file specification and /Win, so the
            // getter's precedence order gives the same result either way.
            set
            {
                PdfCosDictionary fileSpec = CosAction[PdfNames.F] as PdfCosDictionary;

                if (fileSpec == null)
                {
                    fileSpec = new PdfCosDictionary();
                    // A newly created file specification is typed /Filespec; an existing one keeps
                    // its own entries.
                    fileSpec[PdfNames.Type] = PdfNames.Filespec;
                    CosAction[PdfNames.F] = fileSpec;
                }

                fileSpec[PdfNames.F] = new PdfCosString(value);

                PdfCosDictionary winDictionary = CosAction[PdfNames.Win] as PdfCosDictionary;

                if (winDictionary == null)
                {
                    winDictionary = new PdfCosDictionary();
                    CosAction[PdfNames.Win] = winDictionary;
                }

                winDictionary[PdfNames.F] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets parameters to be passed to application, typically command line arguments.
        /// </summary>
        public string Parameters
        {
            get
            {
                string parameters = "";

                PdfCosDictionary winDictionary = CosAction[PdfNames.Win] as PdfCosDictionary;

                if (winDictionary != null)
                {
                    // Parameters are read only from /Win; without a /Win dictionary the result is
                    // "".
                    parameters = winDictionary.CleanPath("/P", "");
                }

                return parameters;
            }

            set
            {
                PdfCosDictionary winDictionary = CosAction[PdfNames.Win] as PdfCosDictionary;

                if (winDictionary == null)
                {
                    winDictionary = new PdfCosDictionary();
                    CosAction[PdfNames.Win] = winDictionary;
                }

                winDictionary[PdfNames.P] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a new Application window should be opened.
        /// </summary>
        public bool NewWindow
        {
            get
            {
                // A missing /NewWindow reads as false.
                return CosAction.InsertDisk("/NewWindow", false);
            }
            set
            {
                CosAction[PdfNames.NewWindow] = new PdfCosBoolean(value);
            }
        }

        #endregion
    }
}


namespace Mivoza.Pdf.Actions
{
    /// <summary>
    /// Represents a named action.
    /// </summary>
    /// <remarks>
    /// If PDF contains a <see cref="PdfNamedAction"/> and the document is opened in the non-interactive mode, the action won't be executed.
    /// </remarks>
    public class PdfNamedAction : PdfAction
    {
        #region public Features

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfNamedAction"/> class.
        /// </summary>
        public PdfNamedAction()
        {
            CosAction[PdfNames.S] = PdfNames.Named;
            // New named actions default to NextPage, so /N is always present after public
            // construction.
            NamedAction = PdfActionName.NextPage;
        }
        #endregion

        #endregion

        #region Internal Features

        internal PdfNamedAction(PdfCosDictionary actionDictionary) : base(actionDictionary)
        {
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets enumerated constant representing a named action.
        /// </summary>
        public PdfActionName NamedAction
        {
            get
            {
                // Any /N value outside the five recognised names, including a missing entry, reads
                // as FirstPage.
                PdfActionName actionName = PdfActionName.FirstPage;

                string name = CosAction.CleanPath("/N", "");

                if (name == "/FirstPage")
                {
                    actionName = PdfActionName.FirstPage;
                }
                else if (name == "/LastPage")
                {
                    actionName = PdfActionName.LastPage;
                }
                else if (name == "/NextPage")
                {
                    actionName = PdfActionName.NextPage;
                }
                else if (name == "/PrevPage")
                {
                    actionName = PdfActionName.PrevPage;
                }
                else if (name == "/Print")
                {
                    actionName = PdfActionName.Print;
                }

                return actionName;
            }

            set
            {
                // The enum member name becomes the PDF name, so renaming a PdfActionName member
                // changes what is written and breaks the getter's string match.
                CosAction[PdfNames.N] = PdfNames.GetMatchingName("/" + value.ToString());
            }
        }
        #endregion
    }
}


namespace Mivoza.Pdf.Actions
{
    /// <summary>
    /// Represents a go-to action to a destination in another document.
    /// </summary>
    public class PdfRemoteGoToAction : PdfAction
    {
        #region public features

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRemoteGoToAction"/> class.
        /// </summary>
        public PdfRemoteGoToAction()
        {
            CosAction[PdfNames.S] = PdfNames.GoToR;
        }

        #endregion

        #endregion

        #region Internal Features

        internal PdfRemoteGoToAction(PdfCosDictionary actionDictionary) : base(actionDictionary)
        {
            // /D may be an explicit destination array or a named destination string. An array
            // takes precedence and the name stays null.
            PdfCosArray destinationArray = actionDictionary[PdfNames.D] as PdfCosArray;

            if (destinationArray != null)
            {
                destination = new PdfPageNumberDestination(destinationArray);
                // A returned array leaves namedDestination unset.
                return;
            }

            PdfCosString destinationName = actionDictionary[PdfNames.D] as PdfCosString;

            if (destinationName != null)
            {
                namedDestination = destinationName.Value;
            }
        }
        #endregion

        #region private fields

        string namedDestination;
        PdfPageNumberDestination destination;

        #endregion

        #region internal properties

        internal string BatchBuildPlugin
        {
            get { return namedDestination; }
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets target destination within another PDF document.
        /// </summary>
        public PdfPageNumberDestination Destination
        {
            get
            {
                return destination;
            }
            set
            {
                // This is a reference comparison, so assigning the same instance again does not
                // rewrite /D.
                if ((object)destination != (object)value)
                {
                    destination = value;

                    if (destination == null)
                    {
                        // Setting null removes the explicit destination. A named destination read
                        // from the dictionary is still reported by the internal property, because
                        // that field is not cleared here.
                        CosAction[PdfNames.D] = null;
                    }
                    else
                    {
                        CosAction[PdfNames.D] = destination.DestinationArray;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the PDF file to GoTo.
        /// </summary>
        public string FileName
        {
            get
            {
                string fileName = "";

                //first, attempt to retrieve the file using file specification
                PdfCosDictionary fileSpec = CosAction[PdfNames.F] as PdfCosDictionary;

                if (fileSpec != null)
                {
                    fileName = fileSpec.CleanPath("/F", "");
                    // An empty /F in the file specification falls back to the /UF entry.
                    if (fileName == "")
                    {
                        fileName = fileSpec.CleanPath("/UF", "");
                    }
                }
                else
                {
                    fileName = CosAction.CleanPath("/F", "");
                }

                return fileName;
            }

            set
            {
                PdfCosDictionary fileSpec = CosAction[PdfNames.F] as PdfCosDictionary;

                if (fileSpec == null)
                {
                    fileSpec = new PdfCosDictionary();
                    fileSpec[PdfNames.Type] = PdfNames.Filespec;
                    CosAction[PdfNames.F] = fileSpec;
                }

                // Only /F is written; an existing /UF is left unchanged. /F takes precedence when
                // reading, so the new value wins.
                fileSpec[PdfNames.F] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a new window should be opened.
        /// </summary>
        public bool NewWindow
        {
            get
            {
                return CosAction.InsertDisk("/NewWindow", false);
            }
            set
            {
                CosAction[PdfNames.NewWindow] = new PdfCosBoolean(value);
            }
        }
        #endregion
    }
}


namespace Mivoza.Pdf.NetStandard
{
    internal class RenditionAction : PdfAction
    {
        protected MediaRendition rendition;

        /// <summary>
        /// Chains to the dictionary constructor with a fresh container, so base initialisation runs
        /// before the defaults below.
        /// </summary>
        internal RenditionAction() : this(new PdfCosDictionaryContainer())
        {
            CosAction[PdfNames.Type] = PdfNames.Action;
            CosAction[PdfNames.S] = PdfNames.Rendition;
            // The setter also writes /R into the action, so the property is used here rather than
            // the field.
            Rendition = new MediaRendition();
            // Writes /OP explicitly as 0, which equals the getter's default when the key is
            // missing.
            Operation = 0;
            CosAction[PdfNames.Next] = null;
        }

        internal RenditionAction(PdfCosDictionary actionDictionary) : base(actionDictionary)
        {
            PdfCosDictionaryContainer renditionDictionary = actionDictionary[PdfNames.R] as PdfCosDictionaryContainer;

            // /R is read only when it is a dictionary container; otherwise rendition stays
            // null.
            if (renditionDictionary != null)
            {
                rendition = new MediaRendition(renditionDictionary);
            }
        }

        internal MediaRendition Rendition
        {
            get
            {
                return rendition;
            }

            set
            {
                rendition = value;

                if (rendition != null)
                {
                    CosAction[PdfNames.R] = rendition.Dictionary;
                }
                else
                {
                    CosAction[PdfNames.R] = null;
                }
            }
        }

        internal PdfScreenAnnotation ScreenAnnotation
        {
            set
            {
                // There is no null check on the value, so assigning null throws.
                CosAction[PdfNames.AN] = value.AnnotationDictionary;
            }
        }

        internal int Operation
        {
            get
            {
                return CosAction.EditMenu("/OP", 0);
            }

            set
            {
                CosAction[PdfNames.OP] = new PdfCosNumber(value);
            }
        }
    }
}


namespace Mivoza.Pdf.Actions
{
    /// <summary>
    /// Represents the action that resets the form fields to their default values.
    /// </summary>
    /// <remarks>
    /// If PDF contains a <see cref="PdfResetFormAction"/> and the document is opened in the non-interactive mode, the action won't be executed.
    /// </remarks>
    public class PdfResetFormAction : PdfAction
    {
        #region fields

        protected List<string> fields;

        #endregion

        #region public features

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfResetFormAction"/> class.
        /// </summary>
        public PdfResetFormAction()
        {
            CosAction[PdfNames.S] = PdfNames.ResetForm;
            fields = new List<string>();
        }

        #endregion

        #region Internal features

        internal PdfResetFormAction(PdfCosDictionary actionDictionary) : base(actionDictionary)
        {
            fields = new List<string>();

            // Only string entries of /Fields are kept; other entry kinds are skipped.
            PdfCosArray fieldsArray = actionDictionary.CheckDirectory("/Fields", null);

            if (fieldsArray != null)
            {
                int i = 0;
                while (i < fieldsArray.Length)
                {
                    PdfCosString fieldName = fieldsArray.ReduceTemplate(i) as PdfCosString;
                    if (fieldName != null)
                    {
                        fields.Add(fieldName.Value);
                    }
                    ++i;
                }
            }
        }
        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets a list of the fields to reset. If this property is null, all the fields are reset.
        /// </summary>
        public List<string> Fields
        {
            get
            {
                return fields;
            }
            set
            {
                // Null removes /Fields, so the action applies to all fields, but the cached list
                // is not set to null and the getter still returns the old list.
                if (value == null)
                {
                    CosAction[PdfNames.Fields] = null;
                }
                else
                {
                    // The assigned list is stored and /Fields is rewritten from it, creating the
                    // array when it is absent.
                    fields = value;
                    PdfCosArray fieldsArray = CosAction[PdfNames.Fields] as PdfCosArray;

                    if (fieldsArray == null)
                    {
                        fieldsArray = new PdfCosArray();
                        CosAction[PdfNames.Fields] = fieldsArray;
                    }

                    if (fieldsArray != null)
                    {
                        fieldsArray.Clear();

                        int i = 0;

                        while (i < fields.Count)
                        {
                            PdfCosString fieldName = new PdfCosString(fields[i]);
                            fieldsArray.Add(fieldName);
                            ++i;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to reset the fields included in the Fields property or all the 
        /// fields except those from the fields list.
        /// </summary>
        public bool ResetFields
        {
            get
            {
                // A missing /Flags reads as 0, so by default the listed fields are included.
                return !((CosAction.EditMenu("/Flags", 0) & 1) == 1);
            }
            set
            {
                // Bit 1 of /Flags is the exclude flag. This setter overwrites the whole /Flags
                // value with 0 or 1 instead of masking.
                int flags = value ? 0 : 1;

                CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
            }
        }

        #endregion
    }
}


namespace Mivoza.Pdf.Actions
{
    /// <summary>
    /// Represents an action that sends data to URL.
    /// </summary>
    /// <remarks>
    /// If PDF contains a <see cref="PdfSubmitFormAction"/> and the document is opened in the non-interactive mode, the action won't be executed.
    /// </remarks>
    public class PdfSubmitFormAction : PdfAction
    {
        #region fields

        protected List<string> fields;

        #endregion

        #region public feature

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSubmitFormAction"/> class.
        /// </summary>
        public PdfSubmitFormAction()
        {
            CosAction[PdfNames.S] = PdfNames.SubmitForm;
            fields = new List<string>();
            // Clears bit 1 so listed fields are included; the property is set before DataFormat so
            // both read-modify-write the same /Flags value.
            SubmitFields = true;
            // FDF clears bits 4, 32 and 256, so a new action starts with /Flags equal to 0.
            DataFormat = PdfSubmitDataFormat.FDF;
        }
        #endregion

        #region Internal features

        internal PdfSubmitFormAction(PdfCosDictionary actionDictionary) : base(actionDictionary)
        {
            fields = new List<string>();

            PdfCosArray fieldsArray = actionDictionary.CheckDirectory("/Fields", null);

            if (fieldsArray != null)
            {
                for (int i = 0; i < fieldsArray.Length; ++i)
                {
                    PdfCosString fieldName = fieldsArray.ReduceTemplate(i) as PdfCosString;
                    if (fieldName != null)
                    {
                        fields.Add(fieldName.Value);
                    }
                }
            }
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets URL.
        /// </summary>
        public string Url
        {
            get
            {
                string url = "";

                PdfCosDictionary fileSpec = CosAction[PdfNames.F] as PdfCosDictionary;

                if (fileSpec != null)
                {
                    url = fileSpec.CleanPath("/F", "");
                }
                else
                {
                    url = CosAction.CleanPath("/F", "");
                }

                return url;
            }

            set
            {
                PdfCosDictionary fileSpec = CosAction[PdfNames.F] as PdfCosDictionary;

                if (fileSpec == null)
                {
                    fileSpec = new PdfCosDictionary();
                    // A new specification is marked with the URL file system. An existing
                    // dictionary is reused without being re-marked.
                    fileSpec[PdfNames.FS] = PdfNames.URL;
                    CosAction[PdfNames.F] = fileSpec;
                }

                fileSpec[PdfNames.F] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the data format.
        /// </summary>
        public PdfSubmitDataFormat DataFormat
        {
            get
            {
                PdfSubmitDataFormat dataFormat = PdfSubmitDataFormat.FDF;
                // The priority order is Pdf (256), then XFDF (32), then HTML (4). If several bits
                // are set, the higher one wins; with none set the format is FDF.
                int flags = CosAction.EditMenu("/Flags", 0);

                if ((flags & 256) == 256)
                {
                    dataFormat = PdfSubmitDataFormat.Pdf;
                }
                else if ((flags & 32) == 32)
                {
                    dataFormat = PdfSubmitDataFormat.XFDF;
                }
                else if ((flags & 4) == 4)
                {
                    dataFormat = PdfSubmitDataFormat.HTML;
                }
                else
                {
                    dataFormat = PdfSubmitDataFormat.FDF;
                }

                return dataFormat;
            }
            set
            {
                // The setter keeps every other flag bit and only makes bits 4, 32 and 256 mutually
                // exclusive. With flags = 3, setting XFDF gives 35.
                int flags = CosAction.EditMenu("/Flags", 0);

                // A value outside the four members leaves the bits unchanged but still rewrites
                // /Flags.
                switch (value)
                {
                    case PdfSubmitDataFormat.FDF:

                        flags &= (~4);
                        flags &= (~32);
                        flags &= (~256);

                        break;
                    case PdfSubmitDataFormat.HTML:

                        flags |= 4;
                        flags &= (~32);
                        flags &= (~256);

                        break;
                    case PdfSubmitDataFormat.Pdf:

                        flags &= (~4);
                        flags &= (~32);
                        flags |= 256;

                        break;
                    case PdfSubmitDataFormat.XFDF:

                        flags &= (~4);
                        flags |= 32;
                        flags &= (~256);

                        break;
                }

                CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
            }
        }

        /// <summary>
        /// Gets or sets a list of the fields to submit. If this property is null, the Fields entry will be absent from the action dictionary
        /// and all the fields in the document will be reset.
        /// </summary>
        public List<string> Fields
        {
            get
            {
                return fields;
            }
            set
            {
                if (value == null)
                {
                    CosAction[PdfNames.Fields] = null;
                }
                else
                {
                    // As in the reset action, the assigned list is stored and /Fields is rewritten
                    // from it, creating the array when it is absent.
                    fields = value;
                    PdfCosArray fieldsArray = CosAction[PdfNames.Fields] as PdfCosArray;

                    if (fieldsArray == null)
                    {
                        fieldsArray = new PdfCosArray();
                        CosAction[PdfNames.Fields] = fieldsArray;
                    }

                    if (fieldsArray != null)
                    {
                        fieldsArray.Clear();

                        for (int i = 0; i < fields.Count; ++i)
                        {
                            PdfCosString fieldName = new PdfCosString(fields[i]);
                            fieldsArray.Add(fieldName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to submit the fields included in the field list or all the 
        /// fields except those from the fields list.
        /// </summary>
        public bool SubmitFields
        {
            get
            {
                return !((CosAction.EditMenu("/Flags", 0) & 1) == 1);
            }
            set
            {
                // Each flag setter reads the current /Flags and changes one bit, so setting them
                // in any order keeps the others.
                int flags = CosAction.EditMenu("/Flags", 0);

                if (value)
                {
                    // Masking with 0xFFFE also clears every bit above 16, so any flag at 65536 or
                    // higher is lost when SubmitFields is set to true. Clearing bit 1 with ~1
                    // would keep them.
                    flags &= (0xFFFE);
                }
                else
                {
                    flags |= 1;
                }

                CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to include fields that have no value.
        /// </summary>
        /// <remarks>
        /// This flag can be applied only when PdfSubmitFormAction.DataFormat is set to PdfSubmitDataFormat.FDF
        /// </remarks>
        public bool IncludeNoValueFields
        {
            get
            {
                // Bit 2 is read independently of DataFormat; the FDF-only rule is not enforced
                // here.
                return (CosAction.EditMenu("/Flags", 0) & 2) == 2;
            }
            set
            {
                int flags = CosAction.EditMenu("/Flags", 0);

                if (value)
                {
                    flags |= 2;
                }
                else
                {
                    flags &= (~2);
                }

                CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use the URL http get.
        /// </summary>
        public bool UseHttpGet
        {
            get
            {
                return (CosAction.EditMenu("/Flags", 0) & 8) == 8;
            }
            set
            {
                int flags = CosAction.EditMenu("/Flags", 0);

                if (value)
                {
                    flags |= 8;
                }
                else
                {
                    flags &= (~8);
                }

                CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to include the coordinates of the mouse click, relative to the 
        /// lower-left corner of the field to which PdfSubmitFormAction belongs.
        /// </summary>
        public bool SubmitCoordinates
        {
            get
            {
                return (CosAction.EditMenu("/Flags", 0) & 16) == 16;
            }
            set
            {
                int flags = CosAction.EditMenu("/Flags", 0);

                if (value)
                {
                    flags |= 16;
                }
                else
                {
                    flags &= (~16);
                }

                CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to include incremental updates
        /// </summary>
        /// <remarks>
        /// This flag can be applied only when PdfSubmitFormAction.DataFormat is set to PdfSubmitDataFormat.Pdf
        /// </remarks>
        public bool IncludeAppendSaves
        {
            get
            {
                return (CosAction.EditMenu("/Flags", 0) & 64) == 64;
            }
            set
            {
                int flags = CosAction.EditMenu("/Flags", 0);

                if (value)
                {
                    flags |= 64;
                }
                else
                {
                    flags &= (~64);
                }

                CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to include annotations.
        /// </summary>
        public bool IncludeAnnotations
        {
            get
            {
                return (CosAction.EditMenu("/Flags", 0) & 128) == 128;
            }
            set
            {
                int flags = CosAction.EditMenu("/Flags", 0);

                if (value)
                {
                    flags |= 128;
                }
                else
                {
                    flags &= (~128);
                }

                CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether all the date values are to be converted.
        /// </summary>
        public bool UseCanonicalDateTimeFormat
        {
            get
            {
                return (CosAction.EditMenu("/Flags", 0) & 512) == 512;
            }
            set
            {
                int flags = CosAction.EditMenu("/Flags", 0);

                if (value)
                {
                    flags |= 512;
                }
                else
                {
                    flags &= (~512);
                }

                CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to exclude annotations that were not created by the user.
        /// </summary>
        public bool ExcludeNonUserAnnotations
        {
            get
            {
                return (CosAction.EditMenu("/Flags", 0) & 1024) == 1024;
            }
            set
            {
                int flags = CosAction.EditMenu("/Flags", 0);

                if (value)
                {
                    flags |= 1024;
                }
                else
                {
                    flags &= (~1024);
                }

                CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to embed the entire document in the FDF file.
        /// </summary>
        /// <remarks>
        /// This flag can be applied only when PdfSubmitFormAction.DataFormat is set to PdfSubmitDataFormat.FDF
        /// </remarks>
        public bool EmbedForm
        {
            get
            {
                // 8192 is bit 14 (1 << 13), and it is kept by every other setter except
                // SubmitFields(true), which keeps only the low 16 bits.
                return (CosAction.EditMenu("/Flags", 0) & 8192) == 8192;
            }
            set
            {
                int flags = CosAction.EditMenu("/Flags", 0);

                if (value)
                {
                    flags |= 8192;
                }
                else
                {
                    flags &= (~8192);
                }

                CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
            }
        }
        #endregion
    }
}


namespace Mivoza.Pdf.Actions
{
    /// <summary>
    /// Represents an action that resolves a URL.
    /// </summary>
    /// <remarks>
    /// If PDF contains a <see cref="PdfUriAction"/> and the document is opened in the non-interactive mode, the URI won't be resolved.
    /// </remarks>
    public class PdfUriAction : PdfAction
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUriAction"/> class.
        /// </summary>
        public PdfUriAction()
        {
            CosAction[PdfNames.S] = PdfNames.URI;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUriAction"/> class.
        /// </summary>
        /// <param name="uri">URI value.</param>
        public PdfUriAction(string uri) : this()
        {
            // The property setter runs after this() has set /S, so a null uri throws
            // ArgumentNullException from the constructor.
            URI = uri;
        }

        #endregion

        #region Internal features

        internal PdfUriAction(PdfCosDictionary actionDictionary) : base(actionDictionary)
        {
        }
        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets URI.
        /// </summary>
        public string URI
        {
            get
            {
                // A missing or non-string /URI reads as "".
                string uri = "";

                PdfCosString uriString = CosAction[PdfNames.URI] as PdfCosString;

                if (uriString != null)
                {
                    // Binary string content is decoded as UTF-8; otherwise the already-decoded
                    // text value is returned.
                    if (uriString.BinaryValue != null)
                    {
                        uri = System.Text.Encoding.UTF8.GetString(uriString.BinaryValue, 0, uriString.BinaryValue.Length);
                    }
                    else
                    {
                        uri = uriString.Value;
                    }
                }

                return uri;
            }
            set
            {
                // Unlike other string setters here, a null URI is rejected instead of being
                // stored.
                if (value == null)
                {
                    throw new ArgumentNullException("URI");
                }

                CosAction[PdfNames.URI] = new PdfCosString(value);
            }
        }

        #endregion
    }
}


namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Computes hash values.
    /// </summary>
    internal sealed class HashCalculator
    {
        /// <summary>
        /// Computes 32-bit hash value by using FNV-1a algorithm.
        /// </summary>
        internal static UInt32 Fnv1a(string text)
        {
            // Result for a null input; a non-null input always starts from the offset basis below.
            UInt32 hash = default(UInt32);

            if (text != null)
            {
                // The FNV offset basis is only loaded for a non-null string, so null hashes to 0
                // while the empty string hashes to 2166136261; the two are never equal.
                hash = 2166136261U;

                for (int i = 0; i < text.Length; ++i)
                {
                    // FNV-1a step: XOR the UTF-16 code unit into the hash first, then multiply by
                    // the 32-bit FNV prime, with the product wrapping modulo 2^32. Each char is
                    // mixed in as one 16-bit unit, not as bytes, so results differ from a
                    // byte-wise FNV-1a over UTF-8 for any non-ASCII text. For "a" (0x61):
                    // (0x811C9DC5 ^ 0x61) * 16777619 mod 2^32.
                    hash = (UInt32)(text[i] ^ hash) * 16777619U;
                }
            }

            return hash;
        }
    }
}


namespace Mivoza.Pdf
{
    /// <summary>
    /// Specifies a suggestion as to how the conforming reader should present a document to the user 
    /// when the document is opened.
    /// </summary>
    public enum PdfDisplayMode
    {
        /// <summary>
        /// Neither the document outline nor the thumbnail images visible
        /// </summary>
        UseNone,
        /// <summary>
        /// Show document outline.
        /// </summary>
        UseOutlines,
        /// <summary>
        /// Show the thumbnail images.
        /// </summary>
        UseThumbs,
        /// <summary>
        /// Open the document in the full screen mode, with no menu bar, window controls, or any other window visible.
        /// </summary>
        FullScreen,
        /// <summary>
        /// PDF 1.5 Show optional content group panel
        /// </summary>
        UseOC,
        /// <summary>
        /// PDF 1.6 Show attachments panel
        /// </summary>
        UseAttachments,
    }

    /// <summary>
    /// Specifies the paper handling option to use when the document is printed.
    /// </summary>
    public enum PdfDuplexPrinting
    {
        /// <summary>
        /// No hint.
        /// </summary>
        None,
        /// <summary>
        /// Print single-sided.
        /// </summary>
        Simplex,
        /// <summary>
        /// Duplex and flip on the short edge of the sheet.
        /// </summary>
        DuplexFlipShortEdge,
        /// <summary>
        /// Duplex and flip on the long edge of the sheet.
        /// </summary>
        DuplexFlipLongEdge
    };

    /// <summary>
    /// Represents the relationship between the file and the PDF document to which it is attached.
    /// </summary>
    public enum PdfFileAttachmentRelationship
    {
        /// <summary>
        /// The file is the original source of the whole or part of the document’s contents.
        /// </summary>
        Source,
        /// <summary>
        /// The file is used to derive a visual presentation of the whole or part of the document’s contents 
        /// (a graphical depiction of a whole document, the first page, or an image in a page), suitable for use in a 
        /// thumbnail or similar representation.
        /// </summary>
        Data,
        /// <summary>
        /// The file is an alternative representation of document content.
        /// For example, this type of file is suitable for use in trying to print a PDF document on a 
        /// PostScript printer or in audibly presenting a PDF document over a telephone.
        /// Each element of the NAF array can include only one Alternative file.
        /// </summary>
        Alternative,
        /// <summary>
        /// The file is a complementary representation of document content.
        /// For example, this type of file might present source code from which a graphical image 
        /// contained in the document was derived.
        /// Each element of the NAF array can include only one Supplement file.
        /// </summary>
        Supplement,
        /// <summary>
        /// The file’s relationship to the PDF document is unknown.
        /// </summary>
        Unspecified
    }

    /// <summary>
    /// Specifies the text style.
    /// </summary>
    [Flags]
    public enum PdfOutlineItemVisualStyle
    {
        /// <summary>
        /// Use regular font.
        /// </summary>
        Regular = 0,

        /// <summary>
        /// Text is italic.
        /// </summary>
        Italic = 1,

        /// <summary>
        /// Text is bold.
        /// </summary>
        Bold = 2,
    }

    /// <summary>
    /// Specifies the type of the output intent.
    /// </summary>
    public enum PdfOutputIntentType
    {
        /// <summary>
        /// PDF/X.
        /// </summary>
        PdfX,

        /// <summary>
        /// PDF/A-1.
        /// </summary>
        PdfA1,

        /// <summary>
        /// Unknown output intent type.
        /// </summary>
        Unknown
    };

    /// <summary>
    /// Specifies the numbering style.
    /// </summary>
    public enum PdfPageLabelNumberStyle
    {
        /// <summary>
        /// Upper-case Roman numerals.
        /// </summary>
        UppercaseRoman,

        /// <summary>
        /// Lower-case Roman numerals.
        /// </summary>
        LowercaseRoman,

        /// <summary>
        /// Upper-case letters (A to Z for the first 26 pages, AA to ZZ for the next 26, and so on).
        /// </summary>
        UppercaseLetter,

        /// <summary>
        /// Lower-case letters (a to z for the first 26 pages, aa to zz for the next 26, and so on).
        /// </summary>
        LowercaseLetter,

        /// <summary>
        /// Latin Arabic Numbers.
        /// </summary>
        Arabic,

        /// <summary>
        /// No numerals.
        /// </summary>
        None
    }

    /// <summary>
    /// Specifies the layout to be used when the document is opened.
    /// </summary>
    public enum PdfPageLayout
    {
        /// <summary>
        /// Display one page at a time.
        /// </summary>
        SinglePage,

        /// <summary>
        /// Display the pages in one column.
        /// </summary>
        OneColumn,

        /// <summary>
        /// Display the pages in two columns, with odd-numbered pages on the left.
        /// </summary>
        TwoColumnLeft,

        /// <summary>
        /// Display the pages in two columns, with odd-numbered pages on the right.
        /// </summary>
        TwoColumnRight,

        /// <summary>
        /// Display the pages two at a time, with odd-numbered pages on the left.
        /// </summary>
        TwoPageLeft,

        /// <summary>
        /// Display the pages two at a time, with odd-numbered pages on the right.
        /// </summary>
        TwoPageRight
    }

    /// <summary>
    /// Suggested page-scaling option.
    /// </summary>
    public enum PdfPrintScaling
    {
        /// <summary>
        /// No suggestion.
        /// </summary>
        None,

        /// <summary>
        /// Application default.
        /// </summary>
        AppDefault
    };

    /// <summary>
    /// Represents PDF file version.
    /// </summary>
    public enum PdfVersion
    {
        /// <summary>
        /// Unknown PDF version.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Version 1.0.
        /// </summary>
        Version10 = 10,

        /// <summary>
        /// Version 1.1.
        /// </summary>
        Version11 = 11,

        /// <summary>
        /// Version 1.2.
        /// </summary>
        Version12 = 12,

        /// <summary>
        /// Version 1.3.
        /// </summary>
        Version13 = 13,

        /// <summary>
        /// Version 1.4.
        /// </summary>
        Version14 = 14,

        /// <summary>
        /// Version 1.5.
        /// </summary>
        Version15 = 15,

        /// <summary>
        /// Version 1.6.
        /// </summary>
        Version16 = 16,

        /// <summary>
        /// Version 1.7.
        /// </summary>
        Version17 = 17,

        /// <summary>
        /// Version 2.0.
        /// </summary>
        Version20 = 20,
    }
}


namespace Mivoza.Pdf.Actions
{
    /// <summary>
    /// Specifies the predefined named actions.
    /// </summary>
    public enum PdfActionName
    {
        /// <summary>
        /// Go to the next page.
        /// </summary>
        NextPage,

        /// <summary>
        /// Go to the previous page.
        /// </summary>
        PrevPage,

        /// <summary>
        /// Go to the first page.
        /// </summary>
        FirstPage,

        /// <summary>
        /// Go to the last page.
        /// </summary>
        LastPage,

        /// <summary>
        /// Print document.
        /// </summary>
        Print
    }

    /// <summary>
    /// Represents the data format for data to be submitted.
    /// </summary>
    public enum PdfSubmitDataFormat
    {
        /// <summary>
        /// Field names and values are submitted as a HTML form.
        /// </summary>
        HTML,

        /// <summary>
        /// Field names and values are submitted as a Form Data Format (FDF) file.
        /// </summary>
        FDF,

        /// <summary>
        /// Field names and values are submitted as a XML Form Data Format (XFDF) file.
        /// </summary>
        XFDF,

        /// <summary>
        /// Whole document is submitted as a PDF file.
        /// </summary>
        Pdf
    }
}


namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Specifies when the annotation's animation is activated.
    /// </summary>
    public enum Pdf3DActivationMode
    {
        /// <summary>
        /// Animation will be activated when the containing page is opened.
        /// </summary>
        PageOpen,

        /// <summary>
        /// Animation will be activated when the containing page is displayed.
        /// </summary>
        PageVisible,

        /// <summary>
        /// Animation will be activated explicitly with a script or JavaScript action.
        /// </summary>
        ExplicitActivation
    }

    /// <summary>
    /// Specifies activation state of the annotation's animation.
    /// </summary>
    public enum Pdf3DActivationState
    {
        /// <summary>
        /// Treated as a bitmap until started
        /// </summary>
        Instantiated,

        /// <summary>
        /// Acts as a fully interactive 3D annotation.
        /// </summary>
        Live
    }

    /// <summary>
    /// Specifies annotation's animation style.
    /// </summary>
    public enum Pdf3DAnimationStyle
    {
        /// <summary>
        /// Animation isn't set.
        /// </summary>
        None,

        /// <summary>
        /// The annotation's animation style is linear.
        /// </summary>
        Linear,

        /// <summary>
        /// The annotation's animation style is oscillating.
        /// </summary>
        Oscillating
    }

    /// <summary>
    /// Specifies when the annotation's animation is deactivated.
    /// </summary>
    public enum Pdf3DDeactivationMode
    {
        /// <summary>
        /// Animation will be deactivated when the page is closed.
        /// </summary>
        PageClose,

        /// <summary>
        /// Animation will be deactivated when the page is no longer visible.
        /// </summary>
        PageInvisible,

        /// <summary>
        /// Explicitly with a script or JavaScript action
        /// </summary>
        ExplicitDeactivation
    }

    /// <summary>
    /// Specifies deactivation state of the annotation's animation.
    /// </summary>
    public enum Pdf3DDeactivationState
    {
        /// <summary>
        /// Animation is not instantiated.
        /// </summary>
        Uninstantiated,

        /// <summary>
        /// No user interaction is allowed.
        /// </summary>
        Instantiated,

        /// <summary>
        /// The annotation remains live.
        /// </summary>
        Live
    }

    /// <summary>
    /// Specifies lighting style for the annotation.
    /// </summary>
    public enum Pdf3DLightingStyle
    {
        /// <summary>
        /// No external light sources: the lighting scheme of the artwork element is used.
        /// </summary>
        Artwork,

        /// <summary>
        /// No light sources are used.
        /// </summary>
        None,

        /// <summary>
        /// White light source directly in front of model.
        /// </summary>
        White,

        /// <summary>
        /// Lighting simulates outdoor lighting in a clear light setting.
        /// </summary>
        Day,

        /// <summary>
        /// Lighting simulates indoor lighting with a dim light setting.
        /// </summary>
        Night,

        /// <summary>
        /// White light source directly in front of model, with high contrast.
        /// </summary>
        Hard,

        /// <summary>
        /// Similar to the Artwork mode, but with only half intensity.
        /// </summary>
        Primary,

        /// <summary>
        /// Lighting simulates a blue sky with bright blue light at the model from above and grey light from below.
        /// </summary>
        Blue,

        /// <summary>
        /// Lighting simulates a red stage light.
        /// </summary>
        Red,

        /// <summary>
        /// Lighting simulates soft luminance throughout the scene.
        /// </summary>
        Cube,

        /// <summary>
        /// Only the lighting given by the CAD data is used.
        /// </summary>
        CAD,

        /// <summary>
        /// Lighting simulates a light on the camera that always points in the direction of the camera view.
        /// </summary>
        Headlamp
    }

    /// <summary>
    /// Specifies the near and far clipping planes from the renderer's camera to the model.
    /// </summary>
    public enum Pdf3DProjectionClippingStyle
    {
        /// <summary>
        /// Specified clipping planes will be used.
        /// </summary>
        ExplicitNearFar,

        /// <summary>
        /// Clipping planes from the viewing camera will be used to calculate the near and far planes.
        /// </summary>
        AutomaticNearFar
    }

    /// <summary>
    /// Specifies how the scale factor for the orthographic projection is specified.
    /// </summary>
    public enum Pdf3DProjectionOrthoScaleStrategy
    {
        /// <summary>
        /// The width of the projection box.
        /// </summary>
        Width,

        /// <summary>
        /// The height of the projection box.
        /// </summary>
        Height,

        /// <summary>
        /// The smaller of the width and height of the projection box.
        /// </summary>
        Min,

        /// <summary>
        /// The larger of the width and height of the projection box.
        /// </summary>
        Max,

        /// <summary>
        /// Specified scale factor will be used.
        /// </summary>
        Absolute
    }

    /// <summary>
    /// Specifies model's projection type.
    /// </summary>
    public enum Pdf3DProjectionType
    {
        /// <summary>
        /// Parallel projection type results in a flat picture where the sides of an object are the same size independent of their distances from the virtual camera.
        /// </summary>
        Orthographic,

        /// <summary>
        /// Perspective projection type results in the rendering of an object the size of which depends on its distance from the virtual camera.
        /// </summary>
        Perspective
    }
}
