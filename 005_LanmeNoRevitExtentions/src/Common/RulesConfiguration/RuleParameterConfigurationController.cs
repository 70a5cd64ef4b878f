/*
 * Holds the state shared by the partial RuleParameterConfigurationController: file and column
 * naming, the loaded configuration, the bound grid control, the Revit application and document,
 * the expected version and the library folder.
 */
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;

namespace LanmeNo.Revit.Extentions.Common.RulesConfiguration
{
    public partial class RuleParameterConfigurationController
    {
        /// <summary>
        /// The base name loaded from application data; a "_" prefix is added for the user copy that
        /// Init restores and Serialize writes.
        /// </summary>
        public string RulesConfigurationFileName = "RuleParameterConfiguration.xml";
        protected string Data_FieldName = "Data";
        /// <summary>
        /// Suffix added to a field name to form the column that holds its XML-serialized value.
        /// </summary>
        protected string Serialize_Postfix = "_S";

        public RuleParameterConfiguration RulesConfiguration;
        protected ConfigureRulesControl RulesControl;
        protected UIApplication _uiApp;
        protected Document _document;
        /// <summary>
        /// Compared with the loaded configuration's Version. It stays 0 unless a derived class sets
        /// it.
        /// </summary>
        protected int Version;
        protected string _libraryLocation;
    }
}
