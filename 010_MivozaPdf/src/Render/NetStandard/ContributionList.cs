/*
 * Precomputes, for one axis of a resize, which source pixels feed each destination pixel and with
 * what fixed-point weight, 256 standing for 1.0. Build sizes the storage through Create, then
 * calls OpenRow for each destination index, AddTap for each source index within the filter radius,
 * NormalizeRow, and WrapRow when wrap is nonzero. Rows must be built in index order, because each
 * row's record is placed right after the previous one in the shared Entries array. The first count
 * slots hold row offsets, and each record is start, length, then length weights.
 */
using System;

namespace Mivoza.Pdf.Render.NetStandard
{
    internal class ContributionList
    {
        private int rowIndex; 
        private int windowSize; 
        private int bytesPerPixel;

        private bool mirrored;

        /// <summary>
        /// Nonzero until the current row gets its first tap, and that tap's source index becomes
        /// the row start.
        /// </summary>
        private int pendingStart;

        private int[] entries;

        public ContributionList()
        {
        }

        internal int RowIndex
        {
            get { return rowIndex; }
            set { rowIndex = value; }
        }

        internal int WindowSize
        {
            get { return windowSize; }
            set { windowSize = value; }
        }

        internal int BytesPerPixel
        {
            get { return bytesPerPixel; }
            set { bytesPerPixel = value; }
        }

        internal bool Mirrored
        {
            get { return mirrored; }
            set { mirrored = value; }
        }

        internal int PendingStart
        {
            get { return pendingStart; }
            set { pendingStart = value; }
        }

        internal int[] Entries
        {
            get { return entries; }
            set { entries = value; }
        }

        internal static ContributionList Create(
            ResamplingFilter filter,
            int sourceSize,
            double destinationSize,
            int count,
            int bytesPerPixel,
            bool mirrored)
        {
            int size;
            // Shrinking stretches the kernel by source/destination, which widens the window:
            // support 1, source 10 and destination 4 give ceil(2 * 10 / 4) = 5, capped at
            // sourceSize.
            if (sourceSize > destinationSize)
            {
                size = (int)Math.Ceiling((2 * filter.Support) * sourceSize / destinationSize);
                if (size > sourceSize)
                {
                    size = sourceSize;
                }
            }
            else
            {
                size = 2 * filter.Support;
            }

            ContributionList list = new ContributionList
            {
                RowIndex = -1,
                WindowSize = size,
                Entries = new int[1 + (size + 3) * (count + 1)],
            };

            // Slot 0 first holds count, so OpenRow places row 0 right after the offset slots;
            // OpenRow then stores that same offset there.
            list.Entries[0] = count;

            list.BytesPerPixel = bytesPerPixel;

            list.Mirrored = mirrored;
            return list;
        }

        internal static void OpenRow(ContributionList list, int index)
        {
            list.RowIndex++;
            // Marks the row as empty, so the first AddTap call sets start.
            list.PendingStart = 1;
            int pos;
            if (index == 0)
            {
                pos = list.Entries[0];
            }
            else
            {
                // A later row starts after the previous record: that record's offset, plus its
                // start and length fields, plus its length weights.
                pos = list.Entries[index - 1];
                pos += 2 + list.Entries[pos + 1];
            }

            list.Entries[index] = pos;
            list.Entries[pos] = 0;
            list.Entries[pos + 1] = 0;
        }

        /// <summary>
        /// Distance is taken between pixel centres in destination units and rescaled to source
        /// units when enlarging. The kernel value times weightScale becomes an int with 256 as 1.0,
        /// so 0.375 gives 96.
        /// </summary>
        internal static void AddTap(ContributionList list, int index, int sourceIndex, ResamplingFilter filter, double offset, double weightScale, double distanceScale, int sourceSize, double destinationSize)
        {
            double distance = ((double)index - offset + 0.5) - ((sourceIndex + 0.5) * destinationSize) / sourceSize;
            distance = distance * distanceScale;
            if (distance < 0)
            {
                distance = -distance;
            }

            double weight = (filter.Kernel( distance) * weightScale);
            int value = (int)(256.0 * weight + 0.5);
            // Taps that round to zero are dropped and never widen the row.
            if (value == 0)
            {
                return;
            }

            // Out-of-range indices clamp to the edge pixel with zero weight, so they may extend
            // the span but add nothing.
            if (sourceIndex < 0)
            {
                sourceIndex = 0;
                value = 0;
            }
            else
            {
                if (sourceIndex >= sourceSize)
                {
                    sourceIndex = sourceSize - 1;
                    value = 0;
                }
            }

            int pos;
            if (list.PendingStart != 0)
            {
                list.PendingStart = 0;
                pos = list.Entries[index];
                list.Entries[pos] = sourceIndex;
                list.Entries[pos + 1] = 0;
            }

            pos = list.Entries[index];
            int start = list.Entries[pos++];
            int length = list.Entries[pos++];
            // A tap left of start shifts the weights right and prepends a zero, once for each
            // missing index.
            while (sourceIndex < start)
            {
                for (int k = length; k > 0; k--)
                {
                    list.entries[pos + k] = list.entries[pos + k - 1];
                }

                list.entries[pos] = 0;
                start--;
                length++;
                list.entries[pos - 2] = start;
                list.entries[pos - 1] = length;
            }

            // A tap past the end pads with zeros first: start 3, length 2 and sourceIndex 6 leave
            // weights w3, w4, 0, value with length 4.
            if (sourceIndex - start >= length)
            {
                while (sourceIndex - start >= (length = length + 1))
                {
                    list.entries[pos + length - 1] = 0;
                }

                list.entries[pos + sourceIndex - start] = value;
                list.entries[pos - 1] = length;
            }
            else
            {
                list.entries[pos + sourceIndex - start] += value;
            }
        }

        /// <summary>
        /// Reorders the row into a ring of WindowSize slots, with each weight at slot (its source
        /// index mod WindowSize), using a scratch copy placed WindowSize slots past the first
        /// weight.
        /// </summary>
        internal static void WrapRow(ContributionList list, int index, int sourceSize)
        {
            int pos = list.Entries[index];
            int start = list.Entries[pos++];
            int length = list.Entries[pos++];
            int size = list.WindowSize;
            int copyPos = pos + size;
            int i = 0;
            for(; i < length; ++i)
            {
                list.Entries[copyPos + i] = list.Entries[pos + i];
            }

            int shift = 0;
            // A short row is zero-padded to the full window. If that runs past the source end,
            // start moves back to sourceSize - WindowSize, and shift keeps each weight on its own
            // source index's slot.
            if (length < size)
            {
                Array.Clear(list.Entries, copyPos + length, size - length);
                length = size;
                if (start + length > sourceSize)
                {
                    shift = (start + length) - sourceSize;
                    start = sourceSize - length;
                    list.entries[pos - 2] = start;
                }

                list.entries[pos - 1] = length;
            }

            for(i = 0; i < length; ++i)
            {
                list.entries[pos + (start + i + shift) % size] = list.entries[copyPos + i];
            }
        }

        /// <summary>
        /// Adds 256 minus the sum to the largest weight, the first one if tied, so the row sums to
        /// exactly 256.
        /// </summary>
        internal static void NormalizeRow(ContributionList list, int index, int count)
        {            
            int pos;
            int sum = 0;
            int maxItem = -256;
            int maxLoc = 0;
            pos = list.Entries[index];            
            pos++;
            {
                int length = list.Entries[pos++];
                for (int i = 0; i < length; i++)
                {
                    int item = list.Entries[pos++];
                    sum += item;
                    if (item > maxItem)
                    {
                        maxItem = item;
                        // pos already points past the item, hence maxLoc - 1 below.
                        maxLoc = pos;
                    }
                }
            }

            // The first and last rows keep a sum at or under 256, since some of their taps can be
            // edge clamps with zero weight.
            if (index == 0 || index == count - 1)
            {
                if(sum <= 256)
                {
                    return;
                }
            }

            if (maxLoc - 1 >= 0)
            {
                list.Entries[maxLoc - 1] += (256 - sum);
            }
        }

        /// <summary>
        /// Example: source 10, destination 5, offset 0 and the triangle filter give weightScale 0.5
        /// and radius 2. Pixel 0 centres at source 0.5, and taps -1..2 give weights 96, 96, 32 from
        /// index 0. The sum 224 is kept because it is the first row.
        /// </summary>
        internal static ContributionList Build(int sourceSize, double offset, double destinationSize, ResamplingFilter filter, int wrap, int count, int bytesPerPixel, bool mirrored)
        {
            ContributionList list;
            double weightScale, distanceScale;
            if (destinationSize < sourceSize)
            {
                weightScale = destinationSize / sourceSize;
                distanceScale = 1.0;
            }
            else
            {
                weightScale = 1.0;
                distanceScale = sourceSize / destinationSize;
            }

            // Radius in source pixels is support / weightScale when shrinking and support when
            // enlarging.
            double radius = filter.Support / weightScale;
            list = Create(filter, sourceSize, destinationSize, count, bytesPerPixel, mirrored);

            if (list == null)
            {
                return null;
            }

            int i, first, last;
            for (i = 0; i < count; i += 1)
            {
                double center = ((i - offset + 0.5) * sourceSize) / destinationSize - 0.5;
                first = (int)Math.Ceiling(center - radius);
                last = (int)Math.Floor(center + radius);
                OpenRow(list, i);
                for (; first <= last; first += 1)
                {
                    AddTap(list, i, first, filter, offset, weightScale, distanceScale, sourceSize, destinationSize);
                }

                NormalizeRow(list, i, count);
                if (wrap != 0)
                {
                    WrapRow(list, i, sourceSize);
                }
            }

            // RowIndex started at -1 and rose once per row, so it now equals count.
            list.RowIndex++;
            return list;
        }
    }
}
