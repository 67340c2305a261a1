/*
 * Wraps a COS dictionary for a media rendition and exposes typed properties over its nested
 * entries. The parameterless constructor first chains to the wrapping constructor, then sets /Type
 * and /S, attaches a new MediaClipData under /C and assigns ShowControls. ShowControls and
 * Duration both sit under /P then /BE. Their getters walk that chain with as-casts and fall back
 * to a default when a level is missing. Their setters first compare with the getter, so assigning
 * the current value writes nothing, and otherwise create any missing /P and /BE dictionaries.
 * Duration maps -1 to no /D entry, 0 to /S /F, and a positive number of seconds to /S /T with a /T
 * dictionary holding /V.
 */
using System;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

#pragma warning disable 1591

namespace Mivoza.Pdf.NetStandard
{
    internal class MediaRendition
    {
        private PdfCosDictionaryContainer cosDictionaryContainer;
        private MediaClipData conditionType;

        /// <summary>
        /// Chaining sets the container field before the body runs, so the indexer writes below go
        /// into that new container.
        /// </summary>
        internal MediaRendition() :
            this(new PdfCosDictionaryContainer())
        {
              cosDictionaryContainer[PdfNames.Type] = PdfNames.Rendition;
              cosDictionaryContainer[PdfNames.S] = PdfNames.MR;

              // Assigning through the property, not the field, also places the clip's Dictionary
              // under /C.
              MediaClip = new MediaClipData();
              // On a fresh rendition the getter already returns false, so the setter's comparison
              // skips the write and no /P entry is created.
              ShowControls = false;
        }

        /// <summary>
        /// The container is wrapped as given; the clip field stays null even if the container
        /// already has /C, so MediaClip returns null until it is assigned.
        /// </summary>
        internal MediaRendition(PdfCosDictionaryContainer cosDictionaryContainer)
        {
            this.cosDictionaryContainer = cosDictionaryContainer;
        }

        internal PdfCosDictionaryContainer Dictionary
        {
            get
            {
                return cosDictionaryContainer;
            }
        }

        internal string Name
        {
            get
            {
                return cosDictionaryContainer.CleanPath("/N", "");
            }
            set
            {
              // A null value is written as null under /N instead of being wrapped in a
              // PdfCosString.
              if (value != null)
              {
                cosDictionaryContainer[PdfNames.N] = new PdfCosString(value);
              }
              else
              {
                cosDictionaryContainer[PdfNames.N] = null;
              }
            }
        }

        internal MediaClipData MediaClip
        {
            get
            {
                return conditionType;
            }
            set
            {
                conditionType = value;
                if (conditionType != null)
                {
                    cosDictionaryContainer[PdfNames.C] = conditionType.Dictionary;
                }
                else
                {
                    cosDictionaryContainer[PdfNames.C] = null;
                }
            }
        }

        internal bool ShowControls
        {
            get
            {
                // False is the result when /P, /BE or the /C entry inside /BE is missing;
                // InsertDisk is also given false as its default.
                bool result = false;

                PdfCosDictionary pdfCosDictionary = cosDictionaryContainer[PdfNames.P] as PdfCosDictionary;
                if (pdfCosDictionary != null)
                {
                    PdfCosDictionary bECosDictionary = pdfCosDictionary[PdfNames.BE] as PdfCosDictionary;
                    if (bECosDictionary != null)
                    {
                        result = bECosDictionary.InsertDisk("/C", false);
                    }
                }
  
                return result;
            }
            set
            {
                // Setting the current value returns at once, so no empty /P or /BE dictionaries
                // are created.
                if (value != ShowControls)
                {
                    PdfCosDictionary pdfCosDictionary = cosDictionaryContainer[PdfNames.P] as PdfCosDictionary;
                    if (pdfCosDictionary == null)
                    {
                        pdfCosDictionary = new PdfCosDictionary();
                        cosDictionaryContainer[PdfNames.P] = pdfCosDictionary;
                    }

                    PdfCosDictionary bECosDictionary = pdfCosDictionary[PdfNames.BE] as PdfCosDictionary;
                    if (bECosDictionary == null)
                    {
                        bECosDictionary = new PdfCosDictionary();
                        pdfCosDictionary[PdfNames.BE] = bECosDictionary;
                    }

                    // This /C lives inside /BE and is separate from the top-level /C that holds
                    // the media clip.
                    bECosDictionary[PdfNames.C] = new PdfCosBoolean(value);
                }
            }
        }

        internal double Duration
        {
            get
            {
                // -1 is returned when any level is missing, when /S is neither /T nor /F, or when
                // /T is not a dictionary.
                double result = -1;
                // no duration.
                PdfCosDictionary pCosDictionary = cosDictionaryContainer[PdfNames.P] as PdfCosDictionary;
                if (pCosDictionary != null)
                {
                    PdfCosDictionary beCosDictionary = pCosDictionary[PdfNames.BE] as PdfCosDictionary;
                    if (beCosDictionary != null)
                    {
                        PdfCosDictionary durationCosDictionary = beCosDictionary[PdfNames.D] as PdfCosDictionary;
                        if (durationCosDictionary != null)
                        {
                            string sType = durationCosDictionary.CleanPath("/S", "");
                            if (sType == "/T")
                            {
                                // Duration of specified length in seconds after viewing the first page.
                                PdfCosDictionary tCosDictionary = durationCosDictionary[PdfNames.T] as PdfCosDictionary;
                                if (tCosDictionary != null)
                                {
                                    // -1 is passed to AttachTemplate as the default for a missing
                                    // /V.
                                    result = tCosDictionary.AttachTemplate("/V", -1);
                                }
                            }
                            else if (sType == "/F")
                            {
                                // until user dismisses it.
                                result = 0;
                            }
                        }
                    }
                }

                return result;
            }
            set
            {
                // -1 is the only negative value accepted; for example, -0.5 throws, while -1
                // passes through to remove the duration.
                if (value < 0)
                {
                    if (value != -1) // -1 infinit duration
                    {
                        throw new ArgumentOutOfRangeException("Duration", "Duration cannot be less than 0.");
                    }
                }

                // The exact double comparison with the current Duration means an equal value
                // leaves the dictionary untouched.
                if (value != Duration)
                {
                    PdfCosDictionary pCosDictionary = cosDictionaryContainer[PdfNames.P] as PdfCosDictionary;
                    if (pCosDictionary == null)
                    {
                        pCosDictionary = new PdfCosDictionary();
                        cosDictionaryContainer[PdfNames.P] = pCosDictionary;
                    }

                    PdfCosDictionary beCosDictionary = pCosDictionary[PdfNames.BE] as PdfCosDictionary;
                    if (beCosDictionary == null)
                    {
                        beCosDictionary = new PdfCosDictionary();
                        pCosDictionary[PdfNames.BE] = beCosDictionary;
                    }

                    PdfCosDictionary durationCosDictionary = beCosDictionary[PdfNames.D] as PdfCosDictionary;
                    if (durationCosDictionary == null)
                    {
                        if (value != -1) // -1 infinit duration
                        {
                            durationCosDictionary = new PdfCosDictionary();
                            beCosDictionary[PdfNames.D] = durationCosDictionary;
                        }
                    }
                    else
                    {
                        // Setting -1 while /D exists removes /D through ExtractDatabase, and
                        // nulling the local stops the writes below; the getter then returns -1.
                        if (value == -1) // -1 infinit duration
                        {
                            durationCosDictionary = null;

                            beCosDictionary.ExtractDatabase("/D");
                        }
                    }

                    if (durationCosDictionary != null)
                    {
                        // 0 is stored as /S /F and the /T entry is cleared; the getter maps /F
                        // back to 0.
                        if (value == 0)
                        {
                            // until user dismisses it.
                            durationCosDictionary[PdfNames.S] = PdfNames.F;
                            durationCosDictionary[PdfNames.T] = null;
                        }
                        else
                        {
                            // Duration of specified length in seconds after viewing the first page.
                            durationCosDictionary[PdfNames.S] = PdfNames.T;
                            PdfCosDictionary tCosDictionary = durationCosDictionary[PdfNames.T] as PdfCosDictionary;
                            if (tCosDictionary == null)
                            {
                                tCosDictionary = new PdfCosDictionary();
                                // A new /T dictionary gets its own /S entry set to PdfNames.S
                                // before it is attached.
                                tCosDictionary[PdfNames.S] = PdfNames.S;
                                durationCosDictionary[PdfNames.T] = tCosDictionary;
                            }

                            // For example, setting 5 writes /S /T and /V 5 inside /T, and the
                            // getter reads 5 back through AttachTemplate.
                            tCosDictionary[PdfNames.V] = new PdfCosNumber(value);
                        }
                    }
                }
            }
        }
    }
}
#pragma warning restore 1591
