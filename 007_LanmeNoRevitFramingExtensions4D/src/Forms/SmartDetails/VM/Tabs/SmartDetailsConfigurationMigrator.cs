/*
 * Converts configurations saved in the legacy layout, where rules sit in fixed numbered
 * properties, into one Rules list, and builds new default configurations. Migrate(IHInfo) walks
 * each single configuration and fills Rules only where it is null or empty. It does so through
 * Migrate(SmartDetailsConfiguration), which picks the smart-connections path or the MEP path from
 * the global tool type. Both paths start from GetAllObsoleteConfigRules and stamp kept rules with
 * a tree node type from GetRuleType. When a step throws, they return an empty or partial list
 * rather than passing the exception on.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public static class SmartDetailsConfigurationMigrator
    {
        /// <summary>
        /// The path is chosen from SmartDetailsGlobalSettings at call time, so the same saved
        /// configuration migrates differently depending on the active tool type.
        /// </summary>
        public static List<SDRule> Migrate(SmartDetailsConfiguration configuration)
        {
            return SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails() ?
                MigrateSmartConnections(configuration) :
                MigrateMep(configuration);
        }

        /// <summary>
        /// A null container does nothing, and configurations that already hold at least one rule
        /// are left untouched, so a second run only retries those whose migration produced no
        /// rules.
        /// </summary>
        public static void Migrate(IHInfo configuration)
        {
            if (configuration == null)
                return;
            var singleConfigs = configuration.GetAllSmartDetailConfigurations();
            foreach (var singleConfig in singleConfigs)
            {
                if (singleConfig != null)
                {
                    var rules = singleConfig.Rules;
                    // The returned list replaces Rules. In smart-details mode,
                    // MigrateSmartConnections also writes configuration.Rules itself, and this
                    // assignment then overwrites that with the returned list.
                    if (rules == null || !rules.Any())
                        singleConfig.Rules = Migrate(singleConfig);
                }
            }
        }

        /// <summary>
        /// Inserted split rules take priority and, when present, form the whole result. Otherwise,
        /// point rules that insert details or carry a family symbol are kept if they are side-point
        /// rules or non-split height-point rules.
        /// </summary>
        private static List<SDRule> MigrateMep(SmartDetailsConfiguration configuration)
        {
            var rules = new List<SDRule>();
            try
            {
                var smartDetailRules = configuration.GetAllObsoleteConfigRules();
                var splitRules = configuration.GetSplitRulesObsolete();
                // Split rules are taken out of the general list so the non-split branch below
                // never sees them.
                smartDetailRules.RemoveAll(x => splitRules.Contains(x));
                // Only rules flagged IsSplitRule that also insert details qualify; if even one
                // exists, every other legacy rule is discarded.
                var insertedSplitRules = splitRules.FindAll(x => x.IsSplitRule && x.DetailSettings.InsertDetails);
                if (insertedSplitRules.Any())
                {
                    insertedSplitRules.ForEach(r => r.Identity.RuleType = GetRuleType(r));
                    rules.AddRange(insertedSplitRules);
                }
                else
                {
                    // Drops rules that neither insert details nor reference a family symbol, so a
                    // rule with InsertDetails false but a valid FamilySymbolId survives.
                    smartDetailRules.RemoveAll(x => !x.DetailSettings.InsertDetails && x.DetailSettings.FamilySymbolId == ElementId.InvalidElementId);
                    foreach (var r in smartDetailRules)
                    {
                        if (IsObsoleteRuleValidForMep(r))
                        {
                            r.Identity.RuleType = GetRuleType(r);
                            rules.Add(r);
                        }
                    }
                    // This fallback keeps the result from being empty when nothing qualified.
                    // PointSideFaces is read straight from the configuration, so it can come back
                    // even if it was filtered out above, and its RuleType is not reassigned here.
                    if (!rules.Any())
                    {
                        var existingPointSide = configuration.PointSideFaces ?? smartDetailRules.FirstOrDefault();
                        if (existingPointSide != null) rules.Add(existingPointSide);
                    }
                }

                // Runs on every kept rule, including the fallback one.
                rules.ForEach(SetDefaultValuesForHiddenFields);
            }
            catch
            {
            }
            // Also reached after an exception, returning whatever was added before the failure.
            return rules;
        }

        /// <summary>
        /// Clears all four flip flags; a null rule or null settings leaves nothing changed.
        /// </summary>
        private static void SetDefaultValuesForHiddenFields(SDRule rule)
        {
            if (rule?.DetailSettings != null)
            {
                rule.DetailSettings.FlipWorkPlane = false;
                rule.DetailSettings.FlipByProject = false;
                rule.DetailSettings.FlipFacing = false;
                rule.DetailSettings.FlipHand = false;
            }
        }

        private static bool IsObsoleteRuleValidForMep(SDRule rule)
        {
            try
            {
                // The && binds tighter than ||, so this reads side-point OR (height-point AND not
                // split). A split side-point rule passes, while a split height-point rule does
                // not. Any exception from the checks counts as invalid.
                return rule != null && (rule.IsSidePointRuleObsolete() || rule.IsHeightPointRuleObsolete() && !rule.IsSplitRule);
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Every legacy rule gets its RuleType. Vertical side-line rules, and rules whose X axis is
        /// rotated 90 degrees, get vertical line placement. Then configuration.Rules is replaced by
        /// the rules that insert details.
        /// </summary>
        public static List<SDRule> MigrateSmartConnections(SmartDetailsConfiguration configuration)
        {
            var rules = new List<SDRule>();
            try
            {
                var smartDetailRules = configuration.GetAllObsoleteConfigRules();
                foreach (var r in smartDetailRules)
                {
                    if (r != null)
                    {
                        r.Identity.RuleType = GetRuleType(r);

                        if (r.Identity.RuleType == SmartDetailsTreeNodeType.VerticalLineSideRules || r.XAxis.IsRotated90Degrees)
                            r.DetailSettings.LineElementPlacementType = LineBasedElementPlacementType.Vertical;


                    }
                }
                // Overwrites Rules on the configuration itself; if none insert details, the first
                // legacy rule is kept so the list is not empty.
                configuration.Rules = smartDetailRules
                    .Where(r => r.DetailSettings.InsertDetails)
                    .ToList();
                if (!configuration.Rules.Any() && smartDetailRules.Any())
                    configuration.Rules.Add(smartDetailRules.First());

                configuration.Rules.ForEachExt(r =>
                {
                    r.ConnTypeSettings.ConnectionDirections = null;
                });
                // The return value comes from GetAllConfigRules on the updated configuration; if
                // any earlier step throws, the empty list created at the start is returned
                // instead.
                rules = configuration.GetAllConfigRules();
            }
            catch
            {
            }
            return rules;
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins, so a rule matching several
        /// predicates gets the earliest type; a rule that matches none defaults to PointSideRules.
        /// </summary>
        private static SmartDetailsTreeNodeType GetRuleType(SDRule rule)
        {
            if (rule.IsSidePointRuleObsolete())
                return SmartDetailsTreeNodeType.PointSideRules;

            if (rule.IsEndPointRuleObsolete())
                return SmartDetailsTreeNodeType.PointEndRules;

            if (rule.IsHeightPointRuleObsolete())
            {
                // Example: a split height-point rule becomes SplitRules only when IsMepHanges is
                // true; under any other tool type it becomes PointHeightRules.
                return rule.IsSplitRule && SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges()
                    ? SmartDetailsTreeNodeType.SplitRules
                    : SmartDetailsTreeNodeType.PointHeightRules;
            }

            if (rule.IsHorizontalSideLineRuleObsolete())
                return SmartDetailsTreeNodeType.HorizontalLineSideRules;

            if (rule.IsEndLineRuleObsolete())
                return SmartDetailsTreeNodeType.LineEndRules;

            if (rule.IsHeightLineRuleObsolete())
                return SmartDetailsTreeNodeType.LineHeightRules;

            if (rule.IsHeightLineRuleCopyObsolete())
                return SmartDetailsTreeNodeType.LineHeightRulesCopy;

            if (rule.IsVerticalSideLineRuleObsolete())
                return SmartDetailsTreeNodeType.VerticalLineSideRules;

            return SmartDetailsTreeNodeType.PointSideRules;
        }

        /// <summary>
        /// Gathers the numbered legacy slots in a fixed order: point side, point end, point based,
        /// point split, then the line groups, skipping empty slots. The order matters because the
        /// migration paths fall back on First and FirstOrDefault of this list.
        /// </summary>
        private static List<SDRule> GetAllObsoleteConfigRules(this SmartDetailsConfiguration c)
        {
            var listRules = new List<SDRule>()
            {
                c.PointSideFaces,
                c.PointSideFaces2,
                c.PointSideFaces3,
                c.PointSideFaces4,
                c.PointSideFaces5,
                c.PointSideFaces6,
                c.PointSideFaces7,
                c.PointSideFaces8,
                c.PointSideFaces9,
                c.PointSideFaces10,
                c.PointEndFaces,
                c.PointEndFaces2,
                c.PointEndFaces3,
                c.PointEndFaces4,
                c.PointEndFaces5,
                c.PointEndFaces6,
                c.PointEndFaces7,
                c.PointEndFaces8,
                c.PointEndFaces9,
                c.PointEndFaces10,
                c.PointBased,
                c.PointBased2,
                c.PointBased3,
                c.PointBased4,
                c.PointBased5,
                c.PointBased6,
                c.PointBased7,
                c.PointBased8,
                c.PointBased9,
                c.PointBased10,
                c.PointBasedSplit,
                c.PointBasedSplit2,
                c.PointBasedSplit3,
                c.PointBasedSplit4,
                c.PointBasedSplit5,
                c.PointBasedSplit6,
                c.PointBasedSplit7,
                c.PointBasedSplit8,

                c.LineSideFaces,
                c.LineSideFaces2,
                c.LineSideFaces3,
                c.LineSideFaces4,
                c.LineSideFaces5,
                c.LineSideFaces6,
                c.LineSideFaces7,
                c.LineSideFaces8,

                c.LineEndFaces,
                c.LineEndFaces2,
                c.LineEndFaces3,
                c.LineEndFaces4,
                c.LineEndFaces5,
                c.LineEndFaces6,
                c.LineEndFaces7,
                c.LineEndFaces8,

                c.LineTopBottomBased,
                c.LineTopBottomBased2,
                c.LineTopBottomBased3,
                c.LineTopBottomBased4,
                c.LineTopBottomBased5,
                c.LineTopBottomBased6,
                c.LineTopBottomBased7,
                c.LineTopBottomBased8,

                c.LineTopBottomBasedCopy,
                c.LineTopBottomBasedCopy2,
                c.LineTopBottomBasedCopy3,
                c.LineTopBottomBasedCopy4,
                c.LineTopBottomBasedCopy5,
                c.LineTopBottomBasedCopy6,
                c.LineTopBottomBasedCopy7,
                c.LineTopBottomBasedCopy8,

                c.LineVerticalSideFaces,
                c.LineVerticalSideFaces2,
                c.LineVerticalSideFaces3,
                c.LineVerticalSideFaces4,
                c.LineVerticalSideFaces5,
                c.LineVerticalSideFaces6,
                c.LineVerticalSideFaces7,
                c.LineVerticalSideFaces8
            };
            return listRules.Where(x => x != null).ToList();
        }

        /// <summary>
        /// Builds a placeholder on top of the normal default rules for the given type, with a fixed
        /// display name and IsEmptyConfig set.
        /// </summary>
        public static SmartDetailsConfiguration CreateEmptyNonValidConfiguration(SmartDetailsConfigurationType configType)
        {
            var configuration = CreateDefaultConfiguration(configType);
            configuration.ConfigurationName = "-- No Configurations --";
            configuration.IsEmptyConfig = true;
            return configuration;
        }

        /// <summary>
        /// The Default type starts with one PointSideFaces rule typed PointSideRules, and every
        /// other type starts with one split PointBased rule typed SplitRules. Either result then
        /// goes through the connection-type migrator before it is returned.
        /// </summary>
        public static SmartDetailsConfiguration CreateDefaultConfiguration(SmartDetailsConfigurationType configType)
        {
            SmartDetailsConfiguration configuration;
            if (configType == SmartDetailsConfigurationType.Default)
            {
                configuration = new SmartDetailsConfiguration
                {
                    Rules = new List<SDRule>
                    {
                        new PointSideFaces
                        {
                            Identity = new SDRuleIdentity { RuleType = SmartDetailsTreeNodeType.PointSideRules }
                        }
                    }
                };
            }
            else
            {
                configuration = new SmartDetailsConfiguration
                {
                    Rules = new List<SDRule>
                    {
                        new PointBased
                        {
                            Identity = new SDRuleIdentity { RuleType = SmartDetailsTreeNodeType.SplitRules },
                            IsSplitRule = true
                        }
                    }
                };
            }
            MigrateConnectionTypeFromDepricatedVersions.GetMigrator().Migrate(configuration);
            return configuration;
        }
    }
}
