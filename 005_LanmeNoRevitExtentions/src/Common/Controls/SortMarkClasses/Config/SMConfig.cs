using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// A sort-mark configuration: how the elements of one category are sorted and numbered into
    /// a mark parameter. The elements are sorted by the sort parameters in turn; elements equal in
    /// all of them are of one kind and get one mark. Kept as XML, one file a configuration.
    /// </summary>
    public class SMConfig : IXmlConfiguration, IXmlConfigurationWithPersistance<SMConfig>
    {
        /// <summary>The shared text parameter in which sort mark keeps the data of each element.</summary>
        public const string ElementDataParameterName = "SortMarkElementData";

        /// <summary>The parameter marks go to when none is named.</summary>
        public const string DefaultMarkParameterName = "Mark";

        public string ConfigurationName { get; set; }
        public string GUID { get; set; }
        public bool IsPedefinedConfig { get; set; }

        public long CategoryId;
        public SMNumberingType NumberingType;
        public SMPredefinedParameters PredefinedParameters = new SMPredefinedParameters();
        public List<SMParameterId> SortParameters = new List<SMParameterId>();
        public SMEnums Enums = new SMEnums();
        public List<SMElementFilterRule> ElementsFilter = new List<SMElementFilterRule>();
        public bool ExcludeVoidElements;
        public bool SortByLines;
        public double Tolerance;
        public bool ToleranceByLevel;
        public bool ToleranceByRadius;

        /// <summary>The folder the configuration is kept in (set by the repository that read it).</summary>
        [XmlIgnore]
        public string ConfigurationsDirectory;

        [XmlIgnore]
        public DocumentContainer Data;

        public SMConfig()
        {
        }

        public SMConfig(Category category, string parameterName)
        {
            CategoryId = category.Id.Value;
            ConfigurationName = category.Name;
            GUID = Guid.NewGuid().ToString();
            PredefinedParameters.ParameterSortMark = new SMParameter(string.IsNullOrEmpty(parameterName) ? DefaultMarkParameterName : parameterName, false);
        }

        /// <summary>The parameter the configuration writes its marks to.</summary>
        [XmlIgnore]
        public SMParameter ConfigurationParameter => PredefinedParameters.ParameterSortMark;

        public void SetSortByLines(bool sortByLines)
        {
            SortByLines = sortByLines;
        }

        /// <summary>
        /// Drops the sort parameters the elements do not have and takes over, for the mark
        /// parameter, whether they have it.
        /// </summary>
        public void FixAndRemoveNonAvailableParams(SMParameters available)
        {
            SortParameters.RemoveAll(id => available.GetItem(id)?.Exists != true);
            SMParameter mark = available.GetItem(PredefinedParameters.ParameterSortMark.Id);
            PredefinedParameters.ParameterSortMark.Exists = mark?.Exists == true;
            if (mark != null)
            {
                PredefinedParameters.ParameterSortMark.DisplayName = mark.DisplayName;
            }
        }

        /// <summary>The document the configuration is applied in.</summary>
        public void SetData(DocumentContainer data)
        {
            Data = data;
        }

        /// <summary>Which way the distance to model lines is measured, as the check box says.</summary>
        public void SetLevelToleranceCalc(CheckBox checkBox, ref SMParameterCollector collector)
        {
            if (checkBox.Name == "cbToleranceMethodLevel")
            {
                ToleranceByLevel = checkBox.Checked;
            }
            else
            {
                ToleranceByRadius = checkBox.Checked;
            }
        }

        /// <summary>The distance to model lines, as the text box gives it in the document's length unit.</summary>
        public void SetToleration(TextBox textBox)
        {
            bool valid = false;
            double tolerance = textBox.Text.ConvertLengthToApiFromVisibleStringValue(Data?.Doc, ref valid);
            if (valid)
            {
                Tolerance = tolerance;
            }
        }

        /// <summary>Writes the configuration (under a new name, when given) into its folder.</summary>
        public bool Persist(string name = "")
        {
            if (!string.IsNullOrEmpty(name))
            {
                ConfigurationName = name;
            }
            if (string.IsNullOrEmpty(ConfigurationsDirectory) || string.IsNullOrEmpty(ConfigurationName))
            {
                return false;
            }
            Directory.CreateDirectory(ConfigurationsDirectory);
            Serializer.SerializeXml(this, Path.Combine(ConfigurationsDirectory, ConfigurationName + ".xml"));
            return true;
        }
    }
}
