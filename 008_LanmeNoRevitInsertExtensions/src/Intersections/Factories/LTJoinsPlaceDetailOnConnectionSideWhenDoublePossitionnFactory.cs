/*
 * Picks the L/T single-side rule from the host type. Structural columns and structural framing
 * both get LtJoinsPlaceDetailsOnSingleSideColumnRule, and any other host gets the left/right
 * variant. The result is typed as IPlaceDetailOnConnectionSideWhenDoublePossition.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Revit.InsertExtensions.Model.Hosts;
using LanmeNo.Revit.InsertExtensions.Common.Models;

namespace LanmeNo.Revit.InsertExtensions.Intersections.Factories;

public class LTJoinsPlaceDetailOnConnectionSideWhenDoublePossitionnFactory
{
    private readonly ElementHost _host;

    public LTJoinsPlaceDetailOnConnectionSideWhenDoublePossitionnFactory(ElementHost host)
	{
        _host = host;
    }

	public IPlaceDetailOnConnectionSideWhenDoublePossition Create(SDRule rule)
    {
        if (_host is StrColumnHost || _host is StructuralFramingHost)
        {
            return new LtJoinsPlaceDetailsOnSingleSideColumnRule(rule);
        }

        return new LtJoinsLeftRightPlaceDetailsOnSingleSideRule(rule);
    }
}
