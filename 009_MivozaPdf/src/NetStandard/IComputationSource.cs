/*
 * Internal contract exposing twelve read-only ints, int-to-int maps, pair functions and block
 * operations on Jp2TileCount and Jp2DataBlock values. Implementers supply every member; nothing
 * here has a body.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal interface IComputationSource
    {
        int FirstValue { get; }

        int SecondValue { get; }

        int ThirdValue { get; }

        int FourthValue { get; }

        int FifthValue { get; }

        int SixthValue { get; }

        int SeventhValue { get; }

        int EighthValue { get; }

        int NinthValue { get; }

        int TenthValue { get; }

        int EleventhValue { get; }

        int TwelfthValue { get; }

        int MapFirst(int value);

        int MapSecond(int value);

        int PairFirst(int first, int second);

        int PairSecond(int first, int second);

        int MapThird(int value);

        int MapFourth(int value);

        int MapFifth(int value);

        /// <summary>
        /// Apply and Reset return nothing, so whatever they change lives in the implementing
        /// object.
        /// </summary>
        void Apply(int first, int second);

        void Reset();

        Jp2TileCount TransformFirst(Jp2TileCount value);

        int MapSixth(int value);

        int MapSeventh(int value);

        /// <summary>
        /// Two Evaluate overloads: one maps a Jp2TileCount, the other takes no argument and returns
        /// an int, so the call's arguments pick which runs.
        /// </summary>
        Jp2TileCount Evaluate(Jp2TileCount value);

        int Evaluate();

        int MapEighth(int value);

        Jp2DataBlock ShiftFirst(Jp2DataBlock reference, int amount);

        Jp2DataBlock ShiftSecond(Jp2DataBlock reference, int amount);
    }
}
