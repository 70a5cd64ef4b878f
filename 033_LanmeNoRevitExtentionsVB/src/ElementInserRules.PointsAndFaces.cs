/*
 * Part of a rule class that places family instances on or along related elements and supports that
 * placement. GetPointsOnLine and GetPointsOnLine_new sample a curve's extended parameter range,
 * either with a fixed point count or with a fixed spacing laid out by a justification. The two
 * GetSelectedFaceData overloads choose one face crossing by height or by order.
 * InsetElementsPointFace reads each related element from the shared _relatedElements1 table,
 * inserts an instance at its location, regenerates the document, then hands the pair to
 * ProceedFaceFamilyInstance to record it, rotate it, copy parameters and set its level. Smaller
 * helpers translate host types to and from localized labels, delegate lintel insertion to
 * BeamUtils and read the SE extension option from _ruleParameterSet.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace LanmeNo.Revit.Extentions.VB
{
    public partial class ElementInserRules : LanmeNo.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
    {
        /// <summary>
        /// Numeric built-in parameter id, read from the related element in Check4RotateZ1; the cast
        /// lets the number be passed wherever a BuiltInParameter is expected.
        /// </summary>
        private const BuiltInParameter FacingAngleParameter = (BuiltInParameter)(-1001586);
        /// <summary>
        /// Numeric built-in parameter id that ProceedFaceFamilyInstance sets to the related
        /// element's level id on each inserted instance.
        /// </summary>
        private const BuiltInParameter InstanceLevelParameter = (BuiltInParameter)(-1001365);

        /// <summary>
        /// Decides from the instance's facing vector and the related element's tilt whether a
        /// rotation case applies; every path that does not reach a return true falls through to
        /// false.
        /// </summary>
        public bool Check4RotateZ1(FamilyInstance familyInstance, Element relatedElement)
        {
            // Only instances whose facing vector points upward by more than 0.001 in Z can
            // qualify, so horizontal or downward facings return false at once.
            if (familyInstance.FacingOrientation.Z > 0.001)
            {
                // A facing whose Z is within 0.001 of 1 counts as straight up and qualifies
                // without consulting the related element at all.
                if (Math.Abs(familyInstance.FacingOrientation.Z - 1.0) < 0.001)
                {
                    return true;
                }

                double facingAngle = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(relatedElement, FacingAngleParameter);
                // With a nonzero facing angle the test is a bound: the angle between the facing
                // and the Z axis must be smaller than the sum of both angle magnitudes. With a
                // zero facing angle, that angle must instead equal the element's angle with the
                // horizontal plane to within 0.001.
                if (Math.Abs(facingAngle) > 0.001)
                {
                    double familyAlt = LanmeNo.Geometry.AngleUtils.GetAngleWithHorizontalPlain(relatedElement);
                    // AngleTo returns the unsigned angle in radians between the two vectors, so a
                    // facing of (0, 0.866, 0.5) gives about 1.047.
                    double familyFacingOrientationAlt = familyInstance.FacingOrientation.AngleTo(new XYZ(0.0, 0.0, 1.0));
                    double sum = Math.Abs(familyAlt) + Math.Abs(facingAngle);
                    // Worked case: an angle to Z of 1.047, an element angle of 0.5 and a facing
                    // angle of 0.6 give a sum of 1.1, so 1.047 < 1.1 returns true.
                    if (Math.Abs(familyFacingOrientationAlt) < sum)
                    {
                        return true;
                    }
                }
                else if (Math.Abs(LanmeNo.Geometry.AngleUtils.GetAngleWithHorizontalPlain(relatedElement) - familyInstance.FacingOrientation.AngleTo(new XYZ(0.0, 0.0, 1.0))) < 0.001)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps a host type to its display label, passing the English text as the fallback for the
        /// lookup; any member without a case falls back to the enum name.
        /// </summary>
        internal static string TranslateHostTypeName(LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType oHostType)
        {
            switch (oHostType)
            {
                case LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.LocationPoint:
                    return Ac.Mui.Localization.GetString("labelLocationPoint", "Location Point");
                case LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Line:
                    return Ac.Mui.Localization.GetString("labelLine", "Line");
                case LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Ceiling:
                    return Ac.Mui.Localization.GetString("labelCeiling", "Ceiling");
                case LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Wall:
                    return Ac.Mui.Localization.GetString("labelWall", "Wall");
                case LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Face:
                    return Ac.Mui.Localization.GetString("labelFace", "Face");
                case LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.AreaPlan:
                    return Ac.Mui.Localization.GetString("labelAreaPlan", "Area Plan");
                default:
                    // A name produced here matches none of the labels that the string overload
                    // compares against, so it does not translate back to the same member.
                    return oHostType.ToString();
            }
        }

        /// <summary>
        /// Reverse lookup from a display label to a host type, comparing exact strings against each
        /// label in turn.
        /// </summary>
        internal static LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType TranslateHostTypeName(string hostTypeString)
        {
            // Stays at default(HostType), the member whose value is zero, when the string matches
            // no label, including null or empty input.
            LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType TranslateHostTypeName = default;

            // These lookups pass no fallback text, unlike the forward overload, so matching
            // depends on what GetString returns for each key on its own.
            string localMyResourcesYlabelLocationPoint = Ac.Mui.Localization.GetString("labelLocationPoint");
            if ( hostTypeString == localMyResourcesYlabelLocationPoint )
            {
                TranslateHostTypeName = LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.LocationPoint;
            }
            else
            {
                string localMyResourcesYlabelLine = Ac.Mui.Localization.GetString("labelLine");
                if ( hostTypeString == localMyResourcesYlabelLine )
                {
                    TranslateHostTypeName = LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Line;
                }
                else
                {
                    string localMyResourcesYlabelCeiling = Ac.Mui.Localization.GetString("labelCeiling");
                    if ( hostTypeString == localMyResourcesYlabelCeiling )
                    {
                        TranslateHostTypeName = LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Ceiling;
                    }
                    else
                    {
                        string localMyResourcesYlabelWall = Ac.Mui.Localization.GetString("labelWall");
                        if ( hostTypeString == localMyResourcesYlabelWall )
                        {
                            TranslateHostTypeName = LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Wall;
                        }
                        else
                        {
                            string localMyResourcesYlabelFace = Ac.Mui.Localization.GetString("labelFace");
                            if ( hostTypeString == localMyResourcesYlabelFace )
                            {
                                TranslateHostTypeName = LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Face;
                            }
                            else
                            {
                                string localMyResourcesYlabelAreaPlan = Ac.Mui.Localization.GetString("labelAreaPlan");
                                if ( hostTypeString == localMyResourcesYlabelAreaPlan )
                                {
                                    TranslateHostTypeName = LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.AreaPlan;
                                }
                            }
                        }
                    }
                }
            }
            return TranslateHostTypeName;
        }

        /// <summary>
        /// Returns points sampled over the curve's raw parameter range widened by the two
        /// extensions, or null if any call throws.
        /// </summary>
        private List<XYZ> GetPointsOnLine(Curve oCurve, double startExtention, double endExtention, bool fixNumber, int number, double distance, string justification)
        {
            try
            {
                double startLineParameter = oCurve.GetEndParameter(0);
                double endLineParameter = oCurve.GetEndParameter(1);
                // Extensions are applied in parameter units: the start is moved down and the end
                // moved up, so positive values sample beyond the curve ends.
                double start = startLineParameter - startExtention;
                double ende = endLineParameter + endExtention;
                double l = Math.Abs(ende - start);
                double segmentLength = 0.0;
                var lStp = new List<XYZ>();
                XYZ o;
                if (fixNumber)
                {
                    // Fixed count: the range is cut into number-1 equal steps, e.g. range 0..10
                    // with number 5 gives step 2.5 and points at 0, 2.5, 5, 7.5 and 10.
                    segmentLength = l / (number - 1);
                    double startPoint = start;
                    int index = 0;
                    do
                    {
                        // The 0.001 slack keeps the last point at the end when repeated addition
                        // lands a hair past it.
                        if (startPoint > ende + 0.001)
                            break;
                        o = oCurve.Evaluate(startPoint, false);
                        lStp.Add(o);
                        startPoint += segmentLength;
                        index += 1;
                    }
                    while (index <= 999);

                    return lStp;
                }
                else
                {
                    // Spacing mode: distance is used as the parameter step, and the justification
                    // string decides where stepping begins. A string other than S, E, SE or C
                    // yields an empty list.
                    segmentLength = distance;
                    switch (justification)
                    {
                        case "S":
                            {
                                double startPoint = start;
                                int index = 0;
                                do
                                {
                                    if (startPoint > ende + 0.001)
                                        break;
                                    o = oCurve.Evaluate(startPoint, false);
                                    lStp.Add(o);
                                    startPoint += segmentLength;
                                    index += 1;
                                }
                                while (index <= 999);
                                break;
                            }
                        case "E":
                            {
                                // E steps backward from the end, so the list runs from end to
                                // start; e.g. range 0..10 with distance 3 gives 10, 7, 4, 1.
                                double startPoint = ende;
                                int index = 0;
                                do
                                {
                                    if (startPoint < start - 0.001)
                                        break;
                                    o = oCurve.Evaluate(startPoint, false);
                                    lStp.Add(o);
                                    startPoint -= segmentLength;
                                    index += 1;
                                }
                                while (index <= 999);
                                break;
                            }
                        case "SE":
                            {
                                // SE fills from both ends toward the middle: range 0..10 with
                                // distance 3 gives 0, 3 and then 10, 7, in that order. A point
                                // landing exactly on the midpoint is excluded by both loops, since
                                // each stops within 0.001 of it.
                                double aMidLineParameter = start + l / 2;
                                double startPoint = start;
                                int index = 0;
                                // ascending part
                                do
                                {
                                    if (startPoint > aMidLineParameter - 0.001)
                                        break;
                                    o = oCurve.Evaluate(startPoint, false);
                                    lStp.Add(o);
                                    startPoint += segmentLength;
                                    index += 1;
                                }
                                while (index <= 999);
                                // descending part
                                startPoint = ende;
                                index = 0;
                                do
                                {
                                    if (startPoint < aMidLineParameter + 0.001)
                                        break;
                                    o = oCurve.Evaluate(startPoint, false);
                                    lStp.Add(o);
                                    startPoint -= segmentLength;
                                    index += 1;
                                }
                                while (index <= 999);
                                break;
                            }
                        case "C":
                            {
                                // C starts at the midpoint and grows outward: range 0..10 with
                                // distance 3 gives 5, 8 and then 2. The downward half starts one
                                // step below the midpoint so the midpoint is not added twice.
                                double aMidLineParameter = start + l / 2;
                                double startPoint = aMidLineParameter;
                                int index = 0;
                                // ascending part
                                do
                                {
                                    if (startPoint > ende + 0.001)
                                        break;
                                    o = oCurve.Evaluate(startPoint, false);
                                    lStp.Add(o);
                                    startPoint += segmentLength;
                                    index += 1;
                                }
                                while (index <= 999);
                                // descending part
                                startPoint = aMidLineParameter - segmentLength;
                                index = 0;
                                do
                                {
                                    if (startPoint < start - 0.001)
                                        break;
                                    o = oCurve.Evaluate(startPoint, false);
                                    lStp.Add(o);
                                    startPoint -= segmentLength;
                                    index += 1;
                                }
                                while (index <= 999);
                                break;
                            }
                    }

                    return lStp;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Runs once per row of _relatedElements1, inserting one instance per usable related
        /// element; a failure on one row is swallowed so the remaining rows still run.
        /// </summary>
        public void InsetElementsPointFace(UIApplication uiApp, FamilySymbol oFamilySymbol, LanmeNo.ElementExtentions.StorageClasses.InsertedElementData oElementSet, bool top, bool rotateInsertedElements, bool rewriteParameters)
        {
            // One ParameterChanger is built from the whole table and shared by every row's call to
            // ProceedFaceFamilyInstance.
            var parameterChanger = new ParameterChanger(_relatedElements1);
            foreach (DataRow r in _relatedElements1.Rows)
            {
                try
                {
                    Element relatedElement = (Element) r["ElementObject"];
                    // Rows whose element lives in a document other than the active one are
                    // skipped, because insertion and regeneration go through the active document.
                    if (LanmeNo.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, relatedElement.Document) == false)
                        continue;
                    if (relatedElement.Location is null)
                        continue;

                    // The insertion point is the location point itself or the middle of the
                    // location curve; elements with any other kind of location are skipped.
                    XYZ middlePoint = null;
                    if (relatedElement.Location is LocationPoint locationPoint)
                        middlePoint = locationPoint.Point;
                    if (relatedElement.Location is LocationCurve locationCurve)
                        middlePoint = LanmeNo.Geometry.CurveUtils.GetMiddlePointOfCurve(locationCurve.Curve);

                    if (middlePoint is null)
                        continue;

                    Face selectedFace = null;
                    // top is passed through to the insertion helper; the face returned through
                    // selectedFace is not used further here.
                    FamilyInstance insertedElement = InsetElementPointFace(uiApp, relatedElement, oFamilySymbol, middlePoint, top, ref selectedFace, null);

                    try
                    {
                        // Regenerates before rotation and parameter writes so they see the new
                        // instance's current state; a failed regenerate is ignored.
                        uiApp.ActiveUIDocument.Document.Regenerate();
                    }
                    catch (Exception)
                    {
                    }
                    ProceedFaceFamilyInstance(uiApp, ref relatedElement, ref insertedElement, ref parameterChanger, oElementSet, rotateInsertedElements, rewriteParameters);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Completes an inserted instance in a fixed order: record the pair, rotate, copy
        /// parameters, set the level, regenerate. A null instance skips everything except the
        /// regenerate.
        /// </summary>
        private void ProceedFaceFamilyInstance(UIApplication uiApp, ref Element relatedElement, ref FamilyInstance oFamilyInstance, ref ParameterChanger oParameterChanger, LanmeNo.ElementExtentions.StorageClasses.InsertedElementData oElementSet, bool rotateInsertedElements, bool rewriteParameters, double angle = 0.0)
        {
            if (oFamilyInstance is not null)
            {
                // The related element and instance are recorded before any later step can throw,
                // so the pair is kept even if rotation or parameter copying fails.
                oElementSet.AddItem(relatedElement, oFamilyInstance);

                if (rotateInsertedElements == true)
                    Rotate(uiApp, relatedElement, oFamilyInstance, angle, false);

                if (rewriteParameters)
                {
                    oParameterChanger.Change(relatedElement, oFamilyInstance);
                    // Marks the shared flag so other code in the class can tell that parameters
                    // were written during this run.
                    _relatedElementsParametersChanged = true;
                }

                try
                {
                    // The level comes from ElementInfo for the related element; when none is
                    // found, the instance's level is left unchanged.
                    var relatedElementInfo = new ElementInfo(relatedElement, true);
                    Level relatedElementlevel = relatedElementInfo.LevelObject;
                    if (relatedElementlevel is not null)
                    {
                        ElementId relatedElementLevelId = relatedElementlevel.Id;
                        // Failures while reading or writing the level are swallowed, so an
                        // instance that cannot take the level id is left as inserted.
                        LanmeNo.ElementUtils.ParameterUtilsAc.SetParameterValue(oFamilyInstance, InstanceLevelParameter, relatedElementLevelId);
                    }
                }
                catch (Exception)
                {
                }
            }
            try
            {
                // Runs whether or not an instance was produced.
                uiApp.ActiveUIDocument.Document.Regenerate();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Picks the highest point when top is true, otherwise the lowest, returning it with its
        /// matching face. Both results are null for an empty list or on any exception.
        /// </summary>
        private void GetSelectedFaceData(List<XYZ> points, bool top, LanmeNo.Geometry.ElementGeometryType oElementGeometryType, ref List<Autodesk.Revit.DB.Face> facesLocal, ref List<Autodesk.Revit.DB.Face> faces, ref Face oSelectedFace, ref XYZ oSelectedPoint)
        {

            try
            {
                oSelectedFace = null;
                oSelectedPoint = null;
                // The start value makes the first point always win: MinValue for the highest
                // search, MaxValue for the lowest.
                double selectedZ = double.MaxValue;
                if (top == true)
                    selectedZ = double.MinValue;

                for (int index = 0; index <= points.Count - 1; index++)
                {
                    Face face = null;
                    // Faces are read only for the two face geometry types and are matched to
                    // points by index, so faces must be at least as long as points; for other
                    // types the chosen face stays null.
                    if (oElementGeometryType == LanmeNo.Geometry.ElementGeometryType.Face_CollectorFaces || oElementGeometryType == LanmeNo.Geometry.ElementGeometryType.Face_GeoSolidFaces)
                        face = faces[index];
                    double z = points[index].Z;
                    if (top == true)
                    {
                            // The 0.001 slack lets a later point replace the current pick even
                            // when slightly lower. With 5.0 selected, 4.9995 + 0.001 > 5.0, so
                            // 4.9995 wins and near ties go to the last such point.
                            if (z + 0.001 > selectedZ)
                        {
                            oSelectedFace = face;
                            selectedZ = z;
                            oSelectedPoint = points[index];
                        }
                    }
                    else
                    {
                        // Mirror of the top case: a later point up to 0.001 higher still replaces
                        // the lowest pick.
                        if (z - 0.001 < selectedZ)
                        {
                            oSelectedFace = face;
                            selectedZ = z;
                            oSelectedPoint = points[index];
                        }
                    }
                }
            }
            catch (Exception)
            {
                oSelectedFace = null;
                oSelectedPoint = null;
            }
        }

        /// <summary>
        /// Of the crossings of a line with an element's faces, keeps those whose face fits the search
        /// (Horizontal: planar faces facing up or down; any other kind keeps all), and hands them back
        /// as faces and points. The selected crossing is the first kept along the line when it is
        /// linear, else the lowest.
        /// </summary>
        private void GetSelectedFaceData(List<Tuple<Face, XYZ>> elementIntersections, bool isLinear, LanmeNo.Geometry.ElementGeometryType faceGeometrySearchType, out List<Face> faces, out List<XYZ> faceLocations, out Face selectedFace, out XYZ selectedIntersection)
        {
            // A null list is treated as empty. For Horizontal, a planar face is kept when its
            // normal crossed with Z is zero length: (0,0,-1) passes, while (1,0,0) gives (0,-1,0)
            // and is dropped. Non-planar faces are always dropped.
            List<Tuple<Face, XYZ>> kept = (elementIntersections ?? new List<Tuple<Face, XYZ>>())
                .Where(i => faceGeometrySearchType != LanmeNo.Geometry.ElementGeometryType.Horizontal
                            || (i.Item1 is PlanarFace planarFace && planarFace.FaceNormal.CrossProduct(XYZ.BasisZ).IsZeroLength()))
                .ToList();
            faces = kept.Select(i => i.Item1).ToList();
            faceLocations = kept.Select(i => i.Item2).ToList();
            // OrderBy is stable, so among crossings at equal Z the earliest in the input is
            // chosen; an empty kept list leaves both selected outputs null.
            Tuple<Face, XYZ> selected = isLinear ? kept.FirstOrDefault() : kept.OrderBy(i => i.Item2.Z).FirstOrDefault();
            selectedFace = selected?.Item1;
            selectedIntersection = selected?.Item2;
        }

        /// <summary>
        /// Collects the row elements into a set, collapsing duplicates and skipping rows whose
        /// element cannot be read. It then passes them with the family symbols and three rule
        /// values to BeamUtils.Insert.
        /// </summary>
        public void InsetElementsLintel(UIApplication uiApp, System.Collections.Generic.HashSet<FamilySymbol> oFamilySymbolSet, ElementSet oElementSet, LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet oRuleParameterSet)
        {
            var elementSet = new System.Collections.Generic.HashSet<Element>();
            foreach (DataRow r in _relatedElements1.Rows)
            {
                try
                {
                    Element element = (Element) r["ElementObject"];
                    elementSet.Add(element);
                }
                catch (Exception)
                {
                }
            }

            // The two offsets are passed on as the raw strings stored in the rule set.
            string offsetZ = oRuleParameterSet.GetValueString("-1001705");
            string offsetZTop = oRuleParameterSet.GetValueString("-1010103");
            bool cleanHostSection = oRuleParameterSet.GetValueBoolean("-1001205");
            LanmeNo.ElementUtils.BeamUtils.Insert(uiApp, elementSet, oFamilySymbolSet, offsetZ, offsetZTop, cleanHostSection);
        }

        /// <summary>
        /// Returns points sampled over the extended parameter range, or null on any exception.
        /// Through its ref arguments it also reports the step used, the leftover gap at the far end
        /// in Start and Ende modes, and the resolved SE option.
        /// </summary>
        private List<XYZ> GetPointsOnLine_new(Curve oCurve, double startExtention, double endExtention, bool fixNumber, int number, double distance, LanmeNo.Revit.Extentions.InsertElements.InsertElements.Justification _justification, [Optional, DefaultParameterValue(0d)] ref double rest, [Optional, DefaultParameterValue(0d)] ref double segmentLength, [Optional, DefaultParameterValue(LanmeNo.Revit.Extentions.InsertElements.InsertElements.SEExtensionOption.Undefined)] ref LanmeNo.Revit.Extentions.InsertElements.InsertElements.SEExtensionOption optSE)
        {
            try
            {
                // An Undefined option is resolved once from the rule set and written back through
                // the ref, so the recursive call below reuses it.
                if (optSE == LanmeNo.Revit.Extentions.InsertElements.InsertElements.SEExtensionOption.Undefined)
                    optSE = GetSEExtensionOption();

                double startLineParameter = oCurve.GetEndParameter(0);
                double endLineParameter = oCurve.GetEndParameter(1);
                double start = startLineParameter - startExtention;
                double ende = endLineParameter + endExtention;
                // The extended end points are evaluated here, before the ranges are adjusted, and
                // passed to CorrectEndPoints together with the option.
                XYZ startPoint = oCurve.Evaluate(start, false);
                XYZ endpoint = oCurve.Evaluate(ende, false);
                // For a single fixed point, Start drops the end extension and Ende drops the start
                // extension, so the range only reaches past the justified side.
                if (fixNumber && number == 1)
                {
                    if (_justification == LanmeNo.Revit.Extentions.InsertElements.InsertElements.Justification.Start)
                        ende = endLineParameter;
                    if (_justification == LanmeNo.Revit.Extentions.InsertElements.InsertElements.Justification.Ende)
                        start = startLineParameter;
                }
                double l = Math.Abs(ende - start);

                var lStp = new List<XYZ>();
                XYZ o;

                if (fixNumber)
                {
                    // The step is written back to the caller. When number is 1 and the range is
                    // positive, dividing by zero gives an infinite step, so the loop can place at
                    // most the first point.
                    segmentLength = l / (number - 1);
                    double startPointY = start;
                    if (number == 1)
                    {
                        // With a single point, Median and SyncMedian move it to the middle of the
                        // range, and Ende starts it at the range end.
                        if (_justification == LanmeNo.Revit.Extentions.InsertElements.InsertElements.Justification.Median || _justification == LanmeNo.Revit.Extentions.InsertElements.InsertElements.Justification.SyncMedian)
                            startPointY = start + l / 2;
                        if (_justification == LanmeNo.Revit.Extentions.InsertElements.InsertElements.Justification.Start)
                        {
                            startPointY = start;
                            ende = endLineParameter;
                        }
                        if (_justification == LanmeNo.Revit.Extentions.InsertElements.InsertElements.Justification.Ende)
                        {
                            startPointY = ende;
                            ende = endLineParameter;
                        }
                    }
                    int index = 0;
                    do
                    {
                        if (startPointY > ende + 0.001)
                            break;
                        o = oCurve.Evaluate(startPointY, false);
                        lStp.Add(o);
                        startPointY += segmentLength;
                        index += 1;
                    }
                    while (index <= 999);
                    CorrectEndPoints(ref lStp, startPoint, endpoint, optSE);

                    return lStp;
                }

                // Spacing mode: distance becomes the step, and CorrectJustification may change
                // both the justification and the option before the switch.
                segmentLength = distance;
                XYZ lastPOintToStart = null;
                XYZ lastPointToEnd = null;

                CorrectJustification(oCurve, ref _justification, ref optSE);
                switch (_justification)
                {
                    
                    case LanmeNo.Revit.Extentions.InsertElements.InsertElements.Justification.Start:
                        {
                            double startPointY = start;
                            int index = 0;
                            do
                            {
                                if (startPointY > ende + 0.001)
                                {
                                    // On overshoot, rest is the straight distance from the last
                                    // placed point to the curve at ende. For range 0..10 with
                                    // distance 3, points fall at 0, 3, 6 and 9, and rest is the
                                    // distance between the points at 9 and 10.
                                    rest = lStp[lStp.Count - 1].DistanceTo(oCurve.Evaluate(ende, false));
                                    break;
                                }

                                o = oCurve.Evaluate(startPointY, false);
                                lStp.Add(o);
                                startPointY += segmentLength;
                                index += 1;
                            }
                            while (index <= 999);
                            break;
                        }
                    
                    case LanmeNo.Revit.Extentions.InsertElements.InsertElements.Justification.Ende:
                        {
                            double startPointY = ende;
                            int index = 0;
                            do
                            {
                                if (startPointY < start - 0.001)
                                {
                                    // Same as Start but measured from the last point back to the
                                    // curve at start.
                                    rest = lStp[lStp.Count - 1].DistanceTo(oCurve.Evaluate(start, false));
                                    break;
                                }

                                o = oCurve.Evaluate(startPointY, false);
                                lStp.Add(o);
                                startPointY -= segmentLength;
                                index += 1;
                            }
                            while (index <= 999);
                            break;
                        }
                    
                    case LanmeNo.Revit.Extentions.InsertElements.InsertElements.Justification.SyncMedian:
                        {
                            double aMidLineParameter = start + l / 2;
                            double startPointY = start;
                            int index = 0;
                            // ascending part
                            do
                            {
                                if (startPointY > aMidLineParameter - 0.001)
                                    break;
                                o = oCurve.Evaluate(startPointY, false);
                                lStp.Add(o);
                                // The innermost point of each half is remembered so that, after
                                // the switch, the gap left in the middle can be measured.
                                lastPOintToStart = o;
                                startPointY += segmentLength;
                                index += 1;
                            }
                            while (index <= 999);
                            // descending part
                            startPointY = ende;
                            index = 0;
                            do
                            {
                                if (startPointY < aMidLineParameter + 0.001)
                                    break;
                                o = oCurve.Evaluate(startPointY, false);
                                lStp.Add(o);
                                lastPointToEnd = o;
                                startPointY -= segmentLength;
                                index += 1;
                            }
                            while (index <= 999);
                            break;
                        }
                    
                    case LanmeNo.Revit.Extentions.InsertElements.InsertElements.Justification.Median:
                        {
                            double aMidLineParameter = start + l / 2;
                            // Same outward layout as the C case of GetPointsOnLine: midpoint
                            // first, then upward, then downward from one step below the midpoint.
                            double startPointY = aMidLineParameter;
                            int index = 0;
                            // ascending part
                            do
                            {
                                if (startPointY > ende + 0.001)
                                    break;
                                o = oCurve.Evaluate(startPointY, false);
                                lStp.Add(o);
                                startPointY += segmentLength;
                                index += 1;
                            }
                            while (index <= 999);
                            // descending part
                            startPointY = aMidLineParameter - segmentLength;
                            index = 0;
                            do
                            {
                                if (startPointY < start - 0.001)
                                    break;
                                o = oCurve.Evaluate(startPointY, false);
                                lStp.Add(o);
                                startPointY -= segmentLength;
                                index += 1;
                            }
                            while (index <= 999);
                            break;
                        }
                }
                // SyncMedian spacing is only used to count points. For range 0..10 with distance
                // 3, the halves give 0, 3 and 10, 7. The middle gap from 3 to 7 is 4 > 3, so the
                // count becomes 5, and the recursive fixed-count call returns 0, 2.5, 5, 7.5, 10
                // and reports a segmentLength of 2.5.
                if (_justification == LanmeNo.Revit.Extentions.InsertElements.InsertElements.Justification.SyncMedian && fixNumber == false)
                {
                    int pointCount = lStp.Count;
                    if (lastPOintToStart.DistanceTo(lastPointToEnd) > distance)
                        pointCount = lStp.Count + 1;
                    return GetPointsOnLine_new(oCurve, startExtention, endExtention, true, pointCount, distance,
                        LanmeNo.Revit.Extentions.InsertElements.InsertElements.Justification.Start, ref rest, ref segmentLength,
                        ref optSE);
                }
                CorrectEndPoints(ref lStp, startPoint, endpoint, optSE);

                return lStp;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Reads the SEExtensionOption rule value as an integer and casts it to the enum; a missing
        /// parameter, or any exception while reading or converting it, yields Inherit.
        /// </summary>
        private LanmeNo.Revit.Extentions.InsertElements.InsertElements.SEExtensionOption GetSEExtensionOption()
        {
            try
            {
                LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameter ruleParameter = _ruleParameterSet.GetRuleParameter("SEExtensionOption");
                if( ruleParameter != null )
                    return (LanmeNo.Revit.Extentions.InsertElements.InsertElements.SEExtensionOption) Conversions.ToInteger(ruleParameter.ValueString);
            }
            catch (Exception)
            {
            }
            return LanmeNo.Revit.Extentions.InsertElements.InsertElements.SEExtensionOption.Inherit;
        }

    }
}
