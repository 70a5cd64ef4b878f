using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.ElementUtils.StorageClasses;

public enum CNCElementType
{
    none,
    chord,
    web,
    plate,
    hole,
    stud,
    log,
    frameBeam,
    detail,
    panel,
    sheathing,
    Default,
    FramingMember,
    StudFrame,
    BeamCut,
    Host,
    Holder,
    Mesh,
    All,
    Part,
    Unknown,
    NotImplemented,
    OSB,
    // The kinds 002's exporters name, appended so that the values above keep their numbers
    Full,
    Member,
    WALL,
    AllMembers
}

public interface ISerializableCurve
{
    public Curve GetCurve();
}
