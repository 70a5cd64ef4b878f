/*
 * One smart details configuration as it is stored in its XML file: its name, the element category
 * it is for, the groups it belongs to and its list of rules. Older files kept each rule in a fixed
 * slot of its own kind (PointSideFaces to LineVerticalSideFaces8); those slots are read only to
 * migrate them into Rules. The tree and tab last selected in the configuration window are kept
 * with it, so the window reopens there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class SmartDetailsConfiguration : INotifyPropertyChanged
    {
        private string _configurationName;

        public string ConfigurationName
        {
            get => _configurationName;
            set { _configurationName = value; OnPropertyChanged(nameof(ConfigurationName)); }
        }

        public string ElementCategory { get; set; }

        public Model.Configurations.ConfigurationGroup ConfigurationGroup { get; set; } = new Model.Configurations.ConfigurationGroup();

        public List<SDRule> Rules { get; set; }

        /// <summary>
        /// A configuration shipped with the tool rather than made by the user.
        /// </summary>
        public bool IsPedefinedConfig { get; set; }

        public int SelectedTreeNodeIndex { get; set; }

        public int SelectedTabIndex { get; set; }

        [XmlIgnore]
        public bool IsEmptyConfig { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #region Slots of the older files, read only to migrate them into Rules

        public PointSideFaces PointSideFaces { get; set; }
        public PointSideFaces2 PointSideFaces2 { get; set; }
        public PointSideFaces3 PointSideFaces3 { get; set; }
        public PointSideFaces4 PointSideFaces4 { get; set; }
        public PointSideFaces PointSideFaces5 { get; set; }
        public PointSideFaces PointSideFaces6 { get; set; }
        public PointSideFaces PointSideFaces7 { get; set; }
        public PointSideFaces PointSideFaces8 { get; set; }
        public PointSideFaces PointSideFaces9 { get; set; }
        public PointSideFaces PointSideFaces10 { get; set; }
        public PointEndFaces PointEndFaces { get; set; }
        public PointEndFaces2 PointEndFaces2 { get; set; }
        public PointEndFaces3 PointEndFaces3 { get; set; }
        public PointEndFaces4 PointEndFaces4 { get; set; }
        public PointEndFaces PointEndFaces5 { get; set; }
        public PointEndFaces PointEndFaces6 { get; set; }
        public PointEndFaces PointEndFaces7 { get; set; }
        public PointEndFaces PointEndFaces8 { get; set; }
        public PointEndFaces PointEndFaces9 { get; set; }
        public PointEndFaces PointEndFaces10 { get; set; }
        public PointBased PointBased { get; set; }
        public PointBased2 PointBased2 { get; set; }
        public PointBased3 PointBased3 { get; set; }
        public PointBased4 PointBased4 { get; set; }
        public PointBased PointBased5 { get; set; }
        public PointBased PointBased6 { get; set; }
        public PointBased PointBased7 { get; set; }
        public PointBased PointBased8 { get; set; }
        public PointBased PointBased9 { get; set; }
        public PointBased PointBased10 { get; set; }
        public PointBased PointBasedSplit { get; set; }
        public PointBased PointBasedSplit2 { get; set; }
        public PointBased PointBasedSplit3 { get; set; }
        public PointBased PointBasedSplit4 { get; set; }
        public PointBased PointBasedSplit5 { get; set; }
        public PointBased PointBasedSplit6 { get; set; }
        public PointBased PointBasedSplit7 { get; set; }
        public PointBased PointBasedSplit8 { get; set; }
        public LineSideFaces LineSideFaces { get; set; }
        public LineSideFaces2 LineSideFaces2 { get; set; }
        public LineSideFaces3 LineSideFaces3 { get; set; }
        public LineSideFaces4 LineSideFaces4 { get; set; }
        public LineSideFaces LineSideFaces5 { get; set; }
        public LineSideFaces LineSideFaces6 { get; set; }
        public LineSideFaces LineSideFaces7 { get; set; }
        public LineSideFaces LineSideFaces8 { get; set; }
        public LineEndFaces LineEndFaces { get; set; }
        public LineEndFaces2 LineEndFaces2 { get; set; }
        public LineEndFaces3 LineEndFaces3 { get; set; }
        public LineEndFaces4 LineEndFaces4 { get; set; }
        public LineEndFaces LineEndFaces5 { get; set; }
        public LineEndFaces LineEndFaces6 { get; set; }
        public LineEndFaces LineEndFaces7 { get; set; }
        public LineEndFaces LineEndFaces8 { get; set; }
        public LineTopBottomBased LineTopBottomBased { get; set; }
        public LineTopBottomBased2 LineTopBottomBased2 { get; set; }
        public LineTopBottomBased3 LineTopBottomBased3 { get; set; }
        public LineTopBottomBased4 LineTopBottomBased4 { get; set; }
        public LineTopBottomBased LineTopBottomBased5 { get; set; }
        public LineTopBottomBased LineTopBottomBased6 { get; set; }
        public LineTopBottomBased LineTopBottomBased7 { get; set; }
        public LineTopBottomBased LineTopBottomBased8 { get; set; }
        public LineTopBottomBasedCopy LineTopBottomBasedCopy { get; set; }
        public LineTopBottomBasedCopy2 LineTopBottomBasedCopy2 { get; set; }
        public LineTopBottomBasedCopy3 LineTopBottomBasedCopy3 { get; set; }
        public LineTopBottomBasedCopy4 LineTopBottomBasedCopy4 { get; set; }
        public LineTopBottomBasedCopy LineTopBottomBasedCopy5 { get; set; }
        public LineTopBottomBasedCopy LineTopBottomBasedCopy6 { get; set; }
        public LineTopBottomBasedCopy LineTopBottomBasedCopy7 { get; set; }
        public LineTopBottomBasedCopy LineTopBottomBasedCopy8 { get; set; }
        public LineVerticalSideFaces LineVerticalSideFaces { get; set; }
        public LineVerticalSideFaces2 LineVerticalSideFaces2 { get; set; }
        public LineVerticalSideFaces3 LineVerticalSideFaces3 { get; set; }
        public LineVerticalSideFaces4 LineVerticalSideFaces4 { get; set; }
        public LineVerticalSideFaces LineVerticalSideFaces5 { get; set; }
        public LineVerticalSideFaces LineVerticalSideFaces6 { get; set; }
        public LineVerticalSideFaces LineVerticalSideFaces7 { get; set; }
        public LineVerticalSideFaces LineVerticalSideFaces8 { get; set; }

        #endregion

        public List<SDRule> GetAllConfigRules()
        {
            return Rules?.Where(x => x != null).ToList() ?? new List<SDRule>();
        }

        /// <summary>
        /// The split rules of an older file: every filled slot whose rule is a split rule.
        /// </summary>
        public List<SDRule> GetSplitRulesObsolete()
        {
            return new List<SDRule>
                {
                    PointBasedSplit, PointBasedSplit2, PointBasedSplit3, PointBasedSplit4,
                    PointBasedSplit5, PointBasedSplit6, PointBasedSplit7, PointBasedSplit8,
                    PointBased, PointBased2, PointBased3, PointBased4, PointBased5,
                    PointBased6, PointBased7, PointBased8, PointBased9, PointBased10
                }
                .Where(x => x != null && x.IsSplitRule)
                .ToList();
        }

        /// <summary>
        /// A configuration of split rules is a split configuration; any other is a details one.
        /// </summary>
        public SmartDetailsConfigurationType GetConfigType()
        {
            return GetAllConfigRules().Any(x => x.IsSplitRule)
                ? SmartDetailsConfigurationType.Splits
                : SmartDetailsConfigurationType.Details;
        }

        public bool IsSplitConfiguration()
        {
            return GetConfigType() == SmartDetailsConfigurationType.Splits;
        }

        /// <summary>
        /// Gives every rule the settings blocks a new rule starts with, where a file left one out.
        /// </summary>
        public void SetDefaultValues()
        {
            foreach (var rule in GetAllConfigRules())
            {
                rule.XAxis ??= new XAxisSettings { DisplayName = "X" };
                rule.YAxis ??= new YAxisSettings { DisplayName = "Y" };
                rule.ConnTypeSettings ??= new ConnTypeSettings { DisplayName = "C" };
                rule.DetailSettings ??= new DetailSettings();
            }
        }

        /// <summary>
        /// Rules laid out on Y by the gravity point take their side offset from it.
        /// </summary>
        public void SetSideOffsetByGravityPoint()
        {
            foreach (var rule in GetAllConfigRules())
            {
                if (rule.YAxis != null && rule.YAxis.YLayoutDirection == LayoutDirection.ByGravityPoint)
                    rule.YAxis.YSideOffset = rule.YAxis.SideOffsetByGravityPoint;
            }
        }

        public void RefreshDetailFamilySymbols()
        {
            GetAllConfigRules().ForEach(r => r.RefreshDetailFamilySymbol());
        }

        /// <summary>
        /// Assigns each rule's detail settings again, so the rule colours its tab and group box
        /// headers from the detail type found in the document.
        /// </summary>
        public void InitDetailSettinsGroupBox()
        {
            foreach (var rule in GetAllConfigRules())
            {
                rule.DetailSettings = rule.DetailSettings;
            }
        }

        /// <summary>
        /// Writes the configuration as XML into the folder, named after fileName or, when that is
        /// empty, after the configuration; a previous file of another name is removed.
        /// </summary>
        public void Persist(string folderName, string fileName, string previousFileName)
        {
            if (string.IsNullOrEmpty(fileName))
                fileName = ConfigurationName;
            var fullPath = Path.Combine(folderName, fileName + ".xml");
            AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, fullPath);
            if (!string.IsNullOrEmpty(previousFileName) && previousFileName != fileName)
            {
                var previousPath = Path.Combine(folderName, previousFileName + ".xml");
                if (File.Exists(previousPath))
                    File.Delete(previousPath);
            }
        }

        /// <summary>
        /// Reads the named configuration from the category's folder of the configuration type.
        /// </summary>
        public static SmartDetailsConfiguration Get(string name, string categoryName, SmartDetailsConfigurationType configType)
        {
            var path = DetailsConfigurationManagerBase.GetConfigurationPath(configType) + "\\" + categoryName;
            return SmartDetailsConfigurationRepository.GetConfigByName(null, name, path, configType);
        }

        public static SmartDetailsConfiguration GetDefaultConfiguration(SmartDetailsConfigurationType configType, string configurationName)
        {
            var configuration = SmartDetailsConfigurationMigrator.CreateDefaultConfiguration(configType);
            configuration.ConfigurationName = configurationName;
            return configuration;
        }

        /// <summary>
        /// The configuration a host keeps after the details of one of its rules were deleted: the
        /// same configuration without that rule.
        /// </summary>
        public static SmartDetailsConfiguration MergeConfigurationsAfterDeleteBySelected(SDRule deletedRule, SmartDetailsConfiguration configuration)
        {
            if (configuration?.Rules == null || deletedRule == null)
                return configuration;
            configuration.Rules.RemoveAll(x => x != null && x.Identity?.Id == deletedRule.Identity?.Id);
            return configuration;
        }

        /// <summary>
        /// Keeps the rule's connection direction when its connection type offers it; otherwise
        /// takes the first of the given directions the type offers.
        /// </summary>
        public static void SetDefaultConnectionDirectionValue(SDRule rule, Array directions)
        {
            var settings = rule?.ConnTypeSettings;
            if (settings == null || settings.ConnectionDirection.IsConnectionRuleAllowed(settings, BuiltInCategory.INVALID))
                return;
            foreach (ConnectionDirection direction in directions)
            {
                if (direction.IsConnectionRuleAllowed(settings, BuiltInCategory.INVALID))
                {
                    settings.ConnectionDirection = direction;
                    return;
                }
            }
        }
    }
}
