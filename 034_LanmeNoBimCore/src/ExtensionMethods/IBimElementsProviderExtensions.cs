/*
 * Helps with element providers and wrapped elements: it totals what providers yield, checks that a
 * wrapper still holds a usable element, wraps a Revit element with its document, and turns
 * wrappers into selection references.
 */
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimCore.Services.ElementProviders;
using LanmeNo.ElementExtentions;
using LanmeNo.LoggingUtility;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.BimCore.ExtensionMethods
{
    public static class IBimElementsProviderExtensions
    {
        public static int CountElements(this IEnumerable<IIBimElementsProvider> providers)
        {
            int count = 0;
            // Every provider is fully enumerated; a null provider adds zero.
            foreach (var provider in providers) { count += provider.CountElements(); }
            return count;
        }

        public static int CountElements(this IIBimElementsProvider provider)
        {
            // Provide runs again on every count. A null provider or a null result gives 0.
            return provider?.Provide()?.Count() ?? 0;
        }

        public static bool HasElement(this IBimElement item)
        {
            try
            {
                // An id of -1, Revit's invalid element id, also counts as having no element.
                return item != null && item.E != null && item.E.Id.IntOrLong() != -1;
            }
            catch (Exception) 
            { 
                // If reading the element throws, the wrapped element is cleared, so later checks
                // fail at the null test without touching the element.
                item?.SetElement(null);
            }
            // Invalid bim element
            return false;
        }

        public static IBimElement ToIBimElement(this Element e, Instance dcocInstance = null)
        {
            // The element's own document is paired with the optional instance, which stands for
            // the link instance when the element comes from a linked model.
            return ElementAndDocInstance.Create(e, new DocumentInfo(e.Document, dcocInstance));
        }

        public static List<Reference> CollectReferencesForCurrentDocument(this List<IBimElement> elements)
        {
            var references = new List<Reference>();

            try
            {
                foreach (var element in elements)
                {
                    var reference = new Reference(element.E);
                    // An element from a linked document needs a link reference built through its
                    // link instance, otherwise a selection in the host document could not point at
                    // it.
                    if (element.DocInfo.LinkDocInst is RevitLinkInstance rli) { reference = reference.CreateLinkReference(rli); }

                    references.Add(reference);
                }
            }
            catch (Exception e)
            {
                // A failure ends the loop and is logged, and the references gathered so far are
                // still returned.
                Logger.WriteLine("Unexpected error collecting Reference's for selection", e);
            }

            return references;
        }
    }
}
