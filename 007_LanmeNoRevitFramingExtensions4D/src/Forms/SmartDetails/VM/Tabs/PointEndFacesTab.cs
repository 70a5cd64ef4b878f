/*
 * Defines the view model for the end-faces point detail tab. It reuses the mouse-move image tab
 * base and, when constructed, forwards the add/remove delegates to that base and sets this tab's
 * tag and a localized image URI.
 */
using System;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using System.Windows;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using System.Diagnostics.Tracing;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    /// <summary>
    /// 2D points detail solution viewModel
    /// </summary>
    public class PointEndFacesTab : MouseMoveChangeImageTabBase
    {
        /// <summary>
        /// Binds to the Win32 GDI DeleteObject function, which releases a GDI handle such as a
        /// bitmap handle.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Creates a new instance of <see cref="PointEndFacesTab"/>
        /// </summary>
        public PointEndFacesTab(WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
            WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction, WeakFunc<bool> canAddTab, WeakFunc<bool> canRemoveTab) : base(addTabAction, removeTabAction, canAddTab, canRemoveTab)
        {
            TAG = "PointEndFacesTab";
            // The image file name goes through LocalizedFileNameProvider before being appended to
            // the pack URI, so the chosen resource depends on that provider's result.
            TabInnerImage = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\" +  LocalizedFileNameProvider.GetLocalizedFileName("PointEndFacesTree_Tab1_2D_X.png");
        }
    }
}
