/*
 * Collects pairs of coincident connectors between an MEP curve and a family instance, ordered so
 * the curve's connector comes first, then uses that order to copy the curve connector's size onto
 * the other connector and to join them. AddConnectors fills the list one point at a time, and
 * SetDimentions and ConnectTo then walk that same list. Every step swallows exceptions, so a
 * failing pair is silently skipped.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.MepUtils;

public class ConnectorsPair
{
    /// <summary>
    /// Holds the curve's connector when one of the pair is owned by an MEPCurve; SetDimentions
    /// copies sizes from it.
    /// </summary>
    public Connector Connector1;
    public Connector Connector2;

    public ConnectorsPair(Connector connector1, Connector connector2)
    {
        Connector1 = connector1;
        Connector2 = connector2;
    }

    /// <summary>
    /// The connector argument supplies only a location; the pair is looked up among the connectors
    /// of mepCurve and familyInstance at its origin.
    /// </summary>
    public static void AddConnectors(ref List<ConnectorsPair> connectorsPair,
        MEPCurve mepCurve, FamilyInstance familyInstance,Connector connector)
    {
        try
        {
            if (connectorsPair == null || mepCurve == null || familyInstance == null) return;

            List<Connector> connectors = ConnectorUtils.GetConnectorsAtPoint(new List<Element> { mepCurve,familyInstance},connector.Origin);

            // Anything but exactly two coincident connectors, such as none or three, adds nothing
            // to the list.
            if (connectors.Count != 2) return;

            ConnectorsPair connectorPair = null;

            // Puts the curve's connector first so SetDimentions copies from the curve to the
            // fitting.
            if(connectors[0].Owner is MEPCurve)
            {
                connectorPair = new ConnectorsPair(connectors[0], connectors[1]);
            }
            else
            {
                connectorPair = new ConnectorsPair(connectors[1], connectors[0]);
            }

            if (connectorPair != null)
            {
                connectorsPair.Add(connectorPair);
            }
        }

        catch (Exception){}

    }

    public static void SetDimentions(List<ConnectorsPair> insertedConnectors)
    {
        try
        {
            foreach(ConnectorsPair connectorsPair in insertedConnectors)
            {
                try
                {
                    // Only pairs led by a curve connector with matching profile shapes are
                    // resized; for example, a round radius of 0.25 is copied as 0.25.
                    if (connectorsPair.Connector1.Owner is MEPCurve
                            && connectorsPair.Connector1.Shape == connectorsPair.Connector2.Shape)
                    {
                        switch (connectorsPair.Connector1.Shape)
                        {
                            case ConnectorProfileType.Round:
                                {
                                    connectorsPair.Connector2.Radius = connectorsPair.Connector1.Radius;

                                    break;
                                }

                            case ConnectorProfileType.Rectangular:
                                {
                                    connectorsPair.Connector2.Height = connectorsPair.Connector1.Height;
                                    connectorsPair.Connector2.Width = connectorsPair.Connector1.Width;

                                    break;
                                }

                            case ConnectorProfileType.Oval:
                                {
                                    connectorsPair.Connector2.Height = connectorsPair.Connector1.Height;
                                    connectorsPair.Connector2.Width = connectorsPair.Connector1.Width;

                                    break;
                                }
                        }

                    }
                }

                catch { }
            }
        }

        catch(Exception) {}
    }

    public static void ConnectTo(List<ConnectorsPair> insertedConnectors)
    {
        try
        {
            foreach (ConnectorsPair connectorsPair in insertedConnectors)
            {
                try
                {
                    // Each pair is joined on its own, so one failure still lets the remaining
                    // pairs be tried.
                    connectorsPair.Connector1.ConnectTo(connectorsPair.Connector2);
                }

                catch { }
            }
        }

        catch (Exception) { }
    }
}
