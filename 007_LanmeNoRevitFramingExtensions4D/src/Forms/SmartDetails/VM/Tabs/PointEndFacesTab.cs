using System;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using System.Windows;
using LanmeNo.GlobalConstants.ToSortIn;
using System.Runtime.InteropServices;
using LanmeNo.Revit.FramingDimensioning.Classes.Utils;
using LanmeNo.Revit.FramingDimensioning.Fraiming.Components.Details.Lables;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.Fraiming.ViewModel.TabManagmentVM.Tabs.Common;
using LanmeNo.CompoundStructureExtensions.Extentions;
using LanmeNo.Revit.FramingDimensioning.Fraiming.Models.Concrete.Entities;
using LanmeNo.Revit.FramingDimensioning.Classes.Graphics;
using LanmeNo.Revit.FramingDimensioning.Fraiming.Models.Abstract;
using LanmeNo.Revit.FramingDimensioning.Fraiming.Models.Concrete.RevitSymbol;
using LanmeNo.Revit.FramingDimensioning.Classes.HelperClasses;
using LanmeNo.Revit.FramingDimensioning.Classes.Utils.Geoeteric;
using LanmeNo.Geometry.Core.Basic.GeoObjects.Line;
using LanmeNo.Geometry.Core.Conversion.Converters;
using LanmeNo.Revit.Extentions.RevitConverters;
using System.Diagnostics.Tracing;
using LanmeNo.Geometry.Core.Basic.GeoObjects.Plane;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    /// <summary>
    /// 2D points detail solution viewModel
    /// </summary>
    public class PointEndFacesTab : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Creates a new instance of <see cref="PointEndFacesTab"/>
        /// </summary>
        public PointEndFacesTab(WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
            WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction, WeakFunc<bool> canAddTab, WeakFunc<bool> canRemoveTab) : base(addTabAction, removeTabAction, canAddTab, canRemoveTab)
        {
            TAG = "PointEndFacesTab";
            TabInnerImage = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\" +  LocalizedFileNameProvider.GetLocalizedFileName("PointEndFacesTree_Tab1_2D_X.png");
        }
    }
}
