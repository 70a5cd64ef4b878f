using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>A workshop view configuration: the views it makes for a frame host.</summary>
    public interface IViewConfig
    {
        /// <summary>The configuration item the view was made by, or null.</summary>
        IViewConfigItem GetIViewParameters(View view);

        bool GetReverseFrontBackViews(FramingHost frameHost);
    }
}
