/*
 * Places a view on a new sheet as a viewport styled like the matching viewport on a template
 * sheet. It then moves that viewport so its top-left corner lines up with the template's, shifted
 * by the offset between the sheets' title blocks. CreateViewPort must run before
 * AlignTopLeftsOfViewPorts, which measures the viewport it made, and
 * CreateViewportAlignTopLeftWithTemplate runs both in that order.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Migrate2014;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.SheetAlignment
{
    public class SheetViewTopLeftCornerAligner
    {
        private readonly UV _deltaBetweenTopOfSheetTitleblocks;
        private readonly ViewSheet _templateSheet;
        private readonly ViewSheet _newSheet;


        public SheetViewTopLeftCornerAligner(ViewSheet newSheet, ViewSheet templateSheet,
            UV deltaBetweenTopLefts)
        {
            _newSheet = newSheet;
            _templateSheet = templateSheet;
            // A null offset is treated as zero, so only the corner positions matter.
            _deltaBetweenTopOfSheetTitleblocks = deltaBetweenTopLefts ?? UV.Zero;
        }

        public void CreateViewportAlignTopLeftWithTemplate(View viewOnTemplateSheet, View neededViewOnSheet)
        {
            var viewPort = CreateViewPort(neededViewOnSheet, viewOnTemplateSheet, out var viewportOnTemplateSheet);
            AlignTopLeftsOfViewPorts(viewPort, viewportOnTemplateSheet);
        }

        public void AlignTopLeftsOfViewPorts(Viewport viewportOnNewSheet, Viewport viewportOnTemplateSheet)
        {
            var deltaNecessary =
                AlignTopLeftCornersGetCenter(viewportOnTemplateSheet, viewportOnNewSheet);
            viewportOnNewSheet.SetCenter(deltaNecessary);
        }

        public Viewport CreateViewPort(View neededViewOnSheet, View viewOnTemplateSheet,
            out Viewport viewportOnTemplateSheet)
        {
            // The viewport is created at the sheet origin and only placed later, once its bounding
            // box can be measured.
            var viewPort = SheetViews.CreateViewInSheet(_newSheet, neededViewOnSheet, UV.Zero);
            TransformationUtils.MoveElementToRefresh(neededViewOnSheet);
            viewportOnTemplateSheet = viewOnTemplateSheet.GetViewport(_templateSheet);
            viewPort.ChangeViewPortTypeAndCopyViewPortParameters(viewportOnTemplateSheet, neededViewOnSheet);
            return viewPort;
        }

        /// <summary>
        /// Sums four terms: the new viewport's current top-left, the delta between the template's
        /// top-left and that corner, the delta between the new center and that corner, and the
        /// title block offset. The result is passed to SetCenter, since a viewport is positioned by
        /// its center rather than by its corner.
        /// </summary>
        private UV AlignTopLeftCornersGetCenter(Viewport viewportOnTemplateSheet,
            Viewport viewportOnNewSheet)
        {
            var templateViewPortBb = viewportOnTemplateSheet.GetBoundingBoxWithoutLabel(null);
            var newViewPortBb = viewportOnNewSheet.GetBoundingBoxWithoutLabel(null);
            var currentBoundingBoxTopLeft = newViewPortBb.GetBoundingBoxTopLeft();
            var currentToCenter =
                SheetViewAlignmentUtils.GetDelta(newViewPortBb.GetBoundingBoxCenter(), currentBoundingBoxTopLeft);
            var deltaNecessaryUV =
                SheetViewAlignmentUtils.GetDelta(templateViewPortBb.GetBoundingBoxTopLeft(),
                    currentBoundingBoxTopLeft);
            var deltaNecessary = currentBoundingBoxTopLeft + deltaNecessaryUV + currentToCenter +
                                 _deltaBetweenTopOfSheetTitleblocks;
            return deltaNecessary;
        }
    }
}
