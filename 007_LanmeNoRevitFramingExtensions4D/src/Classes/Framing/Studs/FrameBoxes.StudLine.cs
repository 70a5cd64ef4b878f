/*
 * The solid boxes of the frame's middle stud members, which stud lines are cut against
 * (StudLinesFactory.FrameStudsCreationBoxes fills them).
 */
using System.Collections.Generic;
using LanmeNo.Revit.Extentions.Calculate.Intersections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public partial class FrameBoxes
    {
        public List<OrientedXYZBox> StudMiddleBoxes { get; set; } = new List<OrientedXYZBox>();
    }
}
