/*
 * Walks a content stream operator by operator, either collecting label text or rewriting the
 * stream without labels. In collect mode it records the /Contents of each marked-content property
 * list with /Subtype /BatesN, runs a child parser on every Form XObject drawn with Do, and skips
 * inline image data. In remove mode it copies each operator's original bytes to OutputStream,
 * except an entire /BatesN marked-content block. Nesting depth and the open-block flag stay in
 * fields across ParseContent calls, so one instance can process a page's streams one after
 * another.
 */
using System;
using System.Collections.Generic;

using Mivoza.Pdf.Content;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// PdfContentParser with Handling MarkedContent and their associated operators.
    /// </summary>
    internal class BatesNumberContentParser : PdfContentParser
    {
        /// <summary>
        /// When true, HandleOperator strips labels and writes surviving operators to OutputStream;
        /// when false it only collects labels.
        /// </summary>
        private bool _RemoveBatesNumbers;
        /// <summary>
        /// Operator bytes are copied in chunks no larger than this buffer.
        /// </summary>
        private byte[] _CopyBuffer;
        private PdfBlockStream _OutputStream;
        /// <summary>
        /// 0 outside a label block; inside one it counts the open marked-content levels, so the
        /// block ends only at its matching end operator.
        /// </summary>
        private int _MarkedContentDepth;
        /// <summary>
        /// -1 while no label block is open; otherwise it holds the opening operator's offset and
        /// serves as an open flag.
        /// </summary>
        private long _BatesNumberStart;
        /// <summary>
        /// Labels are kept in the order they are drawn.
        /// </summary>
        private List<string> _BatesNumbers;

        internal BatesNumberContentParser()
        {
            _BatesNumbers = new List<string>();
            _OutputStream = new PdfBlockStream();
            _CopyBuffer = new byte[16384];
            _MarkedContentDepth = 0;
            _BatesNumberStart = -1;
        }

        internal bool RemoveBatesNumbers
        {
            get
            {
                return _RemoveBatesNumbers;
            }
            set
            {
                _RemoveBatesNumbers = value;
            }
        }

        internal PdfBlockStream OutputStream
        {
            get
            {
                return _OutputStream;
            }
            set
            {
                _OutputStream = value;
            }
        }

        internal List<string> BatesNumbers
        {
            get
            {
                return _BatesNumbers;
            }
        }

        /// <summary>
        /// Handles the operator.
        /// </summary>
        /// <param name="op">The operator.</param>
        /// <param name="doubleOperands">The double operands.</param>
        /// <param name="objectOperands">The object operands.</param>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            if (_RemoveBatesNumbers)
                StripBatesNumbers(op, doubleOperands, objectOperands);
            else
                CollectBatesNumbers(op, doubleOperands, objectOperands);
        }

        internal void CollectBatesNumbers(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName baseName = objectOperands[0] as PdfCosName;
                PdfCosStream form = FindXObjectInResources(context as PdfCosDictionary, baseName);
                if (form != null)
                {
                    if (form.CleanPath("/Subtype", "") == "/Form")
                    {
                        BatesNumberContentParser formParser = new BatesNumberContentParser();
                        // /Parent points at the current context only for the nested parse and is
                        // removed afterwards.
                        form[PdfNames.Parent] = (context as PdfCosDictionary);
                        formParser.Context = form;
                        formParser.RemoveBatesNumbers = _RemoveBatesNumbers;
                        formParser.ParseContent(form.DecodedStream, false, true);
                        form[PdfNames.Parent] = null;

                        // Labels from the form are appended after those already found, keeping
                        // drawing order.
                        for (int i = 0; i < formParser.BatesNumbers.Count; i++)
                        {
                            _BatesNumbers.Add(formParser.BatesNumbers[i]);
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Inline image data follows the dictionary and is skipped byte by byte, so it is
                // not read as operators.
                reasonHandle.ReadDictionary(workBuffer, 0L, 0);
                int currentChar = reasonHandle.Stream.ReadByte();

                // A CR LF pair after the dictionary is consumed as one separator.
                if (currentChar == '\r')
                {
                    if (reasonHandle.Stream.Peek() == '\n')
                        currentChar = reasonHandle.Stream.ReadByte();
                }

                int previousChar = 0;

                while (currentChar != -1)
                {
                    if (currentChar == 'E')
                    {
                        currentChar = reasonHandle.Stream.ReadByte();
                        if (currentChar == 'I')
                        {
                            if (PdfSyntax.IsWhiteSpace(reasonHandle.Stream.Peek()))
                            {
                                // The data ends at EI only if the byte before it is whitespace,
                                // '>' or '~' and the byte after it is whitespace: "\nEI " stops
                                // the scan, but "xEI " inside the data does not.
                                if (PdfSyntax.IsWhiteSpace(previousChar) || previousChar == '>' || previousChar == '~')
                                {
                                    break;
                                }
                            }
                        }
                    }

                    previousChar = currentChar;
                    currentChar = reasonHandle.Stream.ReadByte();
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                if (objectOperands.Count > 1)
                {
                    // Operand 0 is the tag and operand 1 the property list; a property list given
                    // by name is not a dictionary and is skipped.
                    PdfCosDictionary propsDict = objectOperands[1] as PdfCosDictionary;
                    if (propsDict != null && propsDict.CleanPath("/Subtype", "") == "/BatesN")
                    {
                        string batesNumber = propsDict.CleanPath("/Contents", "");
                        // A label block with empty /Contents adds nothing.
                        if (batesNumber != "")
                            _BatesNumbers.Add(batesNumber);
                    }
                }
            }
        }

        internal void StripBatesNumbers(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Length in source bytes of the current operator together with its operands.
            long packageLength = operatorEndIndex - operatorStartIndex;

            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // Inside a label block, any BDC only deepens the nesting, whatever its subtype.
                if (_MarkedContentDepth > 0)
                {
                    _MarkedContentDepth++;
                }
                else if (objectOperands.Count > 1)
                {
                    PdfCosDictionary propertyList = objectOperands[1] as PdfCosDictionary;
                    if (propertyList != null)
                    {
                        if (propertyList.CleanPath("/Subtype", "") == "/BatesN")
                        {
                            _MarkedContentDepth++;
                            _BatesNumberStart = operatorStartIndex;
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                if (_MarkedContentDepth > 0)
                {
                    _MarkedContentDepth++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // Depth never drops below zero; an EMC outside a label block is ignored for
                // counting.
                if (_MarkedContentDepth > 0)
                        _MarkedContentDepth--;
            }

            // Trace for "BDC(BatesN) BT ET EMC Q": depth goes 1, 1, 1, 0, 0. BDC, BT and ET are
            // not copied, the EMC is dropped because the flag is still set, the flag is then
            // cleared, and Q is copied.
            if (_MarkedContentDepth == 0)
            {
                // Every operator at depth 0 is copied except the EMC that closes a label block.
                if (op != PdfContentStreamOperatorType.EndMarkedContent || (op == PdfContentStreamOperatorType.EndMarkedContent && _BatesNumberStart < 0))
                {
                    base.HandleOperator(op, doubleOperands, objectOperands);

                    // The source is rewound to the operator's start and its original bytes are
                    // copied unchanged, leaving the read position at the operator's end.
                    reasonHandle.Stream.Position = operatorStartIndex;

                    while (packageLength > 0)
                    {
                        int read = (int)Math.Min(packageLength, _CopyBuffer.Length);
                        read = reasonHandle.Stream.Read(_CopyBuffer, 0, read);
                        _OutputStream.Write(_CopyBuffer, 0, read);
                        packageLength -= read;
                    }
                }

                if (op == PdfContentStreamOperatorType.EndMarkedContent && _BatesNumberStart >= 0)
                {
                    // Clearing the flag after the closing EMC lets later ordinary EMC operators be
                    // copied.
                    _BatesNumberStart = -1;
                }
            }
        }
    }
}
