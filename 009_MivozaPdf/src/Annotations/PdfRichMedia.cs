/*
 * Models rich media content as wrappers over COS dictionaries, each property writing straight into
 * the wrapped dictionary. A content object owns one asset collection that mirrors a /Names array
 * of alternating name and file specification entries. It passes that same collection to its
 * configurations, which hand it to their instance collections. A loaded instance looks up its
 * asset by reference in the collection it is given, so assets must be loaded before
 * configurations. Parameters and settings objects hold the Flash variables and the activation and
 * deactivation dictionaries.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Items map to pairs in /Names: list index i sits at array positions 2i for the name and 2i+1
    /// for the dictionary, so index 1 uses positions 2 and 3. This mapping holds only while every
    /// pair in the array was loaded.
    /// </summary>
    public class PdfRichMediaAssetCollection : Collection<PdfRichMediaAsset>
    {
        private PdfCosDictionary cosDictionary;

        internal PdfRichMediaAssetCollection()
        {
            this.cosDictionary = new PdfCosDictionaryContainer();
            this.cosDictionary[PdfNames.Names] = new PdfCosArray();
        }

        /// <summary>
        /// Adds an empty /Names array when none exists, so later edits always find one. Integer
        /// division ignores an odd trailing element: a length of 5 gives two pairs, and element 4
        /// is never read. Pairs with a non-string key or a non-dictionary value are skipped, and
        /// insertIndex counts only kept pairs. base.InsertItem is used so loading does not write
        /// back to the array.
        /// </summary>
        internal PdfRichMediaAssetCollection(PdfCosDictionary cosDictionary)
        {
            this.cosDictionary = cosDictionary;
            PdfCosArray names = cosDictionary[PdfNames.Names] as PdfCosArray;

            if (names == null)
            {
                names = new PdfCosArray();
                cosDictionary[PdfNames.Names] = names;
            }

            int insertIndex = 0;

            for (int i = 0; i < names.Length / 2; i++)
            {
                PdfCosString assetName = names[2 * i] as PdfCosString;
                if (assetName != null)
                {
                    PdfCosDictionary assetDictionary = names[2 * i + 1] as PdfCosDictionary;
                    if (assetDictionary != null)
                    {
                        PdfRichMediaAsset asset = new PdfRichMediaAsset(assetName.Value, assetDictionary);
                        base.InsertItem(insertIndex++, asset);
                    }
                }
            }
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return cosDictionary; }
        }

        /// <summary>
        /// If the asset's file specification dictionary is already in the array, nothing changes,
        /// not even the list, so a duplicate add is dropped without notice.
        /// </summary>
        protected override void InsertItem(int index, PdfRichMediaAsset newItem)
        {
            PdfCosArray names = cosDictionary[PdfNames.Names] as PdfCosArray;

            if (names.IndexOf(newItem.FileSpec.Dictionary) == -1)
            {
                // The name goes in first so that the dictionary, inserted at 2i+1, lands right
                // after it.
                names.Insert(2 * index, new PdfCosString(newItem.AssetName));
                names.Insert((2 * index) + 1, newItem.FileSpec.Dictionary);
                base.InsertItem(index, newItem);
            }
        }

        /// <summary>
        /// Overwrites both slots of the pair in place. The guard also blocks any asset whose
        /// dictionary already sits in the array, including setting the same asset again at its own
        /// index, and in that case neither array nor list changes.
        /// </summary>
        protected override void SetItem(int index, PdfRichMediaAsset newItem)
        {
            PdfCosArray names = cosDictionary[PdfNames.Names] as PdfCosArray;

            if (names.IndexOf(newItem.FileSpec.Dictionary) == -1)
            {
                names[2 * index] = new PdfCosString(newItem.AssetName);
                names[(2 * index) + 1] = newItem.FileSpec.Dictionary;
                base.SetItem(index, newItem);
            }
        }

        /// <summary>
        /// The dictionary at 2i+1 goes before the name at 2i. Removing the name first would shift
        /// the dictionary down to 2i, and the second call would then delete the next pair's name.
        /// For index 1, positions 3 and then 2 are removed.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            PdfCosArray names = cosDictionary[PdfNames.Names] as PdfCosArray;
            names.RemoveAt((2 * index) + 1);
            names.RemoveAt(2 * index);
        }

        /// <summary>
        /// Clears the array, including pairs the loader skipped, before the list.
        /// </summary>
        protected override void ClearItems()
        {
            PdfCosArray names = cosDictionary[PdfNames.Names] as PdfCosArray;
            names.Clear();
            base.ClearItems();
        }
    }

    /// <summary>
    /// Its instance collection receives the asset collection passed in, so instance assets can be
    /// matched against the content's assets.
    /// </summary>
    public class PdfRichMediaConfiguration
    {
        PdfCosDictionary cosDictionary;
        PdfRichMediaInstanceCollection instances;

        /// <summary>
        /// New configurations default to the Flash subtype. Their instance collection gets a fresh,
        /// empty asset collection that is linked to no content's assets.
        /// </summary>
        public PdfRichMediaConfiguration()
        {
            this.cosDictionary = new PdfCosDictionaryContainer();
            this.cosDictionary[PdfNames.Type] = PdfNames.RichMediaConfiguration;
            this.cosDictionary[PdfNames.Subtype] = PdfNames.Flash;
            this.instances = new PdfRichMediaInstanceCollection(this, new PdfRichMediaAssetCollection());
        }

        internal PdfRichMediaConfiguration(PdfCosDictionary cosDictionary, PdfRichMediaAssetCollection assets)
        {
            this.cosDictionary = cosDictionary;
            this.instances = new PdfRichMediaInstanceCollection(this, assets);
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return cosDictionary; }
            set { cosDictionary = value; }
        }

        /// <summary>
        /// A missing or unrecognised /Subtype reads as Unknown. Setting Unknown stores null under
        /// /Subtype, and an enum value the switch does not handle leaves /Subtype unchanged.
        /// </summary>
        public PdfRichMediaType MediaType
        {
            get
            {
                PdfRichMediaType mediaType = PdfRichMediaType.Unknown;
                PdfCosName subtype = cosDictionary[PdfNames.Subtype] as PdfCosName;
                if (subtype != null)
                {
                    switch (subtype.Value)
                    {
                        case "/3D":
                            mediaType = PdfRichMediaType.ThreeD;
                            break;
                        case "/Flash":
                            mediaType = PdfRichMediaType.Flash;
                            break;
                        case "/Sound":
                            mediaType = PdfRichMediaType.Sound;
                            break;
                        case "/Video":
                            mediaType = PdfRichMediaType.Video;
                            break;
                    }
                }

                return mediaType;
            }
            set
            {
                switch (value)
                {
                    case PdfRichMediaType.Unknown:
                        cosDictionary[PdfNames.Subtype] = null;
                        break;
                    case PdfRichMediaType.ThreeD:
                        cosDictionary[PdfNames.Subtype] = PdfNames._3D;
                        break;
                    case PdfRichMediaType.Flash:
                        cosDictionary[PdfNames.Subtype] = PdfNames.Flash;
                        break;
                    case PdfRichMediaType.Sound:
                        cosDictionary[PdfNames.Subtype] = PdfNames.Sound;
                        break;
                    case PdfRichMediaType.Video:
                        cosDictionary[PdfNames.Subtype] = PdfNames.Video;
                        break;
                }
            }
        }

        public PdfRichMediaInstanceCollection Instances
        {
            get { return instances; }
        }
    }

    public class PdfRichMediaContent
    {
        PdfCosDictionary cosDictionary;
        PdfRichMediaConfigurationCollection configurations;
        PdfRichMediaAssetCollection assets;

        public PdfRichMediaContent()
        {
            this.cosDictionary = new PdfCosDictionaryContainer();
            this.cosDictionary[PdfNames.Type] = PdfNames.RichMediaContent;
            // Assets is set through its setter so that /Assets is written, and before
            // configurations so that they receive the same collection.
            this.Assets = new PdfRichMediaAssetCollection();
            this.configurations = new PdfRichMediaConfigurationCollection(this, assets);
        }

        /// <summary>
        /// An existing /Assets dictionary is wrapped by assigning the field, because the entry is
        /// already there. Otherwise a new collection goes through the setter, which adds /Assets to
        /// the loaded dictionary. Assets is settled first because the configuration collection is
        /// built from it.
        /// </summary>
        internal PdfRichMediaContent(PdfCosDictionary cosDictionary)
        {
            this.cosDictionary = cosDictionary;
            PdfCosDictionary assetsDictionary = cosDictionary[PdfNames.Assets] as PdfCosDictionary;
            if (assetsDictionary != null)
            {
                assets = new PdfRichMediaAssetCollection(assetsDictionary);
            }
            else
            {
                this.Assets = new PdfRichMediaAssetCollection();
            }

            this.configurations = new PdfRichMediaConfigurationCollection(this, assets);
        }


        internal PdfCosDictionary CosDictionary
        {
            get { return cosDictionary; }
            set { cosDictionary = value; }
        }

        public PdfRichMediaConfigurationCollection Configurations
        {
            get { return configurations; }
        }

        public PdfRichMediaAssetCollection Assets
        {
            get { return this.assets; }
            // Replacing the collection here does not update the one already handed to
            // configurations.
            internal set
            {
                this.assets = value;
                if (assets != null)
                {
                    this.cosDictionary[PdfNames.Assets] = assets.CosDictionary;
                }
                else
                {
                    this.cosDictionary[PdfNames.Assets] = null;
                }
            }
        }
    }

    public class PdfRichMediaInstance
    {
        PdfCosDictionary cosDictionary;
        PdfRichMediaParameters parameters;
        PdfRichMediaAsset asset;

        public PdfRichMediaInstance()
        {
            this.cosDictionary = new PdfCosDictionaryContainer();
            this.cosDictionary[PdfNames.Type] = PdfNames.RichMediaInstance;
            this.cosDictionary[PdfNames.Subtype] = PdfNames.Flash;
            this.Parameters = new PdfRichMediaParameters();
        }

        /// <summary>
        /// A missing or non-dictionary /Params leaves Parameters null, with no default created,
        /// unlike the public constructor.
        /// </summary>
        internal PdfRichMediaInstance(PdfCosDictionary cosDictionary, PdfRichMediaAssetCollection assets)
        {
            this.cosDictionary = cosDictionary;
            PdfCosDictionary paramsDictionary = cosDictionary[PdfNames.Params] as PdfCosDictionary;
            if (paramsDictionary != null)
            {
                this.parameters = new PdfRichMediaParameters(paramsDictionary);
            }

            // The asset is matched by object identity with each asset's file specification
            // dictionary, not by name. The loop runs to the end, so when several assets match, the
            // last one wins.
            PdfCosDictionary assetDictionary = cosDictionary[PdfNames.Asset] as PdfCosDictionary;
            int i = 0;
            while (i < assets.Count)
            {
                if (Object.ReferenceEquals(assets[i].FileSpec.Dictionary, assetDictionary))
                {
                    asset = assets[i];
                }
                i++;
            }

            // When no shared asset matches, a standalone asset named "RichMediaAsset" wraps the
            // dictionary; it is not added to the collection.
            if (asset == null && assetDictionary != null)
            {
                asset = new PdfRichMediaAsset("RichMediaAsset", assetDictionary);
            }

        }

        internal PdfCosDictionary CosDictionary
        {
            get { return cosDictionary; }
            set { cosDictionary = value; }
        }

        /// <summary>
        /// Uses the same mapping as the configuration's MediaType, applied to this instance's own
        /// /Subtype.
        /// </summary>
        public PdfRichMediaType MediaType
        {
            get
            {
                PdfRichMediaType mediaType = PdfRichMediaType.Unknown;
                PdfCosName subtype = cosDictionary[PdfNames.Subtype] as PdfCosName;
                if (subtype != null)
                {
                    switch (subtype.Value)
                    {
                        case "/3D":
                            mediaType = PdfRichMediaType.ThreeD;
                            break;
                        case "/Flash":
                            mediaType = PdfRichMediaType.Flash;
                            break;
                        case "/Sound":
                            mediaType = PdfRichMediaType.Sound;
                            break;
                        case "/Video":
                            mediaType = PdfRichMediaType.Video;
                            break;
                    }
                }

                return mediaType;
            }
            set
            {
                switch (value)
                {
                    case PdfRichMediaType.Unknown:
                        cosDictionary[PdfNames.Subtype] = null;
                        break;
                    case PdfRichMediaType.ThreeD:
                        cosDictionary[PdfNames.Subtype] = PdfNames._3D;
                        break;
                    case PdfRichMediaType.Flash:
                        cosDictionary[PdfNames.Subtype] = PdfNames.Flash;
                        break;
                    case PdfRichMediaType.Sound:
                        cosDictionary[PdfNames.Subtype] = PdfNames.Sound;
                        break;
                    case PdfRichMediaType.Video:
                        cosDictionary[PdfNames.Subtype] = PdfNames.Video;
                        break;
                }
            }
        }

        public PdfRichMediaParameters Parameters
        {
            get { return parameters; }
            set
            {
                this.parameters = value;
                if (parameters != null)
                {
                    this.cosDictionary[PdfNames.Params] = parameters.CosDictionary;
                }
                else
                {
                    this.cosDictionary[PdfNames.Params] = null;
                }
            }
        }

        /// <summary>
        /// Stores the asset's file specification dictionary itself, the same object the asset
        /// collection puts in its /Names array. The identity match in the loading constructor
        /// relies on this.
        /// </summary>
        public PdfRichMediaAsset Asset
        {
            get { return asset; }
            set
            {
                this.asset = value;
                if (asset != null)
                {
                    this.cosDictionary[PdfNames.Asset] = asset.FileSpec.Dictionary;
                }
                else
                {
                    this.cosDictionary[PdfNames.Asset] = null;
                }
            }
        }
    }

    public class PdfRichMediaParameters
    {
        PdfCosDictionary cosDictionary;

        /// <summary>
        /// New parameters default /Binding to Background and /FlashVars to an empty string.
        /// </summary>
        public PdfRichMediaParameters()
        {
            this.cosDictionary = new PdfCosDictionaryContainer();
            this.cosDictionary[PdfNames.Type] = PdfNames.RichMediaParams;
            this.cosDictionary[PdfNames.Binding] = PdfNames.Background;
            this.cosDictionary[PdfNames.FlashVars] = new PdfCosString("");
        }

        internal PdfRichMediaParameters(PdfCosDictionary cosDictionary)
        {
            this.cosDictionary = cosDictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return cosDictionary; }
            set { cosDictionary = value; }
        }

        public string Variables
        {
            get { return cosDictionary.CleanPath("/FlashVars", ""); }
            // Null is stored as an empty string, so /FlashVars holds a string after any set.
            set { cosDictionary[PdfNames.FlashVars] = new PdfCosString(value ?? ""); }
        }
    }

    public class PdfRichMediaSettings
    {
        PdfCosDictionary cosDictionary;
        PdfRichMediaActivation activation;
        PdfRichMediaDeactivation deactivation;

        public PdfRichMediaSettings()
        {
            this.cosDictionary = new PdfCosDictionaryContainer();
            this.cosDictionary[PdfNames.Type] = PdfNames.RichMediaSettings;
            this.MediaActivation = new PdfRichMediaActivation();
            this.MediaDeactivation = new PdfRichMediaDeactivation();
        }

        /// <summary>
        /// A missing or non-dictionary /Activation or /Deactivation is filled with a new default
        /// through the setters, so loading writes those entries into the dictionary.
        /// </summary>
        internal PdfRichMediaSettings(PdfCosDictionary cosDictionary)
        {
            this.cosDictionary = cosDictionary;
            PdfCosDictionary activationDictionary = cosDictionary[PdfNames.Activation] as PdfCosDictionary;
            if (activationDictionary != null)
            {
                activation = new PdfRichMediaActivation(activationDictionary);
            }
            else
            {
                this.MediaActivation = new PdfRichMediaActivation();
            }

            PdfCosDictionary deactivationDictionary = cosDictionary[PdfNames.Deactivation] as PdfCosDictionary;

            if (deactivationDictionary != null)
            {
                deactivation = new PdfRichMediaDeactivation(deactivationDictionary);
            }
            else
            {
                this.MediaDeactivation = new PdfRichMediaDeactivation();
            }
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return cosDictionary; }
            set { cosDictionary = value; }
        }

        public PdfRichMediaActivation MediaActivation
        {
            get { return activation; }
            // Null stores null under /Activation; otherwise the object's own dictionary is stored,
            // so later changes to it show in these settings.
            internal set
            {
                activation = value;
                cosDictionary[PdfNames.Activation] = activation != null ? activation.CosDictionary : null;
            }
        }

        public PdfRichMediaDeactivation MediaDeactivation
        {
            get { return deactivation; }
            // Works like MediaActivation, for the /Deactivation entry.
            internal set
            {
                deactivation = value;
                cosDictionary[PdfNames.Deactivation] = deactivation != null ? deactivation.CosDictionary : null;
            }
        }
    }
}
