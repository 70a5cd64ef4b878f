/*
 * Adds copes where the straight location lines of the selected structural framing cross other
 * beams in the document. CopingSelected gathers the selection, gets the cope distance through
 * GetCopingDistanceForm and the registry, collects every framing instance with GetAllBeams, then
 * runs MakeCoping4SelectedAutomatic for each selected beam against that list inside one
 * transaction. At each crossing the beam's start or end extension is set from the crossing angle
 * and beam widths, a cope is added and the cope distance parameter is set. The static _uiApp must
 * be assigned before GetAllBeams runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ac.Mui;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.SortAndCope.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using LanmeNo.Revit.SortAndCope.Core;
using Autodesk.Revit.DB.Plumbing;
using LanmeNo.ElementUtils.CutUtils;
using LanmeNo.Revit.SortAndCope.Properties;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.SortAndCope.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.UnitUtilities;

namespace LanmeNo.Revit.SortAndCope.ExternalCommands
{
    public class ExternalCommandCopingSelected
    {
        /// <summary>
        /// Filled only by MakeCoping4Selected and MakeCoping4SelectedAutomatic1, once per cope
        /// added, so a beam coped at both ends appears twice; nothing in this class clears it, so
        /// it grows for as long as the class stays loaded.
        /// </summary>
        public static List<FamilyInstance> CopedBeams = new List<FamilyInstance>();
        /// <summary>
        /// Set by CopingSelected and read by GetAllBeams, so GetAllBeams only works after
        /// CopingSelected has stored an application here.
        /// </summary>
        public static UIApplication _uiApp;

        /// <summary>
        /// Returns Succeeded on every path, including when uiApp is null, the dialog is cancelled
        /// or an exception is caught, so the result does not tell the caller whether copes were
        /// made.
        /// </summary>
        public static Result CopingSelected(UIApplication uiApp, bool UseCut = false)
        {
            Result rs = Result.Succeeded;

            if (uiApp != null)
            {
                // Created before any model change but only started after the dialog, so a
                // cancelled dialog leaves the model untouched.
                Transaction trans = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("commandCopingSelected"));
                try
                {
                    UseCut = false;
                    _uiApp = uiApp;
                    Dictionary<string, object> d = new Dictionary<string, object>();
                    List<FamilyInstance> beams = new List<FamilyInstance>();
                    foreach (var el in SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument))
                    {
                        // Keeps only family instances whose category id equals a fixed built-in
                        // id; other selected elements are ignored, and an empty result shows
                        // message005 instead of the dialog.
                        if (el is FamilyInstance && el.Category.Id.IntOrLong() == -2001320L)
                        {
                            beams.Add(el as FamilyInstance);
                        }
                    }
                    if (beams.Count > 0)
                    {
                        if (!UseCut)
                        {
                            // The registry keeps the distance in API units as a string, defaulting
                            // to "0" on first use, and it is converted to document display units
                            // so the form shows it in the project's units.
                            d["CopingDistanceTo"] = Convert.ToDouble(RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", "0")).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document);
                            var frm = new GetCopingDistanceForm(uiApp.ActiveUIDocument.Document, ref d);
                            frm.ShowDialog();
                            // The form's parameter dictionary replaces d before the result is
                            // checked, so the value read on the next line is whatever the user
                            // entered.
                            d = frm.m_params;
                            if (frm.DialogResult != DialogResult.OK)
                                return rs;
                            // Converted back to API units before saving, so the next load and
                            // FromApi conversion round-trips to the same displayed value.
                            d["CopingDistanceTo"] = Convert.ToDouble(d["CopingDistanceTo"]).Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
                            RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString(d["CopingDistanceTo"]));
                        }

                        // Every framing instance in the document is collected, not just the
                        // selection, so a selected beam can be coped against any beam it meets.
                        List<FamilyInstance> beams1 = GetAllBeams();

                        // The coping methods used here change the model without opening
                        // transactions themselves, so they rely on this transaction being started.
                        trans.Start();
                        foreach (FamilyInstance beam1 in beams)
                        {
                            if (!UseCut)
                            {
                                MakeCoping4SelectedAutomatic(beam1, (double)d["CopingDistanceTo"], ref beams1, false);
                            }
                            else
                            {
                                MakeCoping4SelectedAutomatic(beam1, 0, ref beams1, UseCut);
                            }
                        }
                        trans.Commit();
                    }
                    else
                    {
                        UtilitiesSortCope.ShowMessage("message005", Core.Core.FormProgressTitle);
                        return Result.Succeeded;
                    }
                }
                catch
                {
                    // Any exception rolls back everything done inside the outer transaction, so
                    // either all selected beams are coped or none are.
                    if (trans != null && trans.GetStatus() == TransactionStatus.Started)
                    {
                        trans.RollBack();
                    }
                }
            }

            return rs;
        }


        /// <summary>
        /// Unlike the automatic variants, this opens and commits its own transactions for each
        /// cope, so doc must have no transaction open when it is called.
        /// </summary>
        public static void MakeCoping4Selected(FamilyInstance oBeam, double copingDistance, ref List<FamilyInstance> lstBeams, Document doc)
        {
            if (!oBeam.isBeam()) return;

            LocationCurve oLineOrig = oBeam.Location as LocationCurve;

            Line vLine = null;
            // If the beam's location is not a straight line, vLine stays null, and each Intersect
            // call below then goes into the per-beam catch.
            if (oLineOrig.Curve is Line)
            {
                vLine = oLineOrig.Curve as Line;
                XYZ vOrig0 = CurveUtils.GetEndPoint(vLine, 0);
                XYZ vOrig1 = CurveUtils.GetEndPoint(vLine, 1);
            }

            foreach (FamilyInstance beam2 in lstBeams)
            {
                try
                {
                    if (!beam2.isBeam()) continue;
                    LocationCurve oLine2 = beam2.Location as LocationCurve;
                    if (oLine2.Curve is Line)
                    {
                        Line line2 = oLine2.Curve as Line;
                        // Overlap is the Revit result for two curves that meet at a point, so only
                        // beams whose location lines actually touch this one are processed.
                        if (line2.Intersect(vLine) == SetComparisonResult.Overlap)
                        {
                            // Reads the width from this beam's own type, trying "b" then "bf";
                            // when neither gives a value the extension step is skipped but the
                            // cope is still added.
                            object oTemp = ParameterUtilsAc.GetValue(oBeam.Symbol, "b", "bf");
                            if (oTemp != null)
                            {
                                double i = (double)oTemp/2;
                                double x = 0;
                                double angle = BeamUtils.Angle(beam2, oBeam);
                                // Angles within 0.001 radians of a right angle use the half width
                                // directly, which keeps the division below away from a
                                // near-vertical tangent; for example, a width of 0.5 gives x =
                                // 0.25.
                                if (Math.Abs(angle - Math.PI / 2) > 0.001)
                                {
                                    // Folds obtuse angles onto their acute supplement, so 2π/3
                                    // becomes π/3 and both directions of the same crossing give
                                    // the same extension.
                                    if (angle > Math.PI / 2)
                                        angle = Math.PI - angle;
                                    // Both terms use the same width from this beam's type: with a
                                    // half width of 0.25 at π/6, the first term is 0.25 / 0.5 =
                                    // 0.5, and half the width divided by Core.Core.Tangent(π/6) is
                                    // added.
                                    x = i / Math.Sin(angle) + (double)(ParameterUtilsAc.GetValue(oBeam.Symbol, "b", "bf")) / 2 / Core.Core.Tangent(angle);
                                }
                                else
                                {
                                    x = i;
                                }

                                // An end counts as touching the other beam when its projection
                                // onto line2 is within 0.001 internal units; the start end is
                                // tried first, so it wins when both ends lie on line2.
                                if (Math.Abs(line2.Project(CurveUtils.GetEndPoint(vLine, 0)).Distance) < 0.001)
                                {
                                    SortCopeUtilities.SetStartExtension(oBeam, x);
                                }
                                else if (Math.Abs(line2.Project(CurveUtils.GetEndPoint(vLine, 1)).Distance) < 0.001)
                                {
                                    SortCopeUtilities.SetEndExtension(oBeam, x);
                                }
                                else
                                {
                                    // When neither end lies on the other line, the beams cross
                                    // mid-span and this pair gets no cope.
                                    continue;
                                }
                            }

                            Transaction trans = new Transaction(doc);
                            using (trans)
                            {
                                trans.Start("Adding Coping");
                                oBeam.AddCoping(beam2);
                                trans.Commit();
                                // Recorded only after the cope transaction commits, so a failure in
                                // AddCoping leaves the beam out of CopedBeams.
                                CopedBeams.Add(oBeam);

                                trans.Start("changing distance");
                                // The parameter is chosen by a fixed built-in id; when the beam does
                                // not have it, the cope stays with its default distance.
                                Parameter partTo = ParameterUtilsAc.GetParameter(oBeam, (BuiltInParameter)(-1001559L));
                                if (partTo != null)
                                {
                                    partTo.Set(copingDistance);
                                }
                                trans.Commit();
                            }
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Same flow as MakeCoping4Selected but with no transactions of its own, so the caller must
        /// have one started; the extension uses beam2's width from GetBeamBTransformed for the
        /// first term and oBeam's for the second.
        /// </summary>
        public static void MakeCoping4SelectedAutomatic1(FamilyInstance oBeam, double copingDistance, ref List<FamilyInstance> lstBeams, Document doc)
        {
            if (!oBeam.isBeam()) return;

            LocationCurve oLineOrig = oBeam.Location as LocationCurve;
            
            Line vLine = null;
            if (oLineOrig.Curve is Line)
            {
                vLine = oLineOrig.Curve as Line;
                XYZ vOrig0 = CurveUtils.GetEndPoint(vLine, 0);
                XYZ vOrig1 = CurveUtils.GetEndPoint(vLine, 1);
            }

            foreach (FamilyInstance beam2 in lstBeams)
            {
                try
                {
                    if (!beam2.isBeam()) continue;
                    LocationCurve oLine2 = beam2.Location as LocationCurve;
                    if (oLine2.Curve is Line)
                    {
                        Line line2 = oLine2.Curve as Line;
                        if (line2.Intersect(vLine) == SetComparisonResult.Overlap)
                        {

                            // Half of the other beam's width from GetBeamBTransformed, in contrast
                            // to MakeCoping4Selected, which reads only this beam's type.
                            double i = beam2.GetBeamBTransformed() / 2;
                            double x = 0;
                            double angle = BeamUtils.Angle(beam2, oBeam);
                            
                            if (Math.Abs(angle - Math.PI / 2) > 0.001)
                            {
                                if (angle > Math.PI / 2)
                                    angle = Math.PI - angle; 
                                
                                double sizeB = oBeam.GetBeamBTransformed();
                                x = i / Math.Sin(angle) + sizeB / 2 / Core.Core.Tangent(angle);
                            }
                            else
                            {
                                x = i;
                            }

                            if (Math.Abs(line2.Project(CurveUtils.GetEndPoint(vLine, 0)).Distance) < 0.001)
                            {
                                SortCopeUtilities.SetStartExtension(oBeam, x);
                            }
                            else if (Math.Abs(line2.Project(CurveUtils.GetEndPoint(vLine, 1)).Distance) < 0.001)
                            {
                                SortCopeUtilities.SetEndExtension(oBeam, x);
                            }
                            else
                            {
                                continue;
                            }
                            // Reached only when one of this beam's ends lies on line2, so mid-span
                            // crossings are never coped.
                            oBeam.AddCoping(beam2);
                            
                           CopedBeams.Add(oBeam);

                            Parameter partTo = ParameterUtilsAc.GetParameter(oBeam, (BuiltInParameter)(-1001559L));
                            if (partTo != null)
                            {
                                partTo.Set(copingDistance);
                            }
                        }
                    }
                }
                catch (Exception) { }
            }
        }


        /// <summary>
        /// The variant CopingSelected calls; it changes the model directly and needs an open
        /// transaction. With useCut it adds a solid cut instead of a cope, and uiApp is needed only
        /// for that path.
        /// </summary>
        public static void MakeCoping4SelectedAutomatic(FamilyInstance oBeam, double copingDistance, ref List<FamilyInstance> lstBeams, bool useCut = false, UIApplication uiApp = null, bool useBAlways = false)
        {
            if (!oBeam.isBeam()) return;

            LocationCurve oLineOrig = oBeam.Location as LocationCurve;

            Line vLine = null;
            if (oLineOrig.Curve is Line)
            {
                vLine = oLineOrig.Curve as Line;
                XYZ vOrig0 = CurveUtils.GetEndPoint(vLine, 0);
                XYZ vOrig1 = CurveUtils.GetEndPoint(vLine, 1);
            }

            foreach (FamilyInstance beam2 in lstBeams)
            {
                try
                {
                    if (!beam2.isBeam()) continue;
                    LocationCurve oLine2 = beam2.Location as LocationCurve;
                    if (oLine2.Curve is Line)
                    {
                        Line line2 = oLine2.Curve as Line;    
                        if (line2.Intersect(vLine) == SetComparisonResult.Overlap)
                        {
                            if (!useCut)
                            {
                                double i = beam2.GetBeamBTransformed() / 2;
                                // With useBAlways the first term uses the full GetBeamB value of
                                // beam2, not half of it, and sizeB below also comes from GetBeamB.
                                if (useBAlways)
                                {
                                    i = beam2.GetBeamB();
                                }
                                double x = 0;
                                double angle = BeamUtils.Angle(beam2, oBeam);

                                if (Math.Abs(angle - Math.PI / 2) > 0.001)
                                {
                                    if (angle > Math.PI / 2)
                                        angle = Math.PI - angle;

                                    double sizeB = oBeam.GetBeamBTransformed();
                                    if (useBAlways)
                                    {
                                        sizeB = oBeam.GetBeamB();
                                    }
                                    // Same extension rule as the other variants: at π/3 with i =
                                    // 0.25 the first term is 0.25 / sin(π/3), about 0.289, before
                                    // the sizeB term is added.
                                    x = i / Math.Sin(angle) + sizeB / 2 / Core.Core.Tangent(angle);
                                }
                                else
                                {
                                    x = i;
                                }

                                if (Math.Abs(line2.Project(CurveUtils.GetEndPoint(vLine, 0)).Distance) < 0.001)
                                {
                                    SortCopeUtilities.SetStartExtension(oBeam, x);
                                }
                                else if (Math.Abs(line2.Project(CurveUtils.GetEndPoint(vLine, 1)).Distance) < 0.001)
                                {
                                    SortCopeUtilities.SetEndExtension(oBeam, x);
                                }
                                else
                                {
                                    continue;
                                }
                                // Unlike the two variants above, this one does not add the beam to
                                // CopedBeams.
                                oBeam.AddCoping(beam2);

                                Parameter partTo = ParameterUtilsAc.GetParameter(oBeam, (BuiltInParameter)(-1001559L));
                                if (partTo != null)
                                {
                                    partTo.Set(copingDistance);
                                }
                            }
                            else
                            {
                                CutFailureReason cutFailureReason = new CutFailureReason();
                                // Cuts are only attempted when the API reports oBeam can cut
                                // beam2; the failure reason is not used.
                                if (SolidSolidCutUtils.CanElementCutElement(oBeam, beam2, out cutFailureReason))
                                {
                                    if (uiApp != null)
                                    {
                                        // beam2 is passed first, so it is the solid that gets cut
                                        // and oBeam is the cutting solid.
                                        SolidSolidCutUtils.AddCutBetweenSolids(uiApp.ActiveUIDocument.Document, beam2, oBeam, CutUtils.CUT_SPLIT_FACES);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Reads the document through the static _uiApp, so it must be called only after
        /// CopingSelected has set it.
        /// </summary>
        public static List<FamilyInstance> GetAllBeams()
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            // OfClass and OfCategory together keep only family instances in the structural framing
            // category, and ToElements returns them all at once.
            var beamCollector = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralFraming).ToElements();
            foreach (FamilyInstance beam in beamCollector)
            {
                beams.Add(beam);               
            }
            return beams;
        }

        /// <summary>
        /// Same coping and cut logic as MakeCoping4SelectedAutomatic without useBAlways;
        /// inverseBeams only decides which of the two beams is cut when useCut is set.
        /// </summary>
        public static void MakeCoping4SelectedAutomaticInverse(FamilyInstance oBeam, double copingDistance, ref List<FamilyInstance> lstBeams, bool useCut = false, UIApplication uiApp = null, bool inverseBeams = false)
        {
            if (!oBeam.isBeam())
                return;

            LocationCurve oLineOrig = oBeam.Location as LocationCurve;

            Line vLine = null;
            if (oLineOrig.Curve is Line)
            {
                vLine = oLineOrig.Curve as Line;
                XYZ vOrig0 = CurveUtils.GetEndPoint(vLine, 0);
                XYZ vOrig1 = CurveUtils.GetEndPoint(vLine, 1);
            }

            foreach (FamilyInstance beam2 in lstBeams)
            {
                try
                {
                    if (!beam2.isBeam()) continue;
                    LocationCurve oLine2 = beam2.Location as LocationCurve;
                    if (oLine2.Curve is Line)
                    {
                        Line line2 = oLine2.Curve as Line;
                        if (line2.Intersect(vLine) == SetComparisonResult.Overlap)
                        {
                            if (!useCut)
                            {
                                double i = beam2.GetBeamBTransformed() / 2;
                                double x = 0;
                                double angle = BeamUtils.Angle(beam2, oBeam);
                                if (Math.Abs(angle - Math.PI / 2) > 0.001)
                                {
                                    if (angle > Math.PI / 2)
                                        angle = Math.PI - angle;
                                    double sizeB = oBeam.GetBeamBTransformed();
                                    x = i / Math.Sin(angle) + sizeB / 2 / Core.Core.Tangent(angle);
                                }
                                else
                                {
                                    x = i;
                                }

                                if (Math.Abs(line2.Project(CurveUtils.GetEndPoint(vLine, 0)).Distance) < 0.001)
                                {
                                    SortCopeUtilities.SetStartExtension(oBeam, x);
                                }
                                else if (Math.Abs(line2.Project(CurveUtils.GetEndPoint(vLine, 1)).Distance) < 0.001)
                                {
                                    SortCopeUtilities.SetEndExtension(oBeam, x);
                                }
                                else
                                {
                                    continue;
                                }
                                
                                oBeam.AddCoping(beam2);
                                
                                Parameter partTo = ParameterUtilsAc.GetParameter(oBeam, (BuiltInParameter)(-1001559L));
                                if (partTo != null)
                                {
                                    partTo.Set(copingDistance);
                                }                               
                            }
                            else
                            {
                                CutFailureReason cutFailureReason = new CutFailureReason();
                                if (SolidSolidCutUtils.CanElementCutElement(inverseBeams ? beam2 : oBeam, inverseBeams ? oBeam : beam2, out cutFailureReason))
                                {
                                    if (uiApp != null)
                                    {
                                        // By default beam2 is cut by oBeam; with inverseBeams the
                                        // roles swap and oBeam is cut by beam2.
                                        if (!inverseBeams)
                                        {
                                            SolidSolidCutUtils.AddCutBetweenSolids(uiApp.ActiveUIDocument.Document, beam2, oBeam);
                                        }
                                        else
                                        {
                                            SolidSolidCutUtils.AddCutBetweenSolids(uiApp.ActiveUIDocument.Document, oBeam, beam2);
                                        }
                                    }                                        
                                }
                            }
                        }
                    }
                }
                catch (Exception) { }
            }
        }
    }
}
