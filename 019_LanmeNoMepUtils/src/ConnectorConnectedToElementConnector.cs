/*
 * Holds one link between a connector on a curve (Parent) and a connector on a side element
 * (Child), along with the side element and two points. The points are the connector's origin and
 * that origin's place on the parent's location curve. Reconnect takes a batch of these records and
 * a list of curve pieces. For each record, Find picks the piece whose location curve passes
 * through OriginOnParentLocation. A takeoff fitting is then made from the side element's connector
 * onto that piece. When the side element is a family instance, it is replaced by a takeoff fitting
 * and then deleted.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.MepUtils
{
    public class ConnectorConnectedToElementConnector
    {
        public Autodesk.Revit.DB.XYZ Origin { get; set; }
        /// <summary>
        /// The only point Find tests against the candidate curves, so it must be set before Find or
        /// Reconnect can match anything.
        /// </summary>
        public Autodesk.Revit.DB.XYZ OriginOnParentLocation { get; set; }
        public Autodesk.Revit.DB.Connector Parent { get; set; }
        public Autodesk.Revit.DB.Connector Child { get; set; }
        /// <summary>
        /// Decides the branch in Reconnect: a family instance is replaced by a takeoff and deleted,
        /// while an MEP curve gets a takeoff from Child directly.
        /// </summary>
        public Autodesk.Revit.DB.Element ChildElement { get; set; }
        /// <summary>Where the side element meets the curve: the connector's origin and its place on the parent's location.</summary>
        public List<XYZ> GetElementFacePoints() =>
            new[] { Origin, OriginOnParentLocation }.Where(point => point != null).ToList();

        /// <summary>
        /// Returns the result of ConnectorUtils.DisconnectFrom for the Parent/Child pair.
        /// </summary>
        public bool Disconect()
        {
            return ConnectorUtils.DisconnectFrom(this.Parent, this.Child);
        }

        /// <summary>
        /// Scans the curves in list order and returns the first whose location curve holds
        /// OriginOnParentLocation within a tolerance of 0.001. If more than one piece passes, the
        /// earliest in the list wins. A null or empty list, or no match, gives null.
        /// </summary>
        public Autodesk.Revit.DB.MEPCurve Find(System.Collections.Generic.List<Autodesk.Revit.DB.MEPCurve> mepCurves)
        {
            if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(mepCurves))
            {
                foreach (var mepCurve in mepCurves)
                {
                    if (LanmeNo.Geometry.CurveUtils.IsOnCurve(LanmeNo.Geometry.LocationUtils.GetLocationCurveCurve(mepCurve), this.OriginOnParentLocation, 0.001))
                    {
                        return mepCurve;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Does nothing unless both lists hold at least one item.
        /// </summary>
        public static void Reconnect(System.Collections.Generic.List<LanmeNo.MepUtils.ConnectorConnectedToElementConnector> connectedSideElements, System.Collections.Generic.List<Autodesk.Revit.DB.Element> splitedParts)
        {
            if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(connectedSideElements)
                && !LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(splitedParts))
            {
                // If even one piece is not an MEPCurve, no record is reconnected.
                if (splitedParts.All(x => x is Autodesk.Revit.DB.MEPCurve))
                {
                    var mepCurves = new System.Collections.Generic.List<Autodesk.Revit.DB.MEPCurve>();
                    splitedParts.ForEach(x => mepCurves.Add(x as Autodesk.Revit.DB.MEPCurve));
                    foreach (var connector in connectedSideElements)
                    {
                        // Each record has its own try, so an exception on one record is dropped
                        // and the loop moves on to the next.
                        try
                        {
                            var mepCurveIn = connector.Find(mepCurves);
                            if (mepCurveIn != null)
                            {
                                if (connector.ChildElement is Autodesk.Revit.DB.FamilyInstance)
                                {
                                    // Looks up the connector to use through
                                    // MepCurveUtils.FindConnectedMepCurveInTransitionFitting,
                                    // starting from the instance and its Child connector. If that
                                    // gives null, nothing is created and the instance is kept.
                                    var familyConnector = LanmeNo.MepUtils.MepCurveUtils.FindConnectedMepCurveInTransitionFitting(
                                        connector.ChildElement as Autodesk.Revit.DB.FamilyInstance,
                                        connector.Child
                                        );
                                    if (familyConnector != null)
                                    {
                                        mepCurveIn.Document.Create.NewTakeoffFitting(familyConnector, mepCurveIn);
                                        // The instance is deleted only after the takeoff call
                                        // returns. If the call throws, the catch skips the delete
                                        // and the instance stays.
                                        LanmeNo.ElementUtils.DocumentUtils.DeleteElement((connector.ChildElement));
                                    }
                                }
                                else if (connector.ChildElement is Autodesk.Revit.DB.MEPCurve)
                                {
                                    mepCurveIn.Document.Create.NewTakeoffFitting(connector.Child, mepCurveIn);
                                }
                            }
                        }
                        catch
                        { }
                    }
                }
            }
        }
    }
}
