/*
 * Measures a face as a rectangle: Create rejects a null face, and Analyze builds a transform from
 * the face's UV parameterisation and then bounding planes in that frame. Length is the distance
 * between the Left and Right planes, and width is the distance between Bottom and Top. Analyze
 * must run before any getter or SwapForBiggerLength, because the transform and boundary stay null
 * until then. SwapForBiggerLength changes both the transform and the planes in place and returns
 * the same instance for chaining.
 */
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using LanmeNo.GeometryAnalyzer.Utils;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.GeometryAnalyzer.ExtensionMethods;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Common
{
    public class FaceAnalyzerForDimensions : IAnalyze<FaceAnalyzerForDimensions>
    {
        private readonly Face _face;
        private Transform _tr;
        private BoundingPlanes _faceBoundary;

        private FaceAnalyzerForDimensions(Face face)
        {
            _face = face;
        }

        public static IAnalyze<FaceAnalyzerForDimensions> Create(Face face)
        {
            if (face == null)
            {
                throw new ArgumentNullException();
            }
            return new FaceAnalyzerForDimensions(face);

        }

        public FaceAnalyzerForDimensions Analyze()
        {
            _tr = _face.ComputeTransformByUVNotNullable();
            _faceBoundary = BoundingPlanesUtils.DefineBoundingPlanesForFace(_face, _tr.GetFrameVectorsBase());
            return this;
        }

        public double GetLength()
        {
            return _faceBoundary.Left.DistanceTo(_faceBoundary.Right);
        }

        public double GetWidth()
        {
            return _faceBoundary.Bottom.DistanceTo(_faceBoundary.Top);
        }

        public Curve GetLengthLine()
        {
           return _faceBoundary.CenterL;
        }
        public Curve GetWidthLine()
        {
            return _faceBoundary.CenterW;
        }

        /// <summary>
        /// Swaps the axes when the length is less than or equal to the width. For example, length 2
        /// and width 3 become length 3 and width 2. Equal sides are also swapped.
        /// </summary>
        public  FaceAnalyzerForDimensions SwapForBiggerLength()
        {
            if(GetLength().IsLesOrEqual(GetWidth()))
            {
                SwapXandY();
                SwapLeftRightWithBottomTop();
            }
            return this;
        }

        private void SwapLeftRightWithBottomTop()
        {
            // The planes are copied into locals because properties cannot be passed by ref to
            // Swap; the results are then written back.
            Plane left = _faceBoundary.Left;
            Plane right = _faceBoundary.Right;
            Plane bottom = _faceBoundary.Bottom;
            Plane top = _faceBoundary.Top;
            SwapUtills.Swap(ref left, ref bottom);
            SwapUtills.Swap(ref right, ref top);
            _faceBoundary.Left = left;
            _faceBoundary.Right = right;
            _faceBoundary.Bottom = bottom;
            _faceBoundary.Top = top;
        }

        private void SwapXandY()
        {
            // The basis vectors go through locals for the same reason, and the swap changes _tr
            // itself.
            XYZ x = _tr.BasisX;
            XYZ y = _tr.BasisY;
            SwapUtills.Swap(ref x, ref y);
            _tr.BasisX = x;
            _tr.BasisY = y;
        }
    }
}
