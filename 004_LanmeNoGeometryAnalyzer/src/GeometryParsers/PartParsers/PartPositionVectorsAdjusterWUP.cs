/*
 * Rotates a PositionVectors a quarter turn about its own Left vector and returns the same object
 * it was given; instances can only be obtained through Create.
 */
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers
{
    public class PartPositionVectorsAdjusterWUP : IPositionVectorsAdjuster
    {
        #region private constructors

        private PartPositionVectorsAdjusterWUP()
        {
        }

        #endregion private constructors

        public static PartPositionVectorsAdjusterWUP Create()
        {
            return new PartPositionVectorsAdjusterWUP();
        }

        public PositionVectors Adjust(PositionVectors pv)
        {
            // PI / 2 radians is a 90 degree turn, with pv.Left as the rotation axis.
            Transform t = Transform.CreateRotation(pv.Left, System.Math.PI / 2);
            pv.TransformVectors(t);
            return pv;
        }
    }
}
