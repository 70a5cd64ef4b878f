/*
 * Connector helpers for elements. They test whether an element is a curve or a family instance
 * that has connectors, gather connectors from one or many elements, and choose the connector whose
 * Z axis lies closest to a given direction. Single-element lookups go to
 * ConnectorUtils.GetConnectors.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;

namespace LanmeNo.MepUtils.MepExtensionMethods
{
    public static class ConnectorsExtensions
    {
        /// <summary>
        /// Return True if element is instance of MepCurve and has conectors
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static bool IsMepCurveWithConnectors(this Element element)
        {
            // Gives false for non-curves before any connector lookup is made; a null or empty
            // connector list also gives false.
            return element is MEPCurve && !GetConnectors(element).IsNullOrEmptyIList();
        }

        /// <summary>
        /// Return True if element is instance of FamilyInstance and has conectors
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static bool IsMepInstanceWithConnectors(this Element element)
        {
            return element is FamilyInstance && !GetConnectors(element).IsNullOrEmptyIList();
        }

        /// <summary>
        /// Container which passes the argument to ConnectorUtils class
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static List<Connector> GetConnectors(this Element element)
        {
            return ConnectorUtils.GetConnectors(element);
        }

        /// <summary>
        /// Connectors are appended element by element in list order; an exception stops the loop
        /// and returns what was gathered up to then.
        /// </summary>
        public static List<Connector> GetConnectors(this List<Element> elements)
        {
            List<Connector> connectors = new List<Connector>();
            try
            {
                foreach (var item in elements)
                {
                    var connectorOnElement = GetConnectors(item);
                    if (!connectorOnElement.IsNullOrEmptyIList())
                    {
                        connectors.AddRange(connectorOnElement);
                    }
                }
            }
            catch (Exception)
            {
            }


            return connectors;
        }

        /// <summary>
        /// Select the connector from the list that has the smallest angle to the defined normal.
        /// </summary>
        /// <param name="connectors"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        public static Connector FindConnectorBySmallestAngleToNormal(this List<Connector> connectors, XYZ n)
        {
            // The strict comparison keeps the first connector on a tie. An empty list returns
            // null, and a connector that throws when read is skipped.
            Connector connector = null;
            try
            {
                var currentAngle = double.MaxValue;
                foreach (var item in connectors)
                {
                    // Example: with n along +X, a connector whose Z axis is +X gives angle 0 and
                    // beats one facing +Y, which is at a right angle.
                    double angleToN;
                    try
                    {
                        angleToN = item.CoordinateSystem.BasisZ.GetSmallestAngle(n);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    if (angleToN < currentAngle)
                    {
                        currentAngle = angleToN;
                        connector = item;
                    }
                }
            }
            catch (Exception)
            {
            }

            return connector;
        }
    }
}
