/*
 * Holds one host and splits its placed details into groups by rule instance GUID (IEInfo); the
 * outer helper creates it with Host set and then passes each detail on to the matching group.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class InsertedElementInfoHostUpdateHellper
    {
        public List<InsertedElementInfoUpdateRuleHellper> UniqueRules { get; set; } = new List<InsertedElementInfoUpdateRuleHellper>();

        public Element Host { get; set; }

        public void Add(FamilyInstance hanger, IEInfo ie)
        {
            // Errors from finding or filling a group are swallowed, so the detail is then missing
            // from every group.
            try
            {
                InsertedElementInfoUpdateRuleHellper rule = UniqueRules.Find(x => x.RuleInstanceGUID == ie.RuleInsatnceGUID);
                if (rule == null)
                {
                    rule = new InsertedElementInfoUpdateRuleHellper();
                    UniqueRules.Add(rule);
                }
                rule.Add(hanger, ie);
            }
            catch { }
        }
    }
}
