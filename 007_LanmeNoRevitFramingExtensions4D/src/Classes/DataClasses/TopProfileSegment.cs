/*
 * A segment of a frame's top profile: the line the top plates (and covers) of the frame are built
 * on.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(Plate.Segments.LeftTopProfileSegment))]
    [System.Xml.Serialization.XmlInclude(typeof(Plate.Segments.RightTopProfileSegment))]
    public class TopProfileSegment : ProfileSegment
    {
        public TopProfileSegment()
        {
        }

        public TopProfileSegment(Curve curve, int number, FrameSide side) : base(curve, number, side)
        {
        }
    }
}
