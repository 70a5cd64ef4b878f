/*
 * Turns the rules read from a configuration into the list used for placement. A rule with several
 * placement sides becomes one clone per side. Each result with several directions on a valid
 * connection becomes one clone per direction. Vertical line-based height rules are flagged as
 * rotated 90 degrees. Both expansion steps are lazy iterators that run only when the last step
 * builds its list.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;

public class OneRuleManyPlacementSidesController
{
    public static List<SDRule> ExpandRules(IEnumerable<SDRule> rulesFromConfiguration)
    {
        // The order matters. A rule with two sides and three directions on a valid connection
        // becomes two clones and then six, and the rotation flags are set last on all of them.
        return EnsureLineDetailPlacementType( ExpandRuleConnectionDirections( ExpandRulePlacementSides( rulesFromConfiguration ) ) );
    }

    public static List<SDRule> EnsureLineDetailPlacementType(IEnumerable<SDRule> rulesFromConfiguration)
    {
        var rules = rulesFromConfiguration.ToList();
        foreach ( var simpleRule in rules )
        {
            // The flag is cleared on every rule first, so a rule ends up rotated only if it is
            // line-based, a height line rule and vertical.
            simpleRule.XAxis.IsRotated90Degrees = false;

            if ( ! simpleRule.IsLineBasedRule() )
                continue;

            if ( ! simpleRule.IsHeightLineRule() )
                continue;

            if ( simpleRule.DetailSettings.LineElementPlacementType ==
                 LineBasedElementPlacementType.Vertical )
            {
                simpleRule.XAxis.IsRotated90Degrees = true;
            }
        }

        return rules;
    }

    public static IEnumerable<SDRule> ExpandRulePlacementSides( IEnumerable<SDRule> rulesFromConfiguration )
    {
        foreach ( var simpleRule in rulesFromConfiguration )
        {
            //Нет правил. Нечего обрабатывать
            if ( simpleRule == null )
                continue;

            // Other tool types keep the rule as configured and leave XAxis.Location unset.
            if ( ! SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails() )
            {
                yield return simpleRule;
                continue;
            }

            // Only the per-side clones are yielded here, not the original rule.
            if ( simpleRule.XAxis.Sides.PlacementSides.Count > 1 )
            {
                foreach ( var placementSide in simpleRule.XAxis.Sides.PlacementSides )
                {
                    var clone = simpleRule.CloneXML();
                    clone.XAxis.Location = placementSide;
                    yield return clone;
                }

                continue;
            }

            // A single side is written onto the original rule rather than onto a clone. The rule
            // needs at least one placement side, or this index throws.
            simpleRule.XAxis.Location = simpleRule.XAxis.Sides.PlacementSides[ 0 ];
            yield return simpleRule;
        }
    }

    public static IEnumerable<SDRule> ExpandRuleConnectionDirections( IEnumerable<SDRule> rulesFromConfiguration )
    {
        if ( !SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails() )
        {
            foreach ( var simpleRule in rulesFromConfiguration )
            {
                yield return simpleRule;
            }

            yield break;
        }

        foreach ( var simpleRule in rulesFromConfiguration )
        {
            //Нет правил. Нечего обрабатывать
            if ( simpleRule == null )
                continue;

            var connectionSettings = simpleRule.ConnTypeSettings;
            // A rule whose connection type is not valid is never split, however many directions it
            // lists.
            if ( connectionSettings.ConnectionType.IsValidConnection() &&
                 connectionSettings.ConnectionDirections.Directions.Count > 1 )
            {
                foreach ( var connectionDirection in connectionSettings.ConnectionDirections.Directions )
                {
                    var clone = simpleRule.CloneXML();
                    clone.ConnTypeSettings.ConnectionDirection = connectionDirection;
                    yield return clone;
                }

                continue;
            }

            // Otherwise the first listed direction is used. With no directions, the existing
            // ConnectionDirection is kept.
            if ( connectionSettings.ConnectionDirections.Directions.Any() )
            {
                simpleRule.ConnTypeSettings.ConnectionDirection =
                    connectionSettings.ConnectionDirections.Directions[ 0 ];
            }

            yield return simpleRule;
        }
    }
}
