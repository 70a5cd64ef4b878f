/*
 * Wraps Revit's ElementTransformUtils and LinearArray calls to rotate, move, copy and array
 * elements in an open document. Most methods collect ids from the given elements, call the Revit
 * operation and optionally regenerate through DocumentRefreshUtils. The orientation methods first
 * measure an angle against a horizontal line derived from a location line, then rotate a family
 * instance by it. Many methods swallow exceptions and report failure only as false, null or no
 * change, while others let Revit exceptions surface. Only CopyElement opens anything itself, a
 * sub-transaction, so callers must already be inside a Revit transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;

namespace LanmeNo.ElementUtils
{
    /// <summary>
    /// Provides utility methods for transforming Revit elements including rotation, movement, arraying, and copying operations.
    /// </summary>
    public static class TransformationUtils
    {
        /// <summary>
        /// Rotates by angle in radians about axis, following Revit's convention; when regenerate is
        /// true the document is regenerated right after, so later geometry reads see the new
        /// position.
        /// </summary>
        public static void RotateElement(Document document, ElementId elementToRotate, Autodesk.Revit.DB.Line axis, double angle, bool regenerate = true)
        {
            ElementTransformUtils.RotateElement(document, elementToRotate, axis, angle);
            if (regenerate)
            {
                DocumentRefreshUtils.RegenerateDocument(document);
            }
        }

        /// <summary>
        /// Extension form of the overload above, taking document and id from the element itself and
        /// regenerating that element's document.
        /// </summary>
        public static void RotateElement(this Element elementToRotate, Autodesk.Revit.DB.Line axis, double angle, bool regenerate = true)
        {
            Document doc = elementToRotate.Document;
            ElementId id = elementToRotate.Id;
            ElementTransformUtils.RotateElement(doc, id, axis, angle);
            if (regenerate)
            {
                DocumentRefreshUtils.RegenerateDocument(doc);
            }
        }

        /// <summary>
        /// Change location of series of elements
        /// </summary>
        public static void MoveElements
            (List<Element> elements, XYZ translation, bool regenerate)
        {
            // The document comes from the first element and all ids are moved in it; an empty list
            // throws ArgumentOutOfRangeException here before anything moves.
            Document doc = elements[0].Document;
            var eids = new List<ElementId>();

            foreach (var e in elements)
            {
                eids.Add(e.Id);
            }

            //Change location of series of elements
            ElementTransformUtils.MoveElements(doc, eids, translation);

            // Regeneration happens once after the whole batch rather than once per element.
            if (regenerate)
            {
                DocumentRefreshUtils.RegenerateDocument(doc);
            }
        }

        /// <summary>
        /// Moves element1 so the middle point of its bounding box lands on element2's; with a null
        /// view the model bounding boxes are used.
        /// </summary>
        public static void MoveElement2BoundigBoxMiddlePoint
            (Element element1, Element element2, bool regenerate, View view = null)
        {
            BoundingBoxXYZ boundingBox1 = element1.get_BoundingBox(view);
            BoundingBoxXYZ boundingBox2 = element2.get_BoundingBox(view);
            // Either element lacking a box in the view aborts with an exception before anything
            // moves.
            if (boundingBox1 == null || boundingBox2 == null)
                throw new InvalidOperationException("Element has no bounding box in the view.");
            XYZ middlePoint1
                = PointUtils.GetMiddlePoint(boundingBox1.Min, boundingBox1.Max);
            XYZ middlePoint2
                = PointUtils.GetMiddlePoint(boundingBox2.Min, boundingBox2.Max);
            // Offset from box 1's middle to box 2's, e.g. middles (1,1,0) and (4,5,0) give a move
            // of (3,4,0).
            XYZ translation = middlePoint2 - middlePoint1;
            // MoveElement returns false instead of throwing, so that false is turned back into an
            // exception here.
            if (!MoveElement(element1, translation, regenerate))
                throw new InvalidOperationException("Element could not be moved.");
        }

        /// <summary>
        /// Returns false when any argument is null or the move throws, true otherwise; unlike
        /// MoveElement it never regenerates.
        /// </summary>
        public static bool Move(Document document, Element elementToMove, XYZ translation)
        {

            try
            {
                if (document != null && elementToMove != null && translation != null)
                {
                    ElementTransformUtils.MoveElement(document, elementToMove.Id, translation);
                    return true;
                }
            }
            catch (Exception)
            { }
            return false;
        }

        /// <summary>
        /// A zero translation leaves the element in place while still passing it through a move
        /// operation; any exception, including one from a null element, is swallowed.
        /// </summary>
        public static void MoveElementToRefresh(this Element element)
        {
            try
            {
                ElementTransformUtils.MoveElement(element.Document, element.Id, XYZ.Zero);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same idea as MoveElementToRefresh but with a zero-angle rotation about the element's
        /// location line; a null element or a null axis leaves everything untouched.
        /// </summary>
        public static void RotateElementToRefresh(Element element)
        {
            try
            {
                if (element != null)
                {
                    Autodesk.Revit.DB.Line axis = LocationUtils.GetLocationCurveLineAsCopy(element);

                    if (axis != null)
                    {
                        ElementTransformUtils.RotateElement(element.Document, element.Id, axis, 0);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns true only when the move and the optional regeneration both finish; any
        /// exception, including one from a null element, yields false.
        /// </summary>
        public static bool MoveElement(Element element, XYZ translation, bool regenerate)
        {
            try
            {
                var doc = element.Document;
                ElementTransformUtils.MoveElement(doc, element.Id, translation);

                if (regenerate)
                {
                    DocumentRefreshUtils.RegenerateDocument(doc);
                }
                return true;
            }
            catch (Exception)
            { }
            return false;
        }

        /// <summary>
        /// Turns the family instance by the angle between the horizontal line built from
        /// relatedElement's straight location line and the instance's FacingOrientation; every
        /// failure leaves the instance as it was.
        /// </summary>
        public static void RotateFamilyInstanceAlongLocationLine(UIApplication uiApp
           , Element relatedElement, FamilyInstance familyInstance)
        {
            try
            {
                Curve relatedElementLocationCurve = LocationUtils.GetLocationCurveCurve
                    (relatedElement);

                // Only a Line passes this check, so arcs and other curves, as well as a null
                // curve, skip all work.
                if (relatedElementLocationCurve is Autodesk.Revit.DB.Line)
                {
                    Autodesk.Revit.DB.Line relatedElementLocationLine
                        = relatedElementLocationCurve as Autodesk.Revit.DB.Line;

                    //Trường hợp đường gạch là đường cong, không làm gì 
                    if (relatedElementLocationLine != null)
                    {
                        //ĐỂ xoay cửa nếu như người dùng vẽ theo chiều ngược lại
                        //Nên ta phải sửa lại đường location curve theo chiều ngược lại

                        XYZ doorLocation = LocationUtils.GetLocationPointPoint(familyInstance);
                        // The direction of this line is the zero reference for the angle measured
                        // below.
                        Autodesk.Revit.DB.Line horizonLine 
                            = LineUtils.GetHorizontalLineFromStartPoint(relatedElementLocationLine);
                        XYZ horizonLineDir = VectorUtils.GetVectorOfCurve(horizonLine);
                        XYZ doorCrossProduct = VectorUtils.GetFamilyInstanceCrossProduct(familyInstance);
                        // AngleOnPlaneTo measures counterclockwise around doorCrossProduct and
                        // returns a value from 0 up to 2π, e.g. a facing a quarter turn from the
                        // line gives about π/2.
                        double angle = horizonLineDir.AngleOnPlaneTo
                            (familyInstance.FacingOrientation, doorCrossProduct);

                        try
                        {
                            // Angles of 0.001 radians or less count as aligned, so no rotation or
                            // regeneration happens.
                            if (Math.Abs(angle) > 0.001)
                            {
                                // The axis runs through the instance's location point along the
                                // reverse of doorCrossProduct, so rotating by the measured angle
                                // turns the instance in the opposite sense to the measurement.
                                Autodesk.Revit.DB.Line axis = LineUtils.NewLineUnbound
                                    (doorLocation, doorCrossProduct * -1);

                                // The document is taken from the active UI document rather than
                                // from the instance, and the call regenerates afterwards.
                                RotateElement(uiApp.ActiveUIDocument.Document,
                                    familyInstance.Id, axis, angle, true);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Takes a target angle from the caller and rotates only by the difference between it and
        /// the instance's current HandOrientation angle, measured from the horizontal line built
        /// from curve's end points.
        /// </summary>
        public static void RotateFamilyInstanceAlongLocationLineAndHandOrientation(UIApplication uiApp
           , Curve curve, FamilyInstance familyInstance, double angle)
        {
            try
            {
                // A bound line is rebuilt from curve's two end points, so an arc is treated as its
                // chord.
                Autodesk.Revit.DB.Line inputLine = LineUtils.NewLineBound(CurveUtils.GetEndPoint(curve, 0)
                    , CurveUtils.GetEndPoint(curve, 1));

                if (inputLine != null)
                {
                    //ĐỂ xoay cửa nếu như người dùng vẽ theo chiều ngược lại
                    //Nên ta phải sửa lại đường location curve theo chiều ngược lại

                    XYZ doorLocation = LocationUtils.GetLocationPointPoint(familyInstance);

                    Autodesk.Revit.DB.Line horizonLine
                        = LineUtils.GetHorizontalLineFromStartPoint(inputLine);

                    XYZ horizonLineDir = VectorUtils.GetVectorOfCurve(horizonLine);
                    XYZ doorCrossProduct = VectorUtils.GetFamilyInstanceCrossProduct(familyInstance);
                    // Measured the same way as in RotateFamilyInstanceAlongLocationLine, but
                    // against HandOrientation instead of FacingOrientation.
                    double handOrientationAngle = horizonLineDir.AngleOnPlaneTo
                        (familyInstance.HandOrientation, doorCrossProduct);

                    //Góc xoay thêm chính là hiệu số giữa góc người dùng đo và 
                    //trạng thái cũ (cách đo góc theo phần mềm)
                    double realAngle = angle - handOrientationAngle;

                    try
                    {
                        // Worked case: a requested angle of π/2 with a current hand angle of 0.3
                        // gives a rotation of about 1.27 radians; a difference within 0.001 either
                        // way leaves the instance unchanged.
                        if (Math.Abs(realAngle) > 0.001)
                        {
                            Autodesk.Revit.DB.Line axis = LineUtils.NewLineUnbound
                                (doorLocation, doorCrossProduct * -1);

                            RotateElement(uiApp.ActiveUIDocument.Document,
                                familyInstance.Id, axis, realAngle, true);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies the element by translation inside a SubTransaction, which Revit allows only while
        /// an outer transaction is open; returns the copy, or null after rolling the copy back.
        /// </summary>
        public static Element CopyElement(Element element, XYZ translation)
        {
            Document doc = element.Document;
            SubTransaction transaction = new SubTransaction(doc);
            transaction.Start();// Info to rollback back
            try
            {
                ICollection<ElementId> newElementIds
                    = ElementTransformUtils.CopyElement(doc, element.Id, translation);

                List<ElementId> newElementIdList = newElementIds.ToList();

                // Only a copy that produced exactly one new id counts as success; zero or several
                // ids lead to the rollback below.
                if (newElementIdList.Count == 1)
                {
                    DocumentRefreshUtils.RegenerateWithRefreshActiveView(doc);

                    Element newElement = CollectorUtils.GetElement(doc, newElementIdList[0]);

                    if (newElement != null)
                    {
                        // Commit happens only after the new element is found; every other path
                        // reaches the rollback below.
                        transaction.Commit();
                        return newElement;
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached on exceptions, on an unexpected id count and on a failed lookup, undoing the
            // copy in each case.
            transaction.RollBack();
            return null;
        }

        /// <summary>
        /// Array elements in view without association
        /// </summary>
        /// <param name="view">revit view to array elements in</param>
        /// <param name="elements">Selected element set</param>
        /// <param name="number">Count</param>
        /// <param name="moveToLast">Move to LastElement or firstElement</param>
        /// <param name="moveVec">Move Vector</param>
        public static List<Element> ArrayWithoutAssociate(Document document, List<Element> elements
            , int number, bool moveToLast, XYZ moveVec, View view)
        {
            // Exceptions from the list overload are swallowed and turned into null, whereas that
            // overload itself returns an empty list when nothing is arrayed.
            try
            {
                return ArrayWithoutAssociate(elements, document, view, moveToLast, moveVec, number);
            }
            catch (Exception)
            { }
            return null;
        }

        /// <summary>
        /// Array elements in view without association
        /// </summary>
        /// <param name="view">revit view to array elements in</param>
        /// <param name="elements">Selected element set</param>
        /// <param name="number">Count</param>
        /// <param name="moveToLast">Move to LastElement or firstElement</param>
        /// <param name="moveVec">Move Vector</param>
        public static List<Element> ArrayWithoutAssociate(View view, List<Element> elements, int number
            , bool moveToLast, XYZ moveVec)
        {
            try
            {
                // Same delegation with the document taken from view; a null view throws inside the
                // try and also yields null.
                return ArrayWithoutAssociate(elements, view.Document, view, moveToLast, moveVec, number);
            }
            catch (Exception)
            { }
            return null;
        }

        /// <summary>
        /// Arrays one element with count number along moveVector; moveToLast picks
        /// ArrayAnchorMember.Last, otherwise First. Exceptions propagate to the caller.
        /// </summary>
        public static List<Element> ArrayWithoutAssociate(Element element, Document document, View view
            , bool moveToLast, XYZ moveVector, int number)
        {
            var receivedElements = new List<Element>();
            var arrayedElements = new List<ElementId>();
            if (moveToLast)
            {
                arrayedElements
                    = LinearArray.ArrayElementWithoutAssociation(document, view, element.Id
                    , number, moveVector, ArrayAnchorMember.Last).ToList();
            }
            else
            {

                arrayedElements
                    = LinearArray.ArrayElementWithoutAssociation(document, view, element.Id
                    , number, moveVector, ArrayAnchorMember.First).ToList();
            }



            // Ids that CollectorUtils cannot resolve are dropped, so the result can be shorter
            // than the id list Revit returned.
            foreach (ElementId elementId in arrayedElements)
            {
                Element receivedElement = CollectorUtils.GetElement(document, elementId);
                if (receivedElement != null)
                    receivedElements.Add(receivedElement);
            }
            return receivedElements;
        }

        /// <summary>
        /// List form of the single-element overload: ids are gathered first, and an empty id list
        /// skips the Revit call, giving an empty result rather than null.
        /// </summary>
        public static List<Element> ArrayWithoutAssociate(List<Element> elementSet
            , Document document, View view, bool moveToLast, XYZ moveVector, int number)
        {
            var receivedElements = new List<Element>();
            var elementIdSet = new List<ElementId>();
            foreach (Element element in elementSet)
            {
                if (element.Id != null)
                {
                    elementIdSet.Add(element.Id);
                }
            }
            List<ElementId> arrayedElements = new List<ElementId>();
            if (elementIdSet != null && elementIdSet.Count > 0)
            {
                if (moveToLast)
                {
                    arrayedElements = LinearArray.ArrayElementsWithoutAssociation
                        (document, view, elementIdSet, number, moveVector, ArrayAnchorMember.Last)
                        .ToList();
                }
                else
                {
                    arrayedElements = LinearArray.ArrayElementsWithoutAssociation
                        (document, view, elementIdSet, number, moveVector, ArrayAnchorMember.First)
                        .ToList();
                }

                foreach (ElementId elementId in arrayedElements)
                {
                    Element receivedElement = CollectorUtils.GetElement(document, elementId);
                    if (receivedElement != null)
                        receivedElements.Add(receivedElement);
                }
            }
            return receivedElements;
        }

        /// <summary>
        /// Array elements in view without association
        /// </summary>
        /// <param name="view">revit view to array elements in</param>
        /// <param name="selElementSet">Selected element set</param>
        /// <param name="count">Count</param>
        /// <param name="translationToAnchorMember">Move Vector</param>
        public static List<Element> ArrayElementsWithoutAssociation(View view, List<Element> selElementSet
            , int count, XYZ translationToAnchorMember)
        {
            // Always anchors at ArrayAnchorMember.First; null entries and ids that fail to read
            // are skipped, and any other failure, including a null view, returns null.
            try
            {
                List<Element> returnElements = new List<Element>();
                Document document = view.Document;

                List<ElementId> elementIds = new List<ElementId>();

                foreach (Element e in selElementSet)
                {
                    try
                    {
                        if (e != null)
                            elementIds.Add(e.Id);
                    }
                    catch
                    {
                    }
                }

                List<ElementId> arrayedElementIds = LinearArray.ArrayElementsWithoutAssociation(document
                    , view, elementIds, count, translationToAnchorMember, ArrayAnchorMember.First)
                    .ToList();

                // Lookups that fail or return null are skipped one by one, so a single bad id does
                // not discard the rest.
                foreach (ElementId id in arrayedElementIds)
                {
                    try
                    {
                        Element element = CollectorUtils.GetElement(document, id);

                        if (element != null)
                            returnElements.Add(element);
                    }
                    catch
                    {
                    }
                }
                return returnElements;
            }
            catch (Exception)
            { }
            return null;
        }

        /// <summary>
        /// Array an element in view without association
        /// </summary>
        /// <param name="view">revit view to array the element in</param>
        /// <param name="id">element id</param>
        /// <param name="count">Count</param>
        /// <param name="translationToAnchorMember">Move Vector</param>
        /// <param name="arrayAnchorMember">Move to LastElement or firstElement</param>
        public static List<Element> ArrayElementWithoutAssociation(View view, ElementId id
            , int count, XYZ translationToAnchorMember, ArrayAnchorMember arrayAnchorMember)
        {
            // Like the method above but for one id, with the anchor member chosen by the caller; a
            // failure in the Revit call or a null view returns null.
            try
            {
                List<Element> returnElements = new List<Element>();
                Document document = view.Document;

                List<ElementId> arrayedElementIds
                    = LinearArray.ArrayElementWithoutAssociation(document, view, id, count
                    , translationToAnchorMember, arrayAnchorMember).ToList();

                foreach (ElementId i in arrayedElementIds)
                {
                    try
                    {
                        Element element = CollectorUtils.GetElement(document, i);

                        if (element != null)
                            returnElements.Add(element);
                    }
                    catch
                    {
                    }
                }
                return returnElements;
            }
            catch (Exception)
            { }
            return null;
        }
    }
}
