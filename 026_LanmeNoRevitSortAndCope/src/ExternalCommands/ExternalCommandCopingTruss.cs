/*
 * Runs the truss coping command. CopingAlong checks that the selection holds only trusses, asks
 * for a coping distance and remembers it between runs. MakeCoping then copes each truss inside its
 * own transaction. For each truss, chords are handled first: MakeCopingCords extends every member
 * that touches a chord so it reaches the chord, then copes it. MakeCopingMambers then copes
 * crossing web members against each other. Warnings about members without section sizes are
 * collected in LoggerByDataTable across all trusses and shown once at the end, where rows can be
 * selected in the model.
 */
using Ac.Mui;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Licensing.Product;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;

using LanmeNo.Revit.SortAndCope.Forms;
using LanmeNo.Revit.SortAndCope.Core;
using LanmeNo.Revit.SortAndCope.Classes;
using LanmeNo.Revit.Extentions.Common.EventHandlers;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.SortAndCope.Utilities;
using System.Windows.Forms;
using LanmeNo.Revit.UnitUtilities;

namespace LanmeNo.Revit.SortAndCope.ExternalCommands
{

    /// <summary>
    /// Holds the UI application and its active document, fixed at construction, so every call works
    /// on the document that was active when the command was created.
    /// </summary>
    public class ExternalCommandCopingTruss
    {
        UIApplication _uiApp;
        Document _document;

        public ExternalCommandCopingTruss(UIApplication uiApp)
        {
            _uiApp = uiApp;
            // Cached once; later changes of the active document are not followed by this instance.
            _document = uiApp.ActiveUIDocument.Document;
        }

        /// <summary>
        /// Returns Cancelled if the selection holds any non-truss, if it holds no trusses, or if
        /// the dialog is not confirmed; otherwise it copes the trusses and returns Succeeded.
        /// </summary>
        public Autodesk.Revit.UI.Result CopingAlong()
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Succeeded;
            Dictionary<string, object> parameters = new Dictionary<string, object>();

            List<Truss> selectedTrusses = new List<Truss>();

            // A single non-truss element in the selection aborts the whole command, so mixed
            // selections are rejected rather than filtered.
            foreach (var element in ElementUtils.SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument))
            {
                if (element is Truss)
                {
                    selectedTrusses.Add(element as Truss);
                }
                else
                {
                    Utilities.UtilitiesSortCope.ShowMessage("message001", Core.Core.FormProgressTitle);
                    return Autodesk.Revit.UI.Result.Cancelled;
                }
            }

            if (selectedTrusses.Count > 0)
            {
                // The stored value is kept in API internal length units (it is saved after ToApi
                // below) and is converted to document display units here so the dialog shows
                // familiar values; "0" is the default on the first run.
                parameters["CopingDistanceTo"] = (Convert.ToDouble(RegistryConfig.LoadLastValue(Properties.Resources.SoftwareName, "SetDefaultCopingDistanceTo", "0"))).Document_Length_DUT_FromApi(_uiApp.ActiveUIDocument.Document);

                var copingDistanceForm = new GetCopingDistanceForm(_uiApp.ActiveUIDocument.Document, ref parameters);
                copingDistanceForm.ShowDialog();
                // The dialog returns its edited values through m_params, which replaces the local
                // dictionary.
                parameters = copingDistanceForm.m_params;

                if (copingDistanceForm.DialogResult != DialogResult.OK)
                {
                    return Autodesk.Revit.UI.Result.Cancelled;
                }

                // Converts the entered display-unit value back to internal units before it is
                // stored and before it is written to the coping parameters.
                parameters["CopingDistanceTo"] = (Convert.ToDouble(parameters["CopingDistanceTo"])).Document_Length_DUT_ToApi(_uiApp.ActiveUIDocument.Document);
                RegistryConfig.SaveLastValue(Properties.Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString(parameters["CopingDistanceTo"]));

                MakeCoping(selectedTrusses, (double)parameters["CopingDistanceTo"]);
            }
            else
            {
                Utilities.UtilitiesSortCope.ShowMessage("message002", CurrentComponent.Component.DisplayName);
                return Autodesk.Revit.UI.Result.Cancelled;
            }

            return result;
        }

        /// <summary>
        /// Each truss gets one transaction, with a failures preprocessor attached and the failure
        /// state cleared on rollback. Chords are always coped before webs, because web coping
        /// relies on the chord extensions that are already set.
        /// </summary>
        public void MakeCoping(List<Truss> selectedTrusses, double copingDistance)
        {
            // Initialized once before the loop, so warnings from all trusses end up in the same
            // log.
            LoggerByDataTable.Init(true, false, false);
            foreach (var selectedTruss in selectedTrusses)
            {
                List<FamilyInstance> selectedBeams = new List<FamilyInstance>();

                foreach (var beamId in selectedTruss.Members)
                {
                    FamilyInstance beam = (ElementUtils.CollectorUtils.GetElement(_document, beamId) as FamilyInstance);

                    // Members are left out when they are not beams or when IsElementVolumeZero
                    // judges them degenerate; they take part neither as cutters nor as cut
                    // members.
                    if (Core.Core.isBeam(beam) && !IsElementVolumeZero(beam) == true)
                    {
                        selectedBeams.Add(beam);
                    }
                }

                var cordBeams = selectedBeams.Where(item => item.StructuralUsage == StructuralInstanceUsage.TrussChord).ToList();

                Transaction transaction = new Transaction(this._document);

                FailureHandlingOptions failureHandlingOptions = transaction.GetFailureHandlingOptions();
                failureHandlingOptions.SetFailuresPreprocessor(new Classes.FailuresPreprocessor());
                failureHandlingOptions.SetClearAfterRollback(true);

                transaction.SetFailureHandlingOptions(failureHandlingOptions);
                transaction.Start(Localization.GetString("commandCopeTrusses"));
                // The plane through the truss location line is used later to measure each web's
                // tilt.
                Plane trussLocationLinePlane = ElementUtils.TrussUtils.GetTrussLocationLinePlane(selectedTruss);


                MakeCopingCords(cordBeams, selectedBeams, copingDistance);
                MakeCopingMambers(selectedBeams, copingDistance, trussLocationLinePlane);

                transaction.Commit();
            }

            if (LoggerByDataTable.HasEntries())
            {
                // Widens the log form by 150 before it opens, so family and type names fit.
                LoggerByDataTable.BeforeShow = (form) => 
                { 
                    form.Width += 150; 
                };
                // Selecting a row selects the logged element in the model; the logger is disposed
                // only when it was shown.
                LoggerByDataTable.ShowLoggerWithElementSelection("Warnings", DataGridViewSelectionChangedEvents.LoggerDataGrid_SelectionChanged);
                LoggerByDataTable.Dispose();
            }
        }
        /// <summary>
        /// Flags a member as degenerate only when it has a start-extension parameter, that
        /// parameter is unset or zero, and its location curve is no longer than 1.2 times its
        /// height. Example: with a height of 0.5, lengths up to 0.6 count as short. Any exception
        /// along the way returns false.
        /// </summary>
        public static bool IsElementVolumeZero(Element element)
        {
            bool zeroVolume = false;
            try
            {
                var param = ElementUtils.ParameterUtilsAc.GetParameter(element, BuiltInParameter.STRUCTURAL_BEAM_END0_EXTENSION);

                if (param != null)
                {
                    double h = ElementUtils.BeamUtils.GetBeamH(element);

                    var beamLength = Geometry.LocationUtils.GetLocationCurveCurve(element).ApproximateLength;
                    bool isShort = beamLength <= 1.2 * h;

                    if (param.HasValue == false && isShort)
                    {
                        zeroVolume = true;
                    }
                    else if (param.AsDouble() == 0 && isShort)
                    {
                        zeroVolume = true;
                    }
                }
            }
            catch
            {

            }
            return zeroVolume;
        }

        /// <summary>
        /// Each member gets its own sub-transaction. Regenerate and a view refresh run once after
        /// all members, so each member sees the model state left by the members before it.
        /// </summary>
        public void MakeCopingMambers(List<FamilyInstance> allBeams, double copingDistance, Plane trussLocationLinePlane)
        {
            foreach (FamilyInstance beam in allBeams)
            {
                SubTransaction subTransaction = new SubTransaction(this._document);
                subTransaction.Start();

                MakeCoping4Selected(beam, copingDistance, allBeams, trussLocationLinePlane);

                subTransaction.Commit();
            }

            _document.Regenerate();
            _uiApp.ActiveUIDocument.RefreshActiveView();


        }

        /// <summary>
        /// Copes a web member against every other web member whose location line overlaps it. Webs
        /// standing within 0.001 rad of perpendicular to the truss plane are skipped.
        /// </summary>
        void MakeCoping4Selected(FamilyInstance oBeam, double copingDistance, List<FamilyInstance> lstBeams, Plane trussLocationLinePlane)
        {
            if (Core.Core.isBeam(oBeam) == false) return;
            if (oBeam.StructuralUsage != StructuralInstanceUsage.TrussWeb) return;

            double bAngleWithPlain = Geometry.AngleUtils.GetAngleWithPlain(oBeam, trussLocationLinePlane);
            if (Math.Abs(Math.PI / 2 - bAngleWithPlain) < 0.001)
            {
                return;
            }

            LocationCurve beamLocationCurve = oBeam.Location as LocationCurve;

            Line line1 = null;

            if (beamLocationCurve.Curve is Line)
            {
                line1 = beamLocationCurve.Curve as Line;
                Geometry.CurveUtils.GetEndPoint(line1, 0);
                Geometry.CurveUtils.GetEndPoint(line1, 1);
            }

            // Chord members are skipped here, because chords were already handled in
            // MakeCopingCords.
            foreach (FamilyInstance familyInstance in lstBeams)
            {
                try
                {
                    if (Core.Core.isBeam(familyInstance) == false) continue;

                    if (familyInstance.StructuralUsage != StructuralInstanceUsage.TrussWeb) continue;

                    var lineLocationCurve = familyInstance.Location as LocationCurve;

                    if (lineLocationCurve.Curve is Line)
                    {
                        Line line2 = lineLocationCurve.Curve as Line;

                        if (line2.Intersect(line1) == SetComparisonResult.Overlap)
                        {
                            double fiAngleWithPlain = Geometry.AngleUtils.GetAngleWithPlain(familyInstance, trussLocationLinePlane);
                            // Only the member with the smaller or equal angle to the truss plane
                            // is cut, so in a crossing pair the steeper member stays whole; at
                            // equal angles both are coped.
                            if (bAngleWithPlain > fiAngleWithPlain)
                            {
                                continue;
                            }


                            double a = ElementUtils.BeamUtils.Angle(familyInstance, oBeam);

                            // Angles above 90° are folded to their acute counterpart: for example
                            // 2.0 rad becomes π − 2.0 ≈ 1.142 rad. A zero transformed width here
                            // only produces a warning and does not stop the coping.
                            if (Math.Abs(a - Math.PI / 2) > 0.001)
                            {
                                if (a > Math.PI / 2) a = Math.PI - a;

                                double bWidth = ElementUtils.BeamUtils.GetBeamBTransformed(oBeam);

                                if (bWidth == 0)
                                {
                                    // GetBeamTransformedWay picks the message, so the warning
                                    // names the dimension, B or H, that is missing for how the
                                    // member is oriented.
                                    if (ElementUtils.BeamUtils.GetBeamTransformedWay(oBeam))
                                    {
                                        LoggerByDataTable.WriteLine(String.Format(Localization.GetString("messageNoB"),
                                            ElementUtils.ElementInfoUtils.GetFamilyAndTypeName(oBeam, false)), oBeam);
                                    }
                                    else
                                    {
                                        LoggerByDataTable.WriteLine(String.Format(Localization.GetString("messageNoH"),
                                            ElementUtils.ElementInfoUtils.GetFamilyAndTypeName(oBeam, false)), oBeam);
                                    }
                                }
                            }

                            oBeam.AddCoping(familyInstance);

                            var copingAParam = ElementUtils.ParameterUtilsAc.GetParameter(oBeam, BuiltInParameter.MEMBER_COPING_END_BACKOUT);
                            if (copingAParam != null)
                            {
                                // The end backout is set on the cut member after the coping is
                                // added, so the entered distance applies to this coping.
                                copingAParam.Set(copingDistance);
                            }
                        }
                    }
                }
                catch (Exception) { continue; }
            }
        }
        /// <summary>
        /// Runs in three phases with a Regenerate after each, so each phase reads updated geometry.
        /// First, every member touching each chord is extended and coped against it. Then the
        /// chord-to-chord copings recorded in copings2Remove are removed. Last, the recorded
        /// extension parameters of those chords are processed.
        /// </summary>
        public void MakeCopingCords(List<FamilyInstance> cords, List<FamilyInstance> allBeams, double copingDistance)
        {
            List<CopingInfo> copings2Remove = new List<CopingInfo>();
            ParameterInfoList removeParameterInfoList = new ParameterInfoList();

            foreach (var cord in cords)
            {
                SubTransaction subTransaction = new SubTransaction(_document);
                subTransaction.Start();

                MakeCopingTrussChord(cord, allBeams, copingDistance, ref copings2Remove, ref removeParameterInfoList);

                subTransaction.Commit();
            }
            _document.Regenerate();


            foreach (CopingInfo removeInfo in copings2Remove)
            {
                removeInfo.CutBeam.RemoveCoping(removeInfo.MainBeam);
            }
            _document.Regenerate();


            if (removeParameterInfoList != null && removeParameterInfoList.Parameters != null)
            {
                // Each recorded parameter is passed to SortCopeUtilities.SetValue together with
                // the member's height from GetBeamH.
                foreach (ParameterInfo element in removeParameterInfoList.Parameters)
                {
                    double up = ElementUtils.BeamUtils.GetBeamH(element.Element);

                    Utilities.SortCopeUtilities.SetValue(element, up);
                }
            }

            _document.Regenerate();
        }

        /// <summary>
        /// For every member whose straight location line overlaps the chord, sets the extension on
        /// the end lying on the chord line so the member reaches into the chord. It then copes the
        /// member against the chord and sets its end backout. Chord-on-chord results are recorded
        /// through the ref lists so MakeCopingCords can undo them afterwards.
        /// </summary>
        public void MakeCopingTrussChord(FamilyInstance oMainBeam, List<FamilyInstance> allBeams, double copingDistance, ref List<CopingInfo> copings2Remove, ref ParameterInfoList removeParameterInfoList)
        {
            if (Core.Core.isBeam(oMainBeam) == false) return;

            var beamLocationCurve = oMainBeam.Location as LocationCurve;

            Line line1 = null;
            // Half of the chord's transformed width, used as the base distance a meeting member
            // must be extended into the chord.
            double bH = ElementUtils.BeamUtils.GetBeamBTransformed(oMainBeam) / 2;

            if (beamLocationCurve.Curve is Line)
            {
                line1 = beamLocationCurve.Curve as Line;
                Geometry.CurveUtils.GetEndPoint(line1, 0);
                Geometry.CurveUtils.GetEndPoint(line1, 1);
            }

            foreach (FamilyInstance beam in allBeams)
            {
                try
                {
                    if (Core.Core.isBeam(beam) == false) continue;

                    if (beam.Location is LocationCurve)
                    {
                        LocationCurve lineLocationCurve = beam.Location as LocationCurve;

                        if (lineLocationCurve.Curve is Line)
                        {
                            Line line2 = lineLocationCurve.Curve as Line;

                            if (line1.Intersect(line2) == SetComparisonResult.Overlap)
                            {
                                string startExtensionParameterName = null;
                                double startExtension = 0;

                                // The current extension names and values are read before anything
                                // is changed, so a chord's original extensions can be recorded
                                // further down.
                                Utilities.SortCopeUtilities.GetStartExtension(beam, ref startExtensionParameterName, ref startExtension);

                                string endExtensionParameterName = null;
                                double endExtension = 0;
                                Utilities.SortCopeUtilities.GetEndExtension(beam, ref endExtensionParameterName, ref endExtension);

                                double extensionWay1 = 0;

                                double a = ElementUtils.BeamUtils.Angle(oMainBeam, beam);

                                // For an oblique member the extension grows with the slant.
                                // Example: bH 0.2 at a = 30° gives 0.2 / sin 30° = 0.4, plus half
                                // the member width divided by Core.Core.Tangent(a).
                                if (Math.Abs(a - Math.PI / 2) > 0.001)
                                {
                                    if (a > Math.PI / 2) a = Math.PI - a;

                                    double bWidth = ElementUtils.BeamUtils.GetBeamBTransformed(beam);

                                    if (bWidth == 0)
                                    {
                                        if (ElementUtils.BeamUtils.GetBeamTransformedWay(beam))
                                        {
                                            LoggerByDataTable.WriteLine(String.Format(Localization.GetString("messageNoB"),
                                                ElementUtils.ElementInfoUtils.GetFamilyAndTypeName(beam, false)), beam);
                                        }
                                        else
                                        {
                                            LoggerByDataTable.WriteLine(String.Format(Localization.GetString("messageNoH"),
                                                ElementUtils.ElementInfoUtils.GetFamilyAndTypeName(beam, false)), beam);
                                        }
                                    }


                                    extensionWay1 = (bH / Math.Sin(a)) + (bWidth / 2 / Core.Core.Tangent(a));
                                }
                                else
                                {
                                    // A member meeting the chord within 0.001 rad of square needs
                                    // only the chord half-width, for example 0.2 when the chord
                                    // width is 0.4.
                                    extensionWay1 = (bH);
                                }

                                // The end whose point projects onto the chord line within 0.001 is
                                // the one that gets extended. The start end is checked first; a
                                // member touching with neither end is skipped and is not coped.
                                if (Math.Abs(line1.Project(Geometry.CurveUtils.GetEndPoint(line2, 0)).Distance) < 0.001)
                                {
                                    Utilities.SortCopeUtilities.SetStartExtension(beam, extensionWay1);
                                }
                                else if (Math.Abs(line1.Project(Geometry.CurveUtils.GetEndPoint(line2, 1)).Distance) < 0.001)
                                {
                                    Utilities.SortCopeUtilities.SetEndExtension(beam, extensionWay1);
                                }
                                else { continue; }

                                beam.AddCoping(oMainBeam);

                                // Chord-to-chord copings and their original extensions are
                                // recorded so MakeCopingCords can remove and process them after
                                // the pass; only web members keep their chord coping.
                                if (beam.StructuralUsage == StructuralInstanceUsage.TrussChord)
                                {
                                    copings2Remove.Add(new CopingInfo(beam, oMainBeam));
                                    removeParameterInfoList.AddParameter(beam, startExtensionParameterName, startExtension);
                                    removeParameterInfoList.AddParameter(beam, endExtensionParameterName, endExtension);
                                }


                                var copingDParam = ElementUtils.ParameterUtilsAc.GetParameter(beam, BuiltInParameter.MEMBER_COPING_END_BACKOUT);
                                if (copingDParam != null)
                                {
                                    // The same end backout is applied to every coped member,
                                    // chords and webs alike.
                                    copingDParam.Set(copingDistance);
                                }
                            }
                        }
                    }


                }
                catch (Exception) { continue; }
            }
        }
    }
}
