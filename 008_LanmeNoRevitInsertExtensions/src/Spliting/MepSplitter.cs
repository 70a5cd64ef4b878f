/*
 * Splits a straight MEP curve at given points and joins each pair of neighbouring pieces with a
 * union fitting, then gives every fitting the configured union type. Side elements tapped into the
 * curve are disconnected first and reattached to the pieces afterwards. The curve's original end
 * points are reconnected too. Each split runs in its own subtransaction, while a shared global
 * transaction is committed and restarted so the new fittings are stored before their types change.
 */
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Geometry;
using LanmeNo.MepUtils;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.InsertExtensions.Spliting
{
    public class MepSplitter
    {
        private readonly Document _doc;
        private readonly FamilySymbol _unionSymbol;

        public MepSplitter(Document doc, FamilySymbol unionSymbol)
        {
            _doc = doc;
            _unionSymbol = unionSymbol;
        }

        /// <summary>
        /// Returns the union fittings that were inserted and kept. A non-line curve returns an
        /// empty list, and an exception anywhere returns whatever was collected so far.
        /// </summary>
        public List<FamilyInstance> SplitAndInsertUnionFittingsBetween(MEPCurve mepElement, List<XYZ> splitPoints)
        {
            var insertedUnionFittings = new List<FamilyInstance>();

            try
            {
                var curve = mepElement.GetLocationCurveCurve();

                if (curve is not Line) return insertedUnionFittings;

                var startPoint = curve.GetEndPoint(0);
                var endPoint = curve.GetEndPoint(1);

                var direction = curve.GetVectorOfCurve();
                var normal = direction.CrossProduct(XYZ.BasisZ).Normalize();

                // Ordered by distance from the start because each split continues on the piece
                // returned by the previous one. For example, points given as 7 then 3 along the
                // pipe are processed as 3 then 7.
                splitPoints = splitPoints.OrderBy(p => startPoint.DistanceTo(p)).ToList();

                var reconnectElements = new List<Element>();
                var connectedSideElements = mepElement.GetMepCurvesSideElementsWithInCurveConnectorType();
                if (!connectedSideElements.IsNullOrEmptyIList())
                {
                    // A split point that lands on a tap's origin is dropped, so no union is placed
                    // where a side element connects.
                    splitPoints.RemoveAll(x => connectedSideElements.Any(c => x.IsTwoPointsEqualByDoubleComparison(c.OriginOnParentLocation)));

                    foreach (var connector in connectedSideElements)
                        connector.Disconect();

                    // The original element, and each piece split off later, are collected as
                    // candidates for reattaching the disconnected taps at the end.
                    reconnectElements.Add(mepElement);
                }

                double offset = 0;
                Element splittingElement = mepElement;
                var splitedElements = new List<Element>();

                foreach (var point in splitPoints)
                {
                    var spliteadPoint = point + (normal * offset);

                    // Regenerating before each split keeps geometry and connectors current after
                    // the previous split and fitting.
                    _doc.RegenerateDocument();
                    var sTransaction = new SubTransaction(_doc);
                    sTransaction.Start();
                    // A failing split rolls back only its own subtransaction. The loop goes on
                    // with the next point and the same element.
                    try
                    {
                        var splitedElement = splittingElement.SplitElement(spliteadPoint);

                        if (splittingElement != null && splitedElement != null && !connectedSideElements.IsNullOrEmptyIList())
                            reconnectElements.Add(splitedElement);

                        if (splitedElement == null)
                        { sTransaction.Commit(); continue; }

                        splitedElements.Add(splitedElement);
                        splittingElement = splitedElement;

                        _doc.RegenerateDocument();

                        // A union is added only when exactly two connectors meet at the split
                        // point and they pass CheckConnectors. A fitting that fails
                        // CheckUnionConnectors is dropped and not returned.
                        var connectors = _doc.GetConnectorsAtPoint(spliteadPoint);

                        if (connectors is { Count: 2 } && connectors[0].CheckConnectors(connectors[1]))
                        {
                            var unionFitting = FittingUtils.NewUnionFitting(_doc, connectors[0], connectors[1], direction);

                            _doc.RegenerateDocument();

                            List<Connector> connectorsArray = null;

                            if (!MepCurveUtils.CheckUnionConnectors(ref unionFitting, mepElement, ref connectorsArray))
                            {
                                _doc.RegenerateDocument();

                                unionFitting = null;
                            }

                            if (unionFitting != null)
                            {
                                ElementTransformUtils.MoveElement(_doc, unionFitting.Id, XYZ.Zero);

                                _doc.RegenerateDocument();

                                splittingElement = splitedElement;
                                insertedUnionFittings.Add(unionFitting);
                            }
                            else
                                splittingElement = splitedElement;
                        }

                        sTransaction.Commit();
                    }
                    catch
                    {
                        sTransaction.RollBack();
                    }
                }

                try
                {
                    // Committing and restarting the shared transaction stores the splits and
                    // fittings before their types are changed.
                    SmartConnectionsGlobalTransaction.Transaction.Commit();
                    SmartConnectionsGlobalTransaction.Transaction.Start();
                }
                catch { }

                for (int i = 0; i < insertedUnionFittings.Count; i++)
                {
                    var uFitting = insertedUnionFittings[i];

                    // Fittings already of the configured union type are left as they are. Each
                    // changed fitting is committed right away.
                    if (uFitting.Symbol.Id != _unionSymbol.Id)
                    {
                        uFitting.ChangeTypeId(_unionSymbol.Id);

                        try
                        {
                            SmartConnectionsGlobalTransaction.Transaction.Commit();
                            SmartConnectionsGlobalTransaction.Transaction.Start();
                        }
                        catch { }
                    }
                }

                // Connectors at the curve's original start and end points are joined again after
                // all splits.
                ConnectorUtils.ConnectAtPoint(_doc, startPoint);
                ConnectorUtils.ConnectAtPoint(_doc, endPoint);

                // Taps are reattached only when some were disconnected above, using the original
                // element and the split pieces.
                if (!reconnectElements.IsNullOrEmptyIList() && !connectedSideElements.IsNullOrEmptyIList())
                    ConnectorConnectedToElementConnector.Reconnect(connectedSideElements, reconnectElements);
            }
            catch {  }

            return insertedUnionFittings;
        }
    }
}
