/*
 * The details one rule of a configuration placed on a host: the rule, the id of that placement
 * (the RuleInsatnceGUID each detail's IEInfo carries) and the UniqueIds of the placed details.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class InsertedRulesList
    {
        public SDRule Rule { get; set; }

        public string RuleInsatnceGUID { get; set; }

        public List<string> InsertedElementGUIDS { get; set; } = new List<string>();

        /// <summary>
        /// The placed details still found in the document.
        /// </summary>
        public List<Element> GetInsertedDetails(Document doc)
        {
            return InsertedElementGUIDS
                .Select(uid => CollectorUtils.GetElement(doc, uid))
                .Where(e => e != null)
                .ToList();
        }
    }
}
