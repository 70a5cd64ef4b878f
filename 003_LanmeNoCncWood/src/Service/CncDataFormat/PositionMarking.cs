/*
 * Pairs a marking description with the member it marks; MemberM.StudMarkings holds lists of these
 * pairs.
 */
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.CncWood.Service.CncDataFormat
{
    public class PositionMarking
    {
        public MarkingInfo Marking { get; set; }
        public MemberM MarkedMember { get; set; }
    }
}
