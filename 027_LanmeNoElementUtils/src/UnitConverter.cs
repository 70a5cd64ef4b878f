/*
 * Declares shared enums for layer kinds, rebar orientation and roof beam kinds, and a struct of
 * fields used when shifting a dimension line.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils;

public enum LayerType
{
    Undifiend,
    Top,
    Bottom,
    Interior,
    Exterior,
    Side,
    Eave,
    SecondLayer,
    None,
    Framing,
    Underlay,
    Floor,
    ExteriorFromCore,
    InteriorFromCore,
    ExteriorSurface,
    InteriorSurface
}

public enum RebarOrientation
{
    Horizontal,
    Vertical,
    None
}

/// <summary>
/// Each value is a distinct power of two, so kinds can be combined with bitwise OR, for example Hip
/// | Valley = 6.
/// </summary>
[Flags]
public enum RoofBeamType
{
    Undefined = 0,
    Rafter = 1,
    Hip = 2,
    Valley = 4,
    Ridge = 8,
    Trimer = 16,
    Girder = 32,
    Sleeper = 64,
    Cripple = 128,
    Outrigger = 256,
    V = 512,
    HipJack = 1024,
    RidgeJoist = 2048
}

public struct ShiftDimensionLineItem
{
    public XYZ _dimVec;
    public Plane _dimPlane;
    public XYZ _elementToDimVec;
    public XYZ _shiftVec;
    public double _distanceToShift;
    public double _realOffset;
    public double _neededOffset;
}
