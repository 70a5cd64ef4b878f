/*
 * Finds a loaded rule by its RuleUID and returns the first match. No match, or Items being null,
 * gives null.
 */
using LanmeNo.Revit.Extentions.InsertElements.ByCategory;
using System;
using RulesConfigurationItem = LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.RulesConfigurationItem;

namespace LanmeNo.Revit.Extentions.VB
{
    public partial class RulesConfiguration
    {
        internal RulesConfigurationItem GetItem(Guid uid)
        {
            try
            {

                foreach (var item in this.Items)
                {
                    if (item.RuleUID == uid)
                        return item;
                }
                return null;
            }
            catch (Exception ex)
            {
            }
            return null;
        }

    }
}
