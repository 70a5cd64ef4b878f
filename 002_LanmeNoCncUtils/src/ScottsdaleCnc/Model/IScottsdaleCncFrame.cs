/*
 * Frame operations: preparing beam model coordinates, transforming points in XY, and reading a
 * beam's web chord.
 */
using Autodesk.Revit.DB;
using LanmeNo.CncUtils.OrcaCnc.Model;

namespace LanmeNo.CncUtils.ScottsdaleCnc.Model
{
    public interface IScottsdaleCncFrame
    {
        BeamModel PrepareBeamModelCoordinates(BeamModel beamModel);
        XYZ ApplyTransformToXY(XYZ p);
        string GetWebChord(Element beam);
    }
}
