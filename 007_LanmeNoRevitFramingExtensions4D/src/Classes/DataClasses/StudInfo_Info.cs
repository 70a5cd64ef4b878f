/*
 * The generated studs found in a document for one frame, grouped under the frame's id.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

public class StudInfo_Info
{
    public string FrameGUID { get; set; }

    public List<Element> Studs { get; set; } = new List<Element>();
}
