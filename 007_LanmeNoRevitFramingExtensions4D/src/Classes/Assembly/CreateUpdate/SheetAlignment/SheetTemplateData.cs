/*
 * Reads the viewports on a template sheet and groups them into vertical columns and horizontal
 * rows of aligned views, for use when laying out other sheets like the template. The constructor
 * splits the sheet's views into section and non-section views, then builds ColumnsOfViews before
 * RowsOfViews, because the row pass reorders candidates and rejects pairs using the finished
 * columns. Within one scale, a column is a first viewport plus every other viewport whose box
 * crosses a vertical line through its midpoint, and a row is the same with a horizontal line. The
 * query method at the end answers whether a view takes part in a column.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.SheetAlignment
{
    public class SheetTemplateData
    {
        /// <summary>
        /// Non-section views plus section viewports that ended up in no column; the first column
        /// holds this same list instance, so later additions also appear in that column.
        /// </summary>
        private List<View> _freeViews = new List<View>();
        private List<View> _sectionViews = new List<View>();
        /// <summary>
        /// Viewports of the section views on the template sheet; section views with no viewport
        /// there are left out.
        /// </summary>
        private List<Viewport> _viewportsOfSectionViews = new List<Viewport>();

        /// <summary>
        /// Rows reuse the ViewColumn shape: the template is the row's first viewport and
        /// ViewsToApplyTo holds the other views crossing its horizontal line.
        /// </summary>
        public List<ViewColumn> RowsOfViews { get; set; }
        /// <summary>
        /// Before sorting, the first entry has no template and holds the free views; the others
        /// pair a section viewport with the same-scale views above or below it.
        /// </summary>
        public List<ViewColumn> ColumnsOfViews { get; set; }

        private ViewSheet TemplateSheet { get; set; }
        private List<View> TemplateSheetViews { get; set; }

        public SheetTemplateData(ViewSheet templateSheet, List<View> templateSheetViews)
        {
            TemplateSheet = templateSheet;
            TemplateSheetViews = templateSheetViews;
            InitRowsAndColumnsOfViews();
        }

        private void InitRowsAndColumnsOfViews()
        {
            // The two predicates are complements, so every view goes to exactly one of the two
            // lists.
            _freeViews = TemplateSheetViews.FindAll(x =>
                !AssemblyViewTypeUtiltes.IsSectionView(AssemblyViewConfigItem.GetViewType(x)));
            _sectionViews = TemplateSheetViews.FindAll(x =>
                AssemblyViewTypeUtiltes.IsSectionView(AssemblyViewConfigItem.GetViewType(x)));
            _viewportsOfSectionViews = new List<Viewport>();
            foreach (var sectionView in _sectionViews)
            {
                var vp = sectionView.GetViewport(TemplateSheet);
                if (vp != null)
                {
                    _viewportsOfSectionViews.Add(vp);
                }
            }

            // Columns must be built first, because InitRowOfViews reads ColumnsOfViews through
            // ResortAvailableForRowsByColumn and IsViewPortsInAlreadyDefinedColumn, which treat
            // null as no columns at all.
            ColumnsOfViews = InitColumnsOfViews();
            RowsOfViews = InitRowOfViews();
        }

        /// <summary>
        /// Returns the free-view column followed by one column per section viewport that has at
        /// least one other same-scale viewport crossing a vertical line through its midpoint, then
        /// sorts them by horizontal position. Section viewports that match nothing are moved into
        /// the free list. An exception anywhere in the grouping keeps only the columns built so
        /// far.
        /// </summary>
        private List<ViewColumn> InitColumnsOfViews()
        {
            var resultColumns = new List<ViewColumn>();
            try
            {
                // A null template marks this as the free-view column; it shares the _freeViews
                // list rather than a copy.
                var columnForPlans = new ViewColumn(null, null, _freeViews);
                resultColumns.Add(columnForPlans);
                if (_sectionViews != null && _sectionViews.Count > 0)
                {
                    // Orders section viewports by the V of their top-left corner, and the Reverse
                    // below makes it top to bottom, so within each scale group the highest
                    // viewport is tried first as a column's template.
                    var srcSorted = _viewportsOfSectionViews
                        .Select(o => new
                        {
                            o,
                            midP = o.GetBoundingBoxWithoutLabel(null).GetBoundingBoxTopLeft()
                        })
                        .OrderBy(a => a.midP.V)
                        .Select(a => a.o)
                        .ToList();
                    srcSorted.Reverse();
                    var available = new List<Viewport>();
                    srcSorted.ForEach(x => available.Add(x));
                    // Groups views by scale, keeping the top-to-bottom order inside each group;
                    // viewports whose element is not a View are dropped. Only viewports of the
                    // same scale can share a column.
                    var scaleGroupsInSameRow = srcSorted
                        .Select(vp => new { vp, v = CollectorUtils.GetElement(vp.Document, vp.ViewId) as View })
                        .Where(a => a.v != null)
                        .GroupBy(a => a.v.Scale, a => a.v)
                        .Select(g => g);
                    var viewportsInScaleGroupsInSameRowGroups = new List<List<Viewport>>();
                    foreach (var scaleGroup in scaleGroupsInSameRow)
                    {
                        var viewportsInScaleGroup = new List<Viewport>();
                        foreach (var view in scaleGroup)
                        {
                            // Each view's viewport is looked up again on the template sheet; a
                            // view with none there is skipped.
                            var vp = view.GetViewport(TemplateSheet);
                            if (vp != null)
                            {
                                viewportsInScaleGroup.Add(vp);
                            }
                        }

                        viewportsInScaleGroupsInSameRowGroups.Add(viewportsInScaleGroup);
                    }

                    foreach (var sameScaleViewportList in viewportsInScaleGroupsInSameRowGroups)
                    {
                        if (sameScaleViewportList.Count == 0)
                        {
                            continue;
                        }

                        available = new List<Viewport>(sameScaleViewportList);

                        // Each pass removes the first viewport, either as a column template or
                        // into the free list, and keeps only unmatched viewports for the next
                        // pass, so the loop ends once the list empties.
                        while (true)
                        {
                            var exists = new List<Viewport>();
                            if (available.Count <= 0)
                            {
                                break;
                            }

                            var first = available[0];
                            var fMid = first.GetBoundingBoxWithoutLabel(TemplateSheet).GetBoundingBoxMidPoint();
                            fMid = fMid.GetXYZWithZ(0);
                            // A 2000-unit tall vertical outline through the first viewport's
                            // midpoint, flattened to Z = 0, stands for the column's axis. Another
                            // viewport joins when its flattened box meets this line within 0.02.
                            // For example, a midpoint at X = 1.0 matches a viewport spanning X 0.5
                            // to 1.2 but not one spanning 1.1 to 1.6.
                            var fOutInf = new Outline(fMid + XYZ.BasisY.Negate() * 1000, fMid + XYZ.BasisY * 1000);
                            if (available.Count > 1)
                            {
                                var addedViews = new List<View>();
                                for (int i = 1; i < available.Count; i++)
                                {
                                    var bMid = available[i].GetBoundingBoxWithoutLabel(TemplateSheet);
                                    var outInf = new Outline(bMid.Min.GetXYZWithZ(0), bMid.Max.GetXYZWithZ(0));
                                    if (outInf.Intersects(fOutInf, 0.02))
                                    {
                                        addedViews.Add(CollectorUtils.GetElement(TemplateSheet.Document,
                                            available[i].ViewId) as View);
                                        continue;
                                    }
                                    else
                                    {
                                        // Viewports off the line wait for a later pass, where they
                                        // may start their own column.
                                        exists.Add(available[i]);
                                    }
                                }

                                if (addedViews.Count != 0)
                                {
                                    var col = new ViewColumn(
                                        CollectorUtils.GetElement(TemplateSheet.Document,
                                            first.ViewId) as View,
                                        first,
                                        addedViews);
                                    resultColumns.Add(col);
                                }
                                else
                                {
                                    // A first viewport that matched no other one is not a column;
                                    // its view joins the free column.
                                    _freeViews.Add(CollectorUtils.GetElement(TemplateSheet.Document, first.ViewId) as View);
                                }
                            }
                            else
                            {
                                // The last remaining viewport has nothing left to align with, so
                                // it also becomes a free view.
                                _freeViews.Add(CollectorUtils.GetElement(TemplateSheet.Document,
                                    first.ViewId) as View);
                                break;
                            }

                            available = exists;
                        }
                    }
                }
            }
            catch
            {
            }

            try
            {
                // Sorts columns left to right by the template viewport's box center X. The free
                // column has no viewport and gets key 100.0, so it goes after columns centered
                // below X = 100 and before those above. A sorting failure keeps the unsorted list.
                if (resultColumns.Count > 1)
                {
                    resultColumns = resultColumns.OrderBy(x => x.TemplateViewPort == null
                        ? 100.0
                        : x.TemplateViewPort.GetBoxCenter().X).ToList();
                }
            }
            catch
            {
            }

            return resultColumns;
        }

        /// <summary>
        /// Builds rows the same way as columns, along a horizontal line, but within each scale
        /// group it tries column templates first and skips pairs already joined by a column. Unlike
        /// the column pass, a viewport matching nothing is left out rather than added to the free
        /// views. On an exception, the rows built so far are returned.
        /// </summary>
        private List<ViewColumn> InitRowOfViews()
        {
            var resultRows = new List<ViewColumn>();
            try
            {
                if (_sectionViews != null && _sectionViews.Count > 0)
                {
                    // Orders section viewports left to right by the U of their center point, so
                    // the leftmost viewport leads unless the column reordering below moves another
                    // one ahead.
                    var srcSorted = _viewportsOfSectionViews
                        .Select(o => new
                        {
                            o,
                            midP = SheetUtilities.GetCenterPoint(o.GetBoundingBoxWithoutLabel(null))
                        })
                        .OrderBy(a => a.midP.U)
                        .Select(a => a.o)
                        .ToList();
                    var available = new List<Viewport>();
                    srcSorted.ForEach(x => available.Add(x));

                    var scaleGroupsInSameColumn = srcSorted
                        .Select(vp => new { vp, v = CollectorUtils.GetElement(vp.Document, vp.ViewId) as View })
                        .Where(a => a.v != null)
                        .GroupBy(a => a.v.Scale, a => a.v)
                        .Select(g => g);

                    var viewportsInScaleGroupsInSameColumnGroups = new List<List<Viewport>>();

                    foreach (var scaleGroup in scaleGroupsInSameColumn)
                    {
                        var viewportsInScaleGroup = new List<Viewport>();
                        foreach (var view in scaleGroup)
                        {
                            var vp = view.GetViewport(TemplateSheet);
                            if (vp != null)
                            {
                                viewportsInScaleGroup.Add(vp);
                            }
                        }

                        viewportsInScaleGroupsInSameColumnGroups.Add(viewportsInScaleGroup);
                    }

                    foreach (var viewportsInSameColumnGroupList in viewportsInScaleGroupsInSameColumnGroups)
                    {
                        if (viewportsInSameColumnGroupList.Count == 0)
                        {
                            continue;
                        }

                        available = new List<Viewport>(viewportsInSameColumnGroupList);
                        // Moves viewports that are column templates to the front, so a column's
                        // template is tried first as the template of its row.
                        available = ResortAvailableForRowsByColumn(available);

                        while (true)
                        {
                            var exists = new List<Viewport>();
                            if (available.Count <= 0)
                            {
                                break;
                            }

                            var first = available[0];
                            var fMid = first.GetBoundingBoxWithoutLabel(TemplateSheet).GetBoundingBoxMidPoint();
                            fMid = fMid.GetXYZWithZ(0);
                            // Horizontal counterpart of the column test: a 2000-unit wide outline
                            // through the first midpoint at Z = 0.
                            var fOutInf = new Outline(fMid + XYZ.BasisX.Negate() * 1000, fMid + XYZ.BasisX * 1000);
                            // A single remaining viewport forms no row and is dropped.
                            if (available.Count <= 1)
                            {
                                break;
                            }

                            var addedViews = new List<View>();
                            for (int i = 1; i < available.Count; i++)
                            {
                                var bMid = available[i].GetBoundingBoxWithoutLabel(TemplateSheet);
                                var outInf = new Outline(bMid.Min.GetXYZWithZ(0), bMid.Max.GetXYZWithZ(0));
                                if (!outInf.Intersects(fOutInf, 0.02))
                                {
                                    exists.Add(available[i]);
                                    continue;
                                }

                                // A candidate on the line is still rejected when a column has one
                                // of the two views as its template and one of them among its
                                // members. This keeps a pair that is already aligned vertically
                                // out of the same row.
                                if (IsViewPortsInAlreadyDefinedColumn(first.ViewId, available[i].ViewId))
                                {
                                    exists.Add(available[i]);
                                    continue;
                                }

                                addedViews.Add(CollectorUtils.GetElement(TemplateSheet.Document,
                                    available[i].ViewId) as View);
                            }

                            // The first viewport is consumed whether or not a row is made; with no
                            // matches it belongs to no row.
                            if (addedViews.Count != 0)
                            {
                                var col = new ViewColumn(
                                    CollectorUtils.GetElement(TemplateSheet.Document,
                                        first.ViewId) as View,
                                    first,
                                    addedViews);
                                resultRows.Add(col);
                            }

                            available = exists;
                        }
                    }
                }
            }
            catch
            {
            }

            return resultRows;
        }

        /// <summary>
        /// Takes the column template viewports in their left-to-right column order and keeps those
        /// present in available, matched by element id. It then removes them from available and
        /// reinserts them at the front. For example, available A, B, C with column templates C then
        /// A becomes C, A, B. With no columns built, the list is returned unchanged.
        /// </summary>
        private List<Viewport> ResortAvailableForRowsByColumn(List<Viewport> available)
        {
            if (ColumnsOfViews != null)
            {
                var priority = new List<Viewport>();
                foreach (var column in ColumnsOfViews)
                {
                    if (column.TemplateView != null)
                    {
                        priority.Add(column.TemplateViewPort);
                    }
                }

                priority.RemoveAll(x => available.All(a => a.Id != x.Id));
                available.RemoveAll(x => priority.Any(p => p.Id == x.Id));
                available.InsertRange(0, priority);
            }

            return available;
        }

        /// <summary>
        /// Returns true when some column with a template has one of the two view ids as its
        /// template and one of them among its members. The free column is skipped because its
        /// template is null. The ids compared are view ids taken from the viewports' ViewId.
        /// </summary>
        private bool IsViewPortsInAlreadyDefinedColumn(ElementId firstViewId, ElementId secondViewId)
        {
            if (ColumnsOfViews != null)
            {
                return ColumnsOfViews
                    .Where(x => x.TemplateView != null && x.ViewsToApplyTo != null)
                    .Any(col => (col.TemplateView.Id == firstViewId || col.TemplateView.Id == secondViewId) &&
                                col.ViewsToApplyTo.Any(v => v.Id == firstViewId || v.Id == secondViewId));
            }

            return false;
        }

        /// <summary>
        /// Returns true when the view is a member of a column that has a template, or is itself the
        /// template of a column; membership in the free column alone does not count. Null columns
        /// give false, and so does any exception.
        /// </summary>
        public bool IsRowViewInColumnWithAlignToView(View view)
        {
            try
            {
                var columns = ColumnsOfViews?.Any(column =>
                                  column.ViewsToApplyTo?.Any(v => v?.Id == view?.Id) == true &&
                                  column.TemplateView != null)
                              ?? false;

                if (!columns)
                {
                    columns = ColumnsOfViews?.Any(column =>
                        column.TemplateView?.Id == view?.Id &&
                        column.TemplateView != null) == true;
                }

                return columns;
            }
            catch
            {
            }

            return false;
        }
    }
}
