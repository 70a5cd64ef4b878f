/*
 * Reads curtain-wall mullions into serialisable MullionObject records and prepares them to be
 * rebuilt as framing beams. ConnectSameMullionsToOne fills family and type dictionaries, then
 * merges collinear touching pieces of one type into a single record. For each merged axis it calls
 * SolidIntersectionOfSelectedMullionInGroupedCurtainWall, which sets the end extensions and lists
 * the neighbours at each end. FindLeftSideFrame and then FindBottomFrame flag frame members, and
 * that order matters because the bottom search skips left-side verticals. The flags drive the
 * family and position choice; CreateBeam, CutCopeMullion and AssignStartAndEndMullionsIdForCut
 * then work from the serialised XML endpoints and the neighbour ids.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.Extentions.Serialization;
using XYZ = Autodesk.Revit.DB.XYZ;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Wpf.Extensions;
using Autodesk.Revit.UI;
using Autodesk.Revit.Creation;
using System.Xml.Serialization;
using Document = Autodesk.Revit.DB.Document;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel.Classes
{
    /// <summary>
    /// One mullion, or a chain of merged mullions, in two forms: public fields and properties that
    /// XmlSerializer writes, and [XmlIgnore] live Revit objects that only exist while the model is
    /// open. The static helpers compute the layout, and the instance methods build and join beams
    /// from the serialised half.
    /// </summary>
    public class MullionObject
    {
        #region properties to serialise

        /// <summary>
        /// Stays -1 until ExtractBasicInfo copies the element id; both FindMullionById overloads
        /// treat -1 as "no id" and never match it.
        /// </summary>
        public long Id = -1;
        public string Guid { get; set; }
        public string FamilyName { get; set; }
        public string FamilyTypeName { get; set; }
        /// <summary>
        /// Serialised endpoints. Draw, both CreateBeam overloads and CutCopeMullion read only
        /// these, never the [XmlIgnore] locStart and locEnd, so these must be filled before any of
        /// those calls.
        /// </summary>
        public PelreLiaCutPoint locStartXML { get; set; }
        public PelreLiaCutPoint locEndXML { get; set; }
        /// <summary>
        /// When ConnectSameMullionsToOne absorbs a piece it adds that piece's length to this value,
        /// so a root record ends with the sum of its chain.
        /// </summary>
        public double MullionLenght { get; set; }
        /// <summary>
        /// Set from the solid-intersection pass. It is the distance the axis is lengthened at that
        /// end: 0 when nothing touches that end or when an angle or frame rule cancels it.
        /// </summary>
        public double StartExtension { get; set; }
        public double EndExtension { get; set; }
        /// <summary>
        /// True only when StartExtension is above 0.0001 and the first neighbour found at the start
        /// has isFrame set.
        /// </summary>
        public bool StartFrame { get; set; }
        public bool EndFrame { get; set; }
        /// <summary>
        /// Set when StartExtension is above 0.0001, meaning the start was lengthened into a
        /// neighbour and needs a cut there.
        /// </summary>
        public bool StartCut { get; set; }
        public bool EndCut { get; set; }
        public bool isMullion { get; set; }
        /// <summary>
        /// Not serialised. ConnectSameMullionsToOne reads it from the neighbouring records to
        /// decide StartFrame and EndFrame.
        /// </summary>
        [XmlIgnore]
        public bool isFrame { get; set; }
        /// <summary>
        /// Set by FindLeftSideFrame on the vertical nearest the grid origin and on the chain that
        /// follows it. DefinePositionForMullion and FindBottomFrame both read it.
        /// </summary>
        public bool LeftSideFrame { get; set; }
        public bool ElementIsVertical { get; set; }
        public bool ElementIsBottomFrame { get; set; }
        public bool Busp { get; set; }
        /// <summary>
        /// One of the beam family labels picked by DefineTypeFamilyForMullion; it stays null until
        /// that method runs.
        /// </summary>
        public string TypeFamily { get; set; }
        /// <summary>
        /// -1, 0 or 1, assigned by DefinePositionForMullion. It stays at 0 for records that never
        /// pass through that method.
        /// </summary>
        public int Position;
        /// <summary>
        /// Id of the mullion this one is cut against at its start, or -1 when none was found.
        /// AssignStartAndEndMullionsIdForCut sets it.
        /// </summary>
        public long StarExtentionMullionId = -1;
        public long EndExtentionMullionId = -1;

        #endregion
        [XmlIgnore]
        private Dictionary<long, MullionObject> _listOfMullionsConectedToThisMullion;
        /// <summary>
        /// Lazily created on first read, so the getter never returns null. Keys are the Id of each
        /// absorbed piece. Dictionary.Add throws on a repeated key, so each piece must be absorbed
        /// only once.
        /// </summary>
        [XmlIgnore]
        public Dictionary<long, MullionObject> ListOfMullionsConectedToThisMullion { get { if (_listOfMullionsConectedToThisMullion == null) { _listOfMullionsConectedToThisMullion = new Dictionary<long, MullionObject>(); } return _listOfMullionsConectedToThisMullion; } set { _listOfMullionsConectedToThisMullion = value; } }
        [XmlIgnore]
        public Mullion Mullion { get; set; }
        [XmlIgnore]
        public ElementId ElementId { get; set; }
        /// <summary>
        /// The axis used by every geometric step. ConnectSameMullionsToOne replaces it with the
        /// merged, extended line, so after that call it may span several Revit elements.
        /// </summary>
        [XmlIgnore]
        public Curve LocationCurveCurve { get; set; }
        [XmlIgnore]
        public GridLinesObject LocationCurveGridLinesObject { get; set; }
        /// <summary>
        /// Working endpoints. The constructor sets them from the location curve, and
        /// ConnectSameMullionsToOne overwrites them with the extended ends. The frame-chain
        /// searches compare them with 0.001 tolerance.
        /// </summary>
        [XmlIgnore]
        public XYZ locStart { get; set; }
        [XmlIgnore]
        public XYZ locEnd { get; set; }
        [XmlIgnore]
        public ElementId FamilyId { get; set; }
        [XmlIgnore]
        public ElementId FamilyTypeId { get; set; }
        /// <summary>
        /// Neighbours whose faces touch the start of the axis, as found by the solid intersection.
        /// Only element [0] is later used to resolve the cut partner. It is null when nothing was
        /// found.
        /// </summary>
        [XmlIgnore]
        public List<MullionObject> mullionsOnStartPoint { get; set; }
        [XmlIgnore]
        public List<MullionObject> mullionsOnEndPoint { get; set; }

        /// <summary>
        /// Parameterless constructor that XmlSerializer needs when it reads records back; it leaves
        /// every live Revit property null.
        /// </summary>
        public MullionObject() { }

        /// <summary>
        /// Both extract steps read the same element. Basic info sets the ids that the merge and
        /// lookup code compare, and location info sets the curve and endpoints.
        /// </summary>
        public MullionObject(Mullion mullion)
        {
            Mullion = mullion;

            ExtractBasicInfo(mullion);

            ExtractLocationInfo(mullion);
        }

        /// <summary>
        /// Endpoint 0 becomes locStart and endpoint 1 becomes locEnd, following the direction of
        /// the element's own location curve. ConnectSameMullionsToOne may reverse that direction
        /// later.
        /// </summary>
        private void ExtractLocationInfo(Mullion mullion)
        {
            LocationCurveCurve = mullion.LocationCurve;
            locStart = CurveUtils.GetEndPoint(LocationCurveCurve, 0);
            locEnd = CurveUtils.GetEndPoint(LocationCurveCurve, 1);
        }

        /// <summary>
        /// Id comes through IntOrLong so that it matches the long keys used across all the
        /// dictionaries. Family data is copied only when the symbol chain is complete; otherwise
        /// FamilyId, FamilyTypeId and the two names stay null.
        /// </summary>
        private void ExtractBasicInfo(Mullion mullion)
        {
            ElementId = mullion.Id;
            Id = mullion.Id.IntOrLong();
            Guid = mullion.UniqueId;
            // Mullion derives from FamilyInstance, so the cast always succeeds; the checks only
            // guard against a missing symbol or family.
            if(((FamilyInstance)mullion).Symbol != null && ((FamilyInstance)mullion).Symbol.Id != null 
                && ((FamilyInstance)mullion).Symbol.Family != null && ((FamilyInstance)mullion).Symbol.Family.Id != null
                )
            {
                FamilyId = ((FamilyInstance)mullion).Symbol.Family.Id;
                FamilyTypeId = ((FamilyInstance)mullion).Symbol.Id;
                FamilyName = ((FamilyInstance)mullion).Symbol.Family.Name;
                FamilyTypeName = ((FamilyInstance)mullion).Symbol.Name;
            }
        }
             

        /// <summary>
        /// Draws the serialised axis as a model line, plus a direction vector, in the given
        /// document. Any failure is swallowed, so a record that cannot be drawn produces nothing
        /// and raises no error.
        /// </summary>
        public void Draw(Document document, XYZ origin, double angleForRotation, XYZ axisVector)
        {
            try
            {
                // Draw reads the XML endpoints, so it works for records loaded from XML that have
                // no live Mullion.
                Autodesk.Revit.DB.XYZ start = locStartXML.GetXYZ();
                Autodesk.Revit.DB.XYZ end = locEndXML.GetXYZ();
                // With an origin, the stored points are treated as relative: they are shifted by
                // origin and then rotated about origin around axisVector by angleForRotation.
                // Without an origin they are drawn as stored.
                if (origin != null)
                {
                    start = start + origin;
                    end = end + origin;


                    start = TransformUtils.GetPointRotated(start, origin, axisVector, angleForRotation);
                    end = TransformUtils.GetPointRotated(end, origin, axisVector, angleForRotation);
                }


                // The vector is only a visual aid and has its own empty catch, so a failure there
                // still lets the line be drawn.
                try
                {
                    DrawUtils.DrawVector(document, start, VectorUtils.GetVector(start, end));
                }
                catch
                {

                }

                // After the line is drawn, its line style is switched to the first style named
                // "Medium Lines". If no style has that name, the default style is kept.
                ModelLine modelLine = DrawUtils.DrawLine(document, start, end);
                if (modelLine != null)
                {
                    Element LineStyle = null;
                    // The loop stops at the first match, so only the first style with that exact,
                    // case-sensitive name is used.
                    foreach (Element element in SubComponentsUtils.GetLineStyles(modelLine))
                    {
                        if (element != null)
                        {
                            if (element.Name.Equals("Medium Lines"))
                            {
                                LineStyle = element;
                                break;
                            }
                        }
                    }
                    if (LineStyle != null)
                    {
                        (modelLine as CurveElement).LineStyle = LineStyle;
                    }
                }
            }
            catch
            {
            }
        }
                
        /// <summary>
        /// Function defines type family for mullion by mullion properties
        /// </summary>
        /// <param name="mullionObject">Current mullion</param>
        internal static void DefineTypeFamilyForMullion(ref MullionObject mullionObject)
        {
            // The label depends on three flags. Any isMullion record gets EU_TS-Beam whatever its
            // direction. A non-mullion vertical gets EU_ES-Beam. A non-mullion horizontal gets
            // EU_OD-Beam if it is the bottom frame, and EU_ES-Beam otherwise. FindBottomFrame must
            // therefore run first.
            if (mullionObject != null)
            {
                if (mullionObject.ElementIsVertical)
                {
                    if (mullionObject.isMullion)
                    {
                        mullionObject.TypeFamily = "EU_TS-Beam";
                    }
                    else
                    {
                        mullionObject.TypeFamily = "EU_ES-Beam";
                    }

                }
                else
                {
                    if (mullionObject.isMullion)
                    {
                        mullionObject.TypeFamily = "EU_TS-Beam";
                    }
                    else
                    {
                        if (mullionObject.ElementIsBottomFrame)
                        {
                            mullionObject.TypeFamily = "EU_OD-Beam";
                        }
                        else
                        {
                            mullionObject.TypeFamily = "EU_ES-Beam";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps each record to a side: 0 for isMullion. For other verticals, -1 when LeftSideFrame
        /// and 1 otherwise. For other horizontals, 1 when ElementIsBottomFrame and -1 otherwise.
        /// For example, a non-mullion horizontal bottom frame gets 1 and the top frame gets -1. A
        /// null record is left alone.
        /// </summary>
        internal static void DefinePositionForMullion(ref MullionObject mullionObject)
        {
            if (mullionObject != null)
            {
                if (mullionObject.isMullion)
                {
                    mullionObject.Position = 0;
                }
                else
                {
                    if (mullionObject.ElementIsVertical)
                    {
                        if (mullionObject.LeftSideFrame)
                        {
                            mullionObject.Position = -1;
                        }
                        else
                        {
                            mullionObject.Position = 1;
                        }

                    }
                    else
                    {
                        if (mullionObject.ElementIsBottomFrame)
                        {
                            mullionObject.Position = 1;
                        }
                        else
                        {
                            mullionObject.Position = -1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills four caller-owned dictionaries in one pass, all keyed by IntOrLong ids: family id
        /// to Family, mullion type id to MullionType, type id to the records of that type, and
        /// family id to the set of its type ids. Records without a live Mullion, type or family are
        /// skipped and appear in none of them.
        /// </summary>
        internal static void FillFamiliesAndTypesAndInstanceDictionariesForMullions(List<MullionObject> mullionCollection,
            Dictionary<long, Family> mullionFamilies, Dictionary<long, Dictionary<long, long>> mullionFamillyTypeFamilyConnectionDictionary,
            Dictionary<long, MullionType> mullionTypes, Dictionary<long, List<MullionObject>> mullionTypeInstances)
        {
            foreach (var m in mullionCollection)
            {
                // Records failing any of these checks are never grouped. That means
                // ConnectSameMullionsToOne also leaves them out of its output list.
                if (m != null && m.Mullion != null && m.Mullion.MullionType != null && m.Mullion.MullionType.Id != null
                    && ((FamilyInstance)m.Mullion).Symbol != null && ((FamilyInstance)m.Mullion).Symbol.Family != null
                    && ((FamilyInstance)m.Mullion).Symbol.Family.Id != null
                    )
                {
                    if (!mullionFamilies.ContainsKey(((FamilyInstance)m.Mullion).Symbol.Family.Id.IntOrLong()))
                    {
                        mullionFamilies.Add(((FamilyInstance)m.Mullion).Symbol.Family.Id.IntOrLong(), ((FamilyInstance)m.Mullion).Symbol.Family);
                    }
                    // The first record of a type creates both the type entry and its instance
                    // list. Later records of the same type only append to that list, so the list
                    // keeps the order of mullionCollection.
                    if (!mullionTypes.ContainsKey(m.Mullion.MullionType.Id.IntOrLong()))
                    {
                        mullionTypes.Add(m.Mullion.MullionType.Id.IntOrLong(), m.Mullion.MullionType);
                        mullionTypeInstances.Add(m.Mullion.MullionType.Id.IntOrLong(), new List<MullionObject>() { m });

                    }
                    else
                    {
                        if (mullionTypes.ContainsKey(m.Mullion.MullionType.Id.IntOrLong()))
                        {
                            mullionTypeInstances[m.Mullion.MullionType.Id.IntOrLong()].Add(m);
                        }
                    }
                    // The inner dictionary works as a set of type ids: key and value are both the
                    // type id. It is later used to walk each family's types in turn.
                    if (!mullionFamillyTypeFamilyConnectionDictionary.ContainsKey(((FamilyInstance)m.Mullion).Symbol.Family.Id.IntOrLong()))
                    {
                        mullionFamillyTypeFamilyConnectionDictionary.Add(((FamilyInstance)m.Mullion).Symbol.Family.Id.IntOrLong(), new Dictionary<long, long>());
                        if (!mullionFamillyTypeFamilyConnectionDictionary[((FamilyInstance)m.Mullion).Symbol.Family.Id.IntOrLong()].ContainsKey(m.Mullion.MullionType.Id.IntOrLong()))
                        {
                            mullionFamillyTypeFamilyConnectionDictionary[((FamilyInstance)m.Mullion).Symbol.Family.Id.IntOrLong()].Add(m.Mullion.MullionType.Id.IntOrLong(), m.Mullion.MullionType.Id.IntOrLong());
                        }
                    }
                    else
                    {
                        if (!mullionFamillyTypeFamilyConnectionDictionary[((FamilyInstance)m.Mullion).Symbol.Family.Id.IntOrLong()].ContainsKey(m.Mullion.MullionType.Id.IntOrLong()))
                        {
                            mullionFamillyTypeFamilyConnectionDictionary[((FamilyInstance)m.Mullion).Symbol.Family.Id.IntOrLong()].Add(m.Mullion.MullionType.Id.IntOrLong(), m.Mullion.MullionType.Id.IntOrLong());
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Connect same mullions to one
        /// </summary>
        /// <param name="mullionsCollection">Collection of muionObjects</param>
        /// <param name="isFrameMullion">If it is frame</param>
        public static void ConnectSameMullionsToOne(ref List<MullionObject> mullionsCollection,  bool isFrameMullion,
            UIApplication uiapp,
            CurtainGridObject _curtainGridObject, Dictionary<long, MullionObject> _contourMullionsCollection, Dictionary<long, MullionObject> _insideMullionsCollection,
            List<GridLinesObject> _gridLinesCollectionV, List<GridLinesObject> _gridLinesCollectionU)
        {
            // Merging is done per type. Within the records of one mullion type, pieces whose
            // curves are collinear and share an endpoint within 0.0001 are folded into the first
            // untouched piece. That root then gets the merged, reoriented, extended axis. On
            // return the ref list holds only the roots and the pieces that were never absorbed.
            if (mullionsCollection != null && mullionsCollection.Count > 0)
            {
                Dictionary<long, Family> mullionFamilies = new Dictionary<long, Family>();
                Dictionary<long, Dictionary<long, long>> mullionFamillyTypeFamilyConnectionDictionary = new Dictionary<long, Dictionary<long, long>>();
                Dictionary<long, MullionType> mullionTypes = new Dictionary<long, MullionType>();
                Dictionary<long, List<MullionObject>> mullionTypeInstances = new Dictionary<long, List<MullionObject>>();

                FillFamiliesAndTypesAndInstanceDictionariesForMullions(mullionsCollection, mullionFamilies, mullionFamillyTypeFamilyConnectionDictionary,
                    mullionTypes, mullionTypeInstances);

                // If nothing could be grouped, for example when every record lacked a live
                // Mullion, the ref list is left exactly as passed in.
                if (mullionFamilies != null && mullionFamilies.Count > 0 &&
                    mullionFamillyTypeFamilyConnectionDictionary != null && mullionFamillyTypeFamilyConnectionDictionary.Count > 0 &&
                    mullionTypes != null && mullionTypes.Count > 0
                    &&
                    mullionTypeInstances != null && mullionTypeInstances.Count > 0)
                {
                    List<MullionObject> leftMullions = new List<MullionObject>();
                    List<MullionObject> connectedMullions = new List<MullionObject>();

                    List<MullionObject> connectedMullionsForChangingList = new List<MullionObject>();

                    // Holds every piece absorbed into some root. A root itself is never added,
                    // which is how the final filter keeps roots and drops absorbed pieces.
                    Dictionary<long, MullionObject> usedMullions = new Dictionary<long, MullionObject>();


                    // The outer walk goes family by family and type by type, so pieces only merge
                    // with pieces of the same mullion type.
                    foreach (var mf in mullionFamilies)
                    {
                        if (mf.Value != null)
                        {
                            var currentFamilyTypeFamilyConnectionDictionary = mullionFamillyTypeFamilyConnectionDictionary[mf.Key];
                            foreach (var t in currentFamilyTypeFamilyConnectionDictionary)
                            {
                                List<MullionObject> allMullionsOfTypeUnderConcertn = mullionTypeInstances[t.Key];
                                foreach (var m in mullionTypeInstances[t.Key])
                                {
                                    HashSet<long> elementIdsToExlude = new HashSet<long>();

                                    elementIdsToExlude.Add(m.Mullion.Id.IntOrLong());//will exclude id of the main element from horizontal solid intersection calculation

                                    // A piece already absorbed into an earlier root is skipped
                                    // here, so each element ends up in exactly one chain.
                                    if (m != null && !usedMullions.ContainsKey(m.ElementId.IntOrLong()))
                                    {

                                        // startPoint and endPoint begin as the root's own ends and
                                        // grow outward as neighbours are absorbed. The comparisons
                                        // below test against these moving ends, not against the
                                        // root's original curve.
                                        XYZ startPoint = CurveUtils.GetEndPoint(m.LocationCurveCurve, 0);
                                        XYZ endPoint = CurveUtils.GetEndPoint(m.LocationCurveCurve, 1);
                                        // The scan restarts whenever a piece is absorbed, so
                                        // pieces listed before a newly joined one are retested
                                        // against the moved ends.
                                        for (int i = 0; i < allMullionsOfTypeUnderConcertn.Count; i++)
                                        {
                                            if (allMullionsOfTypeUnderConcertn[i] != null && allMullionsOfTypeUnderConcertn[i].ElementId.IntOrLong() != m.ElementId.IntOrLong()
                                                && !usedMullions.ContainsKey(allMullionsOfTypeUnderConcertn[i].ElementId.IntOrLong())
                                                )
                                            {
                                                XYZ currentStartPoint = CurveUtils.GetEndPoint(allMullionsOfTypeUnderConcertn[i].LocationCurveCurve, 0);
                                                XYZ currentEndPoint = CurveUtils.GetEndPoint(allMullionsOfTypeUnderConcertn[i].LocationCurveCurve, 1);
                                                // Collinearity is tested against the root's original
                                                // LocationCurveCurve. A piece must lie on the same
                                                // line and touch one of the current chain ends.
                                                if (CurveUtils.IsCollinearCurves(m.LocationCurveCurve, allMullionsOfTypeUnderConcertn[i].LocationCurveCurve))
                                                {
                                                    // 0.0001 is the tolerance for two ends coinciding.
                                                    // Pieces that overlap without sharing an endpoint
                                                    // are not merged.
                                                    if (startPoint.DistanceTo(currentStartPoint) < 0.0001 || startPoint.DistanceTo(currentEndPoint) < 0.0001 ||
                                                        endPoint.DistanceTo(currentStartPoint) < 0.0001 || endPoint.DistanceTo(currentEndPoint) < 0.0001
                                                       )
                                                    {
                                                        // Only the first matching case moves an end.
                                                        // Example: root (0,0,0)-(0,0,10) meets a piece
                                                        // (0,0,10)-(0,0,20); endPoint equals
                                                        // currentStartPoint, so endPoint becomes (0,0,20). A
                                                        // later piece (0,0,20)-(0,0,30) then matches the new
                                                        // end.
                                                        bool changeIndex = false;
                                                        if (!changeIndex && startPoint.DistanceTo(currentStartPoint) < 0.0001)
                                                        {
                                                            startPoint = currentEndPoint;
                                                            changeIndex = true;
                                                        }

                                                        if (!changeIndex && startPoint.DistanceTo(currentEndPoint) < 0.0001)
                                                        {
                                                            startPoint = currentStartPoint;
                                                            changeIndex = true;
                                                        }

                                                        if (!changeIndex && endPoint.DistanceTo(currentStartPoint) < 0.0001)
                                                        {
                                                            endPoint = currentEndPoint;
                                                            changeIndex = true;
                                                        }

                                                        if (!changeIndex && endPoint.DistanceTo(currentEndPoint) < 0.0001)
                                                        {
                                                            endPoint = currentStartPoint;
                                                            changeIndex = true;
                                                        }

                                                        // Records the absorbed piece by Id for the later id
                                                        // lookups, adds its length to the root, and marks it
                                                        // used so no other root can take it.
                                                        m.ListOfMullionsConectedToThisMullion.Add(allMullionsOfTypeUnderConcertn[i].Id, allMullionsOfTypeUnderConcertn[i]);
                                                        m.MullionLenght += allMullionsOfTypeUnderConcertn[i].MullionLenght;
                                                        if (!usedMullions.ContainsKey(allMullionsOfTypeUnderConcertn[i].ElementId.IntOrLong()))
                                                        {
                                                            usedMullions.Add(allMullionsOfTypeUnderConcertn[i].ElementId.IntOrLong(), allMullionsOfTypeUnderConcertn[i]);
                                                        }

                                                        if (!elementIdsToExlude.Contains(allMullionsOfTypeUnderConcertn[i].ElementId.IntOrLong()))
                                                        {
                                                            elementIdsToExlude.Add(allMullionsOfTypeUnderConcertn[i].ElementId.IntOrLong());//will exclude id of the additional element from horizontal solid intersection calculation
                                                        }

                                                        // Setting i to -1 makes the loop's i++ restart the
                                                        // scan at 0 against the extended chain ends.
                                                        if (changeIndex)
                                                        {
                                                            i = -1;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        var ns = VectorUtils.GetVectorOfCurve(m.LocationCurveCurve);

                                        // The merged axis runs from the outermost start to the
                                        // outermost end of the chain.
                                        Line levelAxis = LineUtils.NewLineBound(startPoint, endPoint);
                                        if (CurveUtils.IsHorizontal(levelAxis))//always ms from left to right here
                                        {
                                            // A horizontal axis is reversed when it runs against
                                            // the curtain grid's LocationCurveDirection, so all
                                            // horizontal roots point the same way along the wall.
                                            if (levelAxis.Direction.IsAlmostEqualTo(-_curtainGridObject.LocationCurveDirection))
                                            {
                                                XYZ pointToSwap = startPoint;
                                                startPoint = endPoint;
                                                endPoint = pointToSwap;
                                                levelAxis = LineUtils.NewLineBound(startPoint, endPoint);
                                            }
                                        }
                                        else
                                        {
                                            // A vertical axis is matched to the direction of the
                                            // first V grid line. With no V grid lines it keeps
                                            // whatever direction the merge produced.
                                            if (VectorUtils.IsVertical(levelAxis.Direction))
                                            {
                                                if (_gridLinesCollectionV != null && _gridLinesCollectionV.Count > 0)
                                                {
                                                    if (levelAxis.Direction.IsAlmostEqualTo(-((_gridLinesCollectionV[0].Curve) as Line).Direction))
                                                    {
                                                        XYZ pointToSwap = startPoint;
                                                        startPoint = endPoint;
                                                        endPoint = pointToSwap;
                                                        levelAxis = LineUtils.NewLineBound(startPoint, endPoint);
                                                    }
                                                }
                                            }
                                        }

                                        //here we have level axis from which we can calculate solid intersection below
                                        //1.We need to calculate real depth of this mullion
                                        //2.Then we need to create line one level up, so it will emulate - level which will cut our verticals
                                        Parameter paramSight = ParameterUtilsAc.GetParameter(m.Mullion.MullionType, (BuiltInParameter)(-1007351));
                                        // Stays 0 when the type lacks this parameter. In that case
                                        // the offset line below coincides with the merged axis.
                                        double currentMullionTypeDepth = 0;
                                        if (paramSight != null)
                                        {
                                            currentMullionTypeDepth = paramSight.AsDouble();
                                        }

                                        // Both ends move opposite to the wall's Orientation by
                                        // that value. This builds the line that is tested against
                                        // neighbouring solids.
                                        XYZ startPoint2 = startPoint + -_curtainGridObject.CurtainGridWall.Orientation * currentMullionTypeDepth;
                                        XYZ endPoint2 = endPoint + -_curtainGridObject.CurtainGridWall.Orientation * currentMullionTypeDepth;

                                        Line levelAxisFromTop = LineUtils.NewLineBound(startPoint2, endPoint2);

                                        // Output slots for the intersection call. The extensions
                                        // stay 0 and the lists stay null when no neighbour touches
                                        // that end.
                                        double startExtension = 0;
                                        double endExtension = 0;
                                        List<MullionObject> startPointMullions = null;
                                        List<MullionObject> endPointMullions = null;

                                        // The candidate list is rebuilt for every root from both
                                        // the contour and inside collections, so frame and inner
                                        // mullions are tested alike. Only the root and its
                                        // absorbed pieces are excluded.
                                        List<MullionObject> allMullions = new List<MullionObject>();

                                        foreach (var mCon in _contourMullionsCollection)
                                        {
                                            allMullions.Add(mCon.Value);
                                        }

                                        foreach (var mIn in _insideMullionsCollection)
                                        {
                                            allMullions.Add(mIn.Value);
                                        }

                                        // Passing the offset line, not the merged axis, means
                                        // faces are hit where the neighbour's solid lies on that
                                        // offset line.
                                        SolidIntersectionOfSelectedMullionInGroupedCurtainWall(uiapp, levelAxisFromTop, elementIdsToExlude, allMullions,
                                                    _contourMullionsCollection, _insideMullionsCollection,
                                            ref startExtension, ref endExtension, ref startPointMullions, ref endPointMullions,
                                            _curtainGridObject.CurtainGridWall.Orientation,
                                            isFrameMullion);


                                        m.StartExtension = startExtension;
                                        m.EndExtension = endExtension;
                                        // 0.0001 separates a real extension from zero. Only a real
                                        // extension marks a cut, and only then is the first start
                                        // neighbour checked for isFrame.
                                        if (m.StartExtension > 0.0001)
                                        {
                                            m.StartCut = true;
                                            if (startPointMullions != null)
                                            {
                                                // Only the first neighbour decides StartFrame, and
                                                // AssignStartAndEndMullionsIdForCut also reads only
                                                // index 0.
                                                if (startPointMullions[0].isFrame)
                                                {
                                                    m.StartFrame = true;
                                                }
                                            }
                                        }
                                        if (m.EndExtension > 0.0001)
                                        {
                                            m.EndCut = true;
                                            if (endPointMullions != null)
                                            {
                                                if (endPointMullions[0].isFrame)
                                                {
                                                    m.EndFrame = true;
                                                }
                                            }
                                        }

                                        // Kept on the root so that
                                        // AssignStartAndEndMullionsIdForCut can later turn these
                                        // neighbours into cut partner ids.
                                        m.mullionsOnStartPoint = startPointMullions;
                                        m.mullionsOnEndPoint = endPointMullions;

                                        // The endpoints, passed through LineUtils.LengthenLine
                                        // with the two extensions, become the root's new axis and
                                        // working endpoints. LocationCurveCurve now describes the
                                        // extended chain, not the original element.
                                        LineUtils.LengthenLine(ref startPoint, ref endPoint, startExtension, endExtension);
                                        m.LocationCurveCurve = LineUtils.NewLineBound(startPoint, endPoint);
                                        m.locStart = startPoint;
                                        m.locEnd = endPoint;

                                        // ElementIsVertical is only ever set to true here, and
                                        // only for roots. Records that are skipped keep their
                                        // earlier value, false by default.
                                        if (VectorUtils.IsVertical((m.LocationCurveCurve as Line).Direction))
                                        {
                                            m.ElementIsVertical = true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Second pass in the same family and type order: everything not absorbed
                    // survives. That is every root plus every piece with no collinear, touching
                    // partner.
                    foreach (var mf in mullionFamilies)
                    {
                        if (mf.Value != null)
                        {
                            var currentFamilyTypeFamilyConnectionDictionary = mullionFamillyTypeFamilyConnectionDictionary[mf.Key];
                            foreach (var t in currentFamilyTypeFamilyConnectionDictionary)
                            {
                                foreach (var m in mullionTypeInstances[t.Key])
                                {
                                    if (!usedMullions.ContainsKey(m.ElementId.IntOrLong()))
                                    {
                                        leftMullions.Add(m);
                                    }
                                }
                            }
                        }
                    }

                    // Replaces the caller's list through ref; absorbed pieces stay reachable only
                    // through their root's ListOfMullionsConectedToThisMullion.
                    mullionsCollection = leftMullions;


                }
            }
        }

        /// <summary>
        /// Calculates dimensions of extensions for current mullion, if it overlaps something
        /// </summary>
        /// <param name="uiapp"></param>
        /// <param name="mullionLine">curve of which we check intersection for solid(form of elements in model)</param>
        /// <param name="elementIdsToExclude">elements to exclude from calculation(current element, which other elements)</param>
        /// <param name="allMullions">collection in which we search for mullions to cut with</param>
        /// <param name="contourMullionsCollection"></param>
        /// <param name="insideMullionsCollection"></param>
        /// <param name="startExtension">this is out put. Here we return the calculated size of the extension at the start of the mullion</param>
        /// <param name="endExtension">this is out put. Here we return the calculated size of the extension at the end of the mullion</param>
        /// <param name="startPointMullions">this is out put. Here we return the collection of mullions which are next to the start point</param>
        /// <param name="endPointMullions">this is out put. Here we return the collection of mullions which are next to the end point</param>
        /// <param name="curtainOrientation">the orientation of the curtain, main parameter for calculations here</param>
        /// <param name="isFrameMullion"></param>
        public static void SolidIntersectionOfSelectedMullionInGroupedCurtainWall(UIApplication uiapp, Line mullionLine, HashSet<long> elementIdsToExclude,
            List<MullionObject> allMullions, Dictionary<long, MullionObject> contourMullionsCollection, Dictionary<long, MullionObject> insideMullionsCollection,
            ref double startExtension, ref double endExtension, ref List<MullionObject> startPointMullions, ref List<MullionObject> endPointMullions,
            XYZ curtainOrientation,
            bool isFrameMullion = false)
        {
            // For every non-excluded mullion whose solid faces overlap mullionLine, it decides
            // whether the hit is at the start or the end and sets that extension from the
            // neighbour's type parameters. Later hits overwrite earlier values at the same end.
            // Any exception ends the search silently, and the values already written through ref
            // remain.
            try
            {
                XYZ start = CurveUtils.GetEndPoint(mullionLine, 0);
                XYZ end = CurveUtils.GetEndPoint(mullionLine, 1);

                //Here we intersect our mullionDirection (direction to offer on the exterior of the wall (near start of end), based on edge points of HitPoints
                if (allMullions != null && allMullions.Count > 0)
                {
                    // Each candidate's geometry is extracted at Fine detail level, so a mullion
                    // whose type name contains "dummy" is skipped only after that extraction.
                    for (int i = 0; i < allMullions.Count; i++)
                    {
                        // The exclusion set holds the current root and its absorbed pieces, so a
                        // chain never extends against its own members.
                        if (!elementIdsToExclude.Contains(allMullions[i].ElementId.IntOrLong()))
                        {
                            //Check if mullion is not ALREADY cut to the mullion we need to check(if it is - exclude this mullion from intersection calculation)
                            GeometryElement el = GeometryObjectUtils.GetGeometryElement(allMullions[i].Mullion, uiapp.Application.Create, null, true, false, ViewDetailLevel.Fine, null);
                            // Types with "dummy" in their name never act as neighbours; the match
                            // is case-sensitive.
                            if (!allMullions[i].Mullion.MullionType.Name.Contains("dummy") && el != null)
                            {
                                foreach (GeometryObject ge in el)
                                {
                                    if (ge != null)
                                    {
                                        GeometryInstance geometryInstance = ge as GeometryInstance;
                                        if (geometryInstance != null)
                                        {
                                            // Only solids inside geometry instances are examined.
                                            // Solids that sit directly in the element geometry are
                                            // not checked.
                                            GeometryElement instanceGeometry = geometryInstance.GetInstanceGeometry();
                                            if (instanceGeometry != null)
                                            {
                                                foreach (GeometryObject geo in instanceGeometry)
                                                {
                                                    if (geo != null)
                                                    {
                                                        Solid sol = geo as Solid;
                                                        if (sol != null)
                                                        {
                                                            if (sol.Faces != null)
                                                            {
                                                                FaceArrayIterator iter = sol.Faces.ForwardIterator();
                                                                while (iter.MoveNext())
                                                                {
                                                                    if (iter.Current is Face)
                                                                    {
                                                                        Autodesk.Revit.DB.Face face = iter.Current as Autodesk.Revit.DB.Face;
                                                                        // Each face that overlaps the line counts as its own
                                                                        // hit. A neighbour touched by several faces is
                                                                        // therefore added to the start or end list once per
                                                                        // face.
                                                                        if (face.Intersect(mullionLine) == SetComparisonResult.Overlap)
                                                                        {
                                                                            // Both ends of mullionLine are projected onto the
                                                                            // hit face. Only the start projection's distance is
                                                                            // tested below; it decides which end the hit belongs
                                                                            // to.
                                                                            XYZ projectedStart = ProjectionUtils.GetPointProjected(face, start);
                                                                            XYZ projectedEnd = ProjectionUtils.GetPointProjected(face, end);

                                                                            //Here we need to dermine extention of current mullion, using dimensions of other mullions intersector with
                                                                            //Those 'intersting' mullions are indicator of the distance we need to exted current mullion(but only those ones which were pointed in allMullions collection)
                                                                            Parameter interiorExteriorExtention = ParameterUtilsAc.GetParameter(allMullions[i].Mullion.MullionType, (BuiltInParameter)(-1007300));
                                                                            // Each parameter falls back to a second raw
                                                                            // BuiltInParameter value when the first is absent. A
                                                                            // parameter missing in both forms contributes 0.
                                                                            Parameter depthExtention = ParameterUtilsAc.GetParameter(allMullions[i].Mullion.MullionType, (BuiltInParameter)(-1007301));
                                                                            if (depthExtention == null)
                                                                            {
                                                                                depthExtention = ParameterUtilsAc.GetParameter(allMullions[i].Mullion.MullionType, (BuiltInParameter)(-1007321));
                                                                            }
                                                                            if (interiorExteriorExtention == null)
                                                                            {
                                                                                interiorExteriorExtention = ParameterUtilsAc.GetParameter(allMullions[i].Mullion.MullionType, (BuiltInParameter)(-1007320));
                                                                            }
                                                                            // width and depth come from the neighbour's type,
                                                                            // not from the current mullion. The extension
                                                                            // therefore depends on how big the thing being met
                                                                            // is.
                                                                            double width = 0;
                                                                            double depth = 0;
                                                                            if (interiorExteriorExtention != null)
                                                                            {
                                                                                width += interiorExteriorExtention.AsDouble();
                                                                            }
                                                                            if (depthExtention != null)
                                                                            {
                                                                                depth += depthExtention.AsDouble();
                                                                            }

                                                                            //calculate offset start and end point of line here
                                                                            XYZ insectionPoint = null;
                                                                            // Stays true if the intersection step throws, so a
                                                                            // failed check never cancels a contour extension
                                                                            // through the angle rule.
                                                                            bool connectInAngle = true;
                                                                            try
                                                                            {
                                                                                Parameter param = ParameterUtilsAc.GetParameter(allMullions[i].Mullion.MullionType, (BuiltInParameter)(-1007351));
                                                                                double currentMullionTypeDepth = 0;
                                                                                if (param != null)
                                                                                {
                                                                                    currentMullionTypeDepth = param.AsDouble();
                                                                                }

                                                                                // The neighbour's axis is offset against the wall
                                                                                // orientation by its own type value, the same way
                                                                                // the current line was built. The two lines are then
                                                                                // compared on one shifted layer.
                                                                                XYZ tempStart = CurveUtils.GetEndPoint(allMullions[i].LocationCurveCurve, 0);
                                                                                XYZ tempEnd = CurveUtils.GetEndPoint(allMullions[i].LocationCurveCurve, 1);

                                                                                XYZ locStart = tempStart + -curtainOrientation * currentMullionTypeDepth;
                                                                                XYZ locEnd = tempEnd + -curtainOrientation * currentMullionTypeDepth;
                                                                                Line curveTocheck = LineUtils.NewLineBound(locStart, locEnd);

                                                                                // insectionPoint is where the two offset axes cross,
                                                                                // or null when they do not. connectInAngle records
                                                                                // whether they meet square.
                                                                                insectionPoint = IntersectionUtils.GetLinesIntersectionPoint(mullionLine, curveTocheck);
                                                                                connectInAngle = LineUtils.IsLinesPerpendicular(mullionLine, curveTocheck);

                                                                            }
                                                                            catch { }


                                                                            // A face whose projection of start lies within 0.001
                                                                            // of start is treated as touching the start. Every
                                                                            // other face is treated as touching the end whenever
                                                                            // projectedEnd is non-null.
                                                                            if (projectedStart != null && projectedStart.DistanceTo(start) < 0.001)
                                                                            {
                                                                                // Contour neighbours use width + depth. Example:
                                                                                // width 0.1, depth 0.2 gives 0.3. For a frame
                                                                                // mullion the value is reset to 0 when the axes
                                                                                // already cross at start. For a non-frame mullion it
                                                                                // is reset to 0 when the axes are not perpendicular.
                                                                                if (contourMullionsCollection.ContainsKey(allMullions[i].ElementId.IntOrLong()))
                                                                                {
                                                                                    startExtension = width + depth;
                                                                                    if (isFrameMullion && insectionPoint != null)
                                                                                    {
                                                                                        if (insectionPoint.DistanceTo(start) < 0.001)
                                                                                        {
                                                                                            startExtension = 0;
                                                                                        }
                                                                                    }
                                                                                    if (!isFrameMullion && !connectInAngle)
                                                                                    {
                                                                                        startExtension = 0;
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    // A neighbour that is not in the contour collection
                                                                                    // adds only its depth value at the start.
                                                                                    startExtension = depth;
                                                                                }

                                                                                // Created lazily, so a null list tells the caller
                                                                                // that nothing touched this end.
                                                                                if (startPointMullions == null)
                                                                                {
                                                                                    startPointMullions = new List<MullionObject>();
                                                                                }
                                                                                startPointMullions.Add(allMullions[i]);
                                                                            }
                                                                            else
                                                                            {
                                                                                // Same rules as the start, with end in place of
                                                                                // start. The only difference is that a non-contour
                                                                                // neighbour gives width here where the start branch
                                                                                // gives depth.
                                                                                if (projectedEnd != null)
                                                                                {
                                                                                    if (contourMullionsCollection.ContainsKey(allMullions[i].ElementId.IntOrLong()))
                                                                                    {
                                                                                        endExtension = width + depth;

                                                                                        if (isFrameMullion && insectionPoint != null)
                                                                                        {
                                                                                            if (insectionPoint.DistanceTo(end) < 0.001)
                                                                                            {
                                                                                                endExtension = 0;
                                                                                            }
                                                                                        }
                                                                                        if (!isFrameMullion && !connectInAngle)
                                                                                        {
                                                                                            endExtension = 0;
                                                                                        }
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        endExtension = width;
                                                                                    }

                                                                                    if (endPointMullions == null)
                                                                                    {
                                                                                        endPointMullions = new List<MullionObject>();
                                                                                    }
                                                                                    endPointMullions.Add(allMullions[i]);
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
                                ;
                            };

                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marks as left frame the vertical frame record whose endpoint 0 lies closest to the grid
        /// origin, then the vertical records chained from it. Any exception is swallowed and leaves
        /// the flags already set.
        /// </summary>
        public static void FindLeftSideFrame(ref List<MullionObject> frameMullions, CurtainGridObject curtainGridObject)
        {
            try
            {
                if (frameMullions != null && frameMullions.Count > 0)
                {
                    if (curtainGridObject != null)
                    {
                        if (curtainGridObject.origin != null)
                        {
                            // A tie in distance keeps the earlier record, because the comparison
                            // is strict.
                            long leftSideElementId = -1;
                            double distance = double.MaxValue;
                            foreach (MullionObject mf in frameMullions)
                            {
                                if (mf != null)
                                {
                                    if (mf.ElementIsVertical)
                                    {
                                        if (mf.LocationCurveCurve != null)
                                        {
                                            // Only endpoint 0 is measured.
                                            // ConnectSameMullionsToOne has already oriented
                                            // verticals along the first V grid line, so this is
                                            // the same end for every vertical.
                                            double distanceToCheck = curtainGridObject.origin.DistanceTo(CurveUtils.GetEndPoint(mf.LocationCurveCurve, 0));
                                            if (distanceToCheck < distance)
                                            {
                                                distance = distanceToCheck;
                                                leftSideElementId = mf.Id;
                                            }
                                        }
                                    }
                                }
                            }

                            // Without any vertical frame record the id stays -1 and no record is
                            // flagged.
                            if (leftSideElementId != -1)
                            {
                                foreach (MullionObject m in frameMullions)
                                {
                                    if (m != null)
                                    {
                                        if (m.Id == leftSideElementId)
                                        {
                                            m.LeftSideFrame = true;
                                            // The propagation starts at the seed and walks forward
                                            // only. Pieces whose end touches the seed's start are
                                            // not flagged.
                                            SetAllConnectedVerticalMullionsAsLeftSideMullions(m, ref frameMullions);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Follows the chain through records whose locStart meets the current record's locEnd
        /// within 0.001, recursing once per link. The break means only the first adjoining vertical
        /// at each joint is followed.
        /// </summary>
        private static void SetAllConnectedVerticalMullionsAsLeftSideMullions(MullionObject m, ref List<MullionObject> frameMullions)
        {
            foreach (MullionObject m2 in frameMullions)
            {
                if (m2 != null)
                {
                    if (m2.Id != m.Id)
                    {
                        if (m2.ElementIsVertical)
                        {
                            if (m2.LocationCurveCurve != null)
                            {
                                // The test is one-way, start of m2 against end of m, so the walk
                                // goes in the records' start-to-end direction.
                                if (m2.locStart.DistanceTo(m.locEnd) < 0.001)//it means they are adjoin
                                {
                                    m2.LeftSideFrame = true;
                                    SetAllConnectedVerticalMullionsAsLeftSideMullions(m2, ref frameMullions);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like FindLeftSideFrame for horizontals. Records already flagged LeftSideFrame are
        /// skipped, so FindLeftSideFrame must run first for its flags to count here.
        /// </summary>
        public static void FindBottomFrame(ref List<MullionObject> frameMullions, CurtainGridObject curtainGridObject)
        {
            try
            {
                if (frameMullions != null && frameMullions.Count > 0)
                {
                    if (curtainGridObject != null)
                    {
                        if (curtainGridObject.origin != null)
                        {
                            long bottomSideElementId = -1;
                            double distance = double.MaxValue;
                            foreach (MullionObject mf in frameMullions)
                            {
                                if (mf != null)
                                {
                                    // Besides being non-vertical and not left-side, the curve must
                                    // pass CurveUtils.IsHorizontal. A sloped non-vertical member
                                    // can never become the bottom frame.
                                    if (!mf.ElementIsVertical && !mf.LeftSideFrame)
                                    {
                                        if (mf.LocationCurveCurve != null)
                                        {
                                            if (CurveUtils.IsHorizontal(mf.LocationCurveCurve))
                                            {
                                                double distanceToCheck = curtainGridObject.origin.DistanceTo(CurveUtils.GetEndPoint(mf.LocationCurveCurve, 0));
                                                if (distanceToCheck < distance)
                                                {
                                                    distance = distanceToCheck;
                                                    bottomSideElementId = mf.Id;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            if (bottomSideElementId != -1)
                            {
                                foreach (MullionObject m in frameMullions)
                                {
                                    if (m != null)
                                    {
                                        if (m.Id == bottomSideElementId)
                                        {
                                            m.ElementIsBottomFrame = true;

                                            // Chained horizontals must themselves be horizontal
                                            // and not left-side, and must start where the previous
                                            // one ends within 0.001.
                                            SetAllConnectedHorizontalMullionsAsBottomFrameMullions(m, ref frameMullions);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Like the left-side walk, it follows one adjoining member per joint, forward from start
        /// to end only.
        /// </summary>
        private static void SetAllConnectedHorizontalMullionsAsBottomFrameMullions(MullionObject m, ref List<MullionObject> frameMullions)
        {
            foreach (MullionObject m2 in frameMullions)
            {
                if (m2 != null)
                {
                    if (m2.Id != m.Id)
                    {
                        if (!m2.ElementIsVertical && !m2.LeftSideFrame)
                        {
                            if (m2.LocationCurveCurve != null)
                            {
                                if (CurveUtils.IsHorizontal(m2.LocationCurveCurve))
                                {
                                    if (m2.locStart.DistanceTo(m.locEnd) < 0.001)//it means they are adjoin
                                    {
                                        m2.ElementIsBottomFrame = true;
                                        SetAllConnectedHorizontalMullionsAsBottomFrameMullions(m2, ref frameMullions);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches the frame list first and the inside list only when nothing was found there. A
        /// match in the frame list therefore wins when both would match.
        /// </summary>
        public static MullionObject FindMullionById(long id, List<MullionObject> frameMullions, List<MullionObject> insideMullions)
        {
            MullionObject mullion = null;
            try
            {
                if (frameMullions != null && frameMullions.Count > 0)
                {
                    mullion = MullionObject.FindMullionById(id, frameMullions);
                }
                if (mullion == null)
                {
                    if (insideMullions != null)
                    {
                        mullion = MullionObject.FindMullionById(id, insideMullions);
                    }
                }
            }
            catch
            { }
            return mullion;
        }

        /// <summary>
        /// Finds mullion instance in collection by given id
        /// If it is not instance itself, but instance which contains ether
        /// </summary>
        /// <param name="id"></param>
        /// <param name="mullions"></param>
        /// <returns></returns>
        public static MullionObject FindMullionById(long id, List<MullionObject> mullions)
        {
            // A direct Id match returns at once. A match through a record's absorbed-piece list is
            // remembered, but the scan goes on in case a later record has that Id directly.
            // Example: looking up a merged-away piece returns the root that absorbed it.
            MullionObject mullion = null;
            try
            {
                if (mullions != null)
                {
                    if (mullions.Count > 0)
                    {
                        foreach (MullionObject m in mullions)
                        {
                            if (m != null)
                            {
                                // Records whose Id is still -1 are never matched directly, even
                                // when id is -1.
                                if (m.Id != -1 && m.Id == id)
                                {
                                    mullion = m;
                                    break;
                                }
                                else
                                {
                                    // Only the first record whose absorbed list holds id is kept.
                                    // Later ones are ignored unless a direct Id match replaces it.
                                    if (mullion == null)
                                    {
                                        if (m.ListOfMullionsConectedToThisMullion != null)
                                        {
                                            if (m.ListOfMullionsConectedToThisMullion.Count > 0)
                                            {
                                                if (m.ListOfMullionsConectedToThisMullion.ContainsKey(id))
                                                {
                                                    mullion = m;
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
            catch
            { }
            return mullion;
        }

        /// <summary>
        /// Builds the beam from the XML endpoints, shifted by originAssembly and then by yOffset
        /// along Y. It is placed with the document's NewFamilyInstance overload for a curve,
        /// symbol, level and beam type. Failures are logged and give null.
        /// </summary>
        public FamilyInstance CreateBeam(Document doc, FamilySymbol familySymbol, Level level, double sillHeight, double yOffset, XYZ originAssembly)
        {
            FamilyInstance instance = null;

            try
            {
                XYZ p1Copy = this.locStartXML.GetXYZ();
                XYZ p2Copy = this.locEndXML.GetXYZ();

                // The stored points are treated as relative to the assembly origin, so the same
                // record can be placed at different origins.
                p1Copy = p1Copy + originAssembly;
                p2Copy = p2Copy + originAssembly;

                // Only Y is offset. X and Z are kept after the origin shift.
                p1Copy = new XYZ(p1Copy.X, p1Copy.Y + yOffset, p1Copy.Z);
                p2Copy = new XYZ(p2Copy.X, p2Copy.Y + yOffset, p2Copy.Z);

                Curve curveForBeam = LineUtils.NewLineBound(p1Copy, p2Copy);

                instance = doc.Create.NewFamilyInstance(curveForBeam, familySymbol, level, Autodesk.Revit.DB.Structure.StructuralType.Beam);

            }
            catch (Exception ex)
            {
                LoggerByDataTable.WriteLine(ex.Message);
                instance = null;
            }

            return instance;
        }

        /// <summary>
        /// Chooses the creation route by the symbol's category: a reference-plane based instance
        /// for one category, batch creation through FamilyDocumentUtils for the other. Any other
        /// category returns null. Both routes start from the XML endpoints with yOffset added to Y
        /// and sillHeight added to Z.
        /// </summary>
        public FamilyInstance CreateBeam(Document doc, FamilySymbol familySymbol, Level level, double sillHeight, double yOffset)
        {
            FamilyInstance instance = null;
            try
            {
                XYZ startPoint = this.locStartXML.GetXYZ();
                XYZ endPoint = this.locEndXML.GetXYZ();
                var x1 = startPoint.X;
                var x2 = endPoint.X;
                var y1 = startPoint.Y;
                var y2 = endPoint.Y;
                XYZ p1 = null;
                // When start X minus end X is below 0.0001, start X is shifted by 3e-15 before the
                // line is built. Otherwise the start is used as stored.
                if (startPoint.X - endPoint.X < 0.0001)
                {
                    p1 = new XYZ(startPoint.X - 3e-15, startPoint.Y + yOffset, startPoint.Z + sillHeight);
                }
                else
                {
                    p1 = new XYZ(startPoint.X, startPoint.Y + yOffset, startPoint.Z + sillHeight);
                }
                XYZ p2 = null;
                p2 = new XYZ(endPoint.X, endPoint.Y + yOffset, endPoint.Z + sillHeight);

                Curve curveForBeam = null;

                try
                {
                    // Uses doc.FamilyCreate, so this branch expects doc to contain a reference
                    // plane named "Center (Front/Back)". If the lookup returns null, the GetPlane
                    // call throws and the inner catch leaves instance null.
                    if (familySymbol.Category != null && familySymbol.Category.Id.IntOrLong() == (-2000151))//"Generic Models"
                    {
                        //1. Gets ReferencePlane
                        //2. Gets plane of this RefPlane
                        //3. Projects point into plane
                        //4. Creafrom projected points curve from line
                        ReferencePlane refPlane = CollectorUtils.GetRefPlaneByName("Center (Front/Back)", doc);
                        Plane refPlanePlane = refPlane.GetPlane();

                        // Both endpoints are projected onto the reference plane. The created line
                        // therefore lies in that plane, whatever yOffset placed it off.
                        XYZ point1Moved = ProjectionUtils.PointProjectionOnPlane(refPlanePlane.Normal, refPlanePlane.Origin, p1);
                        XYZ point2Moved = ProjectionUtils.PointProjectionOnPlane(refPlanePlane.Normal, refPlanePlane.Origin, p2);

                        curveForBeam = LineUtils.NewLineBound(point1Moved, point2Moved);

                        // The instance is hosted on the plane's reference and returned at once,
                        // without the level.
                        instance = doc.FamilyCreate.NewFamilyInstance(refPlane.GetReference(), curveForBeam as Line, familySymbol);
                        return instance;
                    }
                    else
                    {
                        if (familySymbol.Category != null && familySymbol.Category.Id.IntOrLong() == (-2001320))//"Structural Framing"
                        {
                            curveForBeam = LineUtils.NewLineBound(p1, p2);

                            //Another way to create beam
                            FamilyInstanceCreationData ficd
                              = doc.Application.Create
                                .NewFamilyInstanceCreationData(
                                  curveForBeam, familySymbol, level,
                                  Autodesk.Revit.DB.Structure.StructuralType.Beam);

                            // A one-item creation-data list is handed to
                            // FamilyDocumentUtils.NewInstances. A throw there is logged with a
                            // localised message and gives null.
                            List<FamilyInstanceCreationData> famInstForCreation = new List<FamilyInstanceCreationData>();
                            famInstForCreation.Add(ficd);
                            ElementSet createdInstances = null;
                            try
                            {
                                createdInstances = FamilyDocumentUtils.NewInstances(doc, famInstForCreation);
                            }
                            catch
                            {
                                LoggerByDataTable.WriteLine(Ac.Mui.Localization.GetString("message007"));
                                return null;
                            }

                            if (createdInstances != null)
                            {
                                if (createdInstances.Size > 0)
                                {
                                    // Returns the first non-null element of the created set. If
                                    // the set is empty or null, instance stays null.
                                    foreach (Element el in createdInstances)
                                    {
                                        if (el != null)
                                        {
                                            instance = el as FamilyInstance;
                                            return instance;
                                        }

                                    }
                                }
                            }
                        }
                        else
                        {
                            // Any category other than the two handled ones creates nothing.
                            return null;
                        }
                    }
                }
                catch
                {
                    instance = null;
                }
            }
            catch (Exception ex)
            {
                LoggerByDataTable.WriteLine(ex.Message);
            }

            return instance;
        }

        /// <summary>
        /// Joins this record's beam to every other inserted beam whose serialised axis crosses this
        /// axis at one of its ends. It uses a cut by default and a cope when cope is true.
        /// Neighbours without an entry in instanceMullionObjectInfo are skipped.
        /// </summary>
        public void CutCopeMullion(Document doc, FamilyInstance mullionInstance, Dictionary<long, MullionObject> instanceMullionObjectInfo,
            List<FamilyInstance> allInsertedMullions, double copingDistance = 0, bool cope = false)
        {
            try
            {
                XYZ start = locStartXML.GetXYZ();
                XYZ end = locEndXML.GetXYZ();
                Line currentMullionLine = LineUtils.NewLineBound(start, end);
                // Each neighbour has its own try, so a failure with one beam still lets the rest
                // be joined.
                foreach (FamilyInstance fi in allInsertedMullions)
                {
                    try
                    {
                        // The instance being joined is skipped by element id, so a beam is never
                        // joined to itself.
                        if (fi.Id.IntOrLong() != mullionInstance.Id.IntOrLong())
                        {
                            if (instanceMullionObjectInfo.ContainsKey(fi.Id.IntOrLong()))
                            {
                                XYZ startForAnotherId = instanceMullionObjectInfo[fi.Id.IntOrLong()].locStartXML.GetXYZ();
                                XYZ endForAnotherId = instanceMullionObjectInfo[fi.Id.IntOrLong()].locEndXML.GetXYZ();
                                Line anotherMullionLine = LineUtils.NewLineBound(startForAnotherId, endForAnotherId);

                                // The intersection is computed from both records' XML axes, not
                                // from the created beams' geometry. The records must therefore
                                // hold the final extended endpoints.
                                XYZ intPoint = IntersectionUtils.GetLinesIntersectionPoint(currentMullionLine, anotherMullionLine);
                                if (intPoint != null)
                                {
                                    // Only crossings within 0.0001 of this axis's start or end
                                    // count. A beam passing through the middle is left alone.
                                    if (start.DistanceTo(intPoint) < 0.0001 || end.DistanceTo(intPoint) < 0.0001)
                                    {
                                        if (!cope)
                                        {
                                            CutBeam(doc, mullionInstance, fi);
                                        }
                                        else
                                        {
                                            CopeBeam(mullionInstance, fi, copingDistance);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    { }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds a coping on mullionInstance against instance and then writes copingDistance into
        /// the instance parameter read through ParameterUtilsAc. Returns true only if both steps
        /// finished. A failure is logged with both beams' family, type and id.
        /// </summary>
        public static bool CopeBeam(FamilyInstance mullionInstance, FamilyInstance instance, double copingDistance)
        {
            bool copeCreated = false;
            try
            {

                mullionInstance.AddCoping(instance);
                // If that parameter is missing, the coping still stays and the result is still
                // true; only the distance is not set.
                var par = ParameterUtilsAc.GetParameter(mullionInstance, (BuiltInParameter)(-1001559));
                if (par != null)
                {
                    ParameterUtilsAc.SetParameterValue(par, copingDistance);
                }
                copeCreated = true;
            }
            catch (Exception ex)
            {
                string name1 = mullionInstance.Symbol.Family.Name + ":" + mullionInstance.Symbol.Name + ":ID - " + mullionInstance.Id.IntOrLong().ToString();
                string name2 = instance.Symbol.Family.Name + ":" + instance.Symbol.Name + ":ID - " + instance.Id.IntOrLong().ToString();

                LoggerByDataTable.WriteLine(string.Format("During cope of mullion '{0}' with mullion '{1}' error occured:'{2}'", name1, name2, ex.Message));
            }
            return copeCreated;
        }

        /// <summary>
        /// Tries a void cut first. When BeamUtils.CantCutVoids returns false or anything throws, it
        /// falls back to a solid-to-solid cut. Returns true if either route added a cut; a refused
        /// or failed fallback is logged with both beams' names and ids.
        /// </summary>
        public static bool CutBeam(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.FamilyInstance oMainBeam, Autodesk.Revit.DB.FamilyInstance oBeam)
        {
            bool cutCreated = false, cutCreatedWithJoinGeometry = false;

            try
            {
                // A true result from CantCutVoids leads to the void cut route, the false result to
                // the solid route.
                if (BeamUtils.CantCutVoids(oMainBeam, oBeam))
                {
                    InstanceVoidCutUtils.AddInstanceVoidCut(doc, oMainBeam, oBeam);
                    cutCreated = true;
                }
                else
                {
                    cutCreatedWithJoinGeometry = true;
                }
            }
            catch
            {
                cutCreatedWithJoinGeometry = true;
            }

            if (cutCreatedWithJoinGeometry)
            {
                try
                {
                    CutFailureReason cantcreateCutReason = default(CutFailureReason);
                    // The check asks whether oBeam can cut oMainBeam, and the cut is then added
                    // with oMainBeam as the first solid. When refused, the CutFailureReason is
                    // written to the log.
                    if (SolidSolidCutUtils.CanElementCutElement(oBeam, oMainBeam, out cantcreateCutReason))
                    {
                        SolidSolidCutUtils.AddCutBetweenSolids(doc, oMainBeam, oBeam, false);
                        cutCreated = true;
                    }
                    else
                    {
                        string name1 = oMainBeam.Symbol.Family.Name + ":" + oMainBeam.Symbol.Name + ":ID - " + oMainBeam.Id.IntOrLong().ToString();
                        string name2 = oBeam.Symbol.Family.Name + ":" + oBeam.Symbol.Name + ":ID - " + oBeam.Id.IntOrLong().ToString();

                        LoggerByDataTable.WriteLine(string.Format("During cut of mullion '{0}' with mullion '{1}' error occured:'{2}'", name1, name2, cantcreateCutReason.ToString()));
                    }
                }
                catch (System.Exception ex)
                {
                    string name1 = oMainBeam.Symbol.Family.Name + ":" + oMainBeam.Symbol.Name + ":ID - " + oMainBeam.Id.IntOrLong().ToString();
                    string name2 = oBeam.Symbol.Family.Name + ":" + oBeam.Symbol.Name + ":ID - " + oBeam.Id.IntOrLong().ToString();

                    LoggerByDataTable.WriteLine(string.Format("During cut of mullion '{0}' with mullion '{1}' error occured:'{2}'", name1, name2, ex.Message));
                }
            }
            return cutCreated;
        }

        /// <summary>
        /// Turns the first start and end neighbours into the ids of the records to cut against. It
        /// searches the inside list first and the frame list second, so a neighbour that was merged
        /// away resolves to its root. Ids stay -1 when no neighbour or owner is found.
        /// </summary>
        internal void AssignStartAndEndMullionsIdForCut(List<MullionObject> mullions, List<MullionObject> frameMullions)
        {
            if (mullionsOnStartPoint != null && mullionsOnStartPoint.Count > 0)
            {
                // Only element [0] is used. If several neighbours were found at one end, the rest
                // are not considered here.
                StarExtentionMullionId = FindIdOfMullionToCutWith(mullions, mullionsOnStartPoint[0].Id);
                if (StarExtentionMullionId == -1)
                {
                    StarExtentionMullionId = FindIdOfMullionToCutWith(frameMullions, mullionsOnStartPoint[0].Id);
                }
            }
            if (mullionsOnEndPoint != null && mullionsOnEndPoint.Count > 0)
            {
                EndExtentionMullionId = FindIdOfMullionToCutWith(mullions, mullionsOnEndPoint[0].Id);
                if (EndExtentionMullionId == -1)
                {
                    EndExtentionMullionId = FindIdOfMullionToCutWith(frameMullions, mullionsOnEndPoint[0].Id);
                }
            }
        }

        /// <summary>
        /// Returns the Id of the first record, other than this one, that either has the given id or
        /// absorbed a piece with it. Returns -1 when none does.
        /// </summary>
        private long FindIdOfMullionToCutWith(List<MullionObject> mullions, long id)
        {
            long tempId = -1;
            foreach (var m in mullions)
            {
                // Skipping this record's own Id stops a chain from naming itself as its cut
                // partner when the neighbour id is one of its own pieces.
                if (Id == m.Id)
                {
                    continue;
                }
                if (m.Id == id)
                {
                    tempId = m.Id;
                    break;
                }
                else
                {
                    // Because the getter creates the dictionary on demand, this test never finds
                    // null. A record with no absorbed pieces simply does not match.
                    if (m.ListOfMullionsConectedToThisMullion != null && m.ListOfMullionsConectedToThisMullion.ContainsKey(id))
                    {
                        tempId = m.Id;
                        break;
                    }
                }
            }

            return tempId;
        }
    }

}
