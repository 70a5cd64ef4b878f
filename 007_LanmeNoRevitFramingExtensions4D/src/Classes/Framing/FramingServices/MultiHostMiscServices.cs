/*
 * Shared pieces of the multi-host services. Here: the captions the command gives the dialog that
 * modifies an additional member, one for each kind of member (horizontal element, additional stud,
 * additional support stud). Written from its callers (MultiHostBracingService, AdditionalHorizontalElementModify).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public static class MultiHostMiscServices
    {
        public class ModifyAdditionalCaptions
        {
            public string ModifyAdditionalHorizontal { get; set; }

            public string ModifyAdditionalStud { get; set; }

            public string ModifyAdditionalSupportStud { get; set; }
        }
    }
}
