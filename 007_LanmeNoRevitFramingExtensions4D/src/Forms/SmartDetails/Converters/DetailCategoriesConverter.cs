/*
 * Works out which SelectCategory entries a detail configuration may pick. Convert filters an
 * EnumerationMember array bound to a combo box and reads the configuration category name from
 * values[1], an optional SDRule from values[2] and an optional SmartDetailsConfiguration from
 * values[3]. AllowCategory applies nearly the same steps to every SelectCategory value, taking a
 * category string and a single split flag. Both build two exclusion sets: names of MEP system
 * fitting categories, and a list of categories to drop. Convert sorts its result by Description
 * and falls back to values[0]. AllowCategory falls back to an empty list. Because ProvideValue
 * returns the instance, the converter can be declared inline in XAML.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using LanmeNo.Wpf.Extensions.Enums;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    public class DetailCategoriesConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values.Length > 1)
                {
                    if (values[0] is EnumerationMember[] data)
                    {
                        var configuration = values[1].ToString();

                        // Remove any null values that could have sneaked in due to combox in the UI being bound by the same collection
                        if (!string.IsNullOrWhiteSpace(configuration))
                        {
                            List<string> hack = new List<string>();

                            //we by default filter out toplevel sub-category system fittings... 
                            List<string> mepSystemsFittingsCategoriesToRemove = ConfigurationsGroupingByCategory.GetMepSystemsFittingsCategories(true).ToList();
                            // INVALID means the configuration category has no fitting category,
                            // which skips the split-rule branch.
                            var fittingCategory = SmartDetailSupportedCategories.GetFittingCategoryFromMepCategory(configuration);
                            if (fittingCategory != BuiltInCategory.INVALID)
                            {
                                if (values[2] is SDRule rule && rule.IsSplitRule)
                                {
                                    // For a split rule the fitting list is inverted: every host
                                    // category name is excluded except the matching fitting
                                    // category. That fitting category therefore stays selectable
                                    // while the other host categories go.
                                    mepSystemsFittingsCategoriesToRemove = SmartDetailSupportedCategories.HostCategoryToNameMapFull.Values.ToList();
                                    mepSystemsFittingsCategoriesToRemove.RemoveAll(x => x == SmartDetailSupportedCategories.HostCategoryToNameMapFull[fittingCategory]);

                                    // Replaces the exclusion list that is still empty at this
                                    // point; later steps only append to it.
                                    hack = new List<string>()
                                    {
                                        // We need to filter out MEP categories, as they can affect behavior of the splitter rules
                                        SelectCategory.genericmodel.ToString(),
                                        SelectCategory.structuralconnections.ToString(),
                                        SelectCategory.MechanicalEquipment.ToString(),
                                        SelectCategory.ElectricalEquipment.ToString(),
                                        SelectCategory.DuctAccesories.ToString(),
                                        SelectCategory.PipeAccesories.ToString(),
                                    };
                                }
                            }

                            // Non-MEP configurations lose equipment, accessory and fabrication
                            // ductwork entries; duplicates with the split list are harmless
                            // because only Contains is checked.
                            if (!SmartDetailSupportedCategories.IsMep(SmartDetailSupportedCategories.GetBuiltInCategoryFromName(configuration)))
                            {
                                hack.Add(SelectCategory.MechanicalEquipment.ToString());
                                hack.Add(SelectCategory.ElectricalEquipment.ToString());
                                hack.Add(SelectCategory.DuctAccesories.ToString());
                                hack.Add(SelectCategory.PipeAccesories.ToString());
                                hack.Add(SelectCategory.FabricationDuctwork.ToString());
                            }

                            // For fabrication parts every category except FabricationDuctwork is
                            // excluded, leaving at most that one. All other configurations exclude
                            // FabricationDuctwork.
                            if (SmartDetailSupportedCategories.IfFabricationParts(SmartDetailSupportedCategories.GetBuiltInCategoryFromName(configuration)))
                            {
                                foreach (SelectCategory category in Enum.GetValues(typeof(SelectCategory)))
                                {
                                    if (category != SelectCategory.FabricationDuctwork)
                                    {
                                        hack.Add(category.ToString());
                                    }
                                }
                            }
                            else
                            {
                                hack.Add(SelectCategory.FabricationDuctwork.ToString());
                            }

                            if (values.Length > 3)
                            {
                               // A missing or non-configuration fourth value counts as false, so
                               // allcategories is kept.
                               if (((values[3] as SmartDetailsConfiguration)?.IsSplitConfiguration()) ?? false)
                                {
                                    hack.Add(SelectCategory.allcategories.ToString());
                                }
                            }

                            var user_allowed = data.ToList();
                            // The fitting list is matched against each member's Description text,
                            // while the exclusion list below is matched against the Value's enum
                            // name.
                            user_allowed.RemoveAll(category => mepSystemsFittingsCategoriesToRemove.Contains(category.Description.ToString()));
                            user_allowed.RemoveAll(x => hack.Contains(x.Value.ToString()));

                            // Ordered by Description so the combo box shows entries alphabetically
                            // by their display text.
                            return user_allowed.OrderBy(x => x.Description).ToArray();
                        }
                    }
                }
            }
            catch
            { }
            return values[0];
        }

        /// <summary>
        /// Mirrors Convert without binding values. isMepSlitRule stands in both for the SDRule
        /// split check and for the split-configuration check that adds allcategories.
        /// </summary>
        public static List<SelectCategory> AllowCategory(string detailsConfigurationCategory, bool isMepSlitRule)
        {
            try
            {
                // Remove any null values that could have sneaked in due to combox in the UI being bound by the same collection
                if (!string.IsNullOrWhiteSpace(detailsConfigurationCategory))
                {
                    List<SelectCategory> hack = new List<SelectCategory>();

                    //we by default filter out toplevel sub-category system fittings... 
                    List<string> mepSystemsFittingsCategoriesToRemove = ConfigurationsGroupingByCategory.GetMepSystemsFittingsCategories(true).ToList();
                    var fittingCategory = SmartDetailSupportedCategories.GetFittingCategoryFromMepCategory(detailsConfigurationCategory);
                    if (fittingCategory != BuiltInCategory.INVALID)
                    {
                        if (isMepSlitRule)
                        {
                            mepSystemsFittingsCategoriesToRemove = SmartDetailSupportedCategories.HostCategoryToNameMapFull.Values.ToList();
                            mepSystemsFittingsCategoriesToRemove.RemoveAll(x => x == SmartDetailSupportedCategories.HostCategoryToNameMapFull[fittingCategory]);

                           hack = new List<SelectCategory>()
                            {
                                // We need to filter out MEP categories, as they can affect behavior of the splitter rules
                                SelectCategory.genericmodel,
                                SelectCategory.structuralconnections,
                                SelectCategory.MechanicalEquipment,
                                SelectCategory.ElectricalEquipment,
                                SelectCategory.DuctAccesories,
                                SelectCategory.PipeAccesories,
                            };
                        }
                    }

                    if (!SmartDetailSupportedCategories.IsMep(SmartDetailSupportedCategories.GetBuiltInCategoryFromName(detailsConfigurationCategory)))
                    {
                        hack.Add(SelectCategory.MechanicalEquipment);
                        hack.Add(SelectCategory.ElectricalEquipment);
                        hack.Add(SelectCategory.DuctAccesories);
                        hack.Add(SelectCategory.PipeAccesories);
                        hack.Add(SelectCategory.FabricationDuctwork);
                    }
                    if (SmartDetailSupportedCategories.IfFabricationParts(SmartDetailSupportedCategories.GetBuiltInCategoryFromName(detailsConfigurationCategory)))
                    {

                        foreach (SelectCategory category in Enum.GetValues(typeof(SelectCategory)))
                        {
                            if (category != SelectCategory.FabricationDuctwork)
                            {
                                hack.Add(category);
                            }
                        }
                    }
                    else
                    {
                        hack.Add(SelectCategory.FabricationDuctwork);
                    }

                    if (isMepSlitRule)
                    {
                        hack.Add(SelectCategory.allcategories);
                    }

                    // Starts from every SelectCategory value rather than from a bound array.
                    var user_allowed = Enum.GetValues(typeof(SelectCategory)).Cast<SelectCategory>().ToList();
                    // If converting a name throws, the loop stops there and the remaining fitting
                    // names stay in the list. The exclusion step below still runs.
                    try
                    {
                        foreach (var item in mepSystemsFittingsCategoriesToRemove)
                        {
                            // Remove drops one occurrence and does nothing when the value is
                            // absent.
                            var enumValue = SmartDetailSupportedCategories.GetBuiltInCategoryFromName(item).ToSelectCategory();
                            user_allowed.Remove(enumValue);
                        }
                    }
                    catch { }
                    user_allowed.RemoveAll(x => hack.Contains(x));

                    return user_allowed;
                }
            }
            catch
            { }

            // Reached for a blank category string or after a swallowed exception.
            return new List<SelectCategory>();
        }

        // No need to implement converting back on a one-way binding
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            => throw new NotSupportedException("Not implemented");

        /// <summary>
        /// Returns the converter itself, so XAML can use it as a markup extension without declaring
        /// a resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
            => this;
    }
}
