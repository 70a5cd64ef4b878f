/*
 * Lays out views on an existing sheet to match a template sheet, driven by the column and row
 * groups in the sheet template data. In each group the template view is first created or aligned
 * by its top-left corner. Its large-crop-box center is then measured and used as the anchor that
 * every other view in the group is positioned against. Columns are processed before rows, and a
 * row view that was already placed in an aligned column keeps its column X. Errors are swallowed
 * per view, so one failing view does not stop the rest.
 */
#nullable disable
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.SheetAlignment;

public class SheetViewCreator
{
    /// <summary>
    /// Source of the reference viewports whose type, parameters and positions are copied.
    /// </summary>
    private readonly ViewSheet _templateSheet;
    /// <summary>
    /// The sheet that receives new viewports and is repositioned.
    /// </summary>
    private readonly ViewSheet _existingSheet;
    private readonly SheetTemplateData _data;

    public SheetViewCreator(ViewSheet sheetTemplate, ViewSheet existingSheet, SheetTemplateData data)
    {
        _templateSheet = sheetTemplate;
        _existingSheet = existingSheet;
        _data = data;
    }

    /// <summary>
    /// Each template view is matched to one of the candidate views through
    /// UniqueComparer.GetEqualView, and template views with no match are skipped. The return value
    /// is the list of views on the sheet after both passes.
    /// </summary>
    public List<View> CreateUpdateSmartAssemblies(List<View> assViews)
    {
        var sheetViews = _existingSheet.GetViewsOnSheet();

        foreach (var neededViewColumn in _data.ColumnsOfViews)
        {
            if (neededViewColumn != null && neededViewColumn.ViewsToApplyTo != null &&
                neededViewColumn.ViewsToApplyTo.Count > 0)
            {
                // Stays null when the group has no matched template view. In that case the views
                // in the group get their type and parameters copied, but they are only moved when
                // the group has no template view at all.
                XYZ templateAlignedCenterWhenHugeCropBox = null;

                if (neededViewColumn.TemplateView != null)
                {
                    var equal = UniqueComparer.GetEqualView(assViews, neededViewColumn.TemplateView);
                    if (equal != null)
                    {
                        CreateUpdateViewportAlignTopLeftWithTemplate(sheetViews, neededViewColumn.TemplateView, equal);

                        if (neededViewColumn.ViewsToApplyTo != null && neededViewColumn.ViewsToApplyTo.Any())
                        {
                            templateAlignedCenterWhenHugeCropBox = SheetViewAlignmentUtils.GetCenterWhenCropBoxesAndViewportBoundariesAreAligned(_existingSheet, equal);
                        }
                    }
                }

                foreach (var neededViewOnColumn in neededViewColumn.ViewsToApplyTo)
                {
                    // Re-read on every view, because earlier iterations may have created viewports
                    // that the lookup must see.
                    sheetViews = _existingSheet.GetViewsOnSheet();

                    var assView = UniqueComparer.GetEqualView(assViews, neededViewOnColumn);

                    if (assView != null)
                    {
                        CreateUpdateViewSmartAssemblies(sheetViews, neededViewOnColumn, assView, neededViewColumn.TemplateView != null, templateAlignedCenterWhenHugeCropBox, false, false);
                    }
                }
            }
        }

        // Refreshed so that the row pass sees the viewports added by the column pass.
        sheetViews = _existingSheet.GetViewsOnSheet();

        foreach (var neededViewRow in _data.RowsOfViews)
        {
            if (neededViewRow != null && neededViewRow.ViewsToApplyTo != null && neededViewRow.ViewsToApplyTo.Count > 0)
            {
                XYZ templateAlignedCenterWhenHugeCropBox = null;

                if (neededViewRow.TemplateView != null)
                {
                    var equal = UniqueComparer.GetEqualView(assViews, neededViewRow.TemplateView);
                    if (equal != null)
                    {
                        CreateUpdateViewportAlignTopLeftWithTemplate(sheetViews, neededViewRow.TemplateView, equal);

                        if (neededViewRow.ViewsToApplyTo != null && neededViewRow.ViewsToApplyTo.Any())
                        {
                            templateAlignedCenterWhenHugeCropBox = SheetViewAlignmentUtils.GetCenterWhenCropBoxesAndViewportBoundariesAreAligned(_existingSheet, equal);
                        }
                    }
                }

                foreach (var neededViewOnRow in neededViewRow.ViewsToApplyTo)
                {
                    sheetViews = _existingSheet.GetViewsOnSheet();

                    var assView = UniqueComparer.GetEqualView(assViews, neededViewOnRow);

                    if (assView != null)
                    {
                        // Row views pass row mode. If a view is also in a column, the X it
                        // received in the column pass is kept.
                        CreateUpdateViewSmartAssemblies(sheetViews, neededViewOnRow, assView, neededViewRow.TemplateView != null, templateAlignedCenterWhenHugeCropBox, true, _data.IsRowViewInColumnWithAlignToView(neededViewOnRow));
                    }
                }
            }
        }

        sheetViews = _existingSheet.GetViewsOnSheet();

        return sheetViews;
    }

    /// <summary>
    /// If no view equal to the template view is on the working sheet yet, a viewport is created
    /// aligned by its top-left corner with the template. Otherwise the existing viewport's top left
    /// is moved to match the template viewport's.
    /// </summary>
    private void CreateUpdateViewportAlignTopLeftWithTemplate(
        List<View> sheetViews,
        View viewOnTemplateSheet,
        View neededViewOnSheet)
    {
        try
        {
            var alignTopRightViews = new SheetViewTopLeftCornerAligner(_existingSheet, _templateSheet, UV.Zero);
            var viewOnWorkingSheet = UniqueComparer.GetEqualView(sheetViews, viewOnTemplateSheet);
            if (viewOnWorkingSheet == null)
            {
                alignTopRightViews.CreateViewportAlignTopLeftWithTemplate(viewOnTemplateSheet, neededViewOnSheet);
            }
            else
            {
                var viewPortOnExistingSheet = SheetUtilities.GetViewport(viewOnWorkingSheet, _existingSheet);
                var viewPortOnTemplateSheet = SheetUtilities.GetViewport(viewOnTemplateSheet, _templateSheet);
                alignTopRightViews.AlignTopLeftsOfViewPorts(viewPortOnExistingSheet, viewPortOnTemplateSheet);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Creates the viewport at the sheet origin when it is missing, copies type and parameters from
    /// the template viewport, and regenerates so that box centers are current before positioning.
    /// </summary>
    private void CreateUpdateViewSmartAssemblies(
        List<View> sheetViews,
        View viewOnTemplateSheet,
        View neededViewOnSheet,
        bool applyTemplate,
        XYZ templateAlignedCenterWhenHugeCropBox,
        bool rowMode,
        bool viewIsAlreadyAlignedInOtherRowMode)
    {
        try
        {
            var viewOnWorkingSheet = UniqueComparer.GetEqualView(sheetViews, viewOnTemplateSheet);

            Viewport neededViewViewportOnSheet = null;
            if (viewOnWorkingSheet == null)
            {
                neededViewViewportOnSheet = Migrate2014.SheetViews.CreateViewInSheet(_existingSheet, neededViewOnSheet, new UV(0, 0));
            }
            else
            {
                neededViewViewportOnSheet = SheetUtilities.GetViewport(neededViewOnSheet, _existingSheet);
            }

            var viewPortOnTemplateSheet = SheetUtilities.GetViewport(viewOnTemplateSheet, _templateSheet);
            SheetViewAlignmentUtils.ChangeViewPortTypeAndCopyViewPortParameters(
                neededViewViewportOnSheet,
                viewPortOnTemplateSheet,
                neededViewOnSheet);

            DocumentRefreshUtils.RegenerateDocument(_existingSheet.Document);
            // Holds the template viewport's box center, despite the variable name.
            var templateViewTopLeftCorner = SheetViewAlignmentUtils.ToUV(viewPortOnTemplateSheet.GetBoxCenter());
            var neededViewport = neededViewViewportOnSheet.GetBoxCenter();

            if (applyTemplate)
            {
                if (templateAlignedCenterWhenHugeCropBox != null)
                {
                    var shiftInCrop = SheetViewAlignmentUtils.GetCenterWhenCropBoxesAndViewportBoundariesAreAligned(
                        _existingSheet,
                        neededViewOnSheet);
                    // shiftInCrop becomes how far this view's center moves under the large crop
                    // box. Subtracting it from the anchor gives the center at which this view's
                    // large-crop center would coincide with the anchor. For example, anchor
                    // (10,6), large-crop center (4,3) and current center (2,2) give a shift of
                    // (2,1) and a position of (8,5).
                    shiftInCrop -= neededViewport;
                    var realPosition = templateAlignedCenterWhenHugeCropBox - shiftInCrop;
                    // Column mode takes X from the crop alignment and Y from the template
                    // viewport's center. Row mode takes Y from the crop alignment and X either
                    // from the current center (when the view is already aligned in a column) or
                    // from the template center.
                    if (!rowMode)
                    {
                        realPosition = new XYZ(realPosition.X, templateViewTopLeftCorner.V, 0);
                    }
                    else
                    {
                        if (viewIsAlreadyAlignedInOtherRowMode)
                        {
                            realPosition = new XYZ(neededViewport.X, realPosition.Y, 0);
                        }
                        else
                        {
                            realPosition = new XYZ(templateViewTopLeftCorner.U, realPosition.Y, 0);
                        }
                    }
                    neededViewViewportOnSheet.SetBoxCenter(realPosition);
                }
            }
            else
            {
                // Without a group template view, the viewport's center is placed at the template
                // viewport's center and keeps its own Z.
                neededViewViewportOnSheet.SetBoxCenter(
                    new XYZ(templateViewTopLeftCorner.U, templateViewTopLeftCorner.V, neededViewport.Z));
            }
        }
        catch
        {
        }
    }
}
