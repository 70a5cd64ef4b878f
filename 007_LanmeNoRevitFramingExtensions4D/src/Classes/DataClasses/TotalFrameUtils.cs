/*
 * Reads the per-layer framing data that the program stores in Revit extensible storage on walls,
 * floors, roofs and their parts, turns it into TotalFrame objects, and collects the framing beam
 * instances of those frames with copies of their location lines. GetEntity fetches the storage
 * entity from the element; its string dictionary holds a "WallLayerFrames" index of framed layers,
 * plus one XML value per frame component under each layer's DicNames keys. GetLayerFramesInfo
 * parses the index, ReadLayerFrame fills a TotalFrame, and RefreshInfo then writes host-derived
 * vectors and types into it and runs data migrations. Callers must go through RefreshInfo before
 * using a frame, because geometry and fetch helpers rely on FrameV, StartToEndDirection and the
 * migrated joins it sets. The remaining helpers compute T-join points, frame widths, end planes
 * and curve end offsets, and gather studs, trimmers, cripples, ridges and noggings according to
 * fetch settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.CollectionExtensions;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Bounds;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.V;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.TouchingWalls;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Serializer = LanmeNo.Utilities.SerializationUtils.Serializer;
using ExtentionsSerializer = LanmeNo.Revit.Extentions.Utilities.Serializer;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public static class TotalFrameUtils
    {
        /// <summary>
        /// Returns the horizontal part of the wall normal n, built as -((n × Z) × Z), which expands
        /// to n - Z(n·Z). Example: n = (0,1,0) gives n × Z = (1,0,0), negated (-1,0,0), crossed
        /// with Z gives (0,1,0), so a horizontal normal comes back unchanged. The segmentSide
        /// argument does not affect the result.
        /// </summary>
        public static XYZ GetPushToRightDirection(FrameSide segmentSide, Wall wall)
        {
            XYZ pushDir = VectorUtils.GetWallNormal(wall).CrossProduct(XYZ.BasisZ).Negate().CrossProduct(XYZ.BasisZ);
            return pushDir;
        }

        public static TJoinInfo CreateTJoinInfo(WallAndInteger wai, Document doc, FramingHost frameHost, Wall connectingWall, HostObjectProfileInLayer currentWallProfile)
        {

            // The center line marks where the connecting wall meets this layer; it becomes the
            // single vertical segment of the T-join.
            Line centerLine = GetCenterLine(wai, doc, frameHost, connectingWall, currentWallProfile);

            // Index 0 and FrameSide.Undefined are used because a T-join stud belongs to neither
            // frame end; the connecting wall is kept by UniqueId so the join can be found again
            // after the document is reopened.
            return new TJoinInfo()
            {
                CenterSegment = new VerticalFrameSegment(centerLine, 0, FrameSide.Undefined),
                ConnectorWallUID = connectingWall.UniqueId
            };
        }

        public static Line GetCenterLine(WallAndInteger wai, Document doc, FramingHost frameHost, Wall connectingWall, HostObjectProfileInLayer currentWallProfile)
        {
            // The connecting wall is measured on its core layer, while this wall uses the curve of
            // the layer currently being framed, so the point lands on the framed layer even when
            // that layer is off the core.
            Curve lcConnecting = HostObjectProfileUtilities.GetCoreLayerCurve(connectingWall);
            double thisCoreWidth;

            // thisCoreWidth receives the width of the current layer and is used later to shift
            // this layer's curve by half that width toward the face where the connecting wall
            // arrives.
            Curve lc = currentWallProfile.GetCurrentLayerCurve(out thisCoreWidth, true);
            XYZ intersectionPoint = TotalFrameUtils.GetTIntersectionPoint(wai, frameHost, connectingWall, lcConnecting, lc, currentWallProfile.ProfilePlane, thisCoreWidth);

            // Fallback result: a vertical line of length 10 in internal units (feet in Revit)
            // rising from the intersection point, used when the profile cannot be cut.
            Line edgeLine = LineUtils.NewLineBound(intersectionPoint, intersectionPoint + XYZ.BasisZ * 10);

            // The try block replaces the fallback with the real vertical extent of the layer
            // profile at the intersection point; any exception leaves the fallback line in place.
            try
            {
                XYZ intersectP0, intersectP1;
                IProfileIntersectionProvider provider = new ProfileIntersectionProvider(currentWallProfile.Profile, currentWallProfile.ProfilePlane);
                // Casts a vertical ray through the point against the layer profile; the two out
                // points are where the ray enters and leaves the profile.
                provider.ProvideIntersection(doc, intersectionPoint, XYZ.BasisZ, out intersectP0, out intersectP1);
                // Both ends are needed for a bounded line; if either is missing, the 10-unit
                // fallback is kept.
                if (intersectP0 != null && intersectP1 != null)
                {
                    edgeLine = LineUtils.NewLineBound(intersectP0, intersectP1);
                }
            }
            catch { }
            return edgeLine;
        }


        /// <summary>
        /// Runs in three steps: intersect the connecting wall's core curve with this layer's datum
        /// plane, refine that point with the half-width offset overload, then project the result
        /// onto this layer's core curve so the returned point always lies on it.
        /// </summary>
        public static XYZ GetTIntersectionPoint(WallAndInteger wai, FramingHost frameHost, Wall connectingWall, Curve connectingCoreLine, Curve currentCoreCurve, FrameDatumPlane currentFrameDatumPlane, double currentLayerWidth)
        {
            XYZ point;
            // The true argument goes to CurvePlaneIntersection unchanged; the raw point it returns
            // is only a starting value, because the next call may replace it.
            point = currentFrameDatumPlane.CurvePlaneIntersection(connectingCoreLine, true);

            point = TotalFrameUtils.GetTIntersectionPoint(frameHost, connectingWall, wai, point, currentCoreCurve, currentLayerWidth);

            // Projection removes any sideways or vertical drift picked up from the plane
            // intersection or the offset curve.
            point = ProjectionUtils.GetPointProjected(currentCoreCurve, point);
            return point;
        }

        /// <summary>
        /// Reports whether the stored layer index of the host lists a framed layer equal to the
        /// given one. It only parses the "WallLayerFrames" entry and does not deserialize any frame
        /// data. A null host or layer, a missing or invalid entity, or any exception gives false.
        /// </summary>
        internal static bool HasFrameInLayer(this FramingHost host, CompoundStructureLayerInfo layer)
        {

            try
            {
                if (host != null && layer != null)
                {
                    Entity entity = GetEntity(host);
                    if (entity != null && entity.IsValid())
                    {
                        var dic = entity.Get<IDictionary<string, string>>(WallFrameDataPerisistance.FieldName);
                        var layerFrames = GetLayerFramesInfo(dic);
                        // RefreshLayers is called with the host object type before comparing, so
                        // stored layer descriptions are brought up to date with the current type's
                        // structure; otherwise LayerComparer could miss a layer whose stored data
                        // is stale.
                        layerFrames.RefreshLayers(host.ParentHost.GetHostObjectType());

                        return layerFrames.FramedLayers.Any(x => LayerComparer.IsEqual(host.Document, x.MainLayer, layer));
                    }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Builds the TotalFrame for one layer stored directly on the host, without reading frames
        /// of the other layers or of the host's parts. Returns null when the layer is not framed or
        /// reading fails.
        /// </summary>
        internal static TotalFrame GetTotalFrameFromElementSingular(this FramingHost host, CompoundStructureLayerInfo layer)
        {
            try
            {
                if (host != null && layer != null)
                {
                    Entity entity = GetEntity(host);
                    if (entity != null && entity.IsValid())
                    {
                        var dic = entity.Get<IDictionary<string, string>>(WallFrameDataPerisistance.FieldName);
                        var layerFrames = GetLayerFramesInfo(dic);
                        layerFrames.RefreshLayers(host.ParentHost.GetHostObjectType());
                        // Find returns the first matching framed layer; if several stored layers
                        // compare equal, only the first is read.
                        var layerTo = layerFrames.FramedLayers.Find(x => LayerComparer.IsEqual(host.Document, x.MainLayer, layer));
                        if(layerTo!=null)
                        {
                            TotalFrame tfr = new TotalFrame();
                            // The order matters: ReadLayerFrame fills components from the
                            // dictionary, LayerInfo is set next, and RefreshInfo last, because the
                            // refresh and migrations work on the components that were just read.
                            ReadLayerFrame(tfr, dic, layerTo);
                            tfr.LayerInfo = layerTo;
                            RefreshInfo(tfr, host);
                            return tfr;
                        }
                    }
                }
            }
            catch { }
            return null;
        }


        /// <summary>
        /// Moves a raw T intersection point onto the face of this layer where the connecting wall
        /// arrives, then projects it back onto this layer's curve. It works only when the parent
        /// host is a Wall; for any other host, or on any exception, the input point is returned
        /// unchanged.
        /// </summary>
        public static XYZ GetTIntersectionPoint(FramingHost framingHost, Wall connectingWall, WallAndInteger wai, XYZ intersectionPoint, Curve thisLc, double thisCoreWidth)
        {
            try
            {
                Wall wall = framingHost.ParentHost as Wall;

                if (wall != null)
                {
                    Curve lcConnectingWall = HostObjectProfileUtilities.GetCoreLayerCurve(connectingWall);

                    Curve offsetedCurveOfConnecting = null;

                    #region Testing

                    // For arcs the layer curve is offset by half the layer width through the arc
                    // helper; a plain translation would not keep the arc concentric.
                    if (thisLc is Arc)
                    {
                        offsetedCurveOfConnecting = CurveUtils.GetArcOffsetedToPlusRadiusSide(thisLc as Arc, thisCoreWidth / 2, false);
                    }
                    else
                    {
                        // dir runs from the far end of the connecting wall's core curve to its
                        // joined end. wai.WallEnd is that joined end index (0 or 1), and (WallEnd
                        // + 1) % 2 is the opposite end: for WallEnd = 1 the vector runs from end 0
                        // to end 1.
                        XYZ dir = VectorUtils.Get2DVector(
                        CurveUtils.GetEndPoint(lcConnectingWall, (wai.WallEnd + 1) % 2),
                        CurveUtils.GetEndPoint(lcConnectingWall, wai.WallEnd));

                        XYZ facingOrientation = wall.Orientation;
                        // When the helper reports the wall orientation pointing to the side of
                        // dir, it is flipped, so the half-width translation goes against the
                        // direction in which the connecting wall runs toward the join.
                        if (VectorUtils.IsVectorPointingToSide(wall.Orientation, dir))
                        {
                            facingOrientation = wall.Orientation.Negate();
                        }
                        // Example: a layer width of 0.4 shifts this layer's curve by 0.2 along
                        // facingOrientation, giving the face line that the connecting core curve
                        // is then intersected with.
                        offsetedCurveOfConnecting = thisLc.CreateTransformed(Transform.CreateTranslation(facingOrientation * thisCoreWidth / 2));

                    }

                    #endregion

                    if (offsetedCurveOfConnecting != null)
                    {
                        // The bounded connecting core curve is tried first; the unbound retry
                        // below handles a core curve that stops short of the offset face.
                        XYZ offsetIntersection = IntersectionUtils.GetCurvesIntersectionPoint(offsetedCurveOfConnecting, lcConnectingWall);
                        if (offsetIntersection == null)
                        {
                            offsetIntersection = IntersectionUtils.GetCurvesIntersectionPoint(offsetedCurveOfConnecting, CurveUtils.MakeUnbound(lcConnectingWall));
                        }
                        if (offsetIntersection != null)
                        {
                            // Only a found intersection replaces the input point, and it is
                            // projected onto thisLc so the caller always receives a point on this
                            // layer's curve.
                            intersectionPoint = ProjectionUtils.GetPointProjected(thisLc, offsetIntersection);
                        }
                    }
                }
            }
            catch
            {

            }
            return intersectionPoint;

        }

        /// <summary>
        /// Picks the end of the wall location curve that comes first when walking along the frame's
        /// LeftToRight direction: end 0 when the curve points the same way, otherwise end 1.
        /// Returns null on any exception.
        /// </summary>
        public static XYZ GetStartPoint(Wall wall, FrameVectors fv)
        {
            XYZ startPoint = null;
            try
            {
                Curve wallCurve = LocationUtils.GetLocationCurveCurve(wall);

                // IsAlmostEqualTo compares direction including sense, so a wall drawn
                // right-to-left fails the test and its end 1 is taken as the start.
                if (VectorUtils.GetVectorOfCurve(wallCurve).IsAlmostEqualTo(fv.LeftToRight))
                {
                    startPoint = CurveUtils.GetEndPoint(wallCurve, 0);
                }
                else
                {
                    startPoint = CurveUtils.GetEndPoint(wallCurve, 1);
                }
            }
            catch { }

            return startPoint;
        }

        /// <summary>
        /// Mirror of GetStartPoint: returns end 1 when the location curve runs along LeftToRight
        /// and end 0 otherwise, so the two methods together always return opposite ends of the same
        /// curve. Returns null on any exception.
        /// </summary>
        public static XYZ GetEndPoint(Wall wall, FrameVectors fv)
        {
            XYZ endPoint = null;
            try
            {
                Curve wallCurve = LocationUtils.GetLocationCurveCurve(wall);

                if (VectorUtils.GetVectorOfCurve(wallCurve).IsAlmostEqualTo(fv.LeftToRight))
                {
                    endPoint = CurveUtils.GetEndPoint(wallCurve, 1);
                }
                else
                {
                    endPoint = CurveUtils.GetEndPoint(wallCurve, 0);
                }
            }
            catch { }

            return endPoint;
        }


        //retruns the final direction to push a curve to, so it goes either right or left side depending on configSide.
        public static XYZ GetPushToSideDirection(FrameSide segmentSide, FrameSide configSide, Wall wall)
        {
            // Stays XYZ.Zero if computing the wall normal throws, so callers get a zero push
            // instead of an exception.
            XYZ pushDir = XYZ.Zero;

            try
            {
                //(X) = (Z) CrossProd (W) CrossProd (W)
                pushDir = GetPushToRightDirection(segmentSide, wall);

                // Only FrameSide.Left reverses the direction; Right, Undefined and any other value
                // keep the rightward push.
                if (configSide == FrameSide.Left)
                {
                    pushDir = pushDir.Negate();

                }

            }
            catch { }

            return pushDir;


        }




        /// <summary>
        /// Decides from global state alone: true when the steel tool is active or when the wood
        /// setting for rotating join types to the inside is on; the frame's contents do not affect
        /// the result. Returns false if reading the global state throws.
        /// </summary>
        public static bool RotateFacingAwayFromJoin(TotalFrame totalWallFrame)
        {
            bool result = false;

            try
            {
                if (GLOBAL_STATE.IsSteelTool())
                {
                    result = true;
                }
                else if (GLOBAL_SETTINGS.ROTATE_WOOD_JOIN_TYPES_TO_INSIDE)
                {
                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Adds separate segments from vfs segment if there is more than one beam.
        /// </summary>
        public static void AddSeparateSegments(VerticalFrameSegment vfs, ref List<VerticalFrameSegment> verticalSegments, Document doc, XYZ startToEndDir, string tag, bool allowDiagonal = false, bool initalizeNewFramingManager = false, bool includeSegmentsWithNoBeams = false)
        {
            // id counts only the beams that pass the direction test, so with three beams where the
            // middle one is rejected the added segments get TMP_TAG2 "0" and "1".
            int id = 0;
            foreach (FamilyInstance fi in vfs.GetAllBeams(doc))
            {
                // A beam qualifies when its facing orientation is parallel to startToEndDir in
                // either sense; allowDiagonal admits every beam regardless of direction. The
                // single bar evaluates both operands.
                if (fi != null && (VectorUtils.IsVectorsEqualAnySide(fi.FacingOrientation, startToEndDir)) | allowDiagonal)
                {

                    // Each new segment follows the beam's own location curve and carries three
                    // tags: the caller's tag, the running index, and the UID of the source
                    // segment, so the split pieces can be traced back to it.
                    VerticalFrameSegment vfsJoin = new VerticalFrameSegment(LocationUtils.GetLocationCurveCurve(fi), 0, FrameSide.Left) { TMP_TAG = tag, TMP_TAG2 = (id++).ToString(), TMP_TAG3 = vfs.UID };
                    // With a new manager each split segment owns only its one beam; otherwise all
                    // split segments share the source segment's manager object and see all of its
                    // beams.
                    if (initalizeNewFramingManager)
                    {
                        vfsJoin.ProfileCurve.FramingBeamsMngr = new FramingBeamsManager(new FramingBeam(fi));
                    }
                    else
                    {
                        vfsJoin.ProfileCurve.FramingBeamsMngr = vfs.ProfileCurve.FramingBeamsMngr;
                    }
                    verticalSegments.Add(vfsJoin);
                }
            }

            // When the flag is set the source segment itself is appended after the split segments,
            // whether or not any beams were added.
            if (includeSegmentsWithNoBeams)
                verticalSegments.Add(vfs);
        }




        /// <summary>
        /// Wraps the split segments for opening work: new framing managers are always created so
        /// each CurveAndVerticalSegment refers to a single beam. Each wrapper gets no curve, the
        /// two opening UIDs, and its "Opening" setting set to true.
        /// </summary>
        public static void AddSeparateSegments(VerticalFrameSegment vfs, List<CurveAndVerticalSegment> verticalSegments, Document doc, XYZ startToEndDir, string tag, string openingUid, string joinedOpeningUid, bool allowDiagonal = false)
        {
            List<VerticalFrameSegment> tempVerSegments = new List<VerticalFrameSegment>();
            AddSeparateSegments(vfs, ref tempVerSegments, doc, startToEndDir, tag, allowDiagonal, true);
            tempVerSegments.ForEach(x =>
            {
                var cas = new CurveAndVerticalSegment(x, null, openingUid, joinedOpeningUid);
                cas.SetSetting("Opening", true);
                verticalSegments.Add(cas);
            });
        }



        /// <summary>
        /// Gets vertical frame segments of studs along the opening frames like header,sill,king,trimmer,topcripple
        /// </summary>
        /// <param name="totalWallFrame"></param>
        /// <param name="fetchSettings"></param>
        /// <returns></returns>
        public static List<LineBeamAndSegmentUID> GetOpeningBeamsVerticalLinesAndBeams(TotalFrame totalWallFrame, Document doc, FetchOpeningVerticalLinesAndBeamsSettings fetchSettings, SheathigNearOpeningsSettings openingSheathingSettings = null)
        {
            // Concatenates the per-opening results for every opening of the frame. Nothing is
            // collected when the frame has no openings or the fetch settings say None; an
            // exception stops the loop but keeps the results already gathered.
            List<LineBeamAndSegmentUID> result = new List<LineBeamAndSegmentUID>();

            try
            {
                if (totalWallFrame.HasFrameOpenings() && !fetchSettings.None)
                {
                    foreach (FrameOpening fOpening in totalWallFrame.FrameOpenings)
                    {
                        result.AddRange(GetOpeningBeamsVerticalLinesAndBeams(doc, fOpening, fetchSettings, openingSheathingSettings, totalWallFrame));
                    }
                }
            }
            catch { }

            return result;
        }

        #region GetInfoOnFrameFromOpening


        #region GetOpeningVerticalLinesAndBeams

        /// <summary>
        /// Gets vertical frame segment of studs along the opening frames like header,sill,king,trimmer,topcripple
        /// </summary>
        /// <param name="fOpening"></param>
        /// <param name="fetchSettings"></param>
        /// <returns></returns>
        public static List<LineBeamAndSegmentUID> GetOpeningBeamsVerticalLinesAndBeams(Document doc, FrameOpening fOpening, FetchOpeningVerticalLinesAndBeamsSettings fetchSettings, SheathigNearOpeningsSettings openingSheathingSettings, TotalFrame frame)
        {
            // Gathers the vertical members around one opening in a fixed order: kings, trimmers,
            // the kings and trimmers of each opening in a join, top trimmers, bottom trimmers, top
            // cripples, bottom cripples, then header and sill frame studs. Each entry keeps a copy
            // of the beam's location line, its segment or an empty UID, the beam and its StudType.
            // A null opening returns an empty list. Most sections have their own try, so one
            // failure only drops that section.
            List<LineBeamAndSegmentUID> vertical = new List<LineBeamAndSegmentUID>();

            if (fOpening != null)
            {


                // Left and right kings are handled by two separate try blocks, so a failure on one
                // side does not cancel the other.
                if (fetchSettings.King && fOpening.KingStudsManager != null)
                {
                    try
                    {
                        if (fetchSettings.Side.IsOpeningSideAllowed(FrameSide.Left))
                        {
                            foreach (VerticalFrameSegment segment in fOpening.KingStudsManager.LeftStuds.Segments)
                            {
                                // The beam list is treated as ordered from the opening outward:
                                // index 0 is taken as the king closest to the opening, both by the
                                // removal below and by GetOnlyMostInsideKingStud.
                                List<FamilyInstance> beamsInSegment = segment.GetAllBeams(doc);

                                // The sheathing settings only apply when sheathing near openings
                                // is being computed; without them all beams of the segment are
                                // kept.
                                if (openingSheathingSettings != null)
                                {

                                    if (!openingSheathingSettings.IncludeElementMostInsideToOpening)
                                    {
                                        // The king nearest the opening is dropped only when the
                                        // opening has no trimmer beams; when trimmers exist they
                                        // sit nearest the opening, so the kings stay. The inner
                                        // try ignores an empty list.
                                        if (!fOpening.HasTrimmerBeams(doc))
                                        {
                                            try { beamsInSegment.RemoveAt(0); } catch { }
                                        }
                                    }
                                    // This clears the whole list whatever the previous flag did:
                                    // with IncludeElementsAfterMostInsideToOpening false no king
                                    // of this segment is added.
                                    if (!openingSheathingSettings.IncludeElementsAfterMostInsideToOpening)
                                    {
                                        beamsInSegment.Clear();
                                    }
                                }

                                // Keeps only the first beam; lists of zero or one beam are left as
                                // they are.
                                if (fetchSettings.GetOnlyMostInsideKingStud)
                                {
                                    if (beamsInSegment.Count > 1)
                                        beamsInSegment = beamsInSegment.Take(1).ToList();
                                }

                                foreach (FamilyInstance beam in beamsInSegment)
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), segment, beam, StudType.KingStud));
                                }
                            }
                        }
                    }
                    catch { }
                    try
                    {
                        if (fetchSettings.Side.IsOpeningSideAllowed(FrameSide.Right))
                        {
                            foreach (VerticalFrameSegment segment in fOpening.KingStudsManager.RightStuds.Segments)
                            {
                                List<FamilyInstance> beamsInSegment = segment.GetAllBeams(doc);

                                if (openingSheathingSettings != null)
                                {

                                    if (!openingSheathingSettings.IncludeElementMostInsideToOpening)
                                    {
                                        if (!fOpening.HasTrimmerBeams(doc))
                                        {
                                            try { beamsInSegment.RemoveAt(0); } catch { }
                                        }
                                    }
                                    if (!openingSheathingSettings.IncludeElementsAfterMostInsideToOpening)
                                    {
                                        beamsInSegment.Clear();
                                    }

                                }

                                if (fetchSettings.GetOnlyMostInsideKingStud)
                                {
                                    if (beamsInSegment.Count > 1)
                                        beamsInSegment = beamsInSegment.Take(1).ToList();
                                }

                                foreach (FamilyInstance beam in beamsInSegment)
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), segment, beam, StudType.KingStud));
                                }
                            }
                        }
                    }
                    catch { }
                }





                // Trimmer beams come pre-filtered twice: the manager filter picks which stud
                // managers are read, and SingleElementFilter then tests each beam. AddBeams
                // applies the sheathing rules and records the beams without a segment UID.
                if (fetchSettings.Trimmer && fOpening.TrimmerStudsManager != null)
                {
                    try
                    {
                        if (fetchSettings.Side.IsOpeningSideAllowed(FrameSide.Left))
                        {
                            List<FamilyInstance> beamsInSegment = fOpening.TrimmerStudsManager.GetLeftBeams(doc, fetchSettings.TrimmersFilter.SingleStudManagerFilter).Where(beam => fetchSettings.TrimmersFilter.SingleElementFilter(beam)).ToList();


                            AddBeams(openingSheathingSettings, vertical, beamsInSegment, StudType.TrimmerStud);
                        }
                    }
                    catch { }
                    try
                    {
                        if (fetchSettings.Side.IsOpeningSideAllowed(FrameSide.Right))
                        {
                            List<FamilyInstance> beamsInSegment = fOpening.TrimmerStudsManager.GetRightBeams(doc, fetchSettings.TrimmersFilter.SingleStudManagerFilter).Where(beam => fetchSettings.TrimmersFilter.SingleElementFilter(beam)).ToList();
                            AddBeams(openingSheathingSettings, vertical, beamsInSegment, StudType.TrimmerStud);
                        }
                    }
                    catch { }
                }

                // For a joined opening, each single opening is located in the join by index
                // (FindIndex with IsEqualOpenings) and its kings and trimmers are read from the
                // join. These are added in addition to any found through the opening's own
                // managers above.
                if (fOpening.IsJoinedOpening())
                {
                    foreach (FrameOpening singleFOpening in fOpening.GetSingleFrameOpenings(false))
                    {
                        var trimmersAndKingsOfOpening = fOpening.JoinedOpening
                               .GetLeftRightTrimmersOrKingsOfSingleOpening(fOpening.JoinedOpening.OpeningsInJoin.FindIndex(x => x.IsEqualOpenings(singleFOpening)), null, doc, frame);

                        // Only the kings closest to each single opening are returned here, so
                        // GetOnlyMostInsideKingStud is not applied again in this branch.
                        trimmersAndKingsOfOpening.GetMostInsideKingStuds(doc, out var leftBeams, out var rightBeams);
                        if (fetchSettings.King)
                        {
                            if (fetchSettings.Side.IsOpeningSideAllowed(FrameSide.Left))
                            {
                                AddBeams(openingSheathingSettings, vertical, leftBeams, StudType.KingStud);
                            }
                            if (fetchSettings.Side.IsOpeningSideAllowed(FrameSide.Right))
                            {
                                AddBeams(openingSheathingSettings, vertical, rightBeams, StudType.KingStud);
                            }
                        }
                        if (fetchSettings.Trimmer)
                        {
                            // The trimmer manager filter is passed to the join query, and the
                            // per-beam filter is applied below per side, the same two-stage
                            // filtering as for single openings.
                            trimmersAndKingsOfOpening.GetMostInsideTrimmerStuds(doc, out var leftBeams1, out var rightBeams1, fetchSettings.TrimmersFilter.SingleStudManagerFilter);

                            if (fetchSettings.Side.IsOpeningSideAllowed(FrameSide.Left))
                            {
                                leftBeams1 = leftBeams1.Where(beam => fetchSettings.TrimmersFilter.SingleElementFilter(beam)).ToList();
                                AddBeams(openingSheathingSettings, vertical, leftBeams1, StudType.TrimmerStud);
                            }
                            if (fetchSettings.Side.IsOpeningSideAllowed(FrameSide.Right))
                            {
                                rightBeams1 = rightBeams1.Where(beam => fetchSettings.TrimmersFilter.SingleElementFilter(beam)).ToList();
                                AddBeams(openingSheathingSettings, vertical, rightBeams1, StudType.TrimmerStud);
                            }
                        }
                    }
                }







                // Top trimmers are skipped whenever sheathing settings are given; they are
                // collected only for plain fetches with TopTrimmer set. HasTopTrimmers guards the
                // manager here, while the bottom section below checks its manager for null.
                if (fOpening.HasTopTrimmers() && openingSheathingSettings == null && fetchSettings.TopTrimmer)
                {

                    try
                    {
                        if (fetchSettings.Side.IsOpeningSideAllowed(FrameSide.Left))
                        {
                            foreach (VerticalFrameSegment segment in fOpening.TopTrimmerStudsManager.GetLeftSegments())
                            {
                                foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), segment, beam, StudType.TopTrimmerStud));

                                }
                            }
                        }
                        if (fetchSettings.Side.IsOpeningSideAllowed(FrameSide.Right))
                        {
                            foreach (VerticalFrameSegment segment in fOpening.TopTrimmerStudsManager.GetRightSegments())
                            {
                                foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), segment, beam, StudType.TopTrimmerStud));

                                }
                            }
                        }
                    }
                    catch { }

                    // For a joined opening, every top trimmer segment of the whole join is added
                    // on each allowed side, in addition to the opening's own top trimmers.
                    if (fOpening.IsJoinedOpening())
                    {
                        if (fetchSettings.Side.IsOpeningSideAllowed(FrameSide.Left))
                        {
                            foreach (VerticalFrameSegment segment in fOpening.JoinedOpening.GetAllTopTrimmerLeftSegments())
                            {
                                foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), segment, beam, StudType.TopTrimmerStud));

                                }
                            }
                        }
                        if (fetchSettings.Side.IsOpeningSideAllowed(FrameSide.Right))
                        {
                            foreach (VerticalFrameSegment segment in fOpening.JoinedOpening.GetAllTopTrimmerRightSegments())
                            {
                                foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), segment, beam, StudType.TopTrimmerStud));

                                }
                            }
                        }
                    }



                }

                // Same rules as top trimmers: only without sheathing settings, per allowed side,
                // and with all bottom trimmer segments of the join added for joined openings.
                if (fOpening.BottomTrimmerStudsManager != null && openingSheathingSettings == null && fetchSettings.BottomTrimmer)
                {

                    try
                    {
                        if (fetchSettings.Side.IsOpeningSideAllowed(FrameSide.Left))
                        {
                            foreach (VerticalFrameSegment segment in fOpening.BottomTrimmerStudsManager.GetLeftSegments())
                            {
                                foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), segment, beam, StudType.BottomTrimmerStud));

                                }
                            }
                        }
                        if (fetchSettings.Side.IsOpeningSideAllowed(FrameSide.Right))
                        {
                            foreach (VerticalFrameSegment segment in fOpening.BottomTrimmerStudsManager.GetRightSegments())
                            {
                                foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), segment, beam, StudType.BottomTrimmerStud));

                                }
                            }
                        }
                    }
                    catch { }

                    if (fOpening.IsJoinedOpening())
                    {
                        if (fetchSettings.Side.IsOpeningSideAllowed(FrameSide.Left))
                        {
                            foreach (VerticalFrameSegment segment in fOpening.JoinedOpening.GetAllBottomTrimmerLeftSegments())
                            {
                                foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), segment, beam, StudType.BottomTrimmerStud));

                                }
                            }
                        }
                        if (fetchSettings.Side.IsOpeningSideAllowed(FrameSide.Right))
                        {
                            foreach (VerticalFrameSegment segment in fOpening.JoinedOpening.GetAllBottomTrimmerRightSegments())
                            {
                                foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), segment, beam, StudType.BottomTrimmerStud));

                                }
                            }
                        }
                    }



                }

                // Top cripples come from the opening's own cripple manager plus the ridge cripples
                // of its header frame; for joined openings each cripple manager of the join is
                // added without ridges.
                if (fetchSettings.TopCripple)
                {
                    AddTopCripples(doc, openingSheathingSettings, vertical, fOpening.TopCrippleStudsManager, fOpening.HeaderFrame?.TopCripleRidges);


                    if (fOpening.IsJoinedOpening())
                    {
                        try
                        {
                            fOpening.JoinedOpening.TopCrippleManagers.ForEach(x => AddTopCripples(doc, openingSheathingSettings, vertical, x, null));
                        }
                        catch { }
                    }
                }

                // One try covers all bottom cripple sources, so an exception in the sill's ridges
                // or the cripple manager stops the later sources in this section.
                try
                {
                    if (fetchSettings.BottomCripple)
                    {
                        // The sill frame's TopCripleRidges are recorded as bottom cripples: the
                        // ridges above a sill lie below the opening.
                        if (fOpening.SillFrame?.TopCripleRidges != null)
                        {
                            try
                            {
                                foreach (VerticalFrameSegment segment in fOpening.SillFrame.TopCripleRidges.CrippleRidges)
                                {
                                    foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                                    {
                                        vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), segment, beam, StudType.BottomCripleStud));

                                    }
                                }
                            }
                            catch { }
                        }

                        if (fOpening.BottomCrippleStudsManager != null)
                        {
                            foreach(VerticalFrameSegment segment in fOpening.BottomCrippleStudsManager.GetAllSegments())
                            {
                                foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), segment, beam, StudType.BottomCripleStud));

                                }
                            }
                        }

                        if (fOpening.IsJoinedOpening())
                        {
                            foreach (VerticalFrameSegment segment in fOpening.JoinedOpening.GetAllBottomCrippleSegments())
                            {
                                foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), segment, beam, StudType.BottomCripleStud));

                                }
                            }
                        }
                    }
                }
                catch { }

                // Header and sill frame studs share one walker; only the StudType tag tells them
                // apart.
                if (fetchSettings.HeaderFrameStud && fOpening.HeaderFrame != null)
                {
                    AddSillHeaderFrame(doc, vertical, fOpening.HeaderFrame, StudType.HeaderFrameStud);
                }
                if (fetchSettings.SillFrameStud && fOpening.SillFrame != null)
                {
                    AddSillHeaderFrame(doc, vertical, fOpening.SillFrame, StudType.SillFrameStud);
                }

                // This filter runs last, so it also removes build-in-place beams added by every
                // section above, including join and cripple entries.
                if (fetchSettings.DontTakeBuildInPlace)
                {
                    vertical.RemoveAll(x => Classes.Utils.BeamCreator.IsBuildInPlace(x.SegmentBeam));
                }

            }
            return vertical;
        }

        /// <summary>
        /// Walks every single frame of a header or sill frame, then its vertical segment groups and
        /// their segments, adding each beam with the given stud type. Null groups or segment lists
        /// are skipped; an exception stops the walk but keeps what was already added.
        /// </summary>
        private static void AddSillHeaderFrame(Document doc, List<LineBeamAndSegmentUID> vertical, LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header.OpeningHeaderFrame sillHeaderFrame, StudType studType)
        {
            try
            {
                var list = sillHeaderFrame.GetSingleHeaderFrames();
                foreach (var hr in list)
                {
                    if (hr.VerticalSegmentGroups != null)
                        foreach (var grp in hr.VerticalSegmentGroups)
                        {
                            if (grp != null && grp.Segments != null)
                                foreach (var segment in grp.Segments)
                                {
                                    foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                                    {
                                        vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), segment, beam, studType));
                                    }
                                }
                        }

                }

            }
            catch { }
        }

        /// <summary>
        /// Adds beams of a cripple manager's left and right studs and of a ridge cripple manager,
        /// all tagged TopCrippleStud. Either manager may be null and is then skipped. Left studs,
        /// right studs and ridges each have their own try.
        /// </summary>
        private static void AddTopCripples(Document doc, SheathigNearOpeningsSettings openingSheathingSettings, List<LineBeamAndSegmentUID> vertical, LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CrippleStudManager topCrippleStudsManager, LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header.TopRidgeCrippleManager topCrippleRidgesManager)
        {

            if (topCrippleStudsManager != null)
            {
                try
                {
                    foreach (VerticalFrameSegment segment in topCrippleStudsManager.LeftStuds.Segments)
                    {

                        foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                        {
                            // Only left studs are filtered, and only for sheathing work on
                            // column-type cripple panels: a beam is kept when its location line is
                            // parallel, in either sense, to the sheathing bottom-to-top direction.
                            // Right studs and ridges are never filtered.
                            if (openingSheathingSettings != null && topCrippleStudsManager.CriplePanelType == RowOrColumnPanelType.Column)
                            {
                                if (VectorUtils.IsVectorsEqualAnySide(openingSheathingSettings.BottomToTopDirection, LocationUtils.GetVectorOfElementLocationLine(beam)))
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), segment, beam, StudType.TopCrippleStud));

                                }
                            }
                            else
                            {
                                vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), segment, beam, StudType.TopCrippleStud));

                            }

                        }
                    }
                }
                catch { }

                try
                {
                    foreach (VerticalFrameSegment segment in topCrippleStudsManager.RightStuds.Segments)
                    {

                        foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                        {
                            vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), segment, beam, StudType.TopCrippleStud));

                        }
                    }
                }
                catch { }
            }

            if (topCrippleRidgesManager != null)
            {

                try
                {
                    foreach (VerticalFrameSegment segment in topCrippleRidgesManager.CrippleRidges)
                    {

                        foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                        {
                            vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), segment, beam, StudType.TopCrippleStud));

                        }
                    }
                }
                catch { }
            }
        }



       

        /// <summary>
        /// Applies the sheathing rules to a beam list and records the remaining beams with an empty
        /// segment UID. The list passed in is changed in place: its first beam may be removed, or
        /// the whole list cleared. Example: beams [A, B, C] with IncludeElementMostInsideToOpening
        /// false and IncludeElementsAfterMostInsideToOpening true gives entries for B and C; with
        /// the second flag false nothing is added.
        /// </summary>
        public static void AddBeams(SheathigNearOpeningsSettings openingSheathingSettings, List<LineBeamAndSegmentUID> vertical, List<FamilyInstance> beams, StudType typeOStud)
        {
            if (openingSheathingSettings != null)
            {
                if (!openingSheathingSettings.IncludeElementMostInsideToOpening)
                {
                    try
                    {
                        if (beams.Any())
                        {
                            beams.RemoveAt(0);
                        }
                    }
                    catch { }
                }
                if (!openingSheathingSettings.IncludeElementsAfterMostInsideToOpening)
                {
                    beams.Clear();
                }
            }

            foreach (FamilyInstance beam in beams)
            {
                vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), "", beam, typeOStud));
            }
        }




        #endregion










        #region GetBeamsAlongSegment

        /// <summary>
        /// Resolves to the private ProfileSegment overload that takes the last FramingBeam. For a
        /// top segment the last beam is treated as the bottom-most.
        /// </summary>
        public static List<FamilyInstance> GetTopSegmentMostBottomBeams(Document doc, ProfileSegment segment, bool takeUncutIfNoCutBems = false) => GetSegmentMostTopBeam(doc, segment, takeUncutIfNoCutBems);
        /// <summary>
        /// Resolves to the ProfileSegment overload that takes the first FramingBeam. For a top
        /// segment the first beam is treated as the top-most.
        /// </summary>
        public static List<FamilyInstance> GetTopSegmentMostTopBeams(Document doc, ProfileSegment segment, bool takeUncutIfNoCutBems = false) => GetSegmentMostBottomBeam(doc, segment, takeUncutIfNoCutBems);

        /// <summary>
        /// Takes the last FramingBeam of the curve's manager and returns that beam together with
        /// its split pieces. Unlike the ProfileSegment overloads it has no uncut-segment fallback
        /// and no row-beam handling. An empty beam list makes Last throw, which is caught, so an
        /// empty list is returned.
        /// </summary>
        public static List<FamilyInstance> GetSegmentMostBottomBeam(Document doc, IProfileCurve segment)
        {
            List<FamilyInstance> sheathedBeam = new List<FamilyInstance>();
            try
            {
                if (segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null)
                {
                    try
                    {
                        sheathedBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Last().GetBeamAndSplittedBeams(doc);
                    }
                    catch { }
                }
            }
            catch { }
            return sheathedBeam;
        }

        /// <summary>
        /// Counterpart of the IProfileCurve version above, taking the first FramingBeam. Missing
        /// links in the chain or an empty beam list yield an empty list.
        /// </summary>
        public static List<FamilyInstance> GetSegmentMostTopBeam(Document doc, IProfileCurve segment)
        {
            List<FamilyInstance> sheathedBeam = new List<FamilyInstance>();
            try
            {
                if (segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null)
                {
                    try
                    {
                        sheathedBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.First().GetBeamAndSplittedBeams(doc);
                    }
                    catch { }
                }
            }
            catch { }
            return sheathedBeam;
        }


        /// <summary>
        /// Resolves to the private ProfileSegment overload that takes the last FramingBeam. For a
        /// bottom segment the last beam is treated as the top-most.
        /// </summary>
        public static List<FamilyInstance> GetBottomSegmentMostTopBeams(Document doc, ProfileSegment segment, bool takeUncutIfNoCutBems = false) => GetSegmentMostTopBeam(doc, segment, takeUncutIfNoCutBems);
        /// <summary>
        /// Resolves to the ProfileSegment overload that takes the first FramingBeam. For a bottom
        /// segment the first beam is treated as the bottom-most.
        /// </summary>
        public static List<FamilyInstance> GetBottomSegmentMostBottomBeams(Document doc, ProfileSegment segment, bool takeUncutIfNoCutBems = false) => GetSegmentMostBottomBeam(doc, segment, takeUncutIfNoCutBems);
        #endregion









        /// <summary>
        /// Returns the instances of the last FramingBeam of a profile segment, with optional
        /// fallback to the uncut segment and substitution for row beams. Any exception returns
        /// whatever was collected, at least an empty list.
        /// </summary>
        private static List<FamilyInstance> GetSegmentMostTopBeam(Document doc, ProfileSegment segment, bool takeUncutIfNoCutBems = false)
        {
            List<FamilyInstance> sheathedBeam = new List<FamilyInstance>();
            try
            {


                FramingBeam fbFirst = segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams?.LastOrDefault();
                if (fbFirst != null)
                {
                    sheathedBeam = fbFirst.GetBeamAndSplittedBeams(doc);

                    // When the cut segment's beam has no instances, for example after the element
                    // was deleted, and the caller allows it, the uncut segment's last beam is used
                    // instead. From here on segment refers to the uncut segment, so the row lookup
                    // below searches that segment.
                    if (takeUncutIfNoCutBems && sheathedBeam.Count == 0 && segment.UnCutSegment != null)
                    {
                        segment = (ProfileSegment)segment.UnCutSegment;

                        fbFirst = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Last();

                        sheathedBeam = fbFirst.GetBeamAndSplittedBeams(doc);
                    }
                    // A row beam stands for one of several beams sharing a Tag; the result is
                    // replaced by the instances of the last beam with the same Tag. Example: beams
                    // [R1, X, R2] where R1 and R2 share a Tag: with fbFirst = R2 the list is [R1,
                    // R2] and R2's instances are returned.
                    if (fbFirst.IsRowBeam())
                    {
                        List<FramingBeam> list = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.FindAll(x => x.Tag != null && x.Tag == fbFirst.Tag);
                        if (list.Any())
                        {
                            sheathedBeam.Clear();
                            sheathedBeam.AddRange(list.Last().GetBeamAndSplittedBeams(doc));
                        }
                    }

                }
            }
            catch { }
            return sheathedBeam;
        }

        /// <summary>
        /// Mirror of GetSegmentMostTopBeam using the first FramingBeam: optional fallback to the
        /// uncut segment's first beam, and for row beams the first beam sharing the Tag. An empty
        /// or missing beam list returns an empty list.
        /// </summary>
        public static List<FamilyInstance> GetSegmentMostBottomBeam(Document doc, ProfileSegment segment, bool takeUncutIfNoCutBems = false)
        {
            List<FamilyInstance> sheathedBeam = new List<FamilyInstance>();
            try
            {


                FramingBeam fbFirst = segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams?.FirstOrDefault();
                if (fbFirst != null)
                {
                    sheathedBeam = fbFirst.GetBeamAndSplittedBeams(doc);

                    if (takeUncutIfNoCutBems && sheathedBeam.Count == 0 && segment.UnCutSegment != null)
                    {
                        segment = (ProfileSegment)segment.UnCutSegment;

                        fbFirst = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.First();

                        sheathedBeam = fbFirst.GetBeamAndSplittedBeams(doc);
                    }

                    // Because fbFirst is the first beam and the first match with the same Tag is
                    // taken, the row substitution changes the result only when an earlier beam
                    // shares the Tag.
                    if(fbFirst.IsRowBeam())
                    {
                        List<FramingBeam> list = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.FindAll(x => x.Tag != null && x.Tag == fbFirst.Tag);
                        if (list.Any())
                        {
                            sheathedBeam.Clear();
                            sheathedBeam.AddRange(list.First().GetBeamAndSplittedBeams(doc));
                        }
                    }
                }
            }
            catch { }
            return sheathedBeam;
        }








        /// <summary>
        ///     Searches IStudManager(Trimmers,Seats) for vertical segment by it's beam uid.
        ///     
        /// </summary>
        /// <param name="studManager"></param>
        /// <param name="studUid"></param>
        /// <returns></returns>
        public static VerticalFrameSegment SearchStudManagerByBeamUid(TrimmerStudManager studManager, string studUid)
        {
            // Convenience overload that drops which side the beam was found on.
            return SearchStudManagerByBeamUid(studManager, studUid, out var foundOnLeft);
        }
        /// <summary>
        /// Finds the left or right stud segment whose framing manager contains the beam UID. Left
        /// studs are searched first, so a UID present on both sides is reported on the left with
        /// foundOnLeft true. Returns null with foundOnLeft false when not found or when the manager
        /// is null.
        /// </summary>
        public static VerticalFrameSegment SearchStudManagerByBeamUid(TrimmerStudManager studManager, string studUid, out bool foundOnLeft)
        {
            foundOnLeft = false;
            VerticalFrameSegment segmentBeamWasFound = null;
            if (studManager != null)
            {
                if (studManager.LeftStuds?.Segments != null)

                {
                    try
                    {
                        // A segment whose curve or manager is null makes Find throw; the catch
                        // then abandons this side only and the right side is still searched.
                        segmentBeamWasFound = studManager.LeftStuds.Segments.Find(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
                        if (segmentBeamWasFound != null)
                        {
                            foundOnLeft = true;
                            return segmentBeamWasFound;
                        }
                    }
                    catch { }
                }
                if (studManager.RightStuds?.Segments != null)

                {
                    try
                    {
                        segmentBeamWasFound = studManager.RightStuds.Segments.Find(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
                        if (segmentBeamWasFound != null)
                        {
                            foundOnLeft = false;
                            return segmentBeamWasFound;
                        }
                    }
                    catch { }
                }
            }

            return segmentBeamWasFound;
        }





        #endregion

        /// <summary>
        /// Uses the frame's own side segments and no host profile, so the width is a plain distance
        /// between parallel lines.
        /// </summary>
        public static double GetFrameWidth(TotalFrame totalWallFrame, Document doc)
        {
            return GetFrameWidth(doc, totalWallFrame.SideSegments, null, totalWallFrame);
        }

        public static double GetFrameWidth(this Document doc, List<EndFrameSegment> sideSegments, HostObjectProfileInLayer hostProfile, TotalFrame frame)
        {
            return GetFrameWidth(doc, sideSegments, hostProfile, frame, out _, out _);
        }
        public static double GetFrameWidth(Document doc, List<EndFrameSegment> sideSegments, HostObjectProfileInLayer hostProfile, TotalFrame frame, out double halfStartB, out double halfEndB)
        {
            // The last argument 0 is passed to GetSideFamilySymbolOffset for both sides; the two
            // values are added to the width and returned.
            halfStartB = FrameEndUtils.GetSideFamilySymbolOffset(FrameSide.Left, frame, doc, 0);
            halfEndB = FrameEndUtils.GetSideFamilySymbolOffset(FrameSide.Right, frame, doc, 0);

            double frameWidth;
            if (hostProfile == null)
            {
                frameWidth = IntersectUtil.GetDistanceBetweenParallelLines(doc, sideSegments[0].ProfileCurve.GetLine(), sideSegments[1].ProfileCurve.GetLine()) + halfStartB + halfEndB;
            }
            else
            {
                // On a profile plane, which may be sloped or curved, the start points are compared
                // on the surface along LeftToRight, and the summed offsets are also converted
                // through GetDistanceOnSurface so both parts use the same measure.
                frameWidth = hostProfile.ProfilePlane.GetDistanceOnSurface(CurveUtils.GetEndPoint(sideSegments[0].ProfileCurve.GetLine(), 0), CurveUtils.GetEndPoint(sideSegments[1].ProfileCurve.GetLine(), 0), frame.CommonWallFrameInfo.FrameV.LeftToRight)
                    + hostProfile.ProfilePlane.GetDistanceOnSurface(halfStartB + halfEndB);
            }

            return frameWidth;
        }

        #region GetFrameSide

        /// <summary>
        /// Starts at the start point of the left or right end segment and moves outward by the end
        /// member offset minus the frame's side offset: toward -LeftToRight on the left,
        /// +LeftToRight on the right. Example: offset 0.1 and side offset 0.04 move the point 0.06
        /// outward.
        /// </summary>
        public static XYZ GetFrameSideCoordinateAtZeroPossition(WallFramingManager wallFramingManager, FrameSide frameSide)
        {
            EndFrameSegment segment = wallFramingManager.Frame.GetLeftEndFrameSegment();

            if (frameSide == FrameSide.Right)
            {
                segment = wallFramingManager.Frame.GetRightEndFrameSegment();
            }

            // The offset comes from a new FrameEndsCalculator built on this manager, so it
            // reflects the manager's current frame and end settings.
            double frameWidthOffset = new FrameEndsCalculator(wallFramingManager).GetSideFamilySymbolOffset(frameSide);


            XYZ origin = segment.ProfileCurve.GetStartPoint();
            if (frameSide == FrameSide.Right)
            {
                origin = origin + wallFramingManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight * (frameWidthOffset - wallFramingManager.Frame.GetSideOffset(frameSide));
            }
            else
            {
                origin = origin + wallFramingManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate() * (frameWidthOffset - wallFramingManager.Frame.GetSideOffset(frameSide));
            }


            return origin;
        }

        /// <summary>
        /// Returns the left or right origin for vertical stud placement: the placement end point
        /// moved inward by that side's frame offset, +LeftToRight on the left and -LeftToRight on
        /// the right. Example: left end point at x = 0 with offset 0.05 returns x = 0.05. Returns
        /// null on any exception.
        /// </summary>
        public static XYZ GetLeftRightOrigin(this WallFramingManager frameManager, FrameSide frameSide)
        {
            try
            {
                XYZ endPointLeft = null, endPointRight = null;
                // Both end points are filled by this call even though only one side is returned;
                // the unused one is discarded.
                frameManager.GetStartEndPointsForVerticalStudPlacement(frameManager.Frame, frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, ref endPointLeft, ref endPointRight);

                if (frameSide == FrameSide.Left)
                {
                    endPointLeft = endPointLeft + frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight * frameManager.Frame.GetSideOffset(FrameSide.Left);
                    return endPointLeft;
                }
                else
                {
                    endPointRight = endPointRight + frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate() * frameManager.Frame.GetSideOffset(FrameSide.Right);
                    return endPointRight;
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Builds the bound plane for the frame end on one side: normal along LeftToRight, passing
        /// through the side origin, tagged WallEndStud. A null origin makes plane creation throw to
        /// the caller.
        /// </summary>
        public static StudBound GetFrameEndPlane(this WallFramingManager frameManager, FrameSide side, bool includeConnectingWallExterior = false)
        {
            XYZ origin = GetLeftRightOrigin(frameManager, side);

            // When requested, the plane is pushed away from the frame center by the distance to
            // the connecting walls' exterior on that side, so the bound reaches the outside face
            // of the joined walls.
            if (includeConnectingWallExterior)
            {
                var fssd = frameManager.GetFirstStudData(frameManager.FrameHost.Document);

                origin = origin + frameManager.Frame.GetSideVectorToCenter(side).Negate() * fssd.GetDistanceToConnectingWallsExterior(side);
            }

            return new StudBound(Plane.CreateByNormalAndOrigin(frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, origin), StudType.WallEndStud, side);

        }

        /// <summary>
        /// Midpoint between the left and right origins, measured along the host's LeftToRight
        /// direction. Example: left origin at x = 0.05 and right at x = 7.95 give a distance of 7.9
        /// and a center at x = 4.0.
        /// </summary>
        public static XYZ GetFrameCenter(WallFramingManager frameManager)
        {
            XYZ left = GetLeftRightOrigin(frameManager, FrameSide.Left);
            XYZ right = GetLeftRightOrigin(frameManager, FrameSide.Right);

            double distance = PointUtils.GetDistance(left, right, frameManager.FrameHost.Fv.LeftToRight);

            return left + frameManager.FrameHost.Fv.LeftToRight * distance / 2;
        }

        #endregion

        #region Entity




        public static bool HasFrameInfo(Element element)
        {
            return HasFrameInfo(new FramingHost(element));
        }
        /// <summary>
        /// Only Revit parts qualify: the check is made on the part's parent element, so a non-part
        /// element always gives false.
        /// </summary>
        public static bool HasPartParentHasFrameInfo(Element element)
        {
            Part part = (element as Autodesk.Revit.DB.Part);

            return part != null && HasFrameInfo(new FramingHost(part.GetPartParent()));
          
        }
        /// <summary>
        /// Wraps the out-parameter version and discards the wall UID; any exception gives false.
        /// </summary>
        public static bool HasFrameInfo(FramingHost element)
        {
            try
            {
                if (HasFrameInfo(element, out string wallUid))
                {
                    return true;
                }
            }
            catch { }

            return false;
        }

        public static bool HasFrameInfo(Element element, out string wallUid)
        {
            return HasFrameInfo(new FramingHost(element), out wallUid);
        }
        /// <summary>
        /// Returns true as soon as a valid storage entity exists, even if no wall UID can be read.
        /// wallUid comes from the first dictionary key containing "CommonWallFrameInfo", which may
        /// belong to any framed layer.
        /// </summary>
        public static bool HasFrameInfo(FramingHost element, out string wallUid)
        {
            wallUid = "";
            bool hasFrameInfo = false;
            try
            {
                if (element != null)
                {
                    Entity entity = GetEntity(element);

                    if (entity != null && entity.IsValid())
                    {
                        hasFrameInfo = true;
                        IDictionary<string, string> result = entity.Get<IDictionary<string, string>>(WallFrameDataPerisistance.FieldName);

                        try
                        {
                            // If no key matches, cfiKey is null and the check below fails or
                            // throws into the inner catch; either way wallUid stays empty while
                            // the method still returns true.
                            var cfiKey = result.Keys.FirstOrDefault(x => x.Contains("CommonWallFrameInfo"));

                            if (result.ContainsKey(cfiKey))
                            {
                                if (Serializer.DeserializeXml(result[cfiKey], typeof(CommonFrameInfo), true) is CommonFrameInfo frameInfo)
                                {
                                    wallUid = frameInfo.WallUID;
                                }
                            }

                        }
                        catch { }
                    }
                }
            }
            catch { }

            return hasFrameInfo;
        }





        /// <summary>
        /// Reads the framing entity from DirectFrameHost, which for a part is the part itself
        /// rather than its parent. Returns null when the element or schema is missing or the read
        /// throws. Revit returns an invalid entity when none is stored, so callers must also check
        /// IsValid.
        /// </summary>
        public static Entity GetEntity(FramingHost element)
        {
            Entity entity = null;
            try
            {
                if (element != null)
                {
                    Schema schema = WallFrameDataPerisistance.GetSchema();
                    if (schema != null)
                    {
                        entity = element.DirectFrameHost.GetEntity(schema);
                    }
                }

            }
            catch { }

            return entity;
        }
        /// <summary>
        /// Removes the framing entity of the schema from DirectFrameHost; a missing schema or any
        /// exception leaves the element unchanged.
        /// </summary>
        public static void DeleteEntity(FramingHost element)
        {

            try
            {
                Schema schema = WallFrameDataPerisistance.GetSchema();
                if (schema != null)
                {
                    element.DirectFrameHost.DeleteEntity(schema);
                }

            }
            catch
            {

            }
        }

        #endregion






        #region Save

        /// <summary>
        /// Writes only the framed-layer index under "WallLayerFrames", replacing any existing
        /// value; the per-layer component keys are not touched. Serialization errors are swallowed,
        /// so the map may keep its old index.
        /// </summary>
        public static void SaveLayerFramesToStringMap(IDictionary<string, string> stringMap, LayerFrames layerFrames)
        {

            try
            {
                if (stringMap.ContainsKey("WallLayerFrames"))
                {
                    stringMap["WallLayerFrames"] = ExtentionsSerializer.SerializeXml(layerFrames);
                }
                else
                {
                    stringMap.Add("WallLayerFrames", ExtentionsSerializer.SerializeXml(layerFrames));
                }
            }
            catch
            {

            }


        }

        #endregion

        #region Get






        /// <summary>
        /// Gets Total Frame for specified layer
        /// </summary>
        /// <param name="element"></param>
        /// <param name="layer"></param>
        /// <returns></returns>
        public static TotalFrame GetTotalFrameFromElement(this FramingHost element, CompoundStructureLayerInfo layer)
        {

            // Reads frames stored on the element itself, not on its parts, and returns the first
            // whose LayerInfo matches the layer. Returns null when none match or on error.
            try
            {
                var  libCS = GetTotalFramesFromElement(element);
                if(libCS != null)
                {
                    return libCS.FirstOrDefault(x => LayerComparer.IsEqual(element.Document,x.LayerInfo, layer));    
                }
            }
            catch
            {

            }
            return null;
        }




        #region Reinforcement


        /// <summary>
        /// Gets total frames of the specified layer, frames of parts included.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="layer"></param>
        /// <returns></returns>
        public static List<TotalFrame> GetTotalFramesFromElement(this FramingHost element, CompoundStructureLayerInfo layer)
        {

            // Unlike GetTotalFrameFromElement, frames stored on the host's parts are included,
            // because all frames are read from ParentHost. Every frame of the matching layer is
            // returned; null on error.
            try
            {
                var libCS = GetAllTotalFramesFromElement(element.ParentHost);
                if (libCS != null)
                {
                    return libCS.FindAll(new Predicate<TotalFrame>(x => LayerComparer.IsEqual(element.Document, x.LayerInfo, layer)));
                }
            }
            catch
            {

            }
            return null;
        }

        #endregion

        #region Wood






        /// <summary>
        /// Picks the main Wood frame from frames stored on the host itself. With several Wood
        /// frames, the one whose main layer has its structural material index inside the core
        /// boundary wins; otherwise the first is kept. Returns null when there is none or on error.
        /// </summary>
        public static TotalFrame GetMainFrame(this FramingHost frameHost)
        {
            TotalFrame result = null;

            try
            {
                List<TotalFrame> fMainFrames = GetTotalFramesFromElement(frameHost).FindAll(x => x.GetConfigurationType() == DefaultConfig.Config.ConfigurationType.Wood);



                result = fMainFrames.FirstOrDefault();

                if (fMainFrames.Count > 1)
                {
                    var idMaterialInCoreBoundaryMainFrame = fMainFrames.Find(x => x.LayerInfo?.MainLayer?.IsStructuralMaterialIndexInCoreBoundary == true);

                    if (idMaterialInCoreBoundaryMainFrame != null)
                    {
                        result = idMaterialInCoreBoundaryMainFrame;
                    }
                }

            }
            catch { }
            return result;
        }

        /// <summary>
        /// Same choice as GetMainFrame, with one extra fallback: when the host has no Wood frame,
        /// the frame to align allows joined wall layers in connection calculation, and the current
        /// tool works on walls, the main frame is taken from touching walls.
        /// </summary>
        public static TotalFrame GetMainFrameForAlignWithMainFrame(FramingHost frameHost, TotalFrame frameToAlign)
        {
            TotalFrame result = null;

            try
            {
                List<TotalFrame> fMainFrames = GetTotalFramesFromElement(frameHost).FindAll(x => x.GetConfigurationType() == DefaultConfig.Config.ConfigurationType.Wood);



                result = fMainFrames.FirstOrDefault();

                // The touching-wall lookup runs only when no Wood frame was found, so a local
                // frame always wins over frames of neighboring walls. A non-wall parent is passed
                // to it as null.
                if (result == null && frameToAlign != null)
                {


                    if (frameToAlign.CommonWallFrameInfo?.ToolsSettings?.IncludeJoinedWallLayersToConnectionCalculation == true && GLOBAL_STATE.IsWall())
                    {
                        result = new TouchingWallsMainFrameDetector().GetMainFrameFromTouchingWalls(frameHost.ParentHost as Wall);
                    }
                }

                if (fMainFrames.Count > 1)
                {
                    var idMaterialInCoreBoundaryMainFrame = fMainFrames.Find(x => x.LayerInfo?.MainLayer?.IsStructuralMaterialIndexInCoreBoundary == true);

                    if (idMaterialInCoreBoundaryMainFrame != null)
                    {
                        result = idMaterialInCoreBoundaryMainFrame;
                    }
                }

            }
            catch { }

            return result;
        }

        /// <summary>
        /// Generalizes GetMainFrame to any configuration type, with the same core-boundary
        /// preference when several frames match.
        /// </summary>
        public static TotalFrame GetFrame(this FramingHost frameHost, DefaultConfig.Config.ConfigurationType configurationType)
        {
            TotalFrame result = null;

            try
            {
                List<TotalFrame> fMainFrames = GetTotalFramesFromElement(frameHost).FindAll(x => x.GetConfigurationType() == configurationType);



                result = fMainFrames.FirstOrDefault();

                if (fMainFrames.Count > 1)
                {
                    var idMaterialInCoreBoundaryMainFrame = fMainFrames.Find(x => x.LayerInfo?.MainLayer?.IsStructuralMaterialIndexInCoreBoundary == true);

                    if (idMaterialInCoreBoundaryMainFrame != null)
                    {
                        result = idMaterialInCoreBoundaryMainFrame;
                    }
                }

            }
            catch { }
            return result;
        }


        /// <summary>
        /// Returns the first WoodLog frame stored on the host itself, with no core-boundary
        /// preference; null when there is none.
        /// </summary>
        public static TotalFrame GetWoodLogFrame(this FramingHost frameHost)
        {
            TotalFrame result = null;

            try
            {
                result = GetTotalFramesFromElement(frameHost).Find(x => x.GetConfigurationType() == DefaultConfig.Config.ConfigurationType.WoodLog);
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Unlike GetMainFrame this includes frames stored on parts and returns all Wood frames
        /// unranked. Returns null, not an empty list, if reading throws.
        /// </summary>
        public static List<TotalFrame> GetAllMainFrames(this FramingHost frameHost)
        {
            List<TotalFrame> frames = null;

            try
            {
                frames = GetAllTotalFramesFromElement(frameHost).FindAll(x => x.GetConfigurationType() == DefaultConfig.Config.ConfigurationType.Wood);
            }
            catch { }

            return frames;
        }

        #endregion

        #region  GetTotalFrames

        /// <summary>
        /// Wraps the host in a FramingHost; reads only the host's own frames and returns an empty
        /// list on error.
        /// </summary>
        public static List<TotalFrame> GetTotalFramesFromElement(this HostObject frameHost)
        {


            try
            {
                return GetTotalFramesFromElement(new FramingHost(frameHost));
            }
            catch { }
            return new List<TotalFrame>();
        }

        /// <summary>
        /// Host frames come first in the result, followed by the frames of each part in the order
        /// GetAllParts returns them.
        /// </summary>
        public static List<TotalFrame> GetAllTotalFramesFromElement(this HostObject frameHost)
        {


            try
            {
                List<TotalFrame> result = GetTotalFramesFromElement(new FramingHost(frameHost));
                result.AddRange(GetFramesFromParts(frameHost));
               
                return result;
            }
            catch { }
            return new List<TotalFrame>();
        }

        /// <summary>
        /// Same as the HostObject overload, but parts are taken from the FramingHost's ParentHost,
        /// so passing a part's FramingHost still collects the parts of its parent.
        /// </summary>
        public static List<TotalFrame> GetAllTotalFramesFromElement(FramingHost frameHost)
        {

            try
            {
                List<TotalFrame> result = GetTotalFramesFromElement(frameHost);
                result.AddRange(GetFramesFromParts(frameHost.ParentHost));

                return result;
            }
            catch { }
            return new List<TotalFrame>();
        }

        /// <summary>
        /// Each part carries its own framing entity; frames of all parts are concatenated. An
        /// exception stops the loop and keeps what was collected.
        /// </summary>
        public static List<TotalFrame> GetFramesFromParts(HostObject frameHost)
        {
            List<TotalFrame> result = new List<TotalFrame>();
            try
            {
                List<Part> parts = frameHost.GetAllParts();
                foreach(var part in parts)
                {
                    result.AddRange(GetTotalFramesFromElement(new FramingHost(part)));
                }
                
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Returns one WallAndFrames per part that has at least one frame; parts without frames, or
        /// for which Get returns null, are left out.
        /// </summary>
        public static List<WallAndFrames> GetHostAndFramesFromParts(HostObject frameHost)
        {
            List<WallAndFrames> result = new List<WallAndFrames>();
            try
            {
                List<Part> parts = frameHost.GetAllParts();
                foreach (var part in parts)
                {
                    var ww = WallAndFrames.Get(new FramingHost(part));
                    if(ww != null && ww.Frames.Any())
                    {
                        result.Add(ww);
                    }
                }

            }
            catch { }

            return result;
        }




        /// <summary>
        /// Gets total frames of all framed layers of the element.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static List<TotalFrame> GetTotalFramesFromElement(this FramingHost element)
        {
            // Reads one TotalFrame per framed layer in the stored index. A failure partway through
            // keeps the frames already read, because the refresh loop below is outside the try.
            // Returns an empty list for a null element or missing entity.
            List<TotalFrame> result = new List<TotalFrame>();
            try
            {

                if (element != null)
                {
                    Entity entity = GetEntity(element);
                    if (entity != null && entity.IsValid())
                    {
                        var dic = entity.Get<IDictionary<string, string>>(WallFrameDataPerisistance.FieldName);
                        var layerFrames = GetLayerFramesInfo(dic);
                        layerFrames.RefreshLayers(element.ParentHost.GetHostObjectType());
                        foreach (HostObjectLayerForConfig l in layerFrames.FramedLayers)
                        {
                            TotalFrame tfr = new TotalFrame();
                            ReadLayerFrame(tfr, dic, l);
                            tfr.LayerInfo = l;
                            result.Add(tfr);
                        }
                    }
                }

            }
            catch
            {

            }

            // Refresh runs only after every layer has been read, and for each frame on its own,
            // with the same host; a failure inside RefreshInfo is swallowed there.
            foreach(var tfr in result)
            {
                RefreshInfo(tfr, element);
            }

            return result;
        }


        /// <summary>
        /// Maps each framed layer of the host to its framing layer type using the current host-type
        /// configuration. Layers no longer found in the configuration are skipped, so the result
        /// can be shorter than the number of framed layers.
        /// </summary>
        public static List<FrameLayerType> GetFramedLayers(FramingHost host)
        {
            List<FrameLayerType> result = new List<FrameLayerType>();

            try
            {
                Entity entity = GetEntity(host);
                if (entity != null && entity.IsValid())
                {
                    var dic = entity.Get<IDictionary<string, string>>(WallFrameDataPerisistance.FieldName);

                    var layerFrames = GetLayerFramesInfo(dic);
                    layerFrames.RefreshLayers(host.ParentHost.GetHostObjectType());

                    var hoInfo = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(host.ParentHost.GetHostObjectType());
                    if (hoInfo != null)
                    {
                        foreach (HostObjectLayerForConfig l in layerFrames.FramedLayers)
                        {
                            var hoUser = hoInfo.FindInConfig(host.ParentHost.Document, l.MainLayer);
                            if (hoUser != null)
                            {
                                result.Add(hoUser.FramingLayerType);
                            }
                        }
                    }
                }

            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Never returns null: a missing "WallLayerFrames" key, unreadable XML or a result of
        /// another type all give an empty LayerFrames.
        /// </summary>
        public static LayerFrames GetLayerFramesInfo(IDictionary<String, String> stringMap)
        {

            LayerFrames result = new LayerFrames();

            try
            {
                result = Serializer.DeserializeXml(stringMap["WallLayerFrames"], typeof(LayerFrames), true)  as LayerFrames?? new LayerFrames();
            }
            catch
            {
            }


            return result;
        }

        /// <summary>
        /// Fills one TotalFrame from the per-layer keys given by l.DicNames. Every component is
        /// read in its own try, so a missing key leaves that property as the TotalFrame constructor
        /// set it, and one broken value does not stop the others.
        /// </summary>
        public static void ReadLayerFrame(TotalFrame result, IDictionary<String, String> stringMap, HostObjectLayerForConfig l)
        {
            try
            {

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.SideSegments))
                    {
                        result.SideSegments = (Serializer.DeserializeXml(stringMap[l.DicNames.SideSegments], typeof(List<EndFrameSegment>),true) as List<EndFrameSegment>);
                    }
                }
                catch { }




                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.VerticalFrameSegmentGroups))
                    {
                        result.VerticalSegmentGroups = (Serializer.DeserializeXml(stringMap[l.DicNames.VerticalFrameSegmentGroups], typeof(List<VerticalFrameSegmentGroup>), true) as List<VerticalFrameSegmentGroup>);
                    }
                }
                catch { }


                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.MiddleStudManager))
                    {
                        result.MiddleStudManager = (Serializer.DeserializeXml(stringMap[l.DicNames.MiddleStudManager], typeof(MiddleStudBlockManager), true) as MiddleStudBlockManager);
                    }
                }
                catch { }


                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.TopLeftProfileSegmentGroup))
                    {
                        // Top and bottom profile groups are first read as their specific subclass,
                        // and when that yields null, again as the generic Left/Right group type,
                        // so values written under either type are accepted.
                        result.TopLeftProfileSegmentGroup = (Serializer.DeserializeXml(stringMap[l.DicNames.TopLeftProfileSegmentGroup], typeof(TopLeftProfileSegmentGroup), true) as LeftProfileSegmentGroup<TopProfileSegment>);
                        if (result.TopLeftProfileSegmentGroup == null)
                        {
                            result.TopLeftProfileSegmentGroup = (Serializer.DeserializeXml(stringMap[l.DicNames.TopLeftProfileSegmentGroup], typeof(LeftProfileSegmentGroup<TopProfileSegment>), true) as LeftProfileSegmentGroup<TopProfileSegment>);
                        }
                    }
                }
                catch { }


                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.TopRightProfileSegmentGroup))
                    {
                        result.TopRightProfileSegmentGroup = (Serializer.DeserializeXml(stringMap[l.DicNames.TopRightProfileSegmentGroup], typeof(TopRightProfileSegmentGroup), true) as RightProfileSegmentGroup<TopProfileSegment>);
                        if (result.TopRightProfileSegmentGroup == null)
                        {
                            result.TopRightProfileSegmentGroup = (Serializer.DeserializeXml(stringMap[l.DicNames.TopRightProfileSegmentGroup], typeof(RightProfileSegmentGroup<TopProfileSegment>), true) as RightProfileSegmentGroup<TopProfileSegment>);
                        }
                    }
                }
                catch { }


                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.CommonWallFrameInfo))
                    {
                        result.CommonWallFrameInfo = (Serializer.DeserializeXml(stringMap[l.DicNames.CommonWallFrameInfo], typeof(CommonFrameInfo), true) as CommonFrameInfo);
                        // Stored tool settings are adjusted for compatibility right after reading;
                        // RefreshInfo adjusts them again later.
                        InstanceToolSettingsVM.CheckAndFixToolSettingsCompatability(result.CommonWallFrameInfo);
                    }
                }
                catch { }



                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.TopProfileNodes))
                    {
                        result.TopProfileNodes = (Serializer.DeserializeXml(stringMap[l.DicNames.TopProfileNodes], typeof(List<TopProfileNode>), true) as List<TopProfileNode>);
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.BottomProfileNodes))
                    {
                        result.BottomProfileNodes = (Serializer.DeserializeXml(stringMap[l.DicNames.BottomProfileNodes], typeof(List<BottomProfileNode>), true) as List<BottomProfileNode>);
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.BottomLeftProfileSegmentGroup))
                    {
                        result.BottomLeftProfileSegmentGroup = (Serializer.DeserializeXml(stringMap[l.DicNames.BottomLeftProfileSegmentGroup], typeof(BottomLeftProfileSegmentGroup), true) as LeftProfileSegmentGroup<BottomProfileSegment>);
                        if (result.BottomLeftProfileSegmentGroup == null)
                        {
                            result.BottomLeftProfileSegmentGroup = (Serializer.DeserializeXml(stringMap[l.DicNames.BottomLeftProfileSegmentGroup], typeof(LeftProfileSegmentGroup<BottomProfileSegment>), true) as LeftProfileSegmentGroup<BottomProfileSegment>);
                        }
                    }
                }
                catch { }



                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.BottomRightProfileSegmentGroup))
                    {
                        result.BottomRightProfileSegmentGroup = (Serializer.DeserializeXml(stringMap[l.DicNames.BottomRightProfileSegmentGroup], typeof(BottomRightProfileSegmentGroup), true) as RightProfileSegmentGroup<BottomProfileSegment>);
                        if (result.BottomRightProfileSegmentGroup == null)
                        {
                            result.BottomRightProfileSegmentGroup = (Serializer.DeserializeXml(stringMap[l.DicNames.BottomRightProfileSegmentGroup], typeof(RightProfileSegmentGroup<BottomProfileSegment>), true) as RightProfileSegmentGroup<BottomProfileSegment>);
                        }
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.BottomPad))
                    {
                        result.BottomPad = (Serializer.DeserializeXml(stringMap[l.DicNames.BottomPad], typeof(BottomProfileModelBase), true) as BottomProfileModelBase);
                    }
                }
                catch { }



                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.TopCover))
                    {
                        result.TopCover = (Serializer.DeserializeXml(stringMap[l.DicNames.TopCover], typeof(TopProfileModelBase), true) as TopProfileModelBase);
                    }
                }
                catch { }


                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.FrameOpenings))
                    {
                        result.FrameOpenings = (Serializer.DeserializeXml(stringMap[l.DicNames.FrameOpenings], typeof(List<FrameOpening>), true) as List<FrameOpening>);
                    }

                }
                catch { }


                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.TJoinsManger))
                    {
                        result.TJoinsManger = (Serializer.DeserializeXml(stringMap[l.DicNames.TJoinsManger], typeof(TJoinManager), true) as TJoinManager);
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.DefaultFrameInfo))
                    {
                        // DefaultFrameInfo is first read as DefaultFrameInfo; if that gives null
                        // or throws, the same text is read as FrameConfigurationInfo and assigned
                        // to the same property, so both stored forms load.
                        var dfObj = Serializer.DeserializeXml(stringMap[l.DicNames.DefaultFrameInfo], typeof(DefaultFrameInfo), true);

                        if(dfObj != null)
                        {
                            result.DefaultFrameInfo = (dfObj as DefaultFrameInfo);
                           
                        }
                        else
                        {
                            #region Depricated

                            try
                            {
                                if (stringMap.Keys.Contains(l.DicNames.DefaultFrameInfo))
                                {
                                    var dfObj2 = Serializer.DeserializeXml(stringMap[l.DicNames.DefaultFrameInfo], typeof(FrameConfigurationInfo), true);
                                    if (dfObj2 != null)
                                    {
                                        result.DefaultFrameInfo = (dfObj2 as FrameConfigurationInfo);
                                        
                                    }
                                }
                            }
                            catch { }

                            #endregion
                        }
                    }
                }
                catch
                {
                    try
                    {
                        if (stringMap.Keys.Contains(l.DicNames.DefaultFrameInfo))
                        {
                            var dfObj2 = Serializer.DeserializeXml(stringMap[l.DicNames.DefaultFrameInfo], typeof(FrameConfigurationInfo), true);
                            if (dfObj2 != null)
                            {
                                result.DefaultFrameInfo = (dfObj2 as FrameConfigurationInfo);
                            }
                        }
                    }
                    catch { }
                }



                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.NoggingManagers))
                    {
                        result.NoggingManagers = (Serializer.DeserializeXml(stringMap[l.DicNames.NoggingManagers], typeof(NoggingManagers), true) as NoggingManagers);
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.VerticalNoggingManagers))
                    {
                        result.VerticalNoggingManagers = (Serializer.DeserializeXml(stringMap[l.DicNames.VerticalNoggingManagers], typeof(NoggingManagers), true) as NoggingManagers);
                        // After reading, every vertical nogging manager is forced to the
                        // VerticalNoggingStud type, whatever type was stored.
                        result.VerticalNoggingManagers?.Managers?.ForEach(x => x.Settings.Settings.StudsType = StudType.VerticalNoggingStud);
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.CutOpeningNoggingManagers))
                    {
                        result.CutOpeningNoggingManagers = (Serializer.DeserializeXml(stringMap[l.DicNames.CutOpeningNoggingManagers], typeof(NoggingManagers), true) as NoggingManagers);
                        // Cut-opening nogging managers are likewise forced to CutOpeningStud.
                        result.CutOpeningNoggingManagers?.Managers?.ForEach(x => x.Settings.Settings.StudsType = StudType.CutOpeningStud);
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.NoggingManager))
                    {
                        result.NoggingManager = (Serializer.DeserializeXml(stringMap[l.DicNames.NoggingManager], typeof(NoggingsManager), true) as NoggingsManager);
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.NoggingManager2))
                    {
                        result.NoggingManager2 = (Serializer.DeserializeXml(stringMap[l.DicNames.NoggingManager2], typeof(NoggingsManager), true) as NoggingsManager);
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.NoggingManager3))
                    {
                        result.NoggingManager3 = (Serializer.DeserializeXml(stringMap[l.DicNames.NoggingManager3], typeof(NoggingsManager), true) as NoggingsManager);
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.NoggingManager4))
                    {
                        result.NoggingManager4 = (Serializer.DeserializeXml(stringMap[l.DicNames.NoggingManager4], typeof(NoggingsManager), true) as NoggingsManager);
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.NoggingManager5))
                    {
                        result.NoggingManager5 = (Serializer.DeserializeXml(stringMap[l.DicNames.NoggingManager5], typeof(NoggingsManager), true) as NoggingsManager);
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.NoggingManager6))
                    {
                        result.NoggingManager6 = (Serializer.DeserializeXml(stringMap[l.DicNames.NoggingManager6], typeof(NoggingsManager), true) as NoggingsManager);
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.NoggingManager7))
                    {
                        result.NoggingManager7 = (Serializer.DeserializeXml(stringMap[l.DicNames.NoggingManager7], typeof(NoggingsManager), true) as NoggingsManager);
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.NoggingManager8))
                    {
                        result.NoggingManager8 = (Serializer.DeserializeXml(stringMap[l.DicNames.NoggingManager8], typeof(NoggingsManager), true) as NoggingsManager);
                    }
                }
                catch { }






                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.VerticalNoggingManager))
                    {
                        result.VerticalNoggingManager = (Serializer.DeserializeXml(stringMap[l.DicNames.VerticalNoggingManager], typeof(NoggingsManager), true) as NoggingsManager);
                        if (result.VerticalNoggingManager?.NoggingSettings != null)
                        {
                            result.VerticalNoggingManager.NoggingSettings.StudsType = StudType.VerticalNoggingStud;
                        }
                        // This line sits outside the null check; if Settings is null it throws
                        // into the catch, but VerticalNoggingManager has already been assigned and
                        // stays set.
                        result.VerticalNoggingManager.Settings.Settings.StudsType = StudType.VerticalNoggingStud;
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.VerticalFreeNoggingManager))
                    {
                        result.VerticalFreeNoggingManager = (Serializer.DeserializeXml(stringMap[l.DicNames.VerticalFreeNoggingManager], typeof(NoggingsManager), true) as NoggingsManager);
                        if (result.VerticalFreeNoggingManager?.NoggingSettings != null)
                        {
                            result.VerticalFreeNoggingManager.NoggingSettings.StudsType = StudType.VerticalFreeNoggingStud;
                        }
                        // Same pattern as the vertical nogging manager above, with
                        // VerticalFreeNoggingStud.
                        result.VerticalFreeNoggingManager.Settings.Settings.StudsType = StudType.VerticalFreeNoggingStud;
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.CutOpeningsManager))
                    {
                        result.CutOpeningsManager = (Serializer.DeserializeXml(stringMap[l.DicNames.CutOpeningsManager], typeof(NoggingsManager), true) as NoggingsManager);
                    }
                }
                catch { }




                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.FrameDetailsId))
                    {
                        result.FrameDetailsId = (Serializer.DeserializeXml(stringMap[l.DicNames.FrameDetailsId], typeof(FrameDetailsIdentity), true) as FrameDetailsIdentity);
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.VerticalHoleManager))
                    {
                        result.VerticalHoleManager = (Serializer.DeserializeXml(stringMap[l.DicNames.VerticalHoleManager], typeof(VerticalHolesManager), true) as VerticalHolesManager);
                    }
                }
                catch { }




                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.DetailsOnStudsJoistsManager))
                    {
                        // Details on studs/joists and details on horizontal members are stored in
                        // the same VerticalHolesManager type as vertical holes, each under its own
                        // key.
                        result.DetailsOnStudsJoistsManager = (Serializer.DeserializeXml(stringMap[l.DicNames.DetailsOnStudsJoistsManager], typeof(VerticalHolesManager), true) as VerticalHolesManager);
                    }
                }
                catch { }


                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.AdditionalDetailsManager))
                    {
                        result.AdditionalDetailsManager = (Serializer.DeserializeXml(stringMap[l.DicNames.AdditionalDetailsManager], typeof(AdditionalDetailsManager), true) as AdditionalDetailsManager);
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.DetailsOnHorizontalManager))
                    {
                        result.DetailsOnHorizontalManager = (Serializer.DeserializeXml(stringMap[l.DicNames.DetailsOnHorizontalManager], typeof(VerticalHolesManager), true) as VerticalHolesManager);
                    }
                }
                catch { }






                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.AdditionalElementsManager))
                    {
                        result.AdditionalElementsManager = (Serializer.DeserializeXml(stringMap[l.DicNames.AdditionalElementsManager], typeof(AdditionalElementManager), true) as AdditionalElementManager);
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.BracingManager))
                    {
                        result.BracingManager = (Serializer.DeserializeXml(stringMap[l.DicNames.BracingManager], typeof(BracingManager), true) as BracingManager);
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.BracingGroupManager))
                    {
                        result.BracingGroupManager = (Serializer.DeserializeXml(stringMap[l.DicNames.BracingGroupManager], typeof(BraceGroupManager), true) as BraceGroupManager);
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.SplitsOfFrame))
                    {
                        result.SplitsOfFrame = (Serializer.DeserializeXml(stringMap[l.DicNames.SplitsOfFrame], typeof(FrameSplits), true) as FrameSplits);
                    }
                }
                catch { }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.ExternalAdditionalFrameElements))
                    {
                        result.ExternalAdditionalFrameElements = (Serializer.DeserializeXml(stringMap[l.DicNames.ExternalAdditionalFrameElements], typeof(FrameDataExtension), true) as FrameDataExtension);
                    }
                }
                catch { }

            }
            catch
            {
            }
        }

        #endregion


        #endregion

        #region Delete

        /// <summary>
        /// Convenience overload taking the layer's key names; errors are swallowed.
        /// </summary>
        public static void DeleteLayerFromStringMap(IDictionary<String, String> stringMap, HostObjectLayerForConfig l)
        {
            try
            {
                DeleteLayerFromStringMap(stringMap, l.DicNames);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Removes every per-layer component key that exists, including FrameOpeningsManager. The
        /// "WallLayerFrames" index is not changed, so the caller must also update it with
        /// SaveLayerFramesToStringMap to keep the two consistent. An exception stops the removal at
        /// that key.
        /// </summary>
        public static void DeleteLayerFromStringMap(IDictionary<String, String> stringMap, HostObjectLayerDictionaryNames dicNames)
        {
            try
            {


                if (stringMap.ContainsKey(dicNames.SideSegments))
                {
                    stringMap.Remove(dicNames.SideSegments);
                }

                if (stringMap.ContainsKey(dicNames.VerticalFrameSegmentGroups))
                {
                    stringMap.Remove(dicNames.VerticalFrameSegmentGroups);
                }

                if (stringMap.ContainsKey(dicNames.MiddleStudManager))
                {
                    stringMap.Remove(dicNames.MiddleStudManager);
                }

                if (stringMap.ContainsKey(dicNames.TopLeftProfileSegmentGroup))
                {
                    stringMap.Remove(dicNames.TopLeftProfileSegmentGroup);
                }

                if (stringMap.ContainsKey(dicNames.TopRightProfileSegmentGroup))
                {
                    stringMap.Remove(dicNames.TopRightProfileSegmentGroup);
                }

                if (stringMap.ContainsKey(dicNames.CommonWallFrameInfo))
                {
                    stringMap.Remove(dicNames.CommonWallFrameInfo);
                }

                if (stringMap.ContainsKey(dicNames.TopProfileNodes))
                {
                    stringMap.Remove(dicNames.TopProfileNodes);
                }

                if (stringMap.ContainsKey(dicNames.BottomProfileNodes))
                {
                    stringMap.Remove(dicNames.BottomProfileNodes);
                }

                if (stringMap.ContainsKey(dicNames.FrameOpeningsManager))
                {
                    stringMap.Remove(dicNames.FrameOpeningsManager);
                }

                if (stringMap.ContainsKey(dicNames.BottomLeftProfileSegmentGroup))
                {
                    stringMap.Remove(dicNames.BottomLeftProfileSegmentGroup);
                }

                if (stringMap.ContainsKey(dicNames.BottomRightProfileSegmentGroup))
                {
                    stringMap.Remove(dicNames.BottomRightProfileSegmentGroup);
                }

                if (stringMap.ContainsKey(dicNames.BottomPad))
                {
                    stringMap.Remove(dicNames.BottomPad);
                }

                if (stringMap.ContainsKey(dicNames.TopCover))
                {
                    stringMap.Remove(dicNames.TopCover);
                }

                if (stringMap.ContainsKey(dicNames.FrameOpenings))
                {
                    stringMap.Remove(dicNames.FrameOpenings);
                }

                if (stringMap.ContainsKey(dicNames.TJoinsManger))
                {
                    stringMap.Remove(dicNames.TJoinsManger);
                }

                if (stringMap.ContainsKey(dicNames.DefaultFrameInfo))
                {
                    stringMap.Remove(dicNames.DefaultFrameInfo);
                }

                if (stringMap.ContainsKey(dicNames.NoggingManagers))
                {
                    stringMap.Remove(dicNames.NoggingManagers);
                }

                if (stringMap.ContainsKey(dicNames.VerticalNoggingManagers))
                {
                    stringMap.Remove(dicNames.VerticalNoggingManagers);
                }

                if (stringMap.ContainsKey(dicNames.CutOpeningNoggingManagers))
                {
                    stringMap.Remove(dicNames.CutOpeningNoggingManagers);
                }

                if (stringMap.ContainsKey(dicNames.NoggingManager))
                {
                    stringMap.Remove(dicNames.NoggingManager);
                }


                if (stringMap.ContainsKey(dicNames.BracingManager))
                {
                    stringMap.Remove(dicNames.BracingManager);
                }

                if (stringMap.ContainsKey(dicNames.BracingGroupManager))
                {
                    stringMap.Remove(dicNames.BracingGroupManager);
                }

                if (stringMap.ContainsKey(dicNames.SplitsOfFrame))
                {
                    stringMap.Remove(dicNames.SplitsOfFrame);
                }

                if (stringMap.ContainsKey(dicNames.ExternalAdditionalFrameElements))
                {
                    stringMap.Remove(dicNames.ExternalAdditionalFrameElements);
                }

                // The remaining keys are removed in a loop; each is checked first, so absent keys
                // are skipped.
                foreach (string key in new[] { dicNames.NoggingManager2, dicNames.NoggingManager3, dicNames.NoggingManager4, dicNames.NoggingManager5, dicNames.NoggingManager6, dicNames.NoggingManager7, dicNames.NoggingManager8, dicNames.VerticalNoggingManager, dicNames.VerticalFreeNoggingManager, dicNames.CutOpeningsManager, dicNames.FrameDetailsId, dicNames.VerticalHoleManager, dicNames.DetailsOnStudsJoistsManager, dicNames.AdditionalDetailsManager, dicNames.DetailsOnHorizontalManager, dicNames.AdditionalElementsManager })
                {
                    if (stringMap.ContainsKey(key))
                    {
                        stringMap.Remove(key);
                    }
                }



            }
            catch
            {

            }
        }

        #endregion



        #region Refresh


        /// <summary>
        /// Completes a freshly deserialized frame: it runs migrations of older data, writes
        /// host-derived values (slope, frame vectors, host type, wall function), and initializes
        /// custom join analyzers. Steps run in a fixed order because later ones, like the trimmer
        /// analyzers, rely on joins created by earlier migrations. Nothing happens when the frame
        /// or host is null, and an exception stops the remaining steps.
        /// </summary>
        public static void RefreshInfo(TotalFrame result, FramingHost frameHost , XYZ startToEndDirection = null)
        {
            try
            {
                if (result != null && frameHost != null)
                {
                    // These two steps run before the legacy reset and host values, so they work on
                    // the frame as stored.
                    SeparateSlopedNonSlopedPlatesMigrate.Migrate(result);
                    new IfDoNotMakePanelsThenVIsCutEnds().Process(result);

                    #region Legacy Support

                    try {
                       
                        // Left/right D offsets and default wall offsets are always zeroed on load,
                        // so stored values are ignored. A null info object only skips the
                        // remaining assignments in this block.
                        result.CommonWallFrameInfo.DOffsetLeft = 0;
                        result.CommonWallFrameInfo.DOffsetRight = 0;
                        result.DefaultFrameInfo.DefaultWallOffsetsInfo.Offsets.LeftOffset = 0;
                        result.DefaultFrameInfo.DefaultWallOffsetsInfo.Offsets.RightOffset = 0;
                    } catch { }


                    #endregion

                    #region HostSlope
                    try
                    {
                        result.CommonWallFrameInfo.FrameHostSlope = frameHost.GetFrameHostSlope();
                    }
                    catch { }
                    #endregion

                    #region FrameV

                    try
                    {

                        // The frame vectors come from the current host geometry, not from storage,
                        // so a moved or flipped host gets current directions.
                        FrameVectors fv = frameHost.Fv;

                        result.CommonWallFrameInfo.FrameV = fv;

                      

                        // StartToEndDirection defaults to LeftToRight; callers may pass another
                        // direction, which is stored through the serializable XYZ wrapper.
                        if (startToEndDirection == null)
                            result.CommonWallFrameInfo.StartToEndDirection = new LanmeNo.Revit.Extentions.Serialization.XYZ(fv.LeftToRight);
                        else
                            result.CommonWallFrameInfo.StartToEndDirection = new LanmeNo.Revit.Extentions.Serialization.XYZ(startToEndDirection);

                    }
                    catch
                    {

                    }

                    #endregion

                    Wall wall = frameHost.ParentHost as Wall;
                    if (wall != null)
                    {
                        try
                        {
                            result.CommonWallFrameInfo.FrameHostType = FrameHostType.WallFrame;
                        }
                        catch { }
                        try
                        {
                            // The wall function is read from the wall type's FUNCTION_PARAM with
                            // Exterior passed as the default value.
                            result.CommonWallFrameInfo.WallTypeFunction = (WallFunction)wall.WallType.GetParameterValueAsInteger(BuiltInParameter.FUNCTION_PARAM, (int)WallFunction.Exterior);
                        }
                        catch { }
                    }
                    else
                    {
                        // Floors and ceilings (CeilingAndFloor) become FloorFrame and RoofBase
                        // becomes RoofFrame; for any other host FrameHostType keeps its stored
                        // value.
                        var floor = frameHost.ParentHost as CeilingAndFloor;
                        if (floor != null)
                        {
                            try
                            {
                                result.CommonWallFrameInfo.FrameHostType = FrameHostType.FloorFrame;
                            }
                            catch { }
                        }
                        else
                        {
                            var roof = frameHost.ParentHost as RoofBase;
                            if (roof != null)
                            {
                                try
                                {
                                    result.CommonWallFrameInfo.FrameHostType = FrameHostType.RoofFrame;
                                }
                                catch { }
                            }
                        }
                    }

                    try
                    {
                        result.CommonWallFrameInfo.ToolsSettings.CheckAndFixToolSettingsCompatability();
                    }
                    catch { }

                    // Each migrator below works in place on the frame; the cripple, header/sill
                    // and frame-end/T migrations run before the custom trimmer joins are
                    // initialized.
                    MigrateTopBottomCripplesToCustomJoins.Migrate(result);

                    #region Noggings Managers

                    NoggingsManagerUtils.RefreshNoggingsManagers(result, frameHost);

                    #endregion

                    SkylightOpeningDataUtils.RefreshSkylightData(result, frameHost);

                  


                    #region Add Head and Sill Joins


                    MigrateOldOpeningHeadersSillsToCustomJoins.Migrate(result);

                    #endregion








                    #region Migrate FrameEnds and TJoin to CustomJoins

                    var migrateFrameJoinsToCustom = new MigrateFrameEndsAndTToCustomJoins();
                    migrateFrameJoinsToCustom.Migrate(result);

                    
                    #endregion                















                    #region Init Custom Trimmers Joins


                    // Empty custom trimmer joins are created first so that the analyzers built
                    // next, using the current layer width, have joins to work on.
                    CustomTypeLeftRightSideAnalyzer.InitEmptyCustomTrimmersJoins(result?.FrameOpenings, result, frameHost);

                    #region Init Analyzer with Joins 

                    CustomTypeLeftRightSideAnalyzer.InitTrimmersCustomAnalyzers(result, frameHost.Document, result.GetCurrentLayerWidth());

                    #endregion


                    #region Kings and Trimmers Joins migration
                   
                    JoinedFrameOpeningExtensions.MigrateKingsTrimmersToOwnFromMostSideOpenings(result);
                  
                    #endregion






                    #endregion

                    #region Opening Layer Widths And Custom Top Bottom Trimmers

                    // A null opening list is treated as empty.
                    foreach(FrameOpening fo in result.FrameOpenings ?? new List<FrameOpening>())
                    {
                        if(fo.IsJoinedOpening())
                        {
                            fo.JoinedOpening.SillPool?.SharedSegments?.ForEach(seg => {

                                    // Shared sill, header and top-support segments of joined
                                    // openings take the frame's current layer width, so stored
                                    // widths never differ from the layer.
                                    seg.CurrentLayerWidth = result.GetCurrentLayerWidth();
                            });

                            fo.JoinedOpening.HeaderPool?.SharedSegments?.ForEach(seg => {

                                seg.CurrentLayerWidth = result.GetCurrentLayerWidth();
                            });
                            fo.JoinedOpening.TopSupportPool?.SharedSegments?.ForEach(seg => {

                                seg.CurrentLayerWidth = result.GetCurrentLayerWidth();
                            });
                        }
                        else
                        {

                            // Old top trimmer data with counts (non-negative left/right counts and
                            // RowCount other than -1) becomes a custom top trimmer type built from
                            // the first layered type. The counts are then set to -1 so the
                            // conversion does not run again.
                            if(fo.TopTrimmerStudsManager.CountLeft > -1 && fo.TopTrimmerStudsManager.CountRight > -1 && fo.TopTrimmerStudsManager.RowCount != -1)
                            {
                                if (fo.OpeningSettings.TopTrimmerLayeredTypes?.Types?.Count > 0)
                                {
                                    
                                    fo.OpeningSettings.CustomTopTrimmerType =
                                        new CustomTopBottomTrimmerType(fo.OpeningSettings.TopTrimmerLayeredTypes.Types[0], fo.TopTrimmerStudsManager);
                                    
                                    fo.TopTrimmerStudsManager.CountRight = 
                                      fo.TopTrimmerStudsManager.CountLeft = fo.TopTrimmerStudsManager.RowCount = -1;
                                    
                                }
                            }

                            // Bottom trimmers are converted the same way, and their custom type is
                            // also built from the first entry of TopTrimmerLayeredTypes.
                            if (fo.BottomTrimmerStudsManager != null && fo.BottomTrimmerStudsManager.CountLeft > -1 && fo.BottomTrimmerStudsManager.CountRight > -1 && fo.BottomTrimmerStudsManager.RowCount != -1)
                            {
                                if (fo.OpeningSettings.TopTrimmerLayeredTypes?.Types?.Count > 0)
                                {
                                    fo.OpeningSettings.CustomBottomTrimmerType =
                                        new CustomTopBottomTrimmerType(fo.OpeningSettings.TopTrimmerLayeredTypes.Types[0], fo.BottomTrimmerStudsManager);
                                    fo.BottomTrimmerStudsManager.CountRight =
                                      fo.BottomTrimmerStudsManager.CountLeft = fo.BottomTrimmerStudsManager.RowCount = -1;
                                }
                            }
                        }
                    }

                    #endregion

                    #region Migrate SideConection NoggingToEnWallEndStud

                    try
                    {
                        // Runs once per frame: the flag is set before anything else, so a failure
                        // later in this block is not retried on the next load.
                        if (!result.CommonWallFrameInfo.ToolsSettings.ConnectNogingToExternalWallEndStudObsoleteSettingAlreadyMigrated)
                        {
                          result.CommonWallFrameInfo.ToolsSettings.ConnectNogingToExternalWallEndStudObsoleteSettingAlreadyMigrated = true;



                            // Runs only if no side segment and no T-join already has
                            // ConnectNoggingToExternalFrameEndStud set. The value comes from the
                            // obsolete tool setting, or, when that is null, is true only when the
                            // steel tool is active.
                            if (result.SideSegments?.Any(sideSeg => sideSeg.ConnectionConfig.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud) != true && result.TJoinsManger?.TJoins?.Any(sideSeg => sideSeg.ConnectionConfig.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud) != true)
                            {
                                bool value = false;

                                if(result.CommonWallFrameInfo.ToolsSettings.ConnectNogingToExternalWallEndStud != null)
                                {
                                    value = result.CommonWallFrameInfo.ToolsSettings.ConnectNogingToExternalWallEndStud.Value;
                                }
                                else
                                {
                                    value = GLOBAL_STATE.IsSteelTool();
                                }

                                // The same value is written to every frame-end connection config
                                // in the default configuration, then to each side segment and each
                                // T-join, so all three places agree.
                                result.DefaultFrameInfo.DefaultWallFrame.GetAllFrameEndJoinsConnectionConfigs().Where(x => x?.MiscFrameEndSettings != null).ForEachExt(conection =>
                                {
                                    conection.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud = value;

                                });


                                result.SideSegments?.ForEach(sideSeg =>
                                {
                                    sideSeg.ConnectionConfig.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud = value;

                                });

                                result.TJoinsManger?.TJoins?.ForEach(sideSeg =>
                                {
                                    sideSeg.ConnectionConfig.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud = value;

                                });
                            }

                        }



                    }
                    catch { }

                    #endregion

                

                    #region Migrate2
                    try
                    {
                        // Each additional detail tab config is migrated through its own
                        // deserialization hook; an empty or missing list skips the step.
                        if (result?.AdditionalDetailsManager?.Settings?.AdditionalTabs.IsNullOrEmptyIList() == false)
                        {
                            foreach (DetailOnVerticalConfig config in result.AdditionalDetailsManager.Settings.AdditionalTabs)
                            {
                                DetailOnVerticalConfig.OnDeserializedMigrateSettings(config);
                            }
                        }
                    }
                    catch { }


                    #region Additional Data Migration

                    result.InitAdditionalManagerIfEmpty();

                    #endregion


                    // BeamCreator.AlwaysGetSlopeOnFramePlane is static, so the frame refreshed
                    // last decides the value for all later beam creation.
                    Classes.Utils.BeamCreator.AlwaysGetSlopeOnFramePlane = result.CommonWallFrameInfo.ToolsSettings.AlwaysSetStartEndSlopesOnFramePlane;



                    CustomConnectionLinkToConfiguration.OnFrameDeserialized(result);
                    OpeningConfigAsStudHelper.OnFrameDeserialized(result);

                    #region FramePanels Migration to Separate setting
                    FramePanelsMigrator framePanelsMigrator = new FramePanelsMigrator();
                    framePanelsMigrator.Migrate(result);
                    #endregion


                    #region IntersectionResolveTypeMigrator migrator


                    IntersectionResolveTypeMigrator t = new IntersectionResolveTypeMigrator();
                    t.Migrate(result);

                    #endregion

                    #endregion Migrate

                }
            }
            catch
            {

            }
        }

        #endregion


        /// <summary>
        /// Gets lines and beams of all vertical frame elements selected by the fetch settings
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="doc"></param>
        /// <param name="openingSheathingSettings"></param>
        /// <param name="fetchSettings"></param>
        /// <param name="includeMiddleStuds"></param>
        /// <returns></returns>
        public static List<LineBeamAndSegmentUID> GetVerticalLinesAndBeams(this TotalFrame frame, Document doc, SheathigNearOpeningsSettings openingSheathingSettings = null,FetchVerticalLinesAndBeamsSettings fetchSettings = null,bool includeMiddleStuds = true)
        {
            // Collects vertical members of the frame for each category enabled in the fetch
            // settings, in order: studs, frame ends, additional elements, support studs, top and
            // bottom ridges, openings, T-joins, vertical noggings, external elements. Null
            // settings mean the default settings. Any exception outside the inner tries stops
            // collection and returns what was gathered.
            List<LineBeamAndSegmentUID> vertical = new List<LineBeamAndSegmentUID>();

            if (fetchSettings == null)
            {
                fetchSettings =  FetchVerticalLinesAndBeamsSettings.GetDefaultSettings();  
            }

            try
            {
                if (fetchSettings.Studs)
                {
                    #region Stud Linked Objects

                    List<LineBeamAndSegmentUID> list = GetVerticalLinesBeamsForStuds(frame, doc, fetchSettings.TakeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted, includeMiddleStuds);
                    vertical.AddRange(list);
                    #endregion
                }
                // Frame ends are recorded with their segment and tagged WallEndStud.
                if (fetchSettings.FrameEnds && frame.SideSegments != null)
                {
                    foreach (EndFrameSegment sideSeg in frame.SideSegments)
                    {
                        List<FamilyInstance> fis = sideSeg.GetAllBeams(doc);
                        if (fis.Any())
                        {
                            foreach (FamilyInstance fi in fis)
                            {

                                vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(fi), sideSeg, fi, StudType.WallEndStud));

                            }
                        }
                        else
                        {
                            if(fetchSettings.TakeFrameEndsEvenIfNoBeamsPresent)
                            {
                                try
                                {
                                    var offset = frame.GetSideOffset(sideSeg.Side);
                                    var dir = frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                                    if(sideSeg.Side == FrameSide.Right)
                                    {
                                        dir = dir.Negate();
                                    }
                                   
                                    var lbas = new LineBeamAndSegmentUID(sideSeg.ProfileCurve.GetCurve().CreateTransformed(Transform.CreateTranslation(dir * offset)) as Line, sideSeg, null, StudType.WallEndStud);
                                    lbas.Tag = "WallEndWithNoBeams";
                                    vertical.Add(lbas);
                                }
                                catch { }
                            }
                        }
                    }
                }

                if (fetchSettings.AdditionalStuds)
                {
                    if(frame.AdditionalElementsManager?.Vertical != null)
                    {
                        foreach(AdditionalVerticalCreateData a in frame.AdditionalElementsManager.Vertical)
                        {
                            if(a.CreatedSegment?.ProfileCurve != null)
                            {
                                foreach (FamilyInstance fi in a.CreatedSegment.GetAllBeams(doc))
                                {
                                    // Additional vertical elements and blocks are recorded with
                                    // the created segment's UID and tagged
                                    // VerAdditionalElementStud.
                                    vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(fi), a.CreatedSegment.UID, fi, StudType.VerAdditionalElementStud));
                                }
                            }
                        }
                    }

                    if (frame.AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks != null)
                    {
                        foreach (var block in frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Blocks)
                        {
                            if (block.CreatedSegment?.ProfileCurve != null)
                            {
                                foreach (FamilyInstance fi in block.CreatedSegment.GetAllBeams(doc))
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(fi), block.CreatedSegment.UID, fi, StudType.VerAdditionalElementStud));
                                }
                            }
                        }
                    }
 
                }

                if (fetchSettings.AdditionalSupportStuds && frame.AdditionalElementsManager != null && frame.AdditionalElementsManager.VerticalSupportStuds != null)
                {
                    foreach (AdditionalVerticalAdditionalStudCreateData a in frame.AdditionalElementsManager.VerticalSupportStuds)
                    {
                        // Support studs need a created segment with a curve and must pass the
                        // fetch settings' filter; they share the VerAdditionalElementStud tag with
                        // other additional elements.
                        if (a.CreatedSegment != null && a.CreatedSegment.ProfileCurve != null)
                            if(fetchSettings.Filter(a))
                        {
                            foreach (FamilyInstance fi in a.CreatedSegment.GetAllBeams(doc))
                            {
                                vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(fi), a.CreatedSegment.UID, fi, StudType.VerAdditionalElementStud));
                            }
                        }
                    }
                }

                if (fetchSettings.TopRidges && frame.TopProfileNodes != null && frame.TopProfileNodes.Count > 0)
                {

                    foreach (TopProfileNode pn in frame.TopProfileNodes)
                    {
                        if (pn.Ridge != null)
                        {
                            foreach (FamilyInstance fi in pn.Ridge.GetAllBeams(doc))
                            {
                                vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(fi), pn.Ridge, fi, StudType.RidgeStud));
                            }
                        }
                    }
                }

                if (fetchSettings.BottomRidges && frame.BottomProfileNodes != null && frame.BottomProfileNodes.Count > 0)
                {

                    foreach (var pn in frame.BottomProfileNodes)
                    {
                        if (pn.Ridge != null)
                        {
                            foreach (FamilyInstance fi in pn.Ridge.GetAllBeams(doc))
                            {
                                vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(fi), pn.Ridge, fi, StudType.RidgeStud));
                            }
                        }
                    }
                }

                try
                {
                    // Opening members use the nested opening fetch settings and the same sheathing
                    // settings; a failure here does not stop the T-join and nogging sections.
                    vertical.AddRange(GetOpeningBeamsVerticalLinesAndBeams(frame, doc,fetchSettings.OpeningSettings, openingSheathingSettings));
                }
                catch
                {
                }

                if (fetchSettings.Tjoin)
                {
                    try
                    {
                        if (frame.TJoinsManger != null && frame.TJoinsManger.TJoins != null)
                        {
                            try
                            {
                                foreach (TJoinInfo ti in frame.TJoinsManger.TJoins)
                                {
                                    if(ti?.CenterSegment != null)
                                    foreach (FamilyInstance beam in ti.CenterSegment.GetAllBeams(doc))
                                    {
                                        // When sheathing settings include T-rotated elements,
                                        // every beam of the T-join is taken; otherwise only beams
                                        // whose facing orientation is parallel, in either sense,
                                        // to the frame's start-to-end direction.
                                        if (openingSheathingSettings != null && openingSheathingSettings.IncludeTRotatedElement == true)
                                        {                                            
                                                vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), ti.CenterSegment, beam, StudType.TJoinStud));
                                        }
                                        else
                                        {
                                            if (VectorUtils.IsVectorsEqualAnySide(beam.FacingOrientation, frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ()))
                                            {
                                                vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), ti.CenterSegment, beam, StudType.TJoinStud));
                                            }
                                        }                                        
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                    catch
                    {

                    }
                }

                if (fetchSettings.VerticalNoggings)
                {

                    // VerticalNoggingManagers is used without a null check; if it or its list is
                    // missing, the exception skips all later sections.
                    foreach (NoggingsManager IN in frame.VerticalNoggingManagers.Managers)
                    {
                        // With block center axis requested, each nogging segment gives one entry
                        // with the segment's own line and its first beam (which may be null),
                        // tagged "DirectSplit"; otherwise one entry per beam with the beam's
                        // location line.
                        if (fetchSettings != null && fetchSettings.CustomBlockSettings?.VerticalNoggingGetBlockCenterAxis == true)
                        {
                            foreach (HorizontalFrameSegment segment in IN.GetAllSegments())
                            {
                                vertical.Add(new LineBeamAndSegmentUID
                                (segment.ProfileCurve.GetLine(),  segment.UID, segment.GetAllBeams(doc).FirstOrDefault(),
                                StudType.VerticalNoggingStud) {Tag = "DirectSplit"});
                            }
                        }
                        else
                        {
                            foreach (HorizontalFrameSegment segment in IN.GetAllSegments())
                            {
                                foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), segment.UID, beam,
                                    StudType.VerticalNoggingStud));
                                }
                            }
                        }
                    }
                    if (frame.VerticalFreeNoggingManager != null)
                    {
                        foreach (HorizontalFrameSegment segment in frame.VerticalFreeNoggingManager.GetAllSegments())
                        {
                            foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                            {
                                vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(beam), segment.UID, beam,
                                StudType.VerticalFreeNoggingStud));
                            }
                        }
                    }
                }

                #region Additional

                if (fetchSettings.CopiedAndExternalElementsInFrame)
                {
                    try
                    {
                        // Only external elements whose location line is parallel, in either sense,
                        // to the frame's BottomToTop direction count as vertical.
                        foreach (FamilyInstance fi in frame.ExternalAdditionalFrameElements.GetAllBeams(doc).Where(x => VectorUtils.IsVectorsEqualAnySide(LocationUtils.GetVectorOfElementLocationCurve(x), frame.CommonWallFrameInfo.FrameV.BottomToTop)))
                        {
                            vertical.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(fi), "", fi, StudType.AddedExternalFreeFrameElement));
                        }

                    }
                    catch { }
                }

                #endregion

            }
            catch { }
            return vertical;
        }


        /// <summary>
        /// Lists each stud segment's beams as VerticalStud entries. When requested, a segment with
        /// no beams still gives one entry with the segment's line and a null beam. The default here
        /// leaves middle studs out, unlike GetVerticalLinesAndBeams, whose default includes them.
        /// </summary>
        public static List<LineBeamAndSegmentUID> GetVerticalLinesBeamsForStuds(TotalFrame frame, Document doc, bool takeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted = false, bool includeMiddleStuds = false)
        {
           var studSegments = frame.GetStudSegments(includeMiddleStuds);
            List<LineBeamAndSegmentUID> list = new List<LineBeamAndSegmentUID>();

            foreach (VerticalFrameSegment sr in studSegments)
            {
                List<FamilyInstance> beams = sr.GetAllBeams(doc);
                if (takeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted && !beams.Any())
                {
                    list.Add(new LineBeamAndSegmentUID(sr.ProfileCurve.GetLine(), sr, null, StudType.VerticalStud));
                }

                foreach (FamilyInstance fi in beams)
                {
                    list.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(fi), sr, fi, StudType.VerticalStud));
                }
            }
            return list;
        }

        /// <summary>
        /// Applies appropriate offset to one or both ends of segments.
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="insertCurve"></param>
        /// <param name="side"></param>
        /// <param name="plane"></param>
        /// <param name="bothEnds"></param>
        /// <param name="vec"></param>
        /// <param name="frameStartToEndDir"></param>
        /// <param name="totalWallFrame"></param>
        /// <param name="tmpLeftRightManager"></param>
        public static void ApplyFrameEndsOffset(ProfileSegment segment, Curve insertCurve, FrameSide side, Plane plane, bool bothEnds, XYZ vec, XYZ frameStartToEndDir, TotalFrame totalWallFrame, LeftRightManager tmpLeftRightManager)
        {

            // Shortens a segment's curve at its frame end by the side offset, scaled for the
            // segment's pitch, then stores the curve and its new length on the segment. The curve
            // end to change is the one lying on the given plane. Errors are swallowed, and in that
            // case the segment keeps its old curve.
            XYZ lineVecOfCurrentCurveBeingExtented = VectorUtils.GetVectorOfCurve(insertCurve);

            int onStartEnd = 0;

            // StartEndAngle is recorded as the smallest angle between the frame's start-to-end
            // direction and the curve direction, before any change.
            segment.StartEndAngle = AngleUtils.GetMinAngle(frameStartToEndDir, lineVecOfCurrentCurveBeingExtented);

            // See if arc
            bool arcInsteadOfCurveBeingExtended = insertCurve is Arc;

            #region Find out start and end point on arc or curve

            try
            {
                // So far we know insert curve is parallel to 'segment->startEndLine
                XYZ p0 = CurveUtils.GetEndPoint(insertCurve, 0);
                XYZ p1 = CurveUtils.GetEndPoint(insertCurve, 1);

                // Some how curvet may be touching segment->startEndLine, but not looking parallel, we should take parallel this time.
                XYZ thisP0, thisP1;
                ProfileSegmentUtils.GetCurvePointsOnPlane(out thisP0, plane, insertCurve, p0, arcInsteadOfCurveBeingExtended, p1, out thisP1);

                // Each curve end is compared with its match on the plane; the end that moves less
                // lies on the frame end. Example: distances 0.0 at the start and 2.5 at the end
                // select end 0. If this step throws, onStartEnd stays 0.
                double distStartAtZero = thisP0.DistanceTo(p0);
                double distEndAtZero = thisP1.DistanceTo(p1);

                if (distStartAtZero < distEndAtZero)
                {
                    onStartEnd = 0;
                }
                else
                {
                    onStartEnd = 1;
                }

            }
            catch { }
            #endregion All OK

            #region Extend the curve 

            try
            {
                if (side == FrameSide.Left)
                {
                    // Dividing by cos(pitch) turns the horizontal offset into a length along the
                    // sloped curve, and the negative sign makes LenthenCurve shorten it. Example:
                    // offset 0.1 at a pitch of 0.5236 rad gives 0.1 / 0.866 = 0.1155 removed.
                    // Pitch is in radians since Math.Cos takes radians.
                    double thisSideOffsetDistance = totalWallFrame.GetSideOffset(side) / System.Math.Cos(segment.Pitch);
                    thisSideOffsetDistance = -thisSideOffsetDistance;
                    if (onStartEnd == 0)
                    {
                        insertCurve = CurveUtils.LenthenCurve(insertCurve, thisSideOffsetDistance, 0);
                    }
                    else
                    {
                        insertCurve = CurveUtils.LenthenCurve(insertCurve, 0, thisSideOffsetDistance);
                    }

                    // Check if both ends. By default it is false.
                    if (tmpLeftRightManager != null)
                    {
                        // The opposite end is trimmed only when bothEnds is set and a
                        // LeftRightManager is given, using the other side's offset.
                        if (bothEnds)
                        {
                            // Extend at the opposite - IMPORTANT
                            thisSideOffsetDistance = totalWallFrame.GetSideOffset(FrameSide.Right) / System.Math.Cos(segment.Pitch);
                            thisSideOffsetDistance = -thisSideOffsetDistance;
                            if (onStartEnd == 0)
                            {
                                insertCurve = CurveUtils.LenthenCurve(insertCurve, 0, thisSideOffsetDistance);
                            }
                            else
                            {
                                insertCurve = CurveUtils.LenthenCurve(insertCurve, thisSideOffsetDistance, 0);
                            }
                        }
                    }
                }

                // Same as the left branch, using the right offset first and the left offset for
                // the opposite end.
                if (side == FrameSide.Right)
                {
                    double thisSideOffsetDistance = totalWallFrame.GetSideOffset(FrameSide.Right) / System.Math.Cos(segment.Pitch);
                    thisSideOffsetDistance = -thisSideOffsetDistance;
                    if (onStartEnd == 0)
                    {
                        insertCurve = CurveUtils.LenthenCurve(insertCurve, thisSideOffsetDistance, 0);
                    }
                    else
                    {
                        insertCurve = CurveUtils.LenthenCurve(insertCurve, 0, thisSideOffsetDistance);
                    }

                    // Check if both ends. By default it is false.
                    if (tmpLeftRightManager != null)
                    {
                        if (bothEnds)
                        {
                            // Extend at the opposite - IMPORTANT
                            thisSideOffsetDistance = totalWallFrame.GetSideOffset(FrameSide.Left) / System.Math.Cos(segment.Pitch);
                            thisSideOffsetDistance = -thisSideOffsetDistance;
                            if (onStartEnd == 0)
                            {
                                insertCurve = CurveUtils.LenthenCurve(insertCurve, 0, thisSideOffsetDistance);
                            }
                            else
                            {
                                insertCurve = CurveUtils.LenthenCurve(insertCurve, thisSideOffsetDistance, 0);
                            }
                        }
                    }
                }

                segment.ProfileCurve.SetCurve(insertCurve);

                segment.Length = segment.ProfileCurve.GetLength();
            }
            catch { }

            #endregion
        }







        /// <summary>
        /// Copies the main host's framing entity onto the copied host only when the copied host has
        /// no valid entity, so existing frame data is never overwritten. A null host or invalid
        /// main entity does nothing.
        /// </summary>
        internal static void CopyFrameExtendedDataIfNull(this FramingHost copiedFrameHost, FramingHost mainFrameHost)
        {
            try
            {
                if(copiedFrameHost!= null && mainFrameHost != null)
                {
                    var mainEntity = GetEntity(mainFrameHost);
                    if (mainEntity != null && mainEntity.IsValid())
                    {
                        var copiedEntity = GetEntity(copiedFrameHost);
                        if (copiedEntity == null || !copiedEntity.IsValid())
                            copiedFrameHost.DirectFrameHost.SetEntity(mainEntity);
                    }
                }    
            }
            catch
            {
            }
        }

        /// <summary>
        /// The list is computed on first access to Value, using the frame as it is at that moment,
        /// not when the Lazy is created. For frames that are not main frames, if neither split
        /// verticals nor studs are found, the verticals of the main frame chosen by
        /// GetMainFrameForAlignWithMainFrame are used instead.
        /// </summary>
        public static Lazy<List<LineBeamAndSegmentUID>> GetSplittingVerticals(this WallFramingManager frameManager) => new Lazy<List<LineBeamAndSegmentUID>>(() =>
        {
            var verticals = GetFrameVerticalsForSplitPurposes(frameManager.Frame, frameManager.FrameHost.Document);

            if(!ConfigurationTypeUtils.IsMainFrame(frameManager.Frame.GetConfigurationType()))
            {
                if(!verticals.Any() || !GetOnlyStudsAndSecondaryStuds(frameManager.Frame, frameManager.FrameHost.Document).Any())
                {
                    TotalFrame mainFrame = GetMainFrameForAlignWithMainFrame(frameManager.FrameHost, frameManager.Frame);

                    if (mainFrame != null)
                    {
                        verticals = GetFrameVerticalsForSplitPurposes(mainFrame, frameManager.FrameHost.Document);
                    }
                }
            }

           
            return verticals;
        });



        /// <summary>
        /// Uses the split-plate settings but keeps build-in-place beams, so plates are also split
        /// at those members.
        /// </summary>
        public static List<LineBeamAndSegmentUID> GetFrameVerticalsForSplitPurposes(this TotalFrame frame, Document doc)
        {
          var fetchSettings =   FetchVerticalLinesAndBeamsSettings.GetSettingsForSplitPlates();

            fetchSettings.OpeningSettings.DontTakeBuildInPlace = false;

            return GetVerticalLinesAndBeams(frame, doc,null, fetchSettings);
        }

        /// <summary>
        /// Fetches only studs and additional studs; used to decide whether a secondary frame has
        /// vertical members of its own.
        /// </summary>
        public static List<LineBeamAndSegmentUID> GetOnlyStudsAndSecondaryStuds(TotalFrame frame, Document doc)
        {
            var fetchSettings = FetchVerticalLinesAndBeamsSettings.GetOnlyStudsAndAdditionalStudsSettings();

            return GetVerticalLinesAndBeams(frame, doc, null, fetchSettings);
        }

        /// <summary>
        /// For a host object, returns the host's frame for the layer plus all frames of the parts
        /// belonging to that layer, filtered along the BottomToTop direction. For a part, returns
        /// every frame stored on it without layer filtering. Errors return what was collected.
        /// </summary>
        public static List<TotalFrame> GetFramesInLayer(this CompoundStructureLayerInfo layer, FramingHost frameHost)
        {
            List<TotalFrame> frames = new List<TotalFrame>();
            try
            {
                if (frameHost.DirectFrameHost is HostObject)
                {
                    var tTr = GetTotalFrameFromElementSingular(frameHost, layer);
                    if(tTr != null)
                    {
                        frames.Add(tTr);
                    }

                    List<Part> parts = frameHost.ParentHost.GetAllParts();
                    var partsFiltered = AssemblyPartsByConfigUtilities.GetLayerParts(frameHost, new List<CompoundStructureLayerInfo>() { layer }, parts, frameHost.Fv.BottomToTop);
                    partsFiltered.ForEach(part =>
                    {                        
                        frames.AddRange(GetTotalFramesFromElement(new FramingHost(part)));
                    });
                }
                else
                {
                    frames = GetTotalFramesFromElement(frameHost);
                }
            }
            catch
            {
            }

            return frames;
        }

        /// <summary>
        /// Concatenates the top-most plate instances of each frame; a null document or null/empty
        /// frame list returns an empty list.
        /// </summary>
        public static List<FamilyInstance> GetAllTopMostPlates(Document doc, List<TotalFrame> frames)
        {
            List<FamilyInstance> instances = new List<FamilyInstance>();

            if (doc != null && frames.IsNullOrEmptyIList() == false)
            {
                foreach (TotalFrame frame in frames)
                {
                    instances.AddRange(GetAllTopMostPlates(doc, frame));
                }
            }
            return instances;
        }

        /// <summary>
        /// Top-most plates are taken from both top profile groups, left then right.
        /// </summary>
        public static List<FamilyInstance> GetAllTopMostPlates(Document doc, TotalFrame frame)
        {
            List<FamilyInstance> instances = new List<FamilyInstance>();
            if (frame != null && doc != null)
            {
                instances.AddRange(frame.GetTopProfileMostTopBeams(doc, frame.TopLeftProfileSegmentGroup));
                instances.AddRange(frame.GetTopProfileMostTopBeams(doc, frame.TopRightProfileSegmentGroup));
            }
            return instances;
        }

        /// <summary>
        /// Collects the separately placed elements of each frame reported for CNC; frames with none
        /// add nothing, and an exception keeps what was collected.
        /// </summary>
        public static List<Element> GetAllSeparatelyPlacedTopStuds(this IEnumerable<TotalFrame> totalFrames, Document doc)
        {
            List<Element> instances = new List<Element>();

            try
            {
                foreach (TotalFrame tf in totalFrames)
                {
                    var separate = tf.GetAllSeparatelyPlacedElementsForCnc(doc);

                    if (!separate.IsNullOrEmptyIList())
                    {
                        instances.AddRange(separate);
                    }
                }
            }
            catch { }


            return instances;
        }
        public static List<FamilyInstance> GetGlueLines(this IEnumerable<TotalFrame> totalFrames, Document doc)
        {
            List<FamilyInstance> instances = new List<FamilyInstance>();

            try
            {

                // A beam counts as a glue line when its "CNC Command" parameter, read from the
                // instance or its type and lower-cased, equals "glue line". Any exception leaves
                // the list empty.
                instances.AddRange
                (
                totalFrames
                .SelectMany(f => f.GetAllFrameBeams(doc, true))
                .Where(e => e.GetParameterValueInstaceOrTypeAsStringNotNullable("CNC Command").ToLower() == "glue line").ToList()
                );
            }
            catch { }


            return instances;
        }





    }
}
