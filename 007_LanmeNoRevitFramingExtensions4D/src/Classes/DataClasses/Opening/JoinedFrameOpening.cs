/*
 * Openings side by side framed as one (JoinedOpeningManager decides which): the single openings
 * (OpeningsInJoin, left to right), the outer trimmers and kings, the trimmers standing between two
 * openings, the shared headers, top support headers and sills (pools of segments spanning one or
 * more openings), and the top/bottom trimmers and cripples of the whole join.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Lookups for a single opening in the join go by its uid. They match it either with
    /// IsEqualOpenings against OpeningsInJoin or by finding it in a shared segment's SharedBetween
    /// list. Beam collections walk the stored managers and pools, and no placement happens here.
    /// </summary>
    public class JoinedFrameOpening
    {
        public string OpeningUid { get; set; }

        /// <summary>The single openings of the join, ordered from left to right.</summary>
        public List<FrameOpening> OpeningsInJoin { get; set; } = new List<FrameOpening>();

        /// <summary>Set when the joined opening follows a linked wall's openings.</summary>
        public bool UpdateOpeningByWallLink { get; set; }

        public JoinedOpeningInBetweens InBetweens { get; set; }

        public MainTrimmerStudManager LeftTrimmerManager { get; set; }
        public MainTrimmerStudManager RightTrimmerManager { get; set; }
        public KingStudManagerWithCustomBlock LeftKingManager { get; set; }
        public KingStudManagerWithCustomBlock RightKingManager { get; set; }
        /// <summary>
        /// Entry i sits in the gap between opening i and opening i+1. Its Left manager serves as
        /// the right side of opening i, and its Right manager as the left side of opening i+1. So a
        /// join of n openings is read as having n-1 entries.
        /// </summary>
        public List<InBetweenTrimmers> OtherTrimmerManagers { get; set; } = new List<InBetweenTrimmers>();

        public List<TopTrimmerStudManagerWithCustomBlock> TopTrimmerManagers { get; set; } = new List<TopTrimmerStudManagerWithCustomBlock>();
        public List<BottomTrimmerStudManagerWithCustomBlock> BottomTrimmerManagers { get; set; } = new List<BottomTrimmerStudManagerWithCustomBlock>();
        public List<CrippleStudManager> TopCrippleManagers { get; set; } = new List<CrippleStudManager>();
        public List<CrippleStudManager> BottomCrippleManagers { get; set; } = new List<CrippleStudManager>();

        /// <summary>
        /// Each pool entry pairs a shared segment with its header or sill. The by-opening lookups
        /// below return the first entry whose SharedBetween lists the uid, so a header spanning
        /// several openings is returned for each of them.
        /// </summary>
        public SharedHeaders HeaderPool { get; set; }
        public SharedHeadersSimple TopSupportPool { get; set; }
        public SharedSills SillPool { get; set; }

        public OpeningExtensionInfo ExtensionInfo { get; set; } = new OpeningExtensionInfo();

        public FrameOpening FindFrameOpening(string openingUid)
        {
            // Returns null when OpeningsInJoin is null or no opening matches the uid.
            return OpeningsInJoin?.Find(x => x.IsEqualOpenings(openingUid));
        }

        /// <summary>The widest of the given single openings.</summary>
        public FrameOpening FindBiggestOpening(IEnumerable<string> openingUids)
        {
            // Uids with no matching opening are dropped. OrderByDescending is stable, so among
            // openings of equal width the first one named in openingUids wins. The result is null
            // when none of the uids is found.
            return openingUids.Select(FindFrameOpening).Where(x => x != null)
                .OrderByDescending(x => x.OpeningInfo.Width).FirstOrDefault();
        }

        public FrameOpening GetMostLeftOpening()
        {
            // Relies on OpeningsInJoin being ordered left to right. Unlike FindFrameOpening, this
            // needs OpeningsInJoin to be non-null.
            return OpeningsInJoin.FirstOrDefault();
        }

        public FrameOpening GetMostRightOpening()
        {
            return OpeningsInJoin.LastOrDefault();
        }

        public SharedSegmentAndHeader GetHeaderByOpening(string openingUid)
        {
            // Returns null when there is no header pool or no entry lists the uid.
            return HeaderPool?.SharedSegments.Find(x => x.SharedSegment?.SharedSegment?.SharedBetween?.Contains(openingUid) == true);
        }

        public SharedSegmentAndSill GetSillByOpening(string openingUid)
        {
            return SillPool?.SharedSegments.Find(x => x.SharedSegment?.SharedSegment?.SharedBetween?.Contains(openingUid) == true);
        }

        #region settings

        /// <summary>The settings of the widest opening a shared header spans.</summary>
        public DefaultOpeningFrameInfoBase GetHeaderConfiguration(SharedOpeningSegmentWithInBetweens header, TotalFrame frame, FramingHost frameHost)
        {
            // When none of the header's uids matches an opening, this falls back to the leftmost
            // opening's settings. It returns null only if both lookups fail.
            return FindBiggestOpening(header.SharedSegment.SharedBetween)?.OpeningSettings ?? GetMostLeftOpening()?.OpeningSettings;
        }

        /// <summary>The outer kings take the king join of the outermost opening on their side.</summary>
        public CustomKingType GetKingSettings(FrameSide side, TotalFrame frame, FramingHost frameHost)
        {
            // Outer kings are configured by a single opening, not by the join's own settings. Left
            // uses the leftmost opening, and any other side uses the rightmost.
            return GetOutermostOpening(side)?.OpeningSettings?.CustomKingType;
        }

        /// <summary>The outer trimmers take the trimmer join of the outermost opening on their side.</summary>
        public CustomTrimmerType GetTrimmerSettings(FrameSide side, TotalFrame frame, FramingHost frameHost)
        {
            return GetOutermostOpening(side)?.OpeningSettings?.CustomTrimmerType;
        }

        private FrameOpening GetOutermostOpening(FrameSide side)
        {
            // Any FrameSide other than Left is treated as the right side.
            return side == FrameSide.Left ? GetMostLeftOpening() : GetMostRightOpening();
        }

        #endregion

        #region trimmers and kings

        public KingStudManagerWithCustomBlock GetMostLeftKingManager(Document doc, TotalFrame frame)
        {
            // Returns the stored manager as is, which stays null until the outer kings have been
            // built.
            return LeftKingManager;
        }

        public KingStudManagerWithCustomBlock GetMostRightKingManager(Document doc, TotalFrame frame)
        {
            return RightKingManager;
        }

        /// <summary>
        /// The outer kings, or, before they were placed, kings made from the outermost opening's
        /// custom king type.
        /// </summary>
        public KingStudManager GetMostLeftKingManagerWhenKingsMightNotExist(Document doc, TotalFrame frame, FramingHost frameHost)
        {
            // The cast to the base type lets ?? combine the stored manager with the one
            // GetCustomKingManager builds. The fallback is only reached when LeftKingManager is
            // null.
            return (KingStudManager)LeftKingManager ?? GetMostLeftOpening()?.GetCustomKingManager(doc, frame);
        }

        public KingStudManager GetMostRightKingManagerWhenKingsMightNotExist(Document doc, TotalFrame frame, FramingHost frameHost)
        {
            return (KingStudManager)RightKingManager ?? GetMostRightOpening()?.GetCustomKingManager(doc, frame);
        }

        /// <summary>
        /// The trimmers and kings on each side of the single opening at openingIndex: the outer ones
        /// for the first and last opening, the in-between trimmers otherwise.
        /// </summary>
        public OpeningInJoinSideTrimmersKings GetLeftRightTrimmersOrKingsOfSingleOpening(int openingIndex, FramingHost frameHost, Document doc, TotalFrame frame)
        {
            OpeningInJoinSideTrimmersKings result = new OpeningInJoinSideTrimmersKings();
            // An index outside the list, including -1 from a failed FindIndex, yields a result
            // with every side left null.
            if (openingIndex < 0 || OpeningsInJoin == null || openingIndex >= OpeningsInJoin.Count)
            {
                return result;
            }

            // The first opening is bounded on the left by the outer main trimmers and kings. A
            // one-opening join is both first and last, so it gets the outer managers on both
            // sides.
            if (openingIndex == 0)
            {
                result.LeftMainTrimmerStudsManager = LeftTrimmerManager;
                result.LeftKingManager = LeftKingManager;
            }
            else if (OtherTrimmerManagers != null && openingIndex - 1 < OtherTrimmerManagers.Count)
            {
                result.LeftTrimmerManager = OtherTrimmerManagers[openingIndex - 1].Right;
            }

            // For the last opening, the right side comes from the outer right trimmers and kings.
            // Any other opening falls through to the gap on its right.
            if (openingIndex == OpeningsInJoin.Count - 1)
            {
                result.RightMainTrimmerStudsManager = RightTrimmerManager;
                result.RightKingManager = RightKingManager;
            }
            else if (OtherTrimmerManagers != null && openingIndex < OtherTrimmerManagers.Count)
            {
                // Entry index is the gap to the right of this opening, and its Left manager faces
                // this opening.
                result.RightTrimmerManager = OtherTrimmerManagers[openingIndex].Left;
            }

            return result;
        }

        /// <summary>
        /// The width of the framing beside a single opening on a side: its trimmers, and the outer
        /// kings for the outermost openings.
        /// </summary>
        public double GetOpeningSideWidth(string openingUid, Document doc, FrameSide side, TotalFrame frame)
        {
            // An unknown uid gives index -1 and so a width of 0. The frameHost argument is passed
            // as null.
            int index = OpeningsInJoin.FindIndex(x => x.IsEqualOpenings(openingUid));
            OpeningInJoinSideTrimmersKings sides = GetLeftRightTrimmersOrKingsOfSingleOpening(index, null, doc, frame);

            // At most one of the main or in-between trimmer managers is set on a side, so the sum
            // is the trimmer offset width plus, for outermost openings, the GetB total of the king
            // beams. Example: a first opening with a left trimmer offset of 0.25 and two king
            // beams of GetB 0.125 gives 0.5 on its left. A middle opening gets only its in-between
            // trimmers' width.
            double width = 0;
            if (side == FrameSide.Left)
            {
                width += sides.LeftMainTrimmerStudsManager?.GetOffsetWidth(FrameSide.Left) ?? 0;
                width += sides.LeftTrimmerManager?.GetOffsetWidth(FrameSide.Left) ?? 0;
                width += sides.LeftKingManager?.GetLeftBeams(doc).Sum(x => x.GetB()) ?? 0;
            }
            else
            {
                width += sides.RightMainTrimmerStudsManager?.GetOffsetWidth(FrameSide.Right) ?? 0;
                width += sides.RightTrimmerManager?.GetOffsetWidth(FrameSide.Right) ?? 0;
                width += sides.RightKingManager?.GetRightBeams(doc).Sum(x => x.GetB()) ?? 0;
            }

            return width;
        }

        #endregion

        #region segments

        /// <summary>
        /// The segment getters below return an empty list when their manager list is null. The
        /// segments come out in the order of the managers.
        /// </summary>
        public List<VerticalFrameSegment> GetAllTopTrimmerLeftSegments()
        {
            return TopTrimmerManagers?.SelectMany(x => x.GetLeftSegments()).ToList() ?? new List<VerticalFrameSegment>();
        }

        public List<VerticalFrameSegment> GetAllTopTrimmerRightSegments()
        {
            return TopTrimmerManagers?.SelectMany(x => x.GetRightSegments()).ToList() ?? new List<VerticalFrameSegment>();
        }

        public List<VerticalFrameSegment> GetAllTopTrimmerSegments()
        {
            return TopTrimmerManagers?.SelectMany(x => x.GetAllSegments()).ToList() ?? new List<VerticalFrameSegment>();
        }

        public List<VerticalFrameSegment> GetAllBottomTrimmerLeftSegments()
        {
            return BottomTrimmerManagers?.SelectMany(x => x.GetLeftSegments()).ToList() ?? new List<VerticalFrameSegment>();
        }

        public List<VerticalFrameSegment> GetAllBottomTrimmerRightSegments()
        {
            return BottomTrimmerManagers?.SelectMany(x => x.GetRightSegments()).ToList() ?? new List<VerticalFrameSegment>();
        }

        public List<VerticalFrameSegment> GetAllBottomTrimmerSegments()
        {
            return BottomTrimmerManagers?.SelectMany(x => x.GetAllSegments()).ToList() ?? new List<VerticalFrameSegment>();
        }

        public List<VerticalFrameSegment> GetAllTopCrippleSegments()
        {
            return TopCrippleManagers?.SelectMany(x => x.GetAllSegments()).ToList() ?? new List<VerticalFrameSegment>();
        }

        public List<VerticalFrameSegment> GetAllBottomCrippleSegments()
        {
            return BottomCrippleManagers?.SelectMany(x => x.GetAllSegments()).ToList() ?? new List<VerticalFrameSegment>();
        }

        #endregion

        #region beams

        public List<FamilyInstance> GetTopCrippleBeams(Document doc)
        {
            return GetAllTopCrippleSegments().SelectMany(x => x.GetAllBeams(doc)).ToList();
        }

        public List<FamilyInstance> GetBottomCrippleBeams(Document doc)
        {
            return GetAllBottomCrippleSegments().SelectMany(x => x.GetAllBeams(doc)).ToList();
        }

        /// <summary>
        /// Gathers the join's own framing first: outer and in-between trimmers, outer kings,
        /// top/bottom trimmers and cripples. includeShared adds the beams of the header, top
        /// support and sill pools. deep adds each single opening's own beams, called with the flags
        /// true and false.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc, bool deep = true, bool includeShared = true)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            beams.AddRange(LeftTrimmerManager?.GetAllBeams(doc) ?? new List<FamilyInstance>());
            beams.AddRange(RightTrimmerManager?.GetAllBeams(doc) ?? new List<FamilyInstance>());
            OtherTrimmerManagers?.ForEach(x => beams.AddRange(x.GetAllBeams(doc)));
            beams.AddRange(GetKingBeams(LeftKingManager, doc));
            beams.AddRange(GetKingBeams(RightKingManager, doc));
            beams.AddRange(GetAllTopTrimmerSegments().SelectMany(x => x.GetAllBeams(doc)));
            beams.AddRange(GetAllBottomTrimmerSegments().SelectMany(x => x.GetAllBeams(doc)));
            beams.AddRange(GetTopCrippleBeams(doc));
            beams.AddRange(GetBottomCrippleBeams(doc));

            if (includeShared)
            {
                beams.AddRange(GetHeaderBeams(doc, true));
                beams.AddRange(GetTopSupportHeaderBeams(doc, true));
                beams.AddRange(GetSillBeams(doc, true));
            }

            if (deep)
            {
                OpeningsInJoin?.ForEach(x => beams.AddRange(x.GetAllBeams(doc, true, false)));
            }

            // Null entries are removed. Beams are deduplicated by element id, keeping the first
            // occurrence, so a beam reached through more than one member is returned once.
            return beams.Where(x => x != null).GroupBy(x => x.Id).Select(x => x.First()).ToList();
        }

        /// <summary>
        /// Collects both the left and the right beams of a king manager, or returns an empty list
        /// for a null manager.
        /// </summary>
        private static List<FamilyInstance> GetKingBeams(KingStudManager manager, Document doc)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            if (manager != null)
            {
                beams.AddRange(manager.GetLeftBeams(doc));
                beams.AddRange(manager.GetRightBeams(doc));
            }

            return beams;
        }

        public List<FamilyInstance> GetHeaderBeams(Document doc, bool includeShared = true)
        {
            // Takes the header beams of every pool entry. The result is empty when the pool is
            // null.
            return HeaderPool?.SharedSegments.SelectMany(x => x.Header.GetAllBeams(doc, true)).ToList() ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetTopSupportHeaderBeams(Document doc, bool includeShared = true)
        {
            return TopSupportPool?.SharedSegments.SelectMany(x => x.Header.GetAllBeams(doc, true)).ToList() ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetSillBeams(Document doc, bool includeShared = true)
        {
            return SillPool?.SharedSegments.SelectMany(x => x.Sill.GetAllBeams(doc, true)).ToList() ?? new List<FamilyInstance>();
        }

        /// <summary>The outer trimmers then the outer kings of a side, from the opening outwards.</summary>
        public List<FamilyInstance> GetTrimmerAndKingBeamsFromInsideOfOpeningToOutside(Document doc, FrameSide side, bool includeShared = true)
        {
            // Non-Left sides use the right managers and their right-hand beams. The order is
            // trimmers first, then kings, which keeps the inside-to-outside order the caller
            // relies on. A missing manager simply contributes nothing.
            List<FamilyInstance> beams = new List<FamilyInstance>();
            MainTrimmerStudManager trimmers = side == FrameSide.Left ? LeftTrimmerManager : RightTrimmerManager;
            KingStudManager kings = side == FrameSide.Left ? LeftKingManager : RightKingManager;

            if (trimmers != null)
            {
                beams.AddRange(side == FrameSide.Left ? trimmers.GetLeftBeams(doc) : trimmers.GetRightBeams(doc));
            }

            if (kings != null)
            {
                beams.AddRange(side == FrameSide.Left ? kings.GetLeftBeams(doc) : kings.GetRightBeams(doc));
            }

            return beams;
        }

        #endregion
    }
}
