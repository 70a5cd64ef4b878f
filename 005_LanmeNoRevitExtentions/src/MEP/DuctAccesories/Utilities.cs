/*
 * Places an accessory family instance, such as a damper, on a duct or pipe at a point and splits
 * the run around it. InsertAccesory creates the instance on the curve's level and moves it exactly
 * onto the point. It then turns it with RotateAccesoryByMepCurveVectors, sizes it from the curve
 * connector, and tests the fit with CheckIfDamperWillFitOnPipeAtPoint. If it fits, the curve is
 * split, both parts are trimmed to the accessory connectors and joined, and earlier neighbours are
 * reconnected. Every failure is logged through LoggerByDataTable and the instance is deleted. The
 * caller must hold an open Revit transaction, because both the edits and the SubTransaction need
 * one.
 */
using Ac.Mui;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.MepUtils;
using LanmeNo.MepUtils.MepExtensionMethods;
using LanmeNo.ElementUtils.ExtensionMethods;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.Extentions.MEP.DuctAccesories;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Text;

namespace LanmeNo.Revit.Extentions.MEP.DuctAccesories
{
    using Common = LanmeNo.Revit.Extentions.Common;
    public class Utilities
    {
        /// <summary>
        /// Returns the placed instance, or null on every failure path. splitedMepCurve receives the
        /// piece that the split creates.
        /// </summary>
        public static FamilyInstance InsertAccesory(Document doc, FamilySymbol symbol, XYZ point, MEPCurve mepCurve, ref MEPCurve splitedMepCurve)
        {
            FamilyInstance accesory = null;
            SubTransaction subTransaction = null;
            try
            {
                if (mepCurve != null)
                {
                    // The direction and the width/height vectors are read from the untouched curve
                    // before any edit, so the rotation later matches the duct as it was before
                    // splitting.
                    Curve cmc = LocationUtils.GetLocationCurveCurve(mepCurve);
                    XYZ mepCurveVector = cmc.GetVectorOfCurveByToPositiveDirection();
                    InsertElements.InsertElements.MepCurveWHVectors vectorsMepCurve = InsertElements.InsertElements.MepCurveWidthHeightVectors.GetMepCurveWHVectorsByPositiveDirection(mepCurve);

                    // create damper
                    accesory = LanmeNo.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(doc, point, symbol, LevelUtils.GetLevel(mepCurve), LevelUtils.GetLevel(mepCurve), StructuralType.NonStructural);

                    // NewFamilyInstance may return null. In that case nothing else runs and null
                    // is returned.
                    if (accesory != null)
                    {
                        // Regenerate so the new instance's location and connectors are current
                        // before CorrectPosition reads its location point.
                        DocumentRefreshUtils.RegenerateWithRefreshActiveView(doc);

                        //overwrite point
                        CorrectPosition(doc, accesory, point);

                        //rotate
                        RotateAccesoryByMepCurveVectors(doc, accesory, point, vectorsMepCurve, mepCurveVector);

                        //change sizes
                        accesory.SetDimentionsByMepCurveConnector(vectorsMepCurve.Connector);
                        // Regenerate again after resizing, so the connector origins used by the
                        // fit check reflect the new dimensions.
                        DocumentRefreshUtils.RegenerateWithRefreshActiveView(doc);

                        // The split happens only when both accessory connectors lie on the curve
                        // and neither touches an end. Otherwise the instance is deleted and the
                        // "too short" message is logged.
                        if (CheckIfDamperWillFitOnPipeAtPoint(accesory, mepCurve))
                        {
                            //break duct to two parts
                            List<PointConnectorElement> connectedElements = ConnectorUtils.GetConnectedElementsByPointConnectorElement(mepCurve);
                            // The split, trims and connections run inside one SubTransaction, so
                            // they can be rolled back together when the accessory turns out to
                            // have other than two connectors.
                            subTransaction = new SubTransaction(doc);
                            subTransaction.Start();
                            // The `as` cast gives null if the split result is not an MEPCurve.
                            // That leads to the "no split" branch below.
                            splitedMepCurve = LanmeNo.ElementUtils.GeometryUtils.LocationExtensionUtils.SplitElement(mepCurve, point) as MEPCurve;
                            if (splitedMepCurve != null)
                            {
                                //set damper ducts to correct position
                                var dconnectors = accesory.GetConnectors();
                                if (dconnectors.Count == 2)
                                {

                                    // The location curve is read again because the split changed
                                    // the original curve's extent. The side test must use the part
                                    // that mepCurve keeps.
                                    cmc = LocationUtils.GetLocationCurveCurve(mepCurve);
                                    foreach (Connector connector in dconnectors)
                                    {
                                        Connector conn = null;
                                        // A connector that lies on the kept part trims that part.
                                        // Any other connector is assumed to be on the new piece.
                                        // ShortenElement gets the split point and the connector
                                        // origin, and the trimmed part's nearest connector is then
                                        // joined to the accessory connector.
                                        if (cmc.IsOnCurve(connector.Origin, 0.001))
                                        {
                                            mepCurve.ShortenElement(point, connector.Origin);
                                            conn = ConnectorUtils.GetConnectorNearest(mepCurve, connector.Origin);
                                        }
                                        else
                                        {
                                            splitedMepCurve.ShortenElement(point, connector.Origin);
                                            conn = ConnectorUtils.GetConnectorNearest(splitedMepCurve, connector.Origin);
                                        }
                                        // If no nearest connector is found, that side is left
                                        // unconnected without an error.
                                        if (conn != null)
                                        {
                                            conn.ConnectTo(connector);
                                        }
                                    }
                                    // Neighbours that were attached before the split are
                                    // reattached to whichever free end now sits at their position.
                                    if (connectedElements != null && connectedElements.Count > 0)
                                    {
                                        ReconectNotConnectedEnds(splitedMepCurve, mepCurve, connectedElements);
                                    }
                                    // Commits only while the SubTransaction is still open.
                                    if (subTransaction != null && subTransaction.GetStatus() == TransactionStatus.Started)
                                    {
                                        subTransaction.Commit();
                                    }
                                }
                                else
                                {
                                    // This branch runs when the accessory no longer has exactly
                                    // two connectors. The split is rolled back and the instance
                                    // deleted, so the duct stays whole.
                                    string damperName = symbol.GetFamilyAndTypeName();
                                    string ductName = mepCurve.GetFamilyAndTypeName(false);
                                    Common.LoggerByDataTable.WriteLine(
                                        string.Format(
                                            Localization.GetString("messageDamperNoTwoConnectors"),
                                        damperName,
                                        ductName,
                                        mepCurve.Id
                                    ),
                                        mepCurve
                                    );
                                    if (subTransaction != null && subTransaction.GetStatus() == TransactionStatus.Started)
                                    {
                                        subTransaction.RollBack();
                                    }
                                    doc.DeleteElement(accesory);
                                    accesory = null;
                                }
                            }
                            else
                            {
                                // The split produced no MEPCurve. The message is logged, the open
                                // SubTransaction is rolled back and the accessory is removed.
                                string symbolName = symbol.GetFamilyAndTypeName();
                                string mepCurveName = mepCurve.GetFamilyAndTypeName(false);
                                Common.LoggerByDataTable.WriteLine(
                                    string.Format(
                                        Localization.GetString("messageDamperInsertNoSplit"),
                                    symbolName,
                                    mepCurveName,
                                    mepCurve.Id
                                ),
                                    mepCurve
                                );
                                if (subTransaction != null && subTransaction.GetStatus() == TransactionStatus.Started)
                                {
                                    subTransaction.RollBack();
                                }
                                doc.DeleteElement(accesory);
                                accesory = null;
                            }
                        }
                        else
                        {

                            // The accessory would overlap an end of the curve or lie off it. No
                            // split has happened yet, so only the instance is deleted.
                            string symbolName = symbol.GetFamilyAndTypeName();
                            string mepCurveName = mepCurve.GetFamilyAndTypeName(false);
                            Common.LoggerByDataTable.WriteLine(
                                string.Format(
                                    Localization.GetString("messageMepCurveSplitToShort"),
                                symbolName,
                                mepCurveName,
                                mepCurve.Id
                            ),
                                mepCurve
                            );
                            doc.DeleteElement(accesory);
                            accesory = null;
                        }
                    }
                }
                else
                {
                    string symbolName = symbol.GetFamilyAndTypeName();
                }
            }
            catch (Exception ex)
            {
                // On any exception the open SubTransaction is rolled back first and the instance
                // is deleted. Errors during that deletion are swallowed so the logging below still
                // runs. The message carries the exception text only when a symbol was given.
                if (subTransaction != null && subTransaction.GetStatus() == TransactionStatus.Started)
                {
                    subTransaction.RollBack();
                }
                if (accesory != null)
                {
                    try
                    {
                        doc.DeleteElement(accesory);
                    }
                    catch { }
                    accesory = null;
                }
                if (symbol != null)
                {
                    string symbolName = symbol.GetFamilyAndTypeName();
                    string mepCurveName = mepCurve.GetFamilyAndTypeName(false);
                    Common.LoggerByDataTable.WriteLine(
                    string.Format(
                        Localization.GetString("messageDamperInsertUnexpectedError"),
                    symbolName,
                    mepCurveName,
                    mepCurve.Id,
                    ex.Message
                ),
                    mepCurve
                );
                }
            }
            // Null unless every step succeeded.
            return accesory;
        }


        /// <summary>
        /// For each still-free connector on either part, connects it to every recorded neighbour
        /// whose origin lies within 0.001 (internal units). For example, a neighbour recorded at
        /// the old end E matches the new piece's free end at E, because the distance 0 is below
        /// 0.001. Each attempt's errors are swallowed so one failed pair does not stop the rest.
        /// </summary>
        private static void ReconectNotConnectedEnds(MEPCurve splitedMepCurve, MEPCurve mepCurve, List<PointConnectorElement> connectedElements)
        {
            if (connectedElements != null && connectedElements.Count > 0)
            {
                // Both connector lists are read before any connection is made.
                List<Connector> cSplitConnectors = splitedMepCurve.GetConnectors();
                List<Connector> mepCurveConnectors = mepCurve.GetConnectors();

                if (cSplitConnectors != null && cSplitConnectors.Count > 0)
                {
                    foreach (var cConn in cSplitConnectors)
                    {
                        if (cConn.IsConnected == false)
                        {
                            foreach (var element in connectedElements)
                            {
                                try
                                {
                                    XYZ eleOrigin = element.Origin;
                                    if (eleOrigin != null && cConn.Origin.DistanceTo(eleOrigin) < 0.001)
                                    {
                                        cConn.ConnectTo(element.connector);
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
                if (mepCurveConnectors != null && mepCurveConnectors.Count > 0)
                {
                    foreach (var mepCurveConnector in mepCurveConnectors)
                    {
                        if (mepCurveConnector.IsConnected == false)
                        {
                            foreach (var element in connectedElements)
                            {
                                try
                                {
                                    XYZ eleOrigin = element.Origin;
                                    if (eleOrigin != null && mepCurveConnector.Origin.DistanceTo(eleOrigin) < 0.001)
                                    {
                                        mepCurveConnector.ConnectTo(element.connector);
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rotates the inserted accesory so that it follows the direction and the width vector of the mepCurve
        /// </summary>
        public static void RotateAccesoryByMepCurveVectors(Document doc, FamilyInstance damper, XYZ locP, InsertElements.InsertElements.MepCurveWHVectors whVectors, XYZ directionOfMepCurve)
        {
            // overwrite vectors
            InsertElements.InsertElements.MepCurveWHVectors damperVectors = InsertElements.InsertElements.MepCurveWidthHeightVectors.GetMepCurveWHVectors(damper);

            // rotate Z = 0
            if (Math.Abs(directionOfMepCurve.Z) != 1)
            {
                // Stage one runs only when the curve is not exactly vertical. The signed angle
                // about +Z from the accessory basis to the curve direction turns the accessory
                // onto the curve's plan direction. For example, basis (1,0,0) and direction
                // (0,1,0) give π/2.
                double aa = damperVectors.BasisVector.AngleOnPlaneTo(directionOfMepCurve, XYZ.BasisZ);
                // The factor 2 only gives a second distinct point. The rotation uses the line's
                // position and direction, not its length.
                XYZ locP1 = locP + (2 * XYZ.BasisZ);
                Line ax = LineUtils.NewLineBound(locP, locP1);
                ElementTransformUtils.RotateElement(doc, damper.Id, ax, aa);
            }

            // rotate Z = 1            
            DocumentRefreshUtils.RegenerateWithRefreshActiveView(doc);
            // Vectors are re-read after the regeneration because the first rotation changed them.
            // Each later stage does the same.
            damperVectors = InsertElements.InsertElements.MepCurveWidthHeightVectors.GetMepCurveWHVectors(damper);
            // Stage two tilts the accessory only when the curve has a vertical component beyond
            // 0.001.
            if (Math.Abs(directionOfMepCurve.Z) > 0.001)
            {
                double angle = 0;
                XYZ zLocP = null;
                // For a vertical curve the accessory turns about a Y-parallel axis through locP by
                // the angle between the curve and the basis. For example, direction (0,0,1) and
                // basis (1,0,0) give π/2.
                if (Math.Abs(directionOfMepCurve.Z) == 1)
                {
                    angle = directionOfMepCurve.AngleTo(damperVectors.BasisVector);
                    zLocP = locP + (2 * XYZ.BasisY);

                }
                else
                {
                    // For a sloped curve the plan projection is normalized, so nspVector is the
                    // horizontal unit direction. nVector is perpendicular to both, and the angle
                    // between them is the slope. For example, direction (0.6,0,0.8) gives
                    // nspVector (1,0,0), nVector (0,-1,0) and an angle of about 53.13°, which
                    // turns x onto (0.6,0,0.8).
                    XYZ vff = locP + (2 * new XYZ(directionOfMepCurve.X, directionOfMepCurve.Y, 0).Normalize());


                    XYZ nspVector = (vff - locP).Normalize();
                    XYZ nVector = nspVector.CrossProduct(directionOfMepCurve).Normalize();
                    angle = directionOfMepCurve.AngleTo(nspVector);
                    zLocP = locP + (2 * nVector);
                }

                Line axis = LineUtils.NewLine(locP, zLocP, true);
                ElementTransformUtils.RotateElement(doc, damper.Id, axis, angle);
            }

            //xy
            damperVectors = InsertElements.InsertElements.MepCurveWidthHeightVectors.GetMepCurveWHVectors(damper);
            // Stage three rolls the accessory about the curve axis. It uses the signed angle on
            // the plane normal to the curve from the accessory's width vector to the duct's width
            // vector.
            double xyAngle = damperVectors.WidthVector.AngleOnPlaneTo(whVectors.WidthVector, directionOfMepCurve);

            // Angles at or below 0.001 radians count as already aligned.
            if (xyAngle > 0.001)
            {
                XYZ xylocP = locP + 2 * directionOfMepCurve;
                Line ax = LineUtils.NewLineBound(locP, xylocP);
                ElementTransformUtils.RotateElement(doc, damper.Id, ax, xyAngle);
            }
        }

        /// <summary>
        /// Moves the instance by the difference between its location point and the target point,
        /// then regenerates. It does nothing when they are within 0.001. Any exception is
        /// swallowed, including the one raised when Location is not a LocationPoint and the cast
        /// gives null.
        /// </summary>
        public static void CorrectPosition(Document doc, FamilyInstance damper, XYZ point)
        {
            try
            {
                XYZ oppoint = (damper.Location as LocationPoint).Point;
                if (oppoint.DistanceTo(point) > 0.001)
                {
                    XYZ moveVector = point - oppoint;
                    ElementTransformUtils.MoveElement(doc, damper.Id, moveVector);
                    DocumentRefreshUtils.RegenerateWithRefreshActiveView(doc);
                }
            }
            catch { }
        }

        /// <summary>
        /// True only when there are exactly two connectors, both lie on the location line within
        /// 0.001, and neither is within 0.001 of either end. On a 10 ft duct, connectors at 4.7 and
        /// 5.3 pass, but a 0.6 ft damper centred at 0.3 has a connector at the start point and
        /// fails. Any exception, such as a location curve that is not a Line, yields false.
        /// </summary>
        public static bool CheckIfDamperWillFitOnPipeAtPoint(FamilyInstance damper, MEPCurve mepCurve)
        {
            bool check = false;
            try
            {
                if (damper != null && mepCurve != null)
                {
                    List<Connector> dconnectors = damper.GetConnectors();
                    if (dconnectors != null && dconnectors.Count == 2)
                    {
                        Line cmc = LocationUtils.GetLocationCurveCurve(mepCurve) as Line;
                        XYZ S = CurveUtils.GetEndPoint(cmc, 0);
                        XYZ E = CurveUtils.GetEndPoint(cmc, 1);
                        if (cmc.IsOnCurve(dconnectors[0].Origin, 0.001) && cmc.IsOnCurve(dconnectors[1].Origin, 0.001) &&
                            dconnectors[0].Origin.DistanceTo(S) > 0.001 && dconnectors[0].Origin.DistanceTo(E) > 0.001 &&
                            dconnectors[1].Origin.DistanceTo(S) > 0.001 && dconnectors[1].Origin.DistanceTo(E) > 0.001)
                        {
                            // fits
                            check = true;
                        }
                    }
                }
            }
            catch
            {
                check = false;
            }
            return check;
        }

        /// <summary>
        /// Resolves the accessory's connectors and passes them to the connector-list overload.
        /// Errors or a null argument give false.
        /// </summary>
        public static bool CheckIfPipeWillStillHaveSomeDistanceAfterDamperMove(FamilyInstance damper, Line mepCurveLocation, XYZ desiredInsertionPoint, XYZ moveVector)
        {
            bool check = false;
            try
            {
                if (damper != null && mepCurveLocation != null)
                {
                    List<Connector> dconnectors = damper.GetConnectors();
                    check = CheckIfPipeWillStillHaveSomeDistanceAfterDamperMove(mepCurveLocation, desiredInsertionPoint, moveVector, dconnectors);
                }
            }
            catch
            {
                check = false;
            }
            return check;
        }

        /// <summary>
        /// Half length is half the distance between the two connector origins. For example,
        /// connectors 0.6 ft apart give 0.3. Any connector count other than two gives false.
        /// </summary>
        public static bool CheckIfPipeWillStillHaveSomeDistanceAfterDamperMove(Line mepCurveLocation, XYZ desiredInsertionPoint, XYZ moveVector, List<Connector> damperConnectors)
        {
            bool check = false;
            try
            {
                if (damperConnectors != null && damperConnectors.Count == 2)
                {
                    double halfLenght = damperConnectors[0].Origin.DistanceTo(damperConnectors[1].Origin) / 2;
                    check = CheckIfPipeWillStillHaveSomeDistanceAfterDamperMove(mepCurveLocation, desiredInsertionPoint, moveVector, halfLenght);
                }
            }
            catch { }
            return check;
        }

        /// <summary>
        /// Offsets the desired point by the half length using moveVector and accepts the result
        /// only if it lies on the line within 0.001 and stays more than 0.001 from both ends.
        /// Exceptions give false.
        /// </summary>
        public static bool CheckIfPipeWillStillHaveSomeDistanceAfterDamperMove(Line mepCurveLocation, XYZ desiredInsertionPoint, XYZ moveVector, double damperHalfLenght)
        {
            bool check = false;
            try
            {
                XYZ newDamperLocation = desiredInsertionPoint.OffsetPoint(damperHalfLenght, moveVector);
                if (mepCurveLocation.IsOnCurve(newDamperLocation, 0.001))
                {
                    XYZ S = CurveUtils.GetEndPoint(mepCurveLocation, 0);
                    XYZ E = CurveUtils.GetEndPoint(mepCurveLocation, 1);
                    if (newDamperLocation.DistanceTo(S) > 0.001 && newDamperLocation.DistanceTo(E) > 0.001)
                    {
                        check = true;
                    }
                }
            }
            catch { }
            return check;
        }
    }
}
