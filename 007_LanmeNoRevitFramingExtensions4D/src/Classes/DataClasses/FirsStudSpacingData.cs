/*
 * Holds, for the start and end of a frame, a first-stud half-width and a distance to the
 * connecting walls' exterior.
 */
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

public class FirsStudSpacingData
{
    public double StartFirstStudHalfWidth;
    public double EndFirstStudHalfWidth;

    public double StartDistanceToConnectingWallsExterior;
    public double EndDistanceToConnectingWallsExterior;

    /// <summary>
    /// Right picks the end value; Left, Undefined and any other side fall back to the start value.
    /// </summary>
    public double GetDistanceToConnectingWallsExterior(FrameSide side)
    {
        if (side == FrameSide.Right)
        {
            return EndDistanceToConnectingWallsExterior;
        }

        return StartDistanceToConnectingWallsExterior;
    }
}
