/*
 * Carries a provider's output, the applied configurations and the nailing curves, and GetSpacing
 * turns a curve's spacing type into a distance. Both configurations must be set before GetSpacing
 * is called.
 */
using System.Collections.Generic;
using System;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.SplitExtentions.Utilities;

namespace LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.NailingLines;

public class NailingLinesProviderResult
{
    public CurrentCncNailingConfiguration AppliedCncNailingConfiguration { get; set; }

    public SheatingNailingConfig AppliedConfig { get; set; }

    public List<NailingCurve> NailCurves { get; set; }

    public double GetSpacing( NailingCurve c )
    {
        var result = 0.0;

        try
        {
            // Takes the first config item whose offset type matches the curve's spacing type. If
            // none matches, the spacing becomes the curve's whole approximate length.
            var cncNailingConfigItem = AppliedCncNailingConfiguration.NailingConfiguration.ConfigItems.Find(
                x => x.NailingOffsetType == c.NailingSpacingType );

            if ( cncNailingConfigItem is not null )
                result = cncNailingConfigItem.GetValueForLayer( AppliedCncNailingConfiguration.SheathingLayerNumber );
            else
                result = c.C.ApproximateLength;

            // Only the shifted layout recalculates the spacing from the curve length. If that call
            // throws, the spacing found above is kept.
            if ( AppliedConfig.SheatNailsLayout
              == SheatNailingLayoutType.ShiftedByin600mmWithashift )
            {
                try
                {
                    result = LayoutSplitUtils.RecalculateStudSpacing(
                        c.C.ApproximateLength,
                        result );
                }
                catch ( Exception ) { }
            }

            return result;
        }
        catch ( Exception ) { throw; }
    }
}
