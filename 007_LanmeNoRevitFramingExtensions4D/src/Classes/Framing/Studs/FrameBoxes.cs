/*
 * Collects the oriented boxes that stud lines must respect for one wall frame: openings, wall
 * ends, T-junctions and their gaps, ridges, and boxes built around elements. GetBoxes fills an
 * instance whose ProtectionBoxes is the union of openings, gap T-joins, wall ends and ridges. The
 * static helpers return narrower sets, each calling OrientedXyzBoxUtils.GetOpeningBoxes with its
 * own flag combination. Wall end and T-join boxes are gathered only when the frame host's parent
 * host is a Wall; otherwise those lists stay empty. Several builders swallow exceptions and return
 * whatever was collected up to the failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public partial class FrameBoxes
    {
        /// <summary>
        /// Every list starts empty, so a consumer of a partly built instance sees empty lists
        /// rather than null, unless a setter assigns null.
        /// </summary>
        public List<OrientedBoundingBoxFromElements> OpeningBoxesFromElements { get; set; } = new List<OrientedBoundingBoxFromElements>();
        public List<OrientedXYZBox> TJoinBoxes { get; set; } = new List<OrientedXYZBox>();
        public List<OrientedXYZBox> TJoinBoxesFromGaps { get; set; } = new List<OrientedXYZBox>();
        public List<OrientedXYZBox> WallEndBoxes { get; set; } = new List<OrientedXYZBox>();
        public List<OrientedXYZBox> ProtectionBoxes { get; set; } = new List<OrientedXYZBox>();
        public List<OrientedXYZBox> OpeningBoxes { get; set; } = new List<OrientedXYZBox>();

        public static FrameBoxes GetBoxes(WallFramingManager frameManager)
        {
            var frameBoxes = new FrameBoxes();
            // Any exception stops the remaining steps but still returns the instance. For example,
            // a failure in GetWallEndBoxes leaves ProtectionBoxes with the opening boxes only, and
            // no ridges or element boxes.
            try
            {
                frameBoxes.OpeningBoxes = LanmeNo.Revit.FramingExtensions4D.Classes.Bounding.OrientedXyzBoxUtils.GetOpeningBoxes(frameManager.Frame,
                 frameManager.FrameHost.Document, false, true, false, true);
                frameBoxes.ProtectionBoxes.AddRange(frameBoxes.OpeningBoxes);
                // Ridge boxes are computed here but appended only after the wall-dependent boxes.
                // This gives ProtectionBoxes the order openings, gap T-joins, wall ends, ridges.
                List<OrientedXYZBox> ridgeBoxes = LanmeNo.Revit.FramingExtensions4D.Classes.Bounding.OrientedXyzBoxUtils.GetRidgeBoxes(frameManager.FrameHost.Document,
                    frameManager.Frame.TopProfileNodes, frameManager.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), frameManager.FrameHost.Fv.Normal, frameManager.FrameHost);
                if (frameManager.FrameHost.ParentHost is Wall)
                {
                    Wall wall = frameManager.FrameHost.ParentHost as Wall;
                    frameBoxes.WallEndBoxes = LanmeNo.Revit.FramingExtensions4D.Classes.Bounding.OrientedXyzBoxUtils.GetWallEndBoxes(frameManager.FrameHost.Document, wall,
                            frameManager.Frame.SideSegments, frameManager.Frame, frameManager.FrameHostProfile);
                    frameBoxes.TJoinBoxes = LanmeNo.Revit.FramingExtensions4D.Classes.Bounding.OrientedXyzBoxUtils.GetTJoinBoxes(frameManager.FrameHost.Document, wall, frameManager.Frame.TJoinsManger, frameManager.Frame,
                        frameManager.CurrentLayerWidth);
                    // Only T-join boxes flagged IsGap become protection; the full list stays in
                    // TJoinBoxes for GetBoxesForRidgeCreation.
                    frameBoxes.TJoinBoxesFromGaps = frameBoxes.TJoinBoxes.FindAll(x => x.IsGap);
                    frameBoxes.ProtectionBoxes.AddRange(frameBoxes.TJoinBoxesFromGaps);
                    frameBoxes.ProtectionBoxes.AddRange(frameBoxes.WallEndBoxes);
                }
                frameBoxes.ProtectionBoxes.AddRange(ridgeBoxes);
                frameBoxes.OpeningBoxesFromElements = GetOpeningBoxesFromElements(frameManager);
            }
            catch { }
            return frameBoxes;
        }
        /// <summary>
        /// For middle view stud
        /// </summary>
        /// <param name="frameManager">Frame manager</param>
        public void AddMiddleStudBoxes(WallFramingManager frameManager)
        {
            // The null-conditional chain makes a missing manager, frame, middle stud manager or
            // segment a silent no-op.
            if (frameManager?.Frame?.MiddleStudManager?.Segment != null)
            {
                var beams = frameManager.Frame.MiddleStudManager.Segment.GetAllBeams(frameManager.FrameHost.Document);
                if (beams.Any())
                {
                    var frameV = frameManager.Frame.CommonWallFrameInfo.FrameV;
                    // One box in the frame's normal, left-to-right and bottom-to-top axes is grown
                    // to enclose all beams together, so several beams yield a single entry rather
                    // than one each.
                    var frameProfileBox = new OrientedBoundingBoxFromElements(frameV.Normal, frameV.LeftToRight, frameV.BottomToTop);
                    frameProfileBox.Add(beams, true);
                    // The list is recreated here because its public setter can leave it null.
                    OpeningBoxesFromElements ??= new List<OrientedBoundingBoxFromElements>();

                    OpeningBoxesFromElements.Add(frameProfileBox);
                }
            }
        }

        public List<OrientedXYZBox> GetBoxesForRidgeCreation()
        {
            // Returns a new list, so adding to it never changes the stored lists. T-joins go in
            // whole, gap and non-gap alike, and ridge boxes are not included.
            var ret = new List<OrientedXYZBox>(OpeningBoxes);
            ret.AddRange(WallEndBoxes);
            ret.AddRange(TJoinBoxes);
            return ret;
        }

        public static FrameBoxes GetBoxesForStudCreationBoxes(WallFramingManager frameManager,
            List<OrientedXYZBox> tJoinBoxesFromGaps)
        {
            // Only the gap T-joins and element boxes are filled; the other lists of this instance
            // stay empty. The passed list is stored as is, not copied.
            var frameBoxes = new FrameBoxes();
            try
            {
                frameBoxes.TJoinBoxesFromGaps = tJoinBoxesFromGaps;
                frameBoxes.OpeningBoxesFromElements = GetOpeningBoxesFromElements(frameManager);
            }
            catch { }
            return frameBoxes;
        }

        public static List<OrientedBoundingBoxFromElements> GetOpeningBoxesFromElements(WallFramingManager frameManager)
        {
            return LanmeNo.Revit.FramingExtensions4D.Classes.Bounding.OrientedXyzBoxUtils.GetBoxesFromElements(frameManager.Frame,
             frameManager.FrameHost.Document, frameManager.FrameHostProfile.GetCurrentLayerWidth(), false, false);
        }

        public static List<OrientedXYZBox> GetOpeningBoxesNoHeightWidth(WallFramingManager frameManager)
        {
            // Uses no width tolerance and discards the T-join boxes, unlike the two-argument
            // overload, whose default adds the tolerance.
            return GetOpeningBoxesNoHeightWidth(frameManager, out _, false);
        }

        public static List<OrientedXYZBox> GetOpeningBoxesNoHeightWidth(WallFramingManager frameManager,
            out List<OrientedXYZBox> tJoinBoxes, bool addWidthTolerance = true)
        {
            // The result is opening boxes plus gap T-joins. The caller also receives all T-join
            // boxes, gap or not, through tJoinBoxes.
            var openingBoxes = LanmeNo.Revit.FramingExtensions4D.Classes.Bounding.OrientedXyzBoxUtils.GetOpeningBoxes(frameManager.Frame,
                                                                         frameManager.FrameHost.Document, false, false, true, addWidthTolerance);
            tJoinBoxes = GetTJoinBoxes(frameManager);
            openingBoxes.AddRange(tJoinBoxes.FindAll(x => x.IsGap));
            return openingBoxes;
        }

        public static List<OrientedXYZBox> GetTJoinBoxes(WallFramingManager frameManager)
        {
            var tJoinBoxes = new List<OrientedXYZBox>();
            // Non-wall hosts get an empty list, never null.
            if (frameManager.FrameHost.ParentHost is Wall)
            {
                tJoinBoxes = LanmeNo.Revit.FramingExtensions4D.Classes.Bounding.OrientedXyzBoxUtils.GetTJoinBoxes(frameManager.FrameHost.Document, 
                    frameManager.FrameHost.ParentHost as Wall, frameManager.Frame.TJoinsManger, frameManager.Frame,
                        frameManager.CurrentLayerWidth);
            }
            return tJoinBoxes;
        }
        public static List<OrientedXYZBox> GetRealOpeningBoxes(WallFramingManager frameManager)
        {
            return LanmeNo.Revit.FramingExtensions4D.Classes.Bounding.OrientedXyzBoxUtils.GetOpeningBoxes(frameManager.Frame, frameManager.FrameHost.Document, false, true, true, false);
        }

        public static List<OrientedXYZBox> GetRealOpeningBoxesForFrameEndsDeletion(WallFramingManager frameManager)
        {
            // The predicate accepts a null opening or one whose frame end intersection resolve
            // type is DeleteFrameEnd, and rejects every other setting.
            Predicate<FrameOpening> checkOpeningInstanceSettings = (FrameOpening fOpening) =>
                                                                            fOpening == null ? true :
             fOpening.InstanceSettings.FrameEndIntersectionResolveType == OpeningFrameEndIntersectsResolveType.DeleteFrameEnd;

            return LanmeNo.Revit.FramingExtensions4D.Classes.Bounding.OrientedXyzBoxUtils.GetOpeningBoxes(frameManager.Frame, frameManager.FrameHost.Document,
                                                                         false, true, true, false, checkOpeningInstanceSettings);
        }

        public static List<OrientedXYZBox> GetOpeningBoxesRealHeight(WallFramingManager frameManager)
        {
            return GetOpeningBoxesRealHeight(frameManager, GetTJoinBoxes(frameManager), out _);
        }
        /// <summary>
        /// For middle stud
        /// </summary>
        /// <param name="frameManager">Frame manager</param>
        /// <param name="reupdateSide"></param>
        /// <returns>List of oriented boxes</returns>
        public static List<OrientedXYZBox> GetOpeningBoxesRealHeight(WallFramingManager frameManager, out bool reupdateSide)
        {
            return GetOpeningBoxesRealHeight(frameManager, GetTJoinBoxes(frameManager), out reupdateSide);
        }

        /// <summary>
        /// The list stays empty and reupdateSide stays false unless some nogging manager returned
        /// for the frame is non-null and has InsertNoggings set. Only then are real-height opening
        /// boxes and gap T-joins returned and reupdateSide set to true.
        /// </summary>
        public static List<OrientedXYZBox> GetOpeningBoxesRealHeight(WallFramingManager frameManager, List<OrientedXYZBox> tJoinBoxes, out bool reupdateSide)
        {
            var openingBoxes = new List<OrientedXYZBox>();
            reupdateSide = false;
            if (frameManager.Frame.GetNoggingManagers(true, true, true, false).Any(nm => nm != null && nm.Settings.Settings.InsertNoggings))
            {
                reupdateSide = true;
                openingBoxes = LanmeNo.Revit.FramingExtensions4D.Classes.Bounding.OrientedXyzBoxUtils.GetOpeningBoxes(frameManager.Frame,
                                                     frameManager.FrameHost.Document, true, false, true, true);
                openingBoxes.AddRange(tJoinBoxes.FindAll(x => x.IsGap));
            }
            return openingBoxes;
        }

        /// <summary>
        /// Has a side effect on frameManager.ProtectionBounds. It receives the frame-end deletion
        /// boxes, the separate king and trimmer boxes of openings resolved by deleting their
        /// elements, and the ridge set, then the vertical block boxes. Only the real opening boxes
        /// are returned.
        /// </summary>
        public static List<OrientedXYZBox> GetRealOpeningBoxesAndSetProtectionBounds(WallFramingManager frameManager)
        {
            var openingBoxes = GetRealOpeningBoxes(frameManager);
            frameManager.ProtectionBounds.SetOpeningElementBoxes(GetRealOpeningBoxesForFrameEndsDeletion(frameManager),
              GetSeparateOpeningElementsProtectionBoxes(frameManager), GetSeparateOpeningElementsProtectionBoxesForRidge(frameManager));
            frameManager.ProtectionBounds.SetVerticalBlockBoxes(frameManager.Frame, frameManager.FrameHost.Document);

            return openingBoxes;
        }

        /// <summary>
        /// Keeps king and trimmer boxes only for openings whose resolve type is
        /// DeleteOpeningElements. An exception part way through keeps the boxes from earlier
        /// openings.
        /// </summary>
        private static List<OrientedBoundingBoxFromElements> GetSeparateOpeningElementsProtectionBoxes(WallFramingManager frameManager)
        {
            var openingProtectionBoxesWithTolerance = new List<OrientedBoundingBoxFromElements>();
            try
            {
                foreach (var opening in frameManager.Frame.FrameOpenings)
                {
                    if (opening.InstanceSettings.FrameEndIntersectionResolveType == OpeningFrameEndIntersectsResolveType.DeleteOpeningElements)
                    {
                        openingProtectionBoxesWithTolerance.AddRange(LanmeNo.Revit.FramingExtensions4D.Classes.Bounding.OrientedXyzBoxUtils.
                        GetOpeningKingAndTrimmerSeparateBoxes(opening, frameManager.FrameHost.Document, frameManager.Frame.CommonWallFrameInfo.FrameV.Normal,
                        frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop));
                    }
                }
            }
            catch { }
            return openingProtectionBoxesWithTolerance;
        }
        /// <summary>
        /// Unlike the method above, every opening contributes, and each adds its top and bottom
        /// trimmer boxes after its king and trimmer boxes.
        /// </summary>
        private static List<OrientedBoundingBoxFromElements> GetSeparateOpeningElementsProtectionBoxesForRidge(WallFramingManager frameManager)
        {
            var openingProtectionBoxesWithTolerance = new List<OrientedBoundingBoxFromElements>();
            try
            {
                foreach (var opening in frameManager.Frame.FrameOpenings)
                {
                    openingProtectionBoxesWithTolerance.AddRange(LanmeNo.Revit.FramingExtensions4D.Classes.Bounding.OrientedXyzBoxUtils.
                        GetOpeningKingAndTrimmerSeparateBoxes(opening, frameManager.FrameHost.Document, frameManager.Frame.CommonWallFrameInfo.FrameV.Normal,
                        frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop));

                    openingProtectionBoxesWithTolerance.AddRange(LanmeNo.Revit.FramingExtensions4D.Classes.Bounding.OrientedXyzBoxUtils.
                        GetOpeningTopBottomTrimmersSeparateBoxes(opening, frameManager.FrameHost.Document, frameManager.Frame.CommonWallFrameInfo.FrameV.Normal,
                        frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop));
                }
            }
            catch { }
            return openingProtectionBoxesWithTolerance;
        }
        /// <summary>
        /// Copies realOpeningBoxes into a new list before adding wall ends, so the passed list is
        /// never changed.
        /// </summary>
        public static List<OrientedXYZBox> GetOpeningBoxes(WallFramingManager frameManager, List<OrientedXYZBox> realOpeningBoxes)
        {
            var boxes = new List<OrientedXYZBox>();
            boxes.AddRange(realOpeningBoxes);
            if (frameManager.FrameHost.ParentHost is Wall)
            {
                var wallEndBoxes = LanmeNo.Revit.FramingExtensions4D.Classes.Bounding.OrientedXyzBoxUtils.GetWallEndBoxes(frameManager.FrameHost.Document,
                frameManager.FrameHost.ParentHost as Wall, frameManager.Frame.SideSegments, frameManager.Frame, frameManager.FrameHostProfile);
                boxes.AddRange(wallEndBoxes);
            }
            return boxes;
        }
    }
}
