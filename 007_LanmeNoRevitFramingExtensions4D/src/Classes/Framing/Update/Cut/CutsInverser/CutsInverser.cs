/*
 * Lets the user click framing members one after another, and flips which member cuts which at the
 * clicked end. For each neighbour at that end it finds the existing solid or void cut and removes
 * it. It then recreates the cut in the other direction, and if that succeeds it records the
 * inversion in the frame's CNC inverse commands. The frame data is then persisted on its host. The
 * selection filter also supplies the frame of a selected beam, which links the prompt to the CNC
 * recording.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Ac.Mui;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementUtils.CutUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.CutsInverser
{
    public class CutsInverser
    {
        private readonly UIDocument _uiDoc;
        private readonly ElementInFrameNoPlatesSelectionFilter _beamFilter = new ElementInFrameNoPlatesSelectionFilter();
        /// <summary>
        /// A plain uncutter, so removing a cut here never writes CNC records; InverseCnc writes
        /// them.
        /// </summary>
        private readonly ICutBeamsWithBeamEndCutter _unCutter = new BeamsUnCuter();

        public CutsInverser(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// Keeps prompting until no beam comes back, then reports success regardless of how many
        /// flips were made.
        /// </summary>
        public Result PromptToSwitchCut()
        {
            _uiDoc.ClearSelection();

            FamilyInstance selectedBeam;
            do
            {
                selectedBeam = SelectBeam(_uiDoc, out var clickedPoint);

                if (selectedBeam != null)
                {
                    InverseCut(selectedBeam, clickedPoint);
                }
            }
            while (selectedBeam != null);

            return Result.Succeeded;
        }

        private FamilyInstance SelectBeam(UIDocument uiDoc, out XYZ clickedPoint)
        {
            var element = uiDoc.PromptUserToSelectInModel(ObjectType.Element, _beamFilter, Localization.GetString("messageSelectElementToSwitchCut"), out clickedPoint, true) as FamilyInstance;
            return element;
        }

        private void InverseCut(FamilyInstance selectedBeam, XYZ clickedPoint)
        {
            if (selectedBeam != null)
            {
                // The clicked point picks the nearer curve end; that index is later treated as 0
                // for start and otherwise end.
                var curveEndIndex = selectedBeam.GetLocationCurveCurve().GetCurveEndIndexCloserToPoint(clickedPoint);

                // Neighbours are first gathered by bounding box, limited to structural framing
                // family instances, then narrowed to those at the chosen end.
                var clickedBeam = selectedBeam.GetByBoundingBoxXYZ(true, new ElementCategoryFilter(BuiltInCategory.OST_StructuralFraming), false).Where(b => b is FamilyInstance).Cast<FamilyInstance>().ToList();
                var beamsToCut = CustomConnectionDoubleCutSettingsCutterWithSplitBeams.GetBeamsToCutOnEnd(clickedBeam, selectedBeam, curveEndIndex);
                foreach (var otherBeam in beamsToCut)
                {
                    // The out value reports the direction of the existing solid cut and picks the
                    // argument order of the new cut.
                    if (SolidSolidCutUtils.CutExistsBetweenElements(selectedBeam, otherBeam, out var selectedBeamCutsOtherBeforeFlip))
                    {
                        // The existing join is removed before the new one is made, so only the new
                        // direction remains.
                        _unCutter.Cut(selectedBeam, new[] { otherBeam });
                        if (selectedBeamCutsOtherBeforeFlip == true)
                        {
                            // The document is refreshed and the CNC record written only when the
                            // new cut succeeds.
                            if (CutUtils.CutWithSolid(selectedBeam, otherBeam, null))
                            {
                                selectedBeam.Document.RegenerateWithRefreshActiveView();
                                InverseCnc(selectedBeam, curveEndIndex, selectedBeamCutsOtherBeforeFlip, otherBeam);
                            }
                        }
                        else
                        {
                            if (CutUtils.CutWithSolid(otherBeam, selectedBeam, null))
                            {
                                selectedBeam.Document.RegenerateWithRefreshActiveView();
                                InverseCnc(selectedBeam, curveEndIndex, selectedBeamCutsOtherBeforeFlip, otherBeam);
                            }
                        }
                        
                    }
                    else if (InstanceVoidCutUtils.InstanceVoidCutExists(selectedBeam, otherBeam))
                    {
                        _unCutter.Cut(selectedBeam, new[] { otherBeam });
                        if (CutUtils.CutWithVoid(otherBeam, selectedBeam, null))
                        {
                            selectedBeam.Document.RegenerateWithRefreshActiveView();
                            InverseCnc(selectedBeam, curveEndIndex, selectedBeamCutsOtherBeforeFlip, otherBeam);
                        }
                    }
                    else if (InstanceVoidCutUtils.InstanceVoidCutExists(otherBeam, selectedBeam))
                    {
                        // Here the selected beam's void cuts the other beam, so the flag is forced
                        // true before the CNC record uses it.
                        selectedBeamCutsOtherBeforeFlip = true;
                        _unCutter.Cut(selectedBeam, new[] { otherBeam });
                        if (CutUtils.CutWithVoid(selectedBeam, otherBeam, null))
                        {
                            selectedBeam.Document.RegenerateWithRefreshActiveView();
                            InverseCnc(selectedBeam, curveEndIndex, selectedBeamCutsOtherBeforeFlip, otherBeam);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes CNC inverse records for both members of a flipped joint and persists them on the
        /// frame host; if the frame is not found, only the regeneration runs.
        /// </summary>
        private void InverseCnc(FamilyInstance selectedBeam, int endPoint, bool selectedBeamCutsOtherBeforeFlip, FamilyInstance otherBeamOnEndPoint)
        {
            var parameterName = GetParameterName(endPoint);
            

            var frame = _beamFilter.GetFrame(selectedBeam);
            if (frame != null)
            {
                // The cut type for the selected beam comes from the negated flag, so it describes
                // the state after the flip.
                var inverser = new FramingCutsCncInverseCommands(frame, true);

                var reversedCutType = FramingCutsCncInverseCommands.GetCutType(!selectedBeamCutsOtherBeforeFlip);

                // The stud type checked here is the other beam's; if it is a plate, the selected
                // beam's current cut type is recorded on that plate end.
                var selectedBeamStudType = SearchInFrameUtils.GetStudTypeOfElement(frame, otherBeamOnEndPoint);
                if (selectedBeamStudType.IsTopOrBottomPlate())
                {
                    var beamB = FramingBeamUtils.GetB(selectedBeam);
                    var beamD = FramingBeamUtils.GetH(selectedBeam);

                    var cutTypeOfCurrent = FramingCutsCncInverseCommands.GetCutType(selectedBeamCutsOtherBeforeFlip);

                    // Start is tested first using end index 0, so a beam found at both ends is
                    // recorded only at Start.
                    var placedAtStart = CustomConnectionCutWithEndsCutter.GetBeamsIntersectingBeamsOnEnd(_uiDoc.Document, otherBeamOnEndPoint, new[] { selectedBeam }, beamB, beamD, 0).Any();
                    var placedAtEnd = CustomConnectionCutWithEndsCutter.GetBeamsIntersectingBeamsOnEnd(_uiDoc.Document, otherBeamOnEndPoint, new[] { selectedBeam }, beamB, beamD, 1).Any();

                    if (placedAtStart)
                    {
                        inverser.OnOtherTypeOfElementCut(otherBeamOnEndPoint, cutTypeOfCurrent, EndPointType.Start);
                    }
                    else if (placedAtEnd)
                    {
                        inverser.OnOtherTypeOfElementCut(otherBeamOnEndPoint, cutTypeOfCurrent, EndPointType.End);
                    }
                }

                // The selected beam's role picks the record: plate ends, nogging ends, or a
                // generic record.
                var studType = SearchInFrameUtils.GetStudTypeOfElement(frame, selectedBeam);
                if (studType.IsTopOrBottomPlate())
                {
                    inverser.OnStudEndsCut(selectedBeam, reversedCutType, FramingCutsCncInverseCommands.GetEntPointType(endPoint));
                }
                else if (studType.IsHorizontalNogging() || studType.IsVerticalNogging() || studType.IsVerticalFreeNogging() || studType.IsVerticalNoggingSingle())
                {
                    inverser.OnNoggingEndsCut(selectedBeam, reversedCutType, FramingCutsCncInverseCommands.GetEntPointType(endPoint));
                }
                else
                {
                    // Vertical elements get the flipped cut type before the generic record is
                    // written.
                    if (studType.IsVerticalElement())
                    {
                        reversedCutType = reversedCutType.FlipCutType();
                    }
                    inverser.OnOtherTypeOfElementCut(selectedBeam, reversedCutType, FramingCutsCncInverseCommands.GetEntPointType(endPoint));
                }

                // Persisting may fail, for example when the host is missing; the exception is
                // swallowed and the in-memory records stay unsaved.
                try
                {
                    var hostElement = frame.CommonWallFrameInfo.GetFrameHost(_uiDoc.Document);
                    frame.PersistOn(hostElement, frame.LayerInfo.MainLayer);
                }
                catch { }
            }
            
            // Regeneration always runs, even when no frame was found.
            selectedBeam.Document.RegenerateDocument();
        }

        private string GetParameterName(int endPoint)
        {
            var result = endPoint == 0
                             ? LanmeNo.ElementExtentions.StorageClasses.CNC.CncConnectionInverse.InverseStartConnection
                             : LanmeNo.ElementExtentions.StorageClasses.CNC.CncConnectionInverse.InverseEndConnection;

            return result;
        }
    }
}
