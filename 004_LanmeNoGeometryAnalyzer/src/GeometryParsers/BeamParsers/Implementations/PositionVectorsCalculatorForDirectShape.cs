/*
 * Reads the basis of the first GeometryInstance in a DirectShape's fine-detail geometry and maps
 * it to side vectors: Y to TableSide, Z to Right and X to FenceSideOp, with the opposite sides
 * negated.
 */
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public class PositionVectorsCalculatorForDirectShape : IPositionVectorsCalculator
{
    public PositionVectors Calculate(Element element, Transform t)
    {
        if (element is DirectShape)
        {
            DirectShape ds = element as DirectShape;

            GeometryElement e = GeometryObjectUtils.GetGeometryElement(ds, null, true, false, ViewDetailLevel.Fine, null);
            if (e != null)
            {
                // Returns on the first instance found; a null geometry element, geometry with no
                // GeometryInstance, or a non-DirectShape element yields null.
                foreach (var item in e)
                {
                    if (item is GeometryInstance)
                    {
                        GeometryInstance gi = item as GeometryInstance;
                        if (gi != null)
                        {
                            PositionVectors pv = new PositionVectors { TableSide = gi.Transform.BasisY };
                            // TopSide and FenceSide come from Back and Bottom, read after
                            // TableSide and FenceSideOp are set.
                            pv.TopSide = pv.Back.Negate();
                            pv.Right = gi.Transform.BasisZ;
                            pv.Left = pv.Right.Negate();
                            pv.FenceSideOp = gi.Transform.BasisX;
                            pv.FenceSide = pv.Bottom.Negate();
                            return pv;
                        }
                    }
                }
            }
        }
        return null;
    }
}
