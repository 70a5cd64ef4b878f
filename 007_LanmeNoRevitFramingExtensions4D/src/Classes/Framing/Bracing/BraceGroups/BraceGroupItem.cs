/*
 * One member of a brace group: a diagonal, or a horizontal between the boundary studs.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    public class BraceGroupItem : DiagonalFrameSegment
    {
        public BraceGroupItem() : base()
        {
        }

        public BraceGroupItem(Curve curve, int number, FrameSide side, BraceAddPossiton addToSide, bool buildInPlace)
            : base(curve, number, side, addToSide, buildInPlace, null)
        {
        }

        public bool IsHorizontal { get; set; }
    }
}
