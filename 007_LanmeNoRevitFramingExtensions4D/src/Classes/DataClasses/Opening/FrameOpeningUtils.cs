/*
 * Helpers over a frame's openings: the host's opening elements, ordering, grouping single
 * openings into the joined openings JoinedOpeningManager keeps, finding an opening by name or by
 * one of its horizontal beams, and whether an opening's header/sill frame exists or its header
 * points reach the frame's profile.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public static class FrameOpeningUtils
    {
        public static List<Element> GetFrameHostOpenings(FramingHost frameHost, bool includeShadows)
        {
            return frameHost?.GetFrameHostOpenings(includeShadows) ?? new List<Element>();
        }

        /// <summary>The openings ordered from the one farthest against direction to the one farthest along it.</summary>
        public static List<FrameOpening> SortFrameOpenings(List<FrameOpening> frameOpenings, XYZ direction)
        {
            if (frameOpenings == null)
            {
                return null;
            }

            return frameOpenings.OrderByDescending(x => x.OpeningInfo?.LocationPoint?.GetXYZ()?.DotProduct(direction) ?? 0).ToList();
        }

        /// <summary>
        /// Regroups the frame's openings by the joins persisted on the host: openings of one join
        /// become one joined opening (kept where it stood already, with its framing), ordered left to
        /// right and standing under the widest one's info and settings; the others stand alone.
        /// </summary>
        public static void RecalculateJoinedOpenings(List<FrameOpening> frameOpenings, TotalFrame frame, FramingHost frameHost, FrameDatumPlane profilePlane)
        {
            if (frameOpenings == null || frameHost == null)
            {
                return;
            }

            List<JoinedOpenig> joins = JoinedOpeningManager.GetPersisted(frameHost)?.OpeningJoins ?? new List<JoinedOpenig>();
            List<FrameOpening> existingJoined = frameOpenings.Where(x => x.IsJoinedOpening()).ToList();
            List<FrameOpening> singles = frameOpenings.SelectMany(x => x.GetSingleFrameOpenings(false)).ToList();
            XYZ leftToRight = profilePlane?.LeftToRight ?? frame?.CommonWallFrameInfo?.FrameV?.LeftToRight;

            List<FrameOpening> result = new List<FrameOpening>();
            HashSet<string> joinedUids = new HashSet<string>();
            foreach (JoinedOpenig join in joins)
            {
                List<FrameOpening> inJoin = singles.Where(x => x.OpeningInfo != null && join.JoinedOpenings.Contains(x.OpeningInfo.OpeningUID)
                                                                && !joinedUids.Contains(x.OpeningInfo.OpeningUID)).ToList();
                if (inJoin.Count < 2)
                {
                    continue;
                }

                string uid = string.Join(";", inJoin.Select(x => x.OpeningInfo.OpeningUID).OrderBy(x => x));
                FrameOpening joined = existingJoined.Find(x => x.JoinedOpening.OpeningUid == uid)
                                      ?? new FrameOpening { JoinedOpening = new JoinedFrameOpening { OpeningUid = uid } };

                joined.JoinedOpening.OpeningsInJoin = leftToRight == null ? inJoin : SortFrameOpenings(inJoin, leftToRight.Negate());
                FrameOpening widest = inJoin.OrderByDescending(x => x.OpeningInfo.Width).First();
                joined.OpeningInfo = widest.OpeningInfo;
                joined.OpeningSettings = widest.OpeningSettings;

                inJoin.ForEach(x => joinedUids.Add(x.OpeningInfo.OpeningUID));
                result.Add(joined);
            }

            result.AddRange(singles.Where(x => x.OpeningInfo == null || !joinedUids.Contains(x.OpeningInfo.OpeningUID)));

            frameOpenings.Clear();
            frameOpenings.AddRange(result);
        }

        /// <summary>The opening whose element or configuration bears the name.</summary>
        public static FrameOpening FindOpening(TotalFrame frame, string openingName)
        {
            if (frame?.FrameOpenings == null || string.IsNullOrEmpty(openingName))
            {
                return null;
            }

            List<FrameOpening> singles = frame.FrameOpenings.SelectMany(x => x.GetSingleFrameOpenings(false)).ToList();
            return singles.Find(x => x.OpeningInfo?.OpeningUID == openingName)
                   ?? singles.Find(x => x.InitialConfigurationName == openingName)
                   ?? frame.FrameOpenings.Find(x => x.IsEqualOpenings(openingName));
        }

        /// <summary>
        /// The header, top support header or sill segment holding the beam, with the kind of stud
        /// it is, among the frame's openings and the shared headers and sills of joined openings.
        /// </summary>
        public static FrameOpeningSegment FindOpeningHorizontalByBeamUid(TotalFrame frame, string beamUid, out StudType studType)
        {
            studType = StudType.INVALID;
            if (frame?.FrameOpenings == null)
            {
                return null;
            }

            foreach (FrameOpening opening in frame.FrameOpenings)
            {
                List<(FrameOpeningSegment Segment, StudType Type)> segments = new List<(FrameOpeningSegment, StudType)>();
                foreach (FrameOpening single in opening.GetSingleFrameOpenings(false))
                {
                    segments.Add((single.OpeningHeader?.TopSegment, StudType.HeaderStud));
                    segments.Add((single.TopSupportHeader?.TopSegment, StudType.TopSupportHeaderStud));
                    segments.Add((single.OpeningSill?.BottomSegment, StudType.SillStud));
                }

                if (opening.IsJoinedOpening())
                {
                    opening.JoinedOpening.HeaderPool?.SharedSegments.ForEach(x => segments.Add((x.Header?.TopSegment, StudType.HeaderStud)));
                    opening.JoinedOpening.TopSupportPool?.SharedSegments.ForEach(x => segments.Add((x.Header?.TopSegment, StudType.TopSupportHeaderStud)));
                    opening.JoinedOpening.SillPool?.SharedSegments.ForEach(x => segments.Add((x.Sill?.BottomSegment, StudType.SillStud)));
                }

                foreach (var (segment, type) in segments)
                {
                    if (segment?.ProfileCurve?.FramingBeamsMngr != null && segment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(beamUid))
                    {
                        studType = type;
                        return segment;
                    }
                }
            }

            return null;
        }

        /// <summary>The width of an opening element across the host's face.</summary>
        public static double GetWidth(Element opening, FramingHost frameHost)
        {
            if (opening == null || frameHost == null)
            {
                return 0;
            }

            return new FrameOpeningInfo(opening, new FrameDatumPlane(frameHost, HostObjectUtilities.GetHostObjectPlane(frameHost.ParentHost)), null, frameHost).Width;
        }

        public static bool DoesHeaderFrameExists(FrameOpening fOpening, FrameVectorBase fv)
        {
            return fOpening?.HeaderFrame != null && fOpening.HeaderFrame.GetAllSegments().Count > 0;
        }

        public static bool DoesSillFrameExists(FrameOpening fOpening, FrameVectorBase fv)
        {
            return fOpening?.SillFrame != null && fOpening.SillFrame.GetAllSegments().Count > 0;
        }

        /// <summary>
        /// Whether the given points, each followed along direction, all meet the frame's profile:
        /// whether a header (up) or sill (down) there has frame to rest against.
        /// </summary>
        public static bool CanPointsConnectToProfileByDirection(IProfileIntersectionProvider intersectionProvider, XYZ middle, XYZ start, XYZ end, XYZ direction)
        {
            if (intersectionProvider == null)
            {
                return false;
            }

            foreach (XYZ point in new[] { middle, start, end })
            {
                intersectionProvider.ProvideIntersection(null, point, direction, out XYZ _, out XYZ after);
                if (after == null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>Whether the opening's bottom, followed down, meets the frame's profile.</summary>
        public static bool IsFrameOpeningBottomValid(IProfileIntersectionProvider intersectionProvider, FrameOpening fOpening, FrameVectorBase fv)
        {
            Line bottom = fOpening?.OpeningInfo?.GetBottomLine(fv);
            if (bottom == null)
            {
                return false;
            }

            XYZ start = bottom.GetEndPoint(0);
            XYZ end = bottom.GetEndPoint(1);
            return CanPointsConnectToProfileByDirection(intersectionProvider, (start + end) / 2, start, end, fv.BottomToTop.Negate());
        }
    }
}
