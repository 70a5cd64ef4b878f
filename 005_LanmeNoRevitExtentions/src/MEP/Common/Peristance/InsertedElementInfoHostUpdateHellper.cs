/*
 * Holds one host and splits its hangers into groups by rule instance GUID; the outer helper
 * creates it with Host set and then passes each hanger on to the matching group.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.MEP.Common.Peristance
{
    public class InsertedElementInfoHostUpdateHellper
    {

        public InsertedElementInfoHostUpdateHellper()
        {
            this.UniqueRules = new List<InsertedElementInfoUpdateRuleHellper>();
        }

        /// <summary>
        /// Gets or sets the unique rules.
        /// </summary>
        /// <value>
        /// The unique rules.
        /// </value>
        public List<InsertedElementInfoUpdateRuleHellper> UniqueRules { get; set; }

        /// <summary>
        /// Gets or sets the host.
        /// </summary>
        /// <value>
        /// The host.
        /// </value>
        public Element Host { get; set; }

        /// <summary>
        /// Adds the specified hanger.
        /// </summary>
        /// <param name="hanger">The hanger.</param>
        /// <param name="ie">The ie.</param>
        internal void Add(FamilyInstance hanger, InsertedElementInfo ie)
        {
            // Errors from finding or filling a group are swallowed, so the hanger is then missing
            // from every group.
            try
            {
                this.FindOrCreateNew(ie).Add(hanger, ie);
            }
            catch { }
        }

        /// <summary>
        /// A new group starts with GUID "-1" and takes the hanger's GUID in its own Add. For
        /// example, the first hanger with GUID "A" creates a group that becomes "A", and the next
        /// "A" hanger joins it; a null GUID likewise forms its own group after its first hanger.
        /// </summary>
        private InsertedElementInfoUpdateRuleHellper FindOrCreateNew(InsertedElementInfo ie)
        {
            InsertedElementInfoUpdateRuleHellper ie_uh = this.UniqueRules.Find((x)=> { return x.RuleInstanceGUID == ie.RuleInsatnceGUID; });
            if (ie_uh == null)
            {
                ie_uh = new InsertedElementInfoUpdateRuleHellper();                
                this.UniqueRules.Add(ie_uh);
            }
            return ie_uh;
        }
    }
}
