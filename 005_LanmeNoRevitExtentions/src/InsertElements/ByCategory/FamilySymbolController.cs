/*
 * Configures the symbols browser. It names the two extra grid columns and the property keys under
 * which rules are kept on each ElementInfoCS, returns a fixed parameter file name, writes the
 * default columns and filter selection, and looks up insert rules per symbol. The rules
 * configuration is deserialized on the first SetRulesConfiguration call and cached for the
 * controller's lifetime. Each lookup combines RelatedCategory, which the browser's SetData
 * assigns, with the symbol's hosting behavior.
 */
namespace LanmeNo.Revit.Extentions.InsertElements.ByCategory
{
    using System;
    using System.Windows;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using Autodesk.Revit.DB;
    using LanmeNo.ElementExtentions;
    using LanmeNo.Revit.Extentions.Common.Controls;
    using LanmeNo.Utilities.Extensions;
    using LanmeNo.Revit.Extentions.Utilities;
    using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
    using Group = LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Group;
    using ElementFilter = LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter;

    #region
    using System.Collections.Generic;
    using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
    using LanmeNo.Revit.Extentions.Common.Interfaces;
    using LanmeNo.ElementUtils;
    using LanmeNo.MepUtils;
    using Autodesk.Revit.UI;
    using LanmeNo.Utilities.AppDomainUtils;

    #endregion

    public class FamilySymbolController : ElementInfoControlerModify2, IModifyElementsController2
    {

        #region
        /// <summary>
        /// These strings are the grid column names used by the table builder, the browser and the
        /// default filters below.
        /// </summary>
        public static string InsertRule_ParameterName = "res_InsertRule";
        public static string HostType_ParameterName = "res_HostType";
        /// <summary>
        /// Keys under which SetRulesConfiguration stores the rule list, and the browser the chosen
        /// rule, in an ElementInfoCS's additional properties.
        /// </summary>
        public static string ConfigurationRulesList_ParameterName = "ConfigurationRulesList";
        public static string SelectedConfigurationRule_ParameterName = "SelectedConfigurationRule";
        public static string RulesConfigurationFileName = "_RulesConfiguration1.xml";
        /// <summary>
        /// Null until the browser's SetData finds exactly one related category; the value is passed
        /// to every rule lookup.
        /// </summary>
        public Category RelatedCategory;
        RulesConfiguration.RulesConfiguration _rulesConfiguration;
        string _selectedParameters_FileName = "ie_SelectedParameters.xml";
        ContextMenuStrip _contextMenuStripGrid;
        #endregion

        public void InitController(ref ElementBrowserModify2 elementBrowser)
        {
        }

        /// <summary>
        /// Writes the insert rule and host type columns, in that order, both to the filter as
        /// fields in the one given group and to the selected parameters file.
        /// </summary>
        public override void SetDefaultSelectedParameters(Group groupingSelectedParameters, ref ElementFilter elementFilter)
        {
            List<ParameterInfo> selectedParameter1 = new List<ParameterInfo>();

            selectedParameter1.Add(new ParameterInfo(FamilySymbolController.InsertRule_ParameterName, StorageType.String, "globalCaptionInsertRule"));
            selectedParameter1.Add(new ParameterInfo(FamilySymbolController.HostType_ParameterName, StorageType.String, "globalCaptionHostType"));
            foreach (var p in selectedParameter1)
            {
                Field field = new Field();
                field.Name = p.Name;
                field.mlCode = p.mlCode;
                field.GroupCollection = new List<string>();
                field.GroupCollection.Add(groupingSelectedParameters.Name);
                elementFilter.Fields.Add(field);
            }

            ApplicationData.SerializeXml(selectedParameter1, selectedParametersFileName);
        }

        /// <summary>
        /// Replaces whatever selection was passed with a new one showing Family, Type and host type
        /// in the Common group, and saves it through the filter.
        /// </summary>
        public override void SetDefaultFilterSelected(ElementFilter filter, ref ElementFilterSelected filterSelected)
        {
            filterSelected = new ElementFilterSelected();
            filterSelected.Fields = new List<string>();
            filterSelected.Groups = new List<string>();
            filterSelected.Fields.Add("Family");
            filterSelected.Fields.Add("Type");
            filterSelected.Fields.Add(FamilySymbolController.HostType_ParameterName);
            // add default parameters and groups
            filterSelected.Groups.Add("Common");
            filter.SerializeSelected(filterSelected);
        }
        /// <summary>
        /// Every argument is ignored, so callers may pass nulls.
        /// </summary>
        public override string GetCategorySelectedParameterXmlFile(HashSet<ElementId> categories, List<Element> elements, ref string selectedCategoriesName, ref string message
            , UIApplication uiApp = null, HashSet<long> categoryIds = null)
        {
            return (_selectedParameters_FileName);
        }

        /// <summary>
        /// Whatever GetRules returns is stored under ConfigurationRulesList as it is, and the
        /// browser then reads it as a list of RulesConfigurationItem.
        /// </summary>
        public void SetRulesConfiguration(ref ElementInfoCS ei, FamilyHostingBehavior familyHostingBehavior)
        {
            if (_rulesConfiguration == null)
                _rulesConfiguration = RulesConfiguration.RulesConfiguration.Deserialize();
            var rc = _rulesConfiguration.GetRules(this.RelatedCategory, familyHostingBehavior);

            ei.AddOrRefreshAdditionalProperty(ConfigurationRulesList_ParameterName, rc);
        }
    }
}
