/*
 * What a frame knows of an opening it frames: the opening element's uid and category, its size
 * and place in the frame (LocationPoint is the middle of its bottom side, TopPoint the middle of
 * its top side), the offsets of the framing from its outline, and, for an opening whose outline
 * the host's profile gives (a cut-out, a sloped or side cut-out opening), that outline. The
 * lines of its four sides, with or without the offsets, are taken from the outline where there
 * is one and from width and height otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class FrameOpeningInfo
    {
        private const double Tolerance = 1e-6;

        public FrameOpeningInfo()
        {
        }

        /// <summary>
        /// Reads an opening element into the frame's plane: its width and height along the plane's
        /// left-to-right and bottom-to-top vectors, from its bounding box, and the middle of its
        /// bottom side.
        /// </summary>
        public FrameOpeningInfo(Element opening, FrameDatumPlane plane, ProfileCurveModel profileOfOpening, FramingHost frameHost)
        {
            OpeningUID = opening.UniqueId;
            OffsetInfo = new OpeningOffsets();
            ProfileOfOpening = profileOfOpening;
            IsOpeningFromProfile = profileOfOpening != null;
            ReadElement(opening, plane);
        }

        public string OpeningUID { get; set; }

        public BuiltInCategory CategoryOfOpening { get; set; } = BuiltInCategory.INVALID;

        public bool IsDoor { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public LanmeNo.Revit.Extentions.Serialization.XYZ LocationPoint { get; set; }

        public LanmeNo.Revit.Extentions.Serialization.XYZ TopPoint { get; set; }

        public OpeningOffsets OffsetInfo { get; set; } = new OpeningOffsets();

        public SkylightOpeningData SkylightOpeningInfo { get; set; }

        public OpeningExtensionInfo ExtensionInfo { get; set; } = new OpeningExtensionInfo();

        /// <summary>Outline of an opening given by curves rather than by an element.</summary>
        public SerializableExtendedOutline ExtendeOutline { get; set; }

        /// <summary>Whether the outline comes from the host's profile rather than from the element.</summary>
        public bool IsOpeningFromProfile { get; set; }

        /// <summary>Whether the opening has a top side inside the frame, where a header goes.</summary>
        public bool IsTopValid { get; set; } = true;

        /// <summary>Whether the opening has a bottom side inside the frame, where a sill goes.</summary>
        public bool IsBottomValid { get; set; } = true;

        /// <summary>The opening's outline in the host's profile; rebuilt on refresh, not persisted.</summary>
        [XmlIgnore]
        public ProfileCurveModel ProfileOfOpening { get; set; }

        public Element GetOpening(Document doc)
        {
            return string.IsNullOrEmpty(OpeningUID) ? null : doc?.GetElement(OpeningUID);
        }

        /// <summary>Re-reads the opening element, when it still stands, into the frame's plane.</summary>
        public void Refresh(Document doc, TotalFrame frame, HostObjectProfileInLayer hostProfile)
        {
            Element opening = GetOpening(doc);
            if (opening != null && frame?.CommonWallFrameInfo?.FrameV != null)
            {
                ReadElement(opening, frame.CommonWallFrameInfo.FrameV);
            }
        }

        private void ReadElement(Element opening, FrameVectorBase fv)
        {
            if (opening.Category != null)
            {
                CategoryOfOpening = opening.Category.BuiltInCategory;
                IsDoor = CategoryOfOpening == BuiltInCategory.OST_Doors;
            }

            BoundingBoxXYZ box = opening.get_BoundingBox(null);
            if (box == null || fv == null)
            {
                return;
            }

            List<XYZ> corners = new List<XYZ>
            {
                box.Min, box.Max,
                new XYZ(box.Min.X, box.Min.Y, box.Max.Z), new XYZ(box.Min.X, box.Max.Y, box.Min.Z),
                new XYZ(box.Max.X, box.Min.Y, box.Min.Z), new XYZ(box.Max.X, box.Max.Y, box.Min.Z),
                new XYZ(box.Max.X, box.Min.Y, box.Max.Z), new XYZ(box.Min.X, box.Max.Y, box.Max.Z)
            };

            double minX = corners.Min(x => x.DotProduct(fv.LeftToRight));
            double maxX = corners.Max(x => x.DotProduct(fv.LeftToRight));
            double minY = corners.Min(x => x.DotProduct(fv.BottomToTop));
            double maxY = corners.Max(x => x.DotProduct(fv.BottomToTop));
            double normal = corners.Average(x => x.DotProduct(fv.Normal));

            Width = maxX - minX;
            Height = maxY - minY;
            XYZ location = fv.LeftToRight * ((minX + maxX) / 2) + fv.BottomToTop * minY + fv.Normal * normal;
            LocationPoint = new LanmeNo.Revit.Extentions.Serialization.XYZ(location);
            SetTopPoint(fv.BottomToTop);
        }

        /// <summary>
        /// Whether the opening's size is the element's own (a window or door family's width),
        /// rather than an outline from the host's profile or from curves.
        /// </summary>
        public bool WidthParameterDrivesOpeningSize(FrameDatumPlane plane)
        {
            return !IsOpeningFromProfile && ExtendeOutline == null && !string.IsNullOrEmpty(OpeningUID);
        }

        /// <summary>Sets the middle of the top side: the location moved up by the height.</summary>
        public void SetTopPoint(XYZ bottomToTop)
        {
            if (LocationPoint != null)
            {
                TopPoint = new LanmeNo.Revit.Extentions.Serialization.XYZ(LocationPoint.GetXYZ() + bottomToTop * Height);
            }
        }

        #region corners

        private XYZ GetBottomLeft(FrameVectorBase fv) => LocationPoint.GetXYZ() - fv.LeftToRight * (Width / 2);
        private XYZ GetBottomRight(FrameVectorBase fv) => LocationPoint.GetXYZ() + fv.LeftToRight * (Width / 2);
        private XYZ GetTopLeft(FrameVectorBase fv) => GetBottomLeft(fv) + fv.BottomToTop * Height;
        private XYZ GetTopRight(FrameVectorBase fv) => GetBottomRight(fv) + fv.BottomToTop * Height;

        #endregion

        #region sides

        /// <summary>The left side, bottom to top, from width and height alone.</summary>
        public Line GetLeftLineFromWitdthHeight(FrameVectorBase fv)
        {
            return Line.CreateBound(GetBottomLeft(fv), GetTopLeft(fv));
        }

        public Line GetRightLineFromWidthHeight(FrameVectorBase fv)
        {
            return Line.CreateBound(GetBottomRight(fv), GetTopRight(fv));
        }

        /// <summary>The left side, bottom to top: the outline's left side where there is one.</summary>
        public Line GetLeftLine(FrameVectorBase fv)
        {
            return SpanOf(ProfileOfOpening?.LeftSideCurves, fv.BottomToTop) ?? GetLeftLineFromWitdthHeight(fv);
        }

        public Line GetRightLine(FrameVectorBase fv)
        {
            return SpanOf(ProfileOfOpening?.RightSideCurves, fv.BottomToTop) ?? GetRightLineFromWidthHeight(fv);
        }

        /// <summary>The top side, left to right.</summary>
        public Line GetTopLine(FrameVectorBase fv)
        {
            return SpanOf(ProfileOfOpening?.TopCurves, fv.LeftToRight) ?? Line.CreateBound(GetTopLeft(fv), GetTopRight(fv));
        }

        public Line GetBottomLine(FrameVectorBase fv)
        {
            return SpanOf(ProfileOfOpening?.BottomCurves, fv.LeftToRight) ?? Line.CreateBound(GetBottomLeft(fv), GetBottomRight(fv));
        }

        /// <summary>One line from the first to the last end point of the curves along a direction.</summary>
        private static Line SpanOf(List<Curve> curves, XYZ direction)
        {
            if (curves == null || curves.Count == 0)
            {
                return null;
            }

            List<XYZ> points = curves.SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).ToList();
            XYZ first = points.OrderBy(x => x.DotProduct(direction)).First();
            XYZ last = points.OrderBy(x => x.DotProduct(direction)).Last();
            return first.IsAlmostEqualTo(last) ? null : Line.CreateBound(first, last);
        }

        #endregion

        #region sides with offsets

        /// <summary>
        /// The left side moved out by the left offset; includeTopOffset and includeBottomOffset
        /// stretch it over the top and bottom offsets. Without an opening, its own offsets only.
        /// </summary>
        public Line GetLeftCurveWithOpeningOffset(FrameVectorBase fv, FrameOpening fOpening, bool includeTopOffset = true, bool includeBottomOffset = true)
        {
            return GetSideCurveWithOffset(GetLeftLine(fv), fv.LeftToRight.Negate(), OffsetInfo?.LeftOffset ?? 0, fv, fOpening, includeTopOffset, includeBottomOffset);
        }

        public Line GetRightCurveWithOpeningOffset(FrameVectorBase fv, FrameOpening fOpening, bool includeTopOffset = true, bool includeBottomOffset = true)
        {
            return GetSideCurveWithOffset(GetRightLine(fv), fv.LeftToRight, OffsetInfo?.RightOffset ?? 0, fv, fOpening, includeTopOffset, includeBottomOffset);
        }

        private Line GetSideCurveWithOffset(Line side, XYZ outwards, double offset, FrameVectorBase fv, FrameOpening fOpening, bool includeTopOffset, bool includeBottomOffset)
        {
            double top = includeTopOffset ? GetTopOffset(fOpening) : 0;
            double bottom = includeBottomOffset ? GetBottomOffset(fOpening) : 0;
            XYZ start = side.GetEndPoint(0) + outwards * offset - fv.BottomToTop * bottom;
            XYZ end = side.GetEndPoint(1) + outwards * offset + fv.BottomToTop * top;
            return Line.CreateBound(start, end);
        }

        /// <summary>
        /// The top side moved up by the top offset, stretched over the left and right offsets
        /// where asked; recalculate takes the top offset as the opening recalculates it for a
        /// sloped header.
        /// </summary>
        public Line GetTopCurveWithBothOpeningOffsets(FrameVectorBase fv, FrameOpening fOpening, bool includeLeftOffset, bool includeRightOffset, bool recalculate)
        {
            double offset = fOpening != null ? fOpening.GetTopOffset(recalculate) : OffsetInfo?.TopOffset ?? 0;
            return GetHorizontalCurveWithOffsets(GetTopLine(fv), fv.BottomToTop, offset, fv, includeLeftOffset, includeRightOffset);
        }

        public Line GetBottomCurveWithBothOpeningOffsets(FrameVectorBase fv, FrameOpening fOpening, bool includeLeftOffset, bool includeRightOffset, bool recalculate)
        {
            double offset = fOpening != null ? fOpening.GetBottomOffset(recalculate) : OffsetInfo?.BottomOffset ?? 0;
            return GetHorizontalCurveWithOffsets(GetBottomLine(fv), fv.BottomToTop.Negate(), offset, fv, includeLeftOffset, includeRightOffset);
        }

        private Line GetHorizontalCurveWithOffsets(Line side, XYZ outwards, double offset, FrameVectorBase fv, bool includeLeftOffset, bool includeRightOffset)
        {
            double left = includeLeftOffset ? OffsetInfo?.LeftOffset ?? 0 : 0;
            double right = includeRightOffset ? OffsetInfo?.RightOffset ?? 0 : 0;
            Line moved = Line.CreateBound(side.GetEndPoint(0) + outwards * offset, side.GetEndPoint(1) + outwards * offset);
            return FrameOpeningSegment.LengthenLeftRight(moved, left, right, fv);
        }

        private double GetTopOffset(FrameOpening fOpening) => fOpening != null ? fOpening.GetTopOffset(false) : OffsetInfo?.TopOffset ?? 0;

        private double GetBottomOffset(FrameOpening fOpening) => fOpening != null ? fOpening.GetBottomOffset(false) : OffsetInfo?.BottomOffset ?? 0;

        /// <summary>
        /// The outline grown by the offsets: sides by the left and right offsets, top by
        /// topOffset and bottom by bottomOffset (when withTopBottom). A sloped top or bottom keeps
        /// its slope; otherwise it is the straight line between the grown sides.
        /// </summary>
        public ProfileCurveModel GetOffsetedProfileCurveModelOfOpening(FrameOpening fOpening, FrameVectors fv, bool withTopBottom, double topOffset, double bottomOffset,
            bool bottomSloped, bool topSloped)
        {
            double top = withTopBottom ? topOffset : 0;
            double bottom = withTopBottom ? bottomOffset : 0;
            double left = OffsetInfo?.LeftOffset ?? 0;
            double right = OffsetInfo?.RightOffset ?? 0;

            Line topLine = GetTopLine(fv);
            Line bottomLine = GetBottomLine(fv);
            Line topMoved = FrameOpeningSegment.LengthenLeftRight(Move(topLine, fv.BottomToTop * top), left, right, fv);
            Line bottomMoved = FrameOpeningSegment.LengthenLeftRight(Move(bottomLine, fv.BottomToTop.Negate() * bottom), left, right, fv);

            if (!topSloped)
            {
                topMoved = Straighten(topMoved, fv, true);
            }

            if (!bottomSloped)
            {
                bottomMoved = Straighten(bottomMoved, fv, false);
            }

            XYZ bottomLeft = LeftEnd(bottomMoved, fv);
            XYZ bottomRight = RightEnd(bottomMoved, fv);
            XYZ topLeft = LeftEnd(topMoved, fv);
            XYZ topRight = RightEnd(topMoved, fv);

            return new ProfileCurveModel(
                new List<Curve> { Line.CreateBound(bottomLeft, bottomRight) },
                new List<Curve> { Line.CreateBound(bottomLeft, topLeft) },
                new List<Curve> { Line.CreateBound(bottomRight, topRight) },
                new List<Curve> { Line.CreateBound(topLeft, topRight) });
        }

        private static Line Move(Line line, XYZ by) => Line.CreateBound(line.GetEndPoint(0) + by, line.GetEndPoint(1) + by);

        private static XYZ LeftEnd(Line line, FrameVectorBase fv) =>
            line.GetEndPoint(0).DotProduct(fv.LeftToRight) <= line.GetEndPoint(1).DotProduct(fv.LeftToRight) ? line.GetEndPoint(0) : line.GetEndPoint(1);

        private static XYZ RightEnd(Line line, FrameVectorBase fv) =>
            line.GetEndPoint(0).DotProduct(fv.LeftToRight) <= line.GetEndPoint(1).DotProduct(fv.LeftToRight) ? line.GetEndPoint(1) : line.GetEndPoint(0);

        /// <summary>The line made level at its highest (top) or lowest (bottom) end.</summary>
        private static Line Straighten(Line line, FrameVectorBase fv, bool top)
        {
            XYZ left = LeftEnd(line, fv);
            XYZ right = RightEnd(line, fv);
            double leftLevel = left.DotProduct(fv.BottomToTop);
            double rightLevel = right.DotProduct(fv.BottomToTop);
            double level = top ? System.Math.Max(leftLevel, rightLevel) : System.Math.Min(leftLevel, rightLevel);
            return Line.CreateBound(left + fv.BottomToTop * (level - leftLevel), right + fv.BottomToTop * (level - rightLevel));
        }

        #endregion

        #region slopes and validity

        public bool OpeningTopIsSloped(FrameVectorBase fv)
        {
            return IsSloped(ProfileOfOpening?.TopCurves, fv);
        }

        public bool OpeningBottomIsSloped(FrameVectorBase fv)
        {
            return IsSloped(ProfileOfOpening?.BottomCurves, fv);
        }

        /// <summary>The top is one sloped line, so the header follows it.</summary>
        public bool IsHeaderSlopedAndSingleLine(FrameVectorBase fv)
        {
            return ProfileOfOpening?.TopCurves?.Count == 1 && OpeningTopIsSloped(fv);
        }

        public bool IsSillSlopedAndSingleLine(FrameVectorBase fv)
        {
            return ProfileOfOpening?.BottomCurves?.Count == 1 && OpeningBottomIsSloped(fv);
        }

        private static bool IsSloped(List<Curve> curves, FrameVectorBase fv)
        {
            if (curves == null || curves.Count == 0)
            {
                return false;
            }

            return curves.Any(x => System.Math.Abs((x.GetEndPoint(1) - x.GetEndPoint(0)).Normalize().DotProduct(fv.BottomToTop)) > Tolerance);
        }

        public bool IsOpeningTopSideValid()
        {
            return IsTopValid && (ProfileOfOpening == null || ProfileOfOpening.TopCurves.Count > 0);
        }

        public bool IsOpeningBottomSideValid()
        {
            return IsBottomValid && (ProfileOfOpening == null || ProfileOfOpening.BottomCurves.Count > 0);
        }

        /// <summary>
        /// Whether the opening has a left side inside the frame; includeTopBottom also takes an
        /// opening cut out through its top or bottom as having no sides.
        /// </summary>
        public bool IsOpeningLeftSideValid(bool includeTopBottom = false)
        {
            return !IsSideCutOutOpening(FrameSide.Left, includeTopBottom);
        }

        public bool IsOpeningRightSideValid(bool includeTopBottom = false)
        {
            return !IsSideCutOutOpening(FrameSide.Right, includeTopBottom);
        }

        /// <summary>Whether the opening's outline, from the profile, is open on a side.</summary>
        public bool IsSideCutOutOpening(FrameSide side, bool includeTopBottom = false)
        {
            if (ProfileOfOpening == null)
            {
                return false;
            }

            List<Curve> sideCurves = side == FrameSide.Left ? ProfileOfOpening.LeftSideCurves : ProfileOfOpening.RightSideCurves;
            if (sideCurves == null || sideCurves.Count == 0)
            {
                return true;
            }

            return includeTopBottom && (!IsOpeningTopSideValid() || !IsOpeningBottomSideValid());
        }

        public bool HasProfileAndIsSideCutOutOpening(bool includeTopBottom = false)
        {
            return ProfileOfOpening != null
                && (IsSideCutOutOpening(FrameSide.Left, includeTopBottom) || IsSideCutOutOpening(FrameSide.Right, includeTopBottom));
        }

        #endregion
    }
}
