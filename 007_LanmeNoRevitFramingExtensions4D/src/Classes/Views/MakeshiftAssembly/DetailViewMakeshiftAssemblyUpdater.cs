/*
 * Brings the existing makeshift detail views of a framed host back in line with the host after it
 * changed: each view's box (size, position and turn) is worked out again from the view's own item
 * of the assembly view config, as when the view was made, and set on the view: the section box of
 * a 3D view, the crop box of a section. Views the config has no item for are left as they are.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    public class DetailViewMakeshiftAssemblyUpdater : DetailViewMakeshiftAssemblyControllerBase
    {
        public DetailViewMakeshiftAssemblyUpdater(UIDocument uiDoc) : base(uiDoc)
        {
        }

        public void UpdateViewSectionBoxSizePositionAndRotationInner(List<View> allViewsOfHost, DefaultWorkShopmanager conf,
            AssemblyViewConfig assemblyConfig, FramingHost framingHost)
        {
            if (allViewsOfHost == null || assemblyConfig == null || framingHost == null)
                return;

            foreach (View view in allViewsOfHost)
            {
                try
                {
                    AssemblyViewConfigItem itemConfig = assemblyConfig.GetViewParameters(view);
                    if (itemConfig == null)
                        continue;

                    BoundingBoxXYZ box = DetailViewSectionBoxCalculator.GetViewSectionBox(assemblyConfig, itemConfig, framingHost, true);
                    if (box == null)
                        continue;

                    if (view is View3D view3d)
                    {
                        view3d.SetSectionBox(box);
                    }
                    else
                    {
                        view.CropBox = box;
                    }
                }
                catch
                {
                }
            }
        }
    }
}
