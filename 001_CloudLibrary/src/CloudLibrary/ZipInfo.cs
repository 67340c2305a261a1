/*
 * Finished flag kept in an int so Interlocked can read and change it atomically. The getter's
 * CompareExchange(1,1) reads without altering the value, and the setter swaps only from the
 * opposite state.
 */
using System.Threading;

namespace CloudLibrary
{
    public class ZipInfo
    {
        private int finished;

        public bool Finished
        {
            get { return Interlocked.CompareExchange(ref finished, 1, 1) == 1; }
            set
            {
                if (value)
                {
                    Interlocked.CompareExchange(ref finished, 1, 0);
                }
                else
                {
                    Interlocked.CompareExchange(ref finished, 0, 1);
                }
            }
        }
    }
}
