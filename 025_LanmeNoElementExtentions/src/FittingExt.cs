/*
 * Places an MEP fitting family instance at a connector's origin, turns it to match the connector's
 * direction and the host element's facing, moves it onto the connector and connects it to the
 * nearest fitting connector. InsertFittingConnectors handles one given connector. The list
 * overloads walk every connector of every element whose flow direction matches and hand back the
 * last fitting and connector through ref parameters. Both go through RotateInsertedFitting, then
 * FittingUtils moves the fitting, then ConnectorUtils makes the connection, in that order. The
 * OpenEndNear exit code turns the fitting a half turn in each rotation.
 */
using System;
using System.Collections.Generic;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.MepUtils;
using Autodesk.Revit.DB;
using CreateElementUtils = LanmeNo.ElementUtils.CreateElementUtils;

namespace LanmeNo.ElementExtentions
{
    /// <summary>
    /// Stateless; every member is static and works on the given document.
    /// </summary>
    public class FittingExt
    {
        /// <summary>
        /// Inserts one fitting at mainConnector. It does nothing when the connector has no owner or
        /// origin. With onlyHorizontalConnectors, it also does nothing when the connector points
        /// partly up or down. fittingInstance and connected2 are set only when a fitting is
        /// created. Only the move step is shielded from exceptions; failures while rotating or
        /// connecting reach the caller.
        /// </summary>
        public static void InsertFittingConnectors(
            Connector mainConnector,
            FamilySymbol connectorSymbol,
            Document document,
            FlowDirectionType direction,
            LanmeNo.Global.FormExitCodes connectionType,
            bool onlyHorizontalConnectors,
            ref FamilyInstance fittingInstance,
            ref Connector connected2,
            bool check2SpaceElement = false
        )
        {
            var element = mainConnector.Owner;
            if (element != null)
            {
                var connector = mainConnector;
                if (connector != null)
                {
                    var connectorOrigin = connector.GetConnectorOrigin();
                    if (connectorOrigin != null)
                    {
                        // BasisZ is the connector's outward direction. Only its Z component
                        // decides the horizontal filter below.
                        var insertionDirectionVector = connector.CoordinateSystem.BasisZ;
                        if (onlyHorizontalConnectors)
                        {
                            double epsilonToZero = 0.0001;
                            // A connector pointing (0, 0, 1) has Z = 1 > 0.0001 and is skipped;
                            // one pointing (1, 0, 0) has Z = 0 and goes on.
                            if (Math.Abs(insertionDirectionVector.Z) > epsilonToZero)
                                return;
                        }

                        // The negated vector is not passed on. The rotation receives the
                        // connector's own BasisZ and adds a half turn itself for OpenEndNear.
                        if (connectionType == Global.FormExitCodes.OpenEndNear)
                        {
                            insertionDirectionVector = -insertionDirectionVector;
                        }

                        // The instance is created unrotated at the connector origin; the rotation
                        // and the move come after.
                        fittingInstance =
                            CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(document,
                                connectorOrigin, connectorSymbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                        connected2 = connector;
                        var fittingConnectors = fittingInstance.GetElementsMepConnectors();
                        // Rotation must come before the move, since the move works from the
                        // fitting connectors' positions after turning.
                        RotateInsertedFitting(document, element, connector.CoordinateSystem.BasisZ,
                            connectorOrigin, fittingInstance, fittingConnectors, connectionType, check2SpaceElement);

                        try
                        {
                            FittingUtils.MoveInsertedFittingByOriginDistanceToConnector(document, connector,
                                connectorOrigin, fittingInstance, fittingConnectors);
                        }
                        catch
                        {
                        }

                        ConnectorUtils.ConnectConnectorToNearestFittingConnector(connector,
                            connectorOrigin, fittingConnectors);
                    }
                }
            }
        }

        /// <summary>
        /// Convenience overload that discards the last fitting and connector and leaves
        /// check2SpaceElement false.
        /// </summary>
        public static void InsertFittingConnectorsWithDirectionVectorOfConnector(List<Element> elements,
            FamilySymbol connectorSymbol, Document document, FlowDirectionType direction,
            LanmeNo.Global.FormExitCodes connectionType, bool onlyHorizontalConnectors)
        {
            FamilyInstance fittingInstance = null;
            Connector connected2 = null;
            InsertFittingConnectorsWithDirectionVectorOfConnector(elements, connectorSymbol, document,
                direction, connectionType, onlyHorizontalConnectors, ref fittingInstance, ref connected2);
        }

        /// <summary>
        /// Inserts a fitting at every connector whose flow direction equals direction, on every
        /// non-null element that has a level. Nothing happens for a null or empty list or a null
        /// symbol. After the loop, fittingInstance and connected2 hold the last fitting placed and
        /// its connector, or keep their input values when none was placed.
        /// </summary>
        public static void InsertFittingConnectorsWithDirectionVectorOfConnector(List<Element> elements,
            FamilySymbol connectorSymbol, Document document, FlowDirectionType direction,
            LanmeNo.Global.FormExitCodes connectionType, bool onlyHorizontalConnectors,
            ref FamilyInstance fittingInstance, ref Connector connected2, bool check2SpaceElement = false)
        {
            if (elements != null)
            {
                if (elements.Count > 0)
                {
                    if (connectorSymbol != null)
                    {
                        foreach (var element in elements)
                        {
                            if (element != null)
                            {
                                // Elements without a level are skipped entirely.
                                if (element.GetLevel() != null)
                                {
                                    var connectors = ConnectorUtils.GetConnectors(element);
                                    if (connectors != null)
                                    {
                                        if (connectors.Count > 0)
                                        {
                                            foreach (var connector in connectors)
                                            {
                                                if (connector != null)
                                                {
                                                    // Only connectors whose Direction matches the
                                                    // requested flow direction get a fitting. For
                                                    // example, asking for In skips every Out and
                                                    // Bidirectional connector.
                                                    if (connector.Direction == direction)
                                                    {
                                                        var connectorOrigin = connector.GetConnectorOrigin();
                                                        if (connectorOrigin != null)
                                                        {
                                                            try
                                                            {
                                                                var insertionDirectionVector =
                                                                    connector.CoordinateSystem.BasisZ;
                                                                // Same test as the single-connector version, but it
                                                                // skips only this connector and moves on to the
                                                                // next.
                                                                if (onlyHorizontalConnectors)
                                                                {
                                                                    double epsilonToZero = 0.0001;
                                                                    if (Math.Abs(insertionDirectionVector.Z) >
                                                                        epsilonToZero)
                                                                        continue;
                                                                }
                                                                
                                                                if (connectionType == Global.FormExitCodes.OpenEndNear)
                                                                {
                                                                    insertionDirectionVector =
                                                                        -insertionDirectionVector;
                                                                }

                                                                // If creating the instance throws, the outer catch
                                                                // skips the rest for this connector and the loop
                                                                // goes on.
                                                                fittingInstance =
                                                                    CreateElementUtils.CreateFamilyInstanceUtils
                                                                        .NewFamilyInstance(
                                                                            document,
                                                                            connectorOrigin,
                                                                            connectorSymbol,
                                                                            Autodesk.Revit.DB.Structure.StructuralType.NonStructural
                                                                            );
                                                                connected2 = connector;
                                                                var fittingConnectors = fittingInstance.GetElementsMepConnectors();
                                                                // Each of the three steps has its own try, so a
                                                                // failed rotation still lets the move and the
                                                                // connection run.
                                                                try
                                                                {
                                                                    RotateInsertedFitting(document, element,
                                                                        connector.CoordinateSystem.BasisZ,
                                                                        connectorOrigin, fittingInstance,
                                                                        fittingConnectors, connectionType, check2SpaceElement);
                                                                }
                                                                catch
                                                                {
                                                                }

                                                                try
                                                                {
                                                                    FittingUtils
                                                                        .MoveInsertedFittingByOriginDistanceToConnector(
                                                                            document, connector,
                                                                            connectorOrigin,
                                                                            fittingInstance, fittingConnectors);
                                                                }
                                                                catch
                                                                {
                                                                }

                                                                try
                                                                {
                                                                    ConnectorUtils.ConnectConnectorToNearestFittingConnector(
                                                                        connector,
                                                                        connectorOrigin, fittingConnectors);
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                            catch
                                                            {
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns a freshly placed fitting about axes through origin. For a connector pointing
        /// partly up or down (|Z| &gt; 0.001), it first tilts the fitting about the Y direction by
        /// the angle from X to the connector direction. It then spins it about the connector
        /// direction by the planar angle between the host's facing and the fitting's hand
        /// direction. For a level connector, it makes one turn about vertical so the hand direction
        /// meets the connector direction. OpenEndNear adds π to every rotation. A null or empty
        /// fitting connector list returns without rotating.
        /// </summary>
        private static void RotateInsertedFitting(Document document, Element e, XYZ insertionDirectionVector,
            XYZ origin, FamilyInstance fittingInstance, List<Connector> fittingConnectors,
            Global.FormExitCodes connectionType, bool check2SpaceElement = false)
        {
            if (fittingConnectors != null)
            {
                if (fittingConnectors.Count > 0)
                {
                    if (e is Element element)
                    {
                        var inOutConnectors =
                            fittingInstance.GetInOutConnector(fittingConnectors);
                        // The reference direction is the host's normalized FacingOrientation when
                        // the host is a FamilyInstance. Otherwise it is the fitting's own
                        // HandOrientation, which makes the spin angle below zero.
                        var elementOrient = (element as FamilyInstance)?.FacingOrientation.Normalize() ?? fittingInstance.HandOrientation;
                        if (check2SpaceElement)
                        {
                            // Replaces the reference only when GetVector2SpaceElement returns a
                            // vector; a null result keeps the facing direction.
                            var elementOrientOverride = ElementInfoCS.GetVector2SpaceElement(element as FamilyInstance, false);

                            if (elementOrientOverride != null)
                            {
                                elementOrient = elementOrientOverride;
                            }
                        }

                        // AngleOnPlaneTo measures counterclockwise about +Z in the range 0 to 2π.
                        // Facing (1, 0, 0) and hand (0, 1, 0) give π/2.
                        double angleToRotate = 0;
                        if (fittingInstance.HandOrientation != null)
                        {
                            angleToRotate = elementOrient.AngleOnPlaneTo(fittingInstance.HandOrientation, XYZ.BasisZ);
                        }
                        else
                        {
                            // Reached only when HandOrientation is null; it then uses the second
                            // in/out connector's direction and expects at least two entries.
                            angleToRotate = elementOrient.AngleOnPlaneTo(inOutConnectors[1].CoordinateSystem.BasisZ,
                                XYZ.BasisZ);
                        }

                        // This limit is ten times the one used by the horizontal filter, so a
                        // direction with |Z| = 0.0005 passes neither as "only horizontal" nor as
                        // vertical here.
                        if (Math.Abs(insertionDirectionVector.Z) > 0.001)
                        {

                            // AngleTo lies between 0 and π. For a connector pointing straight up,
                            // (0, 0, 1), it gives π/2, and the fitting is turned π/2 about the Y
                            // direction; OpenEndNear makes it 3π/2.
                            var angle = insertionDirectionVector.AngleTo(XYZ.BasisX);
                            if (connectionType == Global.FormExitCodes.OpenEndNear)
                            {
                                angle += Math.PI;
                            }

                            var alignHelp = new XYZ(0, 1, 0).Normalize();
                            var yFitting = origin + 2 * alignHelp;
                            // Rotation axes are bound lines from origin two units along the chosen
                            // direction, so the fitting turns in place about the connector origin.
                            var line = LineUtils.NewLineBound(origin, yFitting);
                            ElementTransformUtils.RotateElement(document, fittingInstance.Id, line, angle);

                            if (connectionType == Global.FormExitCodes.OpenEndNear)
                            {
                                angleToRotate += Math.PI;
                            }

                            // The second turn spins the fitting about the connector's own
                            // direction by the host-facing angle computed above.
                            alignHelp = insertionDirectionVector;
                            yFitting = origin + 2 * alignHelp;
                            line = LineUtils.NewLineBound(origin, yFitting);
                            ElementTransformUtils.RotateElement(document, fittingInstance.Id, line, angleToRotate);
                        }
                        else
                        {
                            // Hand (1, 0, 0) and connector direction (0, 1, 0) give π/2 about
                            // vertical; with OpenEndNear the turn is 3π/2, so the hand direction
                            // points away from the connector.
                            var angle = fittingInstance.HandOrientation.AngleOnPlaneTo(insertionDirectionVector,
                                XYZ.BasisZ);
                            var alignHelp = new XYZ(0, 0, 1).Normalize();
                            var zFitting = origin + 2 * alignHelp;
                            var line = LineUtils.NewLineBound(origin, zFitting);
                            if (connectionType == Global.FormExitCodes.OpenEndNear)
                            {
                                angle += Math.PI;
                            }

                            ElementTransformUtils.RotateElement(document, fittingInstance.Id, line, angle);
                        }
                    }
                }
            }
        }
    }
}
