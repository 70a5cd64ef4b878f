using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    /// <summary>One view of a workshop view configuration: what view it makes and how it is set up.</summary>
    public interface IViewConfigItem
    {
        RevitAssemblyViewType AssemblieViewType { get; set; }

        FrameLayerType LayerType { get; set; }

        int LayerNumber { get; set; }

        string ViewName { get; set; }

        AssemblyViewTemplate ViewTemplate { get; set; }

        AssemblyViewDimensioningTemplate DimensioningTemplateUnitDependent { get; }

        void SetDoc(Document doc);

        bool IsCreateViewOrCreateFreeView(WorkshopViewType workshopViewType);

        /// <summary>Names the view prefix + name; false when the name can not be set (taken or invalid).</summary>
        bool SetViewName(View view, string viewName, string prefix, bool suppressWarning, bool isRetry);
    }
}
