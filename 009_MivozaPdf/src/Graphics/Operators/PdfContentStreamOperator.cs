/*
 * Base type for the content stream operators. It records which operator an instance stands for and
 * the container the instance belongs to, and it maps operator types to and from their keyword
 * text. A static dictionary, filled once by the static constructor, gives the keyword for each
 * type. OpCode, GetOperatorString, RebuildForm and WriteTo all read that dictionary, so a type
 * that has no entry makes each of them throw KeyNotFoundException. Operator subclasses override
 * WriteTo to write their operands and then call this version, which appends the keyword.
 * GetOperatorType and ToggleDrive work in the other direction: they pack a keyword's characters or
 * bytes into an integer and cast it to the operator type.
 */
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
    public class PdfContentStreamOperator
    {
        /// <summary>
        /// Shared by all instances and written only in the static constructor, so it is complete
        /// before any member reads it.
        /// </summary>
        private static Dictionary<PdfContentStreamOperatorType, string> opCodes;
        /// <summary>
        /// Set through the internal setter and read by subclasses such as the form display operator
        /// to reach resources; it stays null until it is assigned.
        /// </summary>
        private PdfContentStreamContainer context;
        private PdfContentStreamOperatorType operatorType;
        /// <summary>
        /// Fixes only the operator type here; the context is left null.
        /// </summary>
        public PdfContentStreamOperator(PdfContentStreamOperatorType type)
        {
            operatorType = type;
        }
        public PdfContentStreamContainer Context
        {
            get
            {
                return context;
            }
            internal set
            {
                context = value;
            }
        }
        /// <summary>
        /// Public and writable. Changing Type changes the keyword that WriteTo emits, but a
        /// subclass keeps writing its own operands, so the two can stop matching.
        /// </summary>
        public PdfContentStreamOperatorType Type
        {
            get
            {
                return operatorType;
            }
            set
            {
                operatorType = value;
            }
        }
        /// <summary>
        /// Throws KeyNotFoundException for a type that has no entry in the map.
        /// </summary>
        internal static string GetOperatorString(PdfContentStreamOperatorType operatorType)
        {
            return opCodes[operatorType];
        }

        /// <summary>
        /// Looks up the map on every call, so it follows any later change to Type.
        /// </summary>
        public string OpCode
        {
            get
            {
                return opCodes[operatorType];
            }
        }
        /// <summary>
        /// Writes only the keyword; an override must write any operands before it calls this.
        /// </summary>
        internal virtual void WriteTo(Stream stream)
        {
            PdfTokenWriter.WriteString(stream, opCodes[operatorType]);
        }
        /// <summary>
        /// Runs once, before the class is first used. Each assignment pairs a type with an exact,
        /// case-sensitive keyword, so b and B, for example, are different operators.
        /// </summary>
        static PdfContentStreamOperator()
        {
            PdfContentStreamOperator.opCodes = new Dictionary<PdfContentStreamOperatorType, string>();
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.CloseFillNonZeroStroke]="b";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.FillNonZeroStroke]="B";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.CloseFillEvenOddStroke]="b*";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.FillEvenOddStroke]="B*";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.BeginMarkedContentPropertyList]="BDC";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.BeginImage]="BI";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.BeginMarkedContent]="BMC";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.BeginText]="BT";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.BeginCompatibilitySection]="BX";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.CCurveTo]="c";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.ConcatenateMatrix]="cm";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetFillColorSpace]="cs";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetStrokeColorSpace]="CS";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetLineDashPattern]="d";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetType3GlyphWidth]="d0";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox]="d1";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.DisplayXObject]="Do";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.DefineMarkedContentPropertyList]="DP";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.EndImage]="EI";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.EndMarkedContent]="EMC";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.EndText]="ET";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.EndCompatibilitySection]="EX";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.FillNonZero]="f";
            // F has its own entry next to f, so a FillNonZero2 instance writes F rather than f.
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.FillNonZero2]="F";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.FillOddEven]="f*";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetGrayFill]="g";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetGrayStroke]="G";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetGraphicsState]="gs";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.CloseSubpath]="h";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetFlatnessTolerance]="i";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.BeginImageData]="ID";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetLineJoin]="j";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetLineCap]="J";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetCmykFill]="k";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetCmykStroke]="K";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.LineTo]="l";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.MoveTo]="m";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetMiterLimit]="M";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.DefineMarkedContent]="MP";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.EndPath]="n";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SaveGraphicsState]="q";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.RestoreGraphicsState]="Q";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.Rectangle]="re";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetRgbFill]="rg";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetRgbStroke]="RG";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetRenderingIntent]="ri";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.CloseStroke]="s";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.Stroke]="S";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetFillColor]="sc";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetStrokeColor]="SC";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetFillColorN]="scn";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetStrokeColorN]="SCN";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetShading]="sh";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.MoveStartNextTextLine]="T*";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetCharacterSpacing]="Tc";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.MoveTextPosition]="Td";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.MoveTextPositionSetLeading]="TD";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetTextFontAndSize]="Tf";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.ShowText]="Tj";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.ShowText2]="TJ";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetTextLeading]="TL";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetTextMatrix]="Tm";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetTextRendering]="Tr";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetTextRise]="Ts";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetWordSpacing]="Tw";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetTextHorizontalScaling]="Tz";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.VCurveTo]="v";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetLineWidth]="w";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetClipNonZero]="W";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.SetClipEvenOdd]="W*";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.YCurveTo]="y";
            // The two quote operators are single characters escaped in C#: one is a single quote
            // and the other a double quote.
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.ShowText3]="\'";
            PdfContentStreamOperator.opCodes[PdfContentStreamOperatorType.ShowText4]="\"";
        }

        /// <summary>
        /// Packs the keyword's characters as base-256 digits, with the last character as the lowest
        /// digit. For cm, m is 109 and c is 99, which gives 109 + 99*256 = 25453. The result is
        /// cast to the enum without checking that it names a defined member.
        /// </summary>
        internal static PdfContentStreamOperatorType GetOperatorType(string opCode)
        {
            int code = 0;
            int factor = 1;
            // Walking from the end lets factor grow from 1 by a multiple of 256 per character.
            // Keywords of up to three characters, which covers every entry in the map, stay well
            // within int range. An empty string skips the loop and yields 0.
            for (int index = opCode.Length - 1; index >= 0; --index)
            {
                code += (int)opCode[index] * factor;
                factor *= 256;
            }
            return (PdfContentStreamOperatorType)code;
        }

        internal static string RebuildForm(PdfContentStreamOperatorType type)
        {
            return PdfContentStreamOperator.opCodes[type];
        }

        /// <summary>
        /// Same packing as GetOperatorType, but over raw bytes. Only the first length bytes are read,
        /// and length must not exceed the array size.
        /// </summary>
        internal static PdfContentStreamOperatorType ToggleDrive(byte[] opCode, int length)
        {
            // Reading bytes instead of chars gives the same value: bytes 99 and 109 with length 2
            // also yield 25453, which matches GetOperatorType for the same keyword.
            int code = 0;
            int factor = 1;
            for (int index = length - 1; index >= 0; --index)
            {
                code += (int)opCode[index] * factor;
                factor *= 256;
            }
            return (PdfContentStreamOperatorType)code;
        }
    }
}
