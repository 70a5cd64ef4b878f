/*
 * A small frame built between an opening's header and the frame's top (a header frame) or
 * between its sill and the frame's bottom (a sill frame), where the opening's profile makes one
 * necessary: its plate segments, its vertical stud groups and the cripple ridges on it. A profile
 * cut into pieces gives one frame per piece: the first is this one, the others its ChildFrames.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header
{
    public class OpeningHeaderFrame
    {
        public OpeningHeaderFrame()
        {
        }

        /// <summary>A frame for one piece of the opening's profile; isChildFrame for the pieces after the first.</summary>
        public OpeningHeaderFrame(ProfileCurveModelWithTriangleData profile, bool isChildFrame)
        {
            IsChildFrame = isChildFrame;
            StartIsInTriangle = profile?.StartIsInTriangle ?? false;
            EndIsInTriangle = profile?.EndIsInTriangle ?? false;
        }

        public bool IsChildFrame { get; set; }

        public bool StartIsInTriangle { get; set; }

        public bool EndIsInTriangle { get; set; }

        public ProfileSegmentGroup<BottomProfileSegment> Segments { get; set; } = new ProfileSegmentGroup<BottomProfileSegment>();

        public List<VerticalFrameSegmentGroup> VerticalSegmentGroups { get; set; } = new List<VerticalFrameSegmentGroup>();

        public TopRidgeCrippleManager TopCripleRidges { get; set; } = new TopRidgeCrippleManager();

        public List<OpeningHeaderFrame> ChildFrames { get; set; } = new List<OpeningHeaderFrame>();

        /// <summary>This frame and its child frames, one for each piece of the profile.</summary>
        public List<OpeningHeaderFrame> GetSingleHeaderFrames()
        {
            List<OpeningHeaderFrame> frames = new List<OpeningHeaderFrame> { this };
            if (ChildFrames != null)
            {
                frames.AddRange(ChildFrames);
            }

            return frames;
        }

        /// <summary>The plate segments of this frame and its child frames.</summary>
        public List<BottomProfileSegment> GetAllSegments()
        {
            return GetSingleHeaderFrames().Where(x => x.Segments?.Segments != null).SelectMany(x => x.Segments.Segments).ToList();
        }

        public BottomProfileSegment GetMostLeftSegment()
        {
            return Segments?.Segments?.FirstOrDefault();
        }

        public BottomProfileSegment GetMostRightSegment()
        {
            return Segments?.Segments?.LastOrDefault();
        }

        /// <summary>The beams of the leftmost plate segment of this frame.</summary>
        public List<FamilyInstance> GetMostLeftBeams(Document doc)
        {
            return GetMostLeftSegment()?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetMostRightBeams(Document doc)
        {
            return GetMostRightSegment()?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        /// <summary>The studs of this frame.</summary>
        public List<FamilyInstance> GetHeaderFrameStudBeams(Document doc)
        {
            return VerticalSegmentGroups?.SelectMany(x => x.GetAllBeams(doc)).ToList() ?? new List<FamilyInstance>();
        }

        /// <summary>Every beam of this frame and, when deep, of its child frames: plates, studs and cripple ridges.</summary>
        public List<FamilyInstance> GetAllBeams(Document doc, bool deep = true)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            foreach (OpeningHeaderFrame frame in deep ? GetSingleHeaderFrames() : new List<OpeningHeaderFrame> { this })
            {
                frame.Segments?.Segments?.ForEach(x => beams.AddRange(x.GetAllBeams(doc)));
                frame.VerticalSegmentGroups?.ForEach(x => beams.AddRange(x.GetAllBeams(doc)));
                frame.TopCripleRidges?.CrippleRidges?.ForEach(r => beams.AddRange(r.GetAllBeams(doc)));
            }

            return beams;
        }

        public List<FamilyInstance> GetTopCrippleRidgeBeams(Document doc)
        {
            return GetSingleHeaderFrames().Where(x => x.TopCripleRidges?.CrippleRidges != null)
                .SelectMany(x => x.TopCripleRidges.CrippleRidges.SelectMany(r => r.GetAllBeams(doc))).ToList();
        }

        /// <summary>
        /// Where a line from point along the frame's bottom-to-top direction (up) or against it
        /// meets this frame's plate segments, with the beam met; the additional data tells that
        /// the point was moved onto the frame. Null where it meets none.
        /// </summary>
        public PointAndElement GetIntersection(FrameOpening fOpening, FrameVectorBase fv, Document doc, XYZ point, bool up, TotalFrame frame)
        {
            XYZ direction = up ? fv.BottomToTop : fv.BottomToTop.Negate();
            PointAndElement nearest = null;
            double nearestDistance = double.MaxValue;

            foreach (BottomProfileSegment segment in GetAllSegments())
            {
                Line line = segment.ProfileCurve?.GetLine();
                if (line == null)
                {
                    continue;
                }

                XYZ hit = IntersectInPlane(point, direction, line, fv);
                if (hit == null)
                {
                    continue;
                }

                double distance = (hit - point).DotProduct(direction);
                if (distance >= -1e-9 && distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearest = new PointAndElement(hit, segment.GetAllBeams(doc).FirstOrDefault(), true);
                }
            }

            return nearest;
        }

        /// <summary>Where the ray from point along direction crosses the segment, both in the frame's plane.</summary>
        private static XYZ IntersectInPlane(XYZ point, XYZ direction, Line line, FrameVectorBase fv)
        {
            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            XYZ side = fv.LeftToRight;

            double startX = (start - point).DotProduct(side);
            double endX = (end - point).DotProduct(side);
            if (System.Math.Abs(endX - startX) < 1e-9 || startX * endX > 1e-9)
            {
                return null;
            }

            double t = startX / (startX - endX);
            return start + (end - start) * t;
        }
    }
}
