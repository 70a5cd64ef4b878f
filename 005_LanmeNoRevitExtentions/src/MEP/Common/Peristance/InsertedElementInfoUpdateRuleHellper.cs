/*
 * One group of hangers on a single host that share a rule instance GUID, with the rule, family
 * symbol and persisted record of each hanger. The host helper fills it through Add. DeleteHangers
 * removes the whole group from the document, and IsReinsertNeeded decides for the whole group from
 * the record of its first hanger.
 */
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.Extentions.MEP.Common.Peristance
{
    public class InsertedElementInfoUpdateRuleHellper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InsertedElementInfoUpdateRuleHellper"/> class.
        /// </summary>
        public InsertedElementInfoUpdateRuleHellper()
        {
            // "-1" only marks a group not yet filled; the first Add replaces it.
            this.RuleInstanceGUID = "-1";
            this.Hangers = new List<HangerAndPersistance>();
        }

        /// <summary>
        /// Gets or sets the rule instance unique identifier.
        /// </summary>
        /// <value>
        /// The rule instance unique identifier.
        /// </value>
        public string RuleInstanceGUID { get; set; }

        /// <summary>
        /// Gets or sets the rule.
        /// </summary>
        /// <value>
        /// The rule.
        /// </value>
        public LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.RulesConfigurationItem Rule { get; set; }

        /// <summary>
        /// Gets or sets the hangers.
        /// </summary>
        /// <value>
        /// The hangers.
        /// </value>
        public List<HangerAndPersistance> Hangers { get; set; }

        /// <summary>
        /// Gets or sets the hanger framily symbol.
        /// </summary>
        /// <value>
        /// The hanger framily symbol.
        /// </value>
        public FamilySymbol HangerFramilySymbol { get; set; }

        /// <summary>
        /// Adds the specified hanger.
        /// </summary>
        /// <param name="hanger">The hanger.</param>
        /// <param name="ie">The ie.</param>
        internal void Add(FamilyInstance hanger, InsertedElementInfo ie)
        {
            // Every Add overwrites GUID, symbol and rule with the latest hanger's values. The GUID
            // is the same for all members by construction, but the symbol and rule come from the
            // last hanger added.
            this.Hangers.Add(new HangerAndPersistance(hanger, ie));
            this.RuleInstanceGUID = ie.RuleInsatnceGUID;
            this.HangerFramilySymbol = hanger.Symbol;
            this.Rule = ie.Rule;
        }

        /// <summary>
        /// Deletes the hangers.
        /// </summary>
        /// <param name="doc">The document.</param>
        public void DeleteHangers(Document doc)
        {
            try
            {
                // Deletes the hangers in one call; the Hangers list is not cleared, so it still
                // names the deleted elements afterwards.
                this.Hangers.Select((x) => x.Hanger).ToList().DeleteElements(doc);
            }
            catch { }
        }

        public bool IsReinsertNeeded(Element host)
        {
            bool shapeChanged = false;
            return this.IsReinsertNeeded(host, out shapeChanged);
        }

        /// <summary>
        /// The first hanger's record stands for the whole group; an empty group makes First throw,
        /// which is caught and reported as false.
        /// </summary>
        public bool IsReinsertNeeded(Element host, out bool shapeChanged)
        {
            shapeChanged = false;
            try
            {
                var ie = this.Hangers.First().ExtendedData;

                if (ie != null)
                {
                    return ie.IsReinsertNeeded(host, out shapeChanged);
                }
            }
            catch { }

            return false;
        }
    }

    /// <summary>
    /// Pairs a hanger instance with the persisted record read for it, so the group can keep both
    /// without reading storage again.
    /// </summary>
    public class HangerAndPersistance
    {
        public FamilyInstance Hanger { get; set; }
        public InsertedElementInfo ExtendedData { get; set; }

        public HangerAndPersistance(FamilyInstance hanger, InsertedElementInfo extendedData)
        {
            this.Hanger = hanger;
            this.ExtendedData = extendedData;
        }
    }


}
