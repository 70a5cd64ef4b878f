/*
 * Builds a transform from pv's Right and Front vectors with TransformUtils.GetTransformToXZPlane
 * and passes it to pv.GetTransformTo; exceptions are swallowed, so the method never throws.
 */
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using System;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.HelperClasses
{
    public class PositionVectorsAppliedTransformCalculatorXYZ : IPositionVectorsAppliedTransformCalculator
    {
        public void ApplyTransform(PositionVectors pv)
        {
            try
            {
                Transform t = TransformUtils.GetTransformToXZPlane(pv.Right, pv.Front);
                pv.GetTransformTo(t);
            }
            catch(Exception e)
            {

            }
        }
    }
}
