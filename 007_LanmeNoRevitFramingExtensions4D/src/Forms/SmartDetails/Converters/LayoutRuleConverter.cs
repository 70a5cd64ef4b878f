/*
 * Tells which layout rules an axis of a smart detail rule may use for its layout direction:
 * the rules relative to the host's length where they are asked for or the layout is by gravity
 * point, the normal rules where they are asked for, and a fixed spacing only when the layout
 * runs from the start or from the end.
 */
using System;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;

public class LayoutRuleConverter
{
    private readonly bool _relativeToLengthRules;
    private readonly bool _normalRules;
    private readonly LayoutDirection _layoutDirection;

    public LayoutRuleConverter(bool relativeToLengthRules, bool normalRules, LayoutDirection layoutDirection)
    {
        _relativeToLengthRules = relativeToLengthRules;
        _normalRules = normalRules;
        _layoutDirection = layoutDirection;
    }

    public bool Allow(LayoutRule layoutRule, bool isByGravityPoint)
    {
        if (layoutRule == LayoutRule.FixedNumberAndRelativeToLength)
            return _relativeToLengthRules || isByGravityPoint;

        if (!_normalRules)
            return false;

        return layoutRule != LayoutRule.FixedSpacing
               || _layoutDirection == LayoutDirection.Start || _layoutDirection == LayoutDirection.End;
    }

    public LayoutRule GetFirstAllowedValue(bool isByGravityPoint)
    {
        return Enum.GetValues(typeof(LayoutRule)).Cast<LayoutRule>()
            .Where(x => Allow(x, isByGravityPoint))
            .DefaultIfEmpty(LayoutRule.fixednumberAndfixeddistance)
            .First();
    }
}
