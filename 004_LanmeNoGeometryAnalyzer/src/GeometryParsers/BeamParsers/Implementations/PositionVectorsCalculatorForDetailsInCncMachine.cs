/*
 * Builds the same side vectors as the plain beam calculator from facing and hand orientation. It
 * then turns them a quarter turn about Left, and a half turn about FenceSide for hand-flipped
 * instances.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public class PositionVectorsCalculatorForDetailsInCncMachine : IPositionVectorsCalculator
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
            pv.FenceSideOp = fe.FacingOrientation.CrossProduct(fe.HandOrientation).Normalize();
            pv.FenceSide = pv.Bottom.Negate();
            // Right and Left lie on the rotation axis and stay unchanged; e.g. with Left (-1,0,0),
            // TableSide (0,1,0) becomes (0,0,-1).
            var transform = Transform.CreateRotation(pv.Left, System.Math.PI/2);
            pv.TableSide = transform.OfVector(pv.TableSide);
            pv.TopSide = transform.OfVector(pv.TopSide);
            pv.FenceSideOp = transform.OfVector(pv.FenceSideOp);
            pv.FenceSide = transform.OfVector(pv.FenceSide);
            // AppliedTransform is reset to identity after GetTransformTo, so it does not record
            // the half turn.
            if (fe.HandFlipped == true)
			{
                var tranform3 = Transform.CreateRotation(pv.FenceSide, System.Math.PI);
                pv.GetTransformTo(tranform3);
                pv.AppliedTransform = Transform.Identity;
            }                        
            return pv;
        }
        return null;
    }
}
