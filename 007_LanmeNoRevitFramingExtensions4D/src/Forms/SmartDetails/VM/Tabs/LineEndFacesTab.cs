/*
 * Defines the end-faces tab for line-based details: the constructor hands the add and remove
 * actions and their can-add and can-remove guards to MouseMoveChangeImageTabBase, then sets the
 * tab's tag and inner image once.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Ac.Mui;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;


public class LineEndFacesTab : MouseMoveChangeImageTabBase
{
	public LineEndFacesTab(WeakAction<TreeViewTabProviderWithAddRemove> addTabAction
		, WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction
		, WeakFunc<bool> canAddTab
		, WeakFunc<bool> canRemoveTab) : base(addTabAction, removeTabAction, canAddTab, canRemoveTab)
	{
		TAG = nameof(LineEndFacesTab);
		// The image path is a WPF pack URI into this assembly's Tabs image folder; only the file
		// name goes through LocalizedFileNameProvider, and the folder prefix is fixed.
		TabInnerImage = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\" + LocalizedFileNameProvider.GetLocalizedFileName("LineBasedEndFacesTree_Tab1_2D_X.png");
	}
}
