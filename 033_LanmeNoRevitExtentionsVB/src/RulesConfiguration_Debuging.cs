/*
 * Offline helpers that work directly on XML files in a folder, with no Revit UI state.
 * Serialize4Debug loads one configuration and collects the distinct related categories and rule
 * types it uses. SeparateByCategoryList splits the rules in RulesConfiguration.xml by whether
 * their RelatedCategory appears in CategoryList.xml, and writes the two groups to Good.xml and
 * Deleted.xml.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.Revit.Extentions.Common.Serializations;
using LanmeNo.Utilities.SerializationUtils;
using RulesConfigurationItem = LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.RulesConfigurationItem;

namespace LanmeNo.Revit.Extentions.VB
{
    public partial class RulesConfiguration
    {
        public static void Serialize4Debug(string folder, string fileName)
        {
            string fNameRulesConfiguration = Path.Combine(folder, fileName);


            RulesConfiguration deserialize = new RulesConfiguration();
            RulesConfiguration rulesConfiguration = (RulesConfiguration)Serializer.DeserializeXml(deserialize.GetType(), fNameRulesConfiguration);

            var lstRelatedCatagories = from item in rulesConfiguration.Items
                                       select item.RelatedCategory;
            var listRCDistinct = lstRelatedCatagories.Distinct();


            var lstRule = from item in rulesConfiguration.Items
                          select item.Rule;
            var lstRuleDistinct = lstRule.Distinct();
        }
        public static void SeparateByCategoryList(string folder)
        {
            string fNameRulesConfiguration = Path.Combine(folder, "RulesConfiguration.xml");
            string fNameCategoryList = Path.Combine(folder, "CategoryList.xml");
            string fNameGood = Path.Combine(folder, "Good.xml");
            string fNameDeleted = Path.Combine(folder, "Deleted.xml");

            RulesConfiguration deserialize = new RulesConfiguration();
            RulesConfiguration rulesConfiguration = (RulesConfiguration)Serializer.DeserializeXml(deserialize.GetType(), fNameRulesConfiguration);
            CategoryList deserializeCategory = new CategoryList();
            CategoryList categoryList = (CategoryList)Serializer.DeserializeXml(deserializeCategory.GetType(), fNameCategoryList);

            RulesConfiguration workRulesGood = new RulesConfiguration();
            workRulesGood.Items = new List<RulesConfigurationItem>();
            RulesConfiguration workRulesDeleted = new RulesConfiguration();
            workRulesDeleted.Items = new List<RulesConfigurationItem>();

            // Every rule goes into exactly one output: Good when any listed category equals its
            // RelatedCategory, Deleted otherwise. The original order is kept within each group.
            foreach (var item in rulesConfiguration.Items)
            {
                bool contains = false;
                foreach (var category in categoryList.Categories)
                {
                    if (category == item.RelatedCategory)
                    {
                        contains = true;
                        break;
                    }
                }
                if (contains)
                {
                    workRulesGood.Items.Add(item);
                }
                else
                {
                    workRulesDeleted.Items.Add(item);
                }
            }
            // Both files are always written. A group with no rules is saved as a configuration
            // with an empty item list.
            LanmeNo.Revit.Extentions.Utilities.Serializer.SerializeXml(workRulesGood, fNameGood);
            LanmeNo.Revit.Extentions.Utilities.Serializer.SerializeXml(workRulesDeleted, fNameDeleted);
        }
    }
}
