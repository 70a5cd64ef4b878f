/*
 * Copies single settings from a template view onto a view, writing a value only when it differs
 * from the view's own. Detail level is copied as a view property; the far clip offset, the
 * coarser-scale cutoff and the detail number all go through one shared parameter copier. That
 * copier reads the same built-in parameter on both views and sets it through the source's storage
 * type. Null views, a missing or read-only target parameter, or a source without a value leave the
 * view unchanged.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils
{
    // copies single view settings from a template view (another view of the same kind) to a view.
    public static class ViewCopyExtensions
    {
        public static void CopyDetailLevel(this View view, View templateView)
        {
            if (view == null || templateView == null)
                return;

            // Comparing first skips the write when the view already matches the template.
            if (view.DetailLevel != templateView.DetailLevel)
                view.DetailLevel = templateView.DetailLevel;
        }

        public static void CopyFarClipOffset(this View view, View templateView)
        {
            CopyParameter(view, templateView, BuiltInParameter.VIEWER_BOUND_OFFSET_FAR);
        }

        public static void CopyHideAtScalesCoarserThatParameter(this View view, View templateView)
        {
            CopyParameter(view, templateView, BuiltInParameter.SECTION_COARSER_SCALE_PULLDOWN_METRIC);
        }

        public static void CopyDetailNumber(this View view, View templateView)
        {
            CopyParameter(view, templateView, BuiltInParameter.VIEWER_DETAIL_NUMBER);
        }

        private static void CopyParameter(View view, View templateView, BuiltInParameter builtInParameter)
        {
            if (view == null || templateView == null)
                return;

            var source = templateView.get_Parameter(builtInParameter);
            var target = view.get_Parameter(builtInParameter);
            if (source == null || target == null || target.IsReadOnly || !source.HasValue)
                return;

            // The source's storage type picks both the getter and the setter. A storage type
            // outside these four cases copies nothing.
            switch (source.StorageType)
            {
                case StorageType.Double:
                    if (target.AsDouble() != source.AsDouble())
                        target.Set(source.AsDouble());
                    break;
                case StorageType.Integer:
                    if (target.AsInteger() != source.AsInteger())
                        target.Set(source.AsInteger());
                    break;
                case StorageType.String:
                    if (target.AsString() != source.AsString())
                        target.Set(source.AsString());
                    break;
                case StorageType.ElementId:
                    if (target.AsElementId() != source.AsElementId())
                        target.Set(source.AsElementId());
                    break;
            }
        }
    }
}
