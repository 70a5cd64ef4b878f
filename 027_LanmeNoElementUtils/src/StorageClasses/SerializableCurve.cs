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
    OSB
}

public interface ISerializableCurve
{
    public Curve GetCurve();
}
