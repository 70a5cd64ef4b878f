/*
 * The six planes that bound a host: bottom and top along its height, back and front along its
 * width, left and right at the start and end of its length curve.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.WorkshopDrawings.Model;

namespace LanmeNo.Revit.InsertExtensions.Model.Base
{
    public class SixBoundingPlanes
    {
        public SixBoundingPlanes(Plane bottom, Plane top, Plane back, Plane front, Plane left, Plane right)
        {
            Bottom = bottom;
            Top = top;
            Back = back;
            Front = front;
            Left = left;
            Right = right;
        }

        public Plane Bottom { get; }
        public Plane Top { get; }
        public Plane Back { get; }
        public Plane Front { get; }
        public Plane Left { get; }
        public Plane Right { get; }

        /// <summary>
        /// The plane at the start of the length curve (the left one).
        /// </summary>
        public Plane Start => Left;

        /// <summary>
        /// The plane at the end of the length curve (the right one).
        /// </summary>
        public Plane End => Right;

        public IEnumerable<Plane> GetAllPlanes()
        {
            yield return Bottom;
            yield return Top;
            yield return Back;
            yield return Front;
            yield return Left;
            yield return Right;
        }

        public IEnumerable<TwoBoundingPlanes> GetPlanePairs()
        {
            yield return new TwoBoundingPlanes(Bottom, Top);
            yield return new TwoBoundingPlanes(Back, Front);
            yield return new TwoBoundingPlanes(Left, Right);
        }
    }
}
