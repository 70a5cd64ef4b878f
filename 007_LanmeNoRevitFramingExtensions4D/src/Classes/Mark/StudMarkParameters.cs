/*
 * The mark data of one kind of framing member (a stud type): its member name, description, type
 * and mark, the framing and layer it belongs to, its CNC configuration and the further parameters
 * written to the marked element by name.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark
{
    public class StudMarkParameters
    {
        public StudType StudsType { get; set; }

        public string FramingMember { get; set; }

        public string FramingMemberDescription { get; set; }

        public string FramingMemberType { get; set; }

        public string FramingMemberMark { get; set; }

        public string Framing { get; set; }

        public string FramingLayer { get; set; }

        public string FrameHostLinkFramingType { get; set; }

        public string CncConfiguration { get; set; }

        public ConfigurationType ConfigurationType { get; set; }

        public Dictionary<string, string> AdditionalData { get; set; }
    }
}
