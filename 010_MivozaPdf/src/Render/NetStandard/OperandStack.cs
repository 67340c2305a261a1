/*
 * A growable stack of doubles that can also be drained from its bottom and can rotate its topmost
 * entries. Pop and PopBottom return 0.0 when empty and reset both ends once the last entry leaves,
 * so the live range restarts at array slot zero.
 */
namespace Mivoza.Pdf.Render.NetStandard
{
    internal class OperandStack
    {
        private bool flag;
        private double[] items;
        private int top;
        private int bottom;

        internal OperandStack() : this(128) { }

        internal OperandStack(int capacity) : this(capacity, false) { }

        internal OperandStack(int capacity, bool flag)
        {
            items = new double[capacity];
            top = -1;
            bottom = 0;
            this.flag = flag;
        }

        /// <summary>
        /// Entries below bottom were already taken by PopBottom, so only top through bottom are
        /// live.
        /// </summary>
        internal int Count => (top - bottom) + 1;

        internal void Push(double value)
        {
            // When full, the array grows by a fixed 128 slots rather than doubling.
            if (top + 1 >= items.Length)
            {
                var grown = new double[items.Length + 128];
                System.Array.Copy(items, 0, grown, 0, items.Length);
                items = grown;
            }

            top++;
            items[top] = value;
        }

        internal double Peek()
        {
            if (Count == 0)
                return 0.0;
            return items[top];
        }

        internal double Pop()
        {
            if (Count == 0)
                return 0.0;
            var value = items[top];
            top--;
            // Resetting here lets slots freed by earlier PopBottom calls be reused.
            if (Count == 0)
                Clear();
            return value;
        }

        internal double PopBottom()
        {
            if (Count == 0)
                return 0.0;
            var value = items[bottom];
            bottom++;
            if (Count == 0)
                Clear();
            return value;
        }

        internal void Clear()
        {
            top = -1;
            bottom = 0;
        }

        /// <summary>
        /// Index 0 is the oldest live entry, which is not array slot 0 after PopBottom.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Item")]
        internal double this[int index] => items[index + bottom];

        internal void Roll(int count, int shift)
        {
            if (count == 0 || shift == 0 || shift % count == 0)
                return;
            // C# remainder keeps the sign, so shift -4 with count 3 becomes -1.
            shift %= count;
            var rolled = new double[count];
            if (shift > 0)
            {
                // With count 3 and shift 1, entries a,b,c (c on top) become c,a,b.
                var index = shift;
                for (var i = 0; i < count; ++i)
                {
                    rolled[index] = items[(top - count) + 1 + i];
                    ++index;
                    if (index >= rolled.Length)
                        index = 0;
                }
            }
            else
            {
                // With count 3 and shift -1, entries a,b,c become b,c,a.
                var index = (rolled.Length + shift) - 1;
                for (var i = count - 1; i >= 0; --i)
                {
                    rolled[index] = items[(top - ((count - 1) - i))];
                    --index;
                    if (index < 0)
                        index = rolled.Length - 1;
                }
            }

            System.Array.Copy(rolled, 0, items, (top - rolled.Length) + 1, rolled.Length);
        }
    }
}
