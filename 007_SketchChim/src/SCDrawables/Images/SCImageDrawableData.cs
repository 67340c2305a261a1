/*
 * Serializable data behind an image drawable. It holds the main file, an alternative file, an
 * error fallback, a fill-space flag and flags for load state. The setters for File, Alternative
 * and Error compare the old and new values with !=. Only when they differ do they raise both
 * ImageChanged and the base Changed flag; FillsSpace raises only Changed. ChangeImage copies
 * another handler's paths and size through these same setters. SCSkiaImage reads the paths through
 * GetFilePath, GetAlternative and GetError, and clears both flags when it starts a reload.
 */
using BraneRa;
using Newtonsoft.Json;
using SketchChim.Menus;
using SketchChim.FileSync;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SkiaSharp;
using System;
using LorleVel;
using SketchChim.Interfaces.ISCDrawables;
using CloudLibrary;

namespace SketchChim.SCDrawables.Images
{
    public class SCImageDrawableData : SCBaseDrawableData, ISCImageDrawableHandler
    {
        #region properties
        [JsonIgnore]
        new public int? OwnerId { get; }
        [JsonIgnore]
        public bool ImageChanged { get; set; } = false;
        [JsonProperty]
        private bool fillsspace { get; set; }
        protected bool FillsSpace
        {
            get
            {
                return fillsspace;
            }
            set
            {
                // The values are compared before assigning, so Changed is raised only by a real
                // change. Setting the same value leaves the flag as it was.
                bool changed = fillsspace != value;
                fillsspace = value;
                if (changed)
                    Changed = true;
            }
        }
        /// <summary>
        /// Backing store for File. It is serialized through the protected File property, which
        /// carries JsonProperty.
        /// </summary>
        private SCFileInfo file { get; set; }
        [JsonProperty]
        protected SCFileInfo File
        {
            get
            {
                return file;
            }
            set
            {
                bool changed = file != value;
                file = value;
                if (changed)
                {
                    ImageChanged = true;
                    Changed = true;
                }
            }
        }

        [JsonProperty]
        private bool inProgress { get; set; }
        [JsonIgnore]
        public bool InProgress
        {
            get
            {
                return inProgress;
            }
            set
            {
                inProgress = value;
            }
        }

        [JsonProperty]
        private bool asyncLoad { get; set; }
        [JsonIgnore]
        public bool AsyncLoad
        {
            get
            {
                return asyncLoad;
            }
            set
            {
                asyncLoad = value;
            }
        }
        [JsonProperty]
        private SCFileInfo alternative { get; set; }
        protected SCFileInfo Alternative
        {
            get
            {
                return alternative;
            }
            set
            {
                bool changed = alternative != value;
                alternative = value;
                if (changed)
                {
                    ImageChanged = true;
                    Changed = true;
                }
            }
        }
        [JsonProperty]
        private SCSize size { get; set; }
        [JsonProperty]
        private SCFileInfo error { get; set; }
        protected SCFileInfo Error
        {
            get
            {
                // A null error falls back to a new Error.png resource entry on every read.
                // GetError therefore never returns null, and each such call returns a different
                // instance.
                if (error == null)
                    return new SCFileInfo(FILETYPE.FROMRESOURCES, "Error.png");
                return error;
            }
            set
            {
                bool changed = error != value;
                error = value;
                if (changed)
                {
                    ImageChanged = true;
                    Changed = true;
                }
            }
        }
        #endregion
        #region constructor
        [JsonConstructor]
        public SCImageDrawableData() : base() { }
        public SCImageDrawableData(SCFileInfo fileInfo, float xSize, float ySize, ViewType viewType,
            CLICKTYPE touchArea = CLICKTYPE.None, SCFileInfo alternative_from = null, SCFileInfo error = null,
            PAINT? fillPaintName = null, PAINT? borderPaintName = null, SCProperties.Positioning _posing=null, bool fill_space=false) :
         base(xSize, ySize, viewType, touchArea, null, fillPaintName, borderPaintName,_posing)
        {
            // Changed is set explicitly because the setters below raise it only on a difference.
            // For example, passing a null alternative to a new object compares equal and raises
            // nothing.
            Changed = true;
            this.File = fileInfo;
            this.Alternative = alternative_from;
            this.Error = error;
            FillsSpace = fill_space;
            // Every constructor turns async loading on, and the copy constructor does so whatever
            // the copied object's setting was.
            AsyncLoad = true;
        }

        public SCImageDrawableData(int? IDInRecord, SCFileInfo fileInfo, float xSize, float ySize, ViewType viewType,
            CLICKTYPE touchArea = CLICKTYPE.None, SCFileInfo alternative_from = null, SCFileInfo error = null,
            PAINT? fillPaintName = null, PAINT? borderPaintName = null, SCProperties.Positioning _posing = null,bool fill_space=false) :
         base(xSize, ySize, viewType, touchArea, null, fillPaintName, borderPaintName, _posing)
        {
            // Id of the owning record; this is the only constructor that sets it.
            OwnerId= IDInRecord;
            Changed = true;
            this.File = fileInfo;
            this.Alternative = alternative_from;
            this.Error = error;
            FillsSpace = fill_space;
            AsyncLoad = true;
        }
        /// <summary>
        /// copyconstructor
        /// </summary>
        /// <param name="imgt"></param>
        public SCImageDrawableData(SCImageDrawableData imgt) : base(imgt)
        {
            OwnerId = imgt.OwnerId;
            // File and Alternative are copied as references, so both objects share the same
            // SCFileInfo instances. A later SetMainType on one of them also changes the other.
            File = imgt.File;
            Alternative = imgt.Alternative;
            Error = imgt.Error;
            FillsSpace = imgt.FillsSpace;
            AsyncLoad = true;
        }
        #endregion
        /// <summary>
        /// All changes go through the setters, so ImageChanged and Changed are raised only if a
        /// path actually differs.
        /// </summary>
        public void ChangeImage(ISCImageDrawableHandler newimage)
        {
            this.SetFilePath(newimage.GetFilePath());
            this.SetHeight(newimage.GetHeight());
            this.SetWidth(newimage.GetWidth());
            this.SetAlternative(newimage.GetAlternative());
            this.SetError(newimage.GetError());
        }
        public virtual SCFileInfo GetAlternative()
        {
            return Alternative;
        }
        public virtual SCFileInfo GetError()
        {
            return Error;
        }

        public void SetFilePath(SCFileInfo path)
        {
            this.File = path;
        }
        public void SetAlternative(SCFileInfo alternative)
        {
            this.Alternative = alternative;
        }
        public void SetError(SCFileInfo error)
        {
            this.Error = error;
        }

        public void SetMainType(FILETYPE type)
        {
            // Changes the SCFileInfo in place without raising ImageChanged or Changed. It throws
            // if File is null.
            this.File.Type = type;
        }
        public void SetAlternativeType(FILETYPE type)
        {
            // Unlike SetMainType, a null Alternative is skipped quietly.
            if (Alternative != null)
            {
                this.Alternative.Type = type;
            }
        }
        public FILETYPE GetMainType()
        {
            return File.Type;
        }
        public FILETYPE? GetAlternativeType()
        {
            return Alternative?.Type;
        }
        public SCFileInfo GetFilePath()
        {
            return File;
        }
        public bool GetFillsSpace()
        {
            return FillsSpace;
        }
    }
}
