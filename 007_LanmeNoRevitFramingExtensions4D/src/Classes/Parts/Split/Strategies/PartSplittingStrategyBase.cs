/*
 * Works out where a sheathing part is split along a wall or floor frame, as a base for the
 * concrete splitting strategies. The constructor reads the part's configuration for start and end
 * connection settings, layout, opening offsets and sheet dimensions. It then marks each opening's
 * bottom validity, collects vertical studs and beams from every frame, and appends opening side
 * lines tagged "--SIDE--" into one shared frameVerticals list. Derived strategies call
 * GetDirection, then GetFirstSheetDelta and GetLastSheetDelta, which measure signed distances of
 * those verticals from a start or end point to pick a split position, with -1 meaning none was
 * found. Errors in the opening helpers and in the width searches are swallowed, so lists may be
 * partly filled and results fall back to -1.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.OtherElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.SmartWalls;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SpliSinglePart;
using LanmeNo.Utilities;

#endregion

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    /// <summary>
    /// The constructor is protected, so only derived strategies create instances; all shared state
    /// is filled in the constructor before any delta method can run.
    /// </summary>
    public class PartSplittingStrategyBase
    {
        protected SmartWallsIntegration _smartWallsIntegration;
        protected PartOrSheathingConfiguration sheathingConfig;
        protected PartJoinInfo partJoinInfo;
        protected Autodesk.Revit.DB.Document dld;
        protected PartConnectionSettings startConnectionSettings;
        protected PartConnectionSettings endConnectionSettings;
        protected SheathingLayout sheathingLayout;
        protected Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> additionalOpeningOffset;
        /// <summary>
        /// Default sheet size, kept only when the layout is neither parallel nor perpendicular to
        /// the studs.
        /// </summary>
        protected SheetDimensions sheetDimensions = new SheetDimensions() { Width = 3.93700787, Length = 24 };
        protected readonly FrameVectors FrameV;
        protected bool firstSheetIsCustomSize = false;
        /// <summary>
        /// Every candidate split line: verticals fetched from all frames plus opening side lines
        /// tagged "--SIDE--"; the delta methods order these by distance along the frame.
        /// </summary>
        protected readonly List<LineBeamAndSegmentUID> frameVerticals;
        protected readonly List<SplitByFrame> _splitByFrames;
        protected readonly SplitLinesGenerator _splitLinesGenerator;
        /// <summary>
        /// Takes the opening type, the additional offset map, the opening width and the opening
        /// UID, and returns the width settings for that opening; a null result means no side split
        /// is made for it.
        /// </summary>
        protected readonly Func<SheathingOpeningType, Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings>, double, string, OpeningWidthSettings>
            _getOpeningSettings;

        /// <summary>
        /// The order of steps matters: connection settings and layout are read first, because the
        /// fetch settings and the opening side lines depend on the layout, and the side lines are
        /// appended only after the frame verticals.
        /// </summary>
        protected PartSplittingStrategyBase(
            SplitLinesGenerator splitLinesGenerator, List<SplitByFrame> splitByFrames, PartOrSheathingConfiguration sheathingConfig,
            PartJoinInfo partJoinInfo, Autodesk.Revit.DB.Document doc, FrameVectors fv,
            Func<SheathingOpeningType, Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings>, double, string, OpeningWidthSettings> getOpeningSettings)
        {
            _splitByFrames = splitByFrames;
            this.sheathingConfig = sheathingConfig;
            this.partJoinInfo = partJoinInfo;
            dld = doc;
            _splitLinesGenerator = splitLinesGenerator;
            _getOpeningSettings = getOpeningSettings;

            //Init Start End Join info
            InitPartStartEndJoinConnectionSettings();

            // The layout and the additional opening offsets are both resolved for this part's join
            // info, so different joins can give different layouts.
            sheathingLayout = sheathingConfig.GetSheathingLayout(partJoinInfo);
            additionalOpeningOffset = sheathingConfig.GetSheathingOpeningOffsetAdditional(partJoinInfo);

            // If both layout flags were set, the perpendicular block runs second and its
            // horizontal dimensions win.
            if (sheathingLayout.ParallelToStudJoist)
            {
                sheetDimensions = sheathingConfig.GetSheathingDimensions().Vertical;
                sheetDimensions.Flip(false);
            }

            // Flip is called with true here and with false in the parallel case, so the two
            // orientations of the configured sheet are set up differently.
            if (sheathingLayout.PerpendicularToStudJoist)
            {
                sheetDimensions = sheathingConfig.GetSheathingDimensions().Horizontal;
                sheetDimensions.Flip(true);
            }

            // While the single-part split form is open, its last picked placement direction
            // replaces the layout's direction, and GetDirection later reads that value.
            if (SplitSingleVM.IsFormShowing())
            {
                sheathingLayout.HorizontalSheatingPlacementDirection = SplitSingleVM.LastPickedHorizontalSheatingPlacementDirection;
            }

            // The innermost element next to an opening is always left out; the elements after it
            // are kept only when the layout includes the inner king.
            SheathigNearOpeningsSettings sheathigNearOpeningsSettings = new SheathigNearOpeningsSettings()
                { IncludeElementMostInsideToOpening = false, IncludeElementsAfterMostInsideToOpening = sheathingLayout.IncludeInnerKing };

            FrameV = fv;
            sheathigNearOpeningsSettings.BottomToTopDirection = FrameV.BottomToTop;
            // Runs before the verticals are fetched; any exception inside it is ignored, so the
            // remaining openings keep their previous IsBottomValid values.
            SetIsBottomValid();


            frameVerticals = new List<LineBeamAndSegmentUID>();

            // The default fetch settings are adjusted by the layout before they are used for any
            // frame.
            FetchVerticalLinesAndBeamsSettings fetchBeamsSettings = FetchVerticalLinesAndBeamsSettings.GetDefaultSettings();

            //This adjusts some parts of the fetching process, so we are sure we included first stud
            fetchBeamsSettings = GetFetchBeamsFromFrameSettings(fetchBeamsSettings, sheathingLayout);

            // Verticals from all frames go into one list; their order does not matter because
            // every search sorts them by distance.
            foreach (SplitByFrame splitByFrame in _splitByFrames)
            {
                frameVerticals.AddRange(
                    splitByFrame.Frame.GetVerticalLinesAndBeams(doc, sheathigNearOpeningsSettings, fetchBeamsSettings, true));
            }

            //lets add side lines of openings, so we can split by it if needed
            GenerateDataSplitOnOpeningSide();
            // The SmartWalls helper is built last, from the split settings, the document and the
            // same opening-settings function.
            _smartWallsIntegration = new SmartWallsIntegration(sheathingConfig.GetSplitSettings(), dld, _getOpeningSettings);
        }

        /// <summary>
        /// Changes the settings object it is given and returns that same object. With the
        /// "throughout except opening" split type, cripples and trimmers above and below openings
        /// are not fetched, so no split can land inside an opening. With the secondary stud system
        /// included, vertical noggings are fetched at their block centre axis.
        /// </summary>
        protected static FetchVerticalLinesAndBeamsSettings GetFetchBeamsFromFrameSettings(
            FetchVerticalLinesAndBeamsSettings fetchBeamsSettings, SheathingLayout sheathingLayout)
        {
            if (sheathingLayout.VerticalSplitThroughOpeningType == VerticalPartSplitThroughOpeningType.ThroughtoutExecptOpening)
            {
                fetchBeamsSettings.OpeningSettings.BottomCripple = false;
                fetchBeamsSettings.OpeningSettings.BottomTrimmer = false;
                fetchBeamsSettings.OpeningSettings.TopCripple = false;
                fetchBeamsSettings.OpeningSettings.TopTrimmer = false;
            }

            if (sheathingLayout.IncludeSecondaryStudSystemToPartSplitAsBlockCenter)
            {
                fetchBeamsSettings.CustomBlockSettings.VerticalNoggingGetBlockCenterAxis = true;
                fetchBeamsSettings.VerticalNoggings = true;
            }

            return fetchBeamsSettings;
        }

        /// <summary>
        /// For each frame, builds the host's floor profile and a datum plane with the host's normal
        /// through the start point of the first profile curve. It then checks the bottom of every
        /// single opening against that profile, splitting joined openings into their parts first.
        /// </summary>
        private void SetIsBottomValid()
        {
            try
            {
                foreach (SplitByFrame sbf in _splitByFrames)
                {
                    //floor profile
                    Autodesk.Revit.DB.CurveArray floorProf = FrameHostProfileReader.CalculateProfile(sbf.FrameHost);
                    ProfileIntersectionProvider starter = new ProfileIntersectionProvider(floorProf,
                        new FrameDatumPlane(sbf.FrameHost,
                            PlaneUtils.NewPlane(sbf.FrameHost.Fv.Normal, CurveUtils.GetEndPoint(floorProf[0], 0))));

                    foreach (FrameOpening fo in sbf.Frame.FrameOpenings)
                    {
                        foreach (FrameOpening fo1 in fo.GetSingleFrameOpenings())
                        {
                            fo1.OpeningInfo.IsBottomValid = FrameOpeningUtils.IsFrameOpeningBottomValid(starter, fo1, sbf.Frame.CommonWallFrameInfo.FrameV);
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// The additional offsets are read once and shared by all openings. A joined opening is
        /// split into its single openings so that each part gets its own side lines. An exception
        /// stops the loop and keeps the lines added so far.
        /// </summary>
        private void GenerateDataSplitOnOpeningSide()
        {
            try
            {
                Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> additionalOffsets =
                    sheathingConfig.GetSheathingOpeningOffsetAdditional(partJoinInfo);
                foreach (SplitByFrame splitByFrame in _splitByFrames)
                {
                    foreach (FrameOpening fOpening in splitByFrame.Frame.FrameOpenings)
                    {
                        //check if opening is joined
                        if (fOpening.IsJoinedOpening())
                        {
                            foreach (FrameOpening fo1 in fOpening.GetSingleFrameOpenings())
                            {
                                AddOpeningSideLines(splitByFrame.Frame, fo1, additionalOffsets);
                            }
                        }
                        else
                        {
                            AddOpeningSideLines(splitByFrame.Frame, fOpening, additionalOffsets);
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Makes up to two vertical split lines beside one opening, offset outward from its left
        /// and right edges, and adds them to frameVerticals with the "--SIDE--" tag.
        /// </summary>
        private void AddOpeningSideLines(
            TotalFrame splitByFrame, FrameOpening fOpening, Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> additionalOffsets)
        {
            // The opening's category is mapped to a sheathing opening type, so that the configured
            // offsets for that type are used.
            SheathingOpeningType sheathingOpeningType = SheathingAdditionalOpeningOffset.MapCategoryToSheathingOpeningType(fOpening.OpeningInfo.CategoryOfOpening);
            OpeningWidthSettings openingWidthSettings = _getOpeningSettings.Invoke(sheathingOpeningType, additionalOffsets,
                fOpening.OpeningInfo.Width, fOpening.OpeningInfo.OpeningUID);

            // Openings without settings, or whose vertical split type needs no split, add no
            // lines.
            if (openingWidthSettings == null || !openingWidthSettings.VerticalSplitType.IsSplitRequired())
            {
                return;
            }

            // The frame's bottom-to-top direction is passed to SetTopPoint before the edge curves
            // are read.
            Autodesk.Revit.DB.XYZ topPoint = splitByFrame.CommonWallFrameInfo.FrameV.BottomToTop;
            fOpening.OpeningInfo.SetTopPoint(topPoint);

            Autodesk.Revit.DB.Line startLine = fOpening.OpeningInfo.GetLeftCurveWithOpeningOffset(splitByFrame.CommonWallFrameInfo.FrameV, fOpening);
            Autodesk.Revit.DB.Line endLine = fOpening.OpeningInfo.GetRightCurveWithOpeningOffset(splitByFrame.CommonWallFrameInfo.FrameV, fOpening);

            // The left line moves against LeftToRight and the right line moves along it, so both
            // move away from the opening; for example, a LeftOffset of 0.5 puts the left split 0.5
            // beyond the opening's left edge.
            startLine = startLine.MoveLine(splitByFrame.CommonWallFrameInfo.FrameV.LeftToRight.Negate() * openingWidthSettings.LeftOffset);
            endLine = endLine.MoveLine(splitByFrame.CommonWallFrameInfo.FrameV.LeftToRight * openingWidthSettings.RightOffset);

            bool startLineValid = true;
            bool endLineValid = true;

            // When the split type needs the nearest element, each side line is replaced by the
            // nearest stud line, searched outward from that line's start point. If no stud is
            // found on a side, that side adds no line, while the other side can still add one.
            if (openingWidthSettings.VerticalSplitType.IsNearestElementRequired())
            {
                INearestStudFinder nearestStudFinder = SplitPartsNearestStudByOpeningFactory.Create(splitByFrame, dld, openingWidthSettings.VerticalSplitType);

                Autodesk.Revit.DB.Line startLineNearestLine = nearestStudFinder.FindNearest(startLine.GetEndPoint(0),
                    splitByFrame.CommonWallFrameInfo.FrameV.LeftToRight.Negate());

                if (startLineNearestLine != null)
                {
                    startLine = startLineNearestLine;
                }
                else
                {
                    startLineValid = false;
                }

                Autodesk.Revit.DB.Line endLineNearestLine = nearestStudFinder.FindNearest(endLine.GetEndPoint(0),
                    splitByFrame.CommonWallFrameInfo.FrameV.LeftToRight);

                if (endLineNearestLine != null)
                {
                    endLine = endLineNearestLine;
                }
                else
                {
                    endLineValid = false;
                }
            }


            // Both lines are lengthened by 50 at each end, in document units, which makes them
            // longer than the opening's edges.
            startLine = startLine.LengthenLine(50, 50);
            endLine = endLine.LengthenLine(50, 50);

            // The "--SIDE--" UID is the marker that GetFirstSheetWidth looks for, so that it can
            // split at an opening side right away.
            if (startLineValid)
            {
                frameVerticals.Add(new LineBeamAndSegmentUID(startLine, "--SIDE--"));
            }

            if (endLineValid)
            {
                frameVerticals.Add(new LineBeamAndSegmentUID(endLine, "--SIDE--"));
            }
        }

        /// <summary>
        /// The start settings use the start join's type with true, and the end settings use the end
        /// join's type with false; both are read by the Get*ConnectionSettings methods.
        /// </summary>
        protected void InitPartStartEndJoinConnectionSettings()
        {
            startConnectionSettings = sheathingConfig.GetPartEndConnectionSettings(partJoinInfo, partJoinInfo.StartJoinInfo.Wall0JoinType, true);
            endConnectionSettings = sheathingConfig.GetPartEndConnectionSettings(partJoinInfo, partJoinInfo.EndJoinInfo.Wall0JoinType, false);
        }

        /// <summary>
        /// Starts from LeftToRight. FromEnd reverses it and sets startEndIsFlipped, which callers
        /// pass on so that the start and end connection settings swap. Both keeps LeftToRight and
        /// sets fromBothSides. Any other value leaves the defaults.
        /// </summary>
        protected void GetDirection(out bool fromBothSides, out Autodesk.Revit.DB.XYZ direction, out bool startEndIsFlipped)
        {
            fromBothSides = false;
            startEndIsFlipped = false;
            direction = GetLeftToRightDirection();
            switch (sheathingLayout.HorizontalSheatingPlacementDirection)
            {
                case HorizontalSheathingDirection.FromStart:
                    direction = GetLeftToRightDirection();
                    break;
                case HorizontalSheathingDirection.FromEnd:
                    direction = GetLeftToRightDirection().Negate();
                    startEndIsFlipped = true;
                    break;
                case HorizontalSheathingDirection.Both:
                    direction = GetLeftToRightDirection();
                    fromBothSides = true;
                    break;
            }
        }

        protected Autodesk.Revit.DB.XYZ GetLeftToRightDirection()
        {
            return FrameV.LeftToRight;
        }

        /// <summary>
        /// Gets first sheet width
        /// </summary>
        protected double GetFirstSheetWidth(
            SheetDimensions sheetDimensions, Autodesk.Revit.DB.XYZ startPoint, Autodesk.Revit.DB.XYZ frameStartToEndDirection,
            List<LineBeamAndSegmentUID> frameVerticals, int studNumber = -1, bool findClosestPlusMinus = false,
            bool cantSplitAtFirstElementInFrame = false, double firstSheetMaxWidth = 0, bool useFirstSheetMaxWidth = false)
        {
            // The gap is zero when the configured dimensions already include gaps; otherwise the
            // layout's vertical gap is passed to GetWidth. A maximum first-sheet width replaces
            // the computed width only when its flag is set and it is positive.
            double gap = sheathingConfig.GetSheathingDimensions().IncludeGaps ? 0 : sheathingLayout.VerticalGap;
            double sheetWidth = useFirstSheetMaxWidth && firstSheetMaxWidth > 0
                ? firstSheetMaxWidth
                : sheetDimensions.GetWidth(gap);
            double firstSheetPoint = -1;
            try
            {
                // Groups verticals by the signed distance of their midpoints from startPoint along
                // the direction. Lines at exactly the same distance share a key, and lines behind
                // the start get negative keys.
                Dictionary<double, List<LineBeamAndSegmentUID>> x2 = frameVerticals
                    .GroupBy(x => LanmeNo.Geometry.PointUtils.GetDistanceInVerctorWithSign(startPoint, LanmeNo.Geometry.CurveUtils.GetMiddlePointOfCurve(x.SegmentLine),
                        frameStartToEndDirection)).ToDictionary(x => x.Key, x => x.ToList());

                // There are three modes: a free search up to the sheet width, a forced stud
                // number, and a search for the candidate closest to the sheet width within one
                // sheet length.
                if (!findClosestPlusMinus)
                {
                    if (studNumber == -1)
                    {
                        List<KeyValuePair<double, List<LineBeamAndSegmentUID>>> allignedPoints = x2.OrderBy(x => x.Key).ToList();


                        // A first candidate within a quarter of the sheet width is dropped as the
                        // start itself. For example, with width 4, a stud at 0.5 is dropped (0.5 ≤
                        // 1), but a stud at 1.5 stays.
                        if (!cantSplitAtFirstElementInFrame && allignedPoints.Count > 0)
                        {
                            //remove first item if starts dict
                            KeyValuePair<double, List<LineBeamAndSegmentUID>> firstItemInDict = allignedPoints[0];
                            if (firstItemInDict.Key.IsLessOrEqual(sheetWidth / 4))
                            {
                                allignedPoints.RemoveAt(0);
                            }
                        }

                        // Keys are checked in ascending order from 0 up to the sheet width. With
                        // AllignWithStuds the last key that fits is kept, which is the farthest
                        // stud within one sheet. Without it, and with no tagged line, the result
                        // stays -1.
                        foreach (KeyValuePair<double, List<LineBeamAndSegmentUID>> keyValuePair in allignedPoints)
                        {
                            if ((keyValuePair.Key >= 0 && keyValuePair.Key < sheetWidth) ||
                                keyValuePair.Key.IsDoublesEqual(sheetWidth))
                            {
                                if (sheathingLayout.AllignWithStuds)
                                {
                                    firstSheetPoint = keyValuePair.Key;
                                }

                                double firstSheetPoint1 = keyValuePair.Key;
                                // The nearest non-zero opening side line, or a DirectSplit line
                                // when the secondary stud system is included, ends the search at
                                // once and takes priority over stud alignment.
                                if (keyValuePair.Value.Any(x => x.SegmentUID == "--SIDE--") && !firstSheetPoint1.IsDoublesEqual(0))
                                {
                                    firstSheetPoint = firstSheetPoint1;
                                    return firstSheetPoint;
                                }

                                if (keyValuePair.Value.Any(x => x.Tag == "DirectSplit") &&
                                    sheathingLayout.IncludeSecondaryStudSystemToPartSplitAsBlockCenter
                                    && !firstSheetPoint1.IsDoublesEqual(0))
                                {
                                    firstSheetPoint = firstSheetPoint1;
                                    return firstSheetPoint;
                                }
                            }
                        }
                    }
                    else //if we pre defined that mark should be outside that line
                    {
                        // The first key is removed here unless the flag forbids it, even when it
                        // is not near the start; negative keys are removed too. The stud number
                        // counts from 1. For example, keys 0, 1.3, 2.6, 3.9 with stud number 2 and
                        // width 4 leave 1.3, 2.6, 3.9, so the result is 2.6. A stud that is too
                        // far away, or a missing stud, gives -1.
                        List<double> filteredAndOrdered = x2.Keys.OrderBy(x => x).ToList();

                        if (!cantSplitAtFirstElementInFrame && filteredAndOrdered.Count > 0)
                        {
                            filteredAndOrdered.RemoveAt(0);
                        }

                        filteredAndOrdered.RemoveAll(x => x < 0);
                        //there will also be split at start, so first element is at index 1, in beam it would be probably 0, first stud is at the start of frame
                        if (filteredAndOrdered.Count < studNumber || (!(filteredAndOrdered[studNumber - 1] < sheetWidth) &&
                                                                      !filteredAndOrdered[studNumber - 1].IsDoublesEqual(sheetWidth)))
                        {
                            //no stud found yet
                        }
                        else
                        {
                            firstSheetPoint = filteredAndOrdered[studNumber - 1];
                            return firstSheetPoint;
                        }
                    }
                }
                else //if we pre defined that mark should be inside that line
                {
                    // The range here is the sheet length, and the quarter rule uses length/4. Each
                    // candidate stores its distance from the sheet width. Unless a tagged line
                    // returns first, the candidate closest to the width wins and replaces any
                    // AllignWithStuds value. For example, width 2 with candidates 1.2, 2.5 and 4
                    // gives 2.5. With no candidates, First throws and the result stays -1.
                    if (sheetWidth > 0)
                    {
                        double added = sheetDimensions.GetLength(gap);
                        List<KeyValuePair<double, List<LineBeamAndSegmentUID>>> allignedPoints = x2.OrderBy(x => x.Key).ToList();

                        if (!cantSplitAtFirstElementInFrame && allignedPoints.Count > 0)
                        {
                            //remove first item if starts dict
                            KeyValuePair<double, List<LineBeamAndSegmentUID>> firstItemInDict = allignedPoints[0];
                            if (firstItemInDict.Key.IsLessOrEqual(added / 4))
                            {
                                allignedPoints.RemoveAt(0);
                            }
                        }

                        List<Tuple<double, double>> findClosest = new List<Tuple<double, double>>();

                        foreach (KeyValuePair<double, List<LineBeamAndSegmentUID>> keyValuePair in allignedPoints)
                        {
                            if ((keyValuePair.Key >= 0 && keyValuePair.Key < added) ||
                                keyValuePair.Key.IsDoublesEqual(added))
                            {
                                findClosest.Add(new Tuple<double, double>(Math.Abs(keyValuePair.Key - sheetWidth), keyValuePair.Key));

                                if (sheathingLayout.AllignWithStuds)
                                {
                                    firstSheetPoint = keyValuePair.Key;
                                }

                                double firstSheetPoint1 = keyValuePair.Key;
                                if (keyValuePair.Value.Any(x => x.SegmentUID == "--SIDE--") && !firstSheetPoint1.IsDoublesEqual(0))
                                {
                                    firstSheetPoint = firstSheetPoint1;
                                    return firstSheetPoint;
                                }

                                if (keyValuePair.Value.Any(x => x.Tag == "DirectSplit") &&
                                    sheathingLayout.IncludeSecondaryStudSystemToPartSplitAsBlockCenter
                                    && !firstSheetPoint1.IsDoublesEqual(0))
                                {
                                    firstSheetPoint = firstSheetPoint1;
                                    return firstSheetPoint;
                                }
                            }
                        }

                        firstSheetPoint = findClosest.OrderBy(x => x.Item1).First().Item2;
                        return firstSheetPoint;
                    }
                }
            }
            catch (Exception exception)
            {
            }

            return firstSheetPoint;
        }


        /// <summary>
        /// Sorts the individual lines, not grouped keys, by signed distance; the first line is not
        /// removed and negative distances are kept. The stud-number-th line is accepted only if it
        /// lies within the sheet width with no gap; otherwise, or on an exception, the result is
        /// -1.
        /// </summary>
        private double GetFirstSheetWidthByStudNumber(
            SheetDimensions sheetDimensions, Autodesk.Revit.DB.XYZ startPoint, Autodesk.Revit.DB.XYZ frameStartToEndDirection,
            List<LineBeamAndSegmentUID> frameVerticals, int studNumber)
        {
            double firstSheetPoint = -1;

            try
            {
                List<LineBeamAndSegmentUID> verticlsAlligned =
                    frameVerticals.OrderBy(x => PointUtils.GetDistanceInVerctorWithSign(startPoint,
                        CurveUtils.GetMiddlePointOfCurve(x.SegmentLine),
                        frameStartToEndDirection)).ToList();

                if (verticlsAlligned.Count() > (studNumber - 1))
                {
                    double firstSheetPoint1 = PointUtils.GetDistanceInVerctorWithSign(startPoint, CurveUtils.GetMiddlePointOfCurve(
                        verticlsAlligned[studNumber - 1].SegmentLine),
                        frameStartToEndDirection);
                    if (firstSheetPoint1 < sheetDimensions.GetWidth(0) || firstSheetPoint1.IsDoublesEqual(sheetDimensions.GetWidth(0)))
                    {
                        firstSheetPoint = firstSheetPoint1;
                    }
                }
            }
            catch (Exception e)
            {
            }

            return firstSheetPoint;
        }

        /// <summary>
        /// Priority order: an offset from the end is returned as it is. For parallel layouts, a
        /// stud number applies directly at non-T joins, or is passed to GetFirstSheetWidth at T
        /// joins, where the first element and negative distances are removed. Otherwise the free
        /// search runs. Perpendicular layouts aligned with studs search a second-row sheet.
        /// Anything else gives -1.
        /// </summary>
        protected double GetFirstSheetDelta(
            Autodesk.Revit.DB.XYZ direction, Autodesk.Revit.DB.XYZ divideStartPoint, List<LineBeamAndSegmentUID> frameVerticals, bool startEndIsFlipped)
        {
            PartConnectionSettings split = GetStartConnectionSettings(startEndIsFlipped);
            if (split.HasPreDefinedSplitPositionWithOffsetFromEnd())
            {
                return split.SplitWithOffsetFromEnd;
            }

            double delta = -1;
            if (sheathingLayout.ParallelToStudJoist)
            {
                // The T test reads the start join even when startEndIsFlipped has swapped in the
                // end settings.
                if (split.HasPreDefinedSplitPositionByStudNumber() && partJoinInfo.StartJoinInfo.Wall0JoinType != FramingJoins.JoinTypes.WallJoinType.T)
                {
                    delta = GetFirstSheetWidthByStudNumber(sheetDimensions,
                        divideStartPoint, direction,
                        frameVerticals, split.SplitAtStudPossition);
                }
                else
                {
                    int forceSplitPointByStudNumber = -1;
                    //T join force split by stud number
                    if (split.HasPreDefinedSplitPositionByStudNumber() && partJoinInfo.StartJoinInfo.Wall0JoinType == FramingJoins.JoinTypes.WallJoinType.T)
                    {
                        forceSplitPointByStudNumber = split.SplitAtStudPossition;
                    }
                        
                    delta = GetFirstSheetWidth(sheetDimensions, divideStartPoint, direction, frameVerticals, forceSplitPointByStudNumber);
                }
            }
            else if (sheathingLayout.AllignWithStuds)
            {
                // The second row uses the overlap distance as its width and the sheet's width as
                // its length, so the closest search targets the overlap within one sheet width.
                SheetDimensions sheetSecondRow = new SheetDimensions()
                    { Width = sheathingLayout.SecondRowOverlapDistance, Length = sheetDimensions.Width };
                sheetSecondRow.Flip(true);
                delta = GetFirstSheetWidth(sheetSecondRow, divideStartPoint, direction, frameVerticals, findClosestPlusMinus: true);
            }

            return delta;
        }

        /// <summary>
        /// When placement runs from the end, the end settings describe the first sheet.
        /// </summary>
        protected PartConnectionSettings GetStartConnectionSettings(bool startEndIsFlipped)
        {
            if (startEndIsFlipped)
            {
                return endConnectionSettings;
            }

            return startConnectionSettings;
        }

        /// <summary>
        /// This is the mirror of GetStartConnectionSettings, returning the start settings when
        /// flipped.
        /// </summary>
        protected PartConnectionSettings GetEndConnectionSettings(bool startEndIsFlipped)
        {
            if (startEndIsFlipped)
            {
                return startConnectionSettings;
            }

            return endConnectionSettings;
        }

        /// <summary>
        /// Mirrors GetFirstSheetDelta from the end point with the direction reversed, using the
        /// shared frameVerticals. Its last branch runs for every non-parallel layout, without the
        /// AllignWithStuds check.
        /// </summary>
        protected double GetLastSheetDelta(
            Autodesk.Revit.DB.XYZ direction, Autodesk.Revit.DB.XYZ endPoint, bool startEndIsFlipped)
        {
            PartConnectionSettings split = GetEndConnectionSettings(startEndIsFlipped);
            if (split.HasPreDefinedSplitPositionWithOffsetFromEnd())
            {
                return split.SplitWithOffsetFromEnd;
            }

            double delta = -1;
            if (sheathingLayout.ParallelToStudJoist)
            {
                // The T test reads the end join even when startEndIsFlipped has swapped in the
                // start settings.
                if (split.HasPreDefinedSplitPositionByStudNumber() && partJoinInfo.EndJoinInfo.Wall0JoinType != FramingJoins.JoinTypes.WallJoinType.T)
                {
                    delta = GetFirstSheetWidthByStudNumber(sheetDimensions, endPoint, direction.Negate(), frameVerticals, split.SplitAtStudPossition);
                }
                else
                {
                    int forceSplitPointByStudNumber = -1;
                    //T join force split by stud number
                    if (split.HasPreDefinedSplitPositionByStudNumber() && partJoinInfo.EndJoinInfo.Wall0JoinType == FramingJoins.JoinTypes.WallJoinType.T)
                    {
                        forceSplitPointByStudNumber = split.SplitAtStudPossition;
                    }
                        
                    delta = GetFirstSheetWidth(sheetDimensions, endPoint,  direction.Negate(), frameVerticals, forceSplitPointByStudNumber);
                }
            }
            else
            {
                SheetDimensions sheetSecondRow = new SheetDimensions()
                    { Width = sheathingLayout.SecondRowOverlapDistance, Length = sheetDimensions.Width };
                sheetSecondRow.Flip(true);
                delta = GetFirstSheetWidth(sheetSecondRow, endPoint, direction.Negate(), frameVerticals, findClosestPlusMinus: true);
            }

            return delta;
        }
    }
}
