/*
 * Collects the horizontal members of a frame: opening headers and sills, noggings, top and bottom
 * plates, additional elements, pads and covers. Each member becomes a LineBeamAndSegmentUID that
 * pairs a line with the owning segment UID and, where one exists, the Revit beam. The file also
 * gives slope-corrected top and bottom offsets and fills in missing additional-element, bracing
 * and brace-group managers from defaults. It also gives the frame layer's distances from the
 * host's external side and the settings used to create beams.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using System.Linq;
using System.Xml.Serialization;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {

        #region External services


        /// <summary>
        /// Appends records in a fixed order: openings, standard nogging managers, left then right
        /// top plates, bottom plates, uncut bottom plate segments, optional additional horizontals,
        /// then optional bottom pads and top covers. Each source sits in its own empty catch, so a
        /// failing source keeps the records it already added and stops only the rest of that
        /// source. Records built from a fallback line carry a null beam, so callers must not assume
        /// a beam is present.
        /// </summary>
        public List<LineBeamAndSegmentUID> GetHorizontalLinesAndBeams(Document doc, bool includeAdditionalHorizonalNogging = false, bool includeTopBottomPads = false, bool includeLineIfNoBeam=false, bool includeOpenings = true)
        {
            // Built once and passed by ref to the nogging helper below, so every source adds to
            // this same list.
            List < LineBeamAndSegmentUID > horizontal = new List<LineBeamAndSegmentUID>();

            try
            {

            try
            {


                // The condition guards only the foreach, so with includeOpenings false no opening
                // members are collected at all.
                if(HasFrameOpenings() && includeOpenings)
                foreach (FrameOpening frameOpening in FrameOpenings)
                {
                    // Null entries in FrameOpenings are skipped instead of ending the loop.
                    if (frameOpening == null) continue;

                    if (frameOpening.OpeningHeader != null)
                        try
                        {
                            // Header beams are tagged HeaderStud and keyed to the header's top
                            // segment.
                            var beams = frameOpening.OpeningHeader.GetAllBeams( doc );
                            if (beams.Any())
                            {
                                foreach (var beam in beams)
                                    horizontal.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), frameOpening.OpeningHeader.TopSegment.UID, beam , type:StudType.HeaderStud ));
                            }
                            else
                            {
                                // With no header beams, the opening's top curve with both offsets
                                // can stand in for them, but only when includeLineIfNoBeam is set.
                                // A null curve adds nothing.
                                if (includeLineIfNoBeam)
                                {
                                    var line = frameOpening.OpeningInfo.GetTopCurveWithBothOpeningOffsets(CommonWallFrameInfo.FrameV, frameOpening, true , true, true);
                                    if (line != null)
                                    {
                                        horizontal.Add(new LineBeamAndSegmentUID(line, frameOpening.OpeningHeader.TopSegment.UID  , null, type: StudType.HeaderStud));
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }

                    // No type argument is passed here, so these records take whatever default the
                    // constructor gives.
                    if (frameOpening.TopSupportHeader != null)
                        try
                        {
                            foreach (FamilyInstance beam in frameOpening.TopSupportHeader.GetAllBeams(doc))
                                horizontal.Add( new LineBeamAndSegmentUID(  beam.GetLocationCurveLineAsCopy(), frameOpening.TopSupportHeader.TopSegment.UID, beam ));

                        }
                        catch
                        {
                        }


                    // Each segment of the header frame adds its own beams under its own UID,
                    // tagged HeaderFrameBottom.
                    if (frameOpening.HeaderFrame != null)
                        try
                        {
                            foreach (BottomProfileSegment segment in frameOpening.HeaderFrame.GetAllSegments())
                            {
                                foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                                {
                                    horizontal.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(),
                                        segment.UID, beam , type: StudType.HeaderFrameBottom));
                                }
                            }

                          
                        }
                        catch
                        {
                        }

                    // This is the same walk as for the header frame, but tagged SillFrameBottom.
                    if (frameOpening.SillFrame != null)
                        try
                        {

                            foreach (BottomProfileSegment segment in frameOpening.SillFrame.GetAllSegments())
                            {
                                foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                                {
                                    horizontal.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(),
                                        segment.UID, beam , type: StudType.SillFrameBottom));
                                }
                            }
                        }
                        catch
                        {
                        }


                    // This mirrors the header branch: sill beams are tagged SillStud under the
                    // sill's bottom segment. When there are no beams, the bottom curve with both
                    // offsets is the optional fallback.
                    if (frameOpening.HasSills())
                        try
                        {
                            var sillBeams = frameOpening.OpeningSill.GetAllBeams(doc , true );
                            if (sillBeams.Any())
                            {
                                foreach (var beam in sillBeams)
                                    horizontal.Add(
                                        new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(),
                                            frameOpening.OpeningSill.BottomSegment.UID, beam : beam,
                                            type: StudType.SillStud));
                            }
                            else
                            {
                                if (includeLineIfNoBeam)
                                {
                                    var line = frameOpening.OpeningInfo.GetBottomCurveWithBothOpeningOffsets(
                                        CommonWallFrameInfo.FrameV, frameOpening, true, true,
                                        true);
                                    if (line != null)
                                    {
                                        horizontal.Add(new LineBeamAndSegmentUID(line,
                                            frameOpening.OpeningSill.BottomSegment.UID, null,
                                            type: StudType.SillStud));
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }

                    // The shared sill, header and top-support segments of a joined opening have no
                    // catch of their own. An exception here ends the whole openings loop and goes
                    // on to the nogging managers, skipping every opening after this one.
                    if (frameOpening.IsJoinedOpening())
                    {
                        foreach (var share in frameOpening.JoinedOpening.SillPool.SharedSegments)
                        {
                            foreach (FamilyInstance beam in share.Sill.GetAllBeams(doc, true))
                                horizontal.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), share.Sill.BottomSegment.UID, beam));
                        }

                        foreach (var share in frameOpening.JoinedOpening.HeaderPool.SharedSegments)
                        {
                            foreach (FamilyInstance beam in share.Header.GetAllBeams(doc, true))
                                horizontal.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), share.Header.TopSegment.UID, beam));
                        }

                        foreach (var share in frameOpening.JoinedOpening.TopSupportPool.SharedSegments)
                        {
                            foreach (FamilyInstance beam in share.Header.GetAllBeams(doc, true))
                                horizontal.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), 
                                    share.Header.TopSegment.UID, beam));
                        }
                    }

                }


            }
            catch
            {
            }

            // With default arguments only the standard nogging managers are read. This call is
            // outside the openings catch, so if it throws the outer catch returns only what the
            // openings gave.
            GetNoggingManagers().ForEach( nm =>
            {
                NoggingsManagerUtils.GetHozizontalLinesFromNoggingManager(nm, doc, ref horizontal);
            });

            // The left and right top plate groups are walked the same way, and every beam is
            // tagged TopStud under its segment UID.
            if (TopLeftProfileSegmentGroup?.Segments != null)
            {
                try
                {
                    foreach (TopProfileSegment topSegment in TopLeftProfileSegmentGroup.Segments)
                    {
                        foreach (FamilyInstance beam in topSegment.GetAllBeams(doc))
                        {
                            horizontal.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), topSegment.UID, beam , type : StudType.TopStud));
                        }
                    }

                }
                catch
                {
                }
            }

            if (TopRightProfileSegmentGroup?.Segments != null)
            {
                try
                {
                    foreach (TopProfileSegment topSegment in TopRightProfileSegmentGroup.Segments)
                    {
                        foreach (FamilyInstance beam in topSegment.GetAllBeams(doc))
                        {
                            horizontal.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), topSegment.UID, beam , type : StudType.TopStud));
                        }
                    }

                }
                catch
                {
                }
            }

            // Bottom plates, uncut segments, additional elements and pads share this catch, so an
            // exception outside their own inner catches skips everything that follows.
            try
            {
                if (BottomLeftProfileSegmentGroup?.Segments != null)
                {
                    try
                    {
                        foreach (BottomProfileSegment bottomSegment in BottomLeftProfileSegmentGroup.Segments)
                        {
                            foreach (FamilyInstance beam in bottomSegment.GetAllBeams(doc))
                            {
                                horizontal.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), bottomSegment.UID, beam , type : StudType.BottomStud));
                            }
                        }

                    }
                    catch
                    {
                    }
                }

                if (BottomRightProfileSegmentGroup?.Segments != null)
                {
                    try
                    {
                        foreach (BottomProfileSegment bottomSegment in BottomRightProfileSegmentGroup.Segments)
                        {
                            foreach (FamilyInstance beam in bottomSegment.GetAllBeams(doc))
                            {
                                horizontal.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), bottomSegment.UID, beam , type : StudType.BottomStud));
                            }
                        }

                    }
                    catch
                    {
                    }
                }
            
            
                // Fetched before its own try, so if this call throws, the additional elements and
                // the pads and covers are skipped too.
                var list = GetBottomPlateUnCutSegments();
                try
                {
                    foreach (var bottomSegment in list)
                    {
                        foreach (FamilyInstance beam in bottomSegment.GetAllBeams(doc))
                            horizontal.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), bottomSegment.UID, beam , type : StudType.BottomStud));
                    }

                }
                catch
                {
                }

            try
            {
                // Both the flag and a non-null Horizontal collection are needed. Items whose
                // CreatedSegment is null have no beams to add and are passed over.
                if (includeAdditionalHorizonalNogging && AdditionalElementsManager?.Horizontal != null)
                {
                    foreach (AdditionalElementCreateData nogg in AdditionalElementsManager.GetAllHorizontal())
                    {
                        if (nogg.CreatedSegment != null)
                        {
                            foreach (FamilyInstance beam in nogg.CreatedSegment.GetAllBeams(doc))
                                horizontal.Add(  new LineBeamAndSegmentUID(  beam.GetLocationCurveLineAsCopy(), nogg.CreatedSegment.UID, beam , type :StudType.HorAdditionalElementStud));
                        }
                    }
                }
            }
            catch
            {
            }

            // Pads and covers are added only on request. Each side needs the pad or cover, its
            // side group and that group's Segments all non-null, and they are tagged BottomPad or
            // TopCover.
            if (includeTopBottomPads)
            {
                if (BottomPad != null 
                    && BottomPad.LeftSegmentGroup != null 
                    && BottomPad.LeftSegmentGroup.Segments != null)
                {
                    try
                    {
                        foreach (BottomProfileSegment bottomSegment in BottomPad.LeftSegmentGroup.Segments)
                        {
                            foreach (FamilyInstance beam in bottomSegment.GetAllBeams(doc))
                                horizontal.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), bottomSegment.UID, beam , type : StudType.BottomPad));
                        }

                    }
                    catch
                    {
                    }
                }

                if (BottomPad != null 
                    && BottomPad.RightSegmentGroup != null
                    && BottomPad.RightSegmentGroup.Segments != null)
                {
                    try
                    {
                        foreach (BottomProfileSegment bottomSegment in BottomPad.RightSegmentGroup.Segments)
                        {
                            foreach (FamilyInstance beam in bottomSegment.GetAllBeams(doc))
                                horizontal.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), bottomSegment.UID, beam , type : StudType.BottomPad));
                        }

                    }
                    catch
                    {
                    }
                }



                if (TopCover != null 
                    && TopCover.LeftSegmentGroup != null
                    && TopCover.LeftSegmentGroup.Segments != null)
                {
                    try
                    {
                        foreach (TopProfileSegment topSegment in TopCover.LeftSegmentGroup.Segments)
                        {
                            foreach (FamilyInstance beam in topSegment.GetAllBeams(doc))
                                horizontal.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), topSegment.UID, beam , type : StudType.TopCover));
                        }

                    }
                    catch
                    {
                    }
                }

                if (TopCover != null
                    && TopCover.RightSegmentGroup != null
                    && TopCover.RightSegmentGroup.Segments != null)
                {
                    try
                    {
                        foreach (TopProfileSegment topSegment in TopCover.RightSegmentGroup.Segments)
                        {
                            foreach (FamilyInstance beam in topSegment.GetAllBeams(doc))
                                horizontal.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), topSegment.UID, beam , type : StudType.TopCover));
                        }

                    }
                    catch
                    {
                    }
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

            // Never null: if every source fails or is empty, the caller gets an empty list.
            return horizontal;
        }

        /// <summary>
        /// Finds the host's bearing type and this frame's configuration GUID, then hands both to
        /// the shared opening configuration manager together with the initial configuration name,
        /// the configuration type and the opening type.
        /// </summary>
        public FrameConfigurationData GetFrameConfigurationData(FramingHost frameHost, WallOpeningType openingsType = WallOpeningType.Window)
        {
            BearingType bearingType = BearingTypeUtilities.GetBearingType(frameHost.ParentHost);

            #region GUID
            // If DefaultFrameInfo is null or is not a FrameConfigurationInfo, the cast throws, the
            // exception is swallowed, and guid keeps this initial value.
            string guid = "";
            try
            {
                guid = ((FrameConfigurationInfo)this.DefaultFrameInfo).GUID;
            }
            catch
            {

            }
            #endregion



            // The `as` cast passes null when DefaultFrameInfo is not a FrameConfigurationInfo, so
            // the manager must cope with a null info next to the GUID.
            return Opening.CommonOpeningConfiguration.CommonOpeningConfigurationManager.GetFrameConfigurationData(this.DefaultFrameInfo as FrameConfigurationInfo, guid, this.CommonWallFrameInfo.InitialConfigurationName, this.GetConfigurationType(), bearingType, openingsType);
        }

        /// <summary>
        /// Fills only the parts of AdditionalElementsManager that are missing and leaves existing
        /// settings untouched. Both default objects are built first, so a failure while building
        /// them leaves even a null manager as it was, and the failure is swallowed.
        /// </summary>
        public void InitAdditionalManagerIfEmpty()
        {
            try
            {
                // The horizontal default takes its type from the first common type info of the top
                // plate after slope rotation.
                var def = new NoggingInfo(this.GetTopPlateRotateBySlope(StudType.TopStud).GetFirstCommonTypeInfoBase(), true, true);
                var ver = new Classes.DataClasses.AdditionalElement.Vertical.AdditionalVerticalInfo(DefaultFrameInfo.DefaultVerticalStudsInfo);
                if (AdditionalElementsManager == null)
                {
                    AdditionalElementsManager = new AdditionalElementManager
                    {
                        AdditionalHorizontalElementSettings = new NoggingSettings(def),
                        AdditionalVerElementSettings = ver
                    };
                }

                // Covers a manager that already exists but came without horizontal settings.
                if (AdditionalElementsManager.AdditionalHorizontalElementSettings == null)
                {
                    AdditionalElementsManager.AdditionalHorizontalElementSettings =
                        new NoggingSettings(def);
                }

                if (AdditionalElementsManager.AdditionalVerElementSettings == null)
                {
                    AdditionalElementsManager.AdditionalVerElementSettings = ver;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the same fill-if-null pattern with the given defaults. defaultFrameInfo is read
        /// only when something is missing, so a fully set BracingManager never touches it.
        /// </summary>
        public void InitBracingManagerIfEmpty(DefaultFrameInfo defaultFrameInfo)
        {

            try
            {
                if(BracingManager == null)
                    BracingManager = new BracingManager(defaultFrameInfo.DefaultBracingInfo , defaultFrameInfo.DefaultCornerBracingInfo);
                if(BracingManager.BracingSettings == null)
                    BracingManager.BracingSettings = defaultFrameInfo.DefaultBracingInfo;
                if(BracingManager.CornerBracingSettings == null)
                    BracingManager.CornerBracingSettings = defaultFrameInfo.DefaultCornerBracingInfo;
            }
            catch
            {

            }
        }

        /// <summary>
        /// A new BraceGroupManager is built from the default group settings, and a manager whose
        /// Settings are null gets the same defaults. Errors are swallowed.
        /// </summary>
        public void InitBracingGroupManagerIfEmpty(DefaultFrameInfo defaultFrameInfo)
        {
            try
            {
                if(BracingGroupManager == null)
                    BracingGroupManager = new BraceGroupManager(defaultFrameInfo.DefaultBracingGroupSettings);

                if (BracingGroupManager.Settings == null)
                    BracingGroupManager.Settings = defaultFrameInfo.DefaultBracingGroupSettings;
            }
            catch
            {

            }
        }




        /// <summary>
        /// Decides whether a beam is a top or bottom plate member by comparing UniqueIds with the
        /// beams of the relevant segments. When swapedBy90ClockWise is true, the right end segment
        /// counts as bottom and the left end segment as top; otherwise the bottom and top plate
        /// beams are used. Bottom is tested first, so a beam found in both sets returns BottomStud.
        /// No match, or any exception, gives INVALID.
        /// </summary>
        public StudType DefineBeamStudType(FamilyInstance beam , bool swapedBy90ClockWise )
        {
            try
            {

                if (swapedBy90ClockWise == true)
                {
                    if (GetRightEndFrameSegment().GetAllBeams(beam.Document).Any(x => x.UniqueId == beam.UniqueId))
                        return StudType.BottomStud;
                    if (GetLeftEndFrameSegment().GetAllBeams(beam.Document).Any(x => x.UniqueId == beam.UniqueId))
                        return StudType.TopStud;

                }
                else
                {
                    if (GetAllBottomPlateBeams(beam.Document).Any(x => x.UniqueId == beam.UniqueId))
                        return StudType.BottomStud;
                    if (GetAllTopPlateBeams(beam.Document).Any(x => x.UniqueId == beam.UniqueId))
                        return StudType.TopStud;

                }
            }
            catch
            {

            }

            return StudType.INVALID;
        }

        #endregion

        #region Offsets

        /// <summary>
        /// Gives the value from GetBottomOffsetBase.
        /// </summary>
        public double GetBottomOffset(bool withMargin = true)
        {
            return GetBottomOffsetBase();
        }

        /// <summary>
        /// An offset measured off the frame plane is stretched onto the sloped plane by dividing by
        /// the cosine of the host slope. For example, if SafeCos of the slope is 0.5, an offset of
        /// 0.5 becomes 1.0. Otherwise the stored offset is used as is.
        /// </summary>
        private double GetBottomOffsetBase()
        {
            if (CommonWallFrameInfo.BottomOffsetIsNotOnFramePlane)
            {
                return CommonWallFrameInfo.BottomOffset / DoubleUtilities.SafeCos(CommonWallFrameInfo.FrameHostSlope);
            }
            return CommonWallFrameInfo.BottomOffset;
        }

        /// <summary>
        /// Returned exactly as stored, with no slope correction.
        /// </summary>
        public double GetBottomSlopedOffset()
        {

            return CommonWallFrameInfo.BottomSlopedOffset;
        }

        /// <summary>
        /// Gives the value from GetTopOffsetBase.
        /// </summary>
        public double GetTopOffset(bool getCalculatedOffset = true)
        {
            return GetTopOffsetBase();
        }

        /// <summary>
        /// This is the top-side twin of GetBottomOffsetBase: an off-plane top offset is divided by
        /// the cosine of the host slope.
        /// </summary>
        private double GetTopOffsetBase()
        {
            if (CommonWallFrameInfo.TopOffsetIsNotOnFramePlane)
            {
                return CommonWallFrameInfo.TopOffset / DoubleUtilities.SafeCos(CommonWallFrameInfo.FrameHostSlope);
            }
            return CommonWallFrameInfo.TopOffset;
        }

        /// <summary>
        /// Returned exactly as stored, like the bottom sloped offset.
        /// </summary>
        public double GetTopSlopedOffset()
        {
            return CommonWallFrameInfo.TopSlopedOffset;
        }

        #endregion


        /// <summary>
        /// Builds a new list from the flags in this order: simple vertical, standard, vertical plus
        /// the free vertical manager, then cut-opening managers. Setting both onlyVerticalSimple
        /// and verticalManagers adds the vertical managers twice. With no flag set the list is
        /// empty.
        /// </summary>
        public List<NoggingsManager> GetNoggingManagers( bool standartManagers = true , bool verticalManagers = false, bool cutOpeningManagers = false , bool onlyVerticalSimple = false )
        {
            List<NoggingsManager> res = new List<NoggingsManager>();


            if(onlyVerticalSimple)
                res.AddRange(VerticalNoggingManagers.Managers);

            if (standartManagers)
            {
                res.AddRange(NoggingManagers.Managers);
            }

            if (verticalManagers)
            {
                res.AddRange(VerticalNoggingManagers.Managers);
                res.Add(VerticalFreeNoggingManager);
            }

            if (cutOpeningManagers)
            {
                res.AddRange(CutOpeningNoggingManagers.Managers);
            }

            return res;
        }


        /// <summary>
        /// For a host that is a part this is zero. Otherwise it is the main layer's
        /// DistanceFromExternalToCenter, or zero when the layer info or main layer is missing.
        /// </summary>
        public double GetDistanceFromFrameHostExternalSideToTopOfThisFrameLayer(FramingHost frameHost)
        {
           if(frameHost != null && frameHost.IsPart()) return 0;


           return this.LayerInfo?.MainLayer?.DistanceFromExternalToCenter ?? 0;
        }


        /// <summary>
        /// Adds half the main layer width to the base distance. For example, a base of 0.2 and a
        /// width of 0.1 give 0.25. A missing width adds nothing.
        /// </summary>
        public double GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer(FramingHost frameHost)
        {
            var r1 = this.GetDistanceFromFrameHostExternalSideToTopOfThisFrameLayer(frameHost) ;
            var r2 = (this.LayerInfo?.MainLayer?.Layer?.Width / 2);
            return r1 + (r2 ?? 0);
        }

                /// <summary>
                /// Adds the full main layer width to the same base, so a base of 0.2 and a width of
                /// 0.1 give 0.3.
                /// </summary>
                public double GetDistanceFromFrameHostExternalSideToBottomOfThisFrameLayer( FramingHost frameHost)
        {
            var r1 = this.GetDistanceFromFrameHostExternalSideToTopOfThisFrameLayer(frameHost);
            var r2 = this.LayerInfo?.MainLayer?.Layer?.Width;
            return r1 + (r2 ?? 0);
        }




        /// <summary>
        /// For wood walls, rotation is on exactly when formulas for wood elements are disabled.
        /// Other walls follow the global setting. GetCreateBeamData uses this as
        /// RotateFacingLeftToRight.
        /// </summary>
        public bool Get180()
        {
      
            if (GLOBAL_STATE.IsWoodWall())
            {
                return !this.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;
            }
            else
            {
                return GLOBAL_SETTINGS.ROTATE180_BY_WALL_DRAW_DIRECTION;
            }
        }

        /// <summary>
        /// Each call builds new settings, so later changes to the tool settings show up only in
        /// settings made afterwards.
        /// </summary>
        public CreateBeamSettings GetCreateBeamData()
        {
            return new CreateBeamSettings
            {
                RotateFacingLeftToRight = Get180(),
                ZJusztification = this.CommonWallFrameInfo.ToolsSettings.ZJustification.GetRevitZJustification(),
                FrameType = this.GetConfigurationType()
            };
        }

            /// <summary>
            /// Finds the ridge beam whose curve midpoint is nearest to the point, measured by
            /// GetDistance along the frame's LeftToRight vector. It is returned only if that
            /// distance is below 0.3.
            /// </summary>
            private Element GetTopCornerRidgeClosestTo(XYZ point, Document doc)
        {
            try
            {
                // With no ridge beams, FirstOrDefault yields null and reading Distance throws. The
                // catch turns this into a null result.
                var closest = GetTopRidgeBeams(doc, this).Select( x => new
                { Ridge = x , Distance = point.GetDistance( x.GetLocationCurveCurve().GetMiddlePointOfCurve() , CommonWallFrameInfo.FrameV.LeftToRight ) }).OrderBy( x => x.Distance).FirstOrDefault();

                if (closest.Distance < 0.3)
                    return closest.Ridge;
            }
            catch
            {
            }

            return null;
        }
    }
}
