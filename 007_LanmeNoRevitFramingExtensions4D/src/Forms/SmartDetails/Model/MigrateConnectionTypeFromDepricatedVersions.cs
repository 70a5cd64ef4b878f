/*
 * Brings the connection settings of rules saved by older versions up to date: a rule saved before
 * the searching rule class existed has it Invalid, and takes the class its connection type stands
 * for (virtual intersection, surface or none).
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class MigrateConnectionTypeFromDepricatedVersions
    {
        private static readonly MigrateConnectionTypeFromDepricatedVersions Migrator = new MigrateConnectionTypeFromDepricatedVersions();

        public static MigrateConnectionTypeFromDepricatedVersions GetMigrator()
        {
            return Migrator;
        }

        public void Migrate(SmartDetailsConfiguration configuration)
        {
            foreach (var rule in configuration?.GetAllConfigRules() ?? new List<SDRule>())
                Migrate(rule);
        }

        public void Migrate(IEInfo info)
        {
            Migrate(info?.Rule);
        }

        private static void Migrate(SDRule rule)
        {
            var settings = rule?.ConnTypeSettings;
            if (settings != null && settings.SearchingRuleClass == SearchingRuleClass.Invalid)
                settings.SearchingRuleClassComboBoxVm.MigrateWhenInvalid();
        }
    }
}
