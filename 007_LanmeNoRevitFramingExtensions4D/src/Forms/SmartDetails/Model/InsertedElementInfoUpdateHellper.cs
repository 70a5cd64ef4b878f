/*
 * Groups hangers by their host element so that per-host rules can be processed together. Add looks
 * up each hanger's host and files the hanger with the matching group, creating the group on first
 * use. Update then goes through every group's UniqueRules and deletes hangers in the given
 * document, discarding any exception.
 */
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using LanmeNo.Revit.Extentions.MEP.Common.Peristance;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class InsertedElementInfoUpdateHellper
    {
        public List<InsertedElementInfoHostUpdateHellper> HostRules { get; set; }

        public InsertedElementInfoUpdateHellper()
        {
            HostRules = new List<InsertedElementInfoHostUpdateHellper>();
        }

        public void Add(FamilyInstance hanger, IEInfo ie)
        {
            try
            {
                // Hangers with no host, or whose host lookup throws, are left out silently.
                Element host = HostUtils.GetHost(hanger);
                if (host != null)
                    FindOrCreateNew(host).Add(hanger, ie);
            }
            catch (Exception) { }

        }

        private InsertedElementInfoHostUpdateHellper FindOrCreateNew(Element host)
        {
            // Groups are matched by UniqueId, so two Element objects for the same host share one
            // group.
            InsertedElementInfoHostUpdateHellper? rule = HostRules.Find(x => x.Host != null && x.Host.UniqueId == host.UniqueId);
            if (rule == null)
            {
                rule = new InsertedElementInfoHostUpdateHellper();
                rule.Host = host;
                HostRules.Add(rule);
            }
            return rule;
        }

        public void Update(Document doc)
        {
            foreach (InsertedElementInfoHostUpdateHellper? host in HostRules)
                foreach (InsertedElementInfoUpdateRuleHellper? rule in host.UniqueRules)
                {
                    try
                    {
                        rule.DeleteHangers(doc);
                    }
                    catch { }
                }
        }
    }
}
