/*
 * Groups an integer index with a hip/valley config and a mark configuration as independent
 * settable properties; the two references stay null and the index stays zero until assigned.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley;
using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection
{
    public class RafterInsertionConfig
    {
        public int Index { get; set; }
        public HipValleyConfigVm Config { get; set; }
        public LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark.HipValleyMarkConfiguration MarkConfig { get; set; }
    }





}
