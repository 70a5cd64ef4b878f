/*
 * Works out the end-beam offset that the first and last centred calculators use when they place a
 * stud midway between a neighbouring stud and the wall end.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using System.Linq;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Center;

public class FirstLastCenteredCalculatorBase(WallFramingManager frameManager) : BySpacingStudCalculator(frameManager)
{
    /// <summary>
    /// Returns half the width of what closes the given side. A custom connection with defined beams
    /// takes precedence and gives half its first item's side width. Otherwise it gives half the B
    /// value of the side cut-out opening's family symbol, and 0 when neither exists. For example, a
    /// 90 wide beam gives 45.
    /// </summary>
    protected double GetFrameEndBeamOffset(FrameSide side)
    {
        double frameBeamOffset = 0;
        var sideSegment = dus.Frame.GetSideSegment(side);

        if (sideSegment.ConnectionConfig.CustomConnection.HasDefinedBeams())
        {
            frameBeamOffset = sideSegment.ConnectionConfig.CustomConnection.Definition
                .GetFirstItemSideWidth(dus.FrameHost.Document, dus.Frame.GetCurrentLayerWidth()) / 2;
        }
        else
        {
            var frameOpening = dus.Frame.FrameOpenings.FirstOrDefault(x => x.OpeningInfo.IsSideCutOutOpening(side, false));

            if (frameOpening != null)
            {
                frameBeamOffset = SideCutOutOpeningManager
                    .GetFamilySymbolOnFrameSide(frameOpening, dus.FrameHost.Document, dus.Frame).GetB() / 2;
            }
        }

        return frameBeamOffset;
    }
}
