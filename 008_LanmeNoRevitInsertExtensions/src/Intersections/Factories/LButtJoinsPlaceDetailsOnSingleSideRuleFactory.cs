/*
 * Chooses the L-butt single-side rule from the host type: structural column hosts get the column
 * variant, and all other hosts get LButtJoinsPlaceDetailsOnSingleSideRule, both wrapping the same
 * rule.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Revit.InsertExtensions.Model.Hosts;

namespace LanmeNo.Revit.InsertExtensions.Intersections.Factories;

public class LButtJoinsPlaceDetailsOnSingleSideRuleFactory
{
    private readonly ElementHost _host;

	public LButtJoinsPlaceDetailsOnSingleSideRuleFactory(ElementHost host)
	{
        _host = host;
    }

    public IPlaceDetailOnConnectionSideWhenDoublePossitionEnds Create(SDRule rule)
    {
        if (_host is StrColumnHost)
        {
            return new LButtJoinsPlaceDetailsOnSingleSideColumnRule(rule);
        }

        return new LButtJoinsPlaceDetailsOnSingleSideRule(rule);
    }
}
