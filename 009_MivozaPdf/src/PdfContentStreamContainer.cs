/*
 * Maps graphics objects drawn by a content stream to names in the Resources entry of a wrapped
 * dictionary, and looks such names back up. Each Get...Name method creates the Resources
 * dictionary and the category subdictionary if they are absent. It then reuses the name of an
 * entry that already holds the same object, or adds the object under the first free prefixed name.
 * The Get...Resource methods go the other way, resolving a name through FindResource, which
 * searches the container's own resources and then those of each Parent ancestor. All of them work
 * on the dictionary held in contentStreamContainer, which the property setter can replace.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfContentStreamContainer
    {
        /// <summary>
        /// The dictionary that every name lookup starts from and every new resource entry is
        /// written into. The constructor stores it unchecked, so it must be non-null before any
        /// call other than GetColorSpaceName for a device color space.
        /// </summary>
        protected PdfCosDictionaryContainer contentStreamContainer;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfContentStreamContainer(PdfCosDictionaryContainer contentStreamContainer)
        {
            this.contentStreamContainer = contentStreamContainer;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfCosDictionaryContainer ContentStreamContainer
        {
            get
            {
                return this.contentStreamContainer;
            }
            // Replacing the dictionary redirects later lookups only; names already returned stay
            // valid only in the old dictionary's resources.
            set
            {
                this.contentStreamContainer = value;
            }
        }

        /// <summary>
        /// Empty in this class; subclasses may override this virtual hook, and a plain container
        /// does nothing here.
        /// </summary>
        internal virtual void ResetPdfCoordinateSystem()
        {
        }
        
        /// <summary>
        /// Empty in this class, like ResetPdfCoordinateSystem; a plain container does nothing on
        /// restore.
        /// </summary>
        internal virtual void RestoreVisualCoordinateSystem()
        {
        }

        internal String GetXObjectName(PdfCosDictionary xObject)
        {
            // A missing or non-dictionary Resources entry is replaced by a new empty dictionary,
            // so calling this method mutates the container even when the object is already known
            // elsewhere.
            PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (resources == null)
            {
                resources = new PdfCosDictionary();
                contentStreamContainer[PdfNames.Resources] = resources;
            }

            // The XObject subdictionary is created the same way, so the search below always has a
            // dictionary to enumerate.
            PdfCosDictionary categoryResources = resources[PdfNames.XObject] as PdfCosDictionary;
            if (categoryResources == null)
            {
                categoryResources = new PdfCosDictionary();
                resources[PdfNames.XObject] = categoryResources;
            }

            // An empty string marks that no existing entry holds this object yet.
            String resourceName = "";
            // Entries are enumerated as name/object pairs. The first entry whose value matches the
            // object supplies the name, so registering the same object twice yields the same name
            // rather than a duplicate entry.
            var enumerator = categoryResources.QuoteIcon.GetEnumerator();
            while (enumerator.MoveNext())
            {
                KeyValuePair<PdfCosName, PdfCosObject> pair = (KeyValuePair<PdfCosName, PdfCosObject>)enumerator.Current;
                if (pair.Value == xObject)
                {
                    resourceName = pair.Key.Value;
                    break;
                }
            }

            // Probing starts at index 0 and stops at the first unused name. With /XO0 and /XO1
            // taken, the result is /XO2. With only /XO1 taken, the result is /XO0, so gaps are
            // filled before higher numbers.
            if (resourceName.Length == 0)
            {
                var index = 0;
                resourceName = String.Format("/XO{0}", index);
                while (categoryResources[resourceName] != null)
                {
                    index++;
                    resourceName = String.Format("/XO{0}", index);
                }
                // The new name is written before returning, so the returned name always resolves
                // within this container's own resources.
                categoryResources[resourceName] = xObject;
            }

            return resourceName;
        }

        internal String GetColorSpaceName(PdfColorSpace colorSpace)
        {
            // Rgb, Cmyk and Gray color spaces are not registered. Their own ResourceName is
            // returned and the container's resources are left untouched.
            if (colorSpace.Type == PdfColorSpaceType.Rgb ||
                colorSpace.Type == PdfColorSpaceType.Cmyk ||
                colorSpace.Type == PdfColorSpaceType.Gray)
            {
                return colorSpace.ResourceName;
            }

            // Other color spaces follow the same lazy-create, reuse-or-probe steps as
            // GetXObjectName, keyed on the color space's CosObject under the CS prefix.
            PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (resources == null)
            {
                resources = new PdfCosDictionary();
                contentStreamContainer[PdfNames.Resources] = resources;
            }
            PdfCosDictionary categoryResources = resources[PdfNames.ColorSpace] as PdfCosDictionary;
            if (categoryResources == null)
            {
                categoryResources = new PdfCosDictionary();
                resources[PdfNames.ColorSpace] = categoryResources;
            }
            String resourceName = "";
            var enumerator = categoryResources.QuoteIcon.GetEnumerator();
            while (enumerator.MoveNext())
            {
                KeyValuePair<PdfCosName, PdfCosObject> pair = (KeyValuePair<PdfCosName, PdfCosObject>)enumerator.Current;
                // Matching is on colorSpace.CosObject, so two color space wrappers sharing one COS
                // object share one name.
                if (pair.Value == colorSpace.CosObject)
                {
                    resourceName = pair.Key.Value;
                    break;
                }
            }

            if (resourceName.Length == 0)
            {
                var index = 0;
                resourceName = String.Format("/CS{0}", index);
                while (categoryResources[resourceName] != null)
                {
                    index++;
                    resourceName = String.Format("/CS{0}", index);
                }
                categoryResources[resourceName] = colorSpace.CosObject;
            }

            return resourceName;
        }

        /// <summary>
        /// Fonts are registered by their FontDictionary under the F prefix, using the same
        /// reuse-or-probe steps as XObjects.
        /// </summary>
        internal String GetFontName(PdfFont font)
        {
            PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (resources == null)
            {
                resources = new PdfCosDictionary();
                contentStreamContainer[PdfNames.Resources] = resources;
            }

            PdfCosDictionary categoryResources = resources[PdfNames.Font] as PdfCosDictionary;
            if (categoryResources == null)
            {
                categoryResources = new PdfCosDictionary();
                resources[PdfNames.Font] = categoryResources;
            }

            String resourceName = "";
            var enumerator = categoryResources.QuoteIcon.GetEnumerator();
            while (enumerator.MoveNext())
            {
                KeyValuePair<PdfCosName, PdfCosObject> pair = (KeyValuePair<PdfCosName, PdfCosObject>)enumerator.Current;
                if (pair.Value == font.FontDictionary)
                {
                    resourceName = pair.Key.Value;
                    break;
                }
            }

            if (resourceName.Length == 0)
            {
                var index = 0;
                // For example, with /F0 present and the font not yet registered, the probe skips
                // /F0 and stores the font as /F1.
                resourceName = String.Format("/F{0}", index);
                while (categoryResources[resourceName] != null)
                {
                    index++;
                    resourceName = String.Format("/F{0}", index);
                }
                categoryResources[resourceName] = font.FontDictionary;
            }

            return resourceName;
        }

        /// <summary>
        /// Extended graphics states are registered by their DictionaryContainer under the GS
        /// prefix, following the same steps.
        /// </summary>
        internal String GetExtGStateName(PdfExtendedGraphicState graphicState)
        {
            PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (resources == null)
            {
                resources = new PdfCosDictionary();
                contentStreamContainer[PdfNames.Resources] = resources;
            }

            PdfCosDictionary categoryResources = resources[PdfNames.ExtGState] as PdfCosDictionary;
            if (categoryResources == null)
            {
                categoryResources = new PdfCosDictionary();
                resources[PdfNames.ExtGState] = categoryResources;
            }

            String resourceName = "";
            var enumerator = categoryResources.QuoteIcon.GetEnumerator();
            while (enumerator.MoveNext())
            {
                KeyValuePair<PdfCosName, PdfCosObject> pair = (KeyValuePair<PdfCosName, PdfCosObject>)enumerator.Current;
                if (pair.Value == graphicState.DictionaryContainer)
                {
                    resourceName = pair.Key.Value;
                    break;
                }
            }

            if (resourceName.Length == 0)
            {
                var index = 0;
                resourceName = String.Format("/GS{0}", index);
                while (categoryResources[resourceName] != null)
                {
                    index++;
                    resourceName = String.Format("/GS{0}", index);
                }
                categoryResources[resourceName] = graphicState.DictionaryContainer;
            }

            return resourceName;
        }

        /// <summary>
        /// Patterns are registered by PatternObject under the PAT prefix in the Pattern category.
        /// </summary>
        internal String GetPatternName(PdfPattern pattern)
        {
            PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (resources == null)
            {
                resources = new PdfCosDictionary();
                contentStreamContainer[PdfNames.Resources] = resources;
            }

            PdfCosDictionary categoryResources = resources[PdfNames.Pattern] as PdfCosDictionary;
            if (categoryResources == null)
            {
                categoryResources = new PdfCosDictionary();
                resources[PdfNames.Pattern] = categoryResources;
            }

            String resourceName = "";
            var enumerator = categoryResources.QuoteIcon.GetEnumerator();
            while (enumerator.MoveNext())
            {
                KeyValuePair<PdfCosName, PdfCosObject> pair = (KeyValuePair<PdfCosName, PdfCosObject>)enumerator.Current;
                if (pair.Value == pattern.PatternObject)
                {
                    resourceName = pair.Key.Value;
                    break;
                }
            }

            if (resourceName.Length == 0)
            {
                var index = 0;
                resourceName = String.Format("/PAT{0}", index);
                while (categoryResources[resourceName] != null)
                {
                    index++;
                    resourceName = String.Format("/PAT{0}", index);
                }
                categoryResources[resourceName] = pattern.PatternObject;
            }

            return resourceName;
        }

        /// <summary>
        /// Shadings are registered by CosDictionary under the SH prefix in the Shading category.
        /// </summary>
        internal String GetShadingName(PdfShading shading)
        {
            PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (resources == null)
            {
                resources = new PdfCosDictionary();
                contentStreamContainer[PdfNames.Resources] = resources;
            }

            PdfCosDictionary categoryResources = resources[PdfNames.Shading] as PdfCosDictionary;
            if (categoryResources == null)
            {
                categoryResources = new PdfCosDictionary();
                resources[PdfNames.Shading] = categoryResources;
            }

            String resourceName = "";
            var enumerator = categoryResources.QuoteIcon.GetEnumerator();
            while (enumerator.MoveNext())
            {
                KeyValuePair<PdfCosName, PdfCosObject> pair = (KeyValuePair<PdfCosName, PdfCosObject>)enumerator.Current;
                if (pair.Value == shading.CosDictionary)
                {
                    resourceName = pair.Key.Value;
                    break;
                }
            }

            if (resourceName.Length == 0)
            {
                var index = 0;
                resourceName = String.Format("/SH{0}", index);
                while (categoryResources[resourceName] != null)
                {
                    index++;
                    resourceName = String.Format("/SH{0}", index);
                }
                categoryResources[resourceName] = shading.CosDictionary;
            }

            return resourceName;
        }

        /// <summary>
        /// Searches for resourceID in the resourceType category, first in the container's own
        /// Resources and then in each ancestor reached through Parent links, returning the first
        /// hit. It returns null when the chain ends or loops without a match. Nothing is created
        /// here, unlike the Get...Name methods.
        /// </summary>
        PdfCosObject FindResource(PdfCosName resourceType, PdfCosName resourceID)
        {
            PdfCosObject result = null;
            PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            PdfCosDictionary parent = contentStreamContainer;
            // The visited list records every dictionary already searched. A Parent chain that
            // leads back to one of them stops the walk instead of looping forever.
            List<PdfCosDictionary> visited = new List<PdfCosDictionary>();
            visited.Add(parent);
            while (result == null)
            {
                // A level with no Resources dictionary, or with no dictionary for this category,
                // is skipped rather than ending the search, so a match further up the chain is
                // still found.
                if (resources != null)
                {
                    PdfCosDictionary categoryResources = resources[resourceType] as PdfCosDictionary;
                    if (categoryResources != null)
                    {
                        result = categoryResources[resourceID];
                    }
                }
                // A missing name at one level moves the search to the parent even when that level
                // has the category, so ancestors can supply names the container lacks.
                if (result == null)
                {
                    parent = parent[PdfNames.Parent] as PdfCosDictionary;
                    // The comparison is by reference, so a distinct dictionary with equal contents
                    // still counts as unvisited.
                    if (parent == null || visited.Exists(visitedParent => Object.ReferenceEquals(visitedParent, parent)))
                    {
                        break;
                    }
                    visited.Add(parent);
                    resources = parent[PdfNames.Resources] as PdfCosDictionary;
                }
            }
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfCosDictionary GetGraphicsStateResource(PdfCosName gsID)
        {
            // The as cast turns a found entry of another type into null, so callers cannot tell a
            // missing name from a mistyped entry.
            return this.FindResource(PdfNames.ExtGState, gsID) as PdfCosDictionary;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfCosStream GetXObjectResource(PdfCosName xObjectID)
        {
            // Only a stream counts here; an XObject entry that is a plain dictionary comes back as
            // null.
            return this.FindResource(PdfNames.XObject, xObjectID) as PdfCosStream;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfCosDictionary GetFontResource(PdfCosName fontID)
        {
            return this.FindResource(PdfNames.Font, fontID) as PdfCosDictionary;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfCosObject GetColorSpaceResource(PdfCosName colorSpaceID)
        {
            // No cast is applied, because a color space entry may be a name, an array or another
            // object type, and the caller must inspect it.
            return this.FindResource(PdfNames.ColorSpace, colorSpaceID);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfCosDictionary GetPatternResource(PdfCosName patternID)
        {
            // A pattern entry that is not a dictionary yields null, just as in the other typed
            // getters.
            return this.FindResource(PdfNames.Pattern, patternID) as PdfCosDictionary;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfCosDictionary GetShadingResource(PdfCosName shadingID)
        {
            // Shading lookups use the same Parent-chain search and return null when the entry is
            // missing or not a dictionary.
            return this.FindResource(PdfNames.Shading, shadingID) as PdfCosDictionary;
        }
    }
}
