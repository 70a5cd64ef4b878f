/*
 * Pairs a bounding plane with the stud type that created it and the frame side it limits. Only a
 * WallEndStud bound counts as a frame end; every other stud type counts as an opening.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Bounds;

public class StudBound
{
    public Plane Plane;
    public StudType BoundStudType;
    public FrameSide Side;

    public StudBound(Plane plane, StudType boundStudType, FrameSide side)
    {
        Plane = plane;
        BoundStudType = boundStudType;
        Side = side;
    }


    public bool BoundIsFrameEnd()
    {
        return BoundStudType == StudType.WallEndStud;
    }

    public bool BoundIsOpening()
    {
        return !BoundIsFrameEnd();
    }
}
