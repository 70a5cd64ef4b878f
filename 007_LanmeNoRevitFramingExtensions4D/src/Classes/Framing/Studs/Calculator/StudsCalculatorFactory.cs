/*
 * Picks the stud calculator for a frame by its stud spacing type: the centred kinds have their own
 * calculators, every other kind steps by spacing. Written from its caller (OpeningUpdater).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Center;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator
{
    public static class StudsCalculatorFactory
    {
        public static IStudsCalculator Create(WallFramingManager frameManager)
        {
            switch (frameManager.Frame.CommonWallFrameInfo.StudSpacingType)
            {
                case SpacingType.ElementInCenter:
                    return new StudInCenterCalculator(frameManager);
                case SpacingType.SpacingInCenter:
                    return new SpacingInCenterCalculator(frameManager);
                case SpacingType.FirstCentered:
                    return new FirstCenteredCalculator(frameManager);
                case SpacingType.LastCentered:
                    return new LastCenteredCalculator(frameManager);
                default:
                    return new BySpacingStudCalculator(frameManager);
            }
        }
    }
}
