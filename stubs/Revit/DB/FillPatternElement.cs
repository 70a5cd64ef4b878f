// Stands in for Revit's Autodesk.Revit.DB.FillPatternElement: a named fill pattern.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FillPatternElement : Element
    {
        public FillPatternTarget Target { get; set; } = FillPatternTarget.Drafting;

        public static FillPatternElement GetFillPatternElementByName(Document document, FillPatternTarget target, string name) =>
            document.Elements.OfType<FillPatternElement>().FirstOrDefault(f => f.Target == target && f.Name == name);

        /// <summary>Stand-in only: the pattern returned by GetFillPattern.</summary>
        public FillPattern FillPattern { get; set; } = new FillPattern();

        public FillPattern GetFillPattern() => FillPattern;
    }
}
