/*
 * Builds the six side vectors of a family instance from its facing and hand orientations, moves
 * them by the given transform unless that transform is null or identity, and returns null for any
 * other element.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public class BeamPositionVectorsCalculator : IPositionVectorsCalculator
{
    public PositionVectors Calculate(Element element, Transform t)
    {
        if (element is FamilyInstance)
        {
            FamilyInstance fe = element as FamilyInstance;
            PositionVectors pv = new PositionVectors { TableSide = fe.FacingOrientation };
            pv.TopSide = pv.Back.Negate();
            pv.Right = fe.HandOrientation;
            pv.Left = pv.Right.Negate();
            // Third axis from the cross product, e.g. facing (0,1,0) × hand (1,0,0) gives
            // (0,0,-1).
            pv.FenceSideOp = fe.FacingOrientation.CrossProduct(fe.HandOrientation).Normalize();
            pv.FenceSide = pv.Bottom.Negate();
            if (t != null && t.IsIdentity == false)
            {
                pv.GetTransformTo(t);
            }
            return pv;
        }
        return null;
    }
}
