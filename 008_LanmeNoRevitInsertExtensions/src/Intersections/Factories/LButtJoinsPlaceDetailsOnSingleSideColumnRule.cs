/*
 * A rule for L butt joins that decides which side of a column a detail goes on. Apply clears the
 * connection direction on every join when the rule's X-axis location is not double-sided.
 * GetDirectionProvider hands out PickSideWhenDoubleSideFound. For double-sided locations, that
 * function builds a vector from the main line's center toward the join end point and passes it to
 * VectorUtils.PickVector with the main line's direction. For single-sided locations it returns
 * null.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.Revit.InsertExtensions.Model.DataObjects;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Common.ExtensionMethods;

namespace LanmeNo.Revit.InsertExtensions.Intersections.Factories
{
    public class LButtJoinsPlaceDetailsOnSingleSideColumnRule: IPlaceDetailOnConnectionSideWhenDoublePossitionEnds
    {
        private readonly SDRule _rule;

        public LButtJoinsPlaceDetailsOnSingleSideColumnRule( SDRule rule)
        {
            _rule = rule;
        }

        /// <summary>
        /// The list is changed in place and the same reference is returned, and a null list comes
        /// back as null. If an exception occurs partway through, items already cleared stay cleared
        /// and the list is still returned.
        /// </summary>
        public List<ConnectionData> Apply(List<ConnectionData> joins)
        {
            try
            {
                if (!LocationEnumUtils.IsDoubleSidedLocation(_rule.XAxis.Location) && joins != null)
                {
                    // Only joins that have a direction are changed; when the location is
                    // double-sided, every direction stays as it was found.
                    joins
                        .Where(x => x.ConnectionDirection != null)
                        .ForEachExt(x => x.ConnectionDirection = null);
                }
                return joins;
            }
            catch
            {
                return joins;
            }
        }

        public Func<Line, Line, XYZ, ElementHost, XYZ> GetDirectionProvider()
        {
            return PickSideWhenDoubleSideFound;
        }

        private XYZ PickSideWhenDoubleSideFound(Line mainLine, Line otherElementLine, XYZ endPoint,
                                                ElementHost elementHost)
        {
            if (LocationEnumUtils.IsDoubleSidedLocation(_rule.XAxis.Location))
            {
                // This is the vector from the main line's center to endPoint, as built by
                // GetVector. otherElementLine and elementHost are not used.
                XYZ vector = mainLine.GetCenter().GetVector(endPoint);

                vector = VectorUtils.PickVector(mainLine.Direction, vector);

                return vector;
            }

            return null;
        }
    }
}
