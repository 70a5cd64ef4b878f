/*
 * Pairs a framing beam with its stud type; both are set after construction.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External
{
    public class CopiedFramingBeam
    {
        /// <summary>
        /// Stays INVALID until a caller assigns a type.
        /// </summary>
        public StudType StudsType { get; set; } = StudType.INVALID;
        public CopiedFramingBeam() { }
        public FramingBeam FrameElement { get; set; }
    }
}
