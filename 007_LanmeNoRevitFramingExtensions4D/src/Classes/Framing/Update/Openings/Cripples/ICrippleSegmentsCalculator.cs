/*
 * Lays out the cripple segments that placement data asks for.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples
{
    public interface ICrippleSegmentsCalculator
    {
        List<VerticalFrameSegment> Calculate(CripplePlacementData placementData);
    }
}
