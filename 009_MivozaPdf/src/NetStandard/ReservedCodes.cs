/*
 * Internal named constants in a struct with no instance fields, where many names share values:
 * MaxUInt16A, B and C are all 65535, IntTwoA to D are 2, IntOneA to D are 1 and IntZeroA to C are
 * 0, so a comparison cannot tell such names apart. The negative codes are typed short, while 65535
 * is typed int because it exceeds short's maximum of 32767.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal struct ReservedCodes
    {
        internal const short ShortMinus173 = -173;
        internal const short ShortMinus174 = -174;
        internal const short ShortMinus156 = -156;
        internal const short ShortMinus157 = -157;
        internal const short ShortMinus39 = -39;
        internal const short ShortMinus110 = -110;
        /// <summary>
        /// ShortTwo and IntTwoA hold the same 2 but differ in type, so arithmetic with them follows
        /// short and int rules respectively.
        /// </summary>
        internal const short ShortTwo = 2;
        internal const int IntTwoA = 2;
        internal const int IntOneA = 1;
        internal const int IntThirtyEight = 38;
        internal const int MaxUInt16A = 65535;
        internal const int MaxUInt16B = 65535;
        internal const short ShortMinus169 = -169;
        internal const short ShortMinus168 = -168;
        internal const short ShortMinus161 = -161;
        internal const short ShortMinus160 = -160;
        internal const short ShortMinus159 = -159;
        internal const int MaxUInt16C = 65535;
        internal const short ShortMinus163 = -163;
        internal const short ShortMinus164 = -164;
        internal const short ShortOne = 1;
        internal const short ShortMinus162 = -162;
        internal const int IntZeroA = 0;
        internal const int IntOneB = 1;
        internal const int IntTwoB = 2;
        internal const int IntEight = 8;
        internal const int IntOneC = 1;
        internal const int IntFour = 4;
        internal const int IntTwoC = 2;
        internal const int IntSixteen = 16;
        internal const short ShortMinus175 = -175;
        internal const short ShortMinus177 = -177;
        internal const short ShortMinus109 = -109;
        internal const short ShortMinus111 = -111;
        internal const short ShortSix = 6;
        internal const short ShortMinus112 = -112;
        internal const int IntThirtyOne = 31;
        internal const int IntThree = 3;
        internal const int IntSevenA = 7;
        internal const int IntFive = 5;
        internal const int IntZeroB = 0;
        internal const int IntOneD = 1;
        internal const int IntTwoD = 2;
        internal const int IntZeroC = 0;
        internal const int IntSevenB = 7;
        internal const short ShortMinus171 = -171;
    }
}
