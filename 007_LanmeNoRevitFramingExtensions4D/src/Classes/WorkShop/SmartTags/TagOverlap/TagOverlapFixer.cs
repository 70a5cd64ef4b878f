/*
 * Computes offsets that shift Revit tags off other tags or off the element they label, and applies
 * such offsets. The public AvoidOverlapForTags overloads first test the tag's outline against the
 * outlines of other tags, choose a search direction from the view, and hand off to
 * SearchForEmptyNoElmentPst, which steps the outline outward in growing, alternating steps until
 * no overlap remains. A returned offset of zero means nothing was found or nothing was needed.
 * ApplyMoveAfterOverlap then moves the tag and its outline together. Overlap tests first align
 * outlines along the view direction, so only overlap in the view plane counts.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TagOverlap
{
    public static class TagOverlapFixer
    {
        /// <summary>
        /// Returns XYZ.Zero when overlap avoidance is off or the tag overlaps no outline; otherwise
        /// it searches along the direction set by the rule, starting from tagOutline rather than
        /// the tag's own box. The doc argument is not read.
        /// </summary>
        public static XYZ AvoidOverlapForTags(Document doc, View view, List<Outline> tagsOutlines,
            Element elementToTag,
            TaggingDetails td, ITagElement tag, Outline tagOutline)
        {
            if (!td.PreferredPosition.AvoidTagOverlap)
                return XYZ.Zero;

            if (!CheckIfThereAreIntersectingTags(tagsOutlines, tagOutline, view))
                return XYZ.Zero;

            var dir = XYZ.Zero;

            if (td.PreferredPosition.TagginRuleAvoidTagOverlap == TagginRuleAvoidTagOverlap.Horizontally)
                dir = view.RightDirection;
            if (td.PreferredPosition.TagginRuleAvoidTagOverlap == TagginRuleAvoidTagOverlap.Vertically)
                dir = view.UpDirection;
            // The diagonal direction makes SearchForEmptyNoElmentPst switch to its rotating search
            // with a step of 0.5 instead of 0.01.
            if (td.PreferredPosition.TagginRuleAvoidTagOverlap == TagginRuleAvoidTagOverlap.VerticallyAndHorizontally)
                dir = view.UpDirection + view.RightDirection;

            // If the rule matches none of the three values, dir stays zero, so every shifted
            // outline equals the one already known to overlap and the search ends with XYZ.Zero.
            return SearchForEmptyNoElmentPst(
                tag.GetElement(),
                view,
                dir,
                elementToTag,
                false,
                tagsOutlines,
                forceSearchLoop: false,
                myTagOutline: tagOutline);
        }

        /// <summary>
        /// Searches across the tag's orientation: horizontal tags move along the view's up
        /// direction, all others along its right direction. Any exception yields XYZ.Zero, and
        /// since no outline is passed, the search starts from the tag's bounding box in the view.
        /// </summary>
        public static XYZ AvoidOverlapForTags(View view, List<Outline> elementOutlines, Element elementToTag,
            IndependentTag tag, Outline tagOutline)
        {
            try
            {
                if (CheckIfThereAreIntersectingTags(elementOutlines, tagOutline, view))
                {
                    var dir = view.RightDirection;

                    if (tag.TagOrientation == TagOrientation.Horizontal)
                        dir = view.UpDirection;

                    const bool avoidOverlapElementToTag = false;
                    return SearchForEmptyNoElmentPst(tag, view, dir, elementToTag, avoidOverlapElementToTag,
                        elementOutlines, forceSearchLoop: false);
                }
            }
            catch
            {
                // ignored
            }

            return XYZ.Zero;
        }

        /// <summary>
        /// Moves a room tag by its location and an independent tag by its head, then shifts
        /// tagOutline by the same amount so later overlap checks see the new place. If elementToTag
        /// is a Room but tag is not a RoomTag, the cast throws, the error is swallowed and the
        /// outline stays put.
        /// </summary>
        public static void ApplyMoveAfterOverlap(Element elementToTag, Element tag,
            XYZ dPst,
            Outline tagOutline)
        {
            try
            {
                if (elementToTag is Room)
                    ((RoomTag)tag).Location.Move(dPst);
                else
                if (tag is IndependentTag)
                    ((IndependentTag)tag).TagHeadPosition += dPst;


                tagOutline.MinimumPoint += dPst;
                tagOutline.MaximumPoint += dPst;
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Before each test the other outline is moved along the view direction until its midpoint
        /// depth matches this tag's, so tags at different depths still count as overlapping when
        /// they cover each other in the view. The outlines in the list are changed in place. An
        /// empty list gives false.
        /// </summary>
        public static bool CheckIfThereAreIntersectingTags(List<Outline> tagsOutlines, Outline tagOutline, View view)
        {
            var tagOutlineMiddle = (tagOutline.MinimumPoint + tagOutline.MaximumPoint) / 2;
            foreach (var tagOutlines in tagsOutlines)
            {
                var dPst = PointUtils.GetDistanceInVerctorWithSign((tagOutlines.MinimumPoint + tagOutlines.MaximumPoint) / 2,
                    tagOutlineMiddle, view.ViewDirection);
                tagOutlines.MaximumPoint += (view.ViewDirection * dPst);
                tagOutlines.MinimumPoint += (view.ViewDirection * dPst);


                if (tagOutline.Intersects(tagOutlines, 0.01))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Recovers a tag's two in-plane sizes from its bounding box, using the absolute X and Y
        /// components of the view's right direction as sine and cosine. d1A is the box's extent
        /// along its transform's X basis and d1B the remaining distance from that projection to
        /// Max; the two linear equations are then solved for the rotated height and width.
        /// </summary>
        public static Tuple<double, double> GetTagDimensionsOnPlaneZ(Document doc, BoundingBoxXYZ tagBb, View view)
        {
            try
            {
                var p1Right = PlaneUtils.NewPlane(tagBb.Transform.BasisX, tagBb.Min);
                var p2Left = PlaneUtils.NewPlane(tagBb.Transform.BasisX.Negate(), tagBb.Max);

                // Project the first point onto the left plane. 
                var p1LeftPjd = ProjectionUtils.PointProjectionOnPlane(p2Left, tagBb.Min);
                var p11RightPjd = ProjectionUtils.PointProjectionOnPlane(p1Right, tagBb.Max);

                var d1A = tagBb.Min.DistanceTo(p1LeftPjd);
                var d1B = p1LeftPjd.DistanceTo(tagBb.Max);

                var sinWidth = Math.Abs(view.RightDirection.X);
                var cosWidth = Math.Abs(view.RightDirection.Y);

                // When sin and cos are equal, divide is zero and the results become infinite or
                // NaN; with cosWidth zero, height is 0 and width is 0/0. IsInvalid turns both
                // cases into (0, 0), as does any exception.
                var divide = sinWidth * sinWidth - cosWidth * cosWidth;
                var height = (d1A * sinWidth * cosWidth - cosWidth * cosWidth * d1B) / divide;
                var width = sinWidth * height / cosWidth;
                var d2P = d1A - width;
                var d2T = d1B - height;
                double tagHeight;

                var hhh = Math.Sqrt(d2P * d2P + d2T * d2T);
                tagHeight = Math.Sqrt(height * height + width * width);

                if (IsInvalid(tagHeight) || IsInvalid(hhh))
                    return Tuple.Create(0d, 0d);

                return Tuple.Create(tagHeight, hhh);
            }
            catch
            {
                // ignored
            }

            return Tuple.Create(0d, 0d);
        }

        /// <summary>
        /// Flags NaN and magnitudes beyond 1e9, which include the infinities produced by dividing
        /// by zero above.
        /// </summary>
        private static bool IsInvalid(double d)
        {
            return d > 1e9 || d < -1e9 || double.IsNaN(d);
        }

        /// <summary>
        /// Returns direction scaled by the tag's size along it. Axis-aligned directions use the box
        /// extent on that axis; other directions use the rotated sizes when the view's up direction
        /// is not vertical, and otherwise the horizontal diagonal of the box.
        /// </summary>
        public static XYZ MoveToDesiredDirectioByTagBoxSize(Element tag, View view, XYZ direction)
        {
            var tagBbox = tag.get_BoundingBox(view);

            if (direction.IsAlmostEqualTo(XYZ.BasisZ) || direction.Negate().IsAlmostEqualTo(XYZ.BasisZ))
            {
                return direction *
                    (tagBbox.Max.Z -
                     tagBbox.Min.Z);
            }

            if (direction.IsAlmostEqualTo(XYZ.BasisX) || direction.Negate().IsAlmostEqualTo(XYZ.BasisX))
            {
                return direction *
                    (tagBbox.Max.X -
                     tagBbox.Min.X);
            }

            if (direction.IsAlmostEqualTo(XYZ.BasisY) || direction.Negate().IsAlmostEqualTo(XYZ.BasisY))
            {
                return direction *
                    (tagBbox.Max.Y -
                     tagBbox.Min.Y);
            }

            if (!view.UpDirection.IsAlmostEqualTo(XYZ.BasisZ, .0001) &&
                !view.UpDirection.IsAlmostEqualTo(-XYZ.BasisZ, .0001))
            {
                //view is on random Z plane which may be larger then tag boundingbox
                var wh = GetTagDimensionsOnPlaneZ(view.Document, tagBbox, view);
                if (direction.IsAlmostEqualTo(view.RightDirection, 0.00001) ||
                    direction.IsAlmostEqualTo(-view.RightDirection, 0.00001))
                    return direction * wh.Item1; //tagheight
                return direction * wh.Item2; //tagWidth
            }

            // The distance from Min to its projection on a vertical line through Max is the box's
            // diagonal in XY: for Min (0,0,0) and Max (3,4,1) the size is 5.
            var l1 = LineUtils.NewLineUnbound(tagBbox.Max, XYZ.BasisZ);

            var size = ProjectionUtils.GetPointProjected(l1, tagBbox.Min).DistanceTo(tagBbox.Min);

            return direction * size;
        }

        /// <summary>
        /// When avoidOverlapElementToTag is set and the loop is not forced, returns at once one tag
        /// size along direction, computed as in MoveToDesiredDirectioByTagBoxSize. Otherwise it
        /// tests offsets in a loop and returns the first free one, or XYZ.Zero after the last step.
        /// </summary>
        public static XYZ SearchForEmptyNoElmentPst(Element tag, View view, XYZ direction, Element elementToTag,
            bool avoidOverlapElementToTag = true, List<Outline> tagsOutlines = null, XYZ tagOutlineDelta = null,
            bool forceSearchLoop = false, Outline myTagOutline = null)
        {
            var signControl = 1;
            var signIterator = 1;
            double i;
            var d = 0.01;

            if (direction.IsAlmostEqualTo(view.UpDirection + view.RightDirection))
                d = 0.5;

            const double NUMBER_OF_ITERATIONS_TIMES_D = 10; //how much attempts to put a tag before return zero

            Outline tagOutline;

            var boundingBoxXyz = tag.get_BoundingBox(view);

            if (avoidOverlapElementToTag && !forceSearchLoop)
            {
                if (direction.IsAlmostEqualTo(XYZ.BasisZ) || direction.Negate().IsAlmostEqualTo(XYZ.BasisZ))
                {
                    return direction *
                        (boundingBoxXyz.Max.Z -
                         boundingBoxXyz.Min.Z);
                }

                if ((direction.IsAlmostEqualTo(XYZ.BasisX) || direction.Negate().IsAlmostEqualTo(XYZ.BasisX)))
                {
                    return direction *
                        (boundingBoxXyz.Max.X -
                         boundingBoxXyz.Min.X);
                }

                if (direction.IsAlmostEqualTo(XYZ.BasisY) || direction.Negate().IsAlmostEqualTo(XYZ.BasisY))
                {
                    return direction *
                        (boundingBoxXyz.Max.Y -
                         boundingBoxXyz.Min.Y);
                }

                if (!view.UpDirection.IsAlmostEqualTo(XYZ.BasisZ, .0001) &&
                    !view.UpDirection.IsAlmostEqualTo(-XYZ.BasisZ, .0001))
                {
                    //view is on random Z plane which may be larger then tag boundingbox

                    var wh = GetTagDimensionsOnPlaneZ(view.Document, boundingBoxXyz, view);

                    if (direction.IsAlmostEqualTo(view.RightDirection, 0.00001) ||
                        direction.IsAlmostEqualTo(-view.RightDirection, 0.00001))
                        return direction * wh.Item1; //tagheight
                    return direction * wh.Item2; //tagWidth
                }

                var l1 = LineUtils.NewLineUnbound(boundingBoxXyz.Max, XYZ.BasisZ);

                var size = ProjectionUtils.GetPointProjected(l1, boundingBoxXyz.Min).DistanceTo(boundingBoxXyz.Min);

                return direction * size;
            }

            // An assembly with exactly one main element is tested against that element's box
            // instead of the whole assembly.
            if (elementToTag is AssemblyInstance assemblyInstance)
            {
                var mainElements = AssemblyUtils.GetMainElementsOfAssembly(assemblyInstance);
                if (mainElements.Count == 1)
                    elementToTag = mainElements[0];
            }

            // The sign flips on every pass that reaches the loop, so with d = 0.01 the offsets run
            // 0.01, -0.02, 0.03, -0.04 and so on. Negative values always satisfy the bound, so the
            // loop stops when the next positive step passes 10: at 10.01 here, and at 10.5 with d
            // = 0.5.
            for (i = d;
                i <= NUMBER_OF_ITERATIONS_TIMES_D;
                i = signControl * d * (signIterator = signIterator + 1))
            {
                if (!avoidOverlapElementToTag | forceSearchLoop)
                    signControl *= -1;

                // A fresh copy is taken each pass, because the offset is added to the outline and
                // must not accumulate.
                if (myTagOutline != null)
                    tagOutline = new Outline(myTagOutline);
                else
                    tagOutline = boundingBoxXyz.GetOutline();

                // Passes direction, the view direction and an angle to RotateVector and scales the
                // result by i; the number of angles grows with |i| once it reaches 2. The angle
                // uses integer division, so for factor 2 the steps are 0, 22, 45, 67 degrees and
                // so on, and each ring spans a full turn or slightly more. Only other tags are
                // checked here, and the rotated offset itself is returned.
                if (direction.IsAlmostEqualTo(view.UpDirection + view.RightDirection))
                {
                    var factor = 1;
                    if (Math.Abs(i) >= 2)
                        factor = (int)Math.Abs(i);

                    for (var z = 0; z < 9 * factor; z++)
                    {
                        var zOutline = new Outline(tagOutline);
                        var xyz = direction.RotateVector(view.ViewDirection, (z * 45 / factor) * Math.PI / 180) * i;

                        zOutline.MinimumPoint += xyz;
                        zOutline.MaximumPoint += xyz;

                        var hasIntersectingTags = CheckIfThereAreIntersectingTags(tagsOutlines, zOutline, view);

                        if (!hasIntersectingTags)
                            return xyz;
                    }

                    continue;
                }

                tagOutline.MinimumPoint += direction * i;
                tagOutline.MaximumPoint += direction * i;

                bool tr;

                // With element avoidance the shifted tag is checked against the element being
                // tagged; otherwise against the other tags' outlines.
                if (avoidOverlapElementToTag)
                    tr = TagOverlapFixer.CheckIfTagAndElementIntersects(tagOutline, elementToTag,
                        view);
                else
                    tr = CheckIfThereAreIntersectingTags(
                        tagsOutlines, tagOutline, view);

                if (!tr)
                    return direction * i;
            }

            return XYZ.Zero;
        }

        /// <summary>
        /// Uses the element's box in the view or, for the one category id tested below when a
        /// positioner is given, the positioner's corners. The element box is aligned to the tag's
        /// midpoint depth as in the tag-to-tag test, with a far smaller tolerance than the 0.01
        /// used between tags.
        /// </summary>
        public static bool CheckIfTagAndElementIntersects(Outline tagOutline, Element elToTag, View view,
            PlacePointInPrefferedElementEdgePosition positioner = null)
        {
            //new element includes arrow box

            var eOutline = elToTag.get_BoundingBox(view).GetOutline();

            if (positioner != null && elToTag.Category.Id.IntOrLong() == -2001320)
            {
                eOutline.MinimumPoint = positioner.bottomLeft;
                eOutline.MaximumPoint = positioner.topRight;
            }

            var eMid = (eOutline.MaximumPoint + eOutline.MinimumPoint) / 2;
            var tagMid = (tagOutline.MaximumPoint + tagOutline.MinimumPoint) / 2;

            var dot = PointUtils.GetDistanceInVerctorWithSign(eMid,
                tagMid, view.ViewDirection);

            eOutline.MaximumPoint += view.ViewDirection * dot;
            eOutline.MinimumPoint += view.ViewDirection * dot;

            if (tagOutline.Intersects(eOutline, 0.0000001))
                return true;

            return false;
        }
    }
}
