/*
 * Collects the hubs of a truss and groups the truss members joined at each one into ZaltezaHub
 * objects. Candidate hubs come from the truss bounding box, either as Hub elements or as
 * analytical-node reference points that lead to a hub. A hub's connector references give the ids
 * of the connected elements, and the hub is kept only when all of them are truss members.
 * AddMissingBeamsToApropriateHubs then attaches every member with volume whose location curve
 * passes through a hub point. Exceptions are swallowed throughout, so callers get empty or partial
 * lists, or null, instead of errors.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using LanmeNo.ElementUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils.StorageClasses;

namespace LanmeNo.ElementUtils
{
    public static class AnalyticalModelUtilities
    {
        #region Analytical/Physocal Elements 
        /// <summary>
        /// Get the analytical element (Structural frame or slab,..)
        /// </summary>
        /// <param name="e">Element instance, e.g. beam</param>
        /// <returns>Analytical element</returns>
        public static AnalyticalElement GetAnalyticalElement(Element e)
        {
            // Stays null when the associated element is not an AnalyticalElement, since the cast
            // uses "as", or when any call below throws, for example when e is null.
            AnalyticalElement ae = null;
            try
            {
                AnalyticalToPhysicalAssociationManager mgr =
                    AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(e.Document);

                ae = e.Document.GetElement(mgr.GetAssociatedElementId(e.Id)) as AnalyticalElement;
            }
            catch (Exception)
            {

            }
            return ae;
        }
        
        #endregion

        #region Hub Methods
        /// <summary>
        /// The collector comes from a helper that filters by the element's bounding box. The result
        /// is assigned only after ToList succeeds, so a failure anywhere returns an empty list,
        /// never a partial one.
        /// </summary>
        public static List<Hub> GetHubsFromBoundingBox(Element element)
        {
            List<Hub> hubs = new List<Hub> ();

            try
            {   
                // Elements are of class Hub and are intersected with the element bounding box
                FilteredElementCollector filter = FilteredElementCollectorUtils.GetFilteredElementCollectorByBoundingBoxXYZ(element, false);
                filter.OfClass(typeof(Hub));
                hubs = filter.ToElements().Cast<Hub>().ToList();
            }
            catch { }
            return hubs;
        }
        public static List<ReferencePoint> GetNodesFromBoundingBox(Element element)
        {
            List<ReferencePoint> hubs = new List<ReferencePoint>();

            try
            {
                // create the bounding box and expand it slightly for the filter
                BoundingBoxXYZ bb = element.get_BoundingBox(null);
                BoundingBoxUtils.Expand3(bb, 1);
                Outline outline = BoundingBoxUtils.GetOutline(bb);
                // Returns null here, not an empty list, while any exception, such as from an
                // element with no bounding box, returns an empty list. Callers must handle both
                // cases.
                if (outline == null) return null;
                BoundingBoxIntersectsFilter bbfilter = new BoundingBoxIntersectsFilter(outline);

                // create element collector
                FilteredElementCollector collector = new FilteredElementCollector(element.Document);
                // The three filters combine, so a result must intersect the expanded box, be in
                // the analytical nodes category and be a ReferencePoint.
                collector.WherePasses(bbfilter)
                    .OfCategory(BuiltInCategory.OST_AnalyticalNodes)
                    .OfClass(typeof(ReferencePoint));
                hubs= collector.Cast<ReferencePoint>().ToList();

            }
            catch { }
            return hubs;
        }
        public static List<Element> GetElementsInHub(Hub hub)
        {
            List<Element> elements = new List<Element>();

            try
            {
                if (hub != null)
                {
                    ConnectorManager cm = hub.GetHubConnectorManager();

                    if (cm != null)
                    {
                        // Each hub connector's AllRefs holds the connectors joined to it, and
                        // their Owner is the connected element. An element joined through two
                        // connectors is added twice, because nothing removes duplicates.
                        foreach (Connector c in cm.Connectors)
                        {
                            foreach (Connector c2 in c.AllRefs)
                            {
                                // The inner try skips only the reference that fails, and the rest
                                // of the hub is still read.
                                try
                                {
                                    Element e = CollectorUtils.GetElement(hub.Document, c2.Owner.Id);
                                    if (e != null) elements.Add(e);

                                }
                                catch { }
                            }
                        }
                    }
                }
            }
            catch { }
            return elements;
        }
        public static List<ElementId> GetElementIdsInHub(Hub hub)
        {
            List<ElementId> elements = new List<ElementId>();

            try
            {
                if (hub != null)
                {
                    ConnectorManager cm = hub.GetHubConnectorManager();

                    if (cm != null)
                    {
                        foreach (Connector c in cm.Connectors)
                        {
                            foreach (Connector c2 in c.AllRefs)
                            {
                                try
                                {
                                    // Uses the same traversal as GetElementIdsInHub's sibling
                                    // above, but returns the owner ids directly with no document
                                    // lookup.
                                    ElementId e = c2.Owner.Id;
                                    if (e!= null) elements.Add(e);

                                }
                                catch { }
                            }
                        }
                    }
                }
            }
            catch { }
            return elements;
        }
        public static List<ZaltezaHub> GetHubs(Truss truss)
        {
            List<ZaltezaHub> hubs = new List<ZaltezaHub> ();
            try
            {
                List <Hub> hubsInTrussBB= GetHubsFromBoundingBox(truss);

                foreach (Hub hub in hubsInTrussBB)
                {
                    List<ElementId> eids = GetElementIdsInHub(hub);
                    // Hubs with no connected elements are skipped, so an isolated hub never
                    // becomes a ZaltezaHub.
                    if (eids != null && eids.Count > 0)
                    {
                        // For example, a hub that joins a top chord to a column outside the truss
                        // is rejected, even if the chord is a member.
                        if (eids.All(x => truss.Members.Contains(x)))// hub is part of the truss only if all of the connected elements are truss members
                        {
                            List<Element> elementsInHub = new List<Element>();
                            eids.ForEach(x => elementsInHub.Add(CollectorUtils.GetElement(truss.Document, x)));
                            // Drops connected elements whose volume equals zero within the
                            // DoubleUtilities tolerance. If the volume call throws, the outer
                            // catch ends the loop and returns only the hubs gathered so far.
                            elementsInHub.RemoveAll(x => DoubleUtilities.IsDoublesEqual(0, (double)VolumeUtils.GetElementVolume(x)));
                            ZaltezaHub zaltezaHub = new ZaltezaHub(hub, elementsInHub);
                            hubs.Add(zaltezaHub);
                        }
                    }
                }
            }
            catch { }
            return hubs;
        }
        /// <summary>
        /// Unlike GetHubs, this starts from analytical node reference points and resolves each
        /// one's hub through GetHubId. It keeps zero-volume elements and records the reference
        /// point on the result. A null return from GetNodesFromBoundingBox makes the foreach throw,
        /// so the method returns an empty list.
        /// </summary>
        public static List<ZaltezaHub> GetReferencePointNodes(Truss truss)
        {
            List<ZaltezaHub> hubs = new List<ZaltezaHub>();

            try
            {
                List<ReferencePoint> rpsInTrussBB = GetNodesFromBoundingBox(truss);

                foreach (ReferencePoint rp in rpsInTrussBB)
                {
                    if (rp!=null)
                    {
                        Hub hub = CollectorUtils.GetElement(truss.Document, rp.GetHubId()) as Hub;
                        if (hub != null)
                        {
                            List<ElementId> eids = GetElementIdsInHub(hub);
                            if (eids != null && eids.Count > 0)
                            {
                               if (eids.All(x => truss.Members.Contains(x)))// hub is part of the truss only if all of the connected elements are truss members
                               {
                                   List<Element> elementsInHub = new List<Element>();
                                   eids.ForEach(x => elementsInHub.Add(CollectorUtils.GetElement(truss.Document, x)));
                                   ZaltezaHub zaltezaHub = new ZaltezaHub(hub, elementsInHub);
                                   zaltezaHub.NodeReferencePoint = rp;
                                   hubs.Add(zaltezaHub);
                               }
                            }
                        }
                    }
                }
            }
            catch { }
            return hubs;
        }

        /// <summary>
        /// The dictionary is created when null and filled with each member's location curve. It
        /// must not already contain any of the given members, because Add throws on a duplicate
        /// key. The outer catch would then end the method before any hub is updated.
        /// </summary>
        public static void AddMissingBeamsToApropriateHubs(ref List<ZaltezaHub> hubs, List<FamilyInstance> allTrussMembers, ref Dictionary<FamilyInstance, Curve> memebersLocationCurves)
        {
            try
            {
                if (memebersLocationCurves == null)
                    memebersLocationCurves = new Dictionary<FamilyInstance, Curve>();

                // Pre-calculate location curves for all members
                foreach (FamilyInstance member in allTrussMembers)
                {
                    if (member != null)
                    {
                        Curve curve = LocationUtils.GetLocationCurveCurve(member);
                        // Members without a location curve are left out of the dictionary and so
                        // can never be attached to a hub.
                        if (curve != null)
                        {
                            memebersLocationCurves.Add(member, curve);
                        }
                    }
                }

                // Associate members to hubs if they're close enough
                foreach (ZaltezaHub agahub in hubs)
                {
                    // Hubs without a point cannot be tested against curves and are left unchanged.
                    if (agahub.Point != null)
                    {
                        // Iterates every entry in the dictionary, including curves the caller put
                        // in before this call, not only those for allTrussMembers.
                        foreach (var kvp in memebersLocationCurves)
                        {
                            // A per-member try, so one member whose volume or distance test fails
                            // does not stop the others being checked against this hub.
                            try
                            {
                                var member = kvp.Key;
                                var curve = kvp.Value;

                                // Skip members without volume
                                if (DoubleUtilities.IsDoublesEqual(0, VolumeUtils.GetElementVolume(member)))
                                    continue;

                                // Add the member when the hub point lies on its curve
                                if (CurveUtils.IsOnCurveByDistance(curve, agahub.Point))
                                    agahub.AddElement(member);
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }
        }
        #endregion
    }
}
