/*
 * Adds structural copings where beams meet columns in the active Revit document, starting from
 * either side of the joint. MakeCoping starts from selected columns and MakeCoping2Columns starts
 * from selected beams. Each checks the selection, asks for a coping distance through
 * GetCopingDistanceForm (seeded from a registry value), saves the accepted value back, and passes
 * the list to per-element overloads. For each element, those overloads collect nearby partners of
 * the other category, keep the ones whose lines cross, extend the beam at the touching end, add
 * the coping and set its distance. MakeCoping2Columns wraps its edits in a transaction that it
 * commits, or rolls back on cancel or exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.SortAndCope.Core;
using LanmeNo.Revit.SortAndCope.Forms;
using LanmeNo.Revit.SortAndCope.Properties;
using LanmeNo.Revit.SortAndCope.Utilities;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;

using Ac.Mui;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


namespace LanmeNo.Revit.SortAndCope.ExternalCommands
{
    public class ExternalCommandCopingColumns
    {
        public enum CutTypeEnum
        {
            Undefined,
            Column
        }

        private UIApplication _uiApp;
        private Document _document;

        public CutTypeEnum CutType;

        /// <summary>
        /// Captures the UI application and the document that is active at construction time; later
        /// calls read the document again through _uiApp.ActiveUIDocument.
        /// </summary>
        public ExternalCommandCopingColumns(UIApplication uiApp)
        {
            _uiApp = uiApp;
            _document = uiApp.ActiveUIDocument.Document;
        }

        /// <summary>
        /// Returns Cancelled if the selection holds a wrong element, is empty, or the dialog is not
        /// confirmed; otherwise it copes every selected column and returns Succeeded.
        /// </summary>
        public Result MakeCoping()
        {
            Result result = Result.Succeeded;

            Dictionary<string, object> m_params = new Dictionary<string, object>();

            List<FamilyInstance> _selectedColumns = new List<FamilyInstance>();
            long _beamCategory = -2001330;

            // Check selection
            foreach (Element element in LanmeNo.ElementUtils.SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument))
            {
                bool check = false;
                // Elements are matched on their category id, read with IntOrLong and compared with
                // the value held in _beamCategory. A single non-matching element ends the command
                // with message004 before any change is made.
                if ((element is FamilyInstance) && (element.Category.Id.IntOrLong() == _beamCategory))
                {
                    _selectedColumns.Add(element as FamilyInstance);
                    check = true;
                }

                if (!check)
                {
                    UtilitiesSortCope.ShowMessage("message004", Core.Core.FormProgressTitle);
                    return Result.Cancelled;
                }
            }

            if (_selectedColumns.Count > 0)
            {
                // The registry holds the value already converted back with
                // Document_Length_DUT_ToApi (see below). It is converted with
                // Document_Length_DUT_FromApi before the dialog shows it, so each load and save
                // runs the same pair of conversions. The registry default "0" gives a starting
                // distance of zero.
                m_params["CopingDistanceTo"] = System.Convert.ToDouble(RegistryConfig.LoadLastValue(
                    Resources.SoftwareName, "SetDefaultCopingDistanceTo", "0")).Document_Length_DUT_FromApi(_uiApp.ActiveUIDocument.Document);

                GetCopingDistanceForm getCopingDistanceForm = new GetCopingDistanceForm(_uiApp.ActiveUIDocument.Document, ref m_params);

                getCopingDistanceForm.ShowDialog();

                // The dialog's own dictionary is read back after it closes, so the distance the
                // user entered replaces the seeded one.
                m_params = getCopingDistanceForm.m_params;

                if (getCopingDistanceForm.DialogResult != System.Windows.Forms.DialogResult.OK)
                {
                    return Result.Cancelled;
                }

                // The entered value is converted back before it is saved and applied, so the
                // registry and the coping parameter receive the same number.
                m_params["CopingDistanceTo"] = System.Convert.ToDouble(m_params["CopingDistanceTo"])
                    .Document_Length_DUT_ToApi(_uiApp.ActiveUIDocument.Document);

                RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo",
                    System.Convert.ToString(m_params["CopingDistanceTo"]));

                MakeCoping(_selectedColumns, (double) m_params["CopingDistanceTo"]);
            }
            else
            {
                // An empty selection never enters the loop above, so it arrives here and gets
                // message003.
                UtilitiesSortCope.ShowMessage("message003", Core.Core.FormProgressTitle);
                return Result.Cancelled;
            }

            return result;
        }

        /// <summary>
        /// The transaction created below covers the whole try block. Every exit path either commits
        /// it, rolls it back, or leaves it unstarted.
        /// </summary>
        public Result MakeCoping2Columns(bool useCut = false)
        {
            Result result = Result.Succeeded;

            if (_uiApp != null)
            {
                using (Autodesk.Revit.DB.Transaction transaction = new Autodesk.Revit.DB.Transaction(_uiApp.ActiveUIDocument.Document, Localization.GetString("commandCope2Columns")))

            try
            {
                useCut = false;

                Dictionary<string, object> m_params = new Dictionary<string, object>();

                List<FamilyInstance> _selectedBeams = new List<FamilyInstance>();
                long _beamCategory = -2001320;

                // Check selection
                foreach (Element element in LanmeNo.ElementUtils.SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument))
                {
                    bool check = false;
                    // Same selection rule as MakeCoping, but compared against a different category
                    // id. A mismatch shows message009.
                    if ((element is FamilyInstance) && (element.Category.Id.IntOrLong() == _beamCategory))
                    {
                        _selectedBeams.Add(element as FamilyInstance);
                        check = true;
                    }

                    if (!check)
                    {
                        UtilitiesSortCope.ShowMessage("message009", Core.Core.FormProgressTitle);
                        return Result.Cancelled;
                    }
                }

                if (_selectedBeams.Count > 0)
                {
                    try
                    {
                        // A failure to start is swallowed. The later commit and rollback checks
                        // act only when the status is Started, so a transaction that never started
                        // is left alone.
                        transaction.Start();
                    }
                    catch { }

                    if (!useCut)
                    {
                        m_params["CopingDistanceTo"] = System.Convert.ToDouble(RegistryConfig.LoadLastValue(
                           Resources.SoftwareName, "SetDefaultCopingDistanceTo", "0")).Document_Length_DUT_FromApi(_uiApp.ActiveUIDocument.Document);

                        GetCopingDistanceForm getCopingDistanceForm = new GetCopingDistanceForm(_uiApp.ActiveUIDocument.Document, ref m_params);

                        getCopingDistanceForm.ShowDialog();

                        m_params = getCopingDistanceForm.m_params;

                        if (getCopingDistanceForm.DialogResult != System.Windows.Forms.DialogResult.OK)
                        {
                            // Cancelling the dialog rolls back the transaction that was just
                            // started, so no open transaction is left behind when Cancelled is
                            // returned.
                            if (transaction != null && transaction.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                            {
                                transaction.RollBack();
                            }

                            return Result.Cancelled;
                        }

                        m_params["CopingDistanceTo"] = System.Convert.ToDouble(m_params["CopingDistanceTo"])
                           .Document_Length_DUT_ToApi(_uiApp.ActiveUIDocument.Document);

                        RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo",
                            System.Convert.ToString(m_params["CopingDistanceTo"]));

                        MakeCopingBeam(_selectedBeams, (double)m_params["CopingDistanceTo"], false);

                    }
                    else
                    {
                        MakeCopingBeam(_selectedBeams, 0, useCut);
                    }

                    try
                    {
                        if (transaction != null && transaction.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                        {
                            // A commit that ends in any status other than Committed, or that
                            // throws, turns the result into Failed even though the edits were
                            // attempted.
                            if (transaction.Commit() != Autodesk.Revit.DB.TransactionStatus.Committed)
                            {
                                result = Result.Failed;
                            }
                        }
                    }
                    catch { result = Result.Failed; }
                }
                else
                {
                    UtilitiesSortCope.ShowMessage("message006", Core.Core.FormProgressTitle);
                    return Result.Cancelled;
                }
            }
            catch
            {
                // Any exception escaping the body rolls back a started transaction, so the partial
                // edits of earlier beams are discarded and Failed is returned.
                if (transaction != null && transaction.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                {
                    transaction.RollBack();
                }
                result = Result.Failed;
            }
            }
            return result;
        }

        /// <summary>
        /// Copes each column in list order. Each column finds its own beams, so a beam touching two
        /// selected columns can be processed twice.
        /// </summary>
        public void MakeCoping(List<FamilyInstance> selectedColumns, double copingDistance)
        {
            foreach (FamilyInstance column in selectedColumns)
            {
                MakeCoping(column, copingDistance);
            }
        }

        public void MakeCoping(FamilyInstance column, double copingDistance)
        {
            // Candidate beams are structural framing elements whose bounding boxes intersect the
            // column's box; the filter is given a tolerance of 1.0. Without a bounding box, every
            // structural framing family instance in the document is scanned.
            FilteredElementCollector beams = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);

            BoundingBoxXYZ boundCol = column.get_BoundingBox(null);
            if (boundCol != null)
            {
                BoundingBoxIntersectsFilter boundFilter = new BoundingBoxIntersectsFilter(new Outline(boundCol.Min, boundCol.Max), 1.0f);

                beams = beams.WherePasses(boundFilter).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }
            else
            {
                beams = beams.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }
            IList<Element> _allBeams = beams.ToElements();

            Line lineColumn = null;

            XYZ pnt = LocationUtils.GetLocationPointPoint(column);

            if (pnt != null)
            {
                // A point-based column gets a vertical axis from its location point up to the top
                // of its bounding box, at the same X and Y. A column based on a curve uses its
                // location line, and any other column is skipped.
                XYZ pntTop = new XYZ(pnt.X, pnt.Y, boundCol.Max.Z);

                lineColumn = LineUtils.NewLineBound(pnt, pntTop);
            }
            else
            {
                lineColumn = LocationUtils.GetLocationCurveCurve(column) as Line;
            }

            if (lineColumn == null)
            {
                return;
            }

            // colW is half of the value BeamUtils.GetBeamB reads from the column, and it is passed
            // to CalculateDelta.
            Double colW = BeamUtils.GetBeamB(column) / 2;

            var pnt1 = lineColumn.GetEndPoint(0);
            var pnt2 = lineColumn.GetEndPoint(1);

            foreach (FamilyInstance beam in _allBeams)
            {
                try
                {
                    if (!Core.Core.isBeam(beam)) continue;

                    if (beam.Location is LocationCurve)
                    {
                        var locCurveBeam = beam.Location as LocationCurve;

                        if (locCurveBeam.Curve is Line)
                        {
                            var beamLine = locCurveBeam.Curve as Line;

                            // Only beams whose straight location line meets the column axis go on.
                            // Curved beams and beams with no location curve are passed over.
                            if (lineColumn.Intersect(beamLine) == SetComparisonResult.Overlap)
                            {
                                var delta = Core.Core.CalculateDelta(lineColumn, beamLine, colW, beam);

                                // The end of the beam that lies on the column axis, within 0.001,
                                // receives delta as its extension. Example: a beam from (0,0,10)
                                // to (5,0,10) and a column axis from (0,0,0) to (0,0,12) give a
                                // start distance of 0, so the start extension is set. A beam
                                // crossing mid-span touches with neither end and is skipped
                                // without a coping.
                                if (Math.Abs(lineColumn.Project(beamLine.GetEndPoint(0)).Distance) < 0.001)
                                {
                                    SortCopeUtilities.SetStartExtension(beam, delta);
                                }
                                else if (Math.Abs(lineColumn.Project(beamLine.GetEndPoint(1)).Distance) < 0.001)
                                {
                                    SortCopeUtilities.SetEndExtension(beam, delta);
                                }
                                else continue;

                                // The coping distance is set after AddCoping, and only if the beam
                                // exposes STRUCTURAL_COPING_DISTANCE.
                                beam.AddCoping(column);

                                var _cope = ParameterUtilsAc.GetParameter(beam, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                                if (_cope != null)
                                {
                                    _cope.Set(copingDistance);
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
        /// Passes each beam to the single-beam overload, forwarding useCut only when it is true.
        /// </summary>
        public void MakeCopingBeam(List<FamilyInstance> selectedBeams, double copingDistance, bool useCut = false)
        {
            foreach (FamilyInstance beam in selectedBeams)
            {
                if(!useCut)
                    MakeCopingBeam(beam, copingDistance);
                else MakeCopingBeam(beam, copingDistance, useCut);
            }
        }

        /// <summary>
        /// Mirrors the column-based MakeCoping from the beam side. The beam must have a straight
        /// location line, and nearby structural columns are found through the beam's bounding box.
        /// The same endpoint rule chooses the extension end. With useCut, a solid cut replaces the
        /// extension and coping.
        /// </summary>
        public void MakeCopingBeam(FamilyInstance beam, double copingDistance, bool useCut = false)
        {
            FilteredElementCollector columns = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);

            Line lineBeam = null;

            if (beam.Location is LocationCurve)
            {
                var locCurve = beam.Location as LocationCurve;
                if (locCurve.Curve is Line)
                {
                    lineBeam = locCurve.Curve as Line;
                }
            }

            if (lineBeam == null)
            {
                return;
            }

            BoundingBoxXYZ boundCol = beam.get_BoundingBox(null);
            if (boundCol != null)
            {
                BoundingBoxIntersectsFilter boundFilter = new BoundingBoxIntersectsFilter(new Outline(boundCol.Min, boundCol.Max), 1.0f);

                // As with beams, a beam without a bounding box falls back to scanning every
                // structural column family instance in the document.
                columns = columns.WherePasses(boundFilter).OfCategory(BuiltInCategory.OST_StructuralColumns);
            }
            else
            {
                columns = columns.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralColumns);
            }

            IList<Element> _allColumns = columns.ToElements();


            foreach (FamilyInstance column in _allColumns)
            {
                try
                {
                    if (!Core.Core.isStructuralColumn(column)) continue;

                    // GetColumnLine builds the axis. A column whose axis cannot be built is
                    // skipped instead of ending the loop.
                    Line lineColumn = GetColumnLine(column as FamilyInstance);

                    if (lineColumn == null)
                    {
                        continue;
                    }

                    if (lineColumn.Intersect(lineBeam) == SetComparisonResult.Overlap)
                    {
                        if (!useCut)
                        {
                            var pnt1 = lineColumn.GetEndPoint(0);
                            var pnt2 = lineColumn.GetEndPoint(1);

                            Double colW = BeamUtils.GetBeamB(column) / 2;

                            var delta = Core.Core.CalculateDelta(lineColumn, lineBeam, colW, beam);

                            if (Math.Abs(lineColumn.Project(lineBeam.GetEndPoint(0)).Distance) < 0.001)
                            {
                                SortCopeUtilities.SetStartExtension(beam, delta);
                            }
                            else if (Math.Abs(lineColumn.Project(lineBeam.GetEndPoint(1)).Distance) < 0.001)
                            {
                                SortCopeUtilities.SetEndExtension(beam, delta);
                            }
                            else continue;

                            beam.AddCoping(column);

                            var _cope = ParameterUtilsAc.GetParameter(beam, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                            if (_cope != null)
                            {
                                _cope.Set(copingDistance);
                            }

                        }
                        else
                        {
                            CutFailureReason failureReason = CutFailureReason.None;
                            // The cut is added only when the column can cut the beam. The beam is
                            // passed as the solid to be cut and the column as the cutting solid.
                            // failureReason is filled but not examined.
                            if (SolidSolidCutUtils.CanElementCutElement(column, beam, out failureReason))
                            {
                                SolidSolidCutUtils.AddCutBetweenSolids(_uiApp.ActiveUIDocument.Document, beam, column, ElementUtils.CutUtils.CutUtils.CUT_SPLIT_FACES);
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
        /// Returns the column axis as a bound line. For point-based columns it runs from the
        /// location point to the top of the bounding box at the same X and Y, and curve-based
        /// columns return their location line, or null if it is not a line.
        /// </summary>
        private Line GetColumnLine(FamilyInstance column)
        {
            Line lineColumn = null;

            BoundingBoxXYZ boundCol = column.get_BoundingBox(null);

            XYZ pnt = LocationUtils.GetLocationPointPoint(column);

            if (pnt != null)
            {
                XYZ pnt2 = new XYZ(pnt.X, pnt.Y, boundCol.Max.Z);
                // When the location point already sits at the box top, the bottom is used instead,
                // so the line always has length. Example: point z=3 with box z from 0 to 3 gives a
                // line from z=3 down to z=0.
                if (pnt2.IsAlmostEqualTo(pnt)) pnt2 = new XYZ(pnt.X, pnt.Y, boundCol.Min.Z);

                lineColumn = LineUtils.NewLineBound(pnt, pnt2);
            }
            else
            {
                lineColumn = LocationUtils.GetLocationCurveCurve(column) as Line;
            }

            return lineColumn;
        }


    }
}
