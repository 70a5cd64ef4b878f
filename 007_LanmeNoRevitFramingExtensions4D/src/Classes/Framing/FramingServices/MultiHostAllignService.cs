/*
 * Command entry points that move studs, vertical siding, cripples and noggings of a framed host so
 * they line up with a picked stud, element or planar face, plus one command that starts a
 * maximum-spacing calculation. The stud and nogging commands share one pattern: prompt for the
 * reference to align to, prompt for the member to move and resolve its WallAndFrames, reject a
 * host whose first frame has no main layer, check that the two geometries are parallel, then hand
 * the work to FramingUpdater or shift an array offset and regenerate the frame. The nogging
 * commands take a distance between midpoints or face lines, reduce it modulo the array spacing and
 * add it to the array offset. GLOBAL_SETTINGS.UseShortUpdateWerePossible decides whether a full
 * frame update follows, and most commands turn any exception into Failed and an explicit rejection
 * into Cancelled.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Actions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using System;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Allign;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Align;
using AdditionalElement = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Stateless holder of the alignment commands; it has no fields, so every call reads its input
    /// from user picks and from the frame data returned by the selection managers.
    /// </summary>
    public static class MultiHostAllignService
    {
        /// <summary>
        /// Aligns the studs of the picked stud's frame through
        /// FramingUpdater.UpdateStudAlignmentBySelectedStud. If the pick yields no stud, no frame
        /// data or an empty frame list, none of the branches run and the method still returns
        /// Succeeded.
        /// </summary>
        public static Autodesk.Revit.UI.Result AllignStudsBySelectedStud(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Succeeded;
            try
            {
                WallAndFrames wallData;
                // One prompt returns both the stud instance and, through the out parameter, the
                // host and frames it belongs to; only the first frame is used below.
                Autodesk.Revit.DB.FamilyInstance stud = StudSelectionManager.GetSingleStud(uiDoc, out wallData);

                // The selection is cleared right after the pick, whether or not a stud came back.
                SelectionUtils.ClearSelection(uiDoc);
                if (stud != null)
                {
                    if (wallData != null)
                    {
                        if (wallData.Frames != null)
                        {
                            if (wallData.Frames.Count > 0)
                            {
                                // A frame without a main layer is taken as a host whose structure
                                // no longer matches the stored frame; the host is reported through
                                // FrameHostStructureChanged and the command stops as Cancelled
                                // before any updater is built.
                                if (wallData.Frames[0].LayerInfo.MainLayer == null)
                                {
                                    FrameActionUtils.FrameHostStructureChanged(wallData.FrameHost);
                                    return Result.Cancelled;
                                }
                                // Only the stud's UniqueId is handed to the updater, so the
                                // updater resolves the stud itself from this string.
                                string externalStudUniqueId = stud.UniqueId;
                                FramingUpdater framingUpdater = new FramingUpdater(wallData.FrameHost, wallData.Frames[0]);
                                // A true return from the alignment call is treated as a stop and
                                // becomes Cancelled; the third argument is passed as null.
                                if (framingUpdater.UpdateStudAlignmentBySelectedStud(uiDoc.Document, wallData, null, externalStudUniqueId)) return Autodesk.Revit.UI.Result.Cancelled;
                                // With short updates turned off, a full regeneration of the first
                                // frame follows the alignment; its true return is likewise mapped
                                // to Cancelled.
                                if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                                {
                                    if (FramingUpdater.GetUpdaterForFrame(wallData.FrameHost, wallData.Frames[0]).UpdateFrame(wallData.Frames[0], true))
                                    {
                                        return Autodesk.Revit.UI.Result.Cancelled;
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
                // Any exception from picking, geometry or updating ends here, and the command
                // reports Failed instead of letting it reach Revit.
                result = Autodesk.Revit.UI.Result.Failed;
            }
            return result;
        }
        /// <summary>
        /// Aligns the studs of a frame to an outside element: the element to align to is picked
        /// first, then the stud whose frame is changed, and after alignment parameters are copied
        /// from the outside element onto the frame.
        /// </summary>
        public static Autodesk.Revit.UI.Result AllignStudsByExternalStud(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Succeeded;
            try
            {
                
                SelectionUtils.ClearSelection(uiDoc);
                    // The reference element is chosen before the stud; if this pick returns null
                    // the stud prompt never appears and the method returns Succeeded.
                    Autodesk.Revit.DB.Element externalStud = PromptToSelectStudForAlign(uiDoc);
                if (externalStud != null)
                {
                    WallAndFrames wallData;
                    // The second prompt uses the localized text "messageSelectStudAllign", so the
                    // user can tell it apart from the first pick.
                    Autodesk.Revit.DB.FamilyInstance stud = StudSelectionManager.GetSingleStud(uiDoc, out wallData, Ac.Mui.Localization.GetString("messageSelectStudAllign"));

                    SelectionUtils.ClearSelection(uiDoc);
                    if (stud != null)
                    {
                        if (wallData != null)
                        {
                            if (wallData.Frames != null)
                            {
                                if (wallData.Frames.Count > 0)
                                {
                                    if (wallData.Frames[0].LayerInfo.MainLayer == null)
                                    {
                                        FrameActionUtils.FrameHostStructureChanged(wallData.FrameHost);
                                        return Result.Cancelled;
                                    }

                                    // The host type is stored in GLOBAL_STATE before the
                                    // FramingUpdater is constructed, so the updater is created
                                    // after this state is set.
                                    GLOBAL_STATE.SetFrameHostType(wallData);
                                    FramingUpdater framingUpdater = new FramingUpdater(wallData.FrameHost, wallData.Frames[0]);
                                    // The outside element is passed as an Element, not a
                                    // FamilyInstance, because PromptToSelectStudForAlign also
                                    // accepts elements that are not family instances.
                                    if (framingUpdater.UpdateStudAllignementByExternalStud(uiDoc.Document, wallData, null, externalStud))
                                    {
                                        return Autodesk.Revit.UI.Result.Cancelled;
                                    }

                                    if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                                    {
                                        if (FramingUpdater.GetUpdaterForFrame(wallData.FrameHost, wallData.Frames[0]).UpdateFrame(wallData.Frames[0], true))
                                        {
                                            return Autodesk.Revit.UI.Result.Cancelled;
                                        }
                                    }

                                    // Parameter copying runs only after the alignment and, if
                                    // required, the full update have finished without a Cancelled
                                    // return.
                                    CopyParametersFromAlignedFrame copyParameters = new CopyParametersFromAlignedFrame();
                                    copyParameters.FrameAlignedWithExternalElement(wallData.Frames[0], externalStud, uiDoc.Document);
                                }

                            }
                        }
                    }
                }
            }
            catch
            {
                result = Autodesk.Revit.UI.Result.Failed;
            }
            return result;
        }

        /// <summary>
        /// Builds the filter for the element to align to and prompts for it: an element is accepted
        /// if it is in the Structural Columns or Columns category, or if it passes
        /// LocationLineSelectionFilter with OnlyFamilyInstance set to false.
        /// </summary>
        private static Autodesk.Revit.DB.Element PromptToSelectStudForAlign(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            var filter = new LanmeNo.ElementUtils.SelectionFilter.LogicalOrSelectionFilter(
                new LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter(new BuiltInCategory[] { BuiltInCategory.OST_StructuralColumns, BuiltInCategory.OST_Columns }),
                new LocationLineSelectionFilter { OnlyFamilyInstance = false });
            return SelectionUtils.PromptUserToSelectInModel(uiDoc, Autodesk.Revit.UI.Selection.ObjectType.Element, filter, FramingLocalizationUtils.GetString("messageSelectAnyToAllign"), true);
        }

        /// <summary>
        /// Aligns studs so that a picked face of a framing stud lines up with a picked planar face:
        /// first the target face, then a face on the stud, then a parallel check, then
        /// FramingUpdater.AlignStudsBySelectedStudFaceAndExternalFace with a line built on the
        /// target face.
        /// </summary>
        public static Autodesk.Revit.UI.Result AllignStudsByExternalFaceAndStudFace(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Succeeded;
            try
            {
                // Returns null when no planar face is picked, and then nothing else is prompted.
                var faceToAlignTo = GetFaceToAlignTo(uiDoc);
                if (faceToAlignTo != null)
                {
                    WallAndFrames wallData;
                    // The stud face prompt only accepts faces that pass both the stud-by-face
                    // filter and the planar face filter it wraps.
                    StudByFaceSelectionFilter studSelectionFilter = new StudByFaceSelectionFilter(new LanmeNo.ElementUtils.SelectionFilter.PlanarFaceSelectionFilter(uiDoc.Document));
                    Autodesk.Revit.DB.Reference refStud = SelectionUtils.PromptUserToSelectInModelReference(uiDoc, Autodesk.Revit.UI.Selection.ObjectType.Face, studSelectionFilter, FramingLocalizationUtils.GetString("messageSelectFrameElementFace"));
                    if (refStud != null)
                    {
                        // The element behind the face reference is cast with "as", so an element
                        // that is not a FamilyInstance gives null here.
                        Autodesk.Revit.DB.FamilyInstance externalStud = uiDoc.Document.GetElement(refStud) as Autodesk.Revit.DB.FamilyInstance;

                        FaceAndTransfom faceFromRefStud = FaceUtils.GetFaceFromReference(refStud, uiDoc.Document);
                        // The stud face normal and the target face normal must be parallel in
                        // either sense; for example normals (1,0,0) and (-1,0,0) pass, while
                        // (1,0,0) and (0,1,0) show the message and cancel.
                        if (!VectorUtils.IsVectorsEqualAnySide(faceFromRefStud.GetNormal(), faceToAlignTo.GetNormal()))
                        {
                            MessageBoxUtilities.ShowMessage1(FramingLocalizationUtils.GetString("globalMessageSelectedElementsAreNotParallel"));
                            return Autodesk.Revit.UI.Result.Cancelled;
                        }

                        // The frame data is resolved from the picked stud itself, not from a
                        // second prompt.
                        wallData = ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(externalStud);
                        SelectionUtils.ClearSelection(uiDoc);
                        if (externalStud != null)
                        {
                            if (wallData != null)
                            {
                                if (wallData.Frames != null)
                                {
                                    if (wallData.Frames.Count > 0)
                                    {
                                        if (wallData.Frames[0].LayerInfo.MainLayer == null)
                                        {
                                            FrameActionUtils.FrameHostStructureChanged(wallData.FrameHost);
                                            return Result.Cancelled;
                                        }
                                        GLOBAL_STATE.SetFrameHostType(wallData);

                                        // line which will select the right stud to align selected frame to
                                        var stateVectorBottomToTop = wallData.Frames[0].CommonWallFrameInfo.FrameV.LeftToRight;

                                        // The alignment line starts at the target face origin and
                                        // runs 10 units along the face's X vector, so it lies in
                                        // the target face.
                                        Autodesk.Revit.DB.Line lineOfAllign = LineUtils.NewLineBound(faceToAlignTo.GetOrigin(),
                                             faceToAlignTo.GetOrigin() + (faceToAlignTo.GetXVector() * 10));


                                        // The variable named stateVectorBottomToTop holds the
                                        // frame's LeftToRight vector, so both copies here start as
                                        // LeftToRight.
                                        XYZ vectorToPickStudOnLeftRightToAlignTo = stateVectorBottomToTop;
                                        XYZ vectorToPickStudOnLeftRightToAlignTo2 = stateVectorBottomToTop;

                                        // The vector from the picked stud face origin to the start
                                        // of the stud's location curve is tested against
                                        // LeftToRight; if it does not point that way, the copy is
                                        // negated, so the result points from the picked face
                                        // toward the stud's location line along the frame's
                                        // left-right axis.
                                        if (!VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(faceFromRefStud.GetOrigin(), LocationUtils.GetLocationCurvesStartPoint(externalStud)),
                                            vectorToPickStudOnLeftRightToAlignTo2, 0))
                                        {
                                            vectorToPickStudOnLeftRightToAlignTo2 = vectorToPickStudOnLeftRightToAlignTo.Negate();
                                        }
                                        

                                        // The chosen side vector is handed to the updater, which
                                        // uses it with the alignment line to pick the stud on that
                                        // side.
                                        XYZ vectorToPickStudOnLeftRightToAlignTo3 = vectorToPickStudOnLeftRightToAlignTo2;

                                        FramingUpdater framingUpdater = new FramingUpdater(wallData.FrameHost, wallData.Frames[0]);
                                        // A true return from the face alignment is treated as a
                                        // stop and becomes Cancelled; unlike the stud-to-stud
                                        // commands, no full frame update follows here.
                                        if (framingUpdater.AlignStudsBySelectedStudFaceAndExternalFace(uiDoc.Document, wallData, 
                                            null, lineOfAllign
                                            , vectorToPickStudOnLeftRightToAlignTo3
                                            )) return Autodesk.Revit.UI.Result.Cancelled;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                result = Autodesk.Revit.UI.Result.Failed;
            }
            return result;
        }

        /// <summary>
        /// Prompts for one planar face with the localized "globalMessageSelectFaceToAllignTo" text;
        /// the face to align to is always picked first by the commands that call this.
        /// </summary>
        private static LanmeNo.Geometry.FaceAndTransfom GetFaceToAlignTo(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            return LanmeNo.ElementUtils.SelectionUtils.PromptToSelectPlanarFace(uiDoc, FramingLocalizationUtils.GetString("globalMessageSelectFaceToAllignTo"));
        }

        /// <summary>
        /// Aligns studs between two picked faces: the first planar face fixes the direction, the
        /// second face must belong to a location-line element facing that direction, and the studs
        /// of the picked stud's frame are realigned between two vertical lines built on those
        /// faces.
        /// </summary>
        public static Autodesk.Revit.UI.Result AllignStudsByTwoFaces(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Succeeded;
            try
            {
                SelectionUtils.ClearSelection(uiDoc);
                // The same planar face filter turns both face references into FaceAndTransfom
                // values, so both faces are read the same way.
                var pFaceSelector = new LanmeNo.ElementUtils.SelectionFilter.PlanarFaceSelectionFilter(uiDoc.Document);
                var reference = SelectionUtils.PromptUserToSelectInModelReference(uiDoc, Autodesk.Revit.UI.Selection.ObjectType.Face, pFaceSelector, FramingLocalizationUtils.GetString("globalMessageSelectFace"));
                var faceOne = pFaceSelector.GetFaceFromReference(reference);
                if (faceOne != null)
                {

                    // The second face filter is built from the first face's normal, so the second
                    // pick is limited to faces with that direction.
                    Autodesk.Revit.DB.Reference refFaceTwo = SelectionUtils.PromptUserToSelectInModelReference(uiDoc, Autodesk.Revit.UI.Selection.ObjectType.Face, new LocationLineBasedElementFaceByDirection(uiDoc.Document, faceOne.GetNormal()), FramingLocalizationUtils.GetString("globalMessageSelectFace"));
                    if (refFaceTwo != null)
                    {
                        LanmeNo.Geometry.FaceAndTransfom faceTwo = pFaceSelector.GetFaceFromReference(refFaceTwo);
                        WallAndFrames wallData;
                        Autodesk.Revit.DB.FamilyInstance stud = StudSelectionManager.GetSingleStud(uiDoc, out wallData);
                        if (stud != null)
                        {
                            if (wallData != null)
                            {
                                // The first frame of the picked stud's host is the one aligned,
                                // and its LeftToRight and BottomToTop vectors are used for every
                                // check and line below.
                                TotalFrame frame = wallData.Frames[0];
                                // The first face's normal must run along the frame's LeftToRight
                                // axis in either sense, meaning the faces stand across the wall
                                // length like stud faces.
                                if (!VectorUtils.IsVectorsEqualAnySide(faceOne.GetNormal(), frame.CommonWallFrameInfo.FrameV.LeftToRight))
                                {
                                    MessageBoxUtilities.ShowMessage1(FramingLocalizationUtils.GetString("globalMessageSelectedElementsAreNotParallel"));
                                    return Autodesk.Revit.UI.Result.Cancelled;
                                }

                                FramingUpdater framingUpdater = new FramingUpdater(wallData.FrameHost, frame);
                                // The frame manager supplies the stud symbol whose B value sets
                                // the half-width offset of both lines.
                                WallFramingManager wallFramingManager = WallFramingManager.GetFrameManager(wallData.FrameHost, frame);

                                // Each face becomes a vertical line from its origin running 10
                                // units along the frame's BottomToTop vector.
                                Autodesk.Revit.DB.Line lineOne = LineUtils.NewLineBound(faceOne.GetOrigin(),
                                    faceOne.GetOrigin() + (frame.CommonWallFrameInfo.FrameV.BottomToTop * 10));

                                Autodesk.Revit.DB.Line lineTwo = LineUtils.NewLineBound(faceTwo.GetOrigin(),
                                    faceTwo.GetOrigin() + (frame.CommonWallFrameInfo.FrameV.BottomToTop * 10));

                                // If the vector from the first line's midpoint to the second
                                // line's midpoint does not point along LeftToRight, the lines are
                                // swapped, so lineOne is afterwards the left one and lineTwo the
                                // right one.
                                if (!VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(CurveUtils.GetMiddlePointOfCurve(lineOne), CurveUtils.GetMiddlePointOfCurve(lineTwo)),
                                    frame.CommonWallFrameInfo.FrameV.LeftToRight, 0))
                                {
                                    // Swapping rather than rebuilding keeps both lines unchanged
                                    // and only exchanges which variable holds which.
                                    SwapUtills.Swap(ref lineOne, ref lineTwo);
                                }

                                // The left line moves right by half the stud's B value; with B =
                                // 0.15 it moves 0.075 toward the right line.
                                lineOne = lineOne.CreateTransformed(
                                Autodesk.Revit.DB.Transform.CreateTranslation(frame.CommonWallFrameInfo.FrameV.LeftToRight * (wallFramingManager.FramingSymbols.VerticalStudSymbol.B / 2))) as Autodesk.Revit.DB.Line;

                                // The right line moves left by the same half width, so both lines
                                // end up half a stud width inside the two faces; with faces 2.0
                                // apart and B = 0.15 the lines are 1.85 apart.
                                lineTwo = lineTwo.CreateTransformed(
                                Autodesk.Revit.DB.Transform.CreateTranslation(frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate() * (wallFramingManager.FramingSymbols.VerticalStudSymbol.B / 2))) as Autodesk.Revit.DB.Line;


                                // Only the frame is passed here, not the whole WallAndFrames,
                                // together with the manager and the two shifted lines; a true
                                // return becomes Cancelled.
                                if (framingUpdater.UpdateStudAlignmentByTwoExternalStuds(uiDoc.Document, frame, null, wallFramingManager, lineOne, lineTwo)) return Autodesk.Revit.UI.Result.Cancelled;

                            }
                        }
                    }
                }
            }
            catch
            {
                result = Autodesk.Revit.UI.Result.Failed;
            }
            return result;
        }

        /// <summary>
        /// Aligns a frame's studs using two outside elements picked one after the other, then a
        /// stud of the frame to change; after the alignment only the first outside element is used
        /// to copy parameters.
        /// </summary>
        public static Autodesk.Revit.UI.Result AllignStudsByTwoExternalStuds(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Succeeded;
            try
            {
                SelectionUtils.ClearSelection(uiDoc);
                Autodesk.Revit.DB.Element externalStudOne = null;
                // Both outside elements use the same column-or-location-line filter as the
                // single-element command.
                Autodesk.Revit.DB.Element externalStud = PromptToSelectStudForAlign(uiDoc);
                if (externalStud != null)
                {
                    // The second outside element is requested only when the first pick succeeded,
                    // so cancelling the first prompt skips the second.
                    externalStudOne = PromptToSelectStudForAlign(uiDoc);
                }
                SelectionUtils.ClearSelection(uiDoc);
                // Both outside elements must be present; if either pick returned null the command
                // ends with Succeeded and nothing changed.
                if (externalStud != null && externalStudOne != null)
                {
                    SelectionUtils.ClearSelection(uiDoc);
                    WallAndFrames wallData;
                    // The stud prompt comes last and decides which host and frame are changed.
                    Autodesk.Revit.DB.FamilyInstance stud = StudSelectionManager.GetSingleStud(uiDoc, out wallData, Ac.Mui.Localization.GetString("messageSelectStudAllign"));
                    if (stud != null)
                    {
                        if (wallData != null)
                        {
                            if (wallData.Frames != null)
                            {
                                if (wallData.Frames.Count > 0)
                                {
                                    if (wallData.Frames[0].LayerInfo.MainLayer == null)
                                    {
                                        FrameActionUtils.FrameHostStructureChanged(wallData.FrameHost);
                                        return Result.Cancelled;
                                    }
                                    GLOBAL_STATE.SetFrameHostType(wallData);
                                    FramingUpdater framingUpdater = new FramingUpdater(wallData.FrameHost, wallData.Frames[0]);
                                    if (framingUpdater.UpdateStudAllignementByTwoExternalStud(uiDoc.Document, wallData, 
                                        null, externalStud, externalStudOne))
                                    {
                                        return Autodesk.Revit.UI.Result.Cancelled;
                                    }

                                    if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                                    {
                                        if (FramingUpdater.GetUpdaterForFrame(wallData.FrameHost, wallData.Frames[0]).UpdateFrame(wallData.Frames[0], true))
                                        {
                                            return Autodesk.Revit.UI.Result.Cancelled;
                                        }
                                    }

                                    CopyParametersFromAlignedFrame copyParameters = new CopyParametersFromAlignedFrame();
                                    // Parameters are copied from the first picked outside element
                                    // only; the second one only takes part in the alignment call.
                                    copyParameters.FrameAlignedWithExternalElement(wallData.Frames[0], externalStud, uiDoc.Document);
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
                result = Autodesk.Revit.UI.Result.Failed;
            }
            return result;
        }

        /// <summary>
        /// Aligns vertical siding of one frame to vertical siding of another parallel frame; it
        /// returns Succeeded only when the aligner reports a change, and Cancelled for every other
        /// path including exceptions, which are swallowed.
        /// </summary>
        public static Autodesk.Revit.UI.Result AllignVerticalSiding(UIDocument uiDoc)
        {
            try
            {
                SelectionUtils.ClearSelection(uiDoc);
                // The first pick is the siding to align with; its first host entry, first stud
                // list and frame are used below.
                var allignToFrameHostAndStudsWithFrame = WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc, new OnlyVerticalSidingSelectionFilter(), "Select Vertical Siding to Align with");
                if (allignToFrameHostAndStudsWithFrame != null)
                {
                    // The second filter accepts an element only if it is vertical siding of a
                    // frame and does not exist in the frame of the first pick, so the siding to
                    // move comes from a different frame.
                    var allignedTFrameHostAndStudWithFrame = WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc, new OnlyVerticalSidingSelectionFilter((fr, el) =>
                    {
                        return OnlyVerticalSidingSelectionFilter.ExistInFrame.Invoke(fr, el)
                        && !OnlyVerticalSidingSelectionFilter.ExistInFrame.Invoke(allignToFrameHostAndStudsWithFrame[0].StudsInFrames[0].Item2, el);
                    }), "Select Vertical Siding to Align");
                    if (allignedTFrameHostAndStudWithFrame != null)
                    {
                        // The two hosts' LeftToRight vectors must be parallel; otherwise an error
                        // message is shown and the method falls through to Cancelled.
                        if (VectorUtils.IsParallel(allignToFrameHostAndStudsWithFrame[0].FrameHost.Fv.LeftToRight, allignedTFrameHostAndStudWithFrame[0].FrameHost.Fv.LeftToRight))
                        {
                            // The aligner gets the first stud and its frame from each pick: the
                            // reference pair first, then the pair to move.
                            VerticalSidingAllignerBetweenTwoFrames verticalSidingAllignerBetweenTwoFrames = new VerticalSidingAllignerBetweenTwoFrames(
                                allignToFrameHostAndStudsWithFrame[0].StudsInFrames[0].Item1[0],
                                allignToFrameHostAndStudsWithFrame[0].StudsInFrames[0].Item2,
                                allignedTFrameHostAndStudWithFrame[0].StudsInFrames[0].Item1[0],
                                allignedTFrameHostAndStudWithFrame[0].StudsInFrames[0].Item2
                                );

                            // Only when Allign returns true is the moved frame regenerated, so a
                            // false return leaves the model without an update call.
                            if (verticalSidingAllignerBetweenTwoFrames.Allign())
                            {
                                // The full update targets the frame of the second pick, the one
                                // whose siding was moved.
                                FramingUpdater.GetUpdaterForFrame(allignedTFrameHostAndStudWithFrame[0].FrameHost, allignedTFrameHostAndStudWithFrame[0].StudsInFrames[0].Item2)
                                    .UpdateFrame(allignedTFrameHostAndStudWithFrame[0].StudsInFrames[0].Item2, true);

                                return Autodesk.Revit.UI.Result.Succeeded;
                            }
                        }
                        else
                        {
                            MessageBoxUtilities.ShowMessage1("Frames are not parallel!", System.Windows.Forms.MessageBoxIcon.Error);
                        }
                    }
                }
            }
            catch
            {

            }
            // Reached after a cancelled pick, non-parallel frames, a false Allign or any
            // exception.
            return Autodesk.Revit.UI.Result.Cancelled;
        }

        /// <summary>
        /// Turns automatic alignment of cripples with studs on or off for the picked stud's frame;
        /// true selects alignment with studs, false selects alignment with the nearest left stud.
        /// </summary>
        public static Autodesk.Revit.UI.Result AllignCripples(UIDocument uiDoc, bool allign)
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Succeeded;
            try
            {

                WallAndFrames wallData;
                Autodesk.Revit.DB.FamilyInstance stud = StudSelectionManager.GetSingleStud(uiDoc, out wallData);

                SelectionUtils.ClearSelection(uiDoc);
                if (stud != null)
                {
                    if (wallData != null)
                    {
                        if (wallData.Frames != null)
                        {
                            if (wallData.Frames.Count > 0)
                            {
                                if (wallData.Frames[0].LayerInfo.MainLayer == null)
                                {
                                    FrameActionUtils.FrameHostStructureChanged(wallData.FrameHost);
                                    return Result.Cancelled;
                                }
                                // The flags are written only if FrameAllignUtils allows the
                                // requested mode for this frame; otherwise the frame is left
                                // unchanged and Succeeded is returned.
                                if (FrameAllignUtils.IsAlignByCripplesAllowed(allign, wallData.Frames[0]))
                                {
                                    // The two settings are always set to opposite values, so
                                    // exactly one cripple alignment mode is active after this
                                    // call.
                                    wallData.Frames[0].CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds = allign;
                                    wallData.Frames[0].CommonWallFrameInfo.ToolsSettings.AutoAllignCriplesWithNearestLeftStud = !allign;
                                    FramingUpdater framingUpdater = new FramingUpdater(wallData.FrameHost, wallData.Frames[0]);
                                    // This update is called without the second argument used by
                                    // the other commands and its return value is not checked.
                                    framingUpdater.UpdateFrame(wallData.Frames[0]);

                                    // Cancellation is read from the shared progress bar: only when
                                    // it is shown and the user stopped it does the command report
                                    // Cancelled.
                                    if (LanmeNo.ProgressBar.Progress.IsShown && LanmeNo.ProgressBar.Progress.WasTerminatedByUser)
                                    {
                                        return Autodesk.Revit.UI.Result.Cancelled;
                                    }
                                }

                            }

                        }
                    }
                }
            }
            catch
            {
                result = Autodesk.Revit.UI.Result.Failed;
            }
            return result;
        }

        /// <summary>
        /// Aligns a nogging array, or a horizontal additional element group, so that the picked
        /// nogging lines up with a picked location-line element: first the target, then the
        /// nogging, then a direction check, then an offset shift on the array or group.
        /// </summary>
        public static Autodesk.Revit.UI.Result AllignNoggings(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Succeeded;
            try
            {
                SelectionUtils.ClearSelection(uiDoc);
                // Any element passing LocationLineSelectionFilter can be picked, but the "as" cast
                // turns an element that is not a FamilyInstance into null and the command then
                // ends with Succeeded.
                Autodesk.Revit.DB.FamilyInstance noggingToAllignTo = SelectionUtils.PromptUserToSelectInModel(uiDoc,
                    Autodesk.Revit.UI.Selection.ObjectType.Element,
                    new LocationLineSelectionFilter(), 
                    FramingLocalizationUtils.GetString("messageSelectAnyToAllign"), true)
                    as Autodesk.Revit.DB.FamilyInstance;

                if (noggingToAllignTo != null)
                {
                    
                    // The nogging prompt accepts either a stud that belongs to a horizontal
                    // additional element or an ordinary nogging; GetNoggingToAlignSelectionFilter
                    // builds the same combination.
                    StudInAdditionalSelectionFilter studInAdditional = 
                        new StudInAdditionalSelectionFilter(new StudSelectionFilter(),
                        true,AdditionalElement.AdditionalElementType.Horizontal, false); 

                    OnlyNoggingsSelectionFilter onlyNogginsSelectionFilter =
                        new OnlyNoggingsSelectionFilter();

                    var logicalOr =
                        new LanmeNo.ElementUtils.SelectionFilter.LogicalOrSelectionFilter(
                            studInAdditional, onlyNogginsSelectionFilter);

                    // The out parameter receives the picked nogging and the return value holds its
                    // host and frames.
                    WallAndFrames wallData = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, out FamilyInstance noggingToAllign,
                        FramingLocalizationUtils.GetString("messageSelectNoggingForAllign"), logicalOr);

                    if (noggingToAllign != null)
                    {
                        if (wallData != null)
                        {
                            if (wallData.Frames != null)
                            {
                                if (wallData.Frames.Count > 0)
                                {
                                    TotalFrame destFrame = wallData.Frames[0];

                                    if (destFrame.LayerInfo.MainLayer == null)
                                    {
                                        FrameActionUtils.FrameHostStructureChanged(wallData.FrameHost);
                                        return Result.Cancelled;
                                    }

                                    // The target's location curve direction decides whether it can
                                    // be used as a nogging line.
                                    var noggingToAllignToDirection =
                                        LocationUtils.GetVectorOfElementLocationCurve(noggingToAllignTo);
                                    // The target must run along the frame's normal or its
                                    // LeftToRight axis, in either sense; a target along
                                    // BottomToTop, for example, is rejected with a message and
                                    // Cancelled.
                                    if (!VectorUtils.IsVectorsEqualAnySide(noggingToAllignToDirection, destFrame.CommonWallFrameInfo.FrameV.Normal) &&
                                         !VectorUtils.IsVectorsEqualAnySide(noggingToAllignToDirection, destFrame.CommonWallFrameInfo.FrameV.LeftToRight))
                                    {
                                        MessageBoxUtilities.ShowMessage1(FramingLocalizationUtils.GetString("globalMessageFramesAreNotParallel"));
                                        return Result.Cancelled;
                                    }


                                    // A noggings manager found for the picked nogging means it
                                    // belongs to a regular nogging array, which is shifted through
                                    // the array's offset.
                                    var noggingsManager = NoggingsManagerUtils.GetNoggingManagerByBeam(destFrame, noggingToAllign);
                                    if (noggingsManager != null)
                                    {
                                        
                                        // The target's location curve is passed so its midpoint
                                        // can be compared with the picked nogging's midpoint.
                                        AllignNoggings(uiDoc, noggingsManager, noggingToAllign, destFrame, 
                                            wallData.FrameHost, LocationUtils.GetLocationCurveCurve(noggingToAllignTo));
                                    }
                                    else
                                    {
                                        // Without a manager the nogging is looked up among the
                                        // frame's additional elements by UniqueId; only
                                        // AdditionalElementCreateData results go further.
                                        var additionalElementData = destFrame.FindAdditionalElementByStud(noggingToAllign.UniqueId, out _);
                                        if (additionalElementData is AdditionalElementCreateData)
                                        {
                                            //check for additional element
                                            AdditionalElementCreateData dataTofind = additionalElementData as AdditionalElementCreateData;
                                            // The horizontal group's main element carries the
                                            // Array1 settings that AlignHorAdditional shifts.
                                            var mainElement = 
                                                AdditionalHorizontalGroupUpdater.GetMainGroupElementAdditionHorizontal(
                                                    dataTofind,
                                                    destFrame);
                                            if (mainElement != null)
                                            {
                                                // Both location curves are passed so the same
                                                // midpoint distance as for regular noggings can be
                                                // taken.
                                                AlignHorAdditional(mainElement, destFrame, wallData.FrameHost, 
                                                    LocationUtils.GetLocationCurveCurve(noggingToAllign), 
                                                    LocationUtils.GetLocationCurveCurve(noggingToAllignTo)
                                                    );
                                            }
                                        }
                                    }

                                    // A user stop on the shared progress bar during the update
                                    // turns the result into Cancelled.
                                    if (LanmeNo.ProgressBar.Progress.IsShown && LanmeNo.ProgressBar.Progress.WasTerminatedByUser)
                                    {
                                        return Autodesk.Revit.UI.Result.Cancelled;
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
                result = Autodesk.Revit.UI.Result.Failed;
            }
            return result;
        }

        /// <summary>
        /// Aligns a nogging to a picked planar face: the face is intersected with the frame's plane
        /// to get a line, and that line is used as the target for the array or additional group
        /// shift.
        /// </summary>
        public static Autodesk.Revit.UI.Result AlignNoggingsWithFace(Autodesk.Revit.UI.UIDocument uiDoc)
        {

            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Succeeded;
            try
            {
                var faceToAlignTo = GetFaceToAlignTo(uiDoc);
                if (faceToAlignTo != null)
                {
                    // The nogging prompt uses the same combined filter as
                    // GetNoggingToAlignSelectionFilter returns.
                    var wallData = GetNoggingToAligntAndItsFrame(uiDoc, out FamilyInstance noggingToAllign);
                    if (noggingToAllign != null)
                    {
                        if (wallData != null)
                        {


                            if (wallData.Frames != null)
                            {
                                if (wallData.Frames.Count > 0)
                                {

                                    TotalFrame destFrame = wallData.Frames[0];
                                    if (destFrame.LayerInfo.MainLayer == null)
                                    {
                                        FrameActionUtils.FrameHostStructureChanged(wallData.FrameHost);
                                        return Result.Cancelled;
                                    }
                                    // Fallback plane through the world origin with the frame
                                    // normal, used if the host profile cannot be read.
                                    var planeToCreateIntersection = Plane.CreateByNormalAndOrigin(destFrame.CommonWallFrameInfo.FrameV.Normal, XYZ.Zero);
                                    try
                                    {
                                        // When the host's profile in the main layer is found, its
                                        // frame plane replaces the fallback; any exception from
                                        // this lookup is ignored and the fallback stays.
                                        var frameHostProfileInLayer = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(destFrame.CommonWallFrameInfo.GetFrameHost(uiDoc.Document), destFrame.LayerInfo.MainLayer, false);
                                        if (frameHostProfileInLayer != null)
                                        {
                                            planeToCreateIntersection = frameHostProfileInLayer.ProfilePlane.FramePlane;
                                        }
                                    }
                                    catch 
                                    {
                                    }
                                    // Intersecting the frame plane with the face plane gives an
                                    // unbounded line, which is made bound with the argument 10 so
                                    // it has a midpoint and a direction.
                                    var lineOfAllignTo =
                                        LineUtils.MakeBoundLineFromUnbound(IntersectionUtils.PlanePlaneIntersection(planeToCreateIntersection, faceToAlignTo.GetPlane()), 10);


                                    var noggingToAlignToDirection =
                                        lineOfAllignTo.Direction;

                                    // The intersection line must run along the frame normal or
                                    // LeftToRight in either sense; a face that cuts the frame
                                    // plane along BottomToTop is rejected.
                                    if (!VectorUtils.IsVectorsEqualAnySide(noggingToAlignToDirection, destFrame.CommonWallFrameInfo.FrameV.Normal) &&
                                         !VectorUtils.IsVectorsEqualAnySide(noggingToAlignToDirection, destFrame.CommonWallFrameInfo.FrameV.LeftToRight))
                                    {
                                        MessageBoxUtilities.ShowMessage1(FramingLocalizationUtils.GetString("globalMessageFramesAreNotParallel"));
                                        return Result.Cancelled;
                                    }
                                    // The host type is stored in GLOBAL_STATE before the manager
                                    // lookup and the update.
                                    GLOBAL_STATE.SetFrameHostType(wallData);
                                    var noggingsManager = NoggingsManagerUtils.GetNoggingManagerByBeam(destFrame, noggingToAllign);
                                    if (noggingsManager != null)
                                    {

                                        // The bound intersection line takes the place of a target
                                        // element's location curve.
                                        AllignNoggings(uiDoc, noggingsManager, noggingToAllign, destFrame,
                                            wallData.FrameHost, lineOfAllignTo);

                                    }
                                    else
                                    {
                                        var additionalElementData = destFrame.FindAdditionalElementByStud(noggingToAllign.UniqueId, out _);
                                        if (additionalElementData is AdditionalElementCreateData)
                                        {
                                            //check for additional element
                                            AdditionalElementCreateData dataTofind = additionalElementData as AdditionalElementCreateData;
                                            var mainElement =
                                                AdditionalHorizontalGroupUpdater.GetMainGroupElementAdditionHorizontal(
                                                    dataTofind,
                                                    destFrame);
                                            if (mainElement != null)
                                            {
                                                // The intersection line is the target curve for the
                                                // additional group shift as well.
                                                AlignHorAdditional(mainElement, destFrame, wallData.FrameHost,
                                                    LocationUtils.GetLocationCurveCurve(noggingToAllign),
                                                    lineOfAllignTo
                                                    );
                                            }
                                        }
                                    }

                                    if (LanmeNo.ProgressBar.Progress.IsShown && LanmeNo.ProgressBar.Progress.WasTerminatedByUser)
                                    {
                                        return Autodesk.Revit.UI.Result.Cancelled;
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
                result = Autodesk.Revit.UI.Result.Failed;
            }
            return result;
        }

        /// <summary>
        /// Aligns a picked face of a nogging with a picked planar face: both faces are cut with the
        /// frame plane, the distance between the two resulting lines along BottomToTop becomes an
        /// offset change, and the nogging's array or additional group is shifted by it.
        /// </summary>
        public static Autodesk.Revit.UI.Result AlignNoggingsFaceWithFace(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Succeeded;
            try
            {
                var faceToAlignTo = GetFaceToAlignTo(uiDoc);
                if (faceToAlignTo != null)
                {
                    // The nogging face prompt accepts only planar faces that also pass the
                    // nogging-by-face filter.
                    NoggingByFaceSelectionFilter noggingSelectionFilter = new NoggingByFaceSelectionFilter(new LanmeNo.ElementUtils.SelectionFilter.PlanarFaceSelectionFilter(uiDoc.Document));
                    Autodesk.Revit.DB.Reference refToAlign = SelectionUtils.PromptUserToSelectInModelReference(uiDoc, Autodesk.Revit.UI.Selection.ObjectType.Face, noggingSelectionFilter, FramingLocalizationUtils.GetString("messageSelectFrameElementFace"));
                    if (refToAlign != null)
                    {
                        Autodesk.Revit.DB.FamilyInstance externalNogging = uiDoc.Document.GetElement(refToAlign) as Autodesk.Revit.DB.FamilyInstance;

                        // The nogging face and the target face must have parallel normals in
                        // either sense, or the command cancels.
                        FaceAndTransfom faceFromReference = FaceUtils.GetFaceFromReference(refToAlign, uiDoc.Document);
                        if (!VectorUtils.IsVectorsEqualAnySide(faceFromReference.GetNormal(), faceToAlignTo.GetNormal()))
                        {
                            MessageBoxUtilities.ShowMessage1(FramingLocalizationUtils.GetString("globalMessageSelectedElementsAreNotParallel"));
                            return Autodesk.Revit.UI.Result.Cancelled;
                        }

                        // The frame data comes from the nogging whose face was picked; no second
                        // element prompt follows.
                        WallAndFrames wallData = ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(externalNogging);
                        SelectionUtils.ClearSelection(uiDoc);
                        if (externalNogging != null)
                        {
                            if (wallData != null)
                            {
                                if (wallData.Frames != null)
                                {
                                    if (wallData.Frames.Count > 0)
                                    {
                                        TotalFrame destFrame = wallData.Frames[0];
                                        if (destFrame.LayerInfo.MainLayer == null)
                                        {
                                            FrameActionUtils.FrameHostStructureChanged(wallData.FrameHost);
                                            return Result.Cancelled;
                                        }
                                        // Same fallback plane as in AlignNoggingsWithFace,
                                        // replaced by the host profile plane when it can be read.
                                        var planeToCreateIntersection = Plane.CreateByNormalAndOrigin(destFrame.CommonWallFrameInfo.FrameV.Normal, XYZ.Zero);
                                        try
                                        {
                                            var frameHostProfileInLayer = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(destFrame.CommonWallFrameInfo.GetFrameHost(uiDoc.Document), destFrame.LayerInfo.MainLayer, false);
                                            if (frameHostProfileInLayer != null)
                                            {
                                                planeToCreateIntersection = frameHostProfileInLayer.ProfilePlane.FramePlane;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        var lineOfAllignTo =
                                            LineUtils.MakeBoundLineFromUnbound(IntersectionUtils.PlanePlaneIntersection(planeToCreateIntersection, faceToAlignTo.GetPlane()), 10);


                                        var noggingToAlignToDirection =
                                            lineOfAllignTo.Direction;

                                        if (!VectorUtils.IsVectorsEqualAnySide(noggingToAlignToDirection, destFrame.CommonWallFrameInfo.FrameV.Normal) &&
                                             !VectorUtils.IsVectorsEqualAnySide(noggingToAlignToDirection, destFrame.CommonWallFrameInfo.FrameV.LeftToRight))
                                        {
                                            MessageBoxUtilities.ShowMessage1(FramingLocalizationUtils.GetString("globalMessageFramesAreNotParallel"));
                                            return Result.Cancelled;
                                        }

                                        // The origins of the two intersection lines, one from the
                                        // nogging face and one from the target face, are compared
                                        // along BottomToTop to give the vertical distance the
                                        // array must move.
                                        var deltaBetweenFaceAndLocationCurve = PointUtils.GetDistance(IntersectionUtils.PlanePlaneIntersection(planeToCreateIntersection, faceFromReference.GetPlane()).Origin,
                                                                                                IntersectionUtils.PlanePlaneIntersection(planeToCreateIntersection, faceToAlignTo.GetPlane()).Origin,
                                                                                                destFrame.CommonWallFrameInfo.FrameV.BottomToTop);
                                        // The vector between the same two origins, picked against
                                        // BottomToTop, gives the direction of that move and
                                        // decides the sign below.
                                        var deltaBetweenSelectedBySlope = VectorUtils.PickVector(destFrame.CommonWallFrameInfo.FrameV.BottomToTop, 
                                            VectorUtils.GetVector(
                                                IntersectionUtils.PlanePlaneIntersection(planeToCreateIntersection, faceFromReference.GetPlane()).Origin,
                                            IntersectionUtils.PlanePlaneIntersection(planeToCreateIntersection, faceToAlignTo.GetPlane()).Origin));

                                        // The manager is looked up with the nogging whose face was
                                        // picked, which is also the nogging being moved.
                                        var noggingsManager = NoggingsManagerUtils.GetNoggingManagerByBeam(destFrame, externalNogging);
                                        if (noggingsManager != null)
                                        {
                                            // If no array settings are found the distance keeps
                                            // its sign; the called overload then finds no array
                                            // and changes nothing.
                                            var noggingArray = NoggingsManagerUtils.GetArraySettingsByBeam(noggingsManager, externalNogging);
                                            if (noggingArray != null)
                                            {
                                                // Sign rule: moving up with a top-based array, or
                                                // moving down with a bottom-based array, negates the
                                                // distance; moving up with a bottom-based array, or
                                                // down with a top-based one, keeps it.
                                                if (VectorUtils.IsVectorPointingToSide( deltaBetweenSelectedBySlope, destFrame.CommonWallFrameInfo.FrameV.BottomToTop, 0))
                                                {
                                                    if (!ArrayFromTopBottomUtils.IsFromBottom(noggingArray.ArrayDirection))
                                                    {
                                                        deltaBetweenFaceAndLocationCurve *= -1;
                                                    }
                                                }
                                                else
                                                {
                                                    if (ArrayFromTopBottomUtils.IsFromBottom(noggingArray.ArrayDirection))
                                                    {
                                                        deltaBetweenFaceAndLocationCurve *= -1;
                                                    }
                                                }
                                            }

                                            // The signed distance is passed as a number, so the
                                            // overload converts and reduces it instead of
                                            // measuring curves.
                                            AllignNoggings(noggingsManager, externalNogging, destFrame,
                                                wallData.FrameHost, deltaBetweenFaceAndLocationCurve);
                                        }
                                        else
                                        {
                                            // Without a manager the additional group path runs,
                                            // which measures midpoints of the nogging curve and
                                            // the intersection line rather than using the face
                                            // distance.
                                            var additionalElementData = destFrame.FindAdditionalElementByStud(externalNogging.UniqueId, out _);
                                            if (additionalElementData is AdditionalElementCreateData)
                                            {
                                                //check for additional element
                                                AdditionalElementCreateData dataTofind = additionalElementData as AdditionalElementCreateData;
                                                var mainElement =
                                                    AdditionalHorizontalGroupUpdater.GetMainGroupElementAdditionHorizontal(
                                                        dataTofind,
                                                        destFrame);
                                                if (mainElement != null)
                                                {
                                                    AlignHorAdditional(mainElement, destFrame, wallData.FrameHost,
                                                        LocationUtils.GetLocationCurveCurve(externalNogging),
                                                        lineOfAllignTo
                                                        );
                                                }
                                            }
                                        }

                                        if (LanmeNo.ProgressBar.Progress.IsShown && LanmeNo.ProgressBar.Progress.WasTerminatedByUser)
                                        {
                                            return Autodesk.Revit.UI.Result.Cancelled;
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch
            {
                result = Autodesk.Revit.UI.Result.Failed;
            }
            return result;
        }

        /// <summary>
        /// Prompts for the nogging to move with the combined nogging filter and returns its host
        /// and frames; the picked instance comes back through the out parameter.
        /// </summary>
        private static WallAndFrames GetNoggingToAligntAndItsFrame(Autodesk.Revit.UI.UIDocument uiDoc, out Autodesk.Revit.DB.FamilyInstance noggingToAllign)
        {
            var logicalOr = GetNoggingToAlignSelectionFilter();

            return WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, out noggingToAllign,
                FramingLocalizationUtils.GetString("messageSelectNoggingForAllign"), logicalOr);
        }

        /// <summary>
        /// Builds a filter that accepts an element if it is a stud belonging to a horizontal
        /// additional element or an ordinary nogging; a new instance is created on each call.
        /// </summary>
        public static LanmeNo.ElementUtils.SelectionFilter.LogicalOrSelectionFilter GetNoggingToAlignSelectionFilter()
        {
            StudInAdditionalSelectionFilter studInAdditional =
                    new StudInAdditionalSelectionFilter(new StudSelectionFilter(),
                    true, AdditionalElement.AdditionalElementType.Horizontal, false);

            OnlyNoggingsSelectionFilter onlyNogginsSelectionFilter =
                new OnlyNoggingsSelectionFilter();

            var logicalOr =
                new LanmeNo.ElementUtils.SelectionFilter.LogicalOrSelectionFilter(
                    studInAdditional, onlyNogginsSelectionFilter);
            return logicalOr;
        }

        /// <summary>
        /// Shifts the nogging array holding noggingToAlign so that, measured between curve
        /// midpoints, it moves by the distance to the target curve reduced to less than one
        /// spacing, then regenerates the frame; nothing happens if the manager or array is missing.
        /// </summary>
        private static void AllignNoggings(Autodesk.Revit.UI.UIDocument uiDoc,
            NoggingsManager nmDest, Autodesk.Revit.DB.FamilyInstance noggingToAlign,
            TotalFrame destFrame, FramingHost frameHost, Autodesk.Revit.DB.Curve noggingToAlignToLc)
        {
            if (nmDest != null)
            {
                var noggingArray = NoggingsManagerUtils.GetArraySettingsByBeam(nmDest, noggingToAlign);
                if (noggingArray != null)
                {
                    // The distance is measured along BottomToTop for bottom-based arrays and along
                    // the negated vector for top-based arrays, so a positive value always means a
                    // move away from the array's start edge.
                    var deltaCalculationVector = destFrame.CommonWallFrameInfo.FrameV.BottomToTop;
                    if (ArrayFromTopBottomUtils.IsFromTop(noggingArray.ArrayDirection))
                    {
                        deltaCalculationVector = deltaCalculationVector.Negate();
                    }
                    //check middle point of noggings
                    var deltaBetweenNoggings = PointUtils.GetDistanceInVerctorWithSign(
                        CurveUtils.GetMiddlePointOfCurve(
                            LocationUtils.GetLocationCurveCurve(noggingToAlign)),
                        CurveUtils.GetMiddlePointOfCurve(noggingToAlignToLc), deltaCalculationVector);

                    // C# remainder keeps the dividend's sign: with spacing 0.5, a distance of 1.3
                    // gives 0.3 and -1.3 gives -0.3; a spacing of zero gives NaN.
                    deltaBetweenNoggings %= noggingArray.Spacing;

                    // The offset is increased by the reduced distance; with offset 0.2 and a
                    // reduced distance of 0.3 the new offset is 0.5.
                    noggingArray.Offset += deltaBetweenNoggings;

                    FramingUpdater framingUpdater = new FramingUpdater(frameHost, destFrame);
                    // A full frame update is always run here, whatever the short-update setting
                    // is.
                    framingUpdater.UpdateFrame(destFrame, true);
                }
            }
        }

        /// <summary>
        /// Shifts the array holding noggingToAlign by a distance already measured between face
        /// lines, converting it with the host slope before reducing it modulo the spacing and
        /// adding it to the offset.
        /// </summary>
        private static void AllignNoggings(NoggingsManager nmDest, Autodesk.Revit.DB.FamilyInstance noggingToAlign,
           TotalFrame destFrame, FramingHost frameHost, double deltaBetweenSelectedBySlope)
        {
            if (nmDest != null)
            {
                var noggingArray = NoggingsManagerUtils.GetArraySettingsByBeam(nmDest, noggingToAlign);
                if (noggingArray != null)
                {
                    // The distance measured along the slope is converted into the offset
                    // calculation type of the array, using the host slope, before any reduction.
                    deltaBetweenSelectedBySlope= noggingArray.ConvertOffsetBySlopeToOffsetCalculationType(
                        deltaBetweenSelectedBySlope, destFrame.CommonWallFrameInfo.FrameHostSlope);
                    // After conversion the value is reduced to less than one spacing with the
                    // dividend's sign, for example 1.3 with spacing 0.5 becomes 0.3.
                    deltaBetweenSelectedBySlope %= noggingArray.Spacing;

                    noggingArray.Offset += deltaBetweenSelectedBySlope;

                    FramingUpdater framingUpdater = new FramingUpdater(frameHost, destFrame);
                    framingUpdater.UpdateFrame(destFrame, true);
                }
            }
        }

        /// <summary>
        /// Shifts a horizontal additional group's first array by the midpoint distance between the
        /// moved nogging's curve and the target curve, then updates either that group alone or the
        /// whole frame depending on the short-update setting.
        /// </summary>
        private static void AlignHorAdditional(AdditionalElementCreateData mainGroupElement,
            TotalFrame destFrame, FramingHost frameHost, Autodesk.Revit.DB.Curve noggingToAlignLc,
            Autodesk.Revit.DB.Curve noggingAlignToLc)
        {
            var deltaCalculationVector = destFrame.CommonWallFrameInfo.FrameV.BottomToTop;
            // The direction of measurement follows Array1's direction exactly as for regular
            // nogging arrays, negating BottomToTop for top-based arrays.
            if (ArrayFromTopBottomUtils.IsFromTop(mainGroupElement.NoggingSettings.Settings.Array1.ArrayDirection))
            {
                deltaCalculationVector = deltaCalculationVector.Negate();
            }

            //check middle point of noggings
            var deltaBetweenNoggings = PointUtils.GetDistanceInVerctorWithSign(
                CurveUtils.GetMiddlePointOfCurve(noggingToAlignLc),
                CurveUtils.GetMiddlePointOfCurve(noggingAlignToLc), deltaCalculationVector);

            // The reduction uses Array1's spacing, so for example a distance of 2.1 with spacing
            // 0.6 becomes 0.3.
            deltaBetweenNoggings %= mainGroupElement.NoggingSettings.Settings.Array1.Spacing;

            mainGroupElement.NoggingSettings.Settings.Array1.Offset += deltaBetweenNoggings;
            // With short updates allowed only the changed horizontal group is regenerated;
            // otherwise the whole frame is updated.
            var shortUpdate = GLOBAL_SETTINGS.UseShortUpdateWerePossible;
            FramingUpdater framingUpdater = FramingUpdater.GetUpdaterForFrame(frameHost, destFrame);
            // Both branches share the updater returned by GetUpdaterForFrame, so the group update
            // runs through the same updater as a full update would.
            if (shortUpdate)
            {
                AdditionalHorizontalElementModify.UpdateSingleHorAdditionalGroup(framingUpdater,
                    mainGroupElement,
                    destFrame, frameHost);
            }
            else
            {
                framingUpdater.UpdateFrame(destFrame, true);
            }
        }

        /// <summary>
        /// Lets the user pick a stud and starts the maximum spacing calculation for its frame; it
        /// cancels unless the pick resolves to exactly one frame.
        /// </summary>
        public static Result SetFrameMaxSpacing(UIDocument uiDoc)
        {
            var wallData = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, false);

            if (wallData != null)
            {
                if (wallData.Frames != null)
                {
                    // A host with several frames or none is not handled and the command returns
                    // Cancelled.
                    if (wallData.Frames.Count == 1)
                    {
                        return SetFrameMaxSpacing(wallData.Frames[0], wallData.FrameHost, uiDoc);
                    }
                }
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// Builds a MultiHostMaxSpacingService for the document, frame and host, and returns
        /// whatever Result its calculation produces.
        /// </summary>
        private static Autodesk.Revit.UI.Result SetFrameMaxSpacing(TotalFrame totalWallFrame, FramingHost frameHost, UIDocument uiDoc)
        {
            MultiHostMaxSpacingService maxSpacingService = new MultiHostMaxSpacingService(uiDoc.Document, totalWallFrame, frameHost);
            return maxSpacingService.CalulateMaxSpacing();
        }
    }
}
