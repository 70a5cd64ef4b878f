/*
 * Chooses the single-side rule object from the host type: a structural column host gets
 * LButtJoinsPlaceDetailsOnSingleSideColumnRule, and every other host gets
 * ButJoinsPlaceDetailsOnSingleSideRule, both built from the same rule.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Revit.InsertExtensions.Model.Hosts;

namespace LanmeNo.Revit.InsertExtensions.Intersections.Factories;

public class TButtJoinsPlaceDetailsOnSingleSideRuleFactory
{
    private readonly ElementHost _host;

    public TButtJoinsPlaceDetailsOnSingleSideRuleFactory(ElementHost host)
    {
        _host = host;
    }

    public IPlaceDetailOnConnectionSideWhenDoublePossitionEnds Create(SDRule rule)
    {
        if (_host is StrColumnHost)
        {
            return new LButtJoinsPlaceDetailsOnSingleSideColumnRule(rule);
        }

        return new ButJoinsPlaceDetailsOnSingleSideRule(rule);
    }

}
