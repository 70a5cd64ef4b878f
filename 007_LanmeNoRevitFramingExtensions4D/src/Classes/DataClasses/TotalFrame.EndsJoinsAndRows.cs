/*
 * Removes a frame from its host's stored data, gathers the beams of the frame's end segments and
 * of its profile plate rows, records T-joins, finds which part of the frame owns a given stud UID,
 * applies default settings and finds profile nodes by UID. Deletion reads the host's
 * extensible-storage string map, takes this frame's main layer out of it, writes the map back,
 * deletes the frame's elements and drops the whole entity once no framed layer is left. Each stud
 * lookup asks the FramingBeamsMngr of one candidate segment after another whether it holds the
 * UID. Nearly every method swallows exceptions and returns what it has so far: a partial or empty
 * list, null, or a default index.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using System.Xml.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    { 
        /// <summary>
        /// The map is written back to the host before the frame's elements are deleted, and the
        /// entity is removed only after both. If the schema cannot be had, nothing is changed; any
        /// exception ends the method silently.
        /// </summary>
        public void DeleteFrameFrom(FramingHost element)
        {
            try
            {
                // Built from the host's document and this frame's main layer; if that throws,
                // layerInfo stays null and the else branch below removes the host's whole frame
                // entity.
                HostObjectLayerForConfig layerInfo = null;
                try
                {
                    layerInfo = new HostObjectLayerForConfig(element.Document, LayerInfo.MainLayer);
                }
                catch { }
              
                // Creates the schema on first use, so a host that never stored a frame still gets
                // a schema here.
                var schema = WallFrameDataPerisistance.GetOrCreateSchema();
                if (schema != null)
                {
                    // A fresh entity and an empty map stand in when the host has no valid entity
                    // yet, so the code below always has an entity and a map to work on.
                    Entity entity = new Entity(schema);
                    var elementEntity = element.DirectFrameHost.GetEntity(schema);
                    IDictionary<string, string> myClass = new Dictionary<string, string>();
                    Field field = schema.GetField(WallFrameDataPerisistance.FieldName);

                    // An existing entity replaces the fresh one, and its stored map replaces the
                    // empty one.
                    if (elementEntity.IsValid())
                    {
                        entity = elementEntity;
                        myClass = entity.Get<IDictionary<string, string>>(field);
                    }

                    if (layerInfo != null)
                    {
                        // The layer list is read from the map, this layer is removed from it and
                        // from the map's own entries, and the shortened list is saved into the
                        // same map before the map is set on the entity and the entity on the host.
                        LayerFrames layers = TotalFrameUtils.GetLayerFramesInfo(myClass);

                        layers.Remove(layerInfo);
                                              
                        TotalFrameUtils.DeleteLayerFromStringMap(myClass, layerInfo);
                        TotalFrameUtils.SaveLayerFramesToStringMap(myClass, layers);
                        entity.Set<IDictionary<string, string>>(field, myClass);

                        element.DirectFrameHost.SetEntity(entity);


                        try
                        {
                            // Removes this frame's elements from the document; a failure here is
                            // ignored so that the empty-layers check below still runs.
                            FrameDeleter deleter = new FrameDeleter(element.Document);
                            deleter.Delete(this);
                        }
                        catch
                        {

                        }

                        // if there is any layer we leave it, if not delete the FrameENtity
                        if (layers.FramedLayers.Count == 0)
                        {
                            TotalFrameUtils.DeleteEntity(element);
                        }

                    }
                    else 
                    {
                        // Without layer info the single layer cannot be removed, so the host's
                        // whole frame entity is removed instead.
                        TotalFrameUtils.DeleteEntity(element);
                    }
                   
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Start beams come first, then end beams, in one list.
        /// </summary>
        public List<FamilyInstance> GetWallEndBeams(Document doc)
        {
            List<FamilyInstance> allbeams = GetWallStartSegmentBeams(doc);

            allbeams.AddRange(GetWallEndSegmentBeams(doc));

            return allbeams;
        }
        /// <summary>
        /// The start of the wall is the Left side of the frame.
        /// </summary>
        public List<FamilyInstance> GetWallStartSegmentBeams(Document doc)
        {
            return GetWallStartEndSegmentBeams(doc, FrameSide.Left);
        }
        /// <summary>
        /// The end of the wall is the Right side of the frame.
        /// </summary>
        public List<FamilyInstance> GetWallEndSegmentBeams(Document doc)
        {
            return GetWallStartEndSegmentBeams(doc, FrameSide.Right);

        }
        /// <summary>
        /// Beams of every side segment on the given side, in SideSegments order; for example two
        /// Left segments with 3 and 2 beams give 5 beams. A segment whose GetAllBeams throws is
        /// skipped and the rest are still collected; a null SideSegments gives an empty list.
        /// </summary>
        public List<FamilyInstance> GetWallStartEndSegmentBeams(Document doc, FrameSide side)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();

            try
            {
                foreach (EndFrameSegment segment in SideSegments.Where(x => x.Side == side))
                {
                    try
                    {

                        List<FamilyInstance> segmentbeams = segment.GetAllBeams(doc);


                        beams.AddRange(segmentbeams);

                    }
                    catch { }
                }
            }
            catch { }

            return beams;

        }

        /// <summary>
        /// Builds a T-join from the centre line of the connecting wall in the current layer's
        /// profile, adds it to the frame's TJoinsManger with the gaps and splits of the layer, and
        /// returns it.
        /// </summary>
        public TJoinInfo AddTJoin(FramingHost frameHost, Wall connectingWall, WallAndInteger wai, HostObjectProfileInLayer currentWallProfile, List<SegmentSplitInfo> gapsInLayerAndSplits)
        {
            TJoinInfo joinInfo = new TJoinInfo();

            Autodesk.Revit.DB.Line line = TotalFrameUtils.GetCenterLine(wai, frameHost.Document, frameHost, connectingWall, currentWallProfile);

            Wall mainWall = null;

            // For a cross join the main wall comes back through the out argument; when a main core
            // line is found, the join is marked as a Cross connection.
            try
            {
                if (wai != null)
                {
                    if (wai.IsCrossJoin)
                    {
                        var mainLine = wai.GetCrossJoinMainCoreLine(out mainWall);

                        if (mainLine != null)
                        {

                            XYZ startpoint = currentWallProfile.ProfilePlane.PointProjectionOnPlane(CurveUtils.GetEndPoint(mainLine, 0));
                            Autodesk.Revit.DB.Line newStudLine = LineUtils.NewLineBound(startpoint, startpoint + XYZ.BasisZ * 10);

                            line = TotalFrameUtils.GetCenterLine(wai, frameHost.Document, frameHost, connectingWall, currentWallProfile);

                            joinInfo.TConnectionType = FramingJoins.JoinTypes.TJoinConnectionType.Cross;
                        }
                    }
                }
            }
            catch
            {

            }

            // The centre segment has number 0 and no side, since it lies between the frame's ends.
            joinInfo.CenterSegment = new VerticalFrameSegment(line, 0, FrameSide.Undefined);
            joinInfo.ConnectorWallUID = connectingWall.UniqueId;

            // When the cross join gave a main wall, its UID replaces the connecting wall's as the
            // connector.
            if(mainWall != null)
            {
                joinInfo.ConnectorWallUID = mainWall.UniqueId;
            }

            // The manager is created on the first T-join the frame gets.
            if (TJoinsManger == null)
            {
                TJoinsManger = new TJoinManager();
            }
         
            TJoinsManger.Add(joinInfo, gapsInLayerAndSplits);


            return joinInfo;
        }

        /// <summary>
        /// Returns the first side segment whose beam manager holds the stud UID, with its position
        /// in SideSegments through index. When none holds it, or the UID is blank, the result is
        /// null and index is 0, the same index as a hit on the first segment, so callers must check
        /// the segment for null rather than the index.
        /// </summary>
        public EndFrameSegment FindEndSegmentByStud(string studUid, out int index)
        {
            index = 0;

            EndFrameSegment endSegment = null;
           
            try
            {
                if(!string.IsNullOrWhiteSpace(studUid))
                {
                    if (this.SideSegments != null && this.SideSegments.Count > 0)
                    {
                        for (int i = 0; i < this.SideSegments.Count; i++)
                        {
                            EndFrameSegment segment = this.SideSegments[i];
                            if (segment != null)
                            {

                                if (segment.ProfileCurve?.FramingBeamsMngr !=null)
                                {

                                    if (segment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid))
                                    {
                                        index = i;

                                        return segment;
                                    }

                                }

                            }
                        }

                    }
                }

                

            }
            catch
            {

            }

            return endSegment;

        }

        /// <summary>
        /// Returns the first T-join whose centre segment's beam manager holds the stud UID; a blank
        /// UID, a missing manager or no match gives null.
        /// </summary>
        public TJoinInfo FindTJoinByStud(string studUid)
        {
            TJoinInfo foundJoin = null;

            try
            {
                if (!string.IsNullOrWhiteSpace(studUid))
                {
                    if (TJoinsManger != null)
                    {
                        if (TJoinsManger.TJoins != null)
                        {
                            foundJoin = TJoinsManger.TJoins.Find(x =>
                            (
                                x != null
                            &&
                                x.CenterSegment != null
                            &&
                                x.CenterSegment.ProfileCurve != null
                            &&
                                x.CenterSegment.ProfileCurve.FramingBeamsMngr !=null
                            &&
                                x.CenterSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid)
                            )
                            );
                        }
                    }
                }
            }
            catch
            {

            }

            return foundJoin;

        }
        /// <summary>
        /// Searches horizontal elements, then vertical elements, then vertical support studs, then
        /// vertical blocks, and stops at the first list that holds the stud UID; the caller casts
        /// the returned object by the type given through the out argument. The type is set whenever
        /// a list is present, even when it gives no match, so with no match it names the last list
        /// that was searched, or Vertical when none was searched.
        /// </summary>
        public object FindAdditionalElementByStud(string studUid, out AdditionalElementType additionalElementType)
        {
            object foundElement = null;

            additionalElementType = AdditionalElementType.Vertical;

            try
            {
                if (!string.IsNullOrWhiteSpace(studUid))
                {
                    if (AdditionalElementsManager!= null)
                    {

                        // find in Horizontal elements
                        if (AdditionalElementsManager.Horizontal != null)
                        {
                            // The null check is on Horizontal, but the search runs over
                            // GetAllHorizontal().
                            foundElement = AdditionalElementsManager.GetAllHorizontal().Find(x =>
                            (
                                x?.CreatedSegment?.ProfileCurve?.FramingBeamsMngr != null
                            &&
                                x.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid)
                            )
                            );

                            additionalElementType = AdditionalElementType.Horizontal;
                        }

                        // find in vertical elements
                        if (foundElement == null)
                        {
                            if (AdditionalElementsManager.Vertical != null )
                            {
                                foundElement = AdditionalElementsManager.Vertical.Find(x =>
                                (
                                 x?.CreatedSegment?.ProfileCurve != null
                                &&
                                    x.CreatedSegment.ProfileCurve.FramingBeamsMngr != null
                                &&
                                    x.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid)
                                )
                                );

                                additionalElementType = AdditionalElementType.Vertical;
                            }
                        }

                        // find in vertical suport studs elements
                        if (foundElement == null)
                        {
                            if (AdditionalElementsManager.VerticalSupportStuds != null)
                            {
                                foundElement = AdditionalElementsManager.VerticalSupportStuds.Find(x =>
                                (
                                 x?.CreatedSegment?.ProfileCurve?.FramingBeamsMngr != null
                                &&
                                    x.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid)
                                )
                                );

                                additionalElementType = AdditionalElementType.SupportStudVertical;
                            }
                        }

                        // find in Vertical Block  elements
                        if (foundElement == null)
                        {
                             
                            if (AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks != null)
                            {
                                foundElement = AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks.Find(x =>
                                (
                                    x?.CreatedSegment?.ProfileCurve?.FramingBeamsMngr != null
                                &&
                                    x.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid)
                                )
                                );

                                additionalElementType = AdditionalElementType.VerticalBlock;
                            }

                        }


                    }
                }



            }
            catch
            {

            }

            return foundElement;

        }


        /// <summary>
        /// Unless applyRealDefaults is set, the frame's own stud spacing values are first written
        /// into the caller's defaultFrameInfo, so the defaults then applied to CommonWallFrameInfo
        /// keep this frame's edge distances and spacing. With cloneFrameConfig the frame keeps an
        /// XML copy; otherwise it shares the caller's object. An exception part way through leaves
        /// the steps done so far in place.
        /// </summary>
        public void SetDefault(DefaultFrameInfo defaultFrameInfo, bool applyRealDefaults = false, bool apllyInstanceToolSettings = false, bool cloneFrameConfig = true)
        {
            try
            {

                if(!applyRealDefaults)
                {
                    {
                        CopyCommonWallFrameInfoStudInfoToDefaultVerticalStudsInfo(defaultFrameInfo);
                    }
                }
                
                CommonWallFrameInfo = CommonFrameInfo.ApplyDefaults(CommonWallFrameInfo, defaultFrameInfo, true);
               

                if (cloneFrameConfig)
                {
                    DefaultFrameInfo = ObjectCopier.CloneXML(defaultFrameInfo);
                }
                else
                {
                    DefaultFrameInfo = defaultFrameInfo;
                }


                if (apllyInstanceToolSettings)
                {
                    // Tool settings and filter are taken from the frame's own DefaultFrameInfo,
                    // which is the copy when cloneFrameConfig is set.
                    CommonWallFrameInfo.ToolsSettings = DefaultFrameInfo.DefaultWallFrame.ToolsSettings;
                    CommonWallFrameInfo.Filter = DefaultFrameInfo.DefaultWallFrame.Filter;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Writes into the passed object itself, not a copy, so the caller's defaults change as
        /// well.
        /// </summary>
        public void CopyCommonWallFrameInfoStudInfoToDefaultVerticalStudsInfo(DefaultFrameInfo defaultFrameInfo)
        {
            // copying walls local edge stud 1-distance to default setting
            defaultFrameInfo.DefaultVerticalStudsInfo.DGL1 = CommonWallFrameInfo.DGL1;
            // The right edge stud distance is copied alongside the left one.
            defaultFrameInfo.DefaultVerticalStudsInfo.DGR1 = CommonWallFrameInfo.DGR1;

            // The remaining fields carry the frame's offset rule, spacing types and spacing value
            // into the defaults.
            defaultFrameInfo.DefaultVerticalStudsInfo.SameStartEndOffset = CommonWallFrameInfo.SameStartEndOffset;
            defaultFrameInfo.DefaultVerticalStudsInfo.StudSpacingType = CommonWallFrameInfo.StudSpacingType;
            defaultFrameInfo.DefaultVerticalStudsInfo.FirstStudSpacingType = CommonWallFrameInfo.FirstStudSpacingType;
           
            defaultFrameInfo.DefaultVerticalStudsInfo.Spacing = CommonWallFrameInfo.Spacing;

        }

        /// <summary>
        /// First top node whose UID matches exactly; no match, or a list that throws, gives null.
        /// </summary>
        public ProfileNode SearchTopNode(string uid)
        {
            TopProfileNode node = null;

            try
            {
                node = TopProfileNodes.Find(x => ( x.UID == uid));
            }
            catch
            {

            }


            return node;
        }
        /// <summary>
        /// First bottom node whose UID matches exactly; no match, or a list that throws, gives
        /// null.
        /// </summary>
        public ProfileNode SearchBottomNode(string uid)
        {
            BottomProfileNode node = null;

            try
            {
                node = BottomProfileNodes.Find(x => (x.UID == uid));
            }
            catch
            {

            }


            return node;
        }

        #region Top Profil Beaqms
        /// <summary>
        /// Joins, in segment order, the beams TotalFrameUtils.GetTopSegmentMostBottomBeams gives
        /// for each segment of the group; a null group or segment list gives an empty list.
        /// </summary>
        public List<FamilyInstance> GetTopProfileMostBottomBeams(Document doc, ProfileSegmentGroup<TopProfileSegment> topSegmentGroup)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();

            try
            {
                if (topSegmentGroup != null)
                {
                    if (topSegmentGroup.Segments != null)
                    {
                        foreach (TopProfileSegment segment in topSegmentGroup.Segments)
                        {
                            beams.AddRange(TotalFrameUtils.GetTopSegmentMostBottomBeams(doc, segment, false));
                        }

                    }
                }
            }
            catch
            {

            }

            return beams;

        }
        /// <summary>
        /// Joins, in segment order, what TotalFrameUtils.GetSegmentMostBottomBeam gives for each
        /// segment of the group; a null group or segment list gives an empty list.
        /// </summary>
        public List<FamilyInstance> GetTopProfileMostTopBeams(Document doc, ProfileSegmentGroup<TopProfileSegment> topSegmentGroup)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();

            try
            {
                if (topSegmentGroup != null)
                {
                    if (topSegmentGroup.Segments != null)
                    {
                        foreach (TopProfileSegment segment in topSegmentGroup.Segments)
                        {
                            beams.AddRange(TotalFrameUtils.GetSegmentMostBottomBeam(doc, segment, false));

                        }

                    }
                }
            }
            catch
            {

            }

            return beams;

        }

        /// <summary>
        /// Rows of the left group come before those of the right group, both read as top stud
        /// plates. Rows are appended segment by segment and not merged, so the same row number can
        /// appear more than once.
        /// </summary>
        public List<Tuple<int, List<List<FamilyInstance>>>> GetTopProfileBeamsInRows(Document doc)
        {
            List<Tuple<int, List<List<FamilyInstance>>>> rows = new List<Tuple<int, List<List<FamilyInstance>>>>();

            rows.AddRange(GetProfileBeamsInRows(doc, TopLeftProfileSegmentGroup, StudType.TopStud));
            rows.AddRange(GetProfileBeamsInRows(doc, TopRightProfileSegmentGroup, StudType.TopStud));

            return rows;
        }

        /// <summary>
        /// A frame without a top cover gives an empty list; an exception in the left group also
        /// skips the right group.
        /// </summary>
        public List<Tuple<int, List<List<FamilyInstance>>>> GetTopCoverBeamsInRows(Document doc)
        {
            List<Tuple<int, List<List<FamilyInstance>>>> rows = new List<Tuple<int, List<List<FamilyInstance>>>>();
            if (TopCover != null)
            {
                try
                {
                    rows.AddRange(GetProfileBeamsInRows(doc, TopCover.LeftSegmentGroup, StudType.TopCover));
                    rows.AddRange(GetProfileBeamsInRows(doc, TopCover.RightSegmentGroup, StudType.TopCover));
                }
                catch { }
            }
            return rows;
        }

        /// <summary>
        /// A frame without a bottom pad gives an empty list; an exception in the left group also
        /// skips the right group.
        /// </summary>
        public List<Tuple<int, List<List<FamilyInstance>>>> GetBottomPadBeamsInRows(Document doc)
        {
            List<Tuple<int, List<List<FamilyInstance>>>> rows = new List<Tuple<int, List<List<FamilyInstance>>>>();
            if (BottomPad != null)
            {
                try
                {
                    rows.AddRange(GetProfileBeamsInRows(doc, BottomPad.LeftSegmentGroup, StudType.BottomPad));
                    rows.AddRange(GetProfileBeamsInRows(doc, BottomPad.RightSegmentGroup, StudType.BottomPad));
                }
                catch { }
            }

            return rows;
        }

        /// <summary>
        /// For each segment, the custom connection block set for that segment and plate type is
        /// looked up and handed with the segment's framing beams to the binder, which groups them
        /// into rows. Segments without a block setting pass a null block.
        /// </summary>
        private List<Tuple<int, List<List<FamilyInstance>>>> GetProfileBeamsInRows<T>(Document doc, ProfileSegmentGroup<T> topSegmentGroup, StudType plateType) where T : ProfileSegment
        {
            List<Tuple<int, List<List<FamilyInstance>>>> rows = new List<Tuple<int, List<List<FamilyInstance>>>>();
            try
            {
                if (topSegmentGroup?.Segments != null)
                {
                    foreach (T segment in topSegmentGroup.Segments)
                    {
                        CustomConnectionBase customConnection = PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment, this, plateType)?.Block;
                            
                        rows.AddRange(GetSegmentBeamsInRows(segment, customConnection, doc));
                    }

                }
            }
            catch
            {

            }

            return rows;
        }

        private List<Tuple<int, List<List<FamilyInstance>>>> GetSegmentBeamsInRows(ProfileSegment segment, CustomConnectionBase customConnection, Document doc)
        {
            return CustomJoinToBeamsBinder.BindToInRows(segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams, customConnection, doc);
        }

        /// <summary>
        /// Groups the framing beams of every bottom segment by row and depth, where beam i goes to
        /// row i / depthRowCount and depth i % depthRowCount. With depthRowCount 2, beams 0 to 3
        /// fall in row 0 depth 0, row 0 depth 1, row 1 depth 0 and row 1 depth 1. Unlike the top
        /// rows, equal row and depth numbers from different segments are merged into one entry.
        /// </summary>
        public List<Tuple<int, List<Tuple<int, List<FamilyInstance>>>>> GetBottomProfileBeamsInRows(Document doc, ProfileSegmentGroup<BottomProfileSegment> bottomSegmentGroup, int depthRowCount)
        {
            var rows = new List<Tuple<int, List<Tuple<int, List<FamilyInstance>>>>>();

            try
            {
                if (bottomSegmentGroup?.Segments != null)
                {
                    foreach (BottomProfileSegment segment in bottomSegmentGroup.Segments)
                    {
                        for (int i = 0; i < segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count; i++)
                        {
                            // Null beams are skipped, but they still count toward i, so they shift
                            // the row and depth of the beams after them.
                            var studBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i];
                            if (studBeam != null)
                            {

                                int index = i;
                                try
                                {
                                    index = i / depthRowCount;
                                }
                                catch { }

                                Tuple<int, List<Tuple<int, List<FamilyInstance>>>> row = rows.Find(x => (x.Item1 == index));

                                if (row == null)
                                {
                                    // Each beam is stored together with its split pieces, as
                                    // GetBeamAndSplittedBeams gives them.
                                    rows.Add(new Tuple<int, List<Tuple<int, List<FamilyInstance>>>>(index, new List<Tuple<int, List<FamilyInstance>>> { new Tuple<int, List<FamilyInstance>>(i % depthRowCount, studBeam.GetBeamAndSplittedBeams(doc, true)) }));
                                }
                                else
                                {
                                    Tuple<int, List<FamilyInstance>> depth = row.Item2.Find(x => (x.Item1 == i % depthRowCount));
                                    if (depth != null)
                                    {
                                        depth.Item2.AddRange(studBeam.GetBeamAndSplittedBeams(doc, true));
                                    }
                                    else
                                    {
                                        row.Item2.Add(new Tuple<int, List<FamilyInstance>>(i % depthRowCount, studBeam.GetBeamAndSplittedBeams(doc, true)));
                                    }

                                }

                            }
                        }
                    }

                }
            }

            catch
            {

            }

            return rows;
        }

        /// <summary>
        /// Per segment, the most-top beams of its own plates; a segment that adds none and has an
        /// uncut segment marked to be placed gives that uncut segment's beams instead.
        /// </summary>
        private List<FamilyInstance> GetBottomProfileMostTopBeams(Document doc, ProfileSegmentGroup<BottomProfileSegment> bottomSegmentGroup)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();

            try
            {
                if (bottomSegmentGroup != null)
                {
                    if (bottomSegmentGroup.Segments != null)
                    {
                        foreach (BottomProfileSegment segment in bottomSegmentGroup.Segments)
                        {
                            // Count before this segment, so the check below can tell whether the
                            // segment added any beams.
                            int counter = beams.Count;
                            if (segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null)
                            {
                                beams.AddRange(TotalFrameUtils.GetBottomSegmentMostTopBeams(doc, segment, false));
                            }
                            if (segment?.UnCutSegment != null && segment.PlaceUncutSegment && beams.Count == counter)
                            {
                                beams.AddRange(TotalFrameUtils.GetBottomSegmentMostTopBeams(doc, segment.UnCutSegment, false));
                            }
                          

                        }

                    }
                }
            }
            catch
            {

            }

            return beams;

        }
        /// <summary>
        /// Joins the most-bottom beams of each segment that GetBottomPlateSegments(true) returns;
        /// an exception ends the loop and keeps the beams gathered so far.
        /// </summary>
        public List<FamilyInstance> GetBottomProfileMostBottomBeams(Document doc)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();

            try
            {
                var botomSegments = GetBottomPlateSegments(true);
                foreach (ProfileSegment segment in  botomSegments)
                {
                    beams.AddRange(TotalFrameUtils.GetSegmentMostBottomBeam(doc, segment, false));
                }

            }
            catch
            {

            }

            return beams;
        }
        #endregion
    }
}
