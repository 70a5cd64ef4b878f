/*
 * Area enclosed by the frame's outer profile from FrameOuterProfileWithoutOpenings, measured by
 * PolygonAreaCalculator; no opening area is subtracted here.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Services.AssemblyDimensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public class FrameAreaIncludingOpeningsCalculator : ICalculator
    {
        private readonly FramingHost _frameHost;
        private readonly TotalFrame _frame;

        public FrameAreaIncludingOpeningsCalculator(FramingHost frameHost, TotalFrame frame)
        {
            _frameHost = frameHost;
            _frame = frame;
        }

        public double Calculate()
        {
            var outerFrameProfileWithoutOpenings = new FrameOuterProfileWithoutOpenings(_frameHost, _frame)
                .GetProfile();

            var calculator = new PolygonAreaCalculator(outerFrameProfileWithoutOpenings);
            return calculator.Calculate();
        }
    }
}
