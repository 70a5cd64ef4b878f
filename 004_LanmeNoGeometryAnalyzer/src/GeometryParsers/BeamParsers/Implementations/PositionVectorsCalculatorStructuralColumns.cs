/*
 * Takes the side vectors of a family instance from its own transform, each paired with its
 * negation: BasisZ as Right, BasisY as Bottom and BasisX as Back. Other elements yield null.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public class PositionVectorsCalculatorStructuralColumns : IPositionVectorsCalculator
{
    public PositionVectors Calculate(Element element, Transform t)
    {
        if (element is FamilyInstance)
        {
            FamilyInstance fe = element as FamilyInstance;
            PositionVectors pv = new PositionVectors();
            // Unlike the facing/hand calculators, it sets Top/Bottom/Back/Front directly.
            Transform tr = fe.GetTransform();
            pv.Right = tr.BasisZ;
            pv.Left = pv.Right.Negate();
            pv.Bottom = tr.BasisY;
            pv.Top = pv.Bottom.Negate();
            pv.Back = tr.BasisX;
            pv.Front = pv.Back.Negate();
            return pv;
        }
        return null;
    }
}
