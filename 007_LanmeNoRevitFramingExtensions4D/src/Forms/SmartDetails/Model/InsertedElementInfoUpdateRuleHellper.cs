/*
 * One group of placed details on a single host that share a rule instance GUID. The host helper
 * fills it through Add; DeleteHangers removes the whole group from the document.
 */
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class InsertedElementInfoUpdateRuleHellper
    {
        /// <summary>"-1" only marks a group not yet filled; the first Add replaces it.</summary>
        public string RuleInstanceGUID { get; set; } = "-1";

        public List<FamilyInstance> Hangers { get; set; } = new List<FamilyInstance>();

        public void Add(FamilyInstance hanger, IEInfo ie)
        {
            Hangers.Add(hanger);
            RuleInstanceGUID = ie.RuleInsatnceGUID;
        }

        public void DeleteHangers(Document doc)
        {
            try
            {
                // The list is not cleared, so it still names the deleted elements afterwards.
                Hangers.DeleteElements(doc);
            }
            catch { }
        }
    }
}
