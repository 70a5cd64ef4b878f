/*
 * Defines a view-aligned frame for a measured object. The right and up directions, and their cross
 * product as the view direction, give three planes through the origin, a view transform, point and
 * direction comparers, and six side slots of type T for subclasses to fill. The constructor stores
 * the two directions first because the transform, the comparers and the planes are all derived
 * from them.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base
{
    public abstract class MeasureBase<T>
    {
        /// <summary>
        /// Basis X is the right direction, basis Y the up direction and basis Z their cross
        /// product, while the origin stays at zero from Identity.
        /// </summary>
        protected Transform _transform { get; private set; }
        protected IComparer<XYZ> _lengthOrderComparer;
        protected IComparer<XYZ> _widthOrderComparer;
        protected IComparer<XYZ> _heightOrderComparer;
        protected IEqualityComparer<XYZ> _pointEqualityComparer;
        protected IEqualityComparer<XYZ> _parallelVectorEqualityComparer;

        public T Left { get; protected set; }
        public T Right { get; protected set; }
        public T Top { get; protected set; }
        public T Bottom { get; protected set; }
        public T Up { get; protected set; }
        public T Down { get; protected set; }
        public Plane LengthPlane { get; private set; }
        public Plane WidthPlane { get; private set; }
        public Plane HeightPlane { get; private set; }
        public XYZ RightDirection { get; private set; }
        public XYZ UpDirection { get; private set; }
        /// <summary>
        /// Recomputed on each read; it has unit length only when the right and up directions are
        /// perpendicular unit vectors.
        /// </summary>
        public XYZ ViewDirection
        {
            get
            {
                return RightDirection.CrossProduct(UpDirection);
            }
        }

        public MeasureBase(XYZ viewX, XYZ viewY)
        {
            RightDirection = viewX;
            UpDirection = viewY;
            _transform = GetTransformByView();
            InitializeComparers();
            InitializePlanes();
        }

        public abstract T GetFarestSide(XYZ direction);
        public abstract XYZ GetFarestPoint(XYZ direction);
        public abstract Reference GetFarestReference(XYZ direction, XYZ referenceDirection);

        /// <summary>
        /// Every plane passes through the world origin, not through the object. LengthPlane has
        /// UpDirection as its normal, HeightPlane has RightDirection and WidthPlane has
        /// ViewDirection.
        /// </summary>
        private void InitializePlanes()
        {
            XYZ origin = XYZ.Zero;
            LengthPlane = PlaneUtils.NewPlane(UpDirection, origin);
            HeightPlane = PlaneUtils.NewPlane(RightDirection, origin);
            WidthPlane = PlaneUtils.NewPlane(ViewDirection, origin);
        }

        private void InitializeComparers()
        {
            _pointEqualityComparer = new PointEqualityComparer();
            _parallelVectorEqualityComparer = new ParallelVectorEqualityComparer(_pointEqualityComparer);
            _lengthOrderComparer = new PointOrderComparer(RightDirection);
            _widthOrderComparer = new PointOrderComparer(UpDirection);
            _heightOrderComparer = new PointOrderComparer(ViewDirection);
        }

        public Transform GetTransformByView()
        {
            Transform result = Transform.Identity;
            result.BasisX = RightDirection;
            result.BasisY = UpDirection;
            result.BasisZ = result.BasisX.CrossProduct(result.BasisY);
            return result;
        }

        /// <summary>
        /// Each projection passes the point through the two planes whose normals are the other two
        /// axes. For example, LengthProjection uses the planes with normals ViewDirection and
        /// UpDirection.
        /// </summary>
        protected XYZ LengthProjection(XYZ point)
        {
            return LengthPlane.Project(WidthPlane.Project(point));
        }
        protected XYZ WidthProjection(XYZ point)
        {
            return WidthPlane.Project(HeightPlane.Project(point));
        }
        protected XYZ HeightProjection(XYZ point)
        {
            return HeightPlane.Project(LengthPlane.Project(point));
        }

        /// <summary>
        /// The yield order is Left, Right, Top, Bottom, Up, Down, and GetFarestPoint relies on it
        /// to break ties.
        /// </summary>
        protected IEnumerable<T> GetSideElements()
        {
            yield return Left;
            yield return Right;
            yield return Top;
            yield return Bottom;
            yield return Up;
            yield return Down;
        }
    }
}
