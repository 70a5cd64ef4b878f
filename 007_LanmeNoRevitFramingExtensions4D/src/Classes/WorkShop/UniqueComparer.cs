using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// Tells whether two workshop views, or a view and a configuration item, stand for the same view of
    /// an assembly: the same view type, frame layer and layer number.
    /// </summary>
    public static class UniqueComparer
    {
        public static bool IsEqual(IViewConfigItem config, View view)
        {
            if (config == null || view == null)
                return false;
            AssemblyViewInfo info = AssemblyViewInfo.GetPersisted(view);
            if (info != null)
                return config.AssemblieViewType == info.ViewType && config.LayerType == info.LayerType && config.LayerNumber == info.LayerNumber;
            RevitAssemblyViewType viewType = AssemblyViewConfigItem.GetViewType(view);
            return viewType != RevitAssemblyViewType.Invalid && config.AssemblieViewType == viewType;
        }

        public static bool IsEqual(IViewConfigItem first, IViewConfigItem second)
        {
            return first != null && second != null && first.AssemblieViewType == second.AssemblieViewType &&
                   first.LayerType == second.LayerType && first.LayerNumber == second.LayerNumber;
        }

        public static bool IsEqual(View first, View second)
        {
            if (first == null || second == null)
                return false;
            AssemblyViewInfo firstInfo = AssemblyViewInfo.GetPersisted(first);
            AssemblyViewInfo secondInfo = AssemblyViewInfo.GetPersisted(second);
            if (firstInfo != null && secondInfo != null)
                return IsEqualFraming(firstInfo, secondInfo, first, second);
            RevitAssemblyViewType viewType = AssemblyViewConfigItem.GetViewType(first);
            return viewType != RevitAssemblyViewType.Invalid && viewType == AssemblyViewConfigItem.GetViewType(second);
        }

        public static bool IsEqualFraming(AssemblyViewInfo first, AssemblyViewInfo second, View firstView, View secondView)
        {
            return first != null && second != null && first.ViewType == second.ViewType && first.LayerType == second.LayerType &&
                   first.LayerNumber == second.LayerNumber;
        }

        /// <summary>Both views made for the same view of an assembly, judged by their persisted view information.</summary>
        public static bool IsEqualExtendedData(View first, View second)
        {
            return IsEqualFraming(AssemblyViewInfo.GetPersisted(first), AssemblyViewInfo.GetPersisted(second), first, second);
        }

        /// <summary>Whether both views use view templates of the same name (the views may sit in different documents).</summary>
        public static bool IsViewTemplatesOfViewsEqual(View first, View second)
        {
            string firstTemplate = first?.Document?.GetElement(first.ViewTemplateId)?.Name;
            string secondTemplate = second?.Document?.GetElement(second.ViewTemplateId)?.Name;
            return firstTemplate != null && firstTemplate == secondTemplate;
        }

        /// <summary>The view of the list equal to the template view; with several, the one with the same view template.</summary>
        public static T GetEqualView<T>(List<T> views, View templateView) where T : View
        {
            List<T> equal = views?.Where(x => x != null && IsEqual(x, templateView)).ToList() ?? new List<T>();
            if (equal.Count <= 1)
                return equal.FirstOrDefault();
            return equal.FirstOrDefault(x => IsViewTemplatesOfViewsEqual(x, templateView)) ?? equal.First();
        }

        public static T GetEqualView<T>(List<T> views, IViewConfigItem config) where T : View
        {
            return views?.FirstOrDefault(x => x != null && IsEqual(config, x));
        }
    }
}
