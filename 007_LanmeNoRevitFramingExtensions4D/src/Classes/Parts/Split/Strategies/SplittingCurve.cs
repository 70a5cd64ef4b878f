/*
 * A curve a part (sheathing) is split along, with the tag saying where it comes from ("Header",
 * "Sill", "HoriznotalSplit", "SplitOnOpeningSide", ...), whether it comes from an inner profile of
 * the part, and the element it was taken from, where there is one.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    public class SplittingCurve
    {
        public SplittingCurve(Curve splitCurve, string tag = "", bool isInnerSplittingCurve = false, bool isSpecialStartEnd = false, Element splittingElement = null)
        {
            SplitCurve = splitCurve;
            Tag = tag;
            IsInnerSplittingCurve = isInnerSplittingCurve;
            IsSpecialStartEnd = isSpecialStartEnd;
            SplittingElement = splittingElement;
        }

        public Curve SplitCurve { get; set; }

        public string Tag { get; set; }

        public bool IsInnerSplittingCurve { get; set; }

        public bool IsSpecialStartEnd { get; set; }

        public Element SplittingElement { get; set; }

        /// <summary>A copy that can take another curve; the curve itself is shared until it is replaced.</summary>
        public SplittingCurve CloneSplittingCurve() => (SplittingCurve)MemberwiseClone();
    }
}
