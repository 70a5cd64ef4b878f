/*
 * Creates and updates the framing around a joined opening, meaning several openings that share
 * sill and header segments and have in-between zones between them. CreateUpdate is the entry point
 * and runs stages in a fixed order, gated by the update mode. Horizontal work stores the opening,
 * reshapes the header pool and builds headers and sills. Vertical work builds trimmers, kings,
 * bottom and top trimmers, top and bottom cripples and header braces, then writes start and end
 * data. The opening given to Init is kept in _jOpening for later steps. Between stages, a user
 * cancel on the progress bar makes the call return true, while exceptions are swallowed and the
 * result is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.CollectionExtensions;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.ProgressBar;
using LanmeNo.GeometryAnalyzer;
using LanmeNo.Geometry;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public partial class JoinedOpeningUpdater :InBetweenBase
    {
        /// <summary>
        /// Fallback alignment targets for bottom cripples. When AutoAllignCripplesWithStuds is off,
        /// CreateUpdateBottomCrippleStuds aligns the cripples against this list instead of the wall
        /// stud segments.
        /// </summary>
        private readonly List<VerticalFrameSegment> _topCripplesFroBottomCrippleAllign = new List<VerticalFrameSegment>();
     

        public bool PlaceTopTrimmersOnlyOnMostLeftAndRightOpening = true;


        /// <summary>
        /// Full constructor for updates that place studs. _wallFramingManager is assigned before
        /// the vertical segments are collected, because GetVerticalSegments takes it as an
        /// argument.
        /// </summary>
        public JoinedOpeningUpdater(FramingHost frameHost, Level frameHostLevel, DataClasses.TotalFrame frame, double coreLayerWidth,
            ProfileIntersectionProvider intersectManager, FrameVectors frameVectors, FamilySymbol verticalStudfs, 
            WallFramingManager wallFramingManager) : base(frameHost, frame, frameVectors)
        {
            _intersectManager = intersectManager;
            _coreLayerWidth = coreLayerWidth;
            _wallFramingManager = wallFramingManager;
            _frameHostLevel = frameHostLevel;
            _verticalStudFS = verticalStudfs;
            // Wall stud segments are collected only when auto-alignment of cripples is enabled.
            // Otherwise the field stays null, and bottom cripples use
            // _topCripplesFroBottomCrippleAllign instead.
            _verticalSegmenstForCripples = this.Frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value
                ? OpeningUpdater.GetVerticalSegments(this._doc,frame, _wallFramingManager)
                : null;     
        }
     
        /// <summary>
        /// Light constructor that sets only the core layer width and reassigns host, frame and
        /// vectors. It leaves the intersection provider, framing manager, level and vertical stud
        /// symbol unset.
        /// </summary>
        public JoinedOpeningUpdater(FramingHost frameHost, DataClasses.TotalFrame frame, FrameVectors frameVectors, double coreLayerWidth) : base(frameHost, frame, frameVectors)
        {
            _coreLayerWidth = coreLayerWidth;
            _frameHost = frameHost;
            Frame = frame;
            _frameVectors = frameVectors;
        }

        /// <summary>
        /// Rebuilds the bottom cripple studs under every shared sill segment, one
        /// CrippleStudManager per segment, matched by position in the list. Returns true only if
        /// the user cancels through the progress bar; otherwise it returns false, including when an
        /// exception is swallowed.
        /// </summary>
        public bool CreateUpdateBottomCrippleStuds(Classes.DataClasses.Opening.JoinedFrameOpening jOpening)
        {
            try
            {
             

                #region Cripple studs managers

                if (jOpening.BottomCrippleManagers == null)
                {
                    jOpening.BottomCrippleManagers = new List<CrippleStudManager>();
                }
                else
                {
                    // Managers beyond the number of sill segments are removed. Their beams are
                    // deleted from the document first, so no orphaned elements remain. Example: 5
                    // managers and 3 segments deletes the beams of indices 3 and 4, then
                    // RemoveRange(3, 2).
                    var neededCount = jOpening.SillPool.SharedSegments.Count;
                    if (jOpening.BottomCrippleManagers.Count>neededCount)
                    {
                        var start = neededCount;
                        var count = jOpening.BottomCrippleManagers.Count - start;
                        for (int i = start; i < jOpening.BottomCrippleManagers.Count; i++)
                        {
                            jOpening.BottomCrippleManagers[i].GetAllBeams(_doc).DeleteElements(_doc);
                        }
                        jOpening.BottomCrippleManagers.RemoveRange(start, count);
                    }
                }
                #endregion

                int sillCount = 0;
                foreach (SharedSegmentAndSill sharedSillSegment in jOpening.SillPool.SharedSegments)
                {
                    if (LanmeNo.ProgressBar.Progress.IsShown && LanmeNo.ProgressBar.Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    // Cripple settings come from the largest of the openings that share this sill
                    // segment.
                    var biggestOpening = jOpening.FindBiggestOpening(sharedSillSegment.SharedSegment.SharedSegment.SharedBetween);
                    var openingSettings = biggestOpening.OpeningSettings;
                    var sill = sharedSillSegment;

                    // Reads _jOpening, not the jOpening parameter, so Init must already have
                    // stored the same opening.
                    var sillLine = sharedSillSegment.SharedSegment.GetOriginalLine(_frameVectors, _jOpening);

                    // Sums the widths of bottom trimmers attached to this sill on each side.
                    // Negating them shortens the sill line so that cripples stay between the
                    // trimmers. Example: two left trimmers of 0.125 each move the start inward by
                    // 0.25.
                    var offsetHeaderLeft = jOpening.BottomTrimmerManagers.FindAll(x => x.AttachedToUid == sharedSillSegment.Uid)
                                    .FindAll(x => x.LeftStuds.Side == FrameSide.Left)
                                    .Sum(x => x.GetWidth(this.Frame, _doc));
                    var offsetHeaderRight =jOpening.BottomTrimmerManagers.FindAll(x => x.AttachedToUid == sharedSillSegment.Uid)
                                    .FindAll(x => x.LeftStuds.Side == FrameSide.Right)
                                    .Sum(x => x.GetWidth(this.Frame, _doc));
                    sillLine = LineUtils.LengthenLine(sillLine, -offsetHeaderLeft, -offsetHeaderRight);
                    
                    try
                    {
                        // The special lengthening applies to an end only when that end's
                        // in-between is the outermost one of the joined opening and the matching
                        // king has no custom count on that side. Any exception, such as an empty
                        // in-between list, keeps the trimmed line unchanged.
                        var firstInBetweenIsMostLeft = sharedSillSegment.SharedSegment.InBetweens.FirstOrDefault().IsMostLeftInBetweenInJoinedOpening &&
                                                  !jOpening.LeftKingManager.CustomKingType.HasCount(FrameSide.Left);
                        var lastInBetweenIsMostRight = sharedSillSegment.SharedSegment.InBetweens.LastOrDefault()
                                                     .IsMostRightInBetweenInJoinedOpening &&
                                                 !jOpening.RightKingManager.CustomKingType.HasCount(FrameSide.Right);
                        sillLine = new LengthenCrippleZoneSpecialCaseJoinedOpening(_wallFramingManager, 
                            firstInBetweenIsMostLeft, 
                            lastInBetweenIsMostRight,
                            jOpening.LeftTrimmerManager.CustomTrimmerType,
                            jOpening.RightTrimmerManager.CustomTrimmerType)
                            .LengthenSillCrippleZone(sillLine, null);
                    }
                    catch
                    {
                    }

                    #region Cripple settings

                    var connection = _verticalStudFS;
                    try
                    {
                        if (biggestOpening != null) connection = openingSettings?.BottomCrippleBlock?.CustomConnection?.Definition?.GetFirstSymbol(_doc, _coreLayerWidth);

                        try
                        {
                            var forBottomCrippleTrimmer =
                                PickBottomTrimmerSettingsForSillIfToPlaceBottomCripples(jOpening.SillPool?.SharedSegments
                                    .SelectMany(x => x.InBetweens));
                            
                            if (forBottomCrippleTrimmer.UseFirstTrimerTypeForBottomCripple)
                            {
                                var firstConnection = forBottomCrippleTrimmer.GetFirstSymbol(_doc, _coreLayerWidth, connection, true);
                                if (firstConnection != null)
                                {
                                    connection = firstConnection;
                                }
                            }
                            if (forBottomCrippleTrimmer.UseSecondTrimerTypeForBottomCripple)
                            {
                                var secondConnection = forBottomCrippleTrimmer.GetFirstSymbol(_doc, _coreLayerWidth, connection, false);
                                if (secondConnection != null)
                                {
                                    connection = secondConnection;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    catch
                    {
                    }


                    #endregion


                    // Managers are reused by index. Segment i takes manager i if it exists;
                    // otherwise a new manager is created and appended, so sillCount always equals
                    // the number of segments handled so far.
                    CrippleStudManager crippleStudManager;
                    if (jOpening.BottomCrippleManagers.Count > sillCount)
                    {
                        crippleStudManager = jOpening.BottomCrippleManagers[sillCount];
                      
                        // For a reused manager, the call reapplies the current settings and gives
                        // it a fresh left side curve from the new sill line. The returned object
                        // is not kept.
                        CreateBottomCrippleManager(sillLine, openingSettings, crippleStudManager);
                    }
                    else
                    {
                        crippleStudManager = CreateBottomCrippleManager(sillLine, openingSettings);
                        jOpening.BottomCrippleManagers.Add(crippleStudManager);
                    }
                    sillCount++;

                    var allingnWithStuds = Frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value;
                    var studs = _verticalSegmenstForCripples;

                    // Placement data is derived from the length of the trimmed and lengthened sill
                    // line.
                    var  cripplePlacementData = crippleStudManager.GetCripplePlacementData(sillLine.ApproximateLength, 
                        _frame, _doc);
                    // Without auto-alignment, the fallback list is used and alignment is forced
                    // on, so the cripples are still aligned, but against that list rather than the
                    // wall studs.
                    if (!allingnWithStuds)
                    {
                        studs = _topCripplesFroBottomCrippleAllign;
                        allingnWithStuds = true;
                    }
                    var frameCrippleUpdater = BottomCrippleUpdaterFactory.Create(_wallFramingManager, null, _intersectManager, sill, crippleStudManager,
                        jOpening.OpeningUid,0, allingnWithStuds, studs, openingSettings?.BottomCrippleBlock?.CustomConnection);

                    // Validity is tested downward from the sill (BottomToTop negated). If the
                    // check fails, the manager's framing is deleted, but the manager stays in the
                    // list so later indices still match the segments.
                    if (IsJoinedSillBottomValid(sharedSillSegment, _intersectManager, _frameVectors.BottomToTop.Negate()))
                    {
                        frameCrippleUpdater.CreateUpdateBottomCrippleBySide(cripplePlacementData,sillLine);
                    }
                    else
                    {
                        FrameDeleter.Delete(crippleStudManager, _doc);
                    }

                }
            }
            catch
            {
               
            }

            return false;
        }

       /// <summary>
       /// Builds a manager whose left side is a vertical line starting at the sill line's start
       /// point and running 2 units along BottomToTop. The new manager is always returned, even
       /// when existing is given. In that case, existing gets the same settings and a new left
       /// curve, and the new left segment shares the beam manager of existing's left segment.
       /// </summary>
       private CrippleStudManager CreateBottomCrippleManager(Line originalSillLine, 
           DefaultOpeningFrameInfoBase openingSettings, CrippleStudManager existing = null)
        {
            var sp = originalSillLine.GetEndPoint(0);
            var sillCripplesLeftSideCurve = LineUtils.NewLineBound(sp, sp + (_frameVectors.BottomToTop * 2));
            var leftSide = new VerticalFrameSegment(sillCripplesLeftSideCurve, 0, FrameSide.Left);
            var crippleStudManager =
                new CrippleStudManager(0)
                {
                    LeftStuds = { Segments = { leftSide } },
                    OpeningLeftSideCurve = new ProfileCurve(sillCripplesLeftSideCurve)
                };
            // openingSettings and its BottomCrippleBlock must be non-null; the caller's catch
            // absorbs a failure here.
            crippleStudManager.ApplySettings(openingSettings.BottomCrippleBlock.Settings);
            if (existing!=null)
            {
                existing.ApplySettings(openingSettings.BottomCrippleBlock.Settings);
                leftSide.ProfileCurve.FramingBeamsMngr = existing.GetLeftSegment().ProfileCurve.FramingBeamsMngr;
                existing.OpeningLeftSideCurve = new ProfileCurve(sillCripplesLeftSideCurve);
            }
            return crippleStudManager;
        }

        internal JoinedOpeningCalculationModel GetCalculationModel()
        {
            return _calculationModel;
        }

        /// <summary>
        /// Runs the full update in a fixed order and returns true as soon as the user cancels
        /// between stages. Exceptions abort the remaining stages and yield false. Init runs only in
        /// the horizontal branch, so a vertical-only call works on the opening stored by an earlier
        /// Init.
        /// </summary>
        public bool CreateUpdate(Classes.DataClasses.Opening.JoinedFrameOpening jOpening,OpeningUpdateMode updateMode )
        {
            try
            {
                if (updateMode.IsHorizontalUpdateAllowed())
                {
                    Init(jOpening);
                    // Top support headers are moved into their own pool before intermediate data
                    // is calculated and before headers and sills are created.
                    MigrateTopSupportHeadersToOwnCollection();
                    CalculateIntermediateData(jOpening);

                    if (LanmeNo.ProgressBar.Progress.IsShown && LanmeNo.ProgressBar.Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    // The tolerance is the B value of the vertical stud symbol: joins whose gap is
                    // no wider than that lose their in-between trimmers before the header and sill
                    // are built.
                    NulifyInBetweenTrimmersIfGapBetweenOpeningsIsZero(_verticalStudFS.GetB());
                    CreateUpdateHeaderSill(jOpening);
                }

                if (updateMode.IsVerticalUpdateAllowed())
                {
                    CreateUpdateTrimmer(jOpening);

                    if (LanmeNo.ProgressBar.Progress.IsShown && LanmeNo.ProgressBar.Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    CreateUpdateKing(jOpening);

                    if (LanmeNo.ProgressBar.Progress.IsShown && LanmeNo.ProgressBar.Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    // Wood frames always use the regular bottom trimmer path. For other
                    // configurations, TopCripplesPlacingByVirtualHeader decides: false switches to
                    // the regular path, while true, a null setting or a failed lookup keeps the
                    // special path that treats bottom trimmers like top trimmers.
                    var wood = this._frame.GetConfigurationType() == DataClasses.DefaultConfig.Config.ConfigurationType.Wood;
                    if (!wood)
                    {
                        try
                        {
                            var config = PickCrippleSettingsForSillIfToPlaceTrimmers(jOpening.SillPool?.SharedSegments
                                .SelectMany(x => x.InBetweens));
                            var useTop = config?.TopCripplesPlacingByVirtualHeader;
                            if (useTop != null) wood = !useTop.Value;
                        }
                        catch
                        {

                        }
                    }

                    if (wood)
                    {
                        CreateUpdateBottomTrimmers(jOpening);
                       
                    }
                    else
                    {
                        CreateUpdateBottomTrimmersSpecialCaseAsTopTrimmers(jOpening);
                    }

                    if (LanmeNo.ProgressBar.Progress.IsShown && LanmeNo.ProgressBar.Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    // This flag checks the actual configuration type, not the local wood value
                    // changed above. A non-wood frame routed to the regular path still passes its
                    // DoNotPlaceShorterBottomTrimmersInTwoSegmentJoin setting here.
                    CreateUpdateTopTrimmers(jOpening,DoNotPlaceShorterBottomTrimmersInTwoSegmentJoin 
                        && _frame.GetConfigurationType() != DataClasses.DefaultConfig.Config.ConfigurationType.Wood);

                    if (LanmeNo.ProgressBar.Progress.IsShown && LanmeNo.ProgressBar.Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    CreateUpdateTopCrippleStuds(jOpening);

                    if (LanmeNo.ProgressBar.Progress.IsShown && LanmeNo.ProgressBar.Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    // Bottom cripples are built after top cripples, kings and both trimmer sets.
                    // Their sill lines are trimmed by the bottom trimmer widths computed earlier.
                    CreateUpdateBottomCrippleStuds(jOpening);

                    if (LanmeNo.ProgressBar.Progress.IsShown && LanmeNo.ProgressBar.Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    CreateUpdateOpeningHeaderDiagonalBraces(jOpening);
                }

                if (updateMode.IsVerticalUpdateAllowed())
                {
                    // Start and end data from joins, then sill and header start data, are written
                    // last, after all vertical members exist.
                    new StartEndDataSetter(_frame).SetFromJoins(jOpening, _frameHost.Document);
                    
                    if (LanmeNo.ProgressBar.Progress.IsShown && LanmeNo.ProgressBar.Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    SetSillHeaderStartData(jOpening);

                    if (LanmeNo.ProgressBar.Progress.IsShown && LanmeNo.ProgressBar.Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                }
            }
            catch
            {
            }

            
            return false;
        }

        /// <summary>
        /// Clears the trimmer config of every in-between whose gap equals the width of its right
        /// overlapped profile (within 1e-5, width 0 when absent) or whose absolute gap is at most
        /// the tolerance. Example: with tolerance 0.125, a gap of 0.1 is cleared. An exception
        /// stops the loop, but joins already cleared stay cleared.
        /// </summary>
        private void NulifyInBetweenTrimmersIfGapBetweenOpeningsIsZero(double tolerance)
        {
            try
            {
                var joinsGapsIsZero = _jOpening.InBetweens.InBetweens
                    .Where(x => x.GapBetweenJoinedOpenings().IsDoublesEqual(x.InBetween?.OverlappedProfileRigth?.Width??0, 0.00001)
                    || Math.Abs(x.GapBetweenJoinedOpenings()) <= tolerance);
                foreach (var join in joinsGapsIsZero)
                {
                    join.Config.Trimmer.Nulify();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves every header segment that has a top support header into TopSupportPool, creating
        /// the pool if needed. It then clears TopSupportHeader and its settings on all header
        /// segments. Because of that clearing, a second call finds nothing to move and adds no
        /// duplicates. Nothing is changed when the header pool is null or has no such segments.
        /// </summary>
        void MigrateTopSupportHeadersToOwnCollection()
        {
            try
            {
                if (_jOpening.HeaderPool !=null)
                {
                    var shared = _jOpening.HeaderPool.SharedSegments
                        .Where(x=>x.TopSupportHeader!=null).Select(x => x).ToList();
                    
                    if (shared.Any())
                    {
                        if (_jOpening.TopSupportPool == null)
                        {
                            _jOpening.TopSupportPool = new SharedHeadersSimple();
                        }
                        foreach (var s in shared)
                        {
                            _jOpening.TopSupportPool.SharedSegments.Add(new SharedSegmentAndHeaderSimple(s, _doc, _frame));
                        }
                        _jOpening.HeaderPool.SharedSegments.ForEach(x =>
                        {
                            x.TopSupportHeader = null;
                            x.TopSupportHeaderSettings = null;
                        });
                    }
                }
            }
            catch
            {
               
            }
        }
      
        /// <summary>
        /// Stores the opening that the other steps read through _jOpening.
        /// </summary>
        public void Init(Classes.DataClasses.Opening.JoinedFrameOpening jOpening)
        {
            this._jOpening = jOpening;
        }
    }
}
