/*
 * Snaps layout distances to a multiple of a fixed precision. Apply works out the multiples just
 * above and just below the distance and lets DoubleUtilities.PickNearest choose between them. A
 * zero precision returns the distance unchanged.
 */
using System;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class DetailsLayoutPrecisionManager
    {
        private readonly double _precision;

        public DetailsLayoutPrecisionManager(double precision)
        {
            _precision = precision;
        }

        public double Apply(double distance)
        {
            if (!_precision.IsZero())
            {
                // With precision 0.25 and distance 1.1, 1.1 / 0.25 = 4.4. This gives 1.25 (Ceiling
                // 5) as the upper candidate and 1.0 (Floor 4) as the lower one.
                var distanceToIncrease = RoundUpToNearest(distance, _precision);
                var distanceToDecrease = RoundDownToNearest(distance, _precision);

                distance = DoubleUtilities.PickNearest(distanceToIncrease, distanceToDecrease, _precision);
            }
            return distance;
        }

        public static double RoundUpToNearest(double passednumber, double roundto)
        {
            if (roundto.IsZero())
            {
                return passednumber;
            }
            // For negative input, Ceiling moves toward zero. For example, -1.1 with roundto 0.25
            // gives -1.0.
            return (Math.Ceiling(passednumber / roundto) * roundto);
        }
        public static double RoundDownToNearest(double passednumber, double roundto)
        {
            if (roundto == 0)
            {
                return passednumber;
            }
            return (Math.Floor(passednumber / roundto) * roundto);
        }

    }
}
