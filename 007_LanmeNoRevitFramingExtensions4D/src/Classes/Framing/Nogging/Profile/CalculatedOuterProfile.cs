/*
 * The frame reduced to curves in its plane, as FrameAsCurveModel.GetCalculated gives it: the
 * vertical members and opening sides (VerticalAndOpenings), the top and bottom plates and the
 * outer outline (plates "TOP"/"BOTTOM", wall ends "SIDE", sloped headers and sills
 * "SlopedHeaderSill"). The Get*Intersections methods give, for each horizontal member, the points
 * where the vertical members meet it, ordered from the frame's start to its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile
{
    public class CalculatedOuterProfile
    {
        /// <summary>How far a vertical member's end may stop short of a horizontal member's curve and
        /// still meet it (plates are drawn at their axis, studs end at their faces).</summary>
        private const double ReachTolerance = 0.25;

        public XYZ StartToEndDirection { get; set; }

        public XYZ FrameNormal { get; set; }

        public List<CurveAndVerticalSegment> VerticalAndOpenings { get; set; } = new List<CurveAndVerticalSegment>();

        public List<CurveAndTopProfileSegment> Top { get; set; } = new List<CurveAndTopProfileSegment>();

        public List<CurveAndBottomProfileSegment> Bottom { get; set; } = new List<CurveAndBottomProfileSegment>();

        /// <summary>The outline a line through the frame can end on: plates, wall ends, and (asked for)
        /// the openings' headers and sills.</summary>
        public List<CurveAndSegmentInfo> Outline { get; set; } = new List<CurveAndSegmentInfo>();

        public List<CurveAndSegmentInfo> OpeningOutline { get; set; } = new List<CurveAndSegmentInfo>();

        public List<Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> GetTopIntersections() =>
            Top.Select(t => Tuple.Create(t, GetVerticalIntersections(t.C))).ToList();

        public List<Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> GetBottomIntersections() =>
            Bottom.Select(b => Tuple.Create(b, GetVerticalIntersections(b.C))).ToList();

        public List<Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> GetTopCoverIntersections(TotalFrame frame, Document doc)
        {
            var segments = new List<ProfileSegment>();
            segments.AddRange(frame?.TopCover?.LeftSegmentGroup?.Segments ?? new List<TopProfileSegment>());
            segments.AddRange(frame?.TopCover?.RightSegmentGroup?.Segments ?? new List<TopProfileSegment>());
            return segments.Where(s => s?.ProfileCurve?.GetCurve() != null)
                .Select(s => new CurveAndTopProfileSegment(s.ProfileCurve.GetCurve(), s, s.GetAllBeams(doc).FirstOrDefault(), null) { Tag = "TOP" })
                .Select(t => Tuple.Create(t, GetVerticalIntersections(t.C))).ToList();
        }

        public List<Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> GetBottomPadIntersections(TotalFrame frame, Document doc)
        {
            var segments = new List<ProfileSegment>();
            segments.AddRange(frame?.BottomPad?.LeftSegmentGroup?.Segments ?? new List<BottomProfileSegment>());
            segments.AddRange(frame?.BottomPad?.RightSegmentGroup?.Segments ?? new List<BottomProfileSegment>());
            return segments.Where(s => s?.ProfileCurve?.GetCurve() != null)
                .Select(s => new CurveAndBottomProfileSegment(s.ProfileCurve.GetCurve(), s, s.GetAllBeams(doc).FirstOrDefault(), null) { Tag = "BOTTOM" })
                .Select(b => Tuple.Create(b, GetVerticalIntersections(b.C))).ToList();
        }

        public List<Tuple<HorizontalFrameSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> GetNoggingsIntersections(List<HorizontalFrameSegment> noggings) =>
            (noggings ?? new List<HorizontalFrameSegment>()).Where(n => n?.ProfileCurve?.GetCurve() != null)
                .Select(n => Tuple.Create(n, GetVerticalIntersections(n.ProfileCurve.GetCurve()))).ToList();

        /// <summary>The sills of the openings, at their beams' location (the most top or bottom sill beam
        /// as insertOnTop says), else at the sill segment's curve. With noCalculateOnSawCuts the
        /// segment's curve is taken as it is.</summary>
        public List<Tuple<CurveAndFrameOpeningSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> GetSillIntersections(TotalFrame frame, Document doc, bool insertOnTop, bool noCalculateOnSawCuts = false)
        {
            var result = new List<Tuple<CurveAndFrameOpeningSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>>();
            foreach (FrameOpening opening in GetOpenings(frame))
            {
                IProfileCurve seg = opening.OpeningSill?.BottomSegment;
                if (seg?.ProfileCurve == null)
                {
                    continue;
                }

                FamilyInstance beam = insertOnTop ? opening.OpeningSill.GetMostTopSillBeam(doc) : opening.OpeningSill.GetMostBottomSillBeam(doc);
                Curve c = noCalculateOnSawCuts || beam == null ? seg.ProfileCurve.GetCurve() : beam.GetLocationCurveCurveAsCopy();
                if (c == null)
                {
                    continue;
                }

                var curveAndSeg = new CurveAndFrameOpeningSegment(c, seg, beam);
                result.Add(Tuple.Create(curveAndSeg, GetVerticalIntersections(c)));
            }

            return result;
        }

        /// <summary>Each header beam (of the header, or of the top support header) of the openings with
        /// the vertical members meeting it; the last beam is the top one, the first the bottom one.</summary>
        public List<Tuple<FamilyInstance, List<Tuple<XYZ, CurveAndVerticalSegment>>>> GetHeaderIntersections(TotalFrame frame, Document doc, StudType headerStudType, bool isTopOrOpenFace, bool noCalculateOnSawCuts = false)
        {
            var result = new List<Tuple<FamilyInstance, List<Tuple<XYZ, CurveAndVerticalSegment>>>>();
            foreach (FrameOpening opening in GetOpenings(frame))
            {
                OpeningHeader header = headerStudType == StudType.TopSupportHeaderStud ? opening.TopSupportHeader : opening.OpeningHeader;
                if (header == null || !header.HasAnyBeams(doc))
                {
                    continue;
                }

                FamilyInstance beam = isTopOrOpenFace ? header.GetLastHeaderBeam(doc) : header.GetFirstHeaderBeam(doc);
                Curve c = noCalculateOnSawCuts && header.TopSegment?.ProfileCurve != null ? header.TopSegment.ProfileCurve.GetCurve() : beam?.GetLocationCurveCurveAsCopy();
                if (beam != null && c != null)
                {
                    result.Add(Tuple.Create(beam, GetVerticalIntersections(c)));
                }
            }

            return result;
        }

        public List<Tuple<Tuple<FamilyInstance, AdditionalElementCreateData>, List<Tuple<XYZ, CurveAndVerticalSegment>>>> GetAddhorIntersections(TotalFrame frame, Document doc)
        {
            var result = new List<Tuple<Tuple<FamilyInstance, AdditionalElementCreateData>, List<Tuple<XYZ, CurveAndVerticalSegment>>>>();
            foreach (AdditionalElementCreateData data in frame?.AdditionalElementsManager?.Horizontal ?? new List<AdditionalElementCreateData>())
            {
                foreach (FamilyInstance beam in data?.CreatedSegment?.GetAllBeams(doc) ?? new List<FamilyInstance>())
                {
                    Curve c = beam.GetLocationCurveCurveAsCopy();
                    if (c != null)
                    {
                        result.Add(Tuple.Create(Tuple.Create(beam, data), GetVerticalIntersections(c)));
                    }
                }
            }

            return result;
        }

        /// <summary>Where the line meets the vertical members and the outline (and, with includeOpenings,
        /// the openings' headers and sills), in order along the line; null when it meets nothing. Given a direction, each curve met is turned to run along
        /// it; given a datum plane, the line is taken in the plane's normal as the frame's.</summary>
        public List<CurveAndSegmentInfo> GetIntersections(Curve line, bool includeOpenings, XYZ neededCurveDirection = null, FrameDatumPlane datumPlane = null)
        {
            if (datumPlane?.Normal != null)
            {
                FrameNormal = datumPlane.Normal;
            }

            if (line == null)
            {
                return null;
            }

            var result = new List<CurveAndSegmentInfo>();
            IEnumerable<CurveAndSegmentInfo> verticals = VerticalAndOpenings.Where(v => v?.C != null).Select(v =>
                new CurveAndSegmentInfo(v, new SegmentInfo(v.Seg), null, v.ElementUsedToGenerateCurve, v.OpeningUid, v.JoinedOpeningUid));
            IEnumerable<CurveAndSegmentInfo> outline = verticals.Concat(includeOpenings ? Outline.Concat(OpeningOutline) : Outline);
            foreach (CurveAndSegmentInfo item in outline)
            {
                XYZ p = item.C == null ? null : item.C.GetCurvesIntersectionPoint(Flatten(line, item.C));
                if (p != null)
                {
                    var met = new CurveAndSegmentInfo(item, item.Seg, p, item.ElementUsedToGenerateCurve, item.OpeningUid, item.JoinedOpeningUid);
                    if (neededCurveDirection != null && met.C.IsBound && met.C.GetVectorOfCurve().DotProduct(neededCurveDirection) < 0)
                    {
                        met.C = met.C.CreateReversed();
                    }

                    result.Add(met);
                }
            }

            XYZ origin = (line as Line)?.Origin ?? line.GetEndPoint(0);
            XYZ along = (line as Line)?.Direction ?? line.GetVectorOfCurve();
            return result.Any() ? result.OrderBy(x => (x.Point - origin).DotProduct(along)).ToList() : null;
        }

        private static IEnumerable<FrameOpening> GetOpenings(TotalFrame frame) =>
            (frame?.FrameOpenings ?? new List<FrameOpening>()).SelectMany(o => o.GetSingleFrameOpenings(true));

        /// <summary>The vertical members that meet the curve, with the meeting point on it, from the
        /// frame's start to its end.</summary>
        private List<Tuple<XYZ, CurveAndVerticalSegment>> GetVerticalIntersections(Curve horizontal)
        {
            var result = new List<Tuple<XYZ, CurveAndVerticalSegment>>();
            if (horizontal == null)
            {
                return result;
            }

            foreach (CurveAndVerticalSegment vertical in VerticalAndOpenings)
            {
                if (!(vertical?.C is Line verticalLine))
                {
                    continue;
                }

                Line flat = Flatten(verticalLine, horizontal) as Line;
                XYZ p = flat == null ? null : horizontal.GetCurvesIntersectionPoint(flat.MakeLineUnbound());
                if (p != null && flat.Distance(p) <= ReachTolerance)
                {
                    result.Add(Tuple.Create(p, vertical));
                }
            }

            XYZ dir = StartToEndDirection ?? XYZ.BasisX;
            return result.OrderBy(t => t.Item1.DotProduct(dir)).ToList();
        }

        /// <summary>The curve moved along the frame's normal into the plane of the other curve, so that
        /// members lying in different layers of the frame still meet.</summary>
        private Curve Flatten(Curve curve, Curve other)
        {
            if (FrameNormal == null || FrameNormal.IsZeroLength())
            {
                return curve;
            }

            double offset = (other.GetEndPoint(0) - curve.GetEndPoint(0)).DotProduct(FrameNormal.Normalize());
            return curve.CreateTransformed(Transform.CreateTranslation(FrameNormal.Normalize() * offset));
        }
    }
}
