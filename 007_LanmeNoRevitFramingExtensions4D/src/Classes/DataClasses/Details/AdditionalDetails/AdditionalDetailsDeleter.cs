/*
 * Deletes face-hosted family instances linked to a given framing element within a single Revit
 * transaction. If the element is itself face-hosted, it takes the element's host and deletes the
 * face-hosted instances on that host that share the element's family type. Otherwise it deletes
 * the face-hosted instances hosted on the element. The active view is refreshed, then the finally
 * block commits, unless an error has already rolled the transaction back.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;
using static LanmeNo.ElementUtils.DocumentRefreshUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public static class AdditionalDetailsDeleter
    {

        public static void DeleteOnVertical(UIDocument uiDoc, FamilyInstance element)
        {
            Transaction t = new Transaction(uiDoc.Document, "Delete");
            try
            {
                t.Start();
                if (HostUtils.GetFamilyHostingBehavior(element.Symbol) == FamilyHostingBehavior.Face)
                {
                    FamilyInstance host = HostUtils.GetHost(element) as FamilyInstance;
                    // A host that is not a family instance gives null here, so nothing is deleted,
                    // yet the transaction still commits.
                    if (host != null)
                    {

                        // Matching on the symbol Id leaves face-hosted instances of other types on
                        // the same host untouched.
                        List<FamilyInstance> sameFam = HostUtils.GetHostedElements(host, x => x.GetHostElement(), false)
                        .FindAll(x => x is FamilyInstance).Cast<FamilyInstance>()
                        .ToList()
                        .FindAll(x => HostUtils.GetFamilyHostingBehavior(x.Symbol) == FamilyHostingBehavior.Face)
                        .ToList()
                        .FindAll(x => x.Symbol.Id == element.Symbol.Id)
                        .ToList();

                        DocumentUtils.DeleteElements(sameFam.Cast<Element>().ToList(), uiDoc.Document);
                    }
                }
                else
                {
                    List<FamilyInstance> sameFam = HostUtils.GetHostedElements(element, x => x.GetHostElement(), false)
                        .FindAll(x => x is FamilyInstance).Cast<FamilyInstance>()
                        .ToList()
                        .FindAll(x => HostUtils.GetFamilyHostingBehavior(x.Symbol) == FamilyHostingBehavior.Face)
                        .ToList();
                    
                    DocumentUtils.DeleteElements(sameFam.Cast<Element>().ToList(), uiDoc.Document);
                }

                RefreshActiveView(uiDoc);
            }
            catch
            {
                // Rolling back before rethrowing means the finally block sees no started
                // transaction and skips the commit.
                if (t.GetStatus() == TransactionStatus.Started) t.RollBack();
                throw;
            }
            finally
            {
                // Only the success path reaches commit with a started transaction, and any commit
                // exception is silently swallowed.
                try { if (t.GetStatus() == TransactionStatus.Started) t.Commit(); } catch { }
            }
         
        }
    }
}
