/*
 * Sets up an empty ridge-stud double-tab parameter provider with fixed group name, stud type and
 * tag.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge
{
	public class SimpleAndCrippleRidgeDoubleTab
		:DoubleTabOpeningRuleParameterProviderBase
	{
		public SimpleAndCrippleRidgeDoubleTab()
			: base(KingSimpleAndCustomVm.GetNonExistingElementBelongs())
		{
				IsVisible = true;
			GroupName = "SimpleAndCrippleRidgeDoubleTab";
			StudsType = StudType.RidgeStud;
			TAG = "CustomDisplayName";
			// Starts with an empty collection, and no entries are added here.
			RuleParameters = new ObservableCollectionEx<Forms.RP.RuleParameterExtended>();

		}
	}
}
