/*
 * Copes every structural framing member that meets one selected framing beam at one of its ends.
 * CopingAlong checks that the selection holds exactly one structural framing instance and opens a
 * transaction. It shows the remembered cope distance in a dialog, converts the confirmed value,
 * stores it in the registry and calls MakeCoping. MakeCoping, MakeCopingEPP and UnCope share one
 * search: framing whose bounding box reaches the main beam's box, kept when it is a straight beam
 * whose line overlaps the main beam's line and has an end point on that line. MakeCoping reads the
 * document through the static _uiApp, so CopingAlong must set it first; the other two take the
 * document as a parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CutUtils;
using LanmeNo.Geometry;
using LanmeNo.Licensing;
using LanmeNo.Revit.SortAndCope.Core;
using LanmeNo.Revit.SortAndCope.Forms;
using LanmeNo.Revit.SortAndCope.Properties;
using LanmeNo.Revit.SortAndCope.Utilities;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.SortAndCope.ExternalCommands
{
    public class ExternalCommandCopingAlong
    {
        /// <summary>
        /// Set by CopingAlong before it calls MakeCoping, which takes its document from this field
        /// because it has no document parameter.
        /// </summary>
        public static UIApplication _uiApp;
        /// <summary>
        /// Returns Succeeded on every path: a null uiApp, a rejected selection, a cancelled dialog
        /// and a caught exception all give the same result. The outcome shows only as messages or
        /// model changes.
        /// </summary>
        public static Result CopingAlong(UIApplication uiApp, bool UseCut = false)
        {
            Result result = Result.Succeeded;
            if (uiApp != null)
            {
                // Created before the selection checks so that both the cancel branch and the catch
                // block can roll it back. It is started only once the checks pass, so the
                // message-and-return paths never open it.
                Transaction tr = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("commandCopeAlong"));
                try
                {
                    UseCut = false;
                    _uiApp = uiApp;

                    Dictionary<string, object> m_params = new Dictionary<string, object>();

                    List<FamilyInstance> _selectedBeams = new List<FamilyInstance>();

                    // Only FamilyInstance elements are kept. Other selected elements are dropped
                    // silently, so one beam selected together with a non-instance element still
                    // counts as a single beam.
                    ICollection<Element> selection = SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument);
                    foreach (Element e in selection)
                    {
                        if (e is FamilyInstance)
                        {
                            _selectedBeams.Add(e as FamilyInstance);
                        }
                    }

                    // No instance or more than one gives message008. A single instance outside
                    // structural framing gives message011.
                    if (_selectedBeams.Count == 1)
                    {
                        // The category id is compared as an integer with the built-in enum value
                        // cast to long.
                        if (_selectedBeams[0].Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming)
                        {
                            // The transaction is already open while the dialog is shown, which is
                            // why a cancelled dialog must roll it back below.
                            tr.Start();
                            if(!UseCut)
                            {
                                m_params["CopingDistanceTo"] = Convert.ToDouble(Revit.Extentions.Utilities.RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", "0")).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document);
                                // The dictionary goes in by ref, and the distance is then read
                                // back from the form's own m_params, so whatever the form stored
                                // there is what gets used.
                                GetCopingDistanceForm _getParForm = new GetCopingDistanceForm(uiApp.ActiveUIDocument.Document, ref m_params);
                                _getParForm.ShowDialog();

                                m_params = _getParForm.m_params;
                                System.Windows.Forms.DialogResult dialogResult = _getParForm.DialogResult;
                                _getParForm.Dispose();

                                // Any result other than OK, including closing the window, rolls
                                // back the started transaction and returns before the distance is
                                // saved.
                                if (dialogResult != System.Windows.Forms.DialogResult.OK)
                                {
                                    if (tr != null)
                                    {
                                        if (tr.GetStatus() == TransactionStatus.Started)
                                        {
                                            tr.RollBack();
                                        }
                                    }
                                    return result;
                                }

                                m_params["CopingDistanceTo"] = Convert.ToDouble(m_params["CopingDistanceTo"]).Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
                                // Saved before any coping is attempted, so the value is remembered
                                // for the next run even when no member ends up coped.
                                Revit.Extentions.Utilities.RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString(m_params["CopingDistanceTo"]));

                                MakeCoping(_selectedBeams[0], (double)m_params["CopingDistanceTo"]);
                            }
                            else
                            {
                                MakeCoping(_selectedBeams[0], 0, true);
                            }
                            // Commits whether or not any member was coped. MakeCoping swallows
                            // exceptions per member, so one failing member does not undo the
                            // changes made to the others.
                            tr.Commit();
                        }
                        else
                        {
                            UtilitiesSortCope.ShowMessage("message011", Core.Core.FormProgressTitle);
                            return result;
                        }
                    }
                    else
                    {
                        UtilitiesSortCope.ShowMessage("message008", Core.Core.FormProgressTitle);
                        return result;
                    }
                }
                catch (Exception ex)
                {
                    if (tr != null)
                    {
                        if (tr.GetStatus() == TransactionStatus.Started)
                        {
                            tr.RollBack();
                        }
                    }
                    Autodesk.Revit.UI.TaskDialog.Show(Localization.GetString("commandCopeAlong"), ex.Message);
                }
            }
            return result;
        }
        /// <summary>
        /// Changes the model, so the caller must have a transaction open. If the main beam fails
        /// Core.Core.isBeam, nothing happens.
        /// </summary>
        public static void MakeCoping(FamilyInstance oMainBeam, double copingDistance, bool useCut = false)
        {
            if (!Core.Core.isBeam(oMainBeam)) return;
            
            LocationCurve llMainBeam = oMainBeam.Location as LocationCurve;
            Line lLine = null;
            // Half of the GetBeamBTransformed value, computed once and passed to CalculateDelta
            // for every member found.
            double mainBeamOyOffset = BeamUtils.GetBeamBTransformed(oMainBeam) / 2;
                
            // Only a straight location curve assigns lLine, which every later intersection and
            // projection test uses.
            if (llMainBeam.Curve is Line)
            {
                lLine = llMainBeam.Curve as Line;
                XYZ line_Point1 = lLine.GetEndPoint(0);
                XYZ line_Point2 = lLine.GetEndPoint(1);
            }

            if (lLine == null) return;

            FilteredElementCollector boudingBoxCollector = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
            // When the main beam has no bounding box, the search falls back to every structural
            // framing instance in the document.
            BoundingBoxXYZ boundingbox = oMainBeam.get_BoundingBox(null);

            if (boundingbox != null)
            {
                Autodesk.Revit.DB.Outline bbOutline = new Autodesk.Revit.DB.Outline(boundingbox.Min, boundingbox.Max);
                // A positive tolerance of 1.0 internal unit enlarges the outline, so members that
                // end just short of the main beam's box are still collected.
                BoundingBoxIntersectsFilter bbFilter = new BoundingBoxIntersectsFilter(bbOutline, 1.0);
                boudingBoxCollector = boudingBoxCollector.WherePasses(bbFilter).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }
            else
            {
                boudingBoxCollector = boudingBoxCollector.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }

            foreach (FamilyInstance fI in boudingBoxCollector.ToElements())
            {
                try
                {
                    if (!Core.Core.isBeam(fI))
                        continue;

                    LocationCurve llBeam = fI.Location as LocationCurve;

                    if (llBeam.Curve is Line)
                    {
                        Line lBeam = llBeam.Curve as Line;

                        // Overlap is the result when the two lines meet or cross. Parallel or skew
                        // members that never touch the main line are skipped.
                        if (lLine.Intersect(lBeam) == SetComparisonResult.Overlap)
                        {
                            if (!useCut)
                            {
                                // The extension is worked out from both lines, the half-width
                                // value and the member itself, before checking which end touches.
                                double delta = Core.Core.CalculateDelta(lLine, lBeam, mainBeamOyOffset, fI);

                                // The start point is tested first. An end counts as touching when
                                // it projects within 0.001 internal units of the main line. For
                                // example, a member from (0,0,0) to (10,0,0) meeting a main line
                                // at x = 10 fails the start test and matches the end test, so it
                                // gets the end extension. A member crossing the main line mid-span
                                // matches neither test and is skipped uncoped.
                                if (Math.Abs(lLine.Project(lBeam.GetEndPoint(0)).Distance) < 0.001)
                                {
                                    SortCopeUtilities.SetStartExtension(fI, delta);
                                }
                                else if (Math.Abs(lLine.Project(lBeam.GetEndPoint(1)).Distance) < 0.001)
                                {
                                    SortCopeUtilities.SetEndExtension(fI, delta);
                                }
                                else {
                                    continue;
                                }

                                // Coping is added only after the extension is set. CUT_BACK_OFFSET
                                // then takes copingDistance in internal units; members without
                                // that parameter are coped but keep their offset.
                                fI.AddCoping(oMainBeam);
                                Parameter param_proj = fI.GetParameter(BuiltInParameter.CUT_BACK_OFFSET);
                                if (param_proj != null)
                                    param_proj.Set(copingDistance);
                            }
                            else
                            {
                                // The cut branch makes the main beam cut the member with split
                                // faces. Members Revit refuses to cut are skipped, and the reason
                                // is not examined.
                                CutFailureReason reason;
                                if (SolidSolidCutUtils.CanElementCutElement(oMainBeam, fI, out reason))
                                {
                                    SolidSolidCutUtils.AddCutBetweenSolids(_uiApp.ActiveUIDocument.Document, fI, oMainBeam, CutUtils.CUT_SPLIT_FACES);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
        /// <summary>
        /// Same search and coping as MakeCoping, but the collector and the solid cut use the doc
        /// passed in rather than _uiApp, so it can run on any model. The caller must still hold an
        /// open transaction.
        /// </summary>
        public static void MakeCopingEPP(Document doc, FamilyInstance oMainBeam, double copingDistance, bool useCut = false)
        {
            if (!Core.Core.isBeam(oMainBeam)) return;

            LocationCurve llMainBeam = oMainBeam.Location as LocationCurve;
            Line lLine = null;
            double mainBeamOyOffset = BeamUtils.GetBeamBTransformed(oMainBeam) / 2;

            if (llMainBeam.Curve is Line)
            {
                lLine = llMainBeam.Curve as Line;
                XYZ line_Point1 = lLine.GetEndPoint(0);
                XYZ line_Point2 = lLine.GetEndPoint(1);
            }

            FilteredElementCollector boudingBoxCollector = new FilteredElementCollector(doc);
            BoundingBoxXYZ boundingbox = oMainBeam.get_BoundingBox(null);

            if (boundingbox != null)
            {
                Autodesk.Revit.DB.Outline bbOutline = new Autodesk.Revit.DB.Outline(boundingbox.Min, boundingbox.Max);
                BoundingBoxIntersectsFilter bbFilter = new BoundingBoxIntersectsFilter(bbOutline, 1.0);
                boudingBoxCollector = boudingBoxCollector.WherePasses(bbFilter).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }
            else
            {
                boudingBoxCollector = boudingBoxCollector.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }

            foreach (FamilyInstance fI in boudingBoxCollector.ToElements())
            {
                try
                {
                    if (!Core.Core.isBeam(fI))
                        continue;

                    LocationCurve llBeam = fI.Location as LocationCurve;

                    if (llBeam.Curve is Line)
                    {
                        Line lBeam = llBeam.Curve as Line;

                        if (lLine.Intersect(lBeam) == SetComparisonResult.Overlap)
                        {
                            if (!useCut)
                            {
                                double delta = Core.Core.CalculateDelta(lLine, lBeam, mainBeamOyOffset, fI);

                                if (Math.Abs(lLine.Project(lBeam.GetEndPoint(0)).Distance) < 0.001)
                                {
                                    SortCopeUtilities.SetStartExtension(fI, delta);
                                }
                                else if (Math.Abs(lLine.Project(lBeam.GetEndPoint(1)).Distance) < 0.001)
                                {
                                    SortCopeUtilities.SetEndExtension(fI, delta);
                                }
                                else
                                {
                                    continue;
                                }

                                fI.AddCoping(oMainBeam);
                                Parameter param_proj = fI.GetParameter(BuiltInParameter.CUT_BACK_OFFSET);
                                if (param_proj != null)
                                    param_proj.Set(copingDistance);
                            }
                            else
                            {
                                CutFailureReason reason;
                                if (SolidSolidCutUtils.CanElementCutElement(oMainBeam, fI, out reason))
                                {
                                    SolidSolidCutUtils.AddCutBetweenSolids(doc, fI, oMainBeam, CutUtils.CUT_SPLIT_FACES);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
        /// <summary>
        /// Finds members exactly as MakeCoping does and, for each member with an end on the main
        /// beam's line, removes every coping it has, not only the main beam's. The caller must hold
        /// an open transaction.
        /// </summary>
        public static void UnCope(Document doc, FamilyInstance oMainBeam, double copingDistance, bool useCut = false)
        {
            if (!Core.Core.isBeam(oMainBeam)) return;

            LocationCurve llMainBeam = oMainBeam.Location as LocationCurve;
            Line lLine = null;
            double mainBeamOyOffset = BeamUtils.GetBeamBTransformed(oMainBeam) / 2;

            if (llMainBeam.Curve is Line)
            {
                lLine = llMainBeam.Curve as Line;
                XYZ line_Point1 = lLine.GetEndPoint(0);
                XYZ line_Point2 = lLine.GetEndPoint(1);
            }

            FilteredElementCollector boudingBoxCollector = new FilteredElementCollector(doc);
            BoundingBoxXYZ boundingbox = oMainBeam.get_BoundingBox(null);

            if (boundingbox != null)
            {
                Autodesk.Revit.DB.Outline bbOutline = new Autodesk.Revit.DB.Outline(boundingbox.Min, boundingbox.Max);
                BoundingBoxIntersectsFilter bbFilter = new BoundingBoxIntersectsFilter(bbOutline, 1.0);
                boudingBoxCollector = boudingBoxCollector.WherePasses(bbFilter).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }
            else
            {
                boudingBoxCollector = boudingBoxCollector.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }

            foreach (FamilyInstance fI in boudingBoxCollector.ToElements())
            {
                try
                {
                    if (!Core.Core.isBeam(fI))
                        continue;

                    LocationCurve llBeam = fI.Location as LocationCurve;

                    if (llBeam.Curve is Line)
                    {
                        Line lBeam = llBeam.Curve as Line;
                        
                        if (lLine.Intersect(lBeam) == SetComparisonResult.Overlap)
                        {
                            var delta = Core.Core.CalculateDelta(lLine, lBeam, mainBeamOyOffset, fI);
                            // A member is uncoped when either end lies within 0.001 internal units
                            // of the main line. Members crossing it mid-span keep their copings.
                            if (Math.Abs(lLine.Project(lBeam.GetEndPoint(0)).Distance) < 0.001 
                                || Math.Abs(lLine.Project(lBeam.GetEndPoint(1)).Distance) < 0.001)
                                {
                                // A null result means there is nothing to remove, so the member is
                                // skipped.
                                ElementSet copings = ElementInfoUtils.GetCopings(fI);
                                if (copings != null)
                                {
                                    foreach (FamilyInstance coping in copings)
                                    {
                                        fI.RemoveCoping(coping);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
    }
}
