/*
 * A segment of a frame's bottom profile: the line the bottom plates (and pads) of the frame are
 * built on.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(BottomLeftProfileSegment))]
    [System.Xml.Serialization.XmlInclude(typeof(BottomRightProfileSegment))]
    public class BottomProfileSegment : ProfileSegment
    {
        public BottomProfileSegment()
        {
        }

        public BottomProfileSegment(Curve curve, int number, FrameSide side = FrameSide.Undefined) : base(curve, number, side)
        {
        }
    }
}
