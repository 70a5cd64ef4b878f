/*
 * Defines the point-based tab, set up like the line-based tabs with the four weak delegates passed
 * to the base class and a tag and image set at construction. It also exposes a P/Invoke
 * declaration of the Win32 GDI DeleteObject function.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using System;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Runtime.InteropServices;
using System.Windows;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;




public class PointBasedTabProvider : MouseMoveChangeImageTabBase
{
	public PointBasedTabProvider(WeakAction<TreeViewTabProviderWithAddRemove> addTabAction
		, WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction
		, WeakFunc<bool> canAddTab
		, WeakFunc<bool> canRemoveTab) : base(addTabAction, removeTabAction, canAddTab, canRemoveTab)
	{
		// The tag is a short literal rather than the class name.
		TAG = "PointBased";
		TabInnerImage = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\" + LocalizedFileNameProvider.GetLocalizedFileName("PointTopBottomFacesTree_Tab1_2D_X.png");
	}

	/// <summary>
	/// Win32 DeleteObject frees a GDI object handle such as an HBITMAP; any code owning such a
	/// handle must call it once per handle.
	/// </summary>
	[DllImport("gdi32.dll")]
	public static extern bool DeleteObject(IntPtr hObject);
}
