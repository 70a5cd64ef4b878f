using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Revit.FramingExtensions4D.Classes.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Controls.SmartDetails;
using LanmeNo.Revit.FramingExtensions4D.Controls.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Configurators;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.DrawTaskProviders.Configurators;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.FormConfigurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Forms;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.ExtendedProperties;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;


public class LineTopBottomBasedTab : MouseMoveChangeImageTabBase
{
	public LineTopBottomBasedTab(WeakAction<TreeViewTabProviderWithAddRemove> addTabAction
		, WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction
		, WeakFunc<bool> canAddTab
		, WeakFunc<bool> canRemoveTab) : base(addTabAction, removeTabAction, canAddTab, canRemoveTab)
	{
		TAG = nameof(LineTopBottomBasedTab);
		TabInnerImage = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\" + LocalizedFileNameProvider.GetLocalizedFileName("LineBasedTopBottomFacesTree_Tab1_2D_X.png");
	}
}
