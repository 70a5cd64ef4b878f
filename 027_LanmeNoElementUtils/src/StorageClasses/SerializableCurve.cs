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
    // The kinds 002's exporters name, appended so that the values above keep their numbers
    Full,
    Member,
    WALL,
    AllMembers,
    // Other spellings 002 uses for kinds above: the same values, so a member typed under one name
    // matches checks under the other
    Plate = plate,
    Stud = stud,
    Web = web,
    Log = log,
    LOG = log,
    BottomChord = chord,
    Framing = FramingMember
}

public interface ISerializableCurve
{
    public Curve GetCurve();
}
