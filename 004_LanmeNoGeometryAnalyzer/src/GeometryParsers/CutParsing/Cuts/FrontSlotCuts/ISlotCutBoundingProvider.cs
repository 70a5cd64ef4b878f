/*
 * Works out the planes and outlines that bound a slot cut on a beam.
 */
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.FrontSlotCuts
{
    public interface ISlotCutBoundingProvider : IValueProvider<SlotBoundingProviderArgs, SlotCutBoundingInfo>
    {
    }
}
