/*
 * The frame as curves in its plane, for laying out noggings, blocking and details: the vertical
 * members (studs, wall ends, the openings' kings, trimmers and cripples, additional verticals),
 * the plates and the openings' headers and sills, gathered by GetCalculated into a
 * CalculatedOuterProfile; and the boxes a nogging must keep out of (openings, cripples) or, when
 * there are any, stay within.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile
{
    /// <summary>
    /// Turns a TotalFrame into a CalculatedOuterProfile. The constructor fixes the protection and
    /// allowed boxes once, and each GetCalculated call fills a fresh profile. Vertical members go
    /// into VerticalAndOpenings through AddVerticals. Plates go both into Top or Bottom and into
    /// Outline. Opening headers and sills go into OpeningOutline, and frame ends go into Outline
    /// after the plates. A segment whose profile curve gives no Curve is skipped, and each entry
    /// carries the first beam that segment has in the document held since construction.
    /// </summary>
    public class FrameAsCurveModel
    {
        private readonly Document _doc;
        private readonly TotalFrame _frame;
        private readonly FrameDatumPlane _plane;
        private readonly bool _cutOpenings;
        private readonly List<CurveAndVerticalSegment> _additionalVerticals;

        public List<OrientedXYZBox> ProtectionBoxesOpenings { get; } = new List<OrientedXYZBox>();

        public List<OrientedXYZBox> ProtectionBoxesCripples { get; } = new List<OrientedXYZBox>();

        public List<OrientedXYZBox> AllowedBoxes { get; } = new List<OrientedXYZBox>();

        /// <summary>
        /// The boxes and verticals given are used as they are; null ones are taken from the frame
        /// (opening boxes when openings are cut, no cripple or allowed boxes, no further verticals).
        /// </summary>
        public FrameAsCurveModel(NoggingInfo settings, Document doc, TotalFrame frame, FrameDatumPlane profilePlane, WallFramingManager frameManager,
            FramingUpdater framingUpdater, NoggingBridgingMode bridgingMode, bool cutOpenings, bool addAllHor, bool isNoggingBasedInsertion, bool isHoles,
            bool addSegmentedByHostStuds, List<OrientedXYZBox> protectionBoxesOpenings, List<OrientedXYZBox> protectionBoxesCripples,
            List<OrientedXYZBox> allowedBoxes, List<CurveAndVerticalSegment> additionalVerticals)
        {
            _doc = doc;
            _frame = frame;
            _plane = profilePlane;
            _cutOpenings = cutOpenings;
            // A null list becomes empty here so the AddRange in GetCalculated never receives null.
            _additionalVerticals = additionalVerticals ?? new List<CurveAndVerticalSegment>();
            // Only null triggers the fallback: an empty list passed in means no opening boxes at
            // all, even when openings are cut.
            if (protectionBoxesOpenings != null)
            {
                ProtectionBoxesOpenings.AddRange(protectionBoxesOpenings);
            }
            else if (cutOpenings && frameManager != null)
            {
                ProtectionBoxesOpenings.AddRange(FrameBoxes.GetBoxes(frameManager).OpeningBoxes);
            }

            // The properties are get-only lists, so the given boxes are copied in rather than the
            // lists replaced; null gives an empty list.
            ProtectionBoxesCripples.AddRange(protectionBoxesCripples ?? new List<OrientedXYZBox>());
            AllowedBoxes.AddRange(allowedBoxes ?? new List<OrientedXYZBox>());
        }

        /// <summary>The frame's curves as they stand now. The plates, ends and studs are the same for
        /// the first and the second pass and for holes; the openings' sides come in when openings are
        /// cut.</summary>
        public CalculatedOuterProfile GetCalculated(bool isSecond, bool isHoles)
        {
            // A new profile is built on every call, so entries never pile up across calls.
            // FrameNormal stays null when no plane was given.
            var calculated = new CalculatedOuterProfile
            {
                StartToEndDirection = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                FrameNormal = _plane?.Normal
            };
            foreach (VerticalFrameSegmentGroup group in _frame.VerticalSegmentGroups ?? new List<VerticalFrameSegmentGroup>())
            {
                // A null group passes null segments, which AddVerticals treats as none.
                AddVerticals(calculated, group?.Segments, null);
            }

            // The frame ends count as verticals here and are added again to Outline with the
            // "SIDE" tag at the end of this method.
            AddVerticals(calculated, _frame.SideSegments?.Cast<VerticalFrameSegment>(), null);
            foreach (var vertical in _frame.AdditionalElementsManager?.Vertical ?? new List<DataClasses.AdditionalElement.Vertical.AdditionalVerticalCreateData>())
            {
                // A vertical with no created segment yields a null item, which AddVerticals skips.
                AddVerticals(calculated, new[] { vertical?.CreatedSegment }, null);
            }

            // These verticals are taken as given, without the curve check or beam lookup that
            // AddVerticals applies.
            calculated.VerticalAndOpenings.AddRange(_additionalVerticals);
            // Each opening is split into its single openings first, so every part gets its own
            // studs and header or sill entries.
            foreach (FrameOpening opening in (_frame.FrameOpenings ?? new List<FrameOpening>()).SelectMany(o => o.GetSingleFrameOpenings(true)))
            {
                AddOpening(calculated, opening);
            }

            AddPlates(calculated);
            foreach (EndFrameSegment side in _frame.SideSegments ?? new List<EndFrameSegment>())
            {
                AddOutline(calculated.Outline, side?.ProfileCurve, side?.UID, "SIDE", null);
            }

            return calculated;
        }

        private void AddOpening(CalculatedOuterProfile calculated, FrameOpening opening)
        {
            // The opening's UID tags every entry from this opening; it may be null when the
            // opening has no info.
            string uid = opening.OpeningInfo?.OpeningUID;
            // The studs around an opening join the verticals only when openings are cut; headers
            // and sills are added either way.
            if (_cutOpenings)
            {
                foreach (TrimmerStudManager manager in new TrimmerStudManager[] { opening.KingStudsManager, opening.TrimmerStudsManager, opening.TopTrimmerStudsManager,
                             opening.BottomTrimmerStudsManager, opening.TopCrippleStudsManager, opening.BottomCrippleStudsManager })
                {
                    AddVerticals(calculated, manager?.GetAllSegments(), uid);
                }
            }

            foreach (FrameOpeningSegment seg in new FrameOpeningSegment[] { opening.OpeningHeader?.TopSegment, opening.OpeningSill?.BottomSegment })
            {
                Line line = seg?.ProfileCurve?.GetLine();
                // A header or sill counts as sloped when its line is not perpendicular to the
                // bottom-to-top direction. For example, a level header runs at right angles to up
                // and is tagged "HeaderSill", while a raking one is tagged "SlopedHeaderSill". A
                // curve that is not a line, or a missing plane, also gives "HeaderSill".
                bool isSloped = line != null && _plane?.BottomToTop != null && !line.Direction.IsVectorsPerpendicular(_plane.BottomToTop);
                // A missing header or sill adds nothing, because AddOutline skips null curves.
                AddOutline(calculated.OpeningOutline, seg?.ProfileCurve, seg?.UID, isSloped ? "SlopedHeaderSill" : "HeaderSill", uid);
            }
        }

        private void AddPlates(CalculatedOuterProfile calculated)
        {
            // Left segments come before right ones, and that order is kept in Top and in Outline.
            var top = new List<TopProfileSegment>();
            top.AddRange(_frame.TopLeftProfileSegmentGroup?.Segments ?? new List<TopProfileSegment>());
            top.AddRange(_frame.TopRightProfileSegmentGroup?.Segments ?? new List<TopProfileSegment>());
            foreach (TopProfileSegment seg in top.Where(s => s?.ProfileCurve?.GetCurve() != null))
            {
                // The beam is the first one found for the segment, or null when it has none.
                calculated.Top.Add(new CurveAndTopProfileSegment(seg.ProfileCurve.GetCurve(), seg, seg.GetAllBeams(_doc).FirstOrDefault(), null) { Tag = "TOP" });
                AddOutline(calculated.Outline, seg.ProfileCurve, seg.UID, "TOP", null);
            }

            var bottom = new List<BottomProfileSegment>();
            bottom.AddRange(_frame.BottomLeftProfileSegmentGroup?.Segments ?? new List<BottomProfileSegment>());
            bottom.AddRange(_frame.BottomRightProfileSegmentGroup?.Segments ?? new List<BottomProfileSegment>());
            // Bottom plates follow the same path as the top ones: curve filter, then the first
            // beam, then an outline entry tagged "BOTTOM".
            foreach (BottomProfileSegment seg in bottom.Where(s => s?.ProfileCurve?.GetCurve() != null))
            {
                calculated.Bottom.Add(new CurveAndBottomProfileSegment(seg.ProfileCurve.GetCurve(), seg, seg.GetAllBeams(_doc).FirstOrDefault(), null) { Tag = "BOTTOM" });
                AddOutline(calculated.Outline, seg.ProfileCurve, seg.UID, "BOTTOM", null);
            }
        }

        private void AddVerticals(CalculatedOuterProfile calculated, IEnumerable<VerticalFrameSegment> segments, string openingUid)
        {
            foreach (VerticalFrameSegment seg in segments ?? Enumerable.Empty<VerticalFrameSegment>())
            {
                // Segments without a curve are dropped, so every entry added holds a real curve.
                if (seg?.ProfileCurve?.GetCurve() != null)
                {
                    // openingUid is null for the frame's own members and the opening's UID for the
                    // studs around an opening.
                    calculated.VerticalAndOpenings.Add(new CurveAndVerticalSegment(seg, seg.GetAllBeams(_doc).FirstOrDefault(), openingUid));
                }
            }
        }

        private void AddOutline(List<CurveAndSegmentInfo> outline, ProfileCurve profileCurve, string uid, string tag, string openingUid)
        {
            Curve c = profileCurve?.GetCurve();
            if (c != null)
            {
                // The tag is stored on both the curve wrapper and the SegmentInfo, and openingUid
                // marks which opening the entry belongs to.
                outline.Add(new CurveAndSegmentInfo(new CurveAndSegmentBase { C = c, Tag = tag }, new SegmentInfo(profileCurve, uid, tag), null,
                    profileCurve.GetAllBeams(_doc).FirstOrDefault(), openingUid));
            }
        }
    }
}
