/*
 * Internal contract with six read-only ints, eight int maps, combine and pair functions, the
 * state-changing Apply and Reset, and GetList, which returns a CodeBlockList for two ints.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal interface IDataSource
    {
        int FirstValue { get; }

        int SecondValue { get; }

        int ThirdValue { get; }

        int FourthValue { get; }

        int FifthValue { get; }

        int SixthValue { get; }

        int MapFirst(int value);

        int MapSecond(int value);

        int MapThird(int value);

        int MapFourth(int value);

        int MapFifth(int value);

        int MapSixth(int value);

        int CombineFirst(int first, int second, int third);

        int CombineSecond(int first, int second, int third);

        int PairFirst(int first, int second);

        int PairSecond(int first, int second);

        void Apply(int first, int second);

        void Reset();

        Jp2TileCount TransformFirst(Jp2TileCount value);

        int PairThird(int first, int second);

        int PairFourth(int first, int second);

        int MapSeventh(int value);

        int MapEighth(int value);

        Jp2TileCount Evaluate(Jp2TileCount value);

        int Evaluate();

        /// <summary>
        /// IExtendedSource hides this member with new, so which body runs can depend on whether a
        /// call goes through IDataSource or IExtendedSource.
        /// </summary>
        CodeBlockList GetList(int first, int second);
    }
}
