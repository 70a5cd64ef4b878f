/*
 * Null-tolerant helpers that test whether a ridge block defines any beams and make sure it defines
 * at least one.
 */
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public static class RidgeBlockExtensions
    {
        public static bool HasRidges(this RidgeBlock ridgeBlock)
        {
            // A null block, block or definition gives a lifted null, which compares as not greater
            // than zero, so the result is false.
            return ridgeBlock?.Block?.Definition?.GetTotalBeamCount() > 0;
        }

        public static void SetAtLeastOneBeamIfNoBeamsSet(this RidgeBlock ridgeBlock)
        {
            if (!ridgeBlock.HasRidges())
            {
                // Only the first item's count is raised to 1. With no items, or a null block,
                // nothing changes.
                var rbvm = ridgeBlock?.Block?.Definition?.Items?.FirstOrDefault()?.JoinItemDefinition;
                if (rbvm != null)
                {
                    rbvm.Count = 1;
                }
            }
        }
    }




}
