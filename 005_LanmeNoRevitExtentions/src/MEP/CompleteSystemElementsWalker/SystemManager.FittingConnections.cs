/*
 * Classifies what lies beyond a pipe fitting reached from a range pipe connector, and turns
 * connector profiles into a diameter. Both check methods skip the fitting connector lying at the
 * same point as the incoming connector c, then look at the owners of what the other connectors
 * attach to. They write their verdict into a ConnectionStatus passed by ref. Ids in visited are
 * skipped, and a chain of fittings recurses through CheckConnector.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    public partial class SystemManager
    {
        /// <summary>
        /// Pairs an element id with a drop value so both can be handed back as one object.
        /// </summary>
        private class GetSectionResult
        {
            public ElementId lastId;
            public double sectionDrop;
            public GetSectionResult(ElementId lastId, double sectionDrop) { this.lastId = lastId; this.sectionDrop = sectionDrop; }
        }

        public double GetDiameter(Connector c)
        {
            // Stays 0 for a null connector or for a profile that is not rectangular, round or
            // oval.
            double diameter = 0;

            if (c != null)
            {
                double eqD = 0;
                if (c.Shape == ConnectorProfileType.Rectangular)
                {
                    GetEquivalentDiameterRec(c.Width, c.Height, ref eqD);
                    diameter = eqD;
                }
                else if (c.Shape == ConnectorProfileType.Round)
                {
                    // Round profiles need no equivalent formula: a radius of 0.25 gives 0.5.
                    diameter = c.Radius * 2;
                }
                else if (c.Shape == ConnectorProfileType.Oval)
                {
                    GetEquivalentDiameterOval(c.Width, c.Height, ref eqD);
                    diameter = eqD;
                }
            }

            return diameter;
        }

        /// <summary>
        /// A two-connector fitting (elbow, coupling) reached from the range pipe connector c:
        /// looks what its other side leads to.
        /// </summary>
        private void CheckFittingForConnection(Connector c, ConnectorSet fittingConnectors, ref ConnectionStatus connectionStatus, ref Element startFitting, List<ElementId> visited)
        {
            foreach (Connector fc in fittingConnectors)
            {
                // Points within 0.0001 of c count as the connector c is attached to, so the search
                // never goes back the way it came.
                if (fc.Origin.DistanceTo(c.Origin) < 0.0001)
                {
                    continue;
                }

                // Set before the connection checks so that an open or unattached far side leaves
                // the fitting reported as ending.
                connectionStatus = ConnectionStatus.EndingFitting;
                if (!fc.IsConnected || fc.AllRefs == null)
                {
                    return;
                }

                foreach (Connector next in fc.AllRefs)
                {
                    // Refs back to the fitting itself and elements already walked are ignored.
                    if (next.Owner == null || next.Owner.Id == fc.Owner.Id || (visited != null && visited.Contains(next.Owner.Id)))
                    {
                        continue;
                    }

                    if (next.Owner is MEPCurve)
                    {
                        connectionStatus = IsRangePipe(next.Owner) ? ConnectionStatus.ConnectedToFittingWithRange : ConnectionStatus.ConnectedToFittingWithDistribution;
                    }
                    else if (next.Owner.Category != null && next.Owner.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PipeFitting)
                    {
                        // Another fitting follows, so the walk continues from fc, and
                        // CheckConnector may overwrite both the status and startFitting.
                        CheckConnector(fc, ref connectionStatus, ref startFitting, visited);
                    }

                    // Only the first eligible ref is judged; an owner that is neither a curve nor
                    // a pipe fitting leaves EndingFitting.
                    return;
                }

                // Only the first connector away from c is examined, which matches a fitting with
                // two connectors.
                return;
            }
        }

        /// <summary>
        /// A fitting with more than two connectors reached from the range pipe connector c:
        /// it goes on to a distribution pipe, or only to range pipes (and sprinklers).
        /// </summary>
        private void CheckIfGoesOnlyToRange(Connector c, ConnectorSet fittingConnectors, ref ConnectionStatus connectionStatus, List<ElementId> visited)
        {
            // Range is the default; it changes only when any other connector leads to a non-range
            // MEPCurve, and sprinklers never change it.
            connectionStatus = ConnectionStatus.ConnectedToFittingWithRange;

            foreach (Connector fc in fittingConnectors)
            {
                if (fc.Origin.DistanceTo(c.Origin) < 0.0001 || !fc.IsConnected || fc.AllRefs == null)
                {
                    continue;
                }

                foreach (Connector next in fc.AllRefs)
                {
                    if (next.Owner != null && next.Owner.Id != fc.Owner.Id && next.Owner is MEPCurve && !IsRangePipe(next.Owner))
                    {
                        connectionStatus = ConnectionStatus.ConnectedToFittingWithDistribution;
                        return;
                    }
                }
            }
        }
    }
}
