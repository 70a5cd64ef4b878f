/*
 * The pass-through answers of a trimmer manager as distance and flange (the size of the trimmer
 * that stops the header or sill). They stand apart from the manager's own overloads, which give
 * the stopping trimmer beam, so that a caller declaring its out variables with var gets the beam.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer
{
    public static class SingleTrimmerStudManagerExtensions
    {
        public static bool GetPassThroughDistanceTop(this SingleTrimmerStudManager manager, Document doc, out double distance, out double flange,
            StudType headerStudType, FrameSide side)
        {
            distance = 0;
            flange = 0;
            return manager.Analyzer == null || manager.Analyzer.GetPassThroughDistanceTop(doc, out distance, out flange, headerStudType, side);
        }

        public static bool GetPassThroughDistanceBottom(this SingleTrimmerStudManager manager, Document doc, out double distance, out double flange,
            FrameSide side)
        {
            distance = 0;
            flange = 0;
            return manager.Analyzer == null || manager.Analyzer.GetPassThroughDistanceBottom(doc, out distance, out flange, side);
        }
    }
}
