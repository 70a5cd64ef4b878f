/*
 * The additional details of one frame: the settings they were placed with and the UniqueIds of the
 * detail instances created (AdditionalDetailsCreator fills the list, FrameDeleter clears it).
 * Serialized with the frame.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public class AdditionalDetailsManager
    {
        public AdditionalDetailsManager()
        {
        }

        public AdditionalDetailsManager(AdditionalDetailsSettings settings)
        {
            Settings = settings;
        }

        public AdditionalDetailsSettings Settings { get; set; }

        /// <summary>UniqueIds of the detail instances placed on the frame.</summary>
        public List<string> AdditionalDetails { get; set; } = new List<string>();

        /// <summary>The placed detail instances still in the document.</summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            var rtn = new List<FamilyInstance>();
            if (AdditionalDetails == null)
                return rtn;

            foreach (var uid in AdditionalDetails)
            {
                if (CollectorUtils.GetElement(doc, uid) is FamilyInstance detail)
                    rtn.Add(detail);
            }

            return rtn;
        }
    }
}
