/*
 * Pairs each resampling kernel with the support radius, in pixels, beyond which it is zero, and
 * hands out one lazily created shared instance per kernel.
 */
using System;

namespace Mivoza.Pdf.Render.NetStandard
{
    internal class ResamplingFilter
    {
        private int support;

        private FilterKernel filter;

        private static ResamplingFilter triangleFilter;
        private static ResamplingFilter boxFilter;
        private static ResamplingFilter hermiteFilter;
        private static ResamplingFilter lanczos2Filter;
        private static ResamplingFilter lanczos3Filter;
        private static ResamplingFilter mitchellFilter;


        internal ResamplingFilter(int support, FilterKernel filter)
        {
            this.support = support;
            this.filter = filter;
        }

        internal int Support
        {
            get { return support; }
            set { support = value; }
        }

        internal FilterKernel Kernel
        {
            get { return filter; }
            set { filter = value; }
        }

        /// <summary>
        /// Each accessor builds its filter on first use and returns that same instance afterwards.
        /// </summary>
        internal static ResamplingFilter TriangleFilter => triangleFilter ?? (triangleFilter = new ResamplingFilter(1, Triangle));

        internal static ResamplingFilter BoxFilter => boxFilter ?? (boxFilter = new ResamplingFilter(1, Box));
        
        internal static ResamplingFilter HermiteFilter => hermiteFilter ?? (hermiteFilter = new ResamplingFilter(1, Hermite));
        
        internal static ResamplingFilter Lanczos2Filter => lanczos2Filter ?? (lanczos2Filter = new ResamplingFilter(2, Lanczos2));
        
        internal static ResamplingFilter Lanczos3Filter => lanczos3Filter ?? (lanczos3Filter = new ResamplingFilter(3, Lanczos3));
        
        internal static ResamplingFilter MitchellFilter => mitchellFilter ?? (mitchellFilter = new ResamplingFilter(2, Mitchell));        
        
        /// <summary>
        /// Kernels expect a non-negative distance; ContributionList.AddTap passes the absolute value.
        /// </summary>
        private static double Triangle(double x)
        {
            // Linear falloff: 1 at distance 0, 0.75 at 0.25, and zero from 1 on.
            if (x >= 1)
            {
                return (0.0);
            }

            return (1.0 - x);
        }

        /// <summary>
        /// Full weight within half a pixel of the centre and none from 0.5 on.
        /// </summary>
        private static double Box(double x)
        {
            if (x >= 0.5)
            {
                return (0.0);
            }

            return (1.0);
        }

        /// <summary>
        /// Cubic 1 - 3x² + 2x³, flat at both ends: 0.5 at x = 0.5 and 0 at x = 1.
        /// </summary>
        private static double Hermite(double x)
        {
            if (x >= 1)
            {
                return (0.0);
            }

            return (1.0 + (2.0 * x - 3.0) * x * x);
        }

        /// <summary>
        /// Sinc windowed by a sinc twice as wide, negative between 1 and 2. The x == 0 case returns
        /// the limit 1 instead of dividing zero by zero.
        /// </summary>
        private static double Lanczos2(double x)
        {
            if (x >= 2)
            {
                return (0.0);
            }

            if (x == 0)
            {
                return (1.0);
            }

            return Math.Sin(Math.PI * x) * Math.Sin(Math.PI * x / 2.0) / (Math.PI * x) / (Math.PI * x / 2.0);
        }

        /// <summary>
        /// Same form as Lanczos2 with a window three units wide, so weights also dip below zero
        /// past 1.
        /// </summary>
        private static double Lanczos3(double x)
        {
            if (x >= 3)
            {
                return (0.0);
            }

            if (x == 0)
            {
                return (1.0);
            }

            return Math.Sin(Math.PI * x) * Math.Sin(Math.PI * x / 3.0) / (Math.PI * x) / (Math.PI * x / 3.0);
        }

        /// <summary>
        /// Mitchell–Netravali cubic with B = C = 1/3, written in eighteenths: 16/18 at 0, 1/18 at 1
        /// from either branch, and 0 at 2.
        /// </summary>
        private static double Mitchell(double x)
        {
            if (x >= 2)
            {
                return 0.0;
            }

            if (x >= 1)
            {
                return (32.0 + x * (-60.0 + x * (36.0 - 7.0 * x))) / 18.0;
            }

            return (16.0 + x * x * (-36.0 + 21.0 * x)) / 18.0;
        }
    }
}
