/*
 * Extends and copes every straight structural framing member that runs between two selected main
 * beams, or solid-cuts it instead. CopingBetween checks the selection and starts a transaction. It
 * then shows a dialog seeded with the coping distance saved in the registry, saves the entered
 * value back, calls MakeCoping and commits. Cancelling the dialog rolls the transaction back.
 * MakeCoping gathers candidate members near both main beams and keeps those whose line meets both
 * main beam lines with an end on each. It extends those ends by an angle-dependent amount and
 * copes them against both beams; on the cut path it adds solid cuts instead. MakeCopingEPP repeats
 * the same steps but takes its document from the first main beam instead of the shared static
 * _uiApp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using LanmeNo.Revit.Extentions.Utilities;
using Application = Autodesk.Revit.ApplicationServices.Application;
using BoundingBoxIntersectsFilter = Autodesk.Revit.DB.BoundingBoxIntersectsFilter;
using ElementId = Autodesk.Revit.DB.ElementId;
using View = Autodesk.Revit.DB.View;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.SortAndCope.Utilities;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.SortAndCope.ExternalCommands
{
    public class ExternalCommandCopingBetween
    {
        /// <summary>
        /// Set by CopingBetween before it calls MakeCoping, which reads the active document from
        /// it; calling MakeCoping directly needs this assigned first.
        /// </summary>
        public static UIApplication _uiApp;
        /// <summary>
        /// A wrong selection and a cancelled dialog return Result.Succeeded, a caught exception or a
        /// failed commit returns Result.Failed; a null uiApp does nothing. The transaction is created up front but
        /// started only after the selection passes both checks.
        /// </summary>
        public static Result CopingBetween(UIApplication uiApp, bool UseCut = false)
        {
            var res = Result.Succeeded;
            if (uiApp != null)
            {
                var t = new Transaction(uiApp.ActiveUIDocument.Document, Ac.Mui.Localization.GetString("commandCopingBetween"));
                try
                {
                    // The UseCut argument is overwritten here, so this method always takes the
                    // coping branch below.
                    UseCut = false;
                    _uiApp = uiApp;
                    var args = new Dictionary<string, object>();
                    var oBeams = new List<FamilyInstance>();
                    // Only family instances are kept, so other selected elements are dropped
                    // before the count; two beams plus a grid still pass the count of two.
                    foreach (var el in SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument))
                    {
                        if (el is FamilyInstance)
                        {
                            oBeams.Add(el as FamilyInstance);
                        }
                    }
                    // Exactly two instances are required; one or three gives message010 and starts
                    // no transaction.
                    if (oBeams.Count == 2)
                    {
                        // Both selected instances must be structural framing, compared by category
                        // id value against the built-in enum; otherwise message010 is shown.
                        if (oBeams[0].Category.Id.IntOrLong() == (int)BuiltInCategory.OST_StructuralFraming & oBeams[1].Category.Id.IntOrLong() == (int)BuiltInCategory.OST_StructuralFraming)
                        {
                            // A failure to start is swallowed; the commit and rollback calls later
                            // only act when the status reads Started, and any edit made without a
                            // started transaction throws into the outer catch.
                            try
                            {
                                // начали транзакцию
                                t.Start();
                            }
                            catch { }

                            {
                                // The saved default is read as a string with "0" as fallback and
                                // converted from API length into the document's display length, so
                                // the dialog shows it in the user's units.
                                if (!UseCut)
                                {
                                    // задаем расстояние копинга
                                    args["CopingDistanceTo"] = UnitsFromApiConversionExtensionMethods.Document_Length_DUT_FromApi(Convert.ToDouble(RegistryConfig.LoadLastValue(Properties.Resources.SoftwareName, "SetDefaultCopingDistanceTo", "0")), _uiApp.ActiveUIDocument.Document, -1);
                                    // args is passed by ref and the form's m_params is read back
                                    // whatever the dialog result; only an OK result uses the
                                    // value.
                                    var getCopingDistanceForm = new Forms.GetCopingDistanceForm(_uiApp.ActiveUIDocument.Document, ref args);
                                    getCopingDistanceForm.ShowDialog();
                                    args = getCopingDistanceForm.m_params;
                                    if (getCopingDistanceForm.DialogResult == System.Windows.Forms.DialogResult.OK)
                                    {
                                        // The dialog value is in display units, so it is converted
                                        // back to API length before being saved and used; the
                                        // registry therefore always holds API length, which the
                                        // FromApi call above reverses on the next run.
                                        args["CopingDistanceTo"] = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(Convert.ToDouble(args["CopingDistanceTo"]), _uiApp.ActiveUIDocument.Document);
                                        RegistryConfig.SaveLastValue(Properties.Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString((args["CopingDistanceTo"])));
                                        // The first selected beam is passed as main beam 1 and the
                                        // second as main beam 2; each main beam's width feeds
                                        // the extension at its own end.
                                        MakeCoping(oBeams[0], oBeams[1], (double)args["CopingDistanceTo"], false);
                                    }
                                    else
                                    {
                                        // On cancel the untouched transaction is rolled back and
                                        // the registry keeps its previous value.
                                        if (t != null && t.GetStatus() == TransactionStatus.Started) { t.RollBack(); }
                                        return res;
                                    }
                                }
                                else
                                {
                                    MakeCoping(oBeams[0], oBeams[1], 0, UseCut);
                                }
                            }
                            // Commits only a transaction that actually started; a failure
                            // while committing makes the command report failure.
                            if (t != null && t.GetStatus() == TransactionStatus.Started) { if (t.Commit() != TransactionStatus.Committed) { return Result.Failed; } }
                        }
                        else
                        {
                            UtilitiesSortCope.ShowMessage("message010", Core.Core.FormProgressTitle);
                            return Result.Succeeded;
                        }
                    }
                    else
                    {
                        UtilitiesSortCope.ShowMessage("message010", Core.Core.FormProgressTitle);
                        return Result.Succeeded;
                    }
                }
                catch
                {
                    // Any exception from selection, the dialog or the coping rolls back every
                    // change made in this run.
                    if (t != null && t.GetStatus() == TransactionStatus.Started) { t.RollBack(); }
                    return Result.Failed;
                }
            }
            // закончили работу
            return Result.Succeeded;
        }
        /// <summary>
        /// Changes beam parameters, copes and cuts in _uiApp's active document, so it must run
        /// inside a started transaction. Nothing happens unless both main beams pass isBeam.
        /// </summary>
        public static void MakeCoping(FamilyInstance oMainBeam1, FamilyInstance oMainBeam2, double copingDistance, bool useCut = false)
        {
            if (!Core.Core.isBeam(oMainBeam1)) { return; }

            if (!Core.Core.isBeam(oMainBeam2)) { return; }
            var loc1 = oMainBeam1.Location as LocationCurve;
            Line curveFraming1 = null;
            var loc2 = oMainBeam2.Location as LocationCurve;
            Line curveFraming2 = null;
            // Only a straight location curve is taken; for any other curve the line stays null.
            if (loc1.Curve is Line)
            {
                curveFraming1 = loc1.Curve as Line;
            }
            if (loc2.Curve is Line)
            {
                curveFraming2 = loc2.Curve as Line;
            }

            FilteredElementCollector collector = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
            {

                // геометрия опорной линии
                var bbXYZ = oMainBeam1.get_BoundingBox(null);
                var bbXYZ2 = oMainBeam2.get_BoundingBox(null);


                if (bbXYZ != null)
                {
                    // Each outline is widened by a tolerance of 1.0 in API length, so members that
                    // stop just short of a main beam still pass. The AND filter keeps only
                    // elements whose boxes meet both beams' boxes, which narrows the set before
                    // the line tests.
                    var filter1 = new BoundingBoxIntersectsFilter(new Outline(bbXYZ.Min, bbXYZ.Max), 1.0);
                    var filter2 = new BoundingBoxIntersectsFilter(new Outline(bbXYZ2.Min, bbXYZ2.Max), 1.0);
                    LogicalAndFilter bboxFilter = new LogicalAndFilter(filter1, filter2);
                    collector = collector // all doc elems
                    .WherePasses(bboxFilter) // in outline
                        .OfCategory(BuiltInCategory.OST_StructuralFraming);
                }
                else
                {
                    // With no bounding box for the first main beam, every structural framing
                    // family instance in the document becomes a candidate.
                    collector = collector // all doc elems
                        .OfClass(typeof(FamilyInstance))
                        .OfCategory(BuiltInCategory.OST_StructuralFraming);
                }
            }
            // установили условия фильтра коллектора

            foreach (FamilyInstance oBeam in collector.ToElements())
            {
                // Candidates that are not beams by isBeam, or whose location curve is not a
                // straight line, are skipped.
                if (Core.Core.isBeam(oBeam))
                {
                    var loc = oBeam.Location as LocationCurve;
                    if (loc.Curve is Line)
                    {
                        Line curve = loc.Curve as Line;

                        // Overlap means the member's line meets each main beam line in a point;
                        // members parallel to either main beam, or not reaching both, are left
                        // alone.
                        if (curveFraming1.Intersect(curve) == SetComparisonResult.Overlap && curveFraming2.Intersect(curve) == SetComparisonResult.Overlap)
                        {
                            // логика копинга
                            if (!useCut)
                            {
                                // b11 is half of GetBeamBTransformed for the first main beam; it
                                // and the member's own GetBeamBTransformed feed the first extension
                                // formula below.
                                double b11 = oMainBeam1.GetBeamBTransformed() / 2;
                                double b12 = 0.0;
                                double ugol1 = oMainBeam1.Angle(oBeam);
                                // The angle is folded into 0..π/2, so a member meeting at 120° is
                                // treated like one at 60°.
                                if (ugol1 > Math.PI / 2) { ugol1 = Math.PI - ugol1; }
                                double h1 = oBeam.GetBeamBTransformed();
                                // Extension = b11 / sin(a) + h1 / 2 / Tangent(a). For example,
                                // with b11 = 0.25, h1 = 0.4, a = 60° and Tangent taken as tan:
                                // 0.25 / 0.866 ≈ 0.289 plus 0.2 / 1.732 ≈ 0.115 gives about 0.404.
                                // At a = 90° the first term is just b11.
                                b12 = b11 / Math.Sin(ugol1) + h1 / 2 / Core.Core.Tangent(ugol1);
                                double b21 = 0;
                                double ug22 = oMainBeam2.Angle(oBeam);
                                if (ug22 > Math.PI / 2) { ug22 = Math.PI - ug22; }
                                double h2 = oBeam.GetBeamBTransformed();
                                // b21 uses the second main beam's half-width and the member width,
                                // with the angle to the second main beam in place of the first.
                                b21 = oMainBeam2.GetBeamBTransformed() / 2 / Math.Sin(ug22) + h2 / 2 / Core.Core.Tangent(ug22);
                                var startExt = 0.0;
                                var endExt = 0.0;
                                // An end lies on a main beam when its projection distance to that
                                // beam's line is under 0.001. The start end is tested first, so it
                                // takes the extension when both ends qualify. A member with
                                // neither end on the first main beam is skipped before any change.
                                if (Math.Abs(curveFraming1.Project(CurveUtils.GetEndPoint(curve, 0)).Distance) < 0.001)
                                {
                                    startExt = b12;
                                }
                                else
                                {
                                    if (Math.Abs(curveFraming1.Project(CurveUtils.GetEndPoint(curve, 1)).Distance) < 0.001)
                                    {
                                        endExt = b12;
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                                // The same test is run against the second main beam; if it matches
                                // the end already matched to the first beam, its value replaces
                                // that one. A member with no end on the second main beam is
                                // skipped before any change.
                                if (Math.Abs(curveFraming2.Project(CurveUtils.GetEndPoint(curve, 0)).Distance) < 0.001)
                                {
                                    startExt = b21;
                                }
                                else
                                {
                                    if (Math.Abs(curveFraming2.Project(CurveUtils.GetEndPoint(curve, 1)).Distance) < 0.001)
                                    {
                                        endExt = b21;
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                                // Копинг
                                SortCopeUtilities.SetStartExtension(oBeam, startExt);
                                // Both extensions are always written, so an end that matched no
                                // main beam is set to 0.
                                SortCopeUtilities.SetEndExtension(oBeam, endExt);
                                // The member is coped against each main beam in turn; the coping
                                // distance is written only after both copes are added.
                                oBeam.AddCoping(oMainBeam1);
                                oBeam.AddCoping(oMainBeam2);
                                // The parameter may be absent on this instance, in which case the
                                // distance is not written.
                                Parameter p = oBeam.GetParameter(BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                                if (p != null)
                                {
                                    p.Set(copingDistance);
                                }
                            }
                            else
                            {

                                // The cut path skips the end-on-beam tests and extensions; any
                                // member that meets both main beam lines qualifies. The reason
                                // values are filled in but not used afterwards.
                                Autodesk.Revit.DB.CutFailureReason reason1 = default(Autodesk.Revit.DB.CutFailureReason);
                                Autodesk.Revit.DB.CutFailureReason reason2 = default(Autodesk.Revit.DB.CutFailureReason);
                                // Both main beams must be able to cut the member; if either
                                // cannot, the member gets no cut at all rather than a single one.
                                if (
                                        SolidSolidCutUtils.CanElementCutElement(oMainBeam1, oBeam, out reason1) &&
                                        SolidSolidCutUtils.CanElementCutElement(oMainBeam2, oBeam, out reason2)
                                   )
                                {
                                    // The member is the solid being cut and each main beam the
                                    // cutting solid, with the split-faces flag from
                                    // CUT_SPLIT_FACES.
                                    SolidSolidCutUtils.AddCutBetweenSolids(_uiApp.ActiveUIDocument.Document, oBeam, oMainBeam1, LanmeNo.ElementUtils.CutUtils.CutUtils.CUT_SPLIT_FACES);
                                    SolidSolidCutUtils.AddCutBetweenSolids(_uiApp.ActiveUIDocument.Document, oBeam, oMainBeam2, LanmeNo.ElementUtils.CutUtils.CutUtils.CUT_SPLIT_FACES);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs the same steps as MakeCoping but reads the document from oMainBeam1, so it does not
        /// need _uiApp set and works in whichever document holds the beams. It still needs a
        /// started transaction in that document.
        /// </summary>
        public static void MakeCopingEPP(FamilyInstance oMainBeam1, FamilyInstance oMainBeam2, double copingDistance, bool useCut = false)
        {
            if (!Core.Core.isBeam(oMainBeam1)) { return; }

            if (!Core.Core.isBeam(oMainBeam2)) { return; }
            var loc1 = oMainBeam1.Location as LocationCurve;
            Line curveFraming1 = null;
            var loc2 = oMainBeam2.Location as LocationCurve;
            Line curveFraming2 = null;
            if (loc1.Curve is Line)
            {
                curveFraming1 = loc1.Curve as Line;
            }
            if (loc2.Curve is Line)
            {
                curveFraming2 = loc2.Curve as Line;
            }

            // The collector is bound to the first main beam's document, so candidates come from
            // the same document as the beams.
            FilteredElementCollector collector = new FilteredElementCollector(oMainBeam1.Document);
            {

                // геометрия опорной линии
                var bbXYZ = oMainBeam1.get_BoundingBox(null);
                var bbXYZ2 = oMainBeam2.get_BoundingBox(null);


                if (bbXYZ != null)
                {
                    // The outlines are widened by 1.0 and both boxes must be met, exactly as in
                    // MakeCoping.
                    var filter1 = new BoundingBoxIntersectsFilter(new Outline(bbXYZ.Min, bbXYZ.Max), 1.0);
                    var filter2 = new BoundingBoxIntersectsFilter(new Outline(bbXYZ2.Min, bbXYZ2.Max), 1.0);
                    LogicalAndFilter bboxFilter = new LogicalAndFilter(filter1, filter2);
                    collector = collector // all doc elems
                    .WherePasses(bboxFilter) // in outline
                        .OfCategory(BuiltInCategory.OST_StructuralFraming);
                }
                else
                {
                    collector = collector // all doc elems
                        .OfClass(typeof(FamilyInstance))
                        .OfCategory(BuiltInCategory.OST_StructuralFraming);
                }
            }
            // установили условия фильтра коллектора

            foreach (FamilyInstance oBeam in collector.ToElements())
            {
                if (Core.Core.isBeam(oBeam))
                {
                    var loc = oBeam.Location as LocationCurve;
                    if (loc.Curve is Line)
                    {
                        Line curve = loc.Curve as Line;

                        // The same line tests as in MakeCoping select members that meet both main
                        // beam lines.
                        if (curveFraming1.Intersect(curve) == SetComparisonResult.Overlap && curveFraming2.Intersect(curve) == SetComparisonResult.Overlap)
                        {
                            // логика копинга
                            if (!useCut)
                            {
                                double b11 = oMainBeam1.GetBeamBTransformed() / 2;
                                double b12 = 0.0;
                                double ugol1 = oMainBeam1.Angle(oBeam);
                                if (ugol1 > Math.PI / 2) { ugol1 = Math.PI - ugol1; }
                                double h1 = oBeam.GetBeamBTransformed();
                                b12 = b11 / Math.Sin(ugol1) + h1 / 2 / Core.Core.Tangent(ugol1);
                                double b21 = 0;
                                double ug22 = oMainBeam2.Angle(oBeam);
                                if (ug22 > Math.PI / 2) { ug22 = Math.PI - ug22; }
                                double h2 = oBeam.GetBeamBTransformed();
                                b21 = oMainBeam2.GetBeamBTransformed() / 2 / Math.Sin(ug22) + h2 / 2 / Core.Core.Tangent(ug22);
                                var startExt = 0.0;
                                var endExt = 0.0;
                                // The end matching uses the same 0.001 projection tolerance and
                                // the same start-first order as MakeCoping.
                                if (Math.Abs(curveFraming1.Project(CurveUtils.GetEndPoint(curve, 0)).Distance) < 0.001)
                                {
                                    startExt = b12;
                                }
                                else
                                {
                                    if (Math.Abs(curveFraming1.Project(CurveUtils.GetEndPoint(curve, 1)).Distance) < 0.001)
                                    {
                                        endExt = b12;
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                                if (Math.Abs(curveFraming2.Project(CurveUtils.GetEndPoint(curve, 0)).Distance) < 0.001)
                                {
                                    startExt = b21;
                                }
                                else
                                {
                                    if (Math.Abs(curveFraming2.Project(CurveUtils.GetEndPoint(curve, 1)).Distance) < 0.001)
                                    {
                                        endExt = b21;
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                                // Копинг
                                SortCopeUtilities.SetStartExtension(oBeam, startExt);
                                SortCopeUtilities.SetEndExtension(oBeam, endExt);
                                oBeam.AddCoping(oMainBeam1);
                                oBeam.AddCoping(oMainBeam2);
                                Parameter p = oBeam.GetParameter(BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                                if (p != null)
                                {
                                    p.Set(copingDistance);
                                }
                            }
                            else
                            {

                                Autodesk.Revit.DB.CutFailureReason reason1 = default(Autodesk.Revit.DB.CutFailureReason);
                                Autodesk.Revit.DB.CutFailureReason reason2 = default(Autodesk.Revit.DB.CutFailureReason);
                                if (
                                        SolidSolidCutUtils.CanElementCutElement(oMainBeam1, oBeam, out reason1) &&
                                        SolidSolidCutUtils.CanElementCutElement(oMainBeam2, oBeam, out reason2)
                                   )
                                {
                                    // The cuts are added in oMainBeam1's document, with the member
                                    // cut by each main beam in turn.
                                    SolidSolidCutUtils.AddCutBetweenSolids(oMainBeam1.Document, oBeam, oMainBeam1, LanmeNo.ElementUtils.CutUtils.CutUtils.CUT_SPLIT_FACES);
                                    SolidSolidCutUtils.AddCutBetweenSolids(oMainBeam1.Document, oBeam, oMainBeam2, LanmeNo.ElementUtils.CutUtils.CutUtils.CUT_SPLIT_FACES);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
