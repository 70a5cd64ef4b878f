/*
 * Collects the stud beams a wall frame must split, with the line and join settings for each, from
 * two sources: additional horizontal elements flagged to split crossed studs, and stud splits
 * stored on the frame. GetSplitedStudsLines walks the main element of each flagged horizontal
 * group and tests each of its beam lines against the frame's studs in the frame plane. It then
 * replays the stored splits, which adds virtual perpendicular lines to the caller's profile and
 * can drop splits from the frame. Static helpers trace a beam of a split stud back to its unsplit
 * vertical segment, through serialized settings on the segments in the frame's Noggings2 list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using Autodesk.Revit.DB;

using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    /// <summary>
    /// Each instance is bound to one host, frame and plane, and GetSplitedStudsLines reads and
    /// changes that frame's state on every call.
    /// </summary>
    public class VerticalFreeNoggingsFromHorSplitter
    {
        /// <summary>
        /// Supplies the Revit document used for every beam lookup.
        /// </summary>
        private readonly FramingHost _frameHost;
        /// <summary>
        /// Frame whose horizontals, stud splits and custom joins are read, and whose split list can
        /// be shortened.
        /// </summary>
        private readonly TotalFrame _frame;
        /// <summary>
        /// Plane in which line and stud intersections are tested.
        /// </summary>
        private readonly Plane _framePlane;

        public VerticalFreeNoggingsFromHorSplitter(FramingHost frameHost, TotalFrame frame, Plane framePlane )
        {
            _framePlane = framePlane;
            _frameHost = frameHost;
            _frame = frame;
        }


        /// <summary>
        /// Returns true when any horizontal has SplitCrossedStuds set or the frame stores at least
        /// one stud split; a null frame or missing manager makes that half false through ?. and ==
        /// true.
        /// </summary>
        public static bool HasSplitingHorizontals(TotalFrame frame)
        {
            return frame?.AdditionalElementsManager?.GetAllHorizontal()
                       .Any(x => x.SplitCrossedStuds) == true ||
                   frame?.SplitsOfFrame?.StudSplits?.Splits?.Any() == true;
        }


        /// <summary>
        /// Builds split entries from flagged horizontals first, then from stored splits, and
        /// removes duplicates last; the ref profile gains virtual split lines, and stored splits
        /// whose segment no longer has a beam are removed from the frame.
        /// </summary>
        public List<ElementToSplitInfo> GetSplitedStudsLines( ref CalculatedOuterProfile calculatedProfileForSplitingStuds  )
        {
            var elementsToSplitLines = new List<ElementToSplitInfo>();
            try
            {
                // Only horizontals with SplitCrossedStuds are used, and each GroupUid group is
                // reduced to its main element, so a group is handled once however many members it
                // has.
                var horizonalsAdditionalData = _frame?.AdditionalElementsManager
                    ?.GetAllHorizontal().Where(x => x.SplitCrossedStuds).GroupBy(x => x.GroupUid)
                    .Select(AdditionalHorizontalGroupUpdater.GetMainHorizontalGroupElement).ToList();

                if (horizonalsAdditionalData!=null && horizonalsAdditionalData.Count>0)
                {
                    // Active studs are fetched once, before the loop, and only for the stud types
                    // listed in GetVerticalAdditionalStudsFroSplit.
                    var activeStuds = _frame.GetBeams(_frameHost.Document,GetVerticalAdditionalStudsFroSplit(), FrameBeamsOptions.GetVerticalStudsSplitLinesOptions());

                    foreach (AdditionalElementCreateData horizontalData in horizonalsAdditionalData  )
                    {
                        // A horizontal with no created segment has no beams to test and adds
                        // nothing.
                        if (horizontalData.CreatedSegment!=null)
                        {
                            var beamsInHorizontal = horizontalData.GetAllBeams(_frameHost.Document, true);
                            foreach (FamilyInstance horizontalBeam in beamsInHorizontal)
                            {
                                if (horizontalBeam == null)
                                    continue;

                               var insertLine = LocationUtils.GetLocationCurveLine(horizontalBeam);

                               // Join settings are looked up through the horizontal's own nogging
                               // block, mapped to this horizontal beam.
                               var settings = GetSegmentsCustomJoinItemMappedToBeam(
                                   horizontalData.NoggingSettings?.Block?.Block,
                                   horizontalData.CreatedSegment, horizontalBeam);
                               if (settings!=null)
                               {
                                   if (settings.ExtendEnds.ExtendStart==ExtendEndType.ToFace ||
                                       settings.ExtendEnds.ExtendEnd==ExtendEndType.ToFace)
                                   {
                                       // This small negative value is passed to LengthenLine for
                                       // each end whose extend type is ToFace, and 0 for the other
                                       // end, so only ToFace ends have their line changed.
                                       var tolerance = -0.0001;

                                       insertLine = insertLine.LengthenLine(
                                           settings.ExtendEnds.ExtendStart == ExtendEndType.ToFace ? (tolerance) : 0,
                                            settings.ExtendEnds.ExtendEnd == ExtendEndType.ToFace ? (tolerance) : 0);
                                   }


                               }


                                var join =
                                    horizontalData.NoggingSettings?.Block?.Block?.Definition?.Items?.FirstOrDefault(x =>
                                        x.JoinItemDefinition.Count>0);

                                // Stud segments crossed by the horizontal line are added as
                                // returned by StudUtils.
                                var studsInLine =
                                    StudUtils.GetIntersectingStudSegments(insertLine, _frame, _frameHost,
                                        _framePlane);
                                elementsToSplitLines.AddRange(studsInLine);

                                // Active studs whose location curve crosses the line on the plane
                                // are added too, but only when a segment owning that beam UID is
                                // found; the stud type comes from the out value and the gap is 0.
                                var actualStudInLine = activeStuds.FindAll(x =>
                                    CurveUtils.IsCurvesIntersectingInAnyWayOnPlane(LocationUtils.GetLocationCurveCurve(x), insertLine,
                                        _framePlane));
                                foreach (FamilyInstance studBeam in actualStudInLine)
                                {
                                    var segment =
                                        SegmentsInFameExtensions.FindAnySegmentByBeamUid(_frame, studBeam.UniqueId, out StudType studType);

                                    if (segment!=null)
                                    {
                                        var customJoinSetting = GetSegmentsCustomJoinItemMappedToBeam(segment, studBeam);
                                        elementsToSplitLines.Add(
                                            new ElementToSplitInfo(LocationUtils.GetLocationCurveLine(studBeam),segment.UID,
                                                studBeam,0, studType, customJoinSetting));
                                    }
                                }

                            }
                        }
                    }

                }

                // Stored splits are handled after the horizontals, so their entries follow in the
                // list before deduplication.
                if (_frame.SplitsOfFrame?.StudSplits?.Splits?.Any() == true)
                {
                    var studSplitter = new StudSplitter(_frame, _frameHost.Document);
                    // Runs from the last index down so RemoveAt(i) shifts only splits already
                    // visited; with three splits, removing index 2 leaves 0 and 1 at their places.
                    for (int i = _frame.SplitsOfFrame.StudSplits.Splits.Count - 1; i >= 0; i--)
                    {
                        var split = _frame.SplitsOfFrame.StudSplits.Splits[i];
                        // A split whose segment is not found is left in the list and adds nothing.
                        var splitSegment = split.GetSegmentToSplit(_frame, _frameHost.Document);

                        if (splitSegment!=null)
                        {

                            // Only the first beam of the segment is used.
                            var splittedBeam = splitSegment.GetAllBeams(_frameHost.Document).FirstOrDefault();
                            if (splittedBeam!=null)
                            {
                                var customJoinSetting = GetSegmentsCustomJoinItemMappedToBeam(splitSegment, splittedBeam);
                               var needsToRecalculateOffsetWhenCreating = split.NeedsToRecalculateOffsetWhenCreating();
                               // The split's own gap is replaced on the next line, so every stored
                               // split uses the frame-wide SplitStudGap.
                               var gap = split.SplitSettings.Gap;
                               gap = (_frame.CommonWallFrameInfo.ToolsSettings.SplitStudGap);

                                // Without recalculation, the beam line is recorded before virtual
                                // lines are generated; with recalculation, the segment and beam
                                // are fetched again afterwards and recorded then.
                                if (!needsToRecalculateOffsetWhenCreating)
                               {
                                   elementsToSplitLines.Add( new ElementToSplitInfo(LocationUtils.GetLocationCurveLine(splittedBeam),
                                       StudSplitter.GetStudSegmentUid(splitSegment), splittedBeam, gap,StudType.INVALID,customJoinSetting));
                               }

                               // Virtual perpendicular lines for this split are appended to the
                               // caller's profile for every split that has a beam, whichever
                               // branch records the entry.
                               calculatedProfileForSplitingStuds.VerticalAndOpenings.AddRange(studSplitter.GenerateVirtualPerpendicularLinesToSplitStud(splitSegment,split.SplitSettings,_framePlane,split));

                                if (needsToRecalculateOffsetWhenCreating)
                                {
                                   splitSegment = split.GetSegmentToSplit(_frame, _frameHost.Document);
                                   if (splitSegment!=null)
                                   {
                                       splittedBeam = splitSegment.GetAllBeams(_frameHost.Document).FirstOrDefault();
                                       if (splittedBeam!=null)
                                       {
                                           elementsToSplitLines.Add(new ElementToSplitInfo(LocationUtils.GetLocationCurveLine(splittedBeam),
                                               StudSplitter.GetStudSegmentUid(splitSegment), splittedBeam, gap, StudType.INVALID,customJoinSetting));
                                       }
                                   }
                                   else
                                   {
                                       // If the segment cannot be found after the virtual lines
                                       // are generated, the split is removed from the frame.
                                       _frame.SplitsOfFrame.StudSplits.Splits.RemoveAt(i);
                                   }

                                }

                            }
                            else
                            {
                                // A split whose segment has no beam is removed from the frame.
                                _frame.SplitsOfFrame.StudSplits.Splits.RemoveAt(i);
                            }
                        }

                    }
                }

                // When a segment UID occurs more than once, groups with several entries keep one
                // entry per distinct SegmentLine under LineComparer; for entries A(uid1, line L),
                // B(uid1, line L) and C(uid2), the result is A and C.
                if (elementsToSplitLines.GroupBy(x => x.SegmentUID).Any(x => x.Count()>1))
                {

                    var distinctedElementsToSplitLines = new List<ElementToSplitInfo>();
                    foreach (var groupedToSplitInfos in elementsToSplitLines.GroupBy(x => x.SegmentUID)) 
                    {
                        if (groupedToSplitInfos.Count() == 1)
                        {
                            distinctedElementsToSplitLines.AddRange(groupedToSplitInfos);
                        }
                        else
                        {
                            distinctedElementsToSplitLines.AddRange(groupedToSplitInfos
                                .DistinctByExt(x => x.SegmentLine, new LineComparer()));
                        }
                    }

                    return distinctedElementsToSplitLines;
                }
                // With no repeated UID this keeps every entry, distinct by SegmentUID, as a new
                // list.
                return elementsToSplitLines.DistinctByExt(x => x.SegmentUID).ToList();
            }
            catch (Exception)
            {
                // Any exception is rethrown unchanged to the caller.
                throw;
            }

            return elementsToSplitLines;
        }


        /// <summary>
        /// Looks up the custom connection for the beam's UID; if the beam belongs to a split stud
        /// whose original vertical is found, the frame's stud block is used instead. Returns null
        /// when no connection is found or an exception occurs.
        /// </summary>
        ItemInJoinVm GetSegmentsCustomJoinItemMappedToBeam(IProfileCurve verticalSegment, FamilyInstance otherIntersected)
        {
            try
            {
                var splitOwner =
                    CustomJoinsConfigurationFinder.GetCustomConnectionBySegmentUid(_frame, otherIntersected.UniqueId);


                var originalVertical = GetVerticalOriginalSegmentFromSplitedStudInstaceUid(_frame, _frameHost.Document,
                    otherIntersected.UniqueId);
                if (originalVertical!=null)
                {
                    splitOwner = ElementBlockUtils.GetStudBlock(_frame);
                }


                if (splitOwner!=null)
                {
                    return GetSegmentsCustomJoinItemMappedToBeam(splitOwner, verticalSegment, otherIntersected);
                }

               
            }
            catch (Exception e)
            {

            }
            return null;
        }
        /// <summary>
        /// Binds the segment's framing beams to the connection's join items and returns the item
        /// bound to the beam whose Id matches; returns null when the connection is null, nothing
        /// matches or binding throws.
        /// </summary>
        ItemInJoinVm GetSegmentsCustomJoinItemMappedToBeam(CustomConnectionBase customConnection ,IProfileCurve verticalSegment, FamilyInstance otherIntersected)
        {
            ItemInJoinVm settings = null;
            try
            {
                if (customConnection != null)
                {
                    var customBeams = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(
                        verticalSegment?.ProfileCurve.GetAllFramingBeams(), customConnection, _frameHost.Document);

                    var mappedCustomJoinSettings =
                        customBeams.Find(x => x.Item1?.Id == otherIntersected.Id);
                    if (mappedCustomJoinSettings != null)
                    {
                        // The matching tuple's Item1 is the bound beam, and Item2.Item2 holds the
                        // join item settings returned.
                        settings = mappedCustomJoinSettings.Item2.Item2;
                    }



                }
            }
            catch (Exception ex)
            {

            }

            return settings;
        }


         /// <summary>
         /// Stud types whose active beams are tested against flagged horizontals; each call builds
         /// a new list, so a caller may change it freely.
         /// </summary>
         public static List<StudType> GetVerticalAdditionalStudsFroSplit()
        {
            return new List<StudType>()
            {
                StudType.TopCrippleStud, StudType.BottomCripleStud, StudType.KingStud, StudType.TrimmerStud,
                StudType.TopTrimmerStud, StudType.BottomTrimmerStud, StudType.WallEndStud,
                StudType.VerAdditionalElementStud, StudType.RidgeStud
            };
        }

        /// <summary>
        /// Reads the original segment UID from the split segment's serialized settings; with no
        /// such setting, or a null segment, it returns null and beamIndex stays empty.
        /// </summary>
        public static VerticalFrameSegment GetVerticalOriginalSegmentFromSplitedStudSegemt(TotalFrame frame, Document doc, 
            HorizontalFrameSegment splitedStudSegment, out string beamIndex,  List<VerticalFrameSegment> allVerticalRealBeamLines = null )
        {
            
            beamIndex = string.Empty;
            VerticalFrameSegment verticalFrameSegment = null;
            if (splitedStudSegment != null)
            {
                if (splitedStudSegment.GetSerializedSetting("SplitedStudOriginalUnsplitedSegmentUID",
                        out string segmentUID))
                {
                    splitedStudSegment.GetSerializedSetting("SplitedStudOriginalUnsplitedSegmentBeamNumberInSegment",
                        out beamIndex);
                    // A blank beam number defaults to "0", so the first beam of the original
                    // segment is used.
                    if (string.IsNullOrWhiteSpace(beamIndex))
                    {
                        beamIndex = "0";
                    }

                    // The optional allVerticalRealBeamLines list is passed on unchanged to the
                    // lookup.
                    verticalFrameSegment = frame.FindVerticalSegmentBySegmentUid(doc, segmentUID,
                        true, true, beamIndex, allVerticalRealBeamLines);
                }
            }


            return verticalFrameSegment;
        }


        /// <summary>
        /// Same lookup as the overload below, with the beam index discarded.
        /// </summary>
        public static VerticalFrameSegment GetVerticalOriginalSegmentFromSplitedStudInstaceUid(TotalFrame frame, Document doc, 
            string splitedStudBeamUid )
        {
            return GetVerticalOriginalSegmentFromSplitedStudInstaceUid(frame, doc, splitedStudBeamUid, out string _);
        }


        /// <summary>
        /// Finds the Noggings2 segment that holds the beam, then resolves its original vertical;
        /// beamIndex stays empty when no segment holds the beam.
        /// </summary>
        public static VerticalFrameSegment GetVerticalOriginalSegmentFromSplitedStudInstaceUid(TotalFrame frame, Document doc, 
            string splitedStudBeamUid, out string beamIndex , List<VerticalFrameSegment> allVerticalRealBeamLines =null)
        {
            beamIndex =string.Empty;

            VerticalFrameSegment verticalFrameSegment = null;
            var splitedStudSegment =  GetSplitedBeamSegmentBySplitedBeamSplitUid(frame, splitedStudBeamUid);

            if (splitedStudSegment != null)
            {
                verticalFrameSegment = GetVerticalOriginalSegmentFromSplitedStudSegemt(frame, doc, splitedStudSegment, out  beamIndex, allVerticalRealBeamLines);
            }

            return verticalFrameSegment;
        }


        /// <summary>
        /// Returns the first segment in Noggings2 whose beam manager holds the beam UID; returns
        /// null when the frame, the manager or the list is null, or none match.
        /// </summary>
        public static HorizontalFrameSegment GetSplitedBeamSegmentBySplitedBeamSplitUid(TotalFrame frame, 
            string splitedStudBeamUid)
        {
            if (frame?.VerticalFreeNoggingManager?.Noggings2 != null)
            {
                return frame.VerticalFreeNoggingManager.Noggings2.Find(x =>
                    x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(splitedStudBeamUid));
            }

            return null;
        }


       
    }
}
