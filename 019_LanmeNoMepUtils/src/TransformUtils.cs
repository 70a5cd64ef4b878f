/*
 * Rotates a family instance about an axis through its location point so a connector direction
 * lines up with a related element's straight run. The run's direction comes from a horizontal line
 * built from the start point of the related element's location line. The reference direction on
 * the instance is the BasisZ of the first connector in the largest collinear connector group. If
 * that cannot be found, the instance's FacingOrientation is used instead. The angle is measured on
 * the plane given by VectorUtils.GetFamilyInstanceCrossProduct, and the active document is taken
 * from commandData. Every exception is swallowed, so a failure leaves the instance unrotated.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Linq;

namespace LanmeNo.MepUtils
{
    public class TransformUtils
    {
        public static void RotateFamilyInstanceAlongConnectors(
            Autodesk.Revit.UI.ExternalCommandData commandData,
            Autodesk.Revit.DB.Element relatedElement,
            Autodesk.Revit.DB.FamilyInstance familyInstance)
        {
            try
            {
                // Only a straight Line qualifies; any other location curve, or none, leaves the
                // instance untouched.
                var relatedElementLocationCurve = LanmeNo.Geometry.LocationUtils.GetLocationCurveCurve(relatedElement) as Autodesk.Revit.DB.Line;
                if (relatedElementLocationCurve != null)
                {
                    var vFamilyInstanceOrigin = LanmeNo.Geometry.LocationUtils.GetLocationPointPoint(familyInstance);

                    var vRelatedElement = LanmeNo.Geometry.VectorUtils.GetVectorOfCurve(LanmeNo.Geometry.LineUtils.GetHorizontalLineFromStartPoint(relatedElementLocationCurve));
                    var vFamilyInstanceCrossProduct = LanmeNo.Geometry.VectorUtils.GetFamilyInstanceCrossProduct(familyInstance);

                    var angle = 0.0;
                    var angleCalculated = false;
                    try
                    {
                        // Each group from GetConnectorsCollinear is ranked by its Count, and the
                        // group with the most connectors is kept. With two groups of sizes 2 and
                        // 1, the group of two is used.
                        var connectors = ConnectorUtils
                        .GetConnectorsCollinear(familyInstance)
                        .Select(item => new { item, count = item.Count })
                        .OrderByDescending(c => c.count)
                        .Select(c => c.item).FirstOrDefault();
                        if (connectors != null)
                        {
                            if (connectors.Count > 0)
                            {
                                angleCalculated = true;
                                angle = vRelatedElement.AngleOnPlaneTo(connectors[0].CoordinateSystem.BasisZ, vFamilyInstanceCrossProduct);
                            }
                        }
                    }
                    catch { }
                    // Also reached when the connector lookup throws, because the inner catch
                    // leaves angleCalculated false.
                    if (!angleCalculated)
                    {
                        angle = vRelatedElement.AngleOnPlaneTo(familyInstance.FacingOrientation, vFamilyInstanceCrossProduct);
                    }
                    try
                    {
                        // Angles of 0.001 radians or less are treated as already aligned and no
                        // rotation is done.
                        if (Math.Abs(angle) > 0.001)
                        {
                            // The angle is measured from the related direction to the instance
                            // direction about the plane normal. Rotating about the reversed normal
                            // therefore turns the instance direction back onto the related
                            // direction.
                            var rotationLine = LanmeNo.Geometry.LineUtils.NewLineUnbound(vFamilyInstanceOrigin, vFamilyInstanceCrossProduct * -1);
                            LanmeNo.ElementUtils.TransformationUtils.RotateElement(commandData.Application.ActiveUIDocument.Document, familyInstance.Id, rotationLine, angle, true);
                        }
                    }
                    catch { }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
