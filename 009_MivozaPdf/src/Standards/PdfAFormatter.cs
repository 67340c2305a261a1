/*
 * Checks a PDF document's object graph against a PDF/A profile and, when no rule is broken, marks
 * its XMP metadata as PDF/A with the chosen part and conformance, then saves it. Save creates a
 * fresh formatter whose CheckDocument walks the catalog: document-level keys first, then output
 * intents, then the page tree, annotations and every resource dictionary they reach, recursing
 * through XObjects and tiling patterns. Each check appends to a shared list of PdfAException
 * instead of throwing, so one run reports all violations together. The output-profile flags are
 * filled in before the pages are visited, because the colour checks on pages, annotations, colour
 * spaces and shadings read them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Mivoza.Pdf;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Standards
{
	/// <summary>
	/// Provides functionality for saving PDF document to a PDF/A compliant document.
	/// </summary>
	public class PdfAFormatter
	{
		/// <summary>
		/// Collects every violation found during one CheckDocument run; Save throws them together
		/// as a single aggregate exception when the list is not empty after checking.
		/// </summary>
		private List<PdfAException> exceptionList;
		/// <summary>
		/// Set by CheckOutputIntents when a /GTS_PDFA1 output intent has a destination profile with
		/// /N equal to 3. Later page, annotation, colour-space and shading checks read it, so it
		/// must be set before CheckPages runs. It is never cleared, but each Save uses a new
		/// instance.
		/// </summary>
		private bool hasRgbOutputProfile;
		/// <summary>
		/// Set by CheckOutputIntents when a /GTS_PDFA1 output intent has a destination profile with
		/// /N equal to 4. Several intents may set both this flag and the RGB one in the same
		/// document.
		/// </summary>
		private bool hasCmykOutputProfile;
		/// <summary>
		/// Resource dictionaries currently being checked on the call stack. CheckResources adds a
		/// dictionary on entry and removes it on exit, so a dictionary that reaches itself through
		/// XObjects or patterns is not walked again. A dictionary shared by two pages is still
		/// checked once per page, because it is removed before the next page starts.
		/// </summary>
		private HashSet<PdfCosDictionary> resourcesInProgress = new HashSet<PdfCosDictionary>();

		/// <summary>
		/// Private, so instances exist only inside Save, and each call starts with an empty
		/// violation list and both profile flags false.
		/// </summary>
		private PdfAFormatter()
		{
            exceptionList = new List<PdfAException>();
		}


		#region Static public method

        /// <summary>
        /// Saves converted PDF/A to the specified stream.
        /// </summary>
        /// <param name="document">PdfFixedDocument object to save.</param>
        /// <param name="stream">Stream to save to.</param>
        /// <param name="format">Format of the resulting document.</param>
        public static void Save(PdfFixedDocument document, Stream stream, PdfAFormat format)
		{
            // The profile name is used only in error messages. Any format value not listed in the
            // switch keeps the generic "PDF/A" text.
            string profileName = "PDF/A";
			switch (format)
			{
				case PdfAFormat.PdfA1b:
                    {
                        profileName = "PDF/A-1";
                        break;
                    }
				case PdfAFormat.PdfA2a:
				case PdfAFormat.PdfA2b:
				case PdfAFormat.PdfA2u:
                    {
                        profileName = "PDF/A-2";
                        break;
                    }
                case PdfAFormat.PdfA3a:
                case PdfAFormat.PdfA3b:
                case PdfAFormat.PdfA3u:
                    {
                        profileName = "PDF/A-3";
                        break;
                    }
			}
			// A new formatter per call keeps the violation list and output-profile flags from
			// leaking between documents.
			PdfAFormatter converter = new PdfAFormatter();
			// Called before the catalog dictionary is read, so CheckDocument sees the catalog that
			// the document will actually write.
			document.PrepareCatalog();
            // All violations are gathered first and reported together. When any are found the
            // method throws before the XMP is touched and before anything is written to the
            // stream.
            converter.CheckDocument(document.CosDictionary, format, profileName);
			if (converter.exceptionList.Count > 0)
			{
                // The aggregate carries the complete list, so a caller can show every problem at
                // once instead of fixing them one at a time.
                throw new PdfAAggregateException(PdfAError.InvalidPdfADocument, "One or more errors have occured.", converter.exceptionList);
			}

			// check or redo the XMP part in the document.
			document.XmpMetadata.IsPdfA = true;

			// Sets the XMP part and conformance letter for each format. For example, PdfA2u gives
			// part "2" and conformance "U", and PdfA1b gives part "1" and conformance "B".
			switch (format)
			{
				case PdfAFormat.PdfA1b:
					{
						document.XmpMetadata.PdfAPart = "1";
						document.XmpMetadata.PdfAConformance = "B";
						break;
					}
				case PdfAFormat.PdfA2a:
					{
						document.XmpMetadata.PdfAPart = "2";
						document.XmpMetadata.PdfAConformance = "A";
						break;
					}
				case PdfAFormat.PdfA2b:
					{
						document.XmpMetadata.PdfAPart = "2";
						document.XmpMetadata.PdfAConformance = "B";
						break;
					}
				case PdfAFormat.PdfA2u:
					{
						document.XmpMetadata.PdfAPart = "2";
						document.XmpMetadata.PdfAConformance = "U";
						break;
					}
				case PdfAFormat.PdfA3a:
					{
						document.XmpMetadata.PdfAPart = "3";
						document.XmpMetadata.PdfAConformance = "A";
						break;
					}
				case PdfAFormat.PdfA3b:
					{
						document.XmpMetadata.PdfAPart = "3";
						document.XmpMetadata.PdfAConformance = "B";
						break;
					}
				case PdfAFormat.PdfA3u:
					{
						document.XmpMetadata.PdfAPart = "3";
						document.XmpMetadata.PdfAConformance = "U";
						break;
					}
			}
			// Writing happens only after validation has passed and the XMP has been marked as
			// PDF/A.
			document.Save(stream);
		}
		#endregion

		#region Aspect deploy methods
        /// <summary>
        /// Runs the document-level checks in a fixed order. CheckOutputIntents must run before
        /// CheckPages because the page, annotation, colour-space and shading checks read the RGB
        /// and CMYK profile flags it sets; if the order were swapped, every use of colour would be
        /// reported as having no matching profile.
        /// </summary>
        private void CheckDocument(PdfCosDictionary document, PdfAFormat format, string formatName)
        {
            // Embedded-file and optional-content checks run only for PdfA1b; the PDF/A-2 and
            // PDF/A-3 formats skip them.
            if (format == PdfAFormat.PdfA1b)
            {
                CheckEmbeddedFiles(document, formatName);
            }
            if (format == PdfAFormat.PdfA1b)
            {
                CheckOptionalContent(document, formatName);
            }
            CheckDocumentActions(document, formatName);
            CheckMetadata(document, formatName);
            CheckAcroForm(document, formatName);
            CheckOutputIntents(document);
            CheckPages(document, format, formatName);
        }

        /// <summary>
        /// Reports a violation when the catalog's /Names dictionary holds an /EmbeddedFiles entry
        /// that is a dictionary. A /Names dictionary without that entry, or with a non-dictionary
        /// value there, passes.
        /// </summary>
        private void CheckEmbeddedFiles(PdfCosDictionary document, string formatName)
        {
            //PDF/A-1, 6.1.7.1
            //PDF/A-2, 6.1.7.1
            //PDF/A-3, 6.1.7.1, not prohibited for PDF/A-3
            //document part
            PdfCosDictionary namesDictionaty = document[PdfNames.Names] as PdfCosDictionary;
            if (namesDictionaty != null)
            {
                // Only a dictionary-valued /EmbeddedFiles counts; any other value type is not
                // reported.
                if (namesDictionaty[PdfNames.EmbeddedFiles] is PdfCosDictionary)
                {
                    exceptionList.Add(new PdfAException(PdfAError.DocumentAttachmentsAreNotAllowed, "Document: File attachments are not allowed in a " + formatName + " document."));
                }
            }
        }

        /// <summary>
        /// Any dictionary-valued /OCProperties entry in the catalog counts as optional content,
        /// whatever it contains.
        /// </summary>
        private void CheckOptionalContent(PdfCosDictionary document, string formatName)
        {
            //PDF/A-1, 6.1.13
            //PDF/A-2, 6.1.13
            //PDF/A-3, 6.1.13
            //document part
            if (document[PdfNames.OCProperties] is PdfCosDictionary)
            {
                exceptionList.Add(new PdfAException(PdfAError.OptionalContentIsNotAllowed, "Document: Optional content is not allowed in a " + formatName + " document."));
            }
        }

        /// <summary>
        /// Catalog /AA dictionaries are rejected outright. An /OpenAction is inspected only when it
        /// is a dictionary, so an open action that is not a dictionary is not checked here.
        /// </summary>
        private void CheckDocumentActions(PdfCosDictionary document, string formatName)
        {
            //PDF/A-1, 6.6.2.3.2, 6.6.2.3.3 - depricated in PDF/A-2 and PDF/A-3
            //document part
            PdfCosDictionary additionalActions = document[PdfNames.AA] as PdfCosDictionary;
            if (additionalActions != null)
            {
                exceptionList.Add(new PdfAException(PdfAError.DocumentAdditionalActionsAreNotAllowed, "Document: Document additional actions are not allowed in a " + formatName + " document."));
            }

            PdfCosDictionary openAction = document[PdfNames.OpenAction] as PdfCosDictionary;
            if (openAction != null)
            {
                // When the open action has no /S, the empty default is passed on, and
                // IsForbiddenActionType returns false for it, so the action is allowed.
                string actionType = openAction.CleanPath("/S", "");
                if (IsForbiddenActionType(actionType))
                {
                    exceptionList.Add(new PdfAException(PdfAError.DocumentOpenActionTypeIsNotAllowed, "Document: The type of the document's open action is not allowed in a " + formatName + " document."));
                }
            }
        }

        /// <summary>
        /// Passes only when the catalog's /Metadata entry is a stream. A missing entry or a value
        /// of another type both count as missing metadata.
        /// </summary>
        private void CheckMetadata(PdfCosDictionary document, string formatName)
        {
            //PDF/A-1, 6.7.2, 6.7.3, 6.7.11
            //PDF/A-2, 6.1.6, 6.1.11
            //PDF/A-3, 6.1.6, 6.1.11, The value of the trapped key shall be False
            //document part
            if (!(document[PdfNames.Metadata] is PdfCosStream))
            {
                exceptionList.Add(new PdfAException(PdfAError.DocumentMetadataIsMissing, "Document: Document metadata is mandatory in a " + formatName + " document."));
            }
        }

        /// <summary>
        /// Reports a violation only when an /AcroForm dictionary exists and InsertDisk for
        /// /NeedAppearances, called with a false default, returns true.
        /// </summary>
        private void CheckAcroForm(PdfCosDictionary document, string formatName)
        {
            //PDF/A-1, 6.9.2
            //PDF/A-2, 6.9, 6.2.3.2
            //PDF/A-3, 6.9, 6.2.3.2
            //general
            PdfCosDictionary acroForm = document[PdfNames.AcroForm] as PdfCosDictionary;
            if (acroForm != null)
            {
                if (acroForm.InsertDisk("/NeedAppearances", false))
                {
                    exceptionList.Add(new PdfAException(PdfAError.DocumentAcroFormNeedAppearancesKeyIsNotAllowed, "Document: The /NeedAppearances key in document's AcroForm cannot be set to true in a " + formatName + " document."));
                }
            }
        }

        /// <summary>
        /// Scans every /OutputIntents entry but uses only dictionaries whose /S is /GTS_PDFA1.
        /// Their /DestOutputProfile stream's /N sets the matching flag: 3 means RGB and 4 means
        /// CMYK. Any other /N, such as 1, or a missing /N, which gives the default 0, sets neither
        /// flag.
        /// </summary>
        private void CheckOutputIntents(PdfCosDictionary document)
        {
            //PDF/A-1, 6.2.2, 6.2.3, 6.2.4.3, 6.2.4.4
            //PDF/A-2, 6.2.2, 6.2.3, 6.2.4.3, 6.2.4.4
            //PDF/A-3, 6.2.2, 6.2.3, 6.2.4.3, 6.2.4.4
            //document part
            PdfCosArray outputIntents = document[PdfNames.OutputIntents] as PdfCosArray;
            if (outputIntents != null)
            {
                for (int i = 0; i < outputIntents.Length; i++)
                {
                    PdfCosDictionary outputIntent = outputIntents[i] as PdfCosDictionary;
                    if (outputIntent != null)
                    {
                        if (outputIntent.CleanPath("/S", "") == "/GTS_PDFA1")
                        {
                            PdfCosStream outputProfile = outputIntent[PdfNames.DestOutputProfile] as PdfCosStream;
                            if (outputProfile != null)
                            {
                                // Example: one intent with /N 3 and another with /N 4 set both
                                // flags, which lets RGB and CMYK content each find a profile in
                                // the later checks.
                                int n = outputProfile.EditMenu("/N", 0);
                                if (n == 3)
                                {
                                    hasRgbOutputProfile = true;
                                }
                                if (n == 4)
                                {
                                    hasCmykOutputProfile = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts the page-tree walk at the root /Pages dictionary's /Kids. A catalog without a
        /// /Pages dictionary, or a root without a /Kids array, skips every page check without
        /// reporting anything.
        /// </summary>
        private void CheckPages(PdfCosDictionary document, PdfAFormat format, string formatName)
        {
            //page part
            //PDF/A-1, 6.2.4.3, 6.2.4.4, 6.5
            //PDF/A-2, 6.2.4.3, 6.2.4.4, 6.5
            //PDF/A-3, 6.2.4.3, 6.2.4.4, 6.5
            PdfCosDictionary pages = document[PdfNames.Pages] as PdfCosDictionary;
            if (pages != null)
            {
                // Zero-based, and incremented for every leaf entry in the page tree, including
                // entries that are not dictionaries, so the number in a message matches the
                // entry's position among the leaves.
                int pageNumber = 0;
                // The /Kids of the root /Pages dictionary are visited, descending into nested
                // page-tree nodes.
                PdfCosArray pagesArray = pages[PdfNames.Kids] as PdfCosArray;
                if (pagesArray != null)
                {
                    CheckPageTreeKids(pagesArray, ref pageNumber, format, formatName);
                }
            }
        }

        /// <summary>
        /// Walks one /Kids array depth first. The counter is passed by reference, so numbering
        /// continues across nested subtrees: with a root holding [node(A, B), C], pages A, B and C
        /// get numbers 0, 1 and 2.
        /// </summary>
        private void CheckPageTreeKids(PdfCosArray pagesArray, ref int pageNumber, PdfAFormat format, string formatName)
        {
            for (int i = 0; i < pagesArray.Length; i++)
            {
                PdfCosDictionary pageDictionary = pagesArray[i] as PdfCosDictionary;
                PdfCosArray kids = pageDictionary != null ? pageDictionary[PdfNames.Kids] as PdfCosArray : null;
                // An entry with its own /Kids array is an intermediate node. It is descended into
                // and not counted, so only leaves advance the page number.
                if (kids != null)
                {
                    CheckPageTreeKids(kids, ref pageNumber, format, formatName);
                    continue;
                }
                if (pageDictionary != null)
                {
                    CheckPage(pageDictionary, pageNumber, format, formatName);
                }
                pageNumber++;
            }
        }

        /// <summary>
        /// Runs the three page checks in order: annotations, content streams, then the page's own
        /// /Resources. A page without a /Resources dictionary gets no resource checks, because
        /// CheckResources returns at once on null.
        /// </summary>
        private void CheckPage(PdfCosDictionary page, int pageNumber, PdfAFormat format, string formatName)
        {
            CheckAnnotations(page, pageNumber, format, formatName);
            CheckPageContent(page, pageNumber, formatName);
            PdfCosDictionary pageResources = page[PdfNames.Resources] as PdfCosDictionary;
            CheckResources(pageResources, "Page " + pageNumber, format, formatName);
        }

        /// <summary>
        /// Parses every content stream of the page to find which colour models it uses, then
        /// compares them with the output-profile flags set by CheckOutputIntents. A missing or
        /// unusable /Contents gives an empty list, so nothing is parsed and nothing is reported.
        /// </summary>
        private void CheckPageContent(PdfCosDictionary page, int pageNumber, string formatName)
        {
            //PDF/A-1, 6.2.2, 6.2.3, 6.2.4.3, 6.2.4.4, 6.3.4, 6.4
            //PDF/A-2, 6.2.2, 6.2.3, 6.2.4.3, 6.2.4.4, 6.3.4, 6.4, 6.6.3.3, 6.7.3.4
            //PDF/A-3, 6.2.2, 6.2.3, 6.2.4.3, 6.2.4.4, 6.3.4, 6.4
            PdfCosArray contents = page[PdfNames.Contents] as PdfCosArray;
            if (contents == null)
            {
                // /Contents may be a single stream instead of an array. Wrapping it in a one-item
                // array lets the loop below handle both shapes the same way.
                contents = new PdfCosArray();
                PdfCosStream contentsStream = page[PdfNames.Contents] as PdfCosStream;
                if (contentsStream != null)
                {
                    contents.Add(contentsStream);
                }
            }

            bool rgbColorsUsed = false;
            bool cmykColorsUsed = false;
            bool grayColorsUsed = false;

            // One monitor is shared by all of the page's content streams, and its Context is the
            // page so that named resources can be resolved against it while parsing.
            ColorModelMonitor monitor = new ColorModelMonitor();
            monitor.Context = page;

            for (int i = 0; i < contents.Length; i++)
            {
                PdfCosStream content = contents[i] as PdfCosStream;
                if (content != null)
                {
                    // The internal stream's position is saved before parsing and restored
                    // afterwards, so whatever the parse does to it, the stream is left where it
                    // was for later reads and for saving.
                    long dstart = content.InternalStream.Position;
                    monitor.ParseContent(content.DecodedStream, false, false);
                    content.InternalStream.Position = dstart;
                }
                // The flags are OR-ed in after each stream, so a colour model seen in any stream
                // of the page counts for the whole page. They are read before HandleEndParsing is
                // called.
                rgbColorsUsed = rgbColorsUsed || monitor.HasRgb;
                cmykColorsUsed = cmykColorsUsed || monitor.HasCmyk;
                grayColorsUsed = grayColorsUsed || monitor.HasGray;
            }
            monitor.HandleEndParsing();
            // Fails when RGB and CMYK are both used, or when the colours used have no matching
            // output profile.
            if ((rgbColorsUsed && cmykColorsUsed) || (rgbColorsUsed && !hasRgbOutputProfile) || (cmykColorsUsed && !hasCmykOutputProfile))
            {
                // Example: a page that uses only RGB while the document has only a CMYK profile
                // reaches this line through the second condition; a page using only RGB with an
                // RGB profile does not.
                exceptionList.Add(new PdfAException(PdfAError.RgbCmykMixIsNotAllowed, "Page " + pageNumber + ": RGB and/or CMYK colors cannot be used if the document does not include an output profile."));
            }
        }

        /// <summary>
        /// Checks every entry of the page's /Annots array, using the array position as the
        /// annotation number in messages. Widgets get the general annotation checks first and then
        /// the widget-specific ones.
        /// </summary>
        private void CheckAnnotations(PdfCosDictionary page, int pageNumber, PdfAFormat format, string formatName)
        {
            //annotations conformance part
            //PDF/A-1, 6.2.3.3, 6.3.1, 6.3.2, 6.3.3
            //PDF/A-2, 6.2.3.3, 6.3.1, 6.3.2, 6.3.3
            //PDF/A-3, 6.2.3.3, 6.3.1, 6.3.2, 6.3.3

            PdfCosArray annotations = page.CheckDirectory("/Annots", null);
            if (annotations != null)
            {
                //PDF/A-2, 6.2.3.3, 6.3.1 - the /P key can be checked.
                for (int i = 0; i < annotations.Length; i++)
                {
                    PdfCosDictionary annotation = annotations[i] as PdfCosDictionary;
                    string annotationType = annotation.CleanPath("/Subtype", "");
                    CheckAnnotation(annotation, pageNumber, i, format, formatName);
                    if (annotationType == "/Widget")
                    {
                        CheckWidget(annotation, pageNumber, i, format, formatName);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the per-annotation rules in sequence: allowed subtype, no /AA, allowed action
        /// type, opacity (PdfA1b only), flags, colours and appearance dictionary. Each failed rule
        /// adds its own violation, so one annotation can produce several.
        /// </summary>
        private void CheckAnnotation(PdfCosDictionary annotation, int pageNumber, int annotationNumber, PdfAFormat format, string formatName)
        {
            string type = annotation.CleanPath("/Subtype", "");
            // Subtypes outside this list are reported, and that includes an annotation with no
            // /Subtype at all, whose empty default matches none of them.
            if (type == "/Text" || type == "/Link" || type == "/FreeText" ||
                type == "/Line" || type == "/Square" || type == "/Circle" ||
                type == "/Highlight" || type == "/Underline" || type == "/Squiggly" ||
                type == "/StrikeOut" || type == "/Stamp" || type == "/Ink" || type == "/Popup" ||
                type == "/Widget" || type == "/PrinterMark" || type == "/TrapNet")
            {
                //allowed, PDF/A-1, 6.3.1
                //allowed, PDF/A-2, 6.6.3.4
                //allowed, PDF/A-3, 6.5.3.3
            }
            else
            {
                exceptionList.Add(new PdfAException(PdfAError.AnnotationTypeIsNotAllowed, "Page " + pageNumber + " Annotation " + annotationNumber + ": Annotation type \"" + type + "\" is not allowed in a " + formatName + " document."));
            }

            // Any dictionary-valued /AA on an annotation is a violation, whatever actions it
            // holds.
            if (annotation[PdfNames.AA] is PdfCosDictionary)
            {
                //additional actions
                //PDF/A-1, 6.6.2.3.3
                //PDF/A-2, 6.6.2.3.3
                //PDF/A-3, 6.6.2.3.3
                exceptionList.Add(new PdfAException(PdfAError.AnnotationAdditionalActionsAreNotAllowed, ""));
            }

            PdfCosDictionary action = annotation[PdfNames.A] as PdfCosDictionary;
            if (action != null)
            {
                // Only the action's /S type is tested. A missing /S defaults to the empty string,
                // which is not forbidden.
                string aactionType = action.CleanPath("/S", "");
                if (IsForbiddenActionType(aactionType))
                {
                    //action type
                    //PDF/A-1, 6.6.1
                    //PDF/A-2, 6.5.1, 6.6.2.2
                    //PDF/A-3 6.4.1 6.5.2
                    exceptionList.Add(new PdfAException(PdfAError.AnnotationActionTypeIsNotAllowed, "Page " + pageNumber + " Annotation " + annotationNumber + ": Annotation action type \"" + aactionType + "\" is not allowed in a " + formatName + " document."));
                }
            }

            //blend construction
            //PDF/A-1, 6.4
            //PDF/A-2, 6.3.4.2
            //PDF/A-3 6.3.4.2
            if (format == PdfAFormat.PdfA1b && annotation.AttachTemplate("/CA", 1) < 1)
            {
                exceptionList.Add(new PdfAException(PdfAError.AnnotationOpacityIsNotAllowed, "Page " + pageNumber + " Annotation " + annotationNumber + ": Annotation opacity cannot be less than 1 in a " + formatName + " document."));
            }

            // A missing /F is reported separately, and in that case none of the flag-bit rules
            // below are applied.
            if (annotation[PdfNames.F] == null)
            {
                //usage conformance
                //PDF/A-1, 6.3.2
                //PDF/A-2, 6.3.2, 6.6.3.4 - for file attachments
                //PDF/A-3, 6.3.2
                exceptionList.Add(new PdfAException(PdfAError.AnnotationFKeyIsMissing, "Page " + pageNumber + " Annotation " + annotationNumber + ": Annotation F (Flags) key is mandatory in a " + formatName + " document."));
            }
            else
            {
                // Bit values follow the PDF annotation flags: 1 Invisible, 2 Hidden, 4 Print, 8
                // NoZoom, 16 NoRotate. Example: /F 4 passes; /F 6 fails as hidden; /F 0 fails as
                // not printable. For a /Text annotation, /F 28 (4+8+16) passes every check.
                int flags = annotation.EditMenu("/F", 0);
                if ((flags & 1) == 1) //Invisible 0 annotation
                {
                    exceptionList.Add(new PdfAException(PdfAError.AnnotationIsNotVisible, "Page " + pageNumber + " Annotation " + annotationNumber + ": Invisible annotation is not allowed in a " + formatName + " document."));
                }
                if ((flags & 2) == 2) //Hidden 1 annotation
                {
                    exceptionList.Add(new PdfAException(PdfAError.AnnotationIsHidden, "Page " + pageNumber + " Annotation " + annotationNumber + ": Annotation cannot be hidden in a " + formatName + " document."));
                }
                if ((flags & 4) == 0) //Print 2 annotation
                {
                    exceptionList.Add(new PdfAException(PdfAError.AnnotationIsNotPrintable, "Page " + pageNumber + " Annotation " + annotationNumber + ": Unprintable annotation is not allowed in a " + formatName + " document."));
                }
                if (type == "/Text")
                {
                    //text annotation, flags as well
                    if ((flags & 8) == 0) //NoZoom 4 annotation
                    {
                        exceptionList.Add(new PdfAException(PdfAError.TextAnnotationCanBeZoomed, "Page " + pageNumber + " Annotation " + annotationNumber + ": Text annotation with NoZoom flag set to false is not allowed in a " + formatName + " document."));
                    }
                    if ((flags & 16) == 0) //NoRotate 5 annotation
                    {
                        exceptionList.Add(new PdfAException(PdfAError.TextAnnotationCanBeRotated, "Page " + pageNumber + " Annotation " + annotationNumber + ": Text annotation with NoRotate flag set to false is not allowed in a " + formatName + " document."));
                    }
                }
            }

            // /C passes only as a three-item array together with an RGB output profile. Example:
            // [0 0 1] passes when hasRgbOutputProfile is set, and a four-item array always fails.
            // A /C value that is not an array raises nothing here.
            if (annotation[PdfNames.C] != null)
            {
                bool ispdfa1 = true;
                PdfCosArray colorArray = annotation[PdfNames.C] as PdfCosArray;
                if (colorArray != null)
                {
                    if (colorArray.Length != 3 || (colorArray.Length == 3 && !this.hasRgbOutputProfile))
                    {
                        ispdfa1 = false;
                    }
                }
                if (!ispdfa1)
                {
                    //colour
                    //PDF/A-1, 6.3.3
                    //PDF/A-2, 6.3.3
                    //PDF/A-3, 6.3.3
                    exceptionList.Add(new PdfAException(PdfAError.AnnotationColorIsNotRgb, "Page " + pageNumber + " Annotation " + annotationNumber + ": Annotation color must be RGB and document Output Profile must be RGB in a " + formatName + " document."));
                }
            }

            // /IC follows the same rule as /C: a three-item array is needed and the document must
            // have an RGB output profile.
            if (annotation[PdfNames.IC] != null)
            {
                bool pdfa1cic = true;
                PdfCosArray colorArray = annotation[PdfNames.IC] as PdfCosArray;
                if (colorArray != null)
                {
                    if (colorArray.Length != 3 || (colorArray.Length == 3 && !this.hasRgbOutputProfile))
                    {
                        pdfa1cic = false;
                    }
                }
                if (!pdfa1cic)
                {
                    //colour
                    //PDF/A-1, 6.3.3
                    //PDF/A-2, 6.3.3
                    //PDF/A-3, 6.3.3
                    exceptionList.Add(new PdfAException(PdfAError.AnnotationInteriorColorIsNotRgb, "Page " + pageNumber + " Annotation " + annotationNumber + ": Annotation interior color must be RGB and document Output Profile must be RGB in a " + formatName + " document."));
                }
            }

            // An annotation without an /AP dictionary passes these appearance checks. Widgets are
            // held to a stricter rule in CheckWidget.
            PdfCosDictionary apDictionary = annotation[PdfNames.AP] as PdfCosDictionary;
            if (apDictionary != null)
            {
                if (apDictionary[PdfNames.N] == null)
                {
                    //appearance stream
                    //PDF/A-1, 6.3.3, 6.3.4
                    //PDF/A-2, 6.3.3, 6.3.4
                    //PDF/A-3, 6.3.3, 6.3.4
                    exceptionList.Add(new PdfAException(PdfAError.AnnotationNormalAppearanceIsMissing, "Page " + pageNumber + " Annotation " + annotationNumber + ": Annotation normal appearance is mandatory in a " + formatName + " document."));
                    // Returning here skips the remaining /AP checks. There are no checks after
                    // this block, so nothing else is lost.
                    return;
                }
                else
                {
                    // /N is known to be present at this point, so any count other than 1 means the
                    // dictionary also has other entries, such as /D or /R, which are reported.
                    if (apDictionary.Count != 1)
                    {
                        //PDF/A-1, 6.3.3, 6.3.4
                        //PDF/A-2, 6.3.3, 6.3.4
                        //PDF/A-3, 6.3.3, 6.3.4
                        exceptionList.Add(new PdfAException(PdfAError.AnnotationAppearancesAreNotAllowed, "Page " + pageNumber + " Annotation " + annotationNumber + ": Annotation down and rollover appearances are not allowed in a " + formatName + " document."));
                    }

                    // /N is read as a dictionary. When that yields null the normal appearance is
                    // reported as missing, even though the key exists.
                    PdfCosDictionary normalap = apDictionary[PdfNames.N] as PdfCosDictionary;
                    if (normalap == null)
                    {
                        exceptionList.Add(new PdfAException(PdfAError.AnnotationNormalAppearanceIsMissing, "Page " + pageNumber + " Annotation " + annotationNumber + ": Annotation normal appearance is mandatory in a " + formatName + " document."));
                        return;
                    }
                    else if (normalap[PdfNames.BBox] != null)
                    {
                        PdfCosDictionary resources = normalap[PdfNames.Resources] as PdfCosDictionary;
                        // The annotation label is passed on, so violations found in these
                        // resources name both the page and the annotation.
                        CheckResources(resources, "Page " + pageNumber + " Annotation " + annotationNumber, format, formatName);
                    }
                    else
                    {
                        //20.9 AP, check
                        foreach (string apname in normalap.Keys)
                        {
                            PdfCosStream ap = normalap[apname] as PdfCosStream;
                            if (ap == null)
                            {
                                exceptionList.Add(new PdfAException(PdfAError.AnnotationAppearanceIsInvalid, "Page " + pageNumber + " Annotation " + annotationNumber + ": Annotation normal appearance must be a form XObject in a " + formatName + " document."));
                            }
                            else
                            {
                                PdfCosDictionary resources = ap[PdfNames.Resources] as PdfCosDictionary;
                                CheckResources(resources, "Page " + pageNumber + " Annotation " + annotationNumber, format, formatName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the widget-only rules on top of CheckAnnotation: no /A action at all, a non-empty
        /// /AP, and no /AA on any ancestor field reached through /Parent.
        /// </summary>
        private void CheckWidget(PdfCosDictionary annotation, int pageNumber, int annotationNumber, PdfAFormat format, string formatName)
        {
            //widget A - field actions should not exist
            if (annotation[PdfNames.A] is PdfCosDictionary)
            {
                exceptionList.Add(new PdfAException(PdfAError.FieldWidgetActionIsNotAllowed, "Page " + pageNumber + " Widget annotation " + annotationNumber + ": Widget action is not allowed in a " + formatName + " document."));
            }
            //widget 12.5.6.19, check
            PdfCosDictionary widgetap = annotation[PdfNames.AP] as PdfCosDictionary;
            // An /AP that is missing, not a dictionary, or empty is reported. Note that the /AP
            // rules in CheckAnnotation do nothing when /AP is absent, so this is the only check
            // that demands an appearance.
            if (widgetap == null || widgetap.Count == 0)
            {
                //PDF/A-1, 6.4, 6.3.3
                //PDF/A-2, 6.4 - but still mandatory, 6.3.3
                //PDF/A-3, 6.4, 6.3.3
                exceptionList.Add(new PdfAException(PdfAError.FieldWidgetAppearanceIsMissing, "Page " + pageNumber + " Widget annotation " + annotationNumber + ": Widget normal appearance is mandatory in a " + formatName + " document."));
            }
            //check all field parents in the widght:
            PdfCosDictionary parent = annotation[PdfNames.Parent] as PdfCosDictionary;
            // Follows /Parent links up to the root field. An /AA on each ancestor adds one
            // violation, so two ancestors with /AA give two entries.
            while (parent != null)
            {
                if (parent[PdfNames.AA] is PdfCosDictionary)
                {
                    exceptionList.Add(new PdfAException(PdfAError.FieldAdditionalActionsAreNotAllowed, "Page " + pageNumber + " Widget annotation " + annotationNumber + ": Widget additional actions are not allowed in a " + formatName + " document."));
                }
                parent = parent[PdfNames.Parent] as PdfCosDictionary;
            }
            //other field conditions
            //PDF/A-1, 6.9.1, 6.3.2, 6.3.3, 6.4
            //PDF/A-2, 6.9.1, 6.3.2, 6.3.3, 6.4, 6.9.2.2 - XFA is checked in document acroform.
            //PDF/A-3, 6.9.1, 6.6.2, 6.3.3, 6.4
        }

        /// <summary>
        /// Checks one resource dictionary in a fixed order: XObjects, fonts, extended graphic
        /// states, colour spaces, patterns, shadings. It is re-entered from CheckXObjects and
        /// CheckPatterns for nested resources.
        /// </summary>
        private void CheckResources(PdfCosDictionary pageResources, string pageName, PdfAFormat format, string formatName)
        {
            //working with page resources
            if (pageResources == null || !resourcesInProgress.Add(pageResources))
            {
                // A null dictionary, or one already on the current call path, is skipped. Add
                // returns false for a dictionary still in the set, which stops a self-referencing
                // XObject or pattern from recursing without end.
                return;
            }

            PdfCosDictionary xObjectsResources = pageResources[PdfNames.XObject] as PdfCosDictionary;
            if (xObjectsResources != null)
            {
                //x object resources
                CheckXObjects(xObjectsResources, pageName, format, formatName);
            }
            PdfCosDictionary fonts = pageResources[PdfNames.Font] as PdfCosDictionary;
            if (fonts != null)
            {
                CheckFonts(fonts, pageName, formatName);
            }
            //PDF/A-1, 6.4, 6.3.5
            //PDF/A-2, 6.4, 6.3.5
            //PDF/A-3, 6.4, 6.3.5
            PdfCosDictionary extendedGraphic = pageResources[PdfNames.ExtGState] as PdfCosDictionary;
            if (extendedGraphic != null)
            {
                CheckExtGStates(extendedGraphic, pageName, format, formatName);
            }
            PdfCosDictionary colorSpaces = pageResources[PdfNames.ColorSpace] as PdfCosDictionary;
            if (colorSpaces != null)
            {
                CheckColorSpaces(colorSpaces, pageName, formatName);
            }
            PdfCosDictionary patterns = pageResources[PdfNames.Pattern] as PdfCosDictionary;
            if (patterns != null)
            {
                CheckPatterns(patterns, pageName, format, formatName);
            }
            PdfCosDictionary shadings = pageResources[PdfNames.Shading] as PdfCosDictionary;
            if (shadings != null)
            {
                CheckShadings(shadings, pageName);
            }
            // Removed on the way out, so the guard only prevents recursion through the current
            // chain and does not stop later pages from checking the same dictionary again.
            resourcesInProgress.Remove(pageResources);
        }

        /// <summary>
        /// Checks every entry of an /XObject dictionary. Transparency is tested only for PdfA1b,
        /// the subtype chooses the image, form or PostScript rule, and any nested /Resources are
        /// checked recursively under the same page label.
        /// </summary>
        private void CheckXObjects(PdfCosDictionary xobjectRes, string pageName, PdfAFormat format, string formatName)
        {
            foreach (string objname in xobjectRes.Keys)
            {
                PdfCosStream xobject = xobjectRes[objname] as PdfCosStream;
                if (format == PdfAFormat.PdfA1b)
                {
                    // The label is the page label plus the resource key, so messages name which
                    // XObject on the page failed.
                    CheckXObjectTransparency(xobject, pageName + " " + objname, formatName);
                }
                string subtype = xobject.CleanPath("/Subtype", "");
                if (subtype == "/Image")
                {
                    // Both branches call CheckImage with the same arguments, so images are checked
                    // for every format. Only the clause references in the comments differ.
                    switch (format)
                    {
                        case PdfAFormat.PdfA2a:
                        case PdfAFormat.PdfA2b:
                        case PdfAFormat.PdfA2u:
                        case PdfAFormat.PdfA3a:
                        case PdfAFormat.PdfA3b:
                        case PdfAFormat.PdfA3u:
                            {
                                //PDF/A-2, 6.2.4.5
                                //PDF/A-3, 6.2.4.5
                                CheckImage(xobject, pageName + " " + objname, formatName);
                                break;
                            }
                        default:
                            {
                                //PDF/A-1, 6.2.4.4
                                CheckImage(xobject, pageName + " " + objname, formatName);
                                break;
                            }
                    }
                }
                if (subtype == "/Form")
                {
                    CheckForm(xobject, pageName + " " + objname, formatName);
                }
                // A /PS subtype is always a violation, for every format.
                if (subtype == "/PS")
                {
                    //PDF/A-1, 6.2.6
                    //PDF/A-2, 6.2.7
                    //PDF/A-3, 6.2.6
                    exceptionList.Add(new PdfAException(PdfAError.PostScriptFormXObjectIsNotAllowed, pageName + " " + objname + " XObject resource: PostScript form XObject is not allowed in a " + formatName + " document."));
                }
                PdfCosDictionary xresourcesResource = xobject[PdfNames.Resources] as PdfCosDictionary;
                if (xresourcesResource != null)
                {
                    // The nested call keeps the caller's label without the XObject name, so
                    // violations inside it are reported against the page or annotation.
                    CheckResources(xresourcesResource, pageName, format, formatName);
                }
            }
        }

        /// <summary>
        /// Rejects any /SMask other than /None, where a missing key defaults to /None and passes,
        /// and any /Group whose /S is /Transparency. A group with another /S passes.
        /// </summary>
        private void CheckXObjectTransparency(PdfCosStream xobject, string pageName, string formatName)
        {
            //XObject
            //PDF/A-1, 6.1.4
            //PDF/A-2, 6.1.4
            //PDF/A-3, 6.1.4
            if (xobject.CleanPath("/SMask", "/None") != "/None")
            {
                exceptionList.Add(new PdfAException(PdfAError.XObjectSoftMaskIsNotAllowed, pageName + " XObject Resource: XObject softmask is not allowed in a " + formatName + " document."));
            }
            PdfCosDictionary xobjectGroup = xobject[PdfNames.Group] as PdfCosDictionary;
            if (xobjectGroup != null)
            {
                if (xobjectGroup.CleanPath("/S", "") == "/Transparency")
                {
                    exceptionList.Add(new PdfAException(PdfAError.XObjectTransparencyGroupIsNotAllowed, pageName + " XObject Resource: XObject transparency group is not allowed in a " + formatName + " document."));
                }
            }
        }

        /// <summary>
        /// Rejects the /Alternates and /OPI keys when present, an /Interpolate value that is true,
        /// and any /Intent outside the four standard rendering intents.
        /// </summary>
        private void CheckImage(PdfCosStream xobject, string pageName, string formatName)
        {
            //PDF/A-1, 6.2.4.4 Image and Group dictionary
            //PDF/A-2, 6.2.4.5 Image and Group dictionary
            //PDF/A-3, 6.2.4.5 Image and Group dictionary

            if (xobject[PdfNames.Alternates] != null)
            {
                exceptionList.Add(new PdfAException(PdfAError.ImageAlternatesKeyIsNotAllowed, pageName + " XObject Resource: /Alternates key in image XObject is not allowed in a " + formatName + " document."));
            }
            if (xobject[PdfNames.OPI] != null)
            {
                exceptionList.Add(new PdfAException(PdfAError.ImageOPIKeyIsNotAllowed, pageName + " XObject Resource: /OPI key in image XObject is not allowed in a " + formatName + " document."));
            }
            if (xobject.InsertDisk("/Interpolate", false))
            {
                exceptionList.Add(new PdfAException(PdfAError.ImageInterpolateKeyIsNotAllowed, pageName + " XObject Resource: /Interpolate key in image XObject is not allowed in a " + formatName + " document."));
            }
            // A missing /Intent defaults to /RelativeColorimetric and so passes. An unknown name,
            // or one spelled differently, reaches the default branch.
            string intent = xobject.CleanPath("/Intent", "/RelativeColorimetric");
            switch (intent)
            {
                case "/RelativeColorimetric":
                case "/AbsoluteColorimetric":
                case "/Perceptual":
                case "/Saturation":
                    {
                        break;
                    }
                default:
                    {
                        exceptionList.Add(new PdfAException(PdfAError.ImageRenderingIntentIsNotAllowed, pageName + " XObject Resource: /Intent key in image XObject has a value that is not allowed in a " + formatName + " document."));
                        break;
                    }
            }
        }

        /// <summary>
        /// Each of /OPI, /Subtype2, /PS and /Ref on a form XObject adds its own violation. Their
        /// values are not examined.
        /// </summary>
        private void CheckForm(PdfCosStream xobject, string pageName, string formatName)
        {
            //PDF/A-1, 6.2.4.4 Form XObject dictionary
            //PDF/A-2, 6.2.4.5 Form XObject dictionary
            //PDF/A-3, 6.2.4.5 Form XObject dictionary
            if (xobject[PdfNames.OPI] != null)
            {
                exceptionList.Add(new PdfAException(PdfAError.XObjectOPIKeyIsNotAllowed, pageName + " XObject Resource: /OPI key in form XObject is not allowed in a " + formatName + " document."));
            }
            if (xobject[PdfNames.Subtype2] != null)
            {
                exceptionList.Add(new PdfAException(PdfAError.XObjectSubtype2KeyIsNotAllowed, pageName + " XObject Resource: /Subtype2 key in form XObject is not allowed in a " + formatName + " document."));
            }
            if (xobject[PdfNames.PS] != null)
            {
                exceptionList.Add(new PdfAException(PdfAError.XObjectPSKeyIsNotAllowed, pageName + " XObject Resource: /PS key in form XObject is not allowed in a " + formatName + " document."));
            }
            if (xobject[PdfNames.Ref] != null)
            {
                exceptionList.Add(new PdfAException(PdfAError.XObjectRefKeyIsNotAllowed, pageName + " XObject Resource: /Ref key in form XObject is not allowed in a " + formatName + " document."));
            }
        }

        /// <summary>
        /// Checks each entry of a /Font resource dictionary, with the font's key added to the
        /// label.
        /// </summary>
        private void CheckFonts(PdfCosDictionary fonts, string pageName, string formatName)
        {
            foreach (string fontname in fonts.Keys)
            {
                PdfCosDictionary currentFont = fonts[fontname] as PdfCosDictionary;
                CheckFont(currentFont, pageName + " " + fontname, formatName);
            }
        }

        /// <summary>
        /// Decides whether a font is embedded by checking which font-file streams its descriptor
        /// holds. When the font has no descriptor, the first /DescendantFonts entry is used
        /// instead, and its subtype then decides which rule applies.
        /// </summary>
        private void CheckFont(PdfCosDictionary currentFont, string pageName, string formatName)
        {
            //PDF/A-1, 6.3.5, 6.3.6
            //PDF/A-2, 6.3.5, 6.3.6
            //PDF/A-3, 6.3.5, 6.3.6

            PdfCosDictionary fontDescriptor = currentFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor == null)
            {
                PdfCosArray fonts = currentFont[PdfNames.DescendantFonts] as PdfCosArray;
                if (fonts != null)
                {
                    // Only the first descendant is examined. currentFont is replaced by it, so a
                    // Type0 font is judged by its descendant's subtype, such as /CIDFontType2.
                    currentFont = fonts[0] as PdfCosDictionary;
                    if (currentFont != null)
                    {
                        fontDescriptor = currentFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }
            // A font other than Type3 with no descriptor, even after the descendant lookup, is
            // reported as a standard base 14 font.
            if (fontDescriptor == null)
            {
                // A Type3 font is exempt, since its glyphs are defined inside the font itself. A
                // null currentFont, from a descendant entry that is not a dictionary, is reported
                // as a base 14 font.
                if (currentFont == null || currentFont.CleanPath("/Subtype", "") != "/Type3")
                {
                    exceptionList.Add(new PdfAException(PdfAError.StandardPdfFontIsNotAllowed, pageName + " Font Resource: Standard base 14 PDF fonts are not allowed in a " + formatName + " document."));
                }
            }
            else
            {
                bool hasfontfile = fontDescriptor[PdfNames.FontFile] is PdfCosStream;
                bool hasfontfile2 = fontDescriptor[PdfNames.FontFile2] is PdfCosStream;
                bool hasfontfile3 = fontDescriptor[PdfNames.FontFile3] is PdfCosStream;
                string subtype = currentFont.CleanPath("/Subtype", "");
                // Type1 needs /FontFile or /FontFile3, TrueType and CIDFontType2 need /FontFile2,
                // and CIDFontType0 needs /FontFile3. Example: a Type0 font whose descendant is
                // CIDFontType2 with only /FontFile3 is reported as a non-embedded TrueType font.
                // Other subtypes with a descriptor pass.
                if (subtype == "/Type1" && !hasfontfile3 && !hasfontfile)
                {
                    exceptionList.Add(new PdfAException(PdfAError.Type1FontIsNotEmbedded, pageName + " Font Resource: Type1 font must be embedded in a " + formatName + " document."));
                }
                if (subtype == "/TrueType" || subtype == "/CIDFontType2")
                {
                    if (!hasfontfile2)
                    {
                        exceptionList.Add(new PdfAException(PdfAError.TrueTypeFontIsNotEmbedded, pageName + " Font Resource: TrueType font must be embedded in a " + formatName + " document."));
                    }
                }
                if (subtype == "/CIDFontType0" && !hasfontfile3)
                {
                    exceptionList.Add(new PdfAException(PdfAError.Type0FontIsNotEmbedded, pageName + " Font Resource: Type0 font must be embedded in a " + formatName + " document."));
                }
            }
        }

        /// <summary>
        /// Checks each entry of an /ExtGState resource dictionary, with the entry's key added to
        /// the label.
        /// </summary>
        private void CheckExtGStates(PdfCosDictionary extendedGraphic, string pageName, PdfAFormat format, string formatName)
        {
            foreach (string extgstateName in extendedGraphic.Keys)
            {
                PdfCosDictionary extGstate = extendedGraphic[extgstateName] as PdfCosDictionary;
                CheckExtGState(extGstate, pageName + " " + extgstateName, format, formatName);
            }
        }

        /// <summary>
        /// Applies the graphics-state rules for every format: no /TR, /TR2 only as /Default, and a
        /// standard rendering intent. For PdfA1b it adds the transparency rules: no soft mask, only
        /// Normal or Compatible blending, and both alphas exactly 1.
        /// </summary>
        private void CheckExtGState(PdfCosDictionary extGstate, string pageName, PdfAFormat format, string formatName)
        {
            //PDF/A-1, 6.2.5, 6.3.5, 6.4
            //PDF/A-2, 6.2.8, 6.3.5, 6.4
            //PDF/A-3, 6.2.7, 6.3.5, 6.4
            if (extGstate[PdfNames.TR] != null)
            {
                exceptionList.Add(new PdfAException(PdfAError.ExtendedGraphicStateTRKeyIsNotAllowed, pageName + " Extended Graphic State Resource: /TR key is not allowed in an extended graphic state in a " + formatName + " document."));
            }
            // A missing /TR2 defaults to /Default and passes. Any other value, such as a function
            // object, is reported.
            if (extGstate.CleanPath("/TR2", "/Default") != "/Default")
            {
                exceptionList.Add(new PdfAException(PdfAError.ExtendedGraphicStateTR2KeyIsNotAllowed, pageName + " Extended Graphic State Resource: /TR2 key with a value other than \"Default\" is not allowed in an extended graphic state in a " + formatName + " document."));
            }

            // A missing /RI defaults to /RelativeColorimetric and passes.
            string intent = extGstate.CleanPath("/RI", "/RelativeColorimetric");
            switch (intent)
            {
                case "/RelativeColorimetric":
                case "/AbsoluteColorimetric":
                case "/Perceptual":
                case "/Saturation":
                    {
                        break;
                    }
                default:
                    {
                        exceptionList.Add(new PdfAException(PdfAError.ExtendedGraphicStateRenderingIntentIsNotAllowed, pageName + " Extended Graphic State Resource: Rendering intent \"" + intent + "\" is not allowed in an extended graphic state in a " + formatName + " document."));
                        break;
                    }
            }

            // The transparency rules below apply only to PdfA1b. The PDF/A-2 and PDF/A-3 formats
            // allow these keys here.
            if (format == PdfAFormat.PdfA1b)
            {
                if (extGstate.CleanPath("/SMask", "/None") != "/None")
                {
                    exceptionList.Add(new PdfAException(PdfAError.ExtendedGraphicStateSoftMaskIsNotAllowed, pageName + " Extended Graphic State Resource: Softmask is not allowed in an extended graphic state in a " + formatName + " document."));
                }
                string blend = extGstate.CleanPath("/BM", "/Normal");
                switch (blend)
                {
                    case "/Normal":
                    case "/Compatible":
                        {
                            break;
                        }
                    default:
                        {
                            exceptionList.Add(new PdfAException(PdfAError.ExtendedGraphicStateBlendModeIsNotAllowed, pageName + " Extended Graphic State Resource: Blend mode \"" + blend + "\" is not allowed in an extended graphic state in a " + formatName + " document."));
                            break;
                        }
                }

                // Missing alphas default to 1. The two comparisons reject any value other than
                // exactly 1, so both 0.5 and 1.5 fail.
                double value = extGstate.AttachTemplate("/CA", 1);
                if (value < 1 || value > 1)
                {
                    //alpha channel
                    //PDF/A-1, 6.4
                    //PDF/A-2, 6.4
                    //PDF/A-3, 6.4
                    exceptionList.Add(new PdfAException(PdfAError.ExtendedGraphicStateAlphaChannelIsNotAllowed, pageName + " Extended Graphic State Resource: Stroke alpha with a value less than 1 is not allowed in an extended graphic state in a " + formatName + " document."));
                }

                value = extGstate.AttachTemplate("/ca", 1);
                if (value < 1 || value > 1)
                {
                    //PDF/A-1, 6.4
                    //PDF/A-2, 6.4
                    //PDF/A-3, 6.4
                    exceptionList.Add(new PdfAException(PdfAError.ExtendedGraphicStateAlphaChannelIsNotAllowed, pageName + " Extended Graphic State Resource: Fill alpha with a value less than 1 is not allowed in an extended graphic state in a " + formatName + " document."));
                }
            }
        }

        /// <summary>
        /// Looks only at colour spaces for which CheckDirectory returns an array, and among those
        /// only at /Separation and /DeviceN, using their alternate space at index 2. The RGB and
        /// CMYK flags cover the whole dictionary, so two separate entries can together trigger the
        /// mix violation.
        /// </summary>
        private void CheckColorSpaces(PdfCosDictionary colorSpaces, string pageName, string formatName)
        {
            PdfCosArray iccArray;
            bool isIcc = false;
            bool isRgb = false;
            bool isCmyk = false;
            foreach (string csname in colorSpaces.Keys)
            {
                iccArray = colorSpaces.CheckDirectory(csname, null);
                if (iccArray != null)
                {
                    PdfCosName colorSpaceName = iccArray[0] as PdfCosName;
                    if (colorSpaceName != null)
                    {
                        if (colorSpaceName.Value == "/Separation")
                        {
                            //check alternate space
                            PdfCosName altspace = iccArray[2] as PdfCosName;
                            if (altspace != null)
                            {
                                if (altspace.Value == "/DeviceRGB")
                                {
                                    isRgb = true;
                                }
                                if (altspace.Value == "/DeviceCMYK")
                                {
                                    isCmyk = true;
                                }
                            }
                        }
                        if (colorSpaceName.Value == "/DeviceN")
                        {
                            //check alternate space
                            PdfCosName altspace = iccArray[2] as PdfCosName;
                            if (altspace != null)
                            {
                                if (altspace.Value == "/DeviceRGB")
                                {
                                    isRgb = true;
                                }
                                if (altspace.Value == "/DeviceCMYK")
                                {
                                    isCmyk = true;
                                }
                            }
                        }
                    }
                }
            }
            // Example: /CS0 [/Separation /Spot /DeviceRGB ...] and /CS1 [/Separation /Ink
            // /DeviceCMYK ...] in the same dictionary set both flags and add a mix violation.
            if (isRgb && isCmyk)
            {
                //mixed colour spaces
                //PDF/A-1, 6.2.4.3
                //PDF/A-2, 6.2.4.3
                //PDF/A-3, 6.2.4.3
                exceptionList.Add(new PdfAException(PdfAError.RgbCmykMixIsNotAllowed, pageName + " ColorSpace Resource: RGB and CMYK colors cannot be used in the same time in a " + formatName + " document."));
            }
            // An RGB alternate needs an RGB output profile; the CMYK test below applies the same
            // rule to CMYK alternates. Both can fire for the same dictionary.
            if ((isIcc || isRgb) && !this.hasRgbOutputProfile)
            {
                //rgb output profile does not match content
                //PDF/A-1 6.2.4.3
                //PDF/A-2 6.2.4.3
                //PDF/A-3 6.2.4.3
                exceptionList.Add(new PdfAException(PdfAError.RgbOutputProfileDoesNotMatchDocumentContent, pageName + " ColorSpace Resource: ColorSpace uses RGB colors but the document Output Profile is not set to RGB."));
            }
            if ((isIcc || isCmyk) && !this.hasCmykOutputProfile)
            {
                //cmyk output profile does not match content
                //PDF/A-1 6.2.4.3
                //PDF/A-2 6.2.4.3
                //PDF/A-3 6.2.4.3
                exceptionList.Add(new PdfAException(PdfAError.CmykOutputProfileDoesNotMatchDocumentContent, pageName + " ColorSpace Resource: ColorSpace uses CMYK colors but the document Output Profile is not set to CMYK."));
            }
        }

        /// <summary>
        /// Tiling patterns (type 1) have their /Resources checked recursively. Shading patterns
        /// (type 2) have their /ExtGState and /Shading checked. Any other /PatternType is ignored.
        /// A missing /PatternType defaults to 1.
        /// </summary>
        private void CheckPatterns(PdfCosDictionary patterns, string pageName, PdfAFormat format, string formatName)
        {
            foreach (string patternName in patterns.Keys)
            {
                // The key string is turned into a PdfCosName through GetMatchingName, and that
                // name is used to look up the pattern.
                PdfCosName pname = PdfNames.GetMatchingName(patternName);
                PdfCosDictionary pattern = patterns[pname] as PdfCosDictionary;
                int ptype = pattern.EditMenu("/PatternType", 1);
                switch (ptype)
                {
                    case 1:
                        {
                            PdfCosDictionary presources = pattern[PdfNames.Resources] as PdfCosDictionary;
                            if (presources != null)
                            {
                                // The label gains " Pattern Resource" so nested violations show
                                // that they came through a pattern.
                                CheckResources(presources, pageName + " " + patternName + " Pattern Resource", format, formatName);
                            }
                            break;
                        }
                    case 2:
                        {
                            PdfCosDictionary pshdict = pattern[PdfNames.ExtGState] as PdfCosDictionary;
                            if (pshdict != null)
                            {
                                // A shading pattern's /ExtGState gets the same checks as one
                                // listed under resources, PdfA1b transparency rules included.
                                CheckExtGState(pshdict, pageName + " " + patternName, format, formatName);
                            }

                            PdfCosDictionary shdict = pattern[PdfNames.Shading] as PdfCosDictionary;
                            if (shdict != null)
                            {
                                CheckShading(shdict, pageName + " " + patternName);
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Checks each entry of a /Shading resource dictionary, with the entry's key added to the
        /// label.
        /// </summary>
        private void CheckShadings(PdfCosDictionary shadings, string pageName)
        {
            foreach (string shName in shadings.Keys)
            {
                PdfCosDictionary shading = shadings[shName] as PdfCosDictionary;
                CheckShading(shading, pageName + " " + shName);
            }
        }

        /// <summary>
        /// Checks a shading's /ColorSpace when it is one of the device spaces. Other values,
        /// including an empty default from a missing key, add nothing.
        /// </summary>
        private void CheckShading(PdfCosDictionary shading, string pageName)
        {
            string colorspace = shading.CleanPath("/ColorSpace", "");
            switch (colorspace)
            {
                // /DeviceGray needs either an RGB or a CMYK output profile, and adds at most one
                // violation.
                case "/DeviceGray":
                case "/DeviceRGB":
                    {
                        // Example: /DeviceRGB with only a CMYK profile reports a violation because
                        // the first test is true and the colour space is RGB. /DeviceGray with the
                        // same profile does not, since the CMYK profile satisfies it.
                        if (!this.hasRgbOutputProfile && (colorspace == "/DeviceRGB" || !this.hasCmykOutputProfile))
                        {
                            exceptionList.Add(new PdfAException(PdfAError.RgbOutputProfileDoesNotMatchDocumentContent, pageName + " Shading Resource: Shading content uses RGB colors but the document Output Profile is not set to RGB."));
                        }
                        break;
                    }
            }
            // /DeviceCMYK needs a CMYK output profile. The RGB profile alone does not satisfy it.
            if (colorspace == "/DeviceCMYK")
            {
                if (!this.hasCmykOutputProfile)
                {
                    exceptionList.Add(new PdfAException(PdfAError.CmykOutputProfileDoesNotMatchDocumentContent, pageName + " Shading Resource: Shading content uses CMYK colors but the document Output Profile is not set to CMYK."));
                }
            }
        }

        /// <summary>
        /// Returns true for exactly six action types: Launch, Sound, Movie, ResetForm, ImportData
        /// and JavaScript. Any other value, including the empty string passed when /S is missing,
        /// returns false. It is shared by the open-action and annotation-action checks.
        /// </summary>
        private bool IsForbiddenActionType(string commandName)
        {
            switch (commandName)
            {
                case "/Launch":
                case "/Sound":
                case "/Movie":
                case "/ResetForm":
                case "/ImportData":
                case "/JavaScript":
                    return true;
            }
            return false;
        }
		#endregion
	}
}
