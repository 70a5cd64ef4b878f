/*
 * Works out the stud segments of a frame, as a group on its left side and one on its right.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator
{
    public interface IStudsCalculator
    {
        void GetLeftRightStudGroups(out VerticalFrameSegmentGroup leftVerticalSegmentGroup, out VerticalFrameSegmentGroup rightVerticalSegmentGroup);
    }
}
