/*
 * Sorts framing elements by the usage text BeamCreator reports, with one predicate for stud-like
 * members and one for plate-like members.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes.ByUsage
{
    public static class FilterByUsage
    {
        public static bool OnlyStud(Element element)
        {
            var usage = BeamCreator.GetBeamUsage(element);
            return usage == "Stud" || usage == "Help" || usage == "Trimmer" || usage == "Joist" || usage == "Stud-Joist" || usage == "Post";
        }

        /// <summary>
        /// Matching is exact and case-sensitive. Help, Trimmer and Joist appear in both lists, so
        /// such an element passes both OnlyStud and OnlyPlate.
        /// </summary>
        public static bool OnlyPlate(Element element)
        {
            var usage = BeamCreator.GetBeamUsage(element);
            return usage == "Plate" || usage == "Help" || usage == "Trimmer" || usage == "Joist" || usage == "Plate-Rim Joist" || usage == "Board" || usage == "Rim-Bridging Joist" || usage == "Girder" || usage == "Brace" || usage == "Bridging Joist" || usage == "Purlin";
        }
    }
}
