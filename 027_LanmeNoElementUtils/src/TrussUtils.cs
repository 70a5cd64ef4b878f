/*
 * Static helpers for Revit trusses. They gather a truss's members or those members' lowest-level
 * sub-components, sort beam members by volume and by chord or web usage, and group member location
 * curves into junction hubs at shared points. They also classify members as top or bottom chords.
 * Other helpers create trusses, find non-structural face-hosted instances near an element, read
 * the "Metal Truss" type parameter, and get wood trusses from the selection or a prompt. Most
 * methods swallow exceptions and return an empty, partial, false, zero or default result instead
 * of throwing.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Geometry;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Utilities;

namespace LanmeNo.ElementUtils
{
    public static class TrussUtils
    {
        /// <summary>
        /// Resets the ref list, then walks the truss members that resolve to an element. A family
        /// instance with sub-components is expanded into its lowest-level sub-components; any other
        /// member is added itself unless its id is already present. An exception ends the walk
        /// silently and leaves what was gathered so far, and a null truss gives an empty list.
        /// </summary>
        public static void GetAllTrussMembers(Truss superComponent, ref List<Element> subComponents)
        {
            subComponents = new List<Element>();
            try
            {
                if (superComponent != null)
                {
                    ICollection<ElementId> mems = superComponent.Members;
                    foreach (ElementId eid in mems)
                    {
                        Element member = CollectorUtils.GetElement(superComponent.Document, eid);
                        if (member != null)
                        {
                            FamilyInstance memberFi = member as FamilyInstance;
                            List<Element> subsMem = SubComponentsUtils.GetSubComponents(memberFi);
                            // A member that isn't a FamilyInstance fails this test and is added as
                            // itself in the else branch.
                            if (memberFi != null && subsMem != null && subsMem.Count > 0)
                            {
                                //do this for lowest level stuff as may have sub families and some have multiple layers
                                SubComponentsUtils.GetAllLowestLevelSubcomonents(memberFi, ref subComponents);
                            }
                            else
                            {
                                if (!subComponents.Any(x => x.Id == member.Id))
                                {
                                    subComponents.Add(member);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Runs GetTrussMembers and returns its second out list, so the result holds every beam
        /// member of nonzero volume, chords and webs alike. The other lists are discarded.
        /// </summary>
        public static List<FamilyInstance> GetAllNonEmptyTrussMembers(this Truss truss)
        {
            List<FamilyInstance> allMembers = new List<FamilyInstance>();
            List<FamilyInstance> justchords = new List<FamilyInstance>();
            List<FamilyInstance> justwebs = new List<FamilyInstance>();
            List<long> chordIDs = new List<long>();
            List<FamilyInstance> nonZeroAllMembers = new List<FamilyInstance>();
            GetTrussMembers(truss, out allMembers, out justchords, out justwebs, out chordIDs, out nonZeroAllMembers);
            return justchords;
        }

        /// <summary>
        /// Walks the truss members once and counts only family instances that BeamUtils.isBeam
        /// accepts. Each of these goes into allMembers. Those whose volume isn't equal to zero
        /// under DoubleUtilities also go into nonZeroVolumeAllMembers and, by StructuralUsage, into
        /// the chord or web list, with chord ids kept index for index with nonZeroVolumeChords. A
        /// nonzero member of any other usage lands only in the all-members lists. Nothing is caught
        /// here, so a null truss throws.
        /// </summary>
        public static void GetTrussMembers(Truss truss, out List<FamilyInstance> allMembers, out List<FamilyInstance> nonZeroVolumeAllMembers, out List<FamilyInstance> nonZeroVolumeChords, out List<long> nonZeroVolumeChordsIds, out List<FamilyInstance> nonZeroVolumeWebs)
        {
            allMembers = new List<FamilyInstance>();
            nonZeroVolumeAllMembers = new List<FamilyInstance>();
            nonZeroVolumeChords = new List<FamilyInstance>();
            nonZeroVolumeChordsIds = new List<long>();
            nonZeroVolumeWebs = new List<FamilyInstance>();

            ICollection<ElementId> mems = truss.Members;
            foreach (ElementId eid in mems)
            {
                FamilyInstance fi = CollectorUtils.GetElement(truss.Document, eid) as FamilyInstance;
                if (fi != null && BeamUtils.isBeam(fi))
                {
                    allMembers.Add(fi);
                    if (!LanmeNo.Utilities.DoubleUtilities.IsDoublesEqual(0, VolumeUtils.GetElementVolume(fi)))
                    {
                        nonZeroVolumeAllMembers.Add(fi);
                        if (fi.StructuralUsage == StructuralInstanceUsage.TrussChord)
                        {
                            nonZeroVolumeChords.Add(fi);
                            nonZeroVolumeChordsIds.Add(fi.Id.IntOrLong());
                        }
                        else if (fi.StructuralUsage == StructuralInstanceUsage.TrussWeb)
                        {
                            nonZeroVolumeWebs.Add(fi);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites the ref list with the members' location curves and merges the points
        /// CurveArrayUtils.GetAllPoints yields for them through PointUtils.GetDistinctPoints. It
        /// then builds one hub per distinct point, listing each member whose curve
        /// CurveUtils.IsOnCurveByDistance places at that point. For example, two chords and a web
        /// meeting at one point give a single hub with those three members. A point whose hub fails
        /// is skipped; an outer failure returns the hubs made so far.
        /// </summary>
        public static List<StorageClasses.ZaltezaHub> CollectAllTrussJunctions(List<FamilyInstance> members, ref List<StorageClasses.FamilyInstanceCurve> memebersLocationCurves, Plane trussLocationLinePlane)
        {
            List<StorageClasses.ZaltezaHub> hubElements = new List<StorageClasses.ZaltezaHub>();
            try
            {
                memebersLocationCurves = ExtractLocationCurvesForTrussMembers(members, trussLocationLinePlane);
                if (memebersLocationCurves != null && memebersLocationCurves.Count > 0)
                {
                    var pts = LanmeNo.Geometry.CurveArrayUtils.GetAllPoints(memebersLocationCurves.Where(c => c.CurveOfInstance != null).Select(c => c.CurveOfInstance).ToList(), false, false);
                    if (pts != null && pts.Count > 0)
                    {
                        var distinctPoints = LanmeNo.Geometry.PointUtils.GetDistinctPoints(pts);
                        if (distinctPoints != null && distinctPoints.Count > 0)
                        {
                            foreach (var junction in distinctPoints)
                            {
                                try
                                {
                                    StorageClasses.ZaltezaHub hubElement = new StorageClasses.ZaltezaHub();
                                    hubElement.Point = junction;
                                    // A member can join several hubs, one for each junction its
                                    // curve touches.
                                    hubElement.ElementsInHub.AddRange(memebersLocationCurves.Where(x => LanmeNo.Geometry.CurveUtils.IsOnCurveByDistance(x.CurveOfInstance, junction)).Select(x => x.InstanceElement).ToList());
                                    hubElements.Add(hubElement);
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return hubElements;
        }

        /// <summary>
        /// Pairs each non-null member that has a location curve with that curve and the given
        /// plane. Members without a curve are left out, so the result can be shorter than the
        /// input. On any exception, including a null list, the curves built so far are returned.
        /// </summary>
        public static List<StorageClasses.FamilyInstanceCurve> ExtractLocationCurvesForTrussMembers(List<FamilyInstance> members, Plane trussLocationLinePlane)
        {
            List<StorageClasses.FamilyInstanceCurve> ficurves = new List<StorageClasses.FamilyInstanceCurve>();
            try
            {
                foreach (FamilyInstance fi in members)
                {
                    if (fi != null)
                    {
                        Curve locCurve = LocationUtils.GetLocationCurveCurve(fi);
                        if (locCurve != null)
                        {
                            ficurves.Add(new StorageClasses.FamilyInstanceCurve(fi, locCurve, trussLocationLinePlane));
                        }
                    }
                }
            }
            catch
            {

            }
            return ficurves;
        }

        /// <summary>
        /// Passes the type and sketch plane ids to the id overload; Truss.Create has to run inside
        /// an open transaction.
        /// </summary>
        public static Truss NewTruss(Document document, TrussType trussType, SketchPlane trussSkechPlane, Curve trussCurve)
        {
            return NewTruss(document, trussType.Id, trussSkechPlane.Id, trussCurve);
        }

        public static Truss NewTruss(Document document, ElementId trussTypeId, ElementId trussSkechPlaneId, Curve trussCurve)
        {
            return Truss.Create(document, trussTypeId, trussSkechPlaneId, trussCurve);
        }

        /// <summary>
        /// Finds non-structural instances, minus the excluded ids, whose bounding boxes meet the
        /// element's bounding box within the filter's tolerance. Of these it keeps only the ones
        /// hosted on a face, with both Host and HostFace set. It returns null, never an empty list,
        /// when nothing matches or any step throws, so callers must check for null.
        /// </summary>
        public static List<FamilyInstance> GetFaceBasedHostedElements(Autodesk.Revit.DB.Document document, Element element, List<ElementId> toExclude)
        {
            List<FamilyInstance> faceBasedHostElements = null;
            try
            {
                // Passing null asks for the model bounding box rather than one tied to a view.
                var outline = element.get_BoundingBox(null).GetOutline();
                if (outline != null)
                {
                    try
                    {
                        var structuralTypeFilter = new ElementStructuralTypeFilter(StructuralType.NonStructural);
                        var boundingBoxIntersectsFilter = new BoundingBoxIntersectsFilter(outline, 10);
                        var collector = new FilteredElementCollector(document).WhereElementIsNotElementType();
                        if (toExclude != null && toExclude.Count > 0)
                        {
                            collector.Excluding(toExclude);
                        }
                        var logicalFilter = new LogicalAndFilter(boundingBoxIntersectsFilter, structuralTypeFilter);
                        var elements = collector.WherePasses(logicalFilter).ToList();
                        if (elements != null && elements.Count > 0)
                        {
                            var faceBase = GeneralUtils.ConvertToList(elements).Where(h => h.Host != null && h.HostFace != null).ToList();
                            if (faceBase != null && faceBase.Count() > 0)
                            {
                                faceBasedHostElements = faceBase.ToList();
                            }
                            else
                            {
                                faceBasedHostElements = null;
                            }
                        }
                    }
                    catch
                    {
                        faceBasedHostElements = null;
                    }
                }
            }
            catch
            {
                faceBasedHostElements = null;
            }
            return faceBasedHostElements;
        }

        /// <summary>
        /// Returns true as soon as one truss type has its "Metal Truss" parameter set. A null list
        /// or an exception during the scan gives false.
        /// </summary>
        public static bool AnyTrussIsMetal(List<Truss> trussed)
        {
            try
            {
                return trussed.Any(x=>IsMetalTrussByMetalTrussParam(x.TrussType)); 
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Reads the type's "Metal Truss" parameter as a non-nullable boolean; if the read throws,
        /// the result stays false.
        /// </summary>
        public static bool IsMetalTrussByMetalTrussParam(TrussType trussType)
        {
            bool result = false;
            try
            {
                result = ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(trussType, "Metal Truss");
            }
            catch
            {

            }
            return result;
        }

        /// <summary>
        /// True only when the truss reports the member's type key as TopChord; if the lookup
        /// throws, the answer is false.
        /// </summary>
        public static bool IsTopChord(Truss truss, FamilyInstance chord)
        {
            try
            {
                if (truss.GetTrussMemberInfo(chord.Id).memberTypeKey == TrussMemberType.TopChord)
                    return true;
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Same check as IsTopChord, made against BottomChord, with the same false on failure.
        /// </summary>
        public static bool IsBottomChord(Truss truss, FamilyInstance chord)
        {
            try
            {
                if (truss.GetTrussMemberInfo(chord.Id).memberTypeKey == TrussMemberType.BottomChord)
                    return true;
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// A nonzero "Face Offset" on the instance or type is taken as half the width, so an offset
        /// of 0.1 gives 0.2. Otherwise the width comes from BeamUtils.GetBeamB. Returns 0 if a read
        /// throws.
        /// </summary>
        public static double GetFlangeValue(Element trussChordOrWeb)
        {
            double flangeNominal = 0;
            try
            {
                //check first if the web/chord has a face offset - look for 'Face Offset' parameter
                var offset = ParameterUtilsAc.GetParameterValueInstaceOrTypeDoubleNotNulable(trussChordOrWeb, "Face Offset");
                if (!LanmeNo.Utilities.DoubleUtilities.IsDoublesEqual(offset, 0))
                {
                    flangeNominal = offset * 2;
                }
                else
                {
                    //no face offset, will have to determine how wide the web/chord is based on the profile size
                    flangeNominal = BeamUtils.GetBeamB(trussChordOrWeb);
                }
            }
            catch
            {

            }
            return flangeNominal;
        }

        /// <summary>
        /// Compares the two members' type keys as the truss reports them; if either lookup throws,
        /// the members count as different.
        /// </summary>
        public static bool IsSameTrussMemberType(Truss truss, FamilyInstance chord1, FamilyInstance chord2)
        {
            try
            {
                TrussMemberInfo info1 = truss.GetTrussMemberInfo(chord1.Id);
                TrussMemberInfo info2 = truss.GetTrussMemberInfo(chord2.Id);
                if (info1.memberTypeKey == info2.memberTypeKey)
                    return true;
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Returns default(TrussMemberType), the enum's zero value, for null inputs, a null info or
        /// a failed lookup. Callers can't tell such a failure from a member whose type has that
        /// value.
        /// </summary>
        public static TrussMemberType GetTrussMemberType(Truss truss, FamilyInstance trussElement)
        {
            try
            {
                if (truss != null && trussElement!=null)
                {
                    var info1 = truss.GetTrussMemberInfo(trussElement.Id);
                    if (info1 != null)
                    {
                        return info1.memberTypeKey;
                    }
                }
            }
            catch
            {

            }
            return default(TrussMemberType);
        }

        /// <summary>
        /// Starts from the current selection filtered to one category id and drops trusses whose
        /// type is marked metal. Only when nothing is left does it prompt the user to pick one
        /// element through WoodTrussSelectionFilter, with a localized message. The returned list is
        /// still empty if the prompt yields nothing.
        /// </summary>
        public static List<Element> GetOrPromptToSelectWoodTruss(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            List<Element> trusses = SelectionUtils.GetElementsFromSelection(uiDoc, new List<long>() { -2009600L });
            if (!CollectionUtils.IsNullOrEmptyIList(trusses))
            {
                trusses.RemoveAll(x => IsMetalTrussByMetalTrussParam((x as Truss).TrussType));
            }
            if (trusses.Count == 0)
            {
                //ask user to select element
                var filterTruss = new WoodTrussSelectionFilter();
            var truss = SelectionUtils.PromptUserToSelectInModel(uiDoc, Autodesk.Revit.UI.Selection.ObjectType.Element, filterTruss, Ac.Mui.Localization.GetString("messagePleaseSelectTruss"));
                if (truss != null)
                {
                    trusses.Add(truss);
                }
            }
            return trusses;
        }

        /// <summary>
        /// Builds a plane at the start point of the truss's location line, using the vector
        /// VectorUtils.GetPerpendicularVectorToCurveUp returns for that line.
        /// </summary>
        public static Plane GetTrussLocationLinePlane(Truss truss)
        {
            Line trussLocationLine = LocationUtils.GetLocationCurveLine(truss);
            return LanmeNo.Geometry.PlaneUtils.NewPlane(VectorUtils.GetPerpendicularVectorToCurveUp(trussLocationLine), trussLocationLine.GetEndPoint(0));
        }
    }
}
