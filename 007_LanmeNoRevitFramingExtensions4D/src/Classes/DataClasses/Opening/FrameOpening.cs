/*
 * An opening (window, door or plain opening) in a frame with the framing placed around it: the
 * trimmer, king, top/bottom trimmer and cripple stud managers, header, sill, top support header
 * and the header/sill frames. A frame keeps these in TotalFrame.FrameOpenings, persisted as XML.
 * Openings side by side that share framing stand as one FrameOpening whose JoinedOpening holds
 * the single openings (OpeningsInJoin) and the shared elements; GetSingleFrameOpenings unpacks it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public partial class FrameOpening
    {
        /// <summary>
        /// Source of the opening's element id, size, location and offsets. The offset getters treat
        /// a null value as zero offsets, but GetBoxPoints reads it directly, so the box methods
        /// need it set.
        /// </summary>
        public FrameOpeningInfo OpeningInfo { get; set; }

        /// <summary>
        /// Stored by InitOpening. GetCustomKingManager reads its CustomKingType from here, so the
        /// king type follows whatever settings were last passed in.
        /// </summary>
        public DefaultOpeningFrameInfoBase OpeningSettings { get; set; }

        /// <summary>How the opening's elements give way where they meet the frame's ends.</summary>
        public OpeningInstanceSettings InstanceSettings { get; set; } = new OpeningInstanceSettings();

        /// <summary>Name of the opening configuration the opening was framed with.</summary>
        public string InitialConfigurationName { get; set; }

        /// <summary>Outline of a curtain-like opening given by its own curves; null for a hosted opening.</summary>
        public SerializableExtendedOutline OpeningOutline { get; set; }

        /// <summary>
        /// A non-null value makes this a joined opening. UID, IsEqualOpenings, GetExtensionInfo and
        /// most beam queries then go to the join instead of this object's own managers.
        /// </summary>
        public JoinedFrameOpening JoinedOpening { get; set; }

        /// <summary>
        /// InitOpening creates each manager that is null. The queries below treat a null manager as
        /// one with no studs and return zero or an empty list.
        /// </summary>
        public MainTrimmerStudManager TrimmerStudsManager { get; set; }
        public KingStudManager KingStudsManager { get; set; }
        public TopTrimmerStudManagerWithCustomBlock TopTrimmerStudsManager { get; set; }
        public BottomTrimmerStudManagerWithCustomBlock BottomTrimmerStudsManager { get; set; }
        public CrippleStudManager TopCrippleStudsManager { get; set; }
        public CrippleStudManager BottomCrippleStudsManager { get; set; }

        /// <summary>
        /// InitOpening creates only the header and sill. TopSupportHeader, HeaderFrame and
        /// SillFrame are not created in this class, so their beam getters fall back to empty lists
        /// while they are null.
        /// </summary>
        public OpeningHeader OpeningHeader { get; set; }
        public OpeningHeader TopSupportHeader { get; set; }
        public OpeningSill OpeningSill { get; set; }
        public OpeningHeaderFrame HeaderFrame { get; set; }
        public OpeningHeaderFrame SillFrame { get; set; }

        /// <summary>
        /// Used only while the opening is single. For a joined opening, GetExtensionInfo returns
        /// the join's instance instead.
        /// </summary>
        public OpeningExtensionInfo ExtensionInfo { get; set; } = new OpeningExtensionInfo();

        public bool IsJoinedOpening()
        {
            return JoinedOpening != null;
        }

        /// <summary>
        /// The single openings this one stands for: those of its join, or itself. Callers pass a
        /// flag here that changes nothing the frame keeps: the single openings come back either way.
        /// </summary>
        public List<FrameOpening> GetSingleFrameOpenings(bool includeJoined = false)
        {
            if (!IsJoinedOpening())
            {
                // A new list is returned even for a single opening, so callers can change it
                // without touching the frame.
                return new List<FrameOpening> { this };
            }

            // Copies OpeningsInJoin into a new list. A join whose list is null yields an empty
            // list, not this opening.
            return JoinedOpening.OpeningsInJoin != null ? new List<FrameOpening>(JoinedOpening.OpeningsInJoin) : new List<FrameOpening>();
        }

        /// <summary>
        /// First checks the element id, then the join id. Example: an opening with element id "A"
        /// in a join with id "J" matches both "A" and "J".
        /// </summary>
        public bool IsEqualOpenings(string openingUid)
        {
            // A null or empty id never matches, so two openings that both lack ids are not treated
            // as equal here.
            if (string.IsNullOrEmpty(openingUid))
            {
                return false;
            }

            if (OpeningInfo != null && OpeningInfo.OpeningUID == openingUid)
            {
                return true;
            }

            return IsJoinedOpening() && JoinedOpening.OpeningUid == openingUid;
        }

        /// <summary>
        /// Two joined openings compare by join id alone. Otherwise both must be single, and the
        /// other's element id must match this one's.
        /// </summary>
        public bool IsEqualOpenings(FrameOpening other)
        {
            if (other == null)
            {
                return false;
            }

            if (IsJoinedOpening() && other.IsJoinedOpening())
            {
                return JoinedOpening.OpeningUid == other.JoinedOpening.OpeningUid;
            }

            // At most one side is joined at this point. A mixed pair fails on the first operand
            // even when the element ids agree.
            return IsJoinedOpening() == other.IsJoinedOpening() && IsEqualOpenings(other.OpeningInfo?.OpeningUID);
        }

        /// <summary>
        /// Creates the stud managers, header, sill and top support header the configuration asks
        /// for, empty: the updaters fill their segments and beams.
        /// </summary>
        public void InitOpening(TotalFrame frame, DefaultOpeningFrameInfoBase openingSettings, Document doc)
        {
            // Stored before anything else because GetCustomKingManager and later updates read it.
            OpeningSettings = openingSettings;

            // Each manager is created only when missing, so calling InitOpening again keeps the
            // existing managers and their segments.
            if (TrimmerStudsManager == null)
            {
                TrimmerStudsManager = new MainTrimmerStudManager();
            }

            if (KingStudsManager == null)
            {
                KingStudsManager = new KingStudManager();
            }

            if (TopTrimmerStudsManager == null)
            {
                TopTrimmerStudsManager = new TopTrimmerStudManagerWithCustomBlock();
            }

            if (BottomTrimmerStudsManager == null)
            {
                BottomTrimmerStudsManager = new BottomTrimmerStudManagerWithCustomBlock();
            }

            if (TopCrippleStudsManager == null)
            {
                TopCrippleStudsManager = new CrippleStudManager();
            }

            if (BottomCrippleStudsManager == null)
            {
                BottomCrippleStudsManager = new CrippleStudManager();
            }

            // Cripple settings are applied on every call, to new and existing managers alike. A
            // configuration without cripple blocks passes null on.
            TopCrippleStudsManager.ApplySettings(openingSettings?.TopCrippleBlock?.Settings);
            BottomCrippleStudsManager.ApplySettings(openingSettings?.BottomCrippleBlock?.Settings);

            // Without the frame vectors, a new header or sill gets a null line.
            FrameVectors fv = frame?.CommonWallFrameInfo?.FrameV;
            if (OpeningHeader == null)
            {
                // The top line is taken only when the header is created; an existing header keeps
                // its line across calls.
                OpeningHeader = new OpeningHeader(fv == null ? null : OpeningInfo?.GetTopLine(fv));
            }

            if (OpeningSill == null)
            {
                OpeningSill = new OpeningSill(fv == null ? null : OpeningInfo?.GetBottomLine(fv));
            }

            // Copied on every call with settings, so switching configuration updates the header
            // and sill types of existing objects too. Null settings leave them as they were.
            if (openingSettings != null)
            {
                OpeningHeader.HeaderType = openingSettings.HeaderType;
                OpeningHeader.RotateBySlope = openingSettings.HeaderRotateBySlope;
                OpeningHeader.IsSkylightLike = openingSettings.HeaderIsSkylightLike;
                OpeningSill.SillType = openingSettings.SillType;
                OpeningSill.RotateBySlope = openingSettings.SillRotateBySlope;
                OpeningSill.IsSkylightLike = openingSettings.SillIsSkylightLike;
            }
        }

        /// <summary>Refreshes the opening's info from its element and the host's profile.</summary>
        public void UpdateInfo(Document doc, TotalFrame frame, HostObjectProfileInLayer hostProfile, ProfileCurveModel profileOfOpening = null)
        {
            // Without opening info nothing is refreshed, and a given profileOfOpening is not
            // stored either.
            if (OpeningInfo == null)
            {
                return;
            }

            OpeningInfo.Refresh(doc, frame, hostProfile);

            // A null argument keeps the profile the info already holds.
            if (profileOfOpening != null)
            {
                OpeningInfo.ProfileOfOpening = profileOfOpening;
            }
        }

        /// <summary>
        /// Never returns null: the instance is created on first use. For a joined opening it is the
        /// join's object, so this opening's own ExtensionInfo is left alone while it is joined.
        /// </summary>
        public OpeningExtensionInfo GetExtensionInfo()
        {
            if (IsJoinedOpening())
            {
                return JoinedOpening.ExtensionInfo ?? (JoinedOpening.ExtensionInfo = new OpeningExtensionInfo());
            }

            return ExtensionInfo ?? (ExtensionInfo = new OpeningExtensionInfo());
        }

        /// <summary>
        /// True only when the element's category is the wall rectangular opening category.
        /// </summary>
        public bool IsStandartRevitOpening(Document doc)
        {
            return GetOpeningCategory(doc) == BuiltInCategory.OST_SWallRectOpening;
        }

        /// <summary>
        /// The element is looked up by OpeningUID as a unique id. INVALID comes back when there is
        /// no info, no document, no such element, or an element without a category.
        /// </summary>
        public BuiltInCategory GetOpeningCategory(Document doc)
        {
            Element opening = OpeningInfo == null ? null : doc?.GetElement(OpeningInfo.OpeningUID);
            if (opening?.Category == null)
            {
                return BuiltInCategory.INVALID;
            }

            return opening.Category.BuiltInCategory;
        }

        public bool IsHeaderShaftLikeAndMoveVertically()
        {
            // Both flags must be set. The sill check below has the same shape.
            return OpeningHeader != null && OpeningHeader.IsSkylightLike && OpeningHeader.RotateBySlope;
        }

        public bool IsSillShaftLikeAndMoveVertically()
        {
            return OpeningSill != null && OpeningSill.IsSkylightLike && OpeningSill.RotateBySlope;
        }

        #region offsets

        public OpeningOffsets GetOffsetInfoWithRecalculations()
        {
            // With no info or offsets, a fresh OpeningOffsets supplies the side values.
            OpeningOffsets offsets = OpeningInfo?.OffsetInfo ?? new OpeningOffsets();

            // Returns a new object: left, right and OnlyOffsetCurves are copied as stored, top and
            // bottom go through the header and sill recalculation. Changing the result leaves
            // OpeningInfo untouched.
            return new OpeningOffsets
            {
                LeftOffset = offsets.LeftOffset,
                RightOffset = offsets.RightOffset,
                TopOffset = GetTopOffset(true),
                BottomOffset = GetBottomOffset(true),
                OnlyOffsetCurves = offsets.OnlyOffsetCurves
            };
        }

        /// <summary>
        /// The offset of the framing above the opening; recalculated, it is measured along the
        /// frame's vertical for a sloped (skylight-like) header.
        /// </summary>
        public double GetTopOffset(bool recalculate = false)
        {
            // A missing info or offset object gives 0.
            double offset = OpeningInfo?.OffsetInfo?.TopOffset ?? 0;

            // The header adjusts the offset only when asked and when a header exists; otherwise
            // the stored value is returned.
            if (recalculate && OpeningHeader != null)
            {
                offset = OpeningHeader.GetRecalculatedIfNeeded(offset, false);
            }

            return offset;
        }

        /// <summary>
        /// The top offset measured square to a sloped segment whose square makes the given angle
        /// with the vertical.
        /// </summary>
        public double GetTopOffset(double anglePerpendicularWithGround, bool recalculate)
        {
            // Math.Cos takes radians. Example: a recalculated offset of 0.5 at π/3 gives 0.5 × 0.5
            // = 0.25. Abs keeps the result non-negative for angles past a right angle.
            return GetTopOffset(recalculate) * System.Math.Abs(System.Math.Cos(anglePerpendicularWithGround));
        }

        public double GetBottomOffset(bool recalculate = false)
        {
            // Mirrors GetTopOffset, with the sill doing the recalculation.
            double offset = OpeningInfo?.OffsetInfo?.BottomOffset ?? 0;

            if (recalculate && OpeningSill != null)
            {
                offset = OpeningSill.GetRecalculatedIfNeeded(offset, false);
            }

            return offset;
        }

        public double GetSideOffsetForKingLeft()
        {
            // The king stands past the trimmers. Example: a left offset of 0.02 and trimmers 0.125
            // wide put the king's inner face 0.145 from the opening's left edge.
            return (OpeningInfo?.OffsetInfo?.LeftOffset ?? 0) + (TrimmerStudsManager?.GetOffsetWidth(FrameSide.Left) ?? 0);
        }

        public double GetSideOffsetForKingRight()
        {
            return (OpeningInfo?.OffsetInfo?.RightOffset ?? 0) + (TrimmerStudsManager?.GetOffsetWidth(FrameSide.Right) ?? 0);
        }

        /// <summary>
        /// Side offset of a top trimmer: the opening offset, plus the trimmers' width when the
        /// top trimmer stands beside them rather than on them.
        /// </summary>
        public double GetSideOffsetForTopTrimmerLeft(Document doc, TotalFrame frame, bool besideTrimmers = false)
        {
            // All four top/bottom, left/right variants reduce to one helper that takes the side
            // and the besideTrimmers flag.
            return GetSideOffsetForTopBottomTrimmer(FrameSide.Left, besideTrimmers);
        }

        public double GetSideOffsetForTopTrimmerRight(Document doc, TotalFrame frame, bool besideTrimmers = false)
        {
            return GetSideOffsetForTopBottomTrimmer(FrameSide.Right, besideTrimmers);
        }

        public double GetSideOffsetForBottomTrimmerLeft(Document doc, TotalFrame frame, bool besideTrimmers = false)
        {
            return GetSideOffsetForTopBottomTrimmer(FrameSide.Left, besideTrimmers);
        }

        public double GetSideOffsetForBottomTrimmerRight(Document doc, TotalFrame frame, bool besideTrimmers = false)
        {
            return GetSideOffsetForTopBottomTrimmer(FrameSide.Right, besideTrimmers);
        }

        private double GetSideOffsetForTopBottomTrimmer(FrameSide side, bool besideTrimmers)
        {
            // Example: with an offset of 0.02 and trimmers 0.125 wide, the result is 0.02 when
            // besideTrimmers is false and 0.145 when it is true.
            double offset = OpeningInfo?.OffsetInfo?.GetOffsetBySide(side) ?? 0;

            if (besideTrimmers && TrimmerStudsManager != null)
            {
                offset += TrimmerStudsManager.GetOffsetWidth(side);
            }

            return offset;
        }

        /// <summary>
        /// How far a header passes into the kings on a side: the width of the kings less their
        /// first stud. kingWidthWereTrimmersBegins gets the width of the kings' first stud, where
        /// the trimmers start. Whether the header connects to the inner king is the caller's choice.
        /// </summary>
        public double GetKingPassTrough(Document doc, FrameSide side, out double kingWidthWereTrimmersBegins, StudType headerStudType, TotalFrame frame)
        {
            // Set first so every early return leaves the out value at 0.
            kingWidthWereTrimmersBegins = 0;
            // Goes through GetCustomKingManager, which copies the configured custom king type onto
            // the manager before it is measured.
            KingStudManager manager = GetCustomKingManager(doc, frame);
            if (manager == null || !manager.HasCount(side))
            {
                return 0;
            }

            kingWidthWereTrimmersBegins = manager.GetFirstItemDimension(side);

            // The static overload checks the manager again and measures the placed kings in the
            // document.
            return GetKingPassTrough(manager, doc, side, headerStudType, frame);
        }

        public double GetKingPassTrough(Document doc, FrameSide side, StudType headerStudType, TotalFrame frame)
        {
            return GetKingPassTrough(doc, side, out double _, headerStudType, frame);
        }

        public static double GetKingPassTrough(KingStudManager manager, Document doc, FrameSide side, StudType headerStudType, TotalFrame frame)
        {
            // No manager, no kings on the side, or no document: nothing to pass through.
            if (manager == null || !manager.HasCount(side) || doc == null)
            {
                return 0;
            }

            List<FamilyInstance> kings = side == FrameSide.Left ? manager.GetLeftBeams(doc) : manager.GetRightBeams(doc);
            // The sum of the placed kings' B widths less the first item's dimension, floored at 0.
            // Example: three kings 0.125 wide with a first item of 0.125 give 0.375 − 0.125 =
            // 0.25.
            return System.Math.Max(0, kings.Sum(x => x.GetB()) - manager.GetFirstItemDimension(side));
        }

        /// <summary>The kings of this opening as configured by its custom king type.</summary>
        public KingStudManager GetCustomKingManager(Document doc, TotalFrame frame)
        {
            // Mutates the manager on every call. A null custom type leaves the manager's current
            // one in place.
            if (KingStudsManager != null && OpeningSettings?.CustomKingType != null)
            {
                KingStudsManager.CustomKingType = OpeningSettings.CustomKingType;
            }

            return KingStudsManager;
        }

        public static JoinedCrippleSettings GetCrippleData(CrippleStudManager crippleManager)
        {
            // A null manager or missing top cripple settings returns a default
            // JoinedCrippleSettings. Otherwise it is filled from the manager's top cripple
            // settings through ReflectionUtils.
            JoinedCrippleSettings settings = new JoinedCrippleSettings();
            TopCrippleSettings source = crippleManager?.GetTopCrippleSettings();
            if (source != null)
            {
                ReflectionUtils.CopyBaseClassValuesToDerivedClass(source, settings);
            }

            return settings;
        }

        #endregion

        #region state

        public bool HasTrimmers()
        {
            // Asks the manager. HasTrimmerBeams below instead looks for placed beams in the
            // document.
            return TrimmerStudsManager != null && TrimmerStudsManager.HasTrimmers();
        }

        public bool HasTrimmerBeams(Document doc)
        {
            return GetTrimerBeams(doc).Count > 0;
        }

        public bool HasTopTrimmers()
        {
            return HasTopTrimmers(FrameSide.Left) || HasTopTrimmers(FrameSide.Right);
        }

        /// <summary>
        /// Judged by the manager's counts, not by beams in the model.
        /// </summary>
        public bool HasTopTrimmers(FrameSide side)
        {
            if (TopTrimmerStudsManager == null)
            {
                return false;
            }

            return side == FrameSide.Left ? TopTrimmerStudsManager.CountLeft > 0 : TopTrimmerStudsManager.CountRight > 0;
        }

        public bool HasValidTopTrimmers()
        {
            // Besides a count on either side, the top trimmer manager must also have at least one
            // row.
            return HasTopTrimmers() && TopTrimmerStudsManager.RowCount > 0;
        }

        public bool HasSills()
        {
            return OpeningSill != null && OpeningSill.HasSillBeams();
        }

        /// <summary>
        /// Kings count here only when at least one segment of the side carries framing beams; a
        /// count alone is not enough.
        /// </summary>
        public bool HasKingBeams(FrameSide side)
        {
            if (KingStudsManager == null)
            {
                return false;
            }

            List<VerticalFrameSegment> segments = side == FrameSide.Left ? KingStudsManager.GetLeftSegments() : KingStudsManager.GetRightSegments();
            return segments != null && segments.Any(VerticalFrameSegment.HasFramingBeams);
        }

        /// <summary>Removes the kings of a side: the manager keeps no stud there.</summary>
        public void ClearKingStudsOnSide(FrameSide side)
        {
            // Only the side's count is set to zero; this method does nothing else to the manager's
            // segments or placed beams.
            if (KingStudsManager == null)
            {
                return;
            }

            if (side == FrameSide.Left)
            {
                KingStudsManager.CountLeft = 0;
            }
            else
            {
                KingStudsManager.CountRight = 0;
            }
        }

        #endregion

        #region segments

        /// <summary>
        /// Own kings on both sides first. For a joined opening, the segments of the join's left and
        /// right king managers follow.
        /// </summary>
        public List<VerticalFrameSegment> GetAllKingStudSegments()
        {
            List<VerticalFrameSegment> segments = new List<VerticalFrameSegment>();
            if (KingStudsManager != null)
            {
                segments.AddRange(KingStudsManager.LeftStuds.Segments);
                segments.AddRange(KingStudsManager.RightStuds.Segments);
            }

            if (IsJoinedOpening())
            {
                AddKingSegments(segments, JoinedOpening.LeftKingManager);
                AddKingSegments(segments, JoinedOpening.RightKingManager);
            }

            return segments;
        }

        private static void AddKingSegments(List<VerticalFrameSegment> segments, KingStudManager manager)
        {
            if (manager != null)
            {
                segments.AddRange(manager.LeftStuds.Segments);
                segments.AddRange(manager.RightStuds.Segments);
            }
        }

        /// <summary>
        /// Order: this opening's trimmer children, then the join's outermost left and right
        /// managers (when the flag is set), then each middle pair from OtherTrimmerManagers.
        /// </summary>
        public List<SingleTrimmerStudManager> GetAllTrimmerManagers(bool includeJoinedOpeningMostLeftRightTrimmerManagers = true)
        {
            List<SingleTrimmerStudManager> managers = new List<SingleTrimmerStudManager>();
            if (TrimmerStudsManager != null)
            {
                managers.AddRange(TrimmerStudsManager.Children);
            }

            if (IsJoinedOpening())
            {
                if (includeJoinedOpeningMostLeftRightTrimmerManagers)
                {
                    if (JoinedOpening.LeftTrimmerManager != null)
                    {
                        managers.AddRange(JoinedOpening.LeftTrimmerManager.Children);
                    }

                    if (JoinedOpening.RightTrimmerManager != null)
                    {
                        managers.AddRange(JoinedOpening.RightTrimmerManager.Children);
                    }
                }

                // Each middle entry has a Left and a Right manager; a null side is skipped.
                JoinedOpening.OtherTrimmerManagers?.ForEach(x =>
                {
                    if (x.Left != null)
                    {
                        managers.AddRange(x.Left.Children);
                    }

                    if (x.Right != null)
                    {
                        managers.AddRange(x.Right.Children);
                    }
                });
            }

            return managers;
        }

        public List<VerticalFrameSegment> GetAllTrimmerStudSegments(bool includeJoinedOpeningMostLeftRightTrimmerManagers = true)
        {
            // Per manager, the left segments come before the right ones.
            return GetAllTrimmerManagers(includeJoinedOpeningMostLeftRightTrimmerManagers)
                .SelectMany(x => x.LeftStuds.Segments.Concat(x.RightStuds.Segments)).ToList();
        }

        /// <summary>
        /// Each tuple holds the segment, this opening's id (the join id when joined) and the
        /// element id, so the two strings differ for a joined opening.
        /// </summary>
        public List<Tuple<VerticalFrameSegment, string, string>> GetAllKingSegmentsWithOpeningUid()
        {
            string uid = GetUid();
            return GetAllKingStudSegments().Select(x => Tuple.Create(x, uid, OpeningInfo?.OpeningUID)).ToList();
        }

        /// <summary>
        /// Unlike GetAllTrimmerManagers, the join's outermost managers are always taken here; the
        /// flag decides only on the middle ones.
        /// </summary>
        public List<Tuple<VerticalFrameSegment, string, string>> GetAllTrimmerSegmentsWithOpeningUid(bool takeJoinedMiddleTrimmer = true)
        {
            string uid = GetUid();
            List<SingleTrimmerStudManager> managers = new List<SingleTrimmerStudManager>();
            if (TrimmerStudsManager != null)
            {
                managers.AddRange(TrimmerStudsManager.Children);
            }

            if (IsJoinedOpening())
            {
                if (JoinedOpening.LeftTrimmerManager != null)
                {
                    managers.AddRange(JoinedOpening.LeftTrimmerManager.Children);
                }

                if (JoinedOpening.RightTrimmerManager != null)
                {
                    managers.AddRange(JoinedOpening.RightTrimmerManager.Children);
                }

                if (takeJoinedMiddleTrimmer)
                {
                    JoinedOpening.OtherTrimmerManagers?.ForEach(x =>
                    {
                        if (x.Left != null)
                        {
                            managers.AddRange(x.Left.Children);
                        }

                        if (x.Right != null)
                        {
                            managers.AddRange(x.Right.Children);
                        }
                    });
                }
            }

            return managers.SelectMany(x => x.LeftStuds.Segments.Concat(x.RightStuds.Segments))
                .Select(x => Tuple.Create(x, uid, OpeningInfo?.OpeningUID)).ToList();
        }

        /// <summary>
        /// Returns the same value as the UID property.
        /// </summary>
        private string GetUid()
        {
            return IsJoinedOpening() ? JoinedOpening.OpeningUid : OpeningInfo?.OpeningUID;
        }

        #endregion

        #region beams

        /// <summary>
        /// Every beam of the opening. deep adds the header and sill frames and the cripple ridges
        /// on them; includeShared adds, for a joined opening, the beams its single openings share.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc, bool deep = true, bool includeShared = true)
        {
            // A joined opening hands the whole request, flags included, to its join.
            if (IsJoinedOpening())
            {
                return JoinedOpening.GetAllBeams(doc, deep, includeShared);
            }

            List<FamilyInstance> beams = new List<FamilyInstance>();
            beams.AddRange(GetTrimerBeams(doc));
            beams.AddRange(GetKingBeams(doc));
            beams.AddRange(GetTopTrimerBeams(doc));
            beams.AddRange(GetBottomTrimerBeams(doc));
            beams.AddRange(GetTopCrippleBeams(doc));
            beams.AddRange(GetBottomCrippleBeams(doc));
            // includeShared is passed as false, so each part comes from this opening's own header,
            // sill and top support header.
            beams.AddRange(GetHeaderBeams(doc, false));
            beams.AddRange(GetSillBeams(doc, false));
            beams.AddRange(GetTopSupportHeaderBeams(doc, false));

            if (deep)
            {
                beams.AddRange(GetHeaderFrameBeams(doc));
                beams.AddRange(GetSillFrameBeams(doc));
            }

            // Drops nulls and beams listed twice (same element id), keeping the first occurrence
            // in the order gathered.
            return beams.Where(x => x != null).GroupBy(x => x.Id).Select(x => x.First()).ToList();
        }

        public List<FamilyInstance> GetTrimerBeams(Document doc)
        {
            // With no manager the result is an empty list, never null.
            return TrimmerStudsManager?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetKingBeams(Document doc)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            if (KingStudsManager != null)
            {
                beams.AddRange(KingStudsManager.GetLeftBeams(doc));
                beams.AddRange(KingStudsManager.GetRightBeams(doc));
            }

            return beams;
        }

        public List<FamilyInstance> GetTopTrimerBeams(Document doc)
        {
            return GetSegmentBeams(doc, TopTrimmerStudsManager?.GetAllSegments());
        }

        public List<FamilyInstance> GetBottomTrimerBeams(Document doc)
        {
            return GetSegmentBeams(doc, BottomTrimmerStudsManager?.GetAllSegments());
        }

        public List<FamilyInstance> GetTopCrippleBeams(Document doc)
        {
            return GetSegmentBeams(doc, TopCrippleStudsManager?.GetAllSegments());
        }

        public List<FamilyInstance> GetBottomCrippleBeams(Document doc)
        {
            return GetSegmentBeams(doc, BottomCrippleStudsManager?.GetAllSegments());
        }

        private static List<FamilyInstance> GetSegmentBeams(Document doc, IEnumerable<VerticalFrameSegment> segments)
        {
            // A null segment source, from a missing manager, gives an empty list.
            return segments == null ? new List<FamilyInstance>() : segments.SelectMany(x => x.GetAllBeams(doc)).ToList();
        }

        /// <summary>The header's beams; includeShared takes, in a joined opening, the shared headers.</summary>
        public List<FamilyInstance> GetHeaderBeams(Document doc, bool includeShared = true)
        {
            // With includeShared false, a joined opening falls back to its own OpeningHeader. The
            // sill and top support header getters below follow the same rule.
            if (IsJoinedOpening() && includeShared)
            {
                return JoinedOpening.GetHeaderBeams(doc, includeShared);
            }

            return OpeningHeader?.GetAllBeams(doc, true) ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetSillBeams(Document doc, bool includeShared = true)
        {
            if (IsJoinedOpening() && includeShared)
            {
                return JoinedOpening.GetSillBeams(doc, includeShared);
            }

            return OpeningSill?.GetAllBeams(doc, true) ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetTopSupportHeaderBeams(Document doc, bool includeShared = true)
        {
            if (IsJoinedOpening() && includeShared)
            {
                return JoinedOpening.GetTopSupportHeaderBeams(doc, includeShared);
            }

            return TopSupportHeader?.GetAllBeams(doc, true) ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetHeaderFrameBeams(Document doc)
        {
            return HeaderFrame?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetSillFrameBeams(Document doc)
        {
            return SillFrame?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetHeaderAndHeaderFrameBeams(Document doc, bool includeShared = true)
        {
            List<FamilyInstance> beams = GetHeaderBeams(doc, includeShared);
            beams.AddRange(GetHeaderFrameBeams(doc));
            return beams;
        }

        public List<FamilyInstance> GetSillAndSillFrameBeams(Document doc, bool includeShared = true)
        {
            List<FamilyInstance> beams = GetSillBeams(doc, includeShared);
            beams.AddRange(GetSillFrameBeams(doc));
            return beams;
        }

        /// <summary>
        /// The horizontal beams top trimmers and cripples are coped against: headers, top support
        /// headers, sills and their frames, and (withRidges) the frame's ridge beams.
        /// </summary>
        public List<FamilyInstance> GetBeamsForCopingTopBottomTimmerAndCripple(Document doc, bool withRidges, List<FamilyInstance> ridgeBeams)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            // Shared headers and sills are always taken here, whatever the opening's join.
            beams.AddRange(GetHeaderAndHeaderFrameBeams(doc, true));
            beams.AddRange(GetTopSupportHeaderBeams(doc, true));
            beams.AddRange(GetSillAndSillFrameBeams(doc, true));
            if (withRidges && ridgeBeams != null)
            {
                beams.AddRange(ridgeBeams);
            }

            return beams;
        }

        /// <summary>
        /// Trimmers then kings of a side, from the one nearest the opening outwards.
        /// </summary>
        public List<FamilyInstance> GetTrimmerAndKingBeamsFromInsideOfOpeningToOutside(Document doc, FrameSide side, bool includeShared = true)
        {
            // A joined opening with includeShared asks the join, which knows the order across its
            // single openings.
            if (IsJoinedOpening() && includeShared)
            {
                return JoinedOpening.GetTrimmerAndKingBeamsFromInsideOfOpeningToOutside(doc, side, includeShared);
            }

            // Trimmers come before kings; within each, the order is the manager's own for that
            // side.
            List<FamilyInstance> beams = new List<FamilyInstance>();
            if (TrimmerStudsManager != null)
            {
                beams.AddRange(side == FrameSide.Left ? TrimmerStudsManager.GetLeftBeams(doc) : TrimmerStudsManager.GetRightBeams(doc));
            }

            if (KingStudsManager != null)
            {
                beams.AddRange(side == FrameSide.Left ? KingStudsManager.GetLeftBeams(doc) : KingStudsManager.GetRightBeams(doc));
            }

            return beams;
        }

        public FamilyInstance GetMostInsideTrimmerOrKingStud(Document doc, FrameSide side, Func<FamilyInstance, bool> filter)
        {
            // Uses includeShared false, so a joined opening searches only its own managers. A null
            // filter accepts any beam; with no match the result is null.
            return GetTrimmerAndKingBeamsFromInsideOfOpeningToOutside(doc, side, false)
                .FirstOrDefault(x => x != null && (filter == null || filter(x)));
        }

        /// <summary>
        /// The width of the element standing nearest the opening on a side: its inner trimmer, or
        /// king where it has no trimmers.
        /// </summary>
        public double GetMostInsideElementsWidthAtBottom(Document doc, FrameSide side, TotalFrame frame)
        {
            FamilyInstance inside = GetMostInsideTrimmerOrKingStud(doc, side, null);
            // Returns 0 when the side has neither trimmer nor king placed.
            return inside == null ? 0 : inside.GetB();
        }

        public FamilyInstance GetMostTopSillBeam(Document doc)
        {
            return OpeningSill?.GetMostTopSillBeam(doc);
        }

        public FamilyInstance GetMostBottomHeaderBeam(Document doc)
        {
            return OpeningHeader?.GetFirstHeaderBeam(doc);
        }

        #endregion

        #region box

        /// <summary>
        /// The points at the bottom left and top right of the opening's framing box in the model:
        /// the opening's width and height around its location, widened by the trimmer and king
        /// widths on each side.
        /// </summary>
        public void GetThisBoxPointsInModel(TotalFrame frame, Document doc, XYZ direction, XYZ boxFacingDirection, XYZ bottomToTopDirection, out XYZ startPoint, out XYZ endPoint)
        {
            // Full width and height: trimmers, kings and top and bottom offsets are all counted.
            GetBoxPoints(doc, direction, bottomToTopDirection, true, true, out startPoint, out endPoint);
        }

        public OrientedXYZBox GetOpeningBox(TotalFrame frame, Document doc, XYZ direction, double boxHeight, XYZ boxFacingDirection, XYZ bottomToTopDirection,
            bool calculateRealBoxHeight, bool calculateRealBoxWidth, bool addWidthTolerance)
        {
            // The helper takes width before height, so the two flags are passed in that order.
            GetBoxPoints(doc, direction, bottomToTopDirection, calculateRealBoxWidth, calculateRealBoxHeight, out XYZ startPoint, out XYZ endPoint);

            // Adds 0.01 at each end along the direction, widening the box by 0.02 in all.
            double tolerance = addWidthTolerance ? 0.01 : 0;
            XYZ start = startPoint - direction * tolerance;
            XYZ end = endPoint + direction * tolerance;
            if (!calculateRealBoxHeight)
            {
                // Keeps the box's start but sets its top at boxHeight above the start. Example:
                // with a unit upward vector, the start at height s and the end at s + 2.1, the end
                // moves by −2.1 + 3 to s + 3 for boxHeight 3.
                end = end - bottomToTopDirection * (end - start).DotProduct(bottomToTopDirection) + bottomToTopDirection * boxHeight;
            }

            // Across the frame the box reaches well past both faces, as the boxes of studs do.
            const double across = 10.0;
            // Normalized so the reach is 10 across, however long the given facing vector is.
            XYZ thickness = boxFacingDirection.Normalize() * across;
            return new OrientedXYZBox(start + thickness, end - thickness, start - thickness, end + thickness, boxFacingDirection, direction, false);
        }

        private void GetBoxPoints(Document doc, XYZ direction, XYZ bottomToTopDirection, bool realWidth, bool realHeight, out XYZ startPoint, out XYZ endPoint)
        {
            // The location is taken as the middle of the opening's bottom: half the width goes to
            // each side, and the height runs up from it.
            XYZ location = OpeningInfo.LocationPoint.GetXYZ();
            double left = OpeningInfo.Width / 2.0;
            double right = OpeningInfo.Width / 2.0;
            double bottom = 0;
            double top = OpeningInfo.Height;

            if (realWidth)
            {
                // Example: width 3, left offset 0.02, trimmers 0.125 and kings 0.25 wide give 1.5
                // + 0.145 + 0.25 = 1.895 to the left.
                left += GetSideOffsetForKingLeft() + GetKingsWidth(doc, FrameSide.Left);
                right += GetSideOffsetForKingRight() + GetKingsWidth(doc, FrameSide.Right);
            }

            if (realHeight)
            {
                // The stored offsets are used here, without the header or sill recalculation.
                top += GetTopOffset(false);
                bottom -= GetBottomOffset(false);
            }

            // bottom is zero or negative, so with real height the start drops by the bottom offset
            // below the location.
            startPoint = location - direction * left + bottomToTopDirection * bottom;
            endPoint = location + direction * right + bottomToTopDirection * top;
        }

        /// <summary>The width the placed kings of a side take across the frame.</summary>
        private double GetKingsWidth(Document doc, FrameSide side)
        {
            // With no manager or no document, the kings take no width.
            if (KingStudsManager == null || doc == null)
            {
                return 0;
            }

            List<FamilyInstance> beams = side == FrameSide.Left ? KingStudsManager.GetLeftBeams(doc) : KingStudsManager.GetRightBeams(doc);
            // Sums the B width of every placed king on the side.
            return beams.Sum(x => x.GetB());
        }

        #endregion
    }
}
