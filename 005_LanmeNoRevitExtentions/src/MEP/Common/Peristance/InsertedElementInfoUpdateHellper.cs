/*
 * Collects hangers into a two-level grouping, first by host (matched by UniqueId) and then by rule
 * instance GUID, so that all hangers one rule placed on one host can be handled together. Update
 * then deletes every collected hanger.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.MEP.Common.Peristance
{
    public class InsertedElementInfoUpdateHellper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InsertedElementInfoUpdateHellper"/> class.
        /// </summary>
        public InsertedElementInfoUpdateHellper()
        {
            this.HostRules = new List<InsertedElementInfoHostUpdateHellper>();
        }

        /// <summary>
        /// Gets or sets the host rules.
        /// </summary>
        /// <value>
        /// The host rules.
        /// </value>
        public List<InsertedElementInfoHostUpdateHellper> HostRules { get; set;}

        /// <summary>
        /// Adds the specified hanger.
        /// </summary>
        /// <param name="hanger">The hanger.</param>
        /// <param name="ie">The ie.</param>
        public void Add(FamilyInstance hanger, InsertedElementInfo ie)
        {
            // Hangers whose host cannot be resolved are skipped, and errors are swallowed, so a
            // failed Add simply leaves the hanger out of the groups.
            try
            {
                var host = LanmeNo.ElementUtils.HostUtils.GetHost(hanger);

                if (host != null)
                {
                    FindOrCreateNew(host).Add(hanger, ie);
                }

            }
            catch { }
        }

        /// <summary>
        /// Finds the entry for the given host in this collection or adds a new one.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <returns></returns>
        private InsertedElementInfoHostUpdateHellper FindOrCreateNew(Element host)
        {
            // Matching is by UniqueId, so different Element objects for the same host share one
            // entry; entries whose Host is null never match.
            InsertedElementInfoHostUpdateHellper uhost = this.HostRules.Find((x) => { return x.Host != null && x.Host.UniqueId == host.UniqueId; });
            if (uhost == null)
            {
                uhost = new InsertedElementInfoHostUpdateHellper();
                uhost.Host = host;
                this.HostRules.Add(uhost);
            }
            return uhost;
        }

        /// <summary>
        /// Deletes every hanger of every rule group from the document; the host and rule groups
        /// themselves stay in HostRules.
        /// </summary>
        public void Update(Document doc)
        {
            try
            {
                foreach (var rh in this.HostRules)
                {
                    foreach (var ur in rh.UniqueRules)
                    {
                        ur.DeleteHangers(doc);
                    }
                }
            }
            catch { }
        }
    }
}
