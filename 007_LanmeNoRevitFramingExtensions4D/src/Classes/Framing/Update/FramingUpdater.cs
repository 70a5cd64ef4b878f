/*
 * Rebuilds every framing member of one framed host layer and aligns a frame's studs to another
 * frame, to picked studs or to an external line. The constructors resolve the layer and its
 * profile. Init builds a WallFramingManager for the frame. UpdateFrame then runs a fixed chain of
 * steps: sides, plates, openings, T-joins, ridges, studs, second plate passes, additional
 * elements, noggings, bracing, coping, mitres, details and marks, then persists the frame. _frame,
 * _frameManager, the two split lists, FrameBoxes and DeletedRidgeManager are filled by earlier
 * steps and read by later ones, so Init and PrepareSplitInfo must run before any plate or T-join
 * work. The short updaters repeat a small part of the chain for one plate kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.BID.WallJoins.Enums;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.GroupUpdater;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.AdditionalOpeningUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Features.Numbering;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Allign;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingRules;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Parameters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.DeleteRidge;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mirror.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.UnitUtilities.Enums;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
using Ac.Mui;
using Rectangle = System.Windows.Shapes.Rectangle;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Holds the per-run state that the update steps share. A fresh Init replaces _frame and
    /// _frameManager, so one instance handles one frame at a time even though the alignment entry
    /// points also overwrite these fields.
    /// </summary>
    public class FramingUpdater : IFrameUpdate
    {
        #region Members
        /// <summary>
        /// Optional hook run inside UpdateAdditionalElements before any additional element updater.
        /// Only one hook is kept; setting it again replaces the previous one.
        /// </summary>
        private Action<WallFramingManager> _onBeforeUpdateHorizontalAdditional;
        /// <summary>
        /// Boxes that plate updaters get through the OpeningBoxes property. UpdateFrame replaces
        /// them with the stud protection boxes once the studs are updated, so the second plate
        /// passes see those boxes.
        /// </summary>
        private List<OrientedXYZBox> _openingBoxes = new List<OrientedXYZBox>();
        /// <summary>
        /// Opening boxes built from model elements. UpdateFrame refreshes them after the studs, and
        /// GetOpeningBoxesFromElements fills them lazily when the list is empty.
        /// </summary>
        private List<OrientedBoundingBoxFromElements> _openingBoxesFromElements = new List<OrientedBoundingBoxFromElements>();
        private Document _doc;
        /// <summary>
        /// Host whose framing is updated. Fixed at construction and also written to the static
        /// FramingSymbolUtils.CurrentFrameHost by the private constructor.
        /// </summary>
        private readonly FramingHost _frameHost;
        /// <summary>
        /// Frame under update. Set by Init and by the alignment entry points, which take the first
        /// frame of the wall they are given.
        /// </summary>
        public TotalFrame _frame;
        /// <summary>
        /// Manager built by Init (or by an alignment entry point) for _frame; nearly every step
        /// reads its datum plane, symbols, profiles and needed profile models.
        /// </summary>
        public WallFramingManager _frameManager;
        /// <summary>
        /// Host profile in the chosen layer. Its ProfilePlane is the projection plane used by all
        /// stud alignment paths.
        /// </summary>
        private readonly HostObjectProfileInLayer _wallsProfile;
        /// <summary>
        /// Layer framed by this updater; may stay null when no layer was given and the parent host
        /// has no core layer.
        /// </summary>
        public CompoundStructureLayerInfo MainLayer;
        /// <summary>
        /// T-join splits rebuilt by PrepareSplitInfo; read by the plate updater factories and by
        /// UpdateTJoins to match gap splits to their T-join.
        /// </summary>
        public List<SegmentSplitInfo> _neededTJoinSplits;
        /// <summary>
        /// Plate splits from stored frame splits plus frame-end splits. Computed before the first
        /// plate pass and computed again after the studs so stud-driven split planes follow the
        /// moved studs.
        /// </summary>
        public List<SegmentSplitInfo> _neededTopBottomPlateSplits;
        /// <summary>
        /// Group helper created in UpdateFrame; its BeforeUpdate can abort the run and its
        /// AfterUpdate is called from the finally block.
        /// </summary>
        private FrameInGroupUpdater _frameInGroupUpdateHelper;

        /// <summary>
        /// Created once per full update after the T-joins; shared by every RidgeStudUpdater of that
        /// run and asked to reconnect plates after the second plate passes.
        /// </summary>
        public DeleteRidgeReconnectPlates DeletedRidgeManager;

        /// <summary>
        /// Splits handed in by another frame through SetTJoinSplitsFromOtherFrame; merged into
        /// _neededTJoinSplits by PrepareSplitInfo, so they must be set before it runs.
        /// </summary>
        private List<SegmentSplitInfo> _neededTJoinSplitsFromOtherFrame;
        /// <summary>
        /// When true, Init asks SetDefault with its last flag false; by default Init passes true.
        /// </summary>
        public bool IsApplyManagerUpdater;
        /// <summary>
        /// Cached polygon; filled on the first GetFramePolygon call and not reset anywhere in this
        /// class.
        /// </summary>
        private FramePolygon _framePolygon;
        /// <summary>
        /// Box sets for the current run. UpdateFrame replaces them right after the ridge and
        /// profile-node step, before middle studs and studs are updated.
        /// </summary>
        public FrameBoxes FrameBoxes;

        public static bool UpdatingLeft = true;

        #endregion

        public static bool UPDATE_RIDGE_BEAMS = true;

        /// <summary>
        /// Stores the hook that UpdateAdditionalElements invokes with the frame manager before it
        /// updates vertical, horizontal, support and block elements.
        /// </summary>
        public void SetBeforeHorizontalAdditionalCallback(Action<WallFramingManager> callback)
        {
            _onBeforeUpdateHorizontalAdditional = callback;
        }

        /// <summary>
        /// Updates the frame's additional elements in a fixed order: vertical additional studs,
        /// horizontal groups, vertical support studs, then blocks. Later updaters run against
        /// elements the earlier ones have just placed.
        /// </summary>
        public void UpdateAdditionalElements(TotalFrame frame, WallFramingManager frameManager,
            List<OrientedXYZBox> openingBoxes,            List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            // Makes sure the additional elements manager exists, since each updater below reads
            // from it.
            frame.InitAdditionalManagerIfEmpty();

            _onBeforeUpdateHorizontalAdditional?.Invoke(frameManager);

            // Vertical additional studs receive both box kinds; the horizontal group updater below
            // receives only the oriented boxes.
            new AdditionalStudUpdater(frameManager.FrameHost.Document).UpdateVerticalAdditionalElements(this, frame, frameManager, openingBoxes, openingBoxesFromElements);

            new AdditionalHorizontalGroupUpdater(this)
                .UpdateHorizontalAdditionalElements(frame, frameManager, openingBoxes);
            

            new AdditionalVerticalSupportStudGroupUpdater(this).UpdateSupportStuds(openingBoxes, openingBoxesFromElements);

            // Blocks are placed against the frame polygon, which is computed on first use and then
            // reused.
            new AdditionalBlockUpdater(frameManager, GetFramePolygon()).Update();
        }

        /// <summary>
        /// Aligns the first frame of allignFrame to the stud with the given unique id. Returns true
        /// at once when the progress dialog shows a user cancel, otherwise the alignment result,
        /// and false whenever an exception is thrown inside the try.
        /// </summary>
        public bool UpdateStudAlignmentBySelectedStud(Document doc, WallAndFrames allignFrame, WallAndFrames allignWithFrame, string studUid)
        {
            var returned = false;
            // The manager is built from the first frame's main layer with no default frame info;
            // it is what the alignment code receives.
            var frameManager = new WallFramingManager(FrameHost, allignFrame.Frames[0].LayerInfo.MainLayer, null);

            // A cancelled run leaves _frame and _frameManager untouched and reports true, the same
            // cancel convention as UpdateFrame.
            if (Progress.IsShown && Progress.WasTerminatedByUser)
            {
                return true;
            }

            // Stored as shared state because FrameAllignUtils receives this updater, and a later
            // UpdateFrame call reads _frameManager.
            _frameManager = frameManager;
            _frame = allignFrame.Frames[0];

            try
            {
                if (allignFrame.Frames[0] != null)
                {
                    // The vertical segment may come back null; the delegate then looks the stud up
                    // again by beam uid.
                    var verticalFrameSegment = allignFrame.Frames[0].SearchVerticalStud(studUid);
                    returned = UpdateStudAllignementBySelectedStudREFACTOR(doc, allignFrame, allignWithFrame, studUid, frameManager, verticalFrameSegment, _wallsProfile.ProfilePlane);
                }
            }
            catch
            {
            }

            return returned;
        }

        /// <summary>
        /// Runs the same steps as UpdateStudAlignmentBySelectedStud: cripples are aligned through
        /// the selected-stud path, with both spacing sides adjusted.
        /// </summary>
        public bool AllignCripples(Document doc, WallAndFrames allignFrame, WallAndFrames allignWithFrame, string studUID)
        {
            var returned = false;
            var frameManager = new WallFramingManager(FrameHost, allignFrame.Frames[0].LayerInfo.MainLayer, null);

            if (Progress.IsShown && Progress.WasTerminatedByUser)
            {
                return true;
            }

            _frameManager = frameManager;
            _frame = allignFrame.Frames[0];

            try
            {
                if (allignFrame.Frames[0] != null)
                {
                    var verticalFrameSegment = allignFrame.Frames[0].SearchVerticalStud(studUID);
                    returned = UpdateStudAllignementBySelectedStudREFACTOR(doc, allignFrame, allignWithFrame, studUID, frameManager, verticalFrameSegment, _wallsProfile.ProfilePlane);
                }
            }
            catch
            {
            }

            return returned;
        }

        /// <summary>
        /// Aligns the first frame to a stud element that need not belong to any frame. Only its
        /// location line is used, with spacing counted from the start and no second curve.
        /// </summary>
        public bool UpdateStudAllignementByExternalStud(Document doc, WallAndFrames allignFrame, WallAndFrames allignWithFrame, Element stud)
        {
            var returned = false;
            var frameManager = new WallFramingManager(FrameHost, allignFrame.Frames[0].LayerInfo.MainLayer, null);

            if (Progress.IsShown && Progress.WasTerminatedByUser)
            {
                return true;
            }

            _frameManager = frameManager;
            _frame = allignFrame.Frames[0];

            try
            {
                if (_frame != null)
                {
                    // The external stud's unique id is passed as the stud id, so the alignment
                    // code can tell which element the line came from.
                    var studUID = stud.UniqueId;
                    // Columns are turned into a vertical line; other elements give their location
                    // curve.
                    var studCurve = GetLocationCurveCurve(stud);

                    returned = FrameAllignUtils.UpdateStudAllignement(this, 
                        doc, _frame, allignWithFrame, studUID, frameManager, _wallsProfile.ProfilePlane, studCurve, null, SpacingType.Start);
                }
            }
            catch
            {
            }

            return returned;
        }


        /// <summary>
        /// Returns the curve used as the alignment line for a stud element. Columns of either
        /// category get a synthetic vertical line from GetColumnLine; any other element returns its
        /// location curve.
        /// </summary>
        private static Curve GetLocationCurveCurve(Element stud)
        {
            if (stud.IsElementOfCategory(BuiltInCategory.OST_StructuralColumns, BuiltInCategory.OST_Columns)) return GetColumnLine(stud);

            return LocationUtils.GetLocationCurveCurve(stud);
        }

        /// <summary>
        /// Gets a line from the column location point
        /// Direction of the line given by analazing column location curve Top and Bottom - line is alway parallel to Up vector
        /// </summary>
        private static Line GetColumnLine(Element column)
        {
            // Stays null when the column has no location point and its location curve is not a
            // Line.
            Line locationLine = null;

            // The null view asks Revit for the model bounding box, whose Z range gives the
            // column's vertical extent.
            var bb = column.get_BoundingBox(null);

            var locationPoint = LocationUtils.GetLocationPointPoint(column);
            if (locationPoint != null)
            {
                // Example: location point (1, 2, 0) and box Z from 0 to 10 give the top point (1,
                // 2, 10) and a line from (1, 2, 0) upwards.
                var topLocationPoint = new XYZ(locationPoint.X, locationPoint.Y, bb.Max.Z);
                if (topLocationPoint.IsAlmostEqualTo(locationPoint)) //if column is from down to top
                {
                    // Example: a location point at (1, 2, 10) equals the point made at max Z, so
                    // the other end moves to min Z and the line runs (1, 2, 10) to (1, 2, 0).
                    topLocationPoint = new XYZ(locationPoint.X, locationPoint.Y, bb.Min.Z);
                }

                locationLine = LineUtils.NewLineBound(locationPoint, topLocationPoint);
            }
            else //Structural Columns family instance is almost always located by a curve
            {
                // The `as Line` cast yields null when the location curve is an arc or other
                // non-line curve.
                locationLine = LocationUtils.GetLocationCurveCurve(column) as Line;
            }

            return locationLine;
        }

        /// <summary>
        /// Aligns the first frame's studs to an external line, such as a face edge. The line is
        /// shifted by half the vertical stud width along applyHalfBOffsetToSide before alignment,
        /// so the stud face, not its centre, lands on the line.
        /// </summary>
        public bool AlignStudsBySelectedStudFaceAndExternalFace(Document doc, WallAndFrames allignFrame, WallAndFrames allignWithFrame, Line lineToAllignTo, XYZ applyHalfBOffsetToSide)
        {
            var returned = false;
            var frameManager = new WallFramingManager(FrameHost, allignFrame.Frames[0].LayerInfo.MainLayer, null);

            if (Progress.IsShown && Progress.WasTerminatedByUser)
            {
                return true;
            }

            _frameManager = frameManager;
            _frame = allignFrame.Frames[0];

            try
            {
                if (_frame != null)
                {
                    lineToAllignTo = lineToAllignTo.CreateTransformed(Transform.CreateTranslation(applyHalfBOffsetToSide * frameManager.FramingSymbols.VerticalStudSymbol.B/2)) as Line;

                    // An empty stud id is passed because the line does not come from a stud.
                    returned = FrameAllignUtils.UpdateStudAllignement(this, 
                        doc, _frame, allignWithFrame, "", frameManager, _wallsProfile.ProfilePlane, lineToAllignTo, null, SpacingType.Start);
                }
            }
            catch
            {
            }

            return returned;
        }


        /// <summary>
        /// Aligns the first frame between two external studs, counting spacing from both sides. It
        /// also works out whether both studs are framed in this updater's own host.
        /// </summary>
        public bool UpdateStudAllignementByTwoExternalStud(Document doc, WallAndFrames allignFrame, WallAndFrames allignWithFrame, Element stud1, Element stud2)
        {
            var returned = false;
            WallFramingManager frameManager = new WallFramingManager(FrameHost, allignFrame.Frames[0].LayerInfo.MainLayer, null);

            if (Progress.IsShown && Progress.WasTerminatedByUser)
            {
                return true;
            }

            _frameManager = frameManager;
            _frame = allignFrame.Frames[0];

            try
            {
                if (_frame != null)
                {
                    var studCurve = GetLocationCurveCurve(stud1);
                    var studCurve2 = GetLocationCurveCurve(stud2);
                    // Stays false unless both studs report a framed host, both hosts share the
                    // same direct host id, and that id is also this updater's direct host.
                    var externalStudsAreFromOtherFramesInSameFrameHostAsSelectedframe = false;

                    // Any failure while resolving the studs' hosts leaves the flag false and the
                    // alignment still runs.
                    try
                    {
                        var fh1 = stud1.GetFramedHostObjectFromStud();
                        if (fh1 != null)
                        {
                            var fh2 = stud2.GetFramedHostObjectFromStud();
                            if (fh2 != null)
                            {
                                if (fh1.DirectFrameHost.Id == fh2.DirectFrameHost.Id)
                                {
                                    externalStudsAreFromOtherFramesInSameFrameHostAsSelectedframe = fh2.DirectFrameHost.Id == FrameHost.DirectFrameHost.Id;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    // The first stud's unique id is the stud id handed on; the second stud only
                    // adds its curve.
                    returned = UpdateStudAlignmentByTwoExternalStuds(doc, _frame, allignWithFrame, frameManager, studCurve, studCurve2, externalStudsAreFromOtherFramesInSameFrameHostAsSelectedframe, stud1.UniqueId);
                }
            }
            catch
            {
            }

            return returned;
        }

        /// <summary>
        /// Public two-curve alignment used with spacing type Both. The stud id may stay null when
        /// the caller has no stud element.
        /// </summary>
        public bool UpdateStudAlignmentByTwoExternalStuds(Document doc, TotalFrame allignFrame, WallAndFrames allignWithFrame, WallFramingManager alignFrameManager, Curve studCurve, Curve studCurve2, bool externalStudsAreFromOtherFramesInSameFrameHostAsSelectedframe = false, string stud1UniqueId = null)
        {
            return FrameAllignUtils.UpdateStudAllignement(this, doc, allignFrame, allignWithFrame, stud1UniqueId, alignFrameManager, _wallsProfile.ProfilePlane, studCurve, studCurve2, SpacingType.Both, externalStudsAreFromOtherFramesInSameFrameHostAsSelectedframe);
        }

        /// <summary>
        /// Aligns to a stud inside the frame. The segment found for the uid only decides whether to
        /// proceed; the alignment line is read from the document element with that uid.
        /// </summary>
        private bool UpdateStudAllignementBySelectedStudREFACTOR(Document doc, WallAndFrames allignFrame, WallAndFrames allignWithFrame, string studUID, 
            WallFramingManager wallFramingMngr, VerticalFrameSegment vfs, FrameDatumPlane commonPlane)
        {
            var returned = false;
            var frame = allignFrame.Frames[0];

            // Fallback search by beam uid when the caller's vertical segment search returned
            // nothing.
            if (vfs == null) { vfs = frame.FindVerticalSegmentByBeamUid(studUID); }

            if (vfs != null)
            {
                // The curve comes from the element in the document, so it reflects the stud's
                // current placement rather than the stored segment curve.
                var studCurve = LocationUtils.GetLocationCurveCurve(CollectorUtils.GetElement(doc, studUID));

                returned = FrameAllignUtils.UpdateStudAllignement(this, doc, frame, allignWithFrame, studUID, wallFramingMngr, commonPlane, studCurve, null, SpacingType.Both);
            }

            return returned;
        }

        /// <summary>
        /// Aligns the frame of toAlignFrameManager to mainFrame and always launches the frame
        /// update, discarding the locked center point outputs.
        /// </summary>
        public bool UpdateStudAllignement(Document doc, WallFramingManager toAlignFrameManager, TotalFrame mainFrame, FramingHost frameHost)
        {
            var launchUpdateOperation = true;

            return AlignByMainFrame(doc, toAlignFrameManager, mainFrame, launchUpdateOperation, out _, out _);
        }

        /// <summary>
        /// Copies the stud layout of mainFrame onto the frame held by toAlignFrameManager. It finds
        /// one or two of the main frame's studs lying between this frame's side lines, turns their
        /// positions into side distances and spacing, and can lock the profile top centre point. It
        /// returns the UpdateFrame result when launchUpdateOperation is true, otherwise false. Any
        /// exception also gives false.
        /// </summary>
        public bool AlignByMainFrame(Document doc, WallFramingManager toAlignFrameManager, TotalFrame mainFrame, bool launchUpdateOperation, out bool isProfileCenterPointLocked, out XYZ topProfileCenterPoint)
        {
            // Defaults for every early return: no lock and no centre point.
            isProfileCenterPointLocked = false;
            topProfileCenterPoint = null;

            var returned = false;

            try
            {
                // The frame being aligned comes from toAlignFrameManager, not from _frame.
                TotalFrame frame = toAlignFrameManager.Frame;
                if (frame != null && mainFrame != null)
                {
                    // The spacing type is copied first, so the branch below and the spacing choice
                    // further on both see the main frame's type.
                    frame.SetStudSpacingTypeFromOtherFrame(mainFrame);
                    // Frames aligned by openings only take over the main frame's spacing value; no
                    // stud positions are measured.
                    if (StudsBetweenOpeningOptions.IsAlignByOpenings(frame))
                    {
                        frame.CommonWallFrameInfo.Spacing = mainFrame.CommonWallFrameInfo.Spacing;

                        if (launchUpdateOperation)
                        {
                            // Uses the centre point from this updater's own _frameManager, which
                            // must already be set, for example by Init or an alignment entry
                            // point.
                            returned = UpdateFrame(frame, true, null, false, _frameManager.ProfileTopCenterPoint, false);
                        }

                        return returned;
                    }
                    

                    const FrameSide startSide = FrameSide.Left;
                    const FrameSide endSide = FrameSide.Right;

                    var leftEndSide = frame.SideSegments.Find(x => x.Side == startSide);
                    var rightEndSide = frame.SideSegments.Find(x => x.Side == endSide);

                    // Both a left and a right side segment are needed to measure the frame;
                    // without them nothing changes and false is returned.
                    if (rightEndSide != null && leftEndSide != null)
                    {
                        var startL = leftEndSide.ProfileCurve.GetLine();
                        var endL = rightEndSide.ProfileCurve.GetLine();

                        var halfSIze = 0.0;
                        var d = 0.0;
                        var widthByWalls = 0.0;

                        try
                        {
                            // Frame width and half stud size from the side segments; widthByWalls
                            // is filled here and later reused only as a spare out argument.
                            d = TotalFrameUtils.GetFrameWidth(doc, frame.SideSegments, null, frame, out halfSIze, out widthByWalls);

                            if (frame.GetStartSideStudHalfWidth(doc) > 0) halfSIze = 0; //added for doors
                        }
                        catch
                        {
                        }

                        if (d == 0.0)
                        {
                            var vsb = _frameManager.FramingSymbols.VerticalStudSymbol.B;

                            d = IntersectUtil.GetDistanceBetweenParallelLines(doc, startL, endL) + vsb;
                            halfSIze = vsb / 2;
                        }

                        // All points and lines below are projected onto this profile plane, so the
                        // distances are measured in one plane.
                        var studProfileBottomPlane = _wallsProfile.ProfilePlane;

                        Curve stud1 = null;
                        Curve stud2 = null;

                        var left = studProfileBottomPlane.LineProjectationOnPlane(startL as Line);
                        var right = studProfileBottomPlane.LineProjectationOnPlane(endL as Line);

                        // Searching for main frame studs uses the main frame's start-to-end
                        // direction.
                        var direction = mainFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

                        GetStuds(doc, mainFrame, left, right, direction, out var firstStudUid, out var secondStudUid, ref stud1, ref stud2);

                        var isfirstAndSecondStudFromSameSide = false;
                        var onLeftSide = false;
                        var onRightSide = false;

                        try
                        {
                            // With two studs found they are sorted with a comparer built on this
                            // frame's start-to-end direction, and stud1 and stud2 take the first
                            // and second place.
                            if (stud1 != null && stud2 != null)
                            {
                                var comparer = new CurveByDirectionComparer(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ());

                                var myStuds = new List<Curve> { stud1, stud2 };
                                myStuds.Sort(comparer);

                                stud1 = myStuds[0];
                                stud2 = myStuds[1];

                                // When both stud ids sit in the main frame's left end group the
                                // right-side flag is set, and in the right end group the left-side
                                // flag; these flags pick which main frame distance replaces the
                                // start value further down.
                                isfirstAndSecondStudFromSameSide = IsFirstAndSecondStudFromSameSide(firstStudUid, secondStudUid, mainFrame, out var side);
                                if (isfirstAndSecondStudFromSameSide)
                                {
                                    if (side == FrameSide.Left) onRightSide = true;
                                    else if (side == FrameSide.Right) onLeftSide = true;
                                }
                            }
                        }
                        catch
                        {
                        }

                        // Without a first stud there is nothing to align to; the method returns
                        // before any spacing or side value changes.
                        if (stud1 == null)
                        {
                            return returned;
                        }

                        // Three points flattened to Z = 0: the first stud, the left side line
                        // start, and the right side line start. The name stud2PlanePoint holds the
                        // right side line point, not stud2.
                        var stud1PlanePoint = studProfileBottomPlane.PointProjectionOnPlane(stud1.GetEndPoint(0)).GetXYZWithZ(0);
                        var studLinePp = studProfileBottomPlane.PointProjectionOnPlane(startL.GetEndPoint(0)).GetXYZWithZ(0);
                        var stud2PlanePoint = studProfileBottomPlane.PointProjectionOnPlane(endL.GetEndPoint(0)).GetXYZWithZ(0);

                        var offsetLeft = frame.GetSideOffset(startSide);
                        var offsetRight = frame.GetSideOffset(endSide);

                        var studData = toAlignFrameManager.GetFirstStudData(doc);

                        // Produces f and f2, from which the spacing type picks below, using the
                        // frame width, half size, side offsets and the first stud data.
                        FrameAllignUtils.GetDLRs(frame, halfSIze, d, stud1PlanePoint, studLinePp, stud2PlanePoint, offsetLeft, offsetRight, studData, out var from_LeftSameRightDifDistance, out var f, out var f2);

                        var s = 0.0;
                        if (stud2 != null)
                        {
                            var nextStudLinePp = studProfileBottomPlane.PointProjectionOnPlane(stud2.GetEndPoint(0)).GetXYZWithZ(0);
                            // Same call with stud2's point in place of stud1's; only its last
                            // output, s, is kept, later used as the right side distance.
                            FrameAllignUtils.GetDLRs(frame, halfSIze, d, nextStudLinePp, studLinePp, stud2PlanePoint, offsetLeft, offsetRight, studData, out from_LeftSameRightDifDistance, out widthByWalls, out s);
                        }

                        // Example: f = 0.4 and f2 = 0.6 give spacing 0.4 when counted from start,
                        // 0.6 when counted from end, and the larger value, 0.6, for Both or
                        // FreeBoth.
                        if (SpacingTypeExtensions.IsFromStart(frame.CommonWallFrameInfo.StudSpacingType))
                        {
                            frame.CommonWallFrameInfo.Spacing = f;
                        }
                        else if (SpacingTypeExtensions.IsFromEnd(frame.CommonWallFrameInfo.StudSpacingType))
                        {
                            frame.CommonWallFrameInfo.Spacing = f2;
                        }
                        else if (frame.CommonWallFrameInfo.StudSpacingType == SpacingType.Both || frame.CommonWallFrameInfo.StudSpacingType == SpacingType.FreeBoth)
                        {
                            frame.CommonWallFrameInfo.Spacing = (new List<double>() { f, f2 }).Max();
                        }

                        // Two studs switch the frame to FreeBoth and fix the right side distance
                        // to s, so both ends follow the main frame.
                        if (stud2 != null)
                        {
                            frame.SetStudSpacingTypeFromAlignOperation(SpacingType.FreeBoth);
                            frame.CommonWallFrameInfo.SetDGLR(FrameSide.Right, s);
                        }

                        // The start side distance is always f, even when a second stud exists.
                        frame.CommonWallFrameInfo.SetDGLR(startSide, f);

                        // Derives the remaining side value from the new start distance and the
                        // width d.
                        frame.RecalculateDGR1(d, null, toAlignFrameManager.GetFirstStudData(doc));

                        if (stud2 != null) //if stud2 != null, put stud on center from sideDLs
                        {
                            // Same-side studs take the main frame's own left or right distance for
                            // the start side instead of f.
                            if (onLeftSide) frame.CommonWallFrameInfo.SetDGLR(startSide, mainFrame.CommonWallFrameInfo.DGL1);
                            if (onRightSide) frame.CommonWallFrameInfo.SetDGLR(startSide, mainFrame.CommonWallFrameInfo.DGR1);

                            // Freestanding frames skip the centre point work; other configurations
                            // get the main frame's top centre point projected onto this frame's
                            // profile plane.
                            if (frame.GetConfigurationType() != ConfigurationType.Freestanding)
                            {
                                var ctn = new WallFramingManager(FrameHost, mainFrame.LayerInfo.MainLayer, null);
                                _frameManager.ProfileTopCenterPoint = studProfileBottomPlane.PointProjectionOnPlane(ctn.ProfileTopCenterPoint);

                                var directionXYZ = mainFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

                                var leftCornerPoint = TotalFrameUtils.GetLeftRightOrigin(ctn, FrameSide.Left);
                                var rightCornerPoint = TotalFrameUtils.GetLeftRightOrigin(ctn, FrameSide.Right);

                                // Flags that a centre stud must be kept when the main frame needs
                                // one for its SPLM and the distance between its left and right
                                // corner origins.
                                if (_frameManager.IsStudInCenterNeeded(mainFrame.CommonWallFrameInfo.SPLM, mainFrame,
                                    _frameManager.DatumPlane.GetDistanceOnSurface(leftCornerPoint, rightCornerPoint, mainFrame.CommonWallFrameInfo.FrameV.LeftToRight)))
                                {
                                    frame.CommonWallFrameInfo.StudOnCenterIsRequiredByAllign = true;
                                }

                                // Example: the left side point lies 2.0 from the centre point
                                // along LeftToRight and halfSIze is 0.075, so the stored distance
                                // is 1.925.
                                frame.CommonWallFrameInfo.TopProfileCenterPointDistanceFromStart = studLinePp.GetDistance(_frameManager.ProfileTopCenterPoint, _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight) - halfSIze;
                            }
                        }

                        // The centre point is reported locked only when a second stud was found;
                        // UpdateFrame then keeps it on the manager.
                        isProfileCenterPointLocked = stud2 != null;
                        topProfileCenterPoint = _frameManager.ProfileTopCenterPoint;

                        if (launchUpdateOperation)
                        {
                            returned = UpdateFrame(frame, true, null, isProfileCenterPointLocked, topProfileCenterPoint, false);
                        }
                    }
                }
            }
            catch
            {
            }

            return returned;
        }

        /// <summary>
        /// Returns the main frame studs between the given lines. Both uids are always "-1", and the
        /// curves come only from GetVirtualStuds.
        /// </summary>
        private static void GetStuds(Document doc, TotalFrame mainFrame, Line startL, Line endL, XYZ vec, out string firstStudUid, out string secondStudUid, ref Curve studProfileCurve, ref Curve studProfileCurve2)
        {
            var list = mainFrame.GetStudBeams(doc);

            firstStudUid = "-1";
            secondStudUid = "-1";

            GetVirtualStuds(doc, mainFrame, startL, endL, vec, ref studProfileCurve, out studProfileCurve2);

        }

        /// <summary>
        /// Picks main frame vertical segments that lie between startL and endL along vec. For Both
        /// or FreeBoth spacing it takes the first such segment scanning forwards and the first
        /// scanning backwards; otherwise it takes the second one found, or the only one.
        /// </summary>
        private static void GetVirtualStuds(Document doc, TotalFrame mainFrame, Line startL, Line endL, XYZ vec, ref Curve studProfileCurve, out Curve studProfileCurve2)
        {
            // Stays null unless the two-sided search below finds a segment.
            studProfileCurve2 = null;

            try
            {
                var verticalSegments = OpeningUpdater.GetVerticalSegments(doc, mainFrame, WallFramingManager.GetFrameManager(mainFrame, doc));
                if (mainFrame.CommonWallFrameInfo.StudSpacingType == SpacingType.Both || mainFrame.CommonWallFrameInfo.StudSpacingType == SpacingType.FreeBoth)
                {
                    foreach (var item in verticalSegments)
                    {
                        var itemInLine = item.ProfileCurve.GetLine();

                        // Example: line starts at 0 and 3 along vec and a segment at 1.2 give
                        // signed distances of opposite sign, so the flags differ and the segment
                        // lies between the lines; a segment at 4 gives matching signs and is
                        // skipped.
                        var isOkWithStartLine = (startL.GetEndPoint(0).GetDistanceWithSign(itemInLine.GetEndPoint(0), vec)) < 0;
                        var isOkWithEndLine = (endL.GetEndPoint(0).GetDistanceWithSign(itemInLine.GetEndPoint(0), vec)) < 0;

                        if (isOkWithStartLine != isOkWithEndLine) //find first satisfying crossing
                        {
                            studProfileCurve = itemInLine;
                            break;
                        }
                    }

                    // Reversing makes the second loop stop at the segment nearest the end side.
                    verticalSegments.Reverse();

                    foreach (var item in verticalSegments)
                    {
                        var itemInLine = item.ProfileCurve.GetLine();

                        var isOkWithStartLine = (startL.GetEndPoint(0).GetDistanceWithSign(itemInLine.GetEndPoint(0), vec)) < 0;
                        var isOkWithEndLine = (endL.GetEndPoint(0).GetDistanceWithSign(itemInLine.GetEndPoint(0), vec)) < 0;

                        if (isOkWithStartLine != isOkWithEndLine) //find first satisfying crossing
                        {
                            studProfileCurve2 = itemInLine;
                            break;
                        }
                    }
                }
                else //only one stud is alligning
                {
                    // Holds the first in-between segment; the loop skips it and returns the next
                    // one.
                    VerticalFrameSegment secondStudCurve = null;
                    foreach (var item in verticalSegments)
                    {
                        var itemInLine = item.ProfileCurve.GetLine();

                        var isOkWithStartLine = (startL.GetEndPoint(0).GetDistanceWithSign(itemInLine.GetEndPoint(0), vec)) < 0;
                        var isOkWithEndLine = (endL.GetEndPoint(0).GetDistanceWithSign(itemInLine.GetEndPoint(0), vec)) < 0;

                        if (isOkWithStartLine != isOkWithEndLine) //find first satisfying crossing
                        {
                            if (secondStudCurve == null)
                            {
                                secondStudCurve = item;
                            }
                            else
                            {
                                studProfileCurve = itemInLine;
                                break;
                            }
                        }
                    }
                    // Example: in-between segments A, B and C give B; only A gives A. This check
                    // relies on the caller passing a null curve in.
                    if (studProfileCurve == null && secondStudCurve != null)
                    {
                        studProfileCurve = secondStudCurve.ProfileCurve.GetLine();
                    }
                    
                }
                
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reports whether both stud uids belong to segments of the same end group of mainFrame,
        /// and which side. The left group is checked first, so it wins when both groups contain
        /// both studs.
        /// </summary>
        private bool IsFirstAndSecondStudFromSameSide(string firstStudUid, string secondStudUid, TotalFrame mainFrame, out FrameSide side)
        {
            side = FrameSide.Undefined;

            try
            {
                // Blank uids or missing groups end the check with false and an undefined side.
                if (!string.IsNullOrWhiteSpace(firstStudUid) && !string.IsNullOrWhiteSpace(secondStudUid) && mainFrame.VerticalSegmentGroups != null)
                {
                    var leftEndSide = mainFrame.VerticalSegmentGroups.Find(x => x.Side == FrameSide.Left);
                    var rightEndSide = mainFrame.VerticalSegmentGroups.Find(x => x.Side == FrameSide.Right);

                    if (leftEndSide != null)
                    {
                        // Segments without a profile curve or beam manager count as not containing
                        // the stud.
                        var studExistInLeft = leftEndSide.Segments.Any(x => x.ProfileCurve?.FramingBeamsMngr != null && x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(firstStudUid));
                        var studExistInRight = leftEndSide.Segments.Any(x => x.ProfileCurve?.FramingBeamsMngr != null && x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(secondStudUid));

                        if (studExistInLeft && studExistInRight)
                        {
                            side = FrameSide.Left;
                            return true;
                        }
                    }

                    if (rightEndSide != null)
                    {
                        var studExistInLeft = rightEndSide.Segments.Any(x => x.ProfileCurve?.FramingBeamsMngr != null && x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(firstStudUid));
                        var studExistInRight = rightEndSide.Segments.Any(x => x.ProfileCurve?.FramingBeamsMngr != null && x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(secondStudUid));

                        if (studExistInLeft && studExistInRight)
                        {
                            side = FrameSide.Right;
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        #region Extentions

        /// <summary>
        /// Oriented boxes handed to every plate updater factory; UpdateFrame overwrites them with
        /// protection boxes mid-run.
        /// </summary>
        public List<OrientedXYZBox> OpeningBoxes
        {
            get => _openingBoxes;
            set => _openingBoxes = value;
        }

        public Document Doc
        {
            get => _doc;
            set => _doc = value;
        }

        public FramingHost FrameHost => _frameHost;

        #endregion

        /// <summary>
        /// Builds an updater for the frame and runs Init at once, so _frame and _frameManager are
        /// ready for calls that skip UpdateFrame.
        /// </summary>
        public static FramingUpdater GetUpdaterForFrame(FramingHost frameHost, TotalFrame frame)
        {
            var myUpdater = new FramingUpdater(frameHost, frame);
            myUpdater.Init(frame);

            return myUpdater;
        }

        /// <summary>
        /// Takes the layer, configuration type and current-layer profile setting from the frame
        /// itself.
        /// </summary>
        public FramingUpdater(FramingHost frameHost, TotalFrame frame) : this(frameHost.Document, frameHost, frame.LayerInfo.MainLayer, frame.GetConfigurationType(), frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile, frame)
        {
        }

        /// <summary>
        /// Chooses the layer and builds the host profile in it. A null layer falls back to the
        /// parent host's core layer; if there is none, MainLayer stays null.
        /// </summary>
        public FramingUpdater(Document doc, FramingHost frameHost, CompoundStructureLayerInfo layer, ConfigurationType ct, bool useCurrentLayerAsProfileface = false, TotalFrame frame = null) : this(doc, frameHost, ct)
        {
            if (layer == null)
            {
                var coreLayer = HostObjectProfileUtilities.GetCoreLayer(frameHost.ParentHost);
                if (coreLayer != null)
                {
                    layer = coreLayer;
                }
            }

            MainLayer = layer;
            // The frame's offset info is used only when a frame was given.
            _wallsProfile = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(frameHost, layer, useCurrentLayerAsProfileface, frame?.GetOffsetInfo());
        }

        /// <summary>
        /// Used when the caller already has the host profile; the framed layer is the one that
        /// profile was built for.
        /// </summary>
        public FramingUpdater(Document doc, FramingHost frameHost, ConfigurationType ct, HostObjectProfileInLayer wallsProfile) : this(doc, frameHost, ct)
        {
            _wallsProfile = wallsProfile;
            MainLayer = _wallsProfile.NeededLayer;
        }

        /// <summary>
        /// Common constructor. Setting the static FramingSymbolUtils.CurrentFrameHost means
        /// constructing any updater changes that global value for later symbol lookups.
        /// </summary>
        private FramingUpdater(Document doc, FramingHost frameHost, ConfigurationType ct)
        {
            _doc = doc;
            _frameHost = frameHost;
            FramingSymbolUtils.CurrentFrameHost = frameHost.DirectFrameHost;
        }

        #region MAIN_UPDATER
        /// <summary>
        /// Runs a full update with the default options.
        /// </summary>
        public bool Update(TotalFrame frame)
        {
            return UpdateFrame(frame);
        }

        /// <summary>
        /// Full update of one frame. Returns true only when the user cancels through the progress
        /// dialog or the nogging step reports true; for mirrored hosts it returns UpdateMirrored's
        /// result. Normal completion, a null frame, an abort by the group helper and any exception
        /// all give false. The finally block hides the dialog when this call showed it and calls
        /// the group helper's AfterUpdate.
        /// </summary>
        public bool UpdateFrame(TotalFrame totalWallFrame, bool startProgress = true, SegmentSplitInfo splitInfo = null, bool isProfileCenterPointLocked = false, XYZ topProfileCenterPoint = null, bool allignWithGridWasCleared = false)
        {
            // A progress dialog already open is hidden first; with startProgress false the
            // caller's dialog is left alone.
            StartProgress(startProgress);

            // The beam cache is global and built only once, by whichever update reaches this point
            // first.
            if (GLOBAL_SETTINGS.GlobalBeamsCache == null)
            {
                GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true);
            }

            try
            {
                if (totalWallFrame != null && totalWallFrame.CommonWallFrameInfo != null)
                {
                    //handling mirrored frames
                    var mirroredHostInfoProvider = new MirroredFrameHostInfoProvider();
                    // A host mirrored from another host is not rebuilt; after Init only its marks
                    // are refreshed.
                    var mirroredHostInfo = mirroredHostInfoProvider.Provide(FrameHost.DirectFrameHost);
                    if (!string.IsNullOrWhiteSpace(mirroredHostInfo?.OriginalHost))
                    {
                        Init(totalWallFrame);
                        return UpdateMirrored(totalWallFrame);
                    }

                    // Freestanding frames first join the host's openings automatically, before
                    // Init reads them.
                    if (totalWallFrame.GetConfigurationType() == ConfigurationType.Freestanding)
                    {
                        JoinedOpeningManager.AutoJoinFrameHostOpenings(FrameHost, new UIDocument(_doc));
                    }

                    Init(totalWallFrame);

                    _frameInGroupUpdateHelper = new FrameInGroupUpdater(_frameManager, Localization.GetString("messageUpdatingFrame"));
                    // A true result from the group helper stops the update with false; the finally
                    // block still calls AfterUpdate.
                    if (_frameInGroupUpdateHelper.BeforeUpdate())
                    {
                        return false;
                    }

                    SideCutOutOpeningManager.NullifySidesIfHasSideCutOutOpening(_frameManager);

                    // The locked centre point from an alignment run is put on the manager before
                    // alignment and side updates read it.
                    if (isProfileCenterPointLocked)
                    {
                        _frameManager.ProfileTopCenterPoint = topProfileCenterPoint;
                        _frameManager.ProfileTopCenterPointIsLocked = true;
                    }

                    var isCurtainWall = _frameManager.CurtainWallModel;


                    #region Update
                    // Each of these checks ends the run with true once the user has cancelled,
                    // skipping every later step, including persistence.
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    // Alignment runs before the side segments, since the side distances it may set
                    // change where the ends go.
                    FrameAllignUtils.AlignWithMainFrame(_frameManager, this);

                    if (allignWithGridWasCleared)
                    {
                        _frameManager.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AllignWithGrid = false;
                    }

                    _frameManager.AllignFramingByBasePointIfNeeded();

                    // Side segments must exist before the plates, because SetFlangeForTop reads
                    // the first two side segments of the frame.
                    UpdateSideSegments(totalWallFrame);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    //updating
                    PrepareSplitInfo(splitInfo);

                    // First bottom plate pass, not final; the current model and updater are kept
                    // for the final pass after the studs. Split info for it was prepared just
                    // before.
                    UpdateBottomPlates(out var currentBottomPlateProfileModel, out var bottomProfileUpdater, false);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    // The bottom pad updater is created once and run again after the studs with
                    // the same current model.
                    var isFinalRoundOfUpdate = true;
                    var currentBottomPadProfileModel = _frame.GetCurrentBottomPadProfileModel();
                    var bottomPadProfileUpdater = BottomProfileUpdaterFactory.Create(_frame, _frameManager, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, true);
                    bottomPadProfileUpdater.UpdateBottomSegments(currentBottomPadProfileModel, _frameManager.GetNeededBottomProfileModel(true), isFinalRoundOfUpdate, true, false, false, false);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    UpdateTopPlates(out var currentTopPlateProfileModel, out var topProfileUpdater);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    // Top cover plates get their own updater and needed model, whose side width
                    // comes from that updater.
                    var currentTopCoverProfileModel = _frame.GetCurrentTopCoverProfileModel();
                    var topPlateUpdater = TopProfileUpdaterFactory.Create(_frameManager, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, true);
                    topPlateUpdater.Update(currentTopCoverProfileModel, _frameManager.GetNeededTopProfileModel(true, topPlateUpdater.GetTopCoverSideWidth()), true, false, false, false, true);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    Progress.SetComment(Localization.GetString("messageUpdatingFrameOpenings"));
                    // Openings are updated between the first plate passes and the T-joins, so the
                    // T-joins and studs see current openings.
                    OpeningUpdater.UpdateOpenings(this);

                    // The needed bottom profile model is computed again here because the openings
                    // just changed what the bottom plates must avoid.
                    _frameManager.NeededBottomProfileModel = new BottomProfileModelCalculator(
                        _frameManager.DatumPlane, 
                        null,
                        _frameManager.FrameHostProfile.GetCurrentLayer(), 
                        _frame, 
                        _frameManager.FrameHost, 
                        _frameManager.FrameHostProfile.GetCurrentLayerWidth(), _frameManager.ProfileCurvesWithJoinedSlopedFaceInfo)
                        .GetBottomProfileModel(_frameManager.FrameHostProfileCurveModel, _frameManager.TmpFrame.Center);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    Progress.SetComment(Localization.GetString("messageUpdatingTJoins"));
                    // Also sets the manager's protection bounds, which the ridge reconnection
                    // manager below receives.
                    var realOpeningBoxes = FrameBoxes.GetRealOpeningBoxesAndSetProtectionBounds(_frameManager);

                    var openingBoxesNoHeight = FrameBoxes.GetOpeningBoxes(_frameManager, realOpeningBoxes);

                    // T-joins use opening boxes without height.
                    UpdateT(openingBoxesNoHeight);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    #endregion
                    DeletedRidgeManager = new DeleteRidgeReconnectPlates(FrameHost.Document, _frame.CommonWallFrameInfo.FrameV, openingBoxesNoHeight, _frameManager.ProtectionBounds);

                    // Ridge studs are created from the host profile, then the top and bottom
                    // profile nodes get their own ridge studs.
                    new RidgeStudUpdater(_frameManager, openingBoxesNoHeight, DeletedRidgeManager).AutoCreateRidgeStuds(_frameManager.FrameHostProfile.Profile);
                    UpateProfileNodes(_frame);

                    #region Vert_Studs

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }
                    

                    Progress.SetComment(Localization.GetString("messageUpdatingFrameVertical"));

                    // Recomputes the right side distance from the current side segments before any
                    // stud is placed.
                    _frame.RecalculateDGR1(_doc, _frame.SideSegments, _wallsProfile, _frame, _frameManager.GetFirstStudData(_doc));

                    // Box sets rebuilt after ridges and T-joins; middle studs are placed first and
                    // their boxes added, so the main stud update keeps clear of them.
                    FrameBoxes = FrameBoxes.GetBoxes(_frameManager);

                    new MiddleStudUpdater(_frameManager, FrameBoxes).CreateUpdate();
                    FrameBoxes.AddMiddleStudBoxes(_frameManager);

                    var studAllWithFreeMembers = StudUpdaterFactory.Create(_frameManager, FrameBoxes);
                    studAllWithFreeMembers.UpdateStuds();


                    // A regeneration runs before the second stud round.
                    if (GLOBAL_STATE.IsSteelTool()) //fix: when stud updates two times, it does not contains new created boxes before second stud update round
                    {
                        DocumentRefreshUtils.RegenerateDocument(_doc);
                        studAllWithFreeMembers.UpdateStuds();
                    }

                    // T-joins tagged "ReUpdate" during the stud update are rebuilt now that the
                    // studs exist.
                    ReUpdateIntersectedTJoins();

                    // Later steps and the second plate passes read these protection boxes through
                    // OpeningBoxes.
                    _openingBoxesFromElements = FrameBoxes.OpeningBoxesFromElements;
                    _openingBoxes = FrameBoxes.ProtectionBoxes;

                    #endregion

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    Progress.SetComment(Localization.GetString("messageUpdatingFrameSides"));
                    // Side beams are updated again now that studs and T-joins have moved.
                    ReUpdateSides(_frame, _frameManager);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    Progress.SetComment(Localization.GetString("messageUpdatingFrameBottom"));
                    // Plate splits are computed again so splits tied to a stud take that stud's
                    // current position; both plate updaters receive the new list before their
                    // final passes.
                    _neededTopBottomPlateSplits = RecalculateNeedTopBottomPlateSplits();

                    bottomProfileUpdater._neededTopBottomPlateSplits = _neededTopBottomPlateSplits;
                    topProfileUpdater._neededTopBottomPlateSplits = _neededTopBottomPlateSplits;
                    // Final bottom plate pass using the needed model computed after the openings.
                    bottomProfileUpdater.UpdateBottomSegments(currentBottomPlateProfileModel, _frameManager.NeededBottomProfileModel, true, false, false, true, true);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    bottomPadProfileUpdater.UpdateBottomSegments(currentBottomPadProfileModel, _frameManager.GetNeededBottomProfileModel(true), true, false, false, false, true);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }


                    Progress.SetComment(Localization.GetString("messageUpdatingFrameTop"));
                    topProfileUpdater.Update(currentTopPlateProfileModel, _frameManager.NeededTopProfileModel, true, true, false, true, true);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    // Final top cover pass.
                    topPlateUpdater.Update(currentTopCoverProfileModel, _frameManager.GetNeededTopProfileModel(true, topPlateUpdater.GetTopCoverSideWidth()), true, true, false, false, true);

                    
                    // With ridge settings present, ridge studs and profile nodes are rebuilt after
                    // the final plate passes, and the plates broken at deleted ridges are
                    // reconnected.
                    if (_frame.GetDefaultFrameInfo().RidgeSettings.IsAnyRidges())
                    {
                        new RidgeStudUpdater(_frameManager, openingBoxesNoHeight, DeletedRidgeManager).AutoCreateRidgeStuds(_frameManager.FrameHostProfile.Profile);
                        UpateProfileNodes(_frame);
                        DeletedRidgeManager.Reconnect(_doc);
                    }
                    

                    //changing beam profile curves after L and V updater executed
                    try
                    {
                        if (_frame.TJoinsManger != null)
                        {
                            // Only frames with a T-join of type T2YP0X1ZB have their T-joins
                            // updated again here.
                            var needUpdateTJoins = _frame.TJoinsManger.TJoins.Any(x => x.JoinType == TJoinType.T2YP0X1ZB);
                            if (needUpdateTJoins)
                            {
                                UpdateTJoins(_frame, _frameManager.FramingSymbols.VerticalStudSymbol.B, openingBoxesNoHeight);
                            }
                        }
                    }
                    catch
                    {
                    }

                    #region additional elements

                    // Boxes for additional elements; the out list with T-joins is reused for the
                    // real height boxes used by noggings.
                    var openingRealHeightBoxes = FrameBoxes.GetOpeningBoxesNoHeightWidth(_frameManager, out var openingBoxesRealWithTs, true);
                    try
                    {
                        if (_frame.AdditionalElementsManager != null)
                        {
                            Progress.SetComment(Localization.GetString("messageUpdatingAdditionalElements"));
                            UpdateAdditionalElements(_frame, _frameManager, openingRealHeightBoxes, _openingBoxesFromElements);
                        }
                    }
                    catch
                    {
                    }
                    var openingHeightBoxes = FrameBoxes.GetOpeningBoxesRealHeight(_frameManager, openingBoxesRealWithTs, out _);

                    // Header and sill extension happens after additional elements and before
                    // noggings; it also recalculates start and end data when needed.
                    ExtendSillHeaderIfNeeded(totalWallFrame);

                    var openingBoxesNoggings = new List<OrientedBoundingBoxFromElements>();

                    var noggingsMixupMng = new UpdateNoggingsProcessMixupManager(this);
                    // A true result from the nogging manager ends the run with true, like a
                    // cancel.
                    if (noggingsMixupMng.UpdateAllNoggings(realOpeningBoxes, openingHeightBoxes, openingBoxesNoggings)) return true;

                    // Curtain wall hosts have their support studs updated again after the
                    // noggings.
                    if (Classes.Profile.CurtainWallModel.CurtainWallAnalyzer.IsCurtainWall(FrameHost))
                    {
                        new AdditionalVerticalSupportStudGroupUpdater(this).UpdateSupportStuds(openingRealHeightBoxes, _openingBoxesFromElements);
                    }

                    try
                    {
                        UpdateVJoinParameters(_frame);
                    }
                    catch
                    {
                    }

                    try
                    {
                        if (_frame.BracingManager != null)
                        {
                            Progress.SetComment(Localization.GetString("messageUpdatingBracing"));
                            // First bracing pass; bracing runs again after coping.
                            new BraceUpdater(_frameManager).UpdateBracing(_frame, openingRealHeightBoxes);
                        }
                    }
                    catch
                    {
                    }

                    // Brace groups are updated outside any try, so a failure here jumps to the
                    // outer catch and ends the run with false.
                    if (_frame.BracingGroupManager != null)
                    {
                        var braceGroupUpdater = new BraceGroupUpdater(_frame, FrameHost, _frameManager.FramingSymbols.VerticalStudSymbol.Symbol, true);
                        braceGroupUpdater.UpdateBraceGroups();
                    }

                    noggingsMixupMng.UpdateVerticalFreeNoggings(realOpeningBoxes, openingBoxesNoggings);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    // When the curtain wall model has a vertical that is not a stud, the first
                    // nogging manager is run again with empty box lists.
                    if (_frameManager.CurtainWallModel.IsAtLeastOneVerticalNotStud)
                    {
                        noggingsMixupMng.UpdateNoggings(_frame.NoggingManagers.Managers.FirstOrDefault(), _frame,
                            _frameManager, new List<OrientedXYZBox>(), new List<OrientedXYZBox>(), false,
                            _frameManager.FramingSymbols.VerticalStudSymbol.Symbol, openingBoxesNoggings);
                    }

                    var topCrippleOpeningUpdater =new OpeningUpdaterSupportNoggingsOnTop(_frameManager.Frame, _frameManager.FrameHost, _frameManager);
                    topCrippleOpeningUpdater.UpdateTopCripplesIfHasSupportNoggingsAbove(_frameManager.Frame.FrameOpenings);
                    #endregion   additional
                    var elementNumbering = new VerticalElementNumbering();
                    // Vertical elements are sorted for numbering once all of them exist.
                    elementNumbering.SortVerticalElements(_frame, _doc);

                    BeamCreator.FixSlopedFloorHorizontalsSectionRotationParameter(_frame, _doc, false, "");

                    var topBottomTriangleManager = new TopBottomTriangleManager(_frameManager);
                    topBottomTriangleManager.FixTopBottomPlatesPositionsForTriangle();

                    SlopeAngleCalculator.SetSlopeWithGround(_frameManager, _doc);

                    MakePanelExtensions();

                    // The regeneration after clearing build-in-place values gives the formula
                    // filler regenerated elements to read.
                    new NulifyBuildInPlaceParameters(_frame, _doc).SetBuildInPlaceToFalse();
                    DocumentRefreshUtils.RegenerateDocument(_doc);

                    BeamAutoParameterFiller.AutoCalculateFormulas(_frame, _doc);

                    // Changes so far are committed before coping, bracing and mitres run.
                    GlobalTransaction.CommitTransactionWallPlus();

                    var frameCutter = new FrameCutter(_frame, FrameHost);
                    frameCutter.UpdateCoping();

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    #region Bracing2
                    try
                    {
                        if (_frame.BracingManager != null)
                        {
                            // Second bracing pass, after coping has cut the beams.
                            new BraceUpdater(_frameManager).UpdateBracing(_frame, openingRealHeightBoxes);
                        }
                    }
                    catch
                    {
                    }
                    #endregion

                    Progress.SetComment(Localization.GetString("messageUpdatingTopBottomMitter"));
                    // Top and bottom plates, then nogging ends, are mitred.
                    MiterUtils.MiterTopBottomBeams(_frame, _doc);
                    MiterUtils.MiterNoggingEnds(_frame, _doc);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    // When details follow frame updates, all four detail kinds are deleted and
                    // created again; UpdateDetails commits first.
                    if (_frame.FrameDetailsId.UpdateDetailsWithFrameUpdate)
                    {
                        DeleteAllDetails(_frame, _doc);
                        UpdateDetails(false);
                    }

                    _frameManager.SetCurrentlayerWidthToVerticalBeams();
                    // Placement direction is set after the layer width is written to vertical
                    // beams.
                    new SetElementPlacementDirection(_frame, _frameManager.FrameHost.Document).SetPlacementDirection();

                    Progress.SetComment(Localization.GetString("messageUpdatingMark"));
                    // Marks are set after every member exists so the whole frame is marked.
                    GetFrameMarker().SetFramingMark(_frame);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    _frameManager.OnLayerFrameFinishedOrUpdated();
                    // Persistence comes last so the stored frame holds the results of every step;
                    // a cancel before this point leaves the frame unsaved.
                    PersistChanges();

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }
                }
            }
            catch//shielded
            {
            }
            finally
            {
                try
                {
                    // The dialog is hidden only when this call opened it.
                    if (startProgress)
                    {
                        Progress.Hide(true);
                    }

                    _frameInGroupUpdateHelper.AfterUpdate();
                }
                catch
                {
                }
            }

            return false;
        }

        /// <summary>
        /// Rebuilds the T-joins whose centre segment has the temporary tag "ReUpdate", each paired
        /// with a null split. Boxes are computed fresh for the call; any exception, including a
        /// missing T-join manager, is swallowed.
        /// </summary>
        public void ReUpdateIntersectedTJoins()
        {
            try
            {
                var reUpdateLst = _frame.TJoinsManger.TJoins.Where(x => x.CenterSegment.TMP_TAG == "ReUpdate")
                    .Select(x => new Tuple<TJoinInfo, SegmentSplitInfo>(x, null)).ToList();
                if (reUpdateLst.Any())
                {
                    var openingRealHeightBoxes = FrameBoxes.GetRealOpeningBoxes(_frameManager);
                    var openingBoxesNoHeight = FrameBoxes.GetOpeningBoxes(_frameManager, openingRealHeightBoxes);

                    TJoinUpdater.CreateUpdateTJoin(FrameHost, _doc, _frame, reUpdateLst, _frameManager.FrameHostLevel, openingBoxesNoHeight,
                        _wallsProfile);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirrored hosts only get their marks refreshed. Returns true when the user cancelled,
        /// otherwise false.
        /// </summary>
        private bool UpdateMirrored(TotalFrame frame)
        {
            try
            {
                GetFrameMarker().SetFramingMark(frame);
            }
            catch
            {
            }

            return Progress.IsShown && Progress.WasTerminatedByUser;
        }

        /// <summary>
        /// Marker for the current frame; _frame must be set by Init first.
        /// </summary>
        public FrameMarker GetFrameMarker()
        {
            return FrameMarker.GetFrameMarker(_frame, FrameHost);
        }

        public static FrameMarker GetFrameMarker(FramingUpdater updater)
        {
            return updater.GetFrameMarker();
        }

        /// <summary>
        /// Updates T-joins with the vertical stud width. The steel tool runs the update twice.
        /// </summary>
        public void UpdateT(List<OrientedXYZBox> openingBoxes)
        {
            UpdateTJoins(_frame, _frameManager.FramingSymbols.VerticalStudSymbol.B, openingBoxes);
            

            if (GLOBAL_STATE.IsSteelTool())
            {
                //update t again because standard profile updates must be changed
                UpdateTJoins(_frame, _frameManager.FramingSymbols.VerticalStudSymbol.B, openingBoxes);
            }
        }

        /// <summary>
        /// Stores the frame on the host under the manager frame's main layer.
        /// </summary>
        public void PersistChanges()
        {
            Progress.SetComment(Localization.GetString("messageSavingFrame"));
            _frame.PersistOn(FrameHost, _frameManager.Frame.LayerInfo.MainLayer);
        }


        /// <summary>
        /// Updates side segments of _frame, recomputes the profile top centre point, then sets
        /// V-join parameters on the frame passed in. Called from UpdateFrame, both frames are the
        /// same object because Init set _frame to it.
        /// </summary>
        public void UpdateSideSegments(TotalFrame frame, bool isFinalUpdateRound = true, bool isShortUpdate = false)
        {
            Progress.SetComment(Localization.GetString("messageUpdatingFrameSides"));
            UpdateSideSegments(_frame, _frameManager, isFinalUpdateRound, isShortUpdate);

            _frameManager.ProfileTopCenterPoint = _frameManager.GetProfileTopCenterPoint();
            UpdateVJoinParameters(frame);
        }
        #endregion
        //----------------------   SHORT UPDATERS  -------------------------------
        #region Short_Updaters

        public bool ShortBottomPlatesUpdate(TotalFrame totalWallFrame, bool startProgress = true)
        {
            // Bottom plates only: one final pass, optional coping, mitres, bottom plate marks and
            // persistence, with the same true-on-cancel result as UpdateFrame. No group helper and
            // no second pass are involved.
            try
            {
                StartProgress(startProgress);

                if (GLOBAL_SETTINGS.GlobalBeamsCache == null)
                {
                    GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true);
                }

                Init(totalWallFrame);

                PrepareSplitInfo(null);

                UpdateBottomPlates(out var currentBottomPlateProfileModel, out var bottomProfileUpdater, true);

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }

                if (totalWallFrame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
                {
                    // Coping needs regenerated geometry, so the document is regenerated first.
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    totalWallFrame.CopeBeamsBetweenTopAndBottom(_doc);
                }

                MiterUtils.MiterTopBottomBeams(_frame, _doc);
                GetFrameMarker().SetFramingMark<FamilyInstance>(totalWallFrame.GetAllBottomPlateBeams(_doc, true), StudType.BottomStud);

                Progress.SetComment(Localization.GetString("messageSavingFrame"));
                _frame.PersistOn(FrameHost, _frameManager.Frame.LayerInfo.MainLayer);

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }
            }
            catch//shielded
            {
            }
            finally
            {
                try
                {
                    if (startProgress)
                    {
                        Progress.Hide(true);
                    }
                }
                catch
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Bottom pad only: a final pass of the pad updater, optional coping, marks with the pad
        /// type and persistence. No mitre step runs here.
        /// </summary>
        public bool ShortBottomPadUpdate(TotalFrame totalWallFrame, bool startProgress = true)
        {
            try
            {
                StartProgress(startProgress);

                if (GLOBAL_SETTINGS.GlobalBeamsCache == null)
                {
                    GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true);
                }

                Init(totalWallFrame);

                PrepareSplitInfo(null);


                var bottomPadProfileUpdater = BottomProfileUpdaterFactory.Create(_frame, _frameManager, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, true);

                var currentBottomPadProfileModel = _frame.GetCurrentBottomPadProfileModel();
                bottomPadProfileUpdater.UpdateBottomSegments(currentBottomPadProfileModel, _frameManager.GetNeededBottomProfileModel(true), true, false, false, false, true);

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }


                if (totalWallFrame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
                {
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    totalWallFrame.CopeBeamsBetweenTopAndBottom(_doc);
                }

                GetFrameMarker().SetFramingMark<FamilyInstance>(totalWallFrame.GetAllBottomPlateBeams(_doc, true), StudType.BottomPad);

                Progress.SetComment(Localization.GetString("messageSavingFrame"));
                _frame.PersistOn(FrameHost, _frameManager.Frame.LayerInfo.MainLayer);

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }
            }
            catch//shielded
            {
            }
            finally
            {
                try
                {
                    if (startProgress)
                    {
                        Progress.Hide(true);
                    }
                }
                catch
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Top plates only: one pass of the top plate updater, optional coping, mitres, top plate
        /// marks and persistence.
        /// </summary>
        public bool ShortTopPlatesUpdate(TotalFrame totalWallFrame, bool startProgress = true)
        {
            try
            {
                StartProgress(startProgress);

                if (GLOBAL_SETTINGS.GlobalBeamsCache == null)
                {
                    GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true);
                }

                Init(totalWallFrame);

                PrepareSplitInfo(null);

                UpdateTopPlates(out var currentTopPlateProfileModel, out var topProfileUpdater);

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }


                if (totalWallFrame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
                {
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    totalWallFrame.CopeBeamsBetweenTopAndBottom(_doc);
                }

                MiterUtils.MiterTopBottomBeams(_frame, _doc);

                GetFrameMarker().SetFramingMark<FamilyInstance>(totalWallFrame.GetAllTopPlateBeams(_doc, true), StudType.TopStud);

                Progress.SetComment(Localization.GetString("messageSavingFrame"));
                _frame.PersistOn(FrameHost, _frameManager.Frame.LayerInfo.MainLayer);

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }
            }
            catch//shielded
            {
            }
            finally
            {
                try
                {
                    if (startProgress)
                    {
                        Progress.Hide(true);
                    }
                }
                catch
                {
                }
            }

            return false;
        }

        /// <summary>
        /// Top cover plates only: a final pass of the cover updater, then the same coping, mitre,
        /// mark and persistence steps as the top plate update.
        /// </summary>
        public bool ShortTopCoverPlatesUpdate(TotalFrame totalWallFrame, bool startProgress = true)
        {
            try
            {
                StartProgress(startProgress);

                if (GLOBAL_SETTINGS.GlobalBeamsCache == null)
                {
                    GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true);
                }

                Init(totalWallFrame);

                PrepareSplitInfo(null);

                var currentTopCoverProfileModel = _frame.GetCurrentTopCoverProfileModel();
                var topPlateUpdater = TopProfileUpdaterFactory.Create(_frameManager, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, true);
                topPlateUpdater.Update(currentTopCoverProfileModel, _frameManager.GetNeededTopProfileModel(true, topPlateUpdater.GetTopCoverSideWidth()), true, true, false, false, true);

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }


                if (totalWallFrame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
                {
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    totalWallFrame.CopeBeamsBetweenTopAndBottom(_doc);
                }

                MiterUtils.MiterTopBottomBeams(_frame, _doc);

                GetFrameMarker().SetFramingMark<FamilyInstance>(totalWallFrame.GetAllTopPlateBeams(_doc, true), StudType.TopStud);

                Progress.SetComment(Localization.GetString("messageSavingFrame"));
                _frame.PersistOn(FrameHost, _frameManager.Frame.LayerInfo.MainLayer);

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }
            }
            catch//shielded
            {
            }
            finally
            {
                try
                {
                    if (startProgress)
                    {
                        Progress.Hide(true);
                    }
                }
                catch
                {
                }
            }

            return false;
        }
        #endregion

        //----------------------   SHORT UPDATERS  -------------------------------

        private void UpdateTopPlates(out TopProfileModel currentTopPlateProfileModel, out TopProfileUpdater topProfileUpdater)
        {
            // Runs the top plate pass and hands back the current model and updater so UpdateFrame
            // can reuse them for the final pass. The factory's last flag is false here and true
            // for the cover updater.
            Progress.SetComment(Localization.GetString("messageUpdatingFrameTop"));
            currentTopPlateProfileModel = _frame.GetCurrentTopPlatesProfileModel();

            topProfileUpdater = TopProfileUpdaterFactory.Create(_frameManager, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, false);

            topProfileUpdater.Update(currentTopPlateProfileModel, _frameManager.NeededTopProfileModel, true, false, false, true, true);
        }

        /// <summary>
        /// Runs the bottom plate pass and hands back the current model and updater;
        /// isFinalRoundOfUpdate is false in the first round of UpdateFrame.
        /// </summary>
        private void UpdateBottomPlates(out BottomProfileModel currentBottomPlateProfileModel, out BottomProfileUpdater bottomProfileUpdater, bool isFinalRoundOfUpdate = true)
        {
            Progress.SetComment(Localization.GetString("messageUpdatingFrameBottom"));
            currentBottomPlateProfileModel = _frame.GetCurrentBottomPlatesBottomProfileModel();
            bottomProfileUpdater = BottomProfileUpdaterFactory.Create(_frame, _frameManager, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, false);

            bottomProfileUpdater.UpdateBottomSegments(currentBottomPlateProfileModel, _frameManager.NeededBottomProfileModel, true, true, false, true, isFinalRoundOfUpdate);
        }

        #region SplitHandler

        /// <summary>
        /// Must be called before PrepareSplitInfo, which merges these splits and otherwise ignores
        /// them.
        /// </summary>
        public void SetTJoinSplitsFromOtherFrame(List<SegmentSplitInfo> neededTJoinSplitsFromOtherFrame)
        {
            _neededTJoinSplitsFromOtherFrame = neededTJoinSplitsFromOtherFrame;
        }

        /// <summary>
        /// Rebuilds both split lists, then adds the caller's split and the other frame's splits
        /// when neither core end is a V join. Duplicates are skipped, and any exception is
        /// swallowed.
        /// </summary>
        public void PrepareSplitInfo(SegmentSplitInfo splitInfo)
        {
            _neededTJoinSplits = RecalculateNeedSplits(_frameManager.WallConnectionInfo);

            _neededTopBottomPlateSplits = RecalculateNeedTopBottomPlateSplits();

            try
            {
                // The caller's split is added unless a split with the same TJoinnerUID already
                // exists; a split lacking that setting throws and is skipped.
                if (splitInfo != null)
                {
                    if (!_frameManager.WallConnectionInfo.CoreStartInfo.WallJoinType.IsVJoin() &&
                        !_frameManager.WallConnectionInfo.CoreEndInfo.WallJoinType.IsVJoin())
                    {
                        if (!_neededTJoinSplits.Any(x => x.Settings != null &&
                                                        x.Settings[SettingsConstants.TJoinnerUID].ToString() ==
                                                        splitInfo.Settings[SettingsConstants.TJoinnerUID].ToString()))
                        {
                            _neededTJoinSplits.Add(splitInfo);
                        }
                    }
                }
            }
            catch
            {
            }


            try
            {
                if (_neededTJoinSplitsFromOtherFrame != null)
                {
                    if (!_frameManager.WallConnectionInfo.CoreStartInfo.WallJoinType.IsVJoin() &&
                        !_frameManager.WallConnectionInfo.CoreEndInfo.WallJoinType.IsVJoin())
                    {
                        foreach (var sp in _neededTJoinSplitsFromOtherFrame)
                        {
                            // A split from another frame is a duplicate only when TJoinnerUID,
                            // PlateRowNumber, SplitTop and SplitBottom all match. Example: same
                            // wall and row but SplitTop true against false still adds it.
                            if (!_neededTJoinSplits.Any(x =>
                                x.Settings != null && x.GetSetting(SettingsConstants.TJoinnerUID) == sp.GetSetting(SettingsConstants.TJoinnerUID) &&
                                x.GetSetting(SettingsConstants.PlateRowNumber) ==
                                sp.GetSetting(SettingsConstants.PlateRowNumber) &&
                                x.GetSetting(SettingsConstants.SplitTop) == sp.GetSetting(SettingsConstants.SplitTop) &&
                                x.GetSetting(SettingsConstants.SplitBottom) == sp.GetSetting(SettingsConstants.SplitBottom)))
                            {
                                _neededTJoinSplits.Add(sp);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }


        #endregion

        #region Init
        /// <summary>
        /// Binds the updater to a frame: applies default settings, builds a new manager and
        /// computes the needed bottom profile model. Must run before any update step, since they
        /// all read _frameManager.
        /// </summary>
        public void Init(TotalFrame frame)
        {
            _frame = frame;

            _frame.SetDefault(_frame.GetDefaultFrameInfo(), false, false, !IsApplyManagerUpdater);

            // A new manager per Init, so state from a previous run is dropped.
            _frameManager = new WallFramingManager(FrameHost, MainLayer, _frame.DefaultFrameInfo, _frame);

            _frameManager.NeededBottomProfileModel = new BottomProfileModelCalculator(_frameManager.DatumPlane, null,
                _frameManager.FrameHostProfile.GetCurrentLayer(), _frame, _frameManager.FrameHost, _frameManager.FrameHostProfile.GetCurrentLayerWidth(), _frameManager.ProfileCurvesWithJoinedSlopedFaceInfo)
                .GetBottomProfileModel(_frameManager.FrameHostProfileCurveModel, _frameManager.TmpFrame.Center);

            // Runs after the manager is built, on the frame just bound.
            OpeningConfigAsStudHelper.OnFrameDeserialized(frame);
        }

        /// <summary>
        /// Returns an empty list unless getForReal is true. The cached list is filled only when it
        /// exists and is empty; a null cache is returned as null.
        /// </summary>
        public List<OrientedBoundingBoxFromElements> GetOpeningBoxesFromElements(bool getForReal = false)
        {
            if (!getForReal) return new List<OrientedBoundingBoxFromElements>();

            if (_openingBoxesFromElements != null && !_openingBoxesFromElements.Any())
            {
                _openingBoxesFromElements = FrameBoxes.GetOpeningBoxesFromElements(_frameManager);
            }

            return _openingBoxesFromElements;
        }
        #endregion

        #region Details
        /// <summary>
        /// Deletes the horizontal, vertical hole, stud and joist, and additional details in that
        /// order. They share one try block, so deletion stops at the first call that throws.
        /// </summary>
        public static void DeleteAllDetails(TotalFrame frame, Document doc)
        {
            try
            {
                FrameDeleter.Delete(frame.DetailsOnHorizontalManager, doc);
                FrameDeleter.Delete(frame.VerticalHoleManager, doc);
                FrameDeleter.Delete(frame.DetailsOnStudsJoistsManager, doc);
                FrameDeleter.Delete(frame.AdditionalDetailsManager, doc);
            }
            catch
            {
            }
        }
        #endregion

        private void ExtendSillHeaderIfNeeded(TotalFrame totalWallFrame)
        {
            // Extends headers and sills where needed.
            var extendHeaderW = new ExtendOpeningUtils(_frame, _frameManager.FrameHostProfile.ProfilePlane,
                _frame.FrameOpenings, _frameManager.FrameHost, this);
            var extended = extendHeaderW.ExtendHeaderSillIfNeeded(true);

            var intersector = new FrameIntersector(_frame, _frameManager.FrameHost.Document);
            // Start and end data are recalculated when something was extended, the frame has
            // openings or ridges are set.
            if (extended || _frame.HasFrameOpenings() || totalWallFrame.GetDefaultFrameInfo().RidgeSettings.IsAnyRidges())
            {
                intersector.RecalculateStartEndData(extended);
            }
        }

        #region PanelExtenstion
        /// <summary>
        /// modificationof end profile segments of the current frame to shorten or lengthen the current frame to join to
        /// top and bottombeams of connected wall
        /// </summary>
        public void MakePanelExtensions()
        {
            // Splits and extends the panel for T connections first, then extends top and bottom
            // plates. Each step has its own try, so the second runs even if the first fails.
            try
            {
                TJoinPanelSplitterFactory.Create(_frameManager).ExtendToAndSplit();
            }
            catch
            {
            }

            try
            {
                var extender = new TopBottomExtender(_frame, _frameManager.WallConnectionInfo, _frameManager.FrameHostProfile);
                extender.Extend();
            }
            catch
            {
            }

            
        }

        #endregion
        #region Events
        /// <summary>
        /// Builds the plate split list from the frame's stored splits plus the frame-end splits.
        /// Returns an empty list if anything throws.
        /// </summary>
        private List<SegmentSplitInfo> RecalculateNeedTopBottomPlateSplits()
        {
            try
            {
                // Walks backwards so that removing an item does not skip the next one.
                for (var i = _frame.SplitsOfFrame.Splits.Count - 1; i >= 0; i--)
                {
                    var item = _frame.SplitsOfFrame.Splits[i];

                    if (item.Settings != null && item.Settings.ContainsKey(SettingsConstants.SplitingStudUID))
                    {
                        var el = CollectorUtils.GetElement(_doc, item.Settings[SettingsConstants.SplitingStudUID].ToString());

                        // A stud-based split whose stud no longer exists is removed from the
                        // stored splits for good.
                        if (el == null)
                        {
                            _frame.SplitsOfFrame.Splits.RemoveAt(i);
                        }
                        else
                        {
                            // The split plane is rebuilt with the start-to-end direction as
                            // normal, through the start of the stud's location curve, so the split
                            // follows a moved stud.
                            item.SplitPlane = new FrameDatumPlane(FrameHost,
                                PlaneUtils.NewPlane(_frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                                    LocationUtils.GetLocationCurveCurve(el).GetEndPoint(0)));
                        }
                    }
                    else if (item.Settings?.ContainsKey(SettingsConstants.SplitReasonIsAutoPlateSplitWithFreeDistance) ?? false)
                    {
                        // Auto splits with a free distance rebuild their plane from the stored
                        // split point; a failing conversion keeps the old plane.
                        if (item.Settings.ContainsKey(SettingsConstants.AutoPlateSplitWithFreeDistanceSplitPoint))
                        {
                            try
                            {
                                item.SplitPlane = new FrameDatumPlane(FrameHost,
                               PlaneUtils.NewPlane(_frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                                   item.GetSerializedSetting<LanmeNo.Revit.Extentions.Serialization.XYZ>(SettingsConstants.AutoPlateSplitWithFreeDistanceSplitPoint).GetXYZ()));
                            }
                            catch
                            {

                            }
                        }
                    }
                }

                // The frame-end splits are added to a copy, so they are not stored in the frame's
                // own split list.
                var lst = _frame.SplitsOfFrame.Splits.ToList();
                var fromFrameEndsSplits = new PlateSplitFromFrameEnds(_frameManager).ApplyFrameEndsSplitSettings();
                lst.AddRange(fromFrameEndsSplits);

                return lst;
            }
            catch
            {
            }

            return new List<SegmentSplitInfo>();
        }

        /// <summary>
        /// Shows the progress dialog when startProgress is true, hiding any dialog already open
        /// first. A blank title falls back to the localized updating-frame message.
        /// </summary>
        public static void StartProgress(bool startProgress = true, string title = "", bool showCancelButton = true)
        {
            try
            {
                if (startProgress)
                {
                    if (Progress.IsShown)
                    {
                        Progress.Hide(true);
                    }

                    if (string.IsNullOrWhiteSpace(title))
                    {
                        title = Localization.GetString("messageUpdatingFrame");
                    }

                    Progress.Show(title);

                    if (showCancelButton)
                    {
                        Progress.ShowCancelButton();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the splits needed where other walls meet this wall in a T. Only walls get splits;
        /// other hosts return an empty list. A failure on one connecting wall skips just that wall.
        /// </summary>
        public List<SegmentSplitInfo> RecalculateNeedSplits(CoreConnectionInfo coreInfo)
        {
            var returned = new List<SegmentSplitInfo>();

            try
            {
                if (FrameHost.ParentHost is Wall)
                {
                    var wallsJoinedToCurrent = WallConnectionUtilities.GetTTypeConnectionsFromWall(_doc, FrameHost.DirectFrameHost as Wall, 0);
                    foreach (var wai in wallsJoinedToCurrent)
                    {
                        try
                        {
                            var intersectingProfile = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(wai.Wall, _wallsProfile.NeededLayer, (OffsetInfo)null);
                            var intersectingLayer = intersectingProfile.GetCurrentLayer();

                            // Configurations that do not allow T-joins without splits get a gap
                            // split; T-butt bottom-level connections get none here.
                            if (!LayerJoinUtilities.IsTJoinAllowedWithoutSplits(_frame.GetConfigurationType()))
                            {
                                if (wai.ConnectionType != WallConnectionType.TButtBottomLevels)
                                {
                                    // The gap between the layers is combined along LeftToRight.
                                    // The split plane passes through the gap midpoint with the
                                    // connecting profile's normal, and the split offset is the gap
                                    // width. Example: a gap 0.1 wide gives SplitOffset 0.1.
                                    var gap =
                                        LayerGapUtils.CombineGaps(LayerJoinUtilities.GetGapFromTConnectingWall(FrameHost.ParentHost,
                                                wai.Wall, _frameManager.FrameHostProfile.GetCurrentLayer(), wai, _frameManager.DatumPlane.BottomToTop), 
                                            FrameHost.Fv.LeftToRight);

                                    var info = new SegmentSplitInfo
                                    {
                                        SplitPlateType = SplitPlateTypes.OneWithNumber,
                                        SplitPlane = new FrameDatumPlane(intersectingProfile.Host, PlaneUtils.NewPlane(intersectingProfile.ProfilePlane.Normal, gap.MidPoint)),
                                        SplitOffset = gap.Width
                                    };

                                    info.Settings.Add(SettingsConstants.PlateNumber, -99);
                                    info.Settings.Add(SettingsConstants.TJoinnerUID, wai.Wall.UniqueId);
                                    info.Settings.Add(SettingsConstants.SplitTop, true);
                                    info.Settings.Add(SettingsConstants.SplitBottom, true);
                                    info.Settings.Add(SettingsConstants.SplitReasonIsTJoinWithGap, wai.ConnectionType == WallConnectionType.TButtBottomLevels);

                                    info.SplitReason = SplitReasons.GapInLayer;
                                    // Splits are unique by plane: one whose plane lies at zero
                                    // distance from an existing one is dropped.
                                    if (!returned.Any(x => (x.SplitPlane.FramePlane.GetDistanceBetweenPlanes(info.SplitPlane.FramePlane)).IsZero()))
                                    {
                                        returned.Add(info);
                                    }
                                }
                            }
                            else if (intersectingLayer != null && !coreInfo.CoreStartInfo.WallJoinType.IsVJoin() && !coreInfo.CoreEndInfo.WallJoinType.IsVJoin())
                            {
                                // The connecting wall's frame on the same layer decides how the
                                // panel is split or extended.
                                var connectingFrame = wai.Wall.GetTotalFramesFromElement()?.Find(x => LayerComparer.IsEqual(_doc, x.LayerInfo, intersectingLayer));
                                if (connectingFrame != null)
                                {
                                    if (TJoinPanelSplitterFactory.SplitTConnectionByTButtSettings(_frameManager.Frame))
                                    {
                                        var panelSplitter = new TJoinPanelSplitter(_frameManager.Frame, _frameManager.WallConnectionInfo, _frameManager.FrameHostProfile, _frameManager.FrameHost.Document);
                                        var result = panelSplitter.ExtendConnectingIsTButt(connectingFrame, wai);
                                        foreach (var sp in result)
                                        {
                                            // Splitter results are deduplicated on the same four
                                            // settings as in PrepareSplitInfo.
                                            if (!returned.Any(x => x.Settings != null &&
                                                                   x.GetSetting(SettingsConstants.TJoinnerUID) == sp.GetSetting(SettingsConstants.TJoinnerUID) &&
                                                                   x.GetSetting(SettingsConstants.PlateRowNumber) == sp.GetSetting(SettingsConstants.PlateRowNumber) &&
                                                                   x.GetSetting(SettingsConstants.SplitTop) == sp.GetSetting(SettingsConstants.SplitTop) && 
                                                                   x.GetSetting(SettingsConstants.SplitBottom) == sp.GetSetting(SettingsConstants.SplitBottom)))
                                            {
                                                returned.Add(sp);
                                            }
                                        }
                                    }
                                    else if (TopBottomExtender.ValidateForExtendingTop(connectingFrame, 1) && TopBottomExtender.ValidateForExtendingTop(_frame, connectingFrame))
                                    {
                                        // The split sits on the connecting profile plane with the
                                        // connecting frame's top plate height as offset. The
                                        // bottom is split only when bottom extension is also
                                        // valid.
                                        var info = new SegmentSplitInfo
                                        {
                                            SplitPlateType = SplitPlateTypes.OneWithNumber,
                                            SplitPlane = intersectingProfile.ProfilePlane,
                                            SplitOffset = PlateFrameExtensionUtils.GetTop_Plate_h(connectingFrame)
                                        };

                                        info.Settings.Add(SettingsConstants.PlateRowNumber, 0);
                                        info.Settings.Add(SettingsConstants.TJoinnerUID, wai.Wall.UniqueId);
                                        info.Settings.Add(SettingsConstants.SplitTop, true);
                                        info.Settings.Add(SettingsConstants.SplitBottom, TopBottomExtender.ValidateForExtendingBottom(_frame, connectingFrame));
                                        if (!returned.Any(x =>
                                            (x.SplitPlane.FramePlane.GetDistanceBetweenPlanes(info
                                                .SplitPlane.FramePlane))
                                            .IsZero()))
                                        {
                                            returned.Add(info);
                                        }
                                    }
                                }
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

            return returned;
        }

        #endregion

        /// <summary>
        /// Computed on the first call and reused for the life of the updater.
        /// </summary>
        public FramePolygon GetFramePolygon()
        {
            return _framePolygon ??= FramePolygon.GetFramePolygon(this);
        }

        /// <summary>
        /// Rebuilds ridge studs at the frame's top and bottom profile nodes. Opening boxes, plus
        /// wall-end and T-join boxes for walls, keep the studs clear. Bottom nodes also avoid ridge
        /// boxes from the top nodes. Frames without nodes are left alone.
        /// </summary>
        public void UpateProfileNodes(TotalFrame frame)
        {
            try
            {
                if (frame != null)
                {
                    if ((frame.TopProfileNodes != null && frame.TopProfileNodes.Count > 0) || (frame.BottomProfileNodes != null && frame.BottomProfileNodes.Count > 0))
                    {
                        // Each box source below has its own try, so a failed source only drops its
                        // own boxes.
                        var openingBoxes = OrientedXyzBoxUtils.GetOpeningBoxes(frame, FrameHost.Document, false, true, false, true);

                        if (FrameHost.ParentHost is Wall)
                        {
                            try
                            {
                                var wallEndBoxes = OrientedXyzBoxUtils.GetWallEndBoxes(FrameHost.Document, FrameHost.ParentHost as Wall, frame.SideSegments, frame, _frameManager.FrameHostProfile);
                                openingBoxes.AddRange(wallEndBoxes);
                            }
                            catch
                            {
                            }

                            try
                            {
                                var tJoins = OrientedXyzBoxUtils.GetTJoinBoxes(FrameHost.Document, FrameHost.ParentHost as Wall, frame.TJoinsManger, frame, _frameManager.CurrentLayerWidth);
                                openingBoxes.AddRange(tJoins);
                            }
                            catch
                            {
                            }
                        }

                        try
                        {
                            foreach (var topNode in frame.TopProfileNodes)
                            {
                                new RidgeStudUpdater(_frameManager, openingBoxes, DeletedRidgeManager).CreateUpdateTopRidgeStuds(topNode.Ridge, (TopProfileNode)topNode);
                            }
                        }
                        catch
                        {
                        }

                        try
                        {
                            var updatedNodeBoxes = new List<OrientedXYZBox>();
                            updatedNodeBoxes.AddRange(openingBoxes);
                            var ridgeBoxes = OrientedXyzBoxUtils.GetRidgeBoxes(FrameHost.Document, frame.TopProfileNodes, frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), FrameHost.Fv.Normal, FrameHost);
                            updatedNodeBoxes.AddRange(ridgeBoxes);
                            // Bottom nodes run after the top nodes and see their ridge boxes, so
                            // bottom ridge studs keep clear of top ridge studs.
                            foreach (var bottomNode in frame.BottomProfileNodes)
                            {
                                new RidgeStudUpdater(_frameManager, updatedNodeBoxes, DeletedRidgeManager).CreateUpdateBottomRidgeStuds(bottomNode.Ridge, (BottomProfileNode)bottomNode);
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

        /// <summary>
        /// Brings the frame's T-joins in line with the walls joined to it, for wall hosts only. It
        /// refreshes splits, deletes and recreates cross joins, adds missing joins, drops joins
        /// without a wall, refreshes centre lines and finally creates or updates the joins that are
        /// allowed. Exceptions end the method silently.
        /// </summary>
        public void UpdateTJoins(TotalFrame frame, double verticalStudB, List<OrientedXYZBox> openingBoxes)
        {
            try
            {
                if (FrameHost.ParentHost is Wall)
                {
                    if (frame.TJoinsManger == null)
                    {
                        // A missing manager gets an empty list so the steps below can add to it.
                        frame.TJoinsManger = new TJoinManager
                        {
                            TJoins = new List<TJoinInfo>()
                        };
                    }

                    
                        // Each existing join is given the current T-join splits, so
                        // PrepareSplitInfo must have run before this.
                        frame.TJoinsManger.TJoins.ForEachExt(t =>
                        {
                            t.UpdateTSplit(_neededTJoinSplits);
                        });
                    
                    var neededTJoins = TJoinManager.GetNeededTTypeJoins(_doc, FrameHost, verticalStudB, _frameManager.FrameHostProfile, frame);

                    // Every cross join is deleted here and created again from the needed list
                    // below.
                    for (var i = frame.TJoinsManger.TJoins.Count - 1; i >= 0; i--)
                    {
                        try
                        {
                            var currentTJoinInfo = frame.TJoinsManger.TJoins[i];

                            if (currentTJoinInfo.TConnectionType == TJoinConnectionType.Cross)
                            {
                                FrameDeleter.Delete(currentTJoinInfo, Doc);
                                frame.TJoinsManger.TJoins.RemoveAt(i);
                            }
                        }
                        catch
                        {
                        }
                    }

                    foreach (var neededtJoinInfo in neededTJoins)
                    {
                        if (neededtJoinInfo.IsCrossJoin)
                        {
                            foreach (var crossJoin in neededtJoinInfo.CrossJoins)
                            {
                                // A join is added only when no join uses that wall; on an empty
                                // list All() is true, so every needed wall is added.
                                if (frame.TJoinsManger.TJoins.All(x => x.ConnectorWallUID != crossJoin.Info.Wall.UniqueId))
                                {
                                    var tji = TotalFrameUtils.CreateTJoinInfo(crossJoin.Info, _doc, FrameHost, crossJoin.Info.Wall, _wallsProfile);

                                    tji.ConnectionConfig = frame.GetDefaultFrameInfo().DefaultWallFrame.TConnectionConfiguration.PickTConfig(crossJoin.Info.Wall);

                                    frame.TJoinsManger.Add(tji, _neededTJoinSplits);
                                }
                            }
                        }
                        else
                        {
                            if (frame.TJoinsManger.TJoins.All(x => x.ConnectorWallUID != neededtJoinInfo.Wall.UniqueId))
                            {
                                var tji = TotalFrameUtils.CreateTJoinInfo(neededtJoinInfo, _doc, FrameHost, neededtJoinInfo.Wall, _wallsProfile);

                                tji.ConnectionConfig = frame.GetDefaultFrameInfo().DefaultWallFrame.TConnectionConfiguration.PickTConfig(neededtJoinInfo.Wall);

                                frame.TJoinsManger.Add(tji, _neededTJoinSplits);
                            }
                        }

                    }
                    
                    for (var i = frame.TJoinsManger.TJoins.Count - 1; i >= 0; i--)
                    {
                        try
                        {
                            var currentTJoinInfo = frame.TJoinsManger.TJoins[i];

                            WallAndInteger correspondTJoin = null;

                            try
                            {
                                correspondTJoin = neededTJoins.Find(x => x.Wall.UniqueId == currentTJoinInfo.ConnectorWallUID);

                                if (correspondTJoin == null)
                                {
                                    var correspondTJoin2 = neededTJoins.Where(x => x.IsCrossJoin).SelectMany(x => x.CrossJoins).FirstOrDefault(x => x.Info.Wall.UniqueId == currentTJoinInfo.ConnectorWallUID);
                                    if (correspondTJoin2 != null)
                                    {
                                        correspondTJoin = correspondTJoin2.Info;
                                    }
                                }
                            }
                            catch
                            {
                            }

                            // Joins whose wall is no longer joined are deleted with their beams.
                            if (correspondTJoin == null)
                            {
                                FrameDeleter.Delete(currentTJoinInfo, Doc);
                                frame.TJoinsManger.TJoins.RemoveAt(i);
                            }
                            else
                            {
                                // Non-cross joins get their centre line recomputed from the
                                // current wall geometry.
                                if (currentTJoinInfo.TConnectionType != TJoinConnectionType.Cross)
                                {
                                    frame.TJoinsManger.TJoins[i].CenterSegment.ProfileCurve.SetCurve(TotalFrameUtils.GetCenterLine(correspondTJoin, _doc, FrameHost, correspondTJoin.Wall, _wallsProfile));
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    foreach (var needed in neededTJoins)
                    {
                        var neededPairs = new List<Tuple<TJoinInfo, SegmentSplitInfo>>();
                        if (needed.IsCrossJoin)
                        {
                            foreach (var crossJoin in needed.CrossJoins)
                            {
                                var existing = frame.TJoinsManger.TJoins.FirstOrDefault(x => x.ConnectorWallUID == crossJoin.Info.Wall.UniqueId);
                                // Only gap splits made for this join's wall count as its gaps; the
                                // first one found is paired with the join.
                                var foundGaps = _neededTJoinSplits.FindAll(x => x.SplitReason == SplitReasons.GapInLayer && x.GetSetting(SettingsConstants.TJoinnerUID) == existing.ConnectorWallUID);

                                var allow = AllowTJoin(frame, foundGaps, crossJoin.Info, _frameManager);

                                SegmentSplitInfo foundGap = null;
                                if (foundGaps.Count > 0)
                                {
                                    foundGap = foundGaps[0];
                                }

                                // A join that is not allowed is marked "DELETE" and then loses its
                                // beams and its entry below.
                                if (allow) neededPairs.Add(new Tuple<TJoinInfo, SegmentSplitInfo>(existing, foundGap));
                                else existing.ConnectorWallUID = "DELETE";
                            }
                        }
                        else
                        {
                            var existing = frame.TJoinsManger.TJoins.FirstOrDefault(x => x.ConnectorWallUID == needed.Wall.UniqueId);
                            var foundGaps =  _neededTJoinSplits.FindAll(x => x.SplitReason == SplitReasons.GapInLayer && x.GetSetting(SettingsConstants.TJoinnerUID) == existing.ConnectorWallUID);

                            var allow = AllowTJoin(frame, foundGaps, needed, _frameManager);

                            SegmentSplitInfo foundGap = null;
                            if (foundGaps.Count > 0)
                            {
                                foundGap = foundGaps[0];
                            }

                            if (allow) neededPairs.Add(new Tuple<TJoinInfo, SegmentSplitInfo>(existing, foundGap));
                            else existing.ConnectorWallUID = "DELETE";
                        }
                        
                        //delete t joins that dont have a wall connection object

                        frame.TJoinsManger.TJoins.Where(x => x.ConnectorWallUID == "DELETE").ForEachExt(x =>
                        {
                            x.CenterSegment.RemoveAllBeams(Doc);
                        });

                        frame.TJoinsManger.TJoins.RemoveAll(x => x.ConnectorWallUID == "DELETE");

                        // Joins are created or updated once per needed wall, with the pairs
                        // gathered for that wall.
                        if (neededPairs.Any())
                        {
                            TJoinUpdater.CreateUpdateTJoin(FrameHost, _doc, frame, neededPairs, _frameManager.FrameHostLevel, openingBoxes, _wallsProfile);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Decides whether a T-join is inserted. Gap splits for the wall or a configuration
        /// allowing T-joins without splits allow it. For T-butt bottom-level connections, whenever
        /// the configuration allows it or nothing else did, the answer comes from the gap check
        /// instead. Example: no gaps, allowed without splits, T-butt gives the gap check result,
        /// which may be false.
        /// </summary>
        public static bool AllowTJoin(TotalFrame totalWallFrame, List<SegmentSplitInfo> gapByTJoiner, WallAndInteger wai, WallFramingManager framingManager)
        {
            var allowWithoutSplits = LayerJoinUtilities.IsTJoinAllowedWithoutSplits(totalWallFrame.GetConfigurationType());
            var allow = gapByTJoiner.Count > 0 | allowWithoutSplits;//Insert TJoin if exist split info or confiugration allow insert TJoins without splits - if we need frame joiner for correct join with symbol.
            if ((!allow | allowWithoutSplits) && wai.ConnectionType == WallConnectionType.TButtBottomLevels)
            {
                allow = LayerJoinUtilities.IsTjoinNeededForTwithGap(framingManager.FrameHost.ParentHost, wai.Wall0, framingManager.FrameHostProfile.GetCurrentLayer(), wai, framingManager.DatumPlane.BottomToTop);
            }

            return allow;
        }

        // Fix for wrong tJoint update parameters
        public void ReUpdateSides(TotalFrame totalWallFrame, WallFramingManager wallFramingMngr)
        {
            // Regenerates, finds what each side segment joins to, updates the side beams and then
            // the V-join parameters. An exception before the side update skips it silently.
            try
            {
                DocumentRefreshUtils.RegenerateDocument(FrameHost.Document);
                FrameEndUtils.FindSideSegmentsJoinsTo(totalWallFrame, wallFramingMngr.FrameHost.Document);
                UpdateSideSegmentsTopBottomJoin(totalWallFrame);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Updates the side segments of frame from freshly computed ones. Nothing happens when the
        /// frame's side list is null; an empty list is filled with computed segments first, and the
        /// full segments are computed again, not the short ones.
        /// </summary>
        public void UpdateSideSegments(TotalFrame frame, WallFramingManager wallFramingMngr, bool isFinalUpdateRound = true, bool isShortUpdate = false)
        {
            try
            {
                if (frame.SideSegments != null)
                {
                    var feCalculator = new FrameEndsCalculator(wallFramingMngr);
                    var segments = feCalculator.GetFrameHostSideSegments(isShortUpdate);

                    if (frame.SideSegments == null || frame.SideSegments.Count == 0)
                    {
                        frame.SideSegments = segments;
                        SideCutOutOpeningManager.NullifySidesIfHasSideCutOutOpening(_frameManager);
                        segments = feCalculator.GetFrameHostSideSegments(false);
                        SideCutOutOpeningManager.NullifySidesIfHasSideCutOutOpening(_frameManager);
                        frame.SideSegments = segments;
                    }

                    // Curtain walls without curtain lines get their sides set to zero before the
                    // current sides are updated.
                    wallFramingMngr.CurtainWallModel.SetWallSideToZeroIfNoCurtainLines(frame.SideSegments);

                    if (segments != null && segments.Count > 0)
                    {
                        // The stored sides are updated from the computed ones, then their
                        // extension is recalculated from the main frame before each side's beams
                        // are updated.
                        EndSegmentUpdaterUtils.UpdateCurrentFromNeeded(segments, frame.SideSegments, _doc);

                        //updating

                        var recalculateFrameEndsEnt = new RecalculateFrameEndsExtensionByMainFrame(wallFramingMngr);
                        recalculateFrameEndsEnt.RecalculateFrameExtensionByMainFrame(frame.SideSegments);

                        // Sides blocked by a side cut-out opening are cleared again, after the
                        // extension has been recalculated.
                        SideCutOutOpeningManager.NullifySidesIfHasSideCutOutOpening(wallFramingMngr);

                        frame.SideSegments.ForEach(x =>
                        {
                            UpdateSide(x, isFinalUpdateRound);
                        });
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Updates the beams of every side segment, then V-join parameters. The parameter step runs
        /// even when the side updates fail.
        /// </summary>
        public void UpdateSideSegmentsTopBottomJoin(TotalFrame totalWallFrame)
        {
            try
            {
                if (totalWallFrame.SideSegments != null && totalWallFrame.SideSegments.Count > 0)
                {
                    foreach (var item in totalWallFrame.SideSegments)
                    {
                        UpdateSide(item,true);
                    }
                }
            }
            catch
            {
            }

            UpdateVJoinParameters(totalWallFrame);
        }

        /// <summary>
        /// For each side segment sets V or F join parameters, then the plate shorten or lengthen
        /// value from the wall end.
        /// </summary>
        public void UpdateVJoinParameters(TotalFrame totalWallFrame)
        {
            try
            {
                if (totalWallFrame.SideSegments != null && totalWallFrame.SideSegments.Count > 0)
                {
                    var splitter = new PlateShortenFromFrameEnds(_frameManager);
                    foreach (var item in totalWallFrame.SideSegments)
                    {
                        UpdateVJoinParameters(item);

                        splitter.UpdatePlateShortenParameterOrLengthenFromWallEnd(item);
                    }
                }
            }
            catch
            {
            }
        }



        #region Top_Bottom_Profile_Handlers
        /// <summary>
        /// Callback handed to the plate updater factories. The first side segment serves start
        /// flanges and the second one end flanges. It records the side's first beam as the
        /// segment's join element and returns twice the side symbol offset, or 0 when the side has
        /// no beam, lost its beams to another element, or an exception occurs.
        /// </summary>
        public double SetFlangeForTop(bool startFlange, ProfileSegment topBottomSegment)
        {
            try
            {
                var frameEnd = _frame.SideSegments[0];
                if (!startFlange)
                {
                    frameEnd = _frame.SideSegments[1];
                }

                var searchedJoinElement = frameEnd.GetFirstFramingBeam(_doc);    
                if (searchedJoinElement != null)
                {
                    var isValidElement = false;
                    try
                    {
                        // Reading Category checks that the element is still usable; an exception
                        // leaves it invalid.
                        isValidElement = searchedJoinElement.Category != null;
                    }
                    catch
                    {
                    }

                    try
                    {
                        if(isValidElement)
                        {
                            try
                            {
                                // The element is set as join target when the segments touch or
                                // when the new detection mode is on.
                                if (IsSegmentsJoining(topBottomSegment, frameEnd) | FullTopBottomProfileUpdaterBase.IsNewWayOfDetectingLengthenParametersForSplitted)
                                {
                                    if (startFlange)
                                    {
                                        topBottomSegment.JoinsToOnStart = searchedJoinElement;
                                    }
                                    else
                                        topBottomSegment.JoinsToOnEnd = searchedJoinElement;
                                }
                            }
                            catch
                            {
                                
                            }
                        }
                    }
                    catch
                    {
                    }

                    var side = FrameSide.Left;
                    if (!startFlange)
                    {
                        side = FrameSide.Right;
                    }

                    // Example: a side symbol offset of 0.075 returns 0.15. A side whose beams were
                    // deleted by another element and which now has none returns 0.
                    if (!(!string.IsNullOrWhiteSpace(frameEnd.ThisElementUidDeletedThisFrameEndBeams) && !frameEnd.GetAllBeams(_doc).Any()))
                    {
                        return new FrameEndsCalculator(_frameManager).GetSideFamilySymbolOffset(side) * 2;
                    }
                    return 0;
                }
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// Segments join when any endpoint pair lies closer than 1 internal length unit. Example: a
        /// side start at (0, 0, 0) and a plate start at (0.5, 0, 0) join.
        /// </summary>
        private static bool IsSegmentsJoining(ProfileSegment topBottomSegment, EndFrameSegment frameEndSegment)
        {
            return (frameEndSegment.ProfileCurve.GetStartPoint().DistanceTo(
                    topBottomSegment.ProfileCurve.GetStartPoint()) < 1) ||
                (frameEndSegment.ProfileCurve.GetEndPoint().DistanceTo(
                    topBottomSegment.ProfileCurve.GetStartPoint()) < 1) ||
                (frameEndSegment.ProfileCurve.GetStartPoint().DistanceTo(
                    topBottomSegment.ProfileCurve.GetEndPoint()) < 1) ||
                (frameEndSegment.ProfileCurve.GetEndPoint().DistanceTo(
                    topBottomSegment.ProfileCurve.GetEndPoint()) < 1);
        }
        #endregion

        /// <summary>
        /// Updates the beams of one side segment through a new custom join framer. A null segment
        /// is skipped and exceptions are swallowed.
        /// </summary>
        private void UpdateSide(EndFrameSegment frameEnd, bool isFinalUpdateRound = true)
        {
            try
            {
                if (frameEnd != null)
                {
                    var customJoinFramer = new CustomJoinFramer(_frameManager);

                    customJoinFramer.UpdateSideProfileBeams(FrameHost, _doc, frameEnd, _frameManager.FrameHostLevel, _frame);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// V joins get half the wall angle and the top and bottom beam angle on each beam, plus the
        /// mitred flag; with no beams the parameters are set once with a null beam. F joins turn
        /// mitring off and set the start or end angle, with the direction reversed for the right
        /// side.
        /// </summary>
        private void UpdateVJoinParameters(EndFrameSegment sideSegment)
        {
            if (sideSegment.JoinType.IsVJoin())
            {
                try
                {
                    var angleBetweenNewAngleBetweenNewWalls = 0.0;

                    // Example: walls meeting at 90 degrees give 45.
                    angleBetweenNewAngleBetweenNewWalls = sideSegment.AngleBetweenConnectingWalls/2;


                    var newAngleBetweenNewWalls =
                        VJoinUpdaterUtils.GetAngleForTopBottomBeams(sideSegment);

                    var beams = sideSegment.GetAllBeams(_doc);
                    foreach (var beam in beams)
                    {
                        VJoinUpdaterUtils.SetVConnectionParameters(sideSegment, _frame, beam, newAngleBetweenNewWalls,
                            angleBetweenNewAngleBetweenNewWalls, _doc);
                        FramingParameterUtils.SetParameterValue(beam, "Mitered Top&Bottom Plates",
                            sideSegment.VJoinData.IsVJoinAndMittered());
                    }

                    if (!beams.Any())
                    {
                        VJoinUpdaterUtils.SetVConnectionParameters(sideSegment, _frame, null,
                            newAngleBetweenNewWalls,
                            angleBetweenNewAngleBetweenNewWalls, _doc);
                    }
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    if (WallJoinTypeUtils.IsFJoin(sideSegment.JoinType))
                    {
                        var beams = sideSegment.GetAllBeams(_doc);
                        foreach (var beam in beams)
                        {
                            FramingParameterUtils.SetParameterValue(beam, "Mitered Top&Bottom Plates", false);

                            if (sideSegment.Side == FrameSide.Left)
                            {
                                VJoinUpdaterUtils.SetVJoinAngleForTopBotomBeamsJoiningSide(_frame, beam,
                                    sideSegment.AngleBetweenConnectingWalls, _doc,
                                    _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                                    GLOBAL_PARAMETERS.V_JOIN_ANGLE_START, sideSegment);
                            }
                            else
                            {
                                VJoinUpdaterUtils.SetVJoinAngleForTopBotomBeamsJoiningSide(_frame, beam,
                                    sideSegment.AngleBetweenConnectingWalls, _doc,
                                    _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ().Negate(),
                                    GLOBAL_PARAMETERS.V_JOIN_ANGLE_END, sideSegment);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Computes insert curves for top and bottom plates from the needed profile models after
        /// applying offsets. Each list holds the left group in order, then the right group in
        /// reverse. A failure in one part leaves that list partly filled.
        /// </summary>
        public void CalculateTopBottomLinesWithOffset(out List<Curve> topCurvesWithOfffsets, out List<Curve> bottomCurvesWithOfffsets)
        {
            topCurvesWithOfffsets = new List<Curve>();
            bottomCurvesWithOfffsets = new List<Curve>();

            var masterRound = true;

            try
            {
                var topProfileUpdater = TopProfileUpdaterFactory.Create(_frameManager, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, false);
                topProfileUpdater.ApplyOffsets(_frameManager.NeededTopProfileModel, masterRound, _frameManager.Frame.IsTopRotateBySlope());

                foreach (var topSegment in _frameManager.NeededTopProfileModel.LeftSegmentGroup.Segments)
                {
                    var insertLineCalculator = new TopProfileInsertLineCalculator(_frameManager, 0);
                    var topInsertCurve = insertLineCalculator.GetTopInsertCurve(topSegment, PlateInsertLineType.FirstBeamBottom);
                    topCurvesWithOfffsets.Add(topInsertCurve);
                }

                var segmentsRight = _frameManager.NeededTopProfileModel.RightSegmentGroup.Segments.ToList();
                segmentsRight.Reverse();
                foreach (var topSegment in segmentsRight)
                {
                    var insertLineCalculator = new TopProfileInsertLineCalculator(_frameManager, 0);
                    var topInsertCurve = insertLineCalculator.GetTopInsertCurve(topSegment, PlateInsertLineType.FirstBeamBottom);
                    topCurvesWithOfffsets.Add(topInsertCurve);
                }
            }
            catch
            {
            }

            try
            {
                var bottomProfileUpdater = BottomProfileUpdaterFactory.Create(_frame, _frameManager, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, false);
                bottomProfileUpdater.ApplyOffsets(_frameManager.NeededBottomProfileModel, masterRound, _frame.IsBottomRotateBySlope());

                var insertLineCalculator = new BottomProfileInsertLineCalculator(_frameManager, 0);
                foreach (var bottomSegment in _frameManager.NeededBottomProfileModel.LeftSegmentGroup.Segments)
                {
                    var bottomInsertCurve = insertLineCalculator.GetBottomSegmentInsertCurve2(bottomSegment, PlateInsertLineType.FirstBeamBottom);
                    bottomCurvesWithOfffsets.Add(bottomInsertCurve);
                }

                var segmentsRight = _frameManager.NeededBottomProfileModel.RightSegmentGroup.Segments.ToList();
                segmentsRight.Reverse();
                foreach (var bottomSegment in segmentsRight)
                {
                    var bottomInsertCurve = insertLineCalculator.GetBottomSegmentInsertCurve2(bottomSegment, PlateInsertLineType.FirstBeamBottom);
                    bottomCurvesWithOfffsets.Add(bottomInsertCurve);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same as CalculateTopBottomLinesWithOffset except that a bottom segment with an uncut
        /// segment set to be placed uses the uncut segment's curve.
        /// </summary>
        public void CalculateTopBottomLinesWithOffsetV2(out List<Curve> topCurvesWithOfffsets, out List<Curve> bottomCurvesWithOfffsets)
        {
            topCurvesWithOfffsets = new List<Curve>();
            bottomCurvesWithOfffsets = new List<Curve>();

            var masterRound = true;

            try
            {
                var topProfileUpdater = TopProfileUpdaterFactory.Create(_frameManager, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, false);
                topProfileUpdater.ApplyOffsets(_frameManager.NeededTopProfileModel, masterRound, _frameManager.Frame.IsTopRotateBySlope());

                foreach (var topSegment in _frameManager.NeededTopProfileModel.LeftSegmentGroup.Segments)
                {
                    {
                        var insertLineCalculator = new TopProfileInsertLineCalculator(_frameManager, 0);
                        var topInsertCurve = insertLineCalculator.GetTopInsertCurve(topSegment, PlateInsertLineType.FirstBeamBottom);
                        topCurvesWithOfffsets.Add(topInsertCurve);
                    }
                }

                var segmentsRight = _frameManager.NeededTopProfileModel.RightSegmentGroup.Segments.ToList();
                segmentsRight.Reverse();
                foreach (var topSegment in segmentsRight)
                {
                    {
                        var insertLineCalculator = new TopProfileInsertLineCalculator(_frameManager, 0);
                        var topInsertCurve = insertLineCalculator.GetTopInsertCurve(topSegment, PlateInsertLineType.FirstBeamBottom);
                        topCurvesWithOfffsets.Add(topInsertCurve);
                    }
                }
            }
            catch
            {
            }

            try
            {
                var bottomProfileUpdater = BottomProfileUpdaterFactory.Create(_frame, _frameManager, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, false);
                bottomProfileUpdater.ApplyOffsets(_frameManager.NeededBottomProfileModel, masterRound, _frame.IsBottomRotateBySlope());

                var insertLineCalculator = new BottomProfileInsertLineCalculator(_frameManager, 0);
                foreach (var bottomSegment in _frameManager.NeededBottomProfileModel.LeftSegmentGroup.Segments)
                {
                    if (bottomSegment.UnCutSegment != null && bottomSegment.PlaceUncutSegment)
                    {
                        var bottomInsertCurve = insertLineCalculator.GetBottomSegmentInsertCurve2(bottomSegment.UnCutSegment, PlateInsertLineType.FirstBeamBottom);
                        bottomCurvesWithOfffsets.Add(bottomInsertCurve);
                    }
                    else
                    {
                        var bottomInsertCurve = insertLineCalculator.GetBottomSegmentInsertCurve2(bottomSegment, PlateInsertLineType.FirstBeamBottom);
                        bottomCurvesWithOfffsets.Add(bottomInsertCurve);
                    }

                }

                var segmentsRight = _frameManager.NeededBottomProfileModel.RightSegmentGroup.Segments.ToList();
                segmentsRight.Reverse();
                foreach (var bottomSegment in segmentsRight)
                {
                    if (bottomSegment.UnCutSegment != null && bottomSegment.PlaceUncutSegment)
                    {
                        var bottomInsertCurve = insertLineCalculator.GetBottomSegmentInsertCurve2(bottomSegment.UnCutSegment, PlateInsertLineType.FirstBeamBottom);
                        bottomCurvesWithOfffsets.Add(bottomInsertCurve);
                    }
                    else
                    {
                        var bottomInsertCurve = insertLineCalculator.GetBottomSegmentInsertCurve2(bottomSegment, PlateInsertLineType.FirstBeamBottom);
                        bottomCurvesWithOfffsets.Add(bottomInsertCurve);
                    }

                }
            }
            catch
            {
            }
        }



        #region Copy/Past-Update/Delete

        #region Copy/Past
        /// <summary>
        /// Runs a full update in its own transaction before a modify command, only when the tool
        /// setting asks for it. Returns the update result, where true means cancelled; without a
        /// frame it returns false.
        /// </summary>
        public bool UpdateBeforeModify()
        {
            var changed = false;

            if (_frame?.CommonWallFrameInfo.ToolsSettings.UpdateBeforeModify ?? false)
            {
                try
                {
                    GlobalTransaction.StartTransaction();
                    changed = Update(_frame);
                    GlobalTransaction.CommitTransactionWallPlus();
                    DocumentRefreshUtils.RefreshActiveView(Doc);
                }
                catch
                {
                }
            }

            return changed;
        }
        #endregion

        #region DELETE

        /// <summary>
        /// Deletes all members of the frame. The dialog opened here is hidden in finally even when
        /// deletion fails.
        /// </summary>
        public void DeleteFrame(TotalFrame totalWallFrame, bool startProgress = true)
        {
            try
            {
                if (startProgress)
                {
                    Progress.Show(Localization.GetString("messageDeletingFrame"));
                    Progress.ShowCancelButton();
                }
            }
            catch
            {
            }

            try
            {
                var frameDeleter = new FrameDeleter(_doc);
                frameDeleter.Delete(totalWallFrame);
                
            }
            catch
            {
                //shielded
            }
            finally
            {
                if (startProgress)
                {
                    Progress.Hide(true);
                }
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Commits pending changes, then updates vertical holes, horizontal details, stud and joist
        /// details and additional details. Each is gated by its settings or by the separate command
        /// flag. Returns true on cancel, otherwise false; failures in one stage do not stop the
        /// next.
        /// </summary>
        public bool UpdateDetails(bool isRunningFromSeparateAddDetailsCommand)
        {
            GlobalTransaction.CommitTransactionWallPlus();

            try
            {
                if (_frame.VerticalHoleManager?.VertHoleSettings != null && (_frame.VerticalHoleManager.VertHoleSettings.UpdateHolesPositions || isRunningFromSeparateAddDetailsCommand))
                {
                    Progress.SetComment(Localization.GetString("messageUpdatingVerticalHoles"));
                    // Each detail stage regenerates the document first, so it reads current beam
                    // geometry.
                    DocumentRefreshUtils.RegenerateDocument(_doc);

                    var holeManager = new VerticalHolesUpdater(_frameManager.DatumPlane, _frame, _frameManager.FrameHost, isRunningFromSeparateAddDetailsCommand);
                    holeManager.CreateUpdateHoles(_frameManager.FrameHost.Document, _frameManager.FrameHostProfile, this);
                }
            }
            catch
            {//ignored
            }

            if (Progress.IsShown && Progress.WasTerminatedByUser)
            {
                return true;
            }

            try
            {
                if (_frame.DetailsOnHorizontalManager?.VertHoleSettings != null && (_frame.DetailsOnHorizontalManager.VertHoleSettings.UpdateHolesPositions || isRunningFromSeparateAddDetailsCommand))
                {
                    Progress.SetComment(Localization.GetString("messageUpdatingDetailsOnHor"));
                    DocumentRefreshUtils.RegenerateDocument(_doc);

                    var detailsManager = new DetailsOnHorizontalUpdater(_frameManager.DatumPlane,
                        _frame,
                        _frameManager.FrameHost, isRunningFromSeparateAddDetailsCommand);
                    detailsManager.CreateUpdateHoles(_frameManager.FrameHost.Document, _frameManager.FrameHostProfile, this);
                }
            }
            catch
            {//ignored
            }

            if (Progress.IsShown && Progress.WasTerminatedByUser)
            {
                return true;
            }

            try
            {
                if (_frame.DetailsOnStudsJoistsManager?.VertHoleSettings != null && (_frame.DetailsOnStudsJoistsManager.VertHoleSettings.UpdateHolesPositions || isRunningFromSeparateAddDetailsCommand))
                {
                    Progress.SetComment(FramingLocalizationUtils.GetString("messageUpdatingDetailsOnStuds", ""));
                    DocumentRefreshUtils.RegenerateDocument(_doc);

                    var detailsManager = new DetailsOnStudsJoistsUpdater(_frameManager.DatumPlane, _frame, _frameManager.FrameHost, isRunningFromSeparateAddDetailsCommand);
                    detailsManager.CreateUpdateHoles(_frameManager.FrameHost.Document, _frameManager.FrameHostProfile, this);
                }
            }
            catch
            {//ignored
            }

            try
            {
                // Additional details run when settings exist or when called from the separate
                // command; only the first additional tab is used.
                if (_frame.AdditionalDetailsManager?.Settings != null || isRunningFromSeparateAddDetailsCommand)
                {
                    Progress.SetComment(FramingLocalizationUtils.GetString("messageUpdatingDetailsOnStuds", ""));
                    var additionalDetailCreator = new AdditionalDetailsCreator(_frameManager, _frame.AdditionalDetailsManager.Settings.AdditionalTabs.FirstOrDefault());
                    additionalDetailCreator.Create(_frame.AdditionalDetailsManager);
                }
            }
            catch
            {
            }

            if (Progress.IsShown && Progress.WasTerminatedByUser)
            {
                return true;
            }

            return false;
        }
    }
}
