/*
 * Supplies the WPF commands for a rule tree tab: hovering over or selecting a rule sets
 * TabInnerImage to a preview image path, and leaving a rule restores that rule's base image. The
 * image path is chosen first from a resource folder keyed by the rule's connection type, and then
 * from its group name, rule name, connection type and direction. Other commands open Revit family
 * browsers and filter dialogs, then write the picked symbol, category or filters back into the
 * selected rule's DetailSettings or ConnTypeSettings. Every one of these commands reads the static
 * UiApplication, which must be assigned before any of them runs. Each command object is built on
 * first read of its property and can be replaced through the setter. Static helpers enumerate the
 * assembly's ".g" resource set to test whether a resource path exists.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using LanmeNo.ElementUtils.ExtensionMethods;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.Filtering.Model;
using LanmeNo.Common.UI;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.ViewModel;
using FiltersViewModel = LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.ViewModel.FilterSetViewModel<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter, object>;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Forms;
using LanmeNo.Revit.Extentions.Forms.Moddles;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
 
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
	/// <summary>
	/// Extends the tab provider that carries add and remove tab commands, adding image-preview
	/// commands and rule-editing commands for rule items shown in the tab.
	/// </summary>
	public class MouseMoveChangeImageTabBase : TreeViewTabProviderWithAddRemoveCommands
	{
		/// <summary>
		/// Shared by every instance and read by all browser and filter commands.
		/// PromptToPickElement returns null while it is unset, and
		/// FamilyBrowserPickIntersectionDetailClick passes it to ModlessProjectBrowserManager
		/// without checking it.
		/// </summary>
		public static UIApplication UiApplication = null;
		/// <summary>
		/// Only forwards the weak add and remove delegates and their can-execute functions to the
		/// base class.
		/// </summary>
		public MouseMoveChangeImageTabBase(WeakAction<TreeViewTabProviderWithAddRemove> addTabAction, 
			WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction, 
			WeakFunc<bool> canAddTab, 
			WeakFunc<bool> canRemoveTab) : base(addTabAction, removeTabAction, canAddTab, canRemoveTab)
		{
		}

		/// <summary>
		/// Reassigned on every GetBaseImagePath call, so this empty value is only seen before the
		/// first image lookup.
		/// </summary>
		public string BaseImagePath = "";

		/// <summary>
		/// Read only by SetPrimaryImage's blank-parameter fallback, which with this value produces
		/// base path + "DetailsTree_Tab1_2D_STANDART.png".
		/// </summary>
		public string BaseImageName = "DetailsTree_Tab1";

        /// <summary>
        /// Public backing fields for the lazily created commands; assigning one directly bypasses
        /// the lazy creation in the matching property.
        /// </summary>
        public ICommand mouseEnterCommand;
        public ICommand mouseLeaveCommand;
        public ICommand selectionChangedCommand;

		/// <summary>
		/// Selection runs the same image logic as mouse enter. Unlike MouseEnter, exceptions thrown
		/// here are not caught.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public ICommand SelectionChangedCommand
		{
			get
			{
				if (selectionChangedCommand == null)
					selectionChangedCommand = new LanmeNo.Wpf.Extensions.Base.RelayCommandWithRS(
						param => this.SelectionChanged(param));

				return selectionChangedCommand;
			}
			set
			{
				selectionChangedCommand = value;
			}
		}
		
		private void SelectionChanged(object param)
		{
			SetTabInnerImage(param);
		}
		
		/// <summary>
		/// Public entry used by MouseLeave. It only delegates to SetPrimaryImage, so null or blank
		/// names give the standard default image.
		/// </summary>
		public void SetDefaultImages(string baseName)
		{
			SetPrimaryImage(baseName);
		}
		
		/// <summary>
		/// Every image path in the class is built by appending a file name or subfolder to this WPF
		/// pack URI prefix, which points into the assembly's component resources.
		/// </summary>
		private string GetBaseImagePath()
		{
			BaseImagePath = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\";
			
			return BaseImagePath;
		}

		/// <summary>
		/// Maps a rule-type keyword to a localized preview file name. Any other non-blank text is
		/// used as a file name as it stands, and blank input falls back to BaseImageName. For
		/// example, "LineEndFaces" gives base path + the localized
		/// "LineBasedEndFacesTree_Tab1_2D_Y.png".
		/// </summary>
		private void SetPrimaryImage(string parameter)
		{
			if (!string.IsNullOrWhiteSpace(parameter))
			{
				if (parameter == "PointBased")
				{
					TabInnerImage = GetBaseImagePath() + LocalizedFileNameProvider.GetLocalizedFileName(@"PointTopBottomFacesTree_Tab1_2D_Y.png");
				}
				else if (parameter == "PointEndFaces")
				{
					TabInnerImage = GetBaseImagePath() + LocalizedFileNameProvider.GetLocalizedFileName(@"PointEndFacesTree_Tab1_2D_Y.png");
				}
				else if (parameter == "PointSideFaces")
				{
					TabInnerImage = GetBaseImagePath() + LocalizedFileNameProvider.GetLocalizedFileName(@"PointSideFacesTree_Tab1_2D_Y.png");
				}
				else if (parameter == "LineSideFaces")
				{
					TabInnerImage = GetBaseImagePath() + LocalizedFileNameProvider.GetLocalizedFileName(@"LineBasedSideFacesTree_Tab1_2D_Y.png");
				}
				else if (parameter == "LineEndFaces")
				{
					TabInnerImage = GetBaseImagePath() + LocalizedFileNameProvider.GetLocalizedFileName(@"LineBasedEndFacesTree_Tab1_2D_Y.png");
				}
				else if (parameter == "LineTopBottomBased")
				{
					TabInnerImage = GetBaseImagePath() + LocalizedFileNameProvider.GetLocalizedFileName(@"LineBasedTopBottomFacesTree_Tab1_2D_Y.png");
				}
				else if (parameter == "LineTopBottomBasedCopy")
				{
					TabInnerImage = GetBaseImagePath() + LocalizedFileNameProvider.GetLocalizedFileName(@"LineBasedTopBotPerpFaces_Tab1_2D_Y.png");
				}
                else if (parameter == "LineVerticalSideFaces")
                {
                    TabInnerImage = GetBaseImagePath() + LocalizedFileNameProvider.GetLocalizedFileName(@"LineBasedVerticalSideFaces_Tab1_2D_Y.png");
                }
                else
				{
					// Unrecognised values are appended without localization, so a rule's BaseImage
					// such as "Custom.png" becomes base path + "Custom.png".
					TabInnerImage = GetBaseImagePath() + parameter;
				}
			}
			else
			{

				// Null, empty or whitespace input selects the standard image built from
				// BaseImageName.
				TabInnerImage = GetBaseImagePath() + BaseImageName + "_2D_STANDART.png";
			}

		}

		#region Properties		
		/// <summary>
		/// Lazily created relay command for hover. XmlIgnore keeps it out of XML serialization.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public ICommand MouseEnterCommand
		{
			get
			{
				if (mouseEnterCommand == null)
					mouseEnterCommand = new LanmeNo.Wpf.Extensions.Base.RelayCommandWithRS(
						param => this.MouseEnter(param));

				return mouseEnterCommand;
			}
			set
			{
				mouseEnterCommand = value;
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public ICommand MouseLeaveCommand
		{
			get
			{
				if (mouseLeaveCommand == null)
					mouseLeaveCommand = new LanmeNo.Wpf.Extensions.Base.RelayCommandWithRS(
						param => this.MouseLeave(param));

				return mouseLeaveCommand;
			}
			set
			{
				mouseLeaveCommand = value;
			}
		}
		#endregion

        /// <summary>
        /// Exceptions are swallowed, so a failed hover leaves TabInnerImage at whatever value it
        /// was last given.
        /// </summary>
        private void MouseEnter(object param)
        {
            try
            {
                SetTabInnerImage(param);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Only SDRuleWithGroupName parameters are handled; anything else leaves the image
        /// unchanged. The resource-folder image is tried first. After that, a blank RuleName uses
        /// BaseImage. Point-based rules in the "Layout Correction" group choose by connection type
        /// and direction, and other point-based rules use RuleName as the key. Non-point-based
        /// rules use BaseImage in that group and RuleName elsewhere.
        /// </summary>
        private void SetTabInnerImage(object param)
        {
			if (param != null)
			{
				if (param is SDRuleWithGroupName ruleAndName)
				{
					// When SetImagesByRuleClass returns false, every branch below assigns
					// TabInnerImage again. Any face-connection folder image it set is therefore
					// replaced.
					if (SetImagesByRuleClass(ruleAndName)) return;

					if (!string.IsNullOrWhiteSpace(ruleAndName.rule.RuleName))
					{
						if (ruleAndName.rule.IsPointBased())
						{
							if (ruleAndName.Name == "Layout Correction")
							{
								
					// Only vertical connection types and the two face types get direction-specific
					// images; all other types use BaseImage.
					if (ruleAndName.rule.ConnTypeSettings.ConnectionType.IsVertical()
					    || ruleAndName.rule.ConnTypeSettings.ConnectionType == ConnectionType.TopAndBottomFaces
						|| ruleAndName.rule.ConnTypeSettings.ConnectionType == ConnectionType.StartAndEndFaces)
								{
					// Vertical types other than the two face types are matched by the simple top
					// or bottom direction checks. The face types fall to the exact-direction chain
					// below.
					if (ruleAndName.rule.ConnTypeSettings.ConnectionType != ConnectionType.TopAndBottomFaces&& ruleAndName.rule.ConnTypeSettings.ConnectionType != ConnectionType.StartAndEndFaces)
									{   
										// Top is tested before bottom, so a direction for which
										// both checks are true shows the top image.
										if (ruleAndName.rule.ConnTypeSettings.ConnectionDirection.IsTopSimple())
										{
											TabInnerImage = GetBaseImagePath() + LocalizedFileNameProvider.GetLocalizedFileName(@"VerticalTopStructural.png");
										}
										else if (ruleAndName.rule.ConnTypeSettings.ConnectionDirection.IsBottomSimple())
										{
											TabInnerImage = GetBaseImagePath() + LocalizedFileNameProvider.GetLocalizedFileName(@"VerticalBottomStructural.png");
										}
										else
											SetPrimaryImage(ruleAndName.rule.BaseImage);
									}
									else if (ruleAndName.rule.ConnTypeSettings.ConnectionDirection == ConnectionDirection.BottomOtherFaces)
									{
										// Face connection types map individual ConnectionDirection
										// values to images; any direction not listed uses
										// BaseImage.
										TabInnerImage = GetBaseImagePath() + LocalizedFileNameProvider.GetLocalizedFileName(@"Bottom_BottomOtherFaces.png");
									}
									else if (ruleAndName.rule.ConnTypeSettings.ConnectionDirection == ConnectionDirection.BottomOwnFaces)
									{
										TabInnerImage = GetBaseImagePath() + LocalizedFileNameProvider.GetLocalizedFileName(@"Bottom_TopOwnFaces.png");
									}
									else if (ruleAndName.rule.ConnTypeSettings.ConnectionDirection.IsTopAndBottomSimple())
									{
										TabInnerImage = GetBaseImagePath() + LocalizedFileNameProvider.GetLocalizedFileName(@"Top&Bottom.png");
									}
									else if (ruleAndName.rule.ConnTypeSettings.ConnectionDirection == ConnectionDirection.TopOtherFaces)
									{
										TabInnerImage = GetBaseImagePath() + LocalizedFileNameProvider.GetLocalizedFileName(@"Top_TopOtherFaces.png");
									}
									else if (ruleAndName.rule.ConnTypeSettings.ConnectionDirection == ConnectionDirection.TopOwnFaces)
									{
										TabInnerImage = GetBaseImagePath() + LocalizedFileNameProvider.GetLocalizedFileName(@"Top_BottomOwnFaces.png");
									}
									else if (ruleAndName.rule.ConnTypeSettings.ConnectionDirection == ConnectionDirection.TopAndBottomOwnFaces)
									{
										TabInnerImage = GetBaseImagePath() + LocalizedFileNameProvider.GetLocalizedFileName(@"Top&Bottom_OwnFaces.png");
									}
									else
										SetPrimaryImage(ruleAndName.rule.BaseImage);

								}
								else
									SetPrimaryImage(ruleAndName.rule.BaseImage);
							}
							else
							{
								// Here RuleName doubles as a SetPrimaryImage keyword. For example,
								// "PointEndFaces" selects the localized
								// "PointEndFacesTree_Tab1_2D_Y.png".
								SetPrimaryImage(ruleAndName.rule.RuleName);
							}
						}
						else
						{
							// Non-point-based rules choose only between BaseImage and RuleName,
							// based on the group name.
							if (ruleAndName.Name == "Layout Correction")
							{
								SetPrimaryImage(ruleAndName.rule.BaseImage);
							}
							else
							{
								SetPrimaryImage(ruleAndName.rule.RuleName);
							}
						}
					}
					else
					{
						// A blank RuleName always falls back to BaseImage, whatever the group or
						// connection type.
						SetPrimaryImage(ruleAndName.rule.BaseImage);
					}
				}
			}
        }

		/// <summary>
		/// Expects a plain SDRule, unlike the enter and selection handlers, which expect
		/// SDRuleWithGroupName. Other parameter types leave the current image in place.
		/// </summary>
		private void MouseLeave(object param)
		{
			if (param != null)
			{
				if (param is SDRule rule)
				{
					SetDefaultImages(rule.BaseImage);
				}
			}
		}
		private void IsMouseOver(object param)
		{
		}
      
	
		/// <summary>
		/// Accepts three shapes: a tab provider whose Data is cast to SDRule (the cast throws if
		/// Data is another type), an SDRule, or an object array whose first element is an SDRule.
		/// Anything else, including an empty array, yields null.
		/// </summary>
		private SDRule GetSelectedRule(object param)
		{
			SDRule selectedRule = null;

			if (param != null)
			{
				if (param as TreeViewTabProviderBase is { } tabProvider)
				{
					return (SDRule) tabProvider.Data;
				}

				if (param is SDRule rule)
				{
					return rule;
				}

				if (param is object[] array && array.Length > 0)
				{
					selectedRule = array[0] as SDRule;
				}
			}

			return selectedRule;
		}

		/// <summary>
		/// Returns null unless the parameter is an array with at least two elements whose second
		/// element is a configuration. Single-object parameters therefore take the no-configuration
		/// path in FamilyBrowserPickDetailClick.
		/// </summary>
		private SmartDetailsConfiguration GetSelectedConfiguration(object param)
		{
			SmartDetailsConfiguration selectedConfiguration = null;

			if (param is object[] array && array.Length > 1)
			{
				selectedConfiguration = array[1] as SmartDetailsConfiguration;
			}

			return selectedConfiguration;
		}
        
		/// <summary>
		/// Lets the user pick a detail family for the selected rule. It derives placement types, a
		/// caption and a category set, opens the browser, and stores the picked category and symbol
		/// in DetailSettings. Exceptions are reported in a TaskDialog.
		/// </summary>
		private void FamilyBrowserPickDetailClick(object param)
		{
			try
			{
				if (param != null)
				{
					SDRule selectedRule = GetSelectedRule(param);
					if (selectedRule != null)
					{
						List<FamilyPlacementType> list = new List<FamilyPlacementType>();
						string text = string.Empty;
						// In SmartDetails mode both placement types are allowed and the caption
						// stays empty. Otherwise the rule's geometry picks one type. A rule that
						// is neither point- nor line-based leaves the list empty, and
						// PromptToPickElement then uses the default caption.
						if (LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.SmartDetailsToolTypeExtensions.IsSmartDetails(SmartDetailsGlobalSettings.SmartDetailsToolType))
						{
							list.Add(FamilyPlacementType.WorkPlaneBased);
							list.Add(FamilyPlacementType.CurveBased);
						}
						else if (selectedRule.IsPointBased())
						{
							list.Add(FamilyPlacementType.WorkPlaneBased);
							text = Localization.GetString("titlePointBasedElements");
						}
						else if (selectedRule.IsLineBasedRule())
						{
							list.Add(FamilyPlacementType.CurveBased);
							text = Localization.GetString("titleLineBasedElements");
						}

						Element element = null;
						SmartDetailsConfiguration selectedConfiguration = GetSelectedConfiguration(param);
						if (selectedConfiguration != null)
						{
							// Takes the categories allowed for the configuration's element
							// category and split flag, drops the allcategories entry, and expands
							// each entry to Revit built-in categories. The hash set removes
							// duplicates.
							HashSet<BuiltInCategory> builtinCategories = Enumerable.Where(DetailCategoriesConverter.AllowCategory(selectedConfiguration.ElementCategory, selectedRule.IsSplitRule), (SelectCategory x) => x != SelectCategory.allcategories)
								.SelectMany(x => SelectCategoryExtensions.ToBuiltinCategories(x))
								.ToHashSetExt();
							
							// Accepts every symbol unless the fitting branch below narrows it.
							Predicate<FamilySymbol> additionalFilter = (FamilySymbol x) => true;
							// Fitting categories replace any placement types chosen above with
							// OneLevelBased alone. They also reject picked symbols whose part type
							// is not a valid fitting.
							if (SelectCategoryExtensions.IsFitting(selectedRule.DetailSettings.SelectCategory))
							{
								list.Clear();
								list.Add(FamilyPlacementType.OneLevelBased);
								additionalFilter = (FamilySymbol fs) => SmartDetailSupportedCategories.IsValidFittingPartType(fs.GetPartType());
							}
							
							element = PromptToPickElement(builtinCategories, list, text, additionalFilter);
						}
						else
						{
							// Without a configuration, the rule's own DetailSettings categories
							// are used and no extra filter applies.
							element = PromptToPickElement(selectedRule.DetailSettings.GetCategories(), list, text);
						}

						// A null result, for example from an unset UiApplication or a symbol
						// rejected by the fitting filter, leaves the rule unchanged.
						if (element != null)
						{
							// The category is stored before the symbol. A picked element that is
							// not an ElementType reaches SetDetailSymbol as null through the as
							// cast.
							selectedRule.DetailSettings.SelectCategory = SelectCategoryExtensions.ToSelectCategory(element.Category.GetBuiltInCategory());
							selectedRule.DetailSettings.SetDetailSymbol(element as ElementType);
						}
					}
				}
			}
			catch (Exception ex)
			{
				TaskDialog.Show(Localization.GetString("labelFamilyBrowser"), ex.Message);
			}
		}
		

		/// <summary>
		/// Picks the intersection family for the rule, limited to ConnTypeSettings categories with
		/// no placement-type restriction. Both the category id and the element id are stored, and
		/// any exception is silently ignored.
		/// </summary>
		private void FamilyBrowserPickIntersectionDetailClick(object param)
		{
			try
			{
				if (param != null)
				{
					var selectedRule = GetSelectedRule(param);
					if (selectedRule != null)
					{
						var builtInCategories = selectedRule.ConnTypeSettings.GetCategories();
						var selectedElement = new ModlessProjectBrowserManager(UiApplication)
						{
							GroupAnnotationSymbolsAsInRevit = true
						}.ShowModalProjecBrowser(builtInCategories, null, Localization.GetString("labelFamilyBrowser"));

						if (selectedElement != null)
						{
							selectedRule.ConnTypeSettings.CategoryId = selectedElement.Category.Id;
							selectedRule.ConnTypeSettings.FamilySymbolId = selectedElement.Id;
						}
					}
				}
			}
			catch
			{
				// ignored
			}
		}

		/// <summary>
		/// Edits the rule's HostFilter in a modal nested filter window. An XML clone of the filter
		/// is taken before the dialog opens, so both cancel and an exception restore the state from
		/// before the edit.
		/// </summary>
		private void EditIntersectionFamilyFilerClicked(object param)
		{
			SDRule savedRule = null;
			RecursiveFilterSetModel savedFilter = null;
			try
			{
				if (param != null)
				{
					SDRule selectedRule = GetSelectedRule(param);
					if (selectedRule != null)
					{
						NestedFilterWindow nestedFilterWindow = new NestedFilterWindow();
						nestedFilterWindow.Title = Localization.GetString("labelIntersectionFamilyTypeFilter");
						nestedFilterWindow.SizeToContent = SizeToContent.WidthAndHeight;
						nestedFilterWindow.Topmost = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.SmartDetailsToolTypeExtensions.IsSmartDetails(SmartDetailsGlobalSettings.SmartDetailsToolType);
					
						FiltersViewModel filtersViewModel = FilterSetViewModel<Element, Parameter, object>.ConstructFilteringViewModel(selectedRule.ConnTypeSettings.CollectFrameElementAvailableFilters(UiApplication), selectedRule.ConnTypeSettings.HostFilter);

						// An empty filter gets one blank rule added to the view model, so the
						// dialog opens with something to edit.
						if (!selectedRule.ConnTypeSettings.HostFilter.HasFilters())
						{
							filtersViewModel.ExecuteAddRuleCommand(filtersViewModel);
						}

						nestedFilterWindow.DataContext = new List<FilterSetViewModel<Element, Parameter, object>>
						{
							filtersViewModel
						};

						// Window size and position are bound to the settings file before the
						// dialog is shown.
						ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(nestedFilterWindow, "FiltersWindowSettings.xml", false, true);
						
						// savedRule and savedFilter are set only here. An exception thrown earlier
						// in this method has no snapshot yet and restores nothing.
						RecursiveFilterSetModel otherModel = ObjectCopier.CloneXML(selectedRule.ConnTypeSettings.HostFilter);
						savedRule = selectedRule;
						savedFilter = otherModel;
						if (nestedFilterWindow.ShowDialog() == true)
						{
							selectedRule.ConnTypeSettings.HostFilter = RecursiveFilterSetModel.BuildModel(filtersViewModel);
							// The change notification is raised before ActiveFilterName is
							// recomputed, so listeners see the new filter before its name is
							// updated.
							selectedRule.ConnTypeSettings.OnPropertyChanged("HostFilter");
							selectedRule.ConnTypeSettings.HostFilter.ActiveFilterName = selectedRule.ConnTypeSettings.HostFilter.GetActiveFilterName();

						}
						else
						{
							// Cancel reassigns the pre-dialog clone, so the rule ends with the
							// filter state captured before the dialog opened.
							selectedRule.ConnTypeSettings.HostFilter = otherModel;
						}
					}
				}
			}
			catch (Exception ex)
			{
				if (savedRule != null && savedFilter != null)
				{
					savedRule.ConnTypeSettings.HostFilter = savedFilter;
				}
				TaskDialog.Show(Localization.GetString("labelIntersectionFamilyTypeFilter"), ex.Message);
			}
		}

		/// <summary>
		/// Requires an object array of at least two elements: the rule source (itself resolved
		/// through GetSelectedRule) and the configuration. Other shapes return silently, and every
		/// exception is swallowed.
		/// </summary>
		private void EditInsertDetailFilterClicked(object param)
		{
			try
			{
				if (param != null)
				{
					object[] source = param as object[];
					if (source is not { Length: >= 2 })
					{
						return;
					}

					SDRule selectedRule = GetSelectedRule(source[0]);
					if (selectedRule != null)
					{
						SmartDetailsConfiguration selectedConfiguration = source[1] as SmartDetailsConfiguration;
						// Runs before Filters[0], [1] and [2] are read below. If fewer than three
						// exist afterwards, the indexing throws and the catch swallows it.
						selectedRule.DetailSettings.Filter.CreateMissingFiltersIfNeeded();
						ThreeFilterWindow threeFilterWindow = new ThreeFilterWindow();
						// A second element that is not a SmartDetailsConfiguration makes
						// selectedConfiguration null. The call here then throws, and the dialog
						// never opens.
						FilteringBy3ViewModel<Element, Parameter, object> filtersViewModel = FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(selectedRule.DetailSettings.CollectFrameElementAvailableFilters(UiApplication, selectedConfiguration.GetBuiltInCategoryOfConfiguration()));

						// Only the first filter's load result is kept. When it fails, the window
						// title shows that filter's FilterByGuid.
						bool success = PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filtersViewModel.Filter1, selectedRule.DetailSettings.Filter.Filters[0]);
						PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filtersViewModel.Filter2, selectedRule.DetailSettings.Filter.Filters[1]);
						PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filtersViewModel.Filter3, selectedRule.DetailSettings.Filter.Filters[2]);

						threeFilterWindow.DataContext = filtersViewModel;
						if (!success)
						{
							threeFilterWindow.Title = $"Filter not found - {selectedRule.DetailSettings.Filter.Filters[0].FilterByGuid}";
						}
						// On OK all three filters are converted back and ActiveFilterName takes
						// the first filter's Criteria. Cancel leaves the stored filters untouched.
						if (threeFilterWindow.ShowDialog() == true)
						{
							selectedRule.DetailSettings.Filter.Filters[0] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(filtersViewModel.Filter1); 
							selectedRule.DetailSettings.Filter.Filters[1] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(filtersViewModel.Filter2);
							selectedRule.DetailSettings.Filter.Filters[2] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(filtersViewModel.Filter3);
							selectedRule.DetailSettings.Filter.ActiveFilterName = selectedRule.DetailSettings.Filter.Filters[0].Criteria;
						}
					}
				}
			}
			catch
			{
				// ignored
			}
		}

		/// <summary>
		/// Returns null when UiApplication is unset. A null or empty caption becomes the localized
		/// family browser label. The extra filter is checked only after the pick and only for
		/// FamilySymbol results, so other element types always pass and a rejected symbol returns
		/// null.
		/// </summary>
		private static Element PromptToPickElement(HashSet<BuiltInCategory> predefinedCategories, List<FamilyPlacementType> placementTypes, string formCaption, Predicate<FamilySymbol> additionalFilter = null)
		{
			
			if (UiApplication != null)
			{
				
				ModlessProjectBrowserManager modlessProjectBrowserManager = new ModlessProjectBrowserManager(UiApplication)
				{
					GroupAnnotationSymbolsAsInRevit = true
				};
				string caption = string.IsNullOrEmpty(formCaption) ? Localization.GetString("labelFamilyBrowser") : formCaption;
				Element picked = modlessProjectBrowserManager.ShowModalProjecBrowser(predefinedCategories, placementTypes, caption);
				if (additionalFilter != null && picked is FamilySymbol pickedSymbol && !additionalFilter(pickedSymbol))
				{
					return null;
				}
				return picked;
			}

			return null;
		}

		/// <summary>
		/// Backing storage for the lazily created commands below. The public ones can also be set
		/// directly from outside.
		/// </summary>
		public ICommand familyBrowserCommand { get; set; }

		public ICommand familyBrowserPickIntersectionDetailCommand { get; set; }

		private ICommand _editIntersectionFamilyFiletCommand { get; set; }

		private ICommand _editInsertDetailFilterCommand { get; set; }

		public ICommand buttonOnMouseEnter { get; set; }

		/// <summary>
		/// Created on first read and bound to FamilyBrowserPickDetailClick.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public ICommand FamilyBrowserCommand
		{
			get
			{
				if (familyBrowserCommand == null)
					familyBrowserCommand = new LanmeNo.Wpf.Extensions.Base.RelayCommandWithRS(
						param => this.FamilyBrowserPickDetailClick(param));

				return familyBrowserCommand;
			}
			set
			{
				familyBrowserCommand = value;
			}
		}

		/// <summary>
		/// Created on first read and bound to FamilyBrowserPickIntersectionDetailClick.
		/// </summary>
		public ICommand FamilyBrowserPickIntersectionDetailCommand
		{
			get
			{
				if (familyBrowserPickIntersectionDetailCommand == null)
					familyBrowserPickIntersectionDetailCommand = new LanmeNo.Wpf.Extensions.Base.RelayCommandWithRS(
						param => this.FamilyBrowserPickIntersectionDetailClick(param));

				return familyBrowserPickIntersectionDetailCommand;
			}
			set
			{
				familyBrowserPickIntersectionDetailCommand = value;
			}
		}

		/// <summary>
		/// Bound through a method group to EditIntersectionFamilyFilerClicked; its parameter may be
		/// any shape GetSelectedRule accepts.
		/// </summary>
		public ICommand EditIntersectionFamilyFiletCommand {
			get {
				if (_editIntersectionFamilyFiletCommand == null) {
					_editIntersectionFamilyFiletCommand = new LanmeNo.Wpf.Extensions.Base.RelayCommandWithRS(new Action<object>(EditIntersectionFamilyFilerClicked));
				}

				return _editIntersectionFamilyFiletCommand;
			}
			set {
				_editIntersectionFamilyFiletCommand = value;
			}
		}

		/// <summary>
		/// Bound to EditInsertDetailFilterClicked, which needs an object array holding the rule
		/// source and the configuration.
		/// </summary>
		public ICommand EditInsertDetailFilterCommand {
			get {
				if (_editInsertDetailFilterCommand == null) {
					_editInsertDetailFilterCommand = new LanmeNo.Wpf.Extensions.Base.RelayCommandWithRS(new Action<object>(EditInsertDetailFilterClicked));
				}

				return _editInsertDetailFilterCommand;
			}
			set {
				_editInsertDetailFilterCommand = value;
			}
		}


		/// <summary>
		/// Created on first read like the other commands, bound to IsMouseOver.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public ICommand ButtonOnMouseEnterCommand
		{
			get
			{
				if (buttonOnMouseEnter == null)
					buttonOnMouseEnter = new LanmeNo.Wpf.Extensions.Base.RelayCommandWithRS(
						param => this.IsMouseOver(param));

				return buttonOnMouseEnter;
			}
			set
			{
				buttonOnMouseEnter = value;
			}
		}

		/// <summary>
		/// Builds base + "Mep\Common\" + folder for MEP configurations, or base + "Structural\" +
		/// category folder + folder otherwise, then appends "\default.png". For example,
		/// HorizontalConnections on a structural configuration gives "...Structural\&lt;category
		/// folder&gt;\Left &amp; Right Connections\default.png". Returns true only for mapped
		/// connection types that are not face connections. A null DetailsConfig, an unmapped type
		/// or an exception returns false.
		/// </summary>
		private bool SetImagesByRuleClass(SDRuleWithGroupName ruleAndName)
		{
			try
			{
				if (ruleAndName.DetailsConfig != null)
				{

					if (SmartDetailSupportedCategories.IsMep(ruleAndName.DetailsConfig.GetBuiltInCategoryOfConfiguration()))
					{
						if (_connectionDiretionToResourceFolderName.TryGetValue(ruleAndName.rule.ConnTypeSettings.ConnectionType, out var folderName))
						{
							var imagePath = GetBaseImagePath() + @"Mep\Common\";
							imagePath += folderName + @"\";
							TabInnerImage = imagePath + "default.png";

							// Face connections keep this image but return false, so
							// SetTabInnerImage replaces it with a more specific one.
							if (!ruleAndName.rule.ConnTypeSettings.ConnectionType.IsFacesConnection()) return true;
						}
					}
					else
					{
						if (_connectionDiretionToResourceFolderName.TryGetValue(ruleAndName.rule.ConnTypeSettings.ConnectionType, out var folderName))
						{
							var imagePath = GetBaseImagePath() + @"Structural\";
							imagePath += SmartDetailsGlobalSettings.ConvertFromCategoryDisplayNameToRepositoryFolderName(ruleAndName.DetailsConfig.ElementCategory) + @"\";
							imagePath += folderName + @"\";
							TabInnerImage = imagePath + "default.png";
							
							if (!ruleAndName.rule.ConnTypeSettings.ConnectionType.IsFacesConnection()) return true;
							
						}
					}

				}
			}
			catch
			{
				// ignore
			}

			return false;
		}

		/// <summary>
		/// Connection types missing from this table get no folder image, which makes
		/// SetImagesByRuleClass return false.
		/// </summary>
		private static readonly Dictionary<ConnectionType, string> _connectionDiretionToResourceFolderName =
			new Dictionary<ConnectionType, string>
			{
				{ConnectionType.HorizontalConnections, "Left & Right Connections"},
				{ConnectionType.StartEndConnections, "Start & End Connections"},
				{ConnectionType.Horizontal, "Left & Right Virtual Intersection"},
				{ConnectionType.VerticalConnections, "Top & Bottom Connections"},
				{ConnectionType.TopAndBottomFaces, "Top & Bottom Element Faces"},
				{ConnectionType.StartAndEndFaces, "Start & End Element Faces"},
				{ConnectionType.Vertical, "Top & Bottom Virtual Intersection"},
				{ConnectionType.WallJoins, "Wall Joins"},
				{ConnectionType.PartJoins, "Part Joins"},
				{ConnectionType.FloorPerimeter, "Perimeter"},
				{ConnectionType.StrColumnToStrFramingJoins, "Column & Framing Joins"},
				{ConnectionType.StrFramingJoins, "Structural Framing Joins"},
				{ConnectionType.HorizontalOwnNestedConnections, "Left & Right Own Nested Connections"},
				{ConnectionType.VerticalOwnNestedConnections, "Top & Bottom Own Nested Connections"},
				{ConnectionType.VerticalNoIntersection, "Top & Bottom"},
				{ConnectionType.HorizontalNoIntersection, "Left & Right"},
				{ConnectionType.HorizontalRealIntersection, "Left & Right Intersection"}

			};

        /// <summary>
        /// Looks in the assembly that contains this class.
        /// </summary>
        public static bool ResourceExists(string resourcePath)
        {
	        return ResourceExists(Assembly.GetExecutingAssembly(), resourcePath);
        }

		/// <summary>
		/// Lowercases the query because keys in WPF ".g" resource sets are stored in lower case; a
		/// query of "Forms/A.png" is matched as "forms/a.png". The whole set is enumerated on each
		/// call.
		/// </summary>
		public static bool ResourceExists(Assembly assembly, string resourcePath)
		{
			var resources = GetResourcePaths(assembly);
			return resources.Contains(resourcePath.ToLowerInvariant());
		}

		/// <summary>
		/// Iterator method: the resource manager is created on the first MoveNext, not when the
		/// method is called. The finally block releases resources once enumeration ends or the
		/// enumerator is disposed, as happens when Contains stops early.
		/// </summary>
		public static IEnumerable<object> GetResourcePaths(Assembly assembly)
		{
			var culture = Thread.CurrentThread.CurrentCulture;
			var resourceName = assembly.GetName().Name + ".g";
			var resourceManager = new ResourceManager(resourceName, assembly);

			try
			{
				// Allows creating the set and falling back to parent cultures, so a culture
				// without its own resources uses the neutral set.
				var resourceSet = resourceManager.GetResourceSet(culture, true, true);
				foreach (DictionaryEntry resource in resourceSet!)
				{
					yield return resource.Key;
				}
			}
			finally
			{
				resourceManager.ReleaseAllResources();
			}
		}
    }
}
