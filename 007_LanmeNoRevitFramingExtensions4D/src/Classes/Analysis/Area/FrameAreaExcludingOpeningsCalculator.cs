/*
 * Area of a frame without its openings: the outer profile area minus the summed opening areas,
 * clamped at zero.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Services.AssemblyDimensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public class FrameAreaExcludingOpeningsCalculator : ICalculator
    {
        private readonly FramingHost _frameHost;
        private readonly TotalFrame _frame;

        public FrameAreaExcludingOpeningsCalculator(FramingHost frameHost, TotalFrame frame)
        {
            _frameHost = frameHost;
            _frame = frame;
        }

        public double Calculate()
        {
            var frameArea = new FrameAreaIncludingOpeningsCalculator(_frameHost, _frame).Calculate();
            var openingsArea = new FrameOpeningsAreaCalculator(_frameHost, _frame).Calculate();
            var frameAreaExcludingOpenings = frameArea - openingsArea;
            // Clamp example: openings totalling 12 against a frame area of 10 give 0 instead of
            // -2.
            if (frameAreaExcludingOpenings < 0)
                frameAreaExcludingOpenings = 0;
            return frameAreaExcludingOpenings;
        }
    }
}
