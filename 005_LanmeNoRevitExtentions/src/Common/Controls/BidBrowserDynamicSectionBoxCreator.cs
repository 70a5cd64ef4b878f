/*
 * Narrows the section box of the active Revit 3D view around chosen elements or a point, and can
 * later put the view back. The constructor records the starting view's section box and clip flag.
 * Each Box method reads Current3DView, which also remembers any other 3D view it acts on, then
 * applies a new box inside a SubTransaction. The level-based methods keep the current box's X and
 * Y and set only its height from level elevations, while the element and point methods build the
 * whole box. ResetSectionBox uses the recorded state and view list to undo those changes.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public class BidBrowserDynamicSectionBoxCreator
    {
        UIDocument _doc;
        /// <summary>
        /// Section box of the view that was active at construction; ResetSectionBox puts it back.
        /// </summary>
        private BoundingBoxXYZ _originalBox;
        public BoundingBoxXYZ OriginalBox { get { return _originalBox; } set { _originalBox = value; } }
        /// <summary>
        /// Whether that view's section box was switched on at construction, restored together with
        /// _originalBox.
        /// </summary>
        private bool _originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE;

        public bool OriginalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE
        {
            get { return _originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE; }
            set { _originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE = value; }
        }


        /// <summary>
        /// The 3D view that was active when this object was built.
        /// </summary>
        View3D _view3d;
        /// <summary>
        /// Returns the document's active view when it is 3D, else null. A 3D view other than the
        /// one captured at construction is added once to _allModifiedViews so ResetSectionBox can
        /// refresh it later. If the constructor found no 3D view, reading _view3d.Id throws and the
        /// getter returns null.
        /// </summary>
        public View3D Current3DView
        {
            get
            {
                try
                {
                    var cr3dView = _doc.Document.ActiveView as View3D;
                    if (cr3dView != null && cr3dView.Id != _view3d.Id
                                      &&
                                      _allModifiedViews.Any(x => x.Id == cr3dView.Id) == false)
                    {
                        _allModifiedViews.Add(cr3dView);
                    }
                    return cr3dView;
                }
                catch (Exception)
                {


                }
                return null;

            }
        }
        /// <summary>
        /// 3D views other than _view3d that Current3DView has returned; ResetSectionBox toggles
        /// their clip state.
        /// </summary>
        List<View3D> _allModifiedViews = new List<View3D>();
        string _objectColumnName;
        /// <summary>
        /// Document regenerated after each change; set by every Box method, so it stays null until
        /// one of them has run.
        /// </summary>
        Document _document;
        /// <summary>
        /// True when the view active at construction was not 3D; ResetSectionBox then returns at
        /// once.
        /// </summary>
        public bool cantCreate;
        public BidBrowserDynamicSectionBoxCreator(UIDocument doc)
        {
            try
            {
                _doc = doc;
                _view3d = _doc.Document.ActiveView as View3D;
                if (_view3d == null)
                {
                    cantCreate = true;
                    return;
                }

                cantCreate = false;

                // A new object always has a null box here, so the starting state is captured on
                // every construction.
                if (_originalBox == null)
                {
                    _originalBox = BoundingBoxUtils.GetSectionBox(_view3d);
                    _originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE = _view3d.GetParameterValueAsBooleanNotNullable(BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE);
                }

            }
            catch (Exception)
            {


            }
        }

        /// <summary>
        /// Sets the box height from the levels of the elements listed in the grid column named
        /// objectColumnName. X and Y stay as in the current box. Bottom and top come from the
        /// lowest and highest of those levels, each lowered by one foot. Any failure rolls back the
        /// SubTransaction.
        /// </summary>
        public virtual void BoxLevelsWithSelectedElements(DataGridView dataGridView, string objectColumnName, Document document)
        {
            SubTransaction tran = null;
            try
            {

                _document = document;
                _objectColumnName = objectColumnName;

                var levelElements = new FilteredElementCollector(_doc.Document).OfClass(typeof(Level)).ToElements();
                var allLevels = new List<Level>();
                foreach (var elem in levelElements)
                {
                    if (elem != null)
                    {
                        allLevels.Add((Level)elem);
                    }
                }

                // Sorted so that the "next level above" search and the fallback range both follow
                // elevation order.
                allLevels = allLevels.OrderBy(level => level.ProjectElevation).ToList();

                var levelsOfElements = new List<Level>();
                foreach (DataGridViewRow item in dataGridView.Rows)
                {
                    // A cell may hold an ElementInfoCS wrapper or a bare Element. Rows holding
                    // neither, and elements with no level, add nothing. Duplicate levels are
                    // harmless because only the lowest and highest are used.
                    var elementInfo = item.Cells[_objectColumnName].Value as ElementInfoCS;
                    Element elem;
                    if (elementInfo != null && elementInfo.Element != null)
                    {

                        var level = elementInfo.Element.GetLevel();
                        if (level != null)
                        {
                            levelsOfElements.Add(level);
                        }

                    }
                    else
                    {
                        elem = item.Cells[_objectColumnName].Value as Element;
                        if (elem != null)
                        {
                            var level = elem.GetLevel();
                            if (level != null)
                            {
                                levelsOfElements.Add(level);
                            }

                        }
                    }

                }



                var view = Current3DView;
                if (view != null)
                {
                    // A Revit SubTransaction can only start while a Transaction is already open on
                    // the document, so the caller must provide one.
                    tran = new SubTransaction(_doc.Document);
                    if (tran.Start() == TransactionStatus.Started)
                    {

                        // Switching the clip box off, regenerating and switching it on again
                        // leaves the box active before its new extents are set.
                        view.SetParameterValue(BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE, false);
                        view.Document.RegenerateDocument();
                        view.SetParameterValue(BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE, true);

                        IEnumerable<Level> levels = levelsOfElements;
                        levels = levels.OrderBy(level => level.ProjectElevation);

                        // When no row gave a level, the range spans every level in the document.
                        // If the document has none, ElementAt throws and the catch rolls back.
                        if (levels.Count() == 0)
                        {
                            levels = allLevels;
                        }
                        var minSelected = levels.ElementAt(0).ProjectElevation;
                        var maxSelected = levels.ElementAt(levels.Count() - 1).ProjectElevation;

                        // The top is taken from the nearest level above the highest selected one,
                        // so the box stops just under that next floor.
                        var levelsHigherThanMaxSeelected = allLevels.Where(level => level.ProjectElevation > maxSelected);
                        double minHigher = 0;
                        if (levelsHigherThanMaxSeelected.Count() > 0)
                        {
                            minHigher = levelsHigherThanMaxSeelected.Min(level => level.ProjectElevation);
                        }
                        else
                        {
                            // With no level above, the top is set 100 feet over the highest
                            // selected level.
                            minHigher = maxSelected + 100;
                        }


                        // With levels at 0, 10, 20 and 30 feet and rows on levels 10 and 20, the
                        // box runs from Z 9 to Z 29. With no usable rows, every level is used, no
                        // level lies above 30, so the box runs from Z -1 to Z 129.
                        minSelected = minSelected - 1;
                        minHigher = minHigher - 1;
                        var currentBox = BoundingBoxUtils.GetSectionBox(view);
                        // Only Z changes; the X and Y of the current box are passed through
                        // unchanged.
                        SetSectionBox(currentBox, new XYZ(currentBox.Min.X, currentBox.Min.Y, minSelected), new XYZ(currentBox.Max.X, currentBox.Max.Y, minHigher));
                        BoundingBoxUtils.SetSectionBox(view, currentBox);
                        tran.Commit();
                        _document.Regenerate();
                        _doc.RefreshActiveView();


                    }
                }



            }
            catch (Exception)
            {
                // Any exception undoes the box change if the SubTransaction is still open.
                if (tran != null)
                    if (tran.GetStatus() == TransactionStatus.Started)
                        tran.RollBack();
            }
        }

        /// <summary>
        /// Same level-based height rule as BoxLevelsWithSelectedElements, but for one element and
        /// without the clip-box off/on toggle. A null element, or one with no level, falls back to
        /// the full range of all levels.
        /// </summary>
        public void BoxLevelsWithSelectedElement(Element elem, Document document)
        {
            SubTransaction tran = null;
            try
            {
                _document = document;


                var levelElements = new FilteredElementCollector(_doc.Document).OfClass(typeof(Level)).ToElements();
                var allLevels = new List<Level>();
                foreach (var elemm in levelElements)
                {
                    if (elemm != null)
                    {
                        allLevels.Add((Level)elemm);
                    }
                }

                allLevels = allLevels.OrderBy(level => level.ProjectElevation).ToList();

                var levelsOfElements = new List<Level>();




                if (elem != null)
                {
                    var level = elem.GetLevel();
                    if (level != null)
                    {
                        levelsOfElements.Add(level);
                    }

                }

                var view = Current3DView;
                if (view != null)
                {
                    tran = new SubTransaction(_doc.Document);
                    if (tran.Start() == TransactionStatus.Started)
                    {



                        IEnumerable<Level> levels = levelsOfElements;
                        levels = levels.OrderBy(level => level.ProjectElevation);

                        if (levels.Count() == 0)
                        {
                            levels = allLevels;
                        }
                        var minSelected = levels.ElementAt(0).ProjectElevation;
                        var maxSelected = levels.ElementAt(levels.Count() - 1).ProjectElevation;

                        var levelsHigherThanMaxSeelected = allLevels.Where(level => level.ProjectElevation > maxSelected);
                        double minHigher = 0;
                        if (levelsHigherThanMaxSeelected.Count() > 0)
                        {
                            minHigher = levelsHigherThanMaxSeelected.Min(level => level.ProjectElevation);
                        }
                        else
                        {
                            minHigher = maxSelected + 100;
                        }


                        minSelected = minSelected - 1;
                        minHigher = minHigher - 1;
                        var currentBox = BoundingBoxUtils.GetSectionBox(view);
                        SetSectionBox(currentBox, new XYZ(currentBox.Min.X, currentBox.Min.Y, minSelected), new XYZ(currentBox.Max.X, currentBox.Max.Y, minHigher));
                        BoundingBoxUtils.SetSectionBox(view, currentBox);
                        tran.Commit();
                        _document.Regenerate();
                        _doc.RefreshActiveView();


                    }
                }



            }
            catch (Exception)
            {
                if (tran != null)
                    if (tran.GetStatus() == TransactionStatus.Started)
                        tran.RollBack();
            }
        }

        /// <summary>
        /// Writes new extents into currentBox and enables it. X and Y are taken from min and max as
        /// given, while each Z is mapped into the box's local frame through the inverse of its
        /// Transform. For a transform that only lifts the box by 10, a world Z of 5 becomes a local
        /// Z of -5. Exceptions are swallowed, leaving the box as far as it was updated.
        /// </summary>
        private void SetSectionBox(BoundingBoxXYZ currentBox, XYZ min, XYZ max)
        {

            try
            {
                if (currentBox == null) return;
                if (currentBox.Transform != null)
                {
                    currentBox.Min = min.GetXYZWithZ(currentBox.Transform.Inverse.OfPoint(min).Z);
                    currentBox.Max = max.GetXYZWithZ(currentBox.Transform.Inverse.OfPoint(max).Z);
                    currentBox.Enabled = true;
                }
                else
                {
                    currentBox.Min =min;
                    currentBox.Max = max;
                    currentBox.Enabled = true;
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Fits a box around the combined bounding boxes of the given elements, then shows them.
        /// Elements without a bounding box are skipped. An empty or null list, or a list in which
        /// no element has a bounding box, commits without changing the box.
        /// </summary>
        public void BoxLevelsWithSelectedElement222(List<Element> elements, Document document)
        {
            SubTransaction tran = null;
            try
            {
                _document = document;

                var view = Current3DView;
                if (view != null)
                {
                    tran = new SubTransaction(_doc.Document);
                    if (tran.Start() == TransactionStatus.Started)
                    {
                        if (elements != null && elements.Count > 0)
                        {


                            Outline d = null;

                            // The first bounding box seeds the Outline and later ones widen it, so
                            // d ends up enclosing all of them.
                            foreach (Element element in elements)
                            {
                                var bbox = element.GetBoundingBox();

                                if (bbox != null)
                                {
                                    if (d == null)
                                    {
                                        d = new Outline(bbox.Min, bbox.Max);
                                    }
                                    else
                                    {
                                        d.AddPoint(bbox.Min);
                                        d.AddPoint(bbox.Max);
                                    }
                                }
                            }

                            if (d != null)
                            {
                                XYZ minPoint = d.MinimumPoint;
                                XYZ maxPoint = d.MaximumPoint;

                                // A union less than 3 feet tall gets one foot added below and
                                // above: Z 10 to 11.5 becomes 9 to 12.5. From 4 feet up, the top
                                // is lowered by half a foot. Heights from 3 up to 4 feet are left
                                // as they are.
                                if (Math.Abs(minPoint.Z - maxPoint.Z) < 3)
                                {
                                    minPoint = new XYZ(d.MinimumPoint.X, d.MinimumPoint.Y, d.MinimumPoint.Z - 1);
                                    maxPoint = new XYZ(d.MaximumPoint.X, d.MaximumPoint.Y, d.MaximumPoint.Z + 1);
                                }

                                else if (Math.Abs(minPoint.Z - maxPoint.Z) >= 4)
                                {
                                    minPoint = new XYZ(d.MinimumPoint.X, d.MinimumPoint.Y, d.MinimumPoint.Z);
                                    maxPoint = new XYZ(d.MaximumPoint.X, d.MaximumPoint.Y, d.MaximumPoint.Z - 0.5);
                                }

                                // Boxes whose diagonal is 0.1 foot or less are not applied.
                                if (minPoint.DistanceTo(maxPoint) > 0.1)
                                {
                                    XYZ minPoint2 = minPoint;
                                    XYZ maxPoint2 = maxPoint;

                                    //Get angle to Z axis.

                                    minPoint2.GetVector(maxPoint2).AngleTo(XYZ.BasisZ);

                                    // ss and xxxx share minPoint2 but take maxPoint2's Y and X
                                    // respectively, so the vectors built from them run along the
                                    // box's Y and X sides. Setting Z to zero makes them horizontal
                                    // before they go to Expand3.
                                    XYZ ss = new XYZ(minPoint2.X, maxPoint2.Y, minPoint2.Z);


                                    //Project points to the plane on Z vector.
                                    var ssssVec = minPoint2.GetVector(ss);
                                    XYZ xxxx = new XYZ(maxPoint2.X, minPoint2.Y, minPoint2.Z);

                                    var xxxxVec = minPoint2.GetVector(xxxx);

                                    ssssVec = ssssVec.GetXYZWithZ(0);
                                    xxxxVec = xxxxVec.GetXYZWithZ(0);

                                    var bb = new Autodesk.Revit.DB.BoundingBoxXYZ()
                                    {
                                        Min = minPoint2,
                                        Max = maxPoint2,
                                        Enabled = true
                                    };

                                    bb.Expand3(ssssVec, xxxxVec, 5);

                                    minPoint2 = bb.Min;
                                    maxPoint2 = bb.Max;

                                    // After Expand3, the Z values are put back to the heights
                                    // chosen above, so only the horizontal extent comes from the
                                    // expanded box.
                                    minPoint2 = minPoint2.GetXYZWithZ(minPoint.Z);
                                    maxPoint2 = maxPoint2.GetXYZWithZ(maxPoint.Z);

                                    {
                                        var ddd = new Autodesk.Revit.DB.BoundingBoxXYZ()
                                        {
                                            Min = minPoint2,
                                            Max = maxPoint2,
                                            Enabled = true
                                        };

                                        SetSectionBox(ddd, minPoint2, maxPoint2);
                                        BoundingBoxUtils.SetSectionBox(view, ddd);

                                    }
                                }
                            }



                        }
                        // The commit happens even when no box was set, and the elements are shown
                        // afterwards in either case.
                        tran.Commit();
                        _document.Regenerate();
                        _doc.RefreshActiveView();
                        ViewUtils.ShowElements(elements);


                    }
                }



            }
            catch (Exception)
            {
                if (tran != null)
                    if (tran.GetStatus() == TransactionStatus.Started)
                        tran.RollBack();
            }
        }



        /// <summary>
        /// Builds a 6 by 6 foot box centred on point in plan, with its height set from the level
        /// that LevelUtils.GetLevelByElevation returns for point.Z. The bottom is that level's
        /// elevation lowered by one foot. The top is one foot under the next level above, or 100
        /// feet over that level when none is higher.
        /// </summary>
        public void BoxLevelsAndPointWithSelectedElement(List<Element> elements, Element host, XYZ point, Document document)
        {
            SubTransaction tran = null;
            try
            {
                _document = document;

                var view = Current3DView;
                if (view != null)
                {
                    tran = new SubTransaction(_doc.Document);
                    if (tran.Start() == TransactionStatus.Started)
                    {
                        var levelOfPoint = LevelUtils.GetLevelByElevation(point.Z, false, document, true);

                        var minSelected = levelOfPoint.ProjectElevation;
                        var maxSelected = levelOfPoint.ProjectElevation;

                        var levelsHigherThanMaxSeelected = document.GetAllLevels().Where(level => level.ProjectElevation > maxSelected);
                        double minHigher = 0;
                        if (levelsHigherThanMaxSeelected.Count() > 0)
                        {
                            minHigher = levelsHigherThanMaxSeelected.Min(x => x.ProjectElevation);
                        }
                        else
                        {
                            minHigher = maxSelected + 100;
                        }

                        minSelected = minSelected - 1;
                        minHigher = minHigher - 1;

                        // For point (50, 20, 12), with its level at 10 and the next level at 20,
                        // the box spans X 47 to 53, Y 17 to 23 and Z 9 to 19.
                        XYZ minPoint = point + XYZ.BasisX * 3 + XYZ.BasisY * 3;
                        XYZ maxPoint = point + XYZ.BasisX.Negate() * 3 + XYZ.BasisY.Negate() * 3;


                        minPoint = minPoint.GetXYZWithZ(minSelected);
                        maxPoint = maxPoint.GetXYZWithZ(minHigher);

                        // Min is built coordinate by coordinate from the smaller values, because
                        // minPoint was offset in the positive directions and holds the larger X
                        // and Y.
                        var boundingBoxXYZ = new BoundingBoxXYZ
                        {
                            Min = new XYZ(Math.Min(minPoint.X, maxPoint.X), Math.Min(minPoint.Y, maxPoint.Y), Math.Min(minPoint.Z, maxPoint.Z)),
                            Max = minPoint.GetXYZMax(maxPoint),
                            Enabled = true
                        };

                        BoundingBoxUtils.SetSectionBox(view, boundingBoxXYZ);
                    }






                    tran.Commit();
                    _document.Regenerate();
                    _doc.RefreshActiveView();
                    // After the refresh, the host element, when given, is shown and selected.
                    if (host != null)
                    {
                        ViewUtils.ShowAndSelectElements(new List<Element> { host });
                    }
                }



            }
            catch (Exception)
            {
                if (tran != null)
                    if (tran.GetStatus() == TransactionStatus.Started)
                        tran.RollBack();
            }
        }

        /// <summary>
        /// Keeps only elements whose category is walls, floors, roofs or ceilings. Null elements
        /// and elements without a category are skipped. If elements is null, the exception is
        /// swallowed and an empty list is returned.
        /// </summary>
        private List<Element> LeavOnlyCutOpeningHosts(List<Element> elements)
        {
            var hostsOnly = new List<Element>();
            try
            {
                foreach (var element in elements)
                {
                    if (element != null && element.Category != null)
                    {


                        // The category id is read as a number with IntOrLong and compared with the
                        // built-in category enum values cast to long.
                        if (element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Walls ||
                           element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Floors ||
                           element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Roofs ||
                           element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Ceilings)
                        {

                            hostsOnly.Add(element);

                        }

                    }

                }
            }
            catch (Exception)
            {
            }

            return hostsOnly;
        }

        /// <summary>
        /// Restores the starting view's recorded section box and clip flag. Every other 3D view in
        /// _allModifiedViews has its clip box switched off, the document is regenerated, and the
        /// clip box is switched back on. Those other views do not get their boxes put back. Does
        /// nothing when construction found no 3D view, and needs an open Transaction like the Box
        /// methods.
        /// </summary>
        public virtual void ResetSectionBox()
        {
            SubTransaction tran = null;
            try
            {

                if (cantCreate) return;

                tran = new SubTransaction(_doc.Document);
                if (tran.Start() == TransactionStatus.Started)
                {
                    if (_view3d != null && _originalBox != null)
                    {
                        BoundingBoxUtils.SetSectionBox(_view3d, _originalBox);
                        _view3d.SetParameterValue(BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE, _originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE);

                    }

                    if (_allModifiedViews != null && _allModifiedViews.Count > 0)
                    {
                        try
                        {
                            // A failure while toggling these views is swallowed so that the commit
                            // below still runs.
                            _allModifiedViews.ForEach(x => x.SetParameterValue(BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE, false));
                            _doc.Document.RegenerateDocument();
                            _allModifiedViews.ForEach(x => x.SetParameterValue(BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE, true));
                        }
                        catch
                        {
                        }
                    }
                }

                tran.Commit();
                try
                {
                    // _document is null until a Box method has run, so the regeneration is skipped
                    // in that case.
                    if (_document != null)
                    {
                        _document.Regenerate();
                    }
                }
                catch
                {
                }

                _doc.RefreshActiveView();



            }
            catch (Exception)
            {
                if (tran != null)
                    if (tran.GetStatus() == TransactionStatus.Started)
                        tran.RollBack();
            }
        }

    }
}
