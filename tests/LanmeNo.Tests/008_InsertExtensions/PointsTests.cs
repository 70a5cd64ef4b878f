/*
 * Calls Points.GetPointsOnLine with a minimal ElementHost whose length line is a fixed 10 ft line,
 * then checks the X of each returned point.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using Xunit;

namespace LanmeNo.Tests.InsertExtensions
{
    /// <summary>
    /// Where Points lays details along a host's length line, 10 ft along X, by a rule's X axis.
    /// </summary>
    public class PointsTests
    {
        /// <summary>
        /// The host gets nulls for the base constructor's first two arguments. It supplies only the
        /// length curve, a facing direction along Y, and a location line that is the same length
        /// curve.
        /// </summary>
        private class LineHost : ElementHost
        {
            public LineHost(Line line) : base(null, null, true) => LengthCurve = line;

            public override XYZ GetFacingOrientation() => XYZ.BasisY;

            public override Line GetLocationLine() => LengthCurve;
        }

        [Fact]
        public void A_fixed_number_of_points_is_spread_evenly_along_the_host_line()
        {
            // SDRule's constructor names System.Drawing (see DetailLayoutRulesTests): taken uninitialized.
            var rule = (SDRule)RuntimeHelpers.GetUninitializedObject(typeof(SDRule));
            rule.XAxis = new XAxisSettings { LayoutDirection = LayoutDirection.StartEnd, LayoutRule = LayoutRule.FixedSpacingMaxIntegerEqual };
            var locations = new List<string>();

            // With the argument 3 and zero offsets, the expected X values 0, 5 and 10 are three
            // points with both ends included and two equal gaps of 5 ft; locations is passed by
            // ref.
            var points = Points.GetPointsOnLine(new LineHost(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))), rule, true, 3, 0, 0, 0,
                LayoutDirection.StartEnd, null, ref locations);

            // Rounding to six places keeps floating error out of the exact compare.
            Assert.Equal(new[] { 0.0, 5, 10 }, points.Select(p => System.Math.Round(p.X, 6)));
        }
    }
}
