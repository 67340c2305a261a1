/*
 * Stamps a numbering label on every page of a document, and later reads it back or strips it out
 * again. WriteBatesNumber draws each page's label inside an /Artifact marked-content block. That
 * block's property list carries /Subtype /BatesN and the label text, and the method also stores a
 * PieceInfo entry whose /Private value is /BatesN. ReadBatesNumber and RemoveBatesNumberContent
 * pass the page's content streams to BatesNumberContentParser, which looks for that /BatesN
 * subtype to collect labels or drop whole blocks. RemoveBatesNumberPieceInfo looks for the
 * /Private value to clear PieceInfo entries, following Form XObjects through their resources.
 */
using System;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    /// Represents the Bates number tool.
    /// </summary>
    public class PdfBatesNumber
    {
        /// <summary>
        /// All members are static, and the internal constructor keeps outside code from creating
        /// instances.
        /// </summary>
        internal PdfBatesNumber()
        {
        }

        /// <summary>
        /// Writes the bates number.
        /// </summary>
        /// <param name="document">Document to write Bates number to.</param>
        /// <param name="batesNumberProvider">The Bates number provider.</param>
        /// <param name="batesNumberAppearance">The Bates number appearance.</param>
        public static void WriteBatesNumber(PdfFixedDocument document, PdfBatesNumberProvider batesNumberProvider, PdfBatesNumberAppearance batesNumberAppearance)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            if (batesNumberProvider == null)
                throw new ArgumentNullException("batesNumberProvider");
            if (batesNumberAppearance == null)
                throw new ArgumentNullException("batesNumberAppearance");

            // One property dictionary is built once and reused for every page; only its /Contents
            // entry is replaced on each pass.
            PdfCosDictionary markedContentProperties = new PdfCosDictionary();
            markedContentProperties[PdfNames.Type] = PdfNames.Pagination;
            markedContentProperties[PdfNames.Subtype] = PdfNames.BatesN;

            // The settings string is the same for every page, so it is built once and stored in
            // each page's PieceInfo entry.
            string settings = batesNumberProvider.GetDocSettings();

            for (int i = 0; i < document.Pages.Count; i++)
            {
                // The zero-based page index is added to the start number: with start 1, six digits
                // and prefix "ABC", index 2 gives "ABC000003".
                string batesNumber = batesNumberProvider.GetBatesNumber(i);
                PdfStringAppearanceOptions stringAppearanceOptions = new PdfStringAppearanceOptions(batesNumberAppearance.Font, null, batesNumberAppearance.Brush);
                PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();
                // Layout options are rebuilt from the same appearance on each page, so every label
                // gets the same point and alignment.
                stringLayoutOptions.X = batesNumberAppearance.Location.X;
                stringLayoutOptions.Y = batesNumberAppearance.Location.Y;
                stringLayoutOptions.HorizontalAlign = batesNumberAppearance.HorizontalAlign;
                stringLayoutOptions.VerticalAlign = batesNumberAppearance.VerticalAlign;

                markedContentProperties[PdfNames.Contents] = new PdfCosString(batesNumber);
                // Begin, draw and end must stay in this order, because the parser finds the label
                // by the /BatesN subtype on the opening operator and strips everything up to the
                // matching end.
                document.Pages[i].Graphics.BeginMarkedContent("/Artifact", markedContentProperties);
                document.Pages[i].Graphics.DrawString(batesNumber, stringAppearanceOptions, stringLayoutOptions);
                document.Pages[i].Graphics.EndMarkedContent();

                // A /PieceInfo value that is missing or is not a dictionary is replaced with a new
                // empty dictionary.
                PdfCosDictionary pieceInfo = document.Pages[i].CosDictionary[PdfNames.PieceInfo] as PdfCosDictionary;
                if (pieceInfo == null)
                {
                    pieceInfo = new PdfCosDictionary();
                    document.Pages[i].CosDictionary[PdfNames.PieceInfo] = pieceInfo;
                }

                PdfCosDictionary app = new PdfCosDictionary();
                // The fixed key makes a second write overwrite this page's earlier entry instead
                // of adding another; /Private /BatesN is the value RemoveBatesNumberPieceInfo
                // matches.
                pieceInfo["/MIVOZAPDF:BatesNumber"] = app;
                app["/LastModified"] = new PdfCosString(PdfStringHelper.FormatPdfDate(DateTime.Now));
                app["/Private"] = new PdfCosName("/BatesN");
                app["/DocSettings"] = new PdfCosString(settings);
            }
        }

        /// <summary>
        /// Reads the Bates number.
        /// </summary>
        /// <param name="page">The page.</param>
        public static string ReadBatesNumber(PdfPage page)
        {
            // Stays empty when /Contents is not an array or when no label is found.
            string lastBatesNumber = "";

            PdfCosArray contents = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (contents != null)
            {
                // One parser reads all streams in order, so labels from later streams land after
                // earlier ones in its list.
                BatesNumberContentParser parser = new BatesNumberContentParser();
                parser.Context = page.ContentStreamContainer;

                for (int i = 0; i < contents.Length; i++)
                {
                    PdfCosStream contentstream = contents[i] as PdfCosStream;
                    if (contentstream != null)
                    {
                        // The internal stream's position is saved before the parse and put back
                        // afterwards, leaving it where it was.
                        long index = contentstream.InternalStream.Position;
                        parser.ParseContent(contentstream.DecodedStream, false, false);
                        contentstream.InternalStream.Position = index;
                    }
                }

                parser.HandleEndParsing();

                // Only the last label found is returned, so when a page holds several, including
                // ones inside Form XObjects, the one drawn last wins.
                if (parser.BatesNumbers.Count > 0)
                    lastBatesNumber = parser.BatesNumbers[parser.BatesNumbers.Count - 1];
            }

            return lastBatesNumber;
        }

        /// <summary>
        /// Removes the bates number.
        /// </summary>
        /// <param name="page">The page.</param>
        public static void RemoveBatesNumber(PdfPage page)
        {
            // Content is stripped first and PieceInfo cleared second; neither step uses the
            // other's result.
            PdfBatesNumber.RemoveBatesNumberContent(page);
            PdfBatesNumber.RemoveBatesNumberPieceInfo(page.CosDictionary);
        }

        /// <summary>
        /// Streams not flagged by ToggleDrive are merged into one buffer and, when the next flagged
        /// stream or the end of the array is reached, parsed together and replaced by one new compressed stream. Each
        /// flagged stream with no pending merge is rewritten in place.
        /// </summary>
        static void RemoveBatesNumberContent(PdfPage page)
        {
            // Only an array /Contents is processed; a page whose /Contents is a single stream is
            // left unchanged.
            PdfCosArray contents = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (contents != null)
            {
                // One parser is shared by every parse below, so marked-content nesting carries
                // over: a label block opened in one stream and closed in a later one is still
                // skipped throughout.
                BatesNumberContentParser parser = new BatesNumberContentParser();
                parser.Context = page.ContentStreamContainer;
                parser.RemoveBatesNumbers = true;

                PdfBlockStream streamed = new PdfBlockStream();

                int uniqueIndex = 0;

                // -1 means no run of unflagged streams is pending; otherwise this holds the index
                // of the run's first stream.
                int beginContentsIndex = -1;

                // Number of streams in the pending run; each of them is removed from the array
                // when the run is replaced.
                int mergedStreams = 0;

                do
                {
                    PdfCosStream contentstream = contents[uniqueIndex] as PdfCosStream;
                    if (contentstream != null)
                    {
                        if (!contentstream.ToggleDrive)
                        {
                            if (beginContentsIndex == -1)
                                beginContentsIndex = uniqueIndex;

                            contentstream.DecodedStream.WriteTo(streamed);
                            // A newline between merged streams keeps the last token of one from
                            // running into the first token of the next.
                            streamed.WriteByte((byte)'\n');
                            mergedStreams++;
                        }
                        else
                        {
                            if (streamed.Position > 0)
                            {
                                // Example: with [A, B, C] and only C flagged, reaching index 2
                                // turns A and B into one merged M, giving [M, C]; the index is
                                // reset to 0, and the loop increment then lands on C, which is
                                // rewritten in place.
                                ReplaceMergedStreams();

                                // The next pass visits the flagged stream that follows the merged one.
                                uniqueIndex = beginContentsIndex;

                                beginContentsIndex = -1;

                                // Emptying the buffer returns Position to 0, which is how the loop
                                // tells that no run is pending.
                                streamed.SetLength(0);
                            }
                            else
                            {
                                // Each in-place rewrite gets a fresh output buffer, so the stream
                                // receives only its own surviving bytes.
                                parser.OutputStream = new PdfBlockStream();

                                parser.ParseContent(contentstream.DecodedStream, true, true);

                                parser.OutputStream.Position = 0;

                                // A stream with any /Filter entry keeps that entry and gets
                                // Flate-encoded output; a stream without one gets the raw output.
                                if (contentstream[PdfNames.Filter] != null)
                                {
                                    contentstream.InternalStream = StreamFilters.FlateEncode(parser.OutputStream);
                                }
                                else
                                {
                                    contentstream.InternalStream = parser.OutputStream;
                                }
                            }
                        }
                    }
                }
                while (++uniqueIndex < contents.Length);

                // A run still pending when the array ends, for example one with no flagged stream
                // after it, is replaced here.
                if (streamed.Position > 0)
                    ReplaceMergedStreams();

                // The merged run is parsed and takes the place of its streams as one new
                // compressed stream.
                void ReplaceMergedStreams()
                {
                    // Writing left the buffer positioned at its end, so it is rewound before
                    // parsing.
                    streamed.Position = 0;

                    parser.OutputStream = new PdfBlockStream();

                    parser.ParseContent(streamed, true, true);

                    parser.OutputStream.Position = 0;

                    PdfCosStream mergedstream = new PdfCosStream();
                    mergedstream[PdfNames.Filter] = PdfNames.FlateDecode;
                    mergedstream.InternalStream = StreamFilters.FlateEncode(parser.OutputStream);

                    // Each RemoveAt shifts later items down, so removing at the same index
                    // mergedStreams times deletes the whole run; with begin 0 and a count of 2, A
                    // and B both go and M is inserted at 0. This also returns the counter to 0 for
                    // the next run.
                    while (mergedStreams > 0)
                    {
                        contents.RemoveAt(beginContentsIndex);
                        mergedStreams--;
                    }

                    contents.Insert(beginContentsIndex, mergedstream);
                }
            }
        }

        static void RemoveBatesNumberPieceInfo(PdfCosDictionary dictionary)
        {
            // Only entries whose /Private name is /BatesN are set to null; entries from other
            // applications are kept.
            PdfCosDictionary pieceInfo = dictionary[PdfNames.PieceInfo] as PdfCosDictionary;
            if (pieceInfo != null)
            {
                foreach (string apps in pieceInfo.Keys)
                {
                    PdfCosDictionary app = pieceInfo[apps] as PdfCosDictionary;
                    if (app != null)
                    {
                        if (app.CleanPath("/Private", "") == "/BatesN")
                        {
                            pieceInfo[apps] = null;
                        }
                    }
                }
            }

            // Form XObjects named in the resources are visited with this same method, so PieceInfo
            // entries in nested forms are cleared at any depth.
            PdfCosDictionary resources = dictionary[PdfNames.Resources] as PdfCosDictionary;
            if (resources != null)
            {
                PdfCosDictionary xobject = resources[PdfNames.XObject] as PdfCosDictionary;
                if (xobject != null)
                {
                    foreach (string legs in xobject.Keys)
                    {
                        PdfCosDictionary leg = xobject[legs] as PdfCosDictionary;
                        if (leg != null)
                        {
                            if (leg.CleanPath("/Subtype", "") == "/Form")
                            {
                                PdfBatesNumber.RemoveBatesNumberPieceInfo(leg);
                            }
                        }
                    }
                }
            }
        }
    }
}
