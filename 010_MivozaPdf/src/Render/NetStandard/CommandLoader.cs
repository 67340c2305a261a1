using System;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Resampling filter made of a kernel and its support, the distance at and beyond which the
    /// kernel returns zero. The static instances are built on first access and then reused.
    /// </summary>
    internal class CommandLoader
    {
        private int support;

        private SolutionDictionary filter;

        private static CommandLoader triangleFilter;
        private static CommandLoader boxFilter;
        private static CommandLoader hermiteFilter;
        private static CommandLoader lanczos2Filter;
        private static CommandLoader lanczos3Filter;
        private static CommandLoader mitchellFilter;


        internal CommandLoader(int support, SolutionDictionary filter)
        {
            this.support = support;
            this.filter = filter;
        }

        internal int ConnectDatabase
        {
            get { return support; }
            set { support = value; }
        }

        internal SolutionDictionary ConnectCondition
        {
            get { return filter; }
            set { filter = value; }
        }

        internal static CommandLoader ReplaceServer => triangleFilter ?? (triangleFilter = new CommandLoader(1, Triangle));

        internal static CommandLoader TestBitmap => boxFilter ?? (boxFilter = new CommandLoader(1, Box));
        
        internal static CommandLoader RemoveSolution => hermiteFilter ?? (hermiteFilter = new CommandLoader(1, Hermite));
        
        internal static CommandLoader ReplaceEditor => lanczos2Filter ?? (lanczos2Filter = new CommandLoader(2, Lanczos2));
        
        internal static CommandLoader CloneDevice => lanczos3Filter ?? (lanczos3Filter = new CommandLoader(3, Lanczos3));
        
        internal static CommandLoader UpdateBuilder => mitchellFilter ?? (mitchellFilter = new CommandLoader(2, Mitchell));        
        
        /// <summary>
        /// Kernels expect a non-negative distance; CloneDevice passes the absolute value.
        /// </summary>
        private static double Triangle(double x)
        {
            if (x >= 1)
            {
                return (0.0);
            }

            return (1.0 - x);
        }

        private static double Box(double x)
        {
            if (x >= 0.5)
            {
                return (0.0);
            }

            return (1.0);
        }

        private static double Hermite(double x)
        {
            if (x >= 1)
            {
                return (0.0);
            }

            // This equals 2x³ − 3x² + 1: it is 1 at x = 0, 0.5 at x = 0.5 and 0 at x = 1, with
            // zero slope at both ends.
            return (1.0 + (2.0 * x - 3.0) * x * x);
        }

        private static double Lanczos2(double x)
        {
            if (x >= 2)
            {
                return (0.0);
            }

            // sin(πx)/(πx) is 0/0 at zero, so its limit 1 is returned directly.
            if (x == 0)
            {
                return (1.0);
            }

            return Math.Sin(Math.PI * x) * Math.Sin(Math.PI * x / 2.0) / (Math.PI * x) / (Math.PI * x / 2.0);
        }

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
        /// Mitchell–Netravali cubic with B = C = 1/3. Both pieces give 1/18 at x = 1; the inner
        /// piece gives 16/18 at x = 0 and the outer piece 0 at x = 2.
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
