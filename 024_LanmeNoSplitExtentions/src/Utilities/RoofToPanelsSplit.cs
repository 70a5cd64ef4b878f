/*
 * Lets the user pick a face of a roof and rebuilds each face of the chosen layer as its own
 * footprint roof panel, then records which panels came from which source roof. Split drives the
 * flow: selection, then CreateRoofHostSplitModel, then SplitToPanels, then saving host info only
 * if at least one panel was made. CreateRoofHostSplitModel sorts each face's openings into window
 * and system lists and cuts their loops out of the face profile. SplitToPanels later reads those
 * lists, so the sorting must happen first. For each face, SplitToPanels resolves the level and
 * roof type, sets slope and height offset, copies eave-cut values, re-adds openings and persists
 * the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CopyUtils;
using LanmeNo.ElementUtils.CreateElementUtils;
using LanmeNo.GeometryAnalyzer;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.DataClasses;
using LanmeNo.GeometryAnalyzer.HostModel;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Repository;
using LanmeNo.SplitExtentions.Enums;
using LanmeNo.SplitExtentions.Models;
using LanmeNo.SplitExtentions.Persistance.Schemas;
using LanmeNo.SplitExtentions.Resources;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Ac.Mui;

namespace LanmeNo.SplitExtentions.Utilities
{
    /// <summary>
    /// Splits a flat or slope roof into planar panels.
    /// </summary>
    public class RoofToPanelsSplit
    {
        /// <summary>
        /// основной метод для разбития крыши на панели - точка входа
        /// </summary>
        public static Result Split(DocumentContainer docH, LayerType layer = LayerType.Top)
        {
            // The filter is built for the requested layer, so only faces on that side of a roof
            // can be picked.
            var selFilter = new RoofFaceSelectionFilter(docH.AllDocuments, layer);

            var reference = SelectionUtils.PromptUserToSelectAndGetReference(docH.UiApp, ObjectType.PointOnElement, selFilter, Localization.GetString("messageSelectRoofFace", "Select roof face"));
            // A null reference means the user cancelled the selection, so nothing is created.
            if (reference == null)
            {
                return Result.Cancelled;
            }

            Transform lrTransform = null;
            HostObject roof = null;

            var face = RoofUtilities.GetFaceAndRoofByReference(docH.AllDocuments, reference, layer, out roof, out lrTransform);
            // Only elements in the Roofs category go on; anything else, or a missing face, cancels
            // the command.
            if (roof == null || roof.Category == null || roof.Category.Id.IntOrLong() != (long)BuiltInCategory.OST_Roofs || face == null)
            {
                return Result.Cancelled;
            }

            FaceInfo pf = new FaceInfo(face, reference, roof, lrTransform);

            // The model is always built with a Top layer position and without layout curves or a
            // curve schema. The layer argument only decides below which face list gets split.
            var roofM = CreateRoofHostSplitModel(docH, roof as RoofBase, pf, HostInfoPersistanceSchema.CreateRoofSplitHostDataSchema(), null, lrTransform, LayerType.Top, false, true, false);
            if (roofM == null)
            {
                return Result.Cancelled;
            }

            bool isSplit = false;
            // Any layer other than Top or Bottom leaves isSplit false, so the command returns
            // Cancelled without saving.
            if (layer == LayerType.Top)
            {
                isSplit = SplitToPanels(docH, roofM, roofM.HostModel.TopFaces);
            }
            else if (layer == LayerType.Bottom)
            {
                isSplit = SplitToPanels(docH, roofM, roofM.HostModel.BottomFaces);
            }

            if (isSplit)
            {
                // Host info is stored under the source roof's UniqueId and the layer, only after
                // at least one panel was created.
                roofM.HostInfoPersistance.SaveInfo(docH.Doc, roofM.HostModel.HostElement.UniqueId, layer);
                return Result.Succeeded;
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// Builds the split model, then moves window openings and roof or shaft openings out of the
        /// general Openings list of both the top and bottom faces. A null model is returned
        /// unchanged.
        /// </summary>
        public static HostSplitM CreateRoofHostSplitModel(DocumentContainer docH, HostObject host, FaceInfo pf,
            HostInfoPersistanceSchema persistenceSchema, LayoutCurvePersistanceSchema curvePersistanceSchema, Transform tLinked = null, LayerType layerPosition = LayerType.Top, bool update = false, bool init = true, bool fillLayoutCurves = true)
        {
            var roofM = HostSplitM.Create(docH, host as RoofBase, pf, persistenceSchema, curvePersistanceSchema, tLinked, layerPosition, update, init, fillLayoutCurves);
            if (roofM != null)
            {
                // Each side is cleaned only when it has faces; an empty or null list is skipped.
                if (!CollectionUtils.IsNullOrEmptyIList(roofM.HostModel.TopFaces))
                {
                    ClearCurveLoopsFromWindowsOpenings(roofM.HostModel.TopFaces);
                    ClearCurveLoopsFromSystemOpenings(roofM.HostModel.TopFaces);
                }

                if (!CollectionUtils.IsNullOrEmptyIList(roofM.HostModel.BottomFaces))
                {
                    ClearCurveLoopsFromWindowsOpenings(roofM.HostModel.BottomFaces);
                    ClearCurveLoopsFromSystemOpenings(roofM.HostModel.BottomFaces);
                }
            }

            return roofM;
        }

        /// <summary>
        /// For each face, copies window openings into WindowsOpenigsOpenings and removes them from
        /// Openings. It then drops any inner profile loop that matches a window's profile curves.
        /// The face outline therefore has no holes for windows, which ReinsertInstanceOpenings
        /// places again on the new roof.
        /// </summary>
        private static void ClearCurveLoopsFromWindowsOpenings(List<HostFaceM> sideFaces)
        {
            foreach (var hostFace in sideFaces)
            {
                // The same category test is used for both FindAll and RemoveAll, so every window
                // ends up in exactly one of the two lists.
                hostFace.WindowsOpenigsOpenings = hostFace.Openings.FindAll(x => x.Opening?.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows);
                hostFace.Openings.RemoveAll(x => x.Opening?.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows);

                if (!CollectionUtils.IsNullOrEmptyIList(hostFace.HostFaceProfileByVectors?.InnerLoops) && !CollectionUtils.IsNullOrEmptyIList(hostFace.WindowsOpenigsOpenings))
                {
                    for (int i = 0; i < hostFace.HostFaceProfileByVectors.InnerLoops.Count; i++)
                    {
                        // A loop is removed if its curves equal the profile of any window on this
                        // face.
                        if (hostFace.WindowsOpenigsOpenings.Any(so => CurveArrayUtils.AreEqual(so.ProfileCurves, hostFace.HostFaceProfileByVectors.InnerLoops[i])))
                        {
                            hostFace.HostFaceProfileByVectors.InnerLoops.RemoveAt(i);
                            // Stepping the index back after RemoveAt makes the loop check the
                            // element that shifted into slot i. Without this step, the loop that
                            // follows a removed one would be skipped.
                            i--;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Works like the window version, but for roof openings and shaft openings. Both kinds have
        /// their loops cut from the profile, but afterwards only roof openings stay in
        /// SystemOpenigsOpenings for InsertSystemOpenings.
        /// </summary>
        private static void ClearCurveLoopsFromSystemOpenings(List<HostFaceM> sideFaces)
        {
            foreach (var hostFace in sideFaces)
            {
                hostFace.SystemOpenigsOpenings = hostFace.Openings.FindAll(x =>
                    x.Opening?.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_RoofOpening ||
                    x.Opening?.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_ShaftOpening);
                hostFace.Openings.RemoveAll(x =>
                    x.Opening?.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_RoofOpening ||
                    x.Opening?.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_ShaftOpening);

                // Loops are only cleaned when both the profile's inner loops and the system
                // openings list are non-empty.
                if (!CollectionUtils.IsNullOrEmptyIList(hostFace.HostFaceProfileByVectors?.InnerLoops) && !CollectionUtils.IsNullOrEmptyIList(hostFace.SystemOpenigsOpenings))
                {
                    for (int i = 0; i < hostFace.HostFaceProfileByVectors.InnerLoops.Count; i++)
                    {
                        if (hostFace.SystemOpenigsOpenings.Any(so => CurveArrayUtils.AreEqual(so.ProfileCurves, hostFace.HostFaceProfileByVectors.InnerLoops[i])))
                        {
                            hostFace.HostFaceProfileByVectors.InnerLoops.RemoveAt(i);
                            i--;
                        }
                    }
                }

                // Shaft openings are dropped here, after their loops were already removed. Their
                // holes vanish from the profile and are not copied onto the new roof.
                hostFace.SystemOpenigsOpenings.RemoveAll(x => x.Opening?.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_ShaftOpening);
            }
        }

        /// <summary>
        /// Turns each face of the given list into a new footprint roof. Returns true if at least
        /// one face produced a panel that was saved to the host info. An exception on one face
        /// shows an error dialog, and the loop goes on with the next face.
        /// </summary>
        private static bool SplitToPanels(DocumentContainer docH, HostSplitM roofM, List<HostFaceM> faces)
        {
            bool isValid = false;

            // When host sides are already stored from an earlier split, their created panel
            // elements are deleted first.
            if (!CollectionUtils.IsNullOrEmptyIList(roofM.HostInfoPersistance?.HostSides))
            {
                RemovePanelsForUpdate(roofM);
            }

            foreach (var hostFace in faces)
            {
                try
                {
                    var hostSide = roofM.HostInfoPersistance?.HostSides.Find(x => x.Guid == hostFace.Guid);

                    var containsCreatedPanels = hostSide?.ContainsAnyCreatedPanel(hostFace.ParentHostM.DocH.Doc) ?? false;
                    // A face whose stored host side still has created panels in the document is
                    // skipped, so it is not split twice.
                    if (roofM.HostInfoPersistance?.HostSides.Any(x => x.Guid == hostFace.Guid) == true && containsCreatedPanels)
                    {
                        continue;
                    }

                    // The panel's profile comes from the face profile, with window and system
                    // opening loops already removed. A null panel skips the face.
                    var panel = MainPanel.CreateFromProfile(hostFace.ParentHostM.DocH.Doc, hostFace.FaceI, hostFace.ParentHostM.Guid, hostFace.Guid, hostFace.HostFaceProfileByVectors, false);

                    if (panel == null)
                    {
                        continue;
                    }

                    ProfileByVectors fr = panel.PanelProfileCurvesModel;

                    // The profile curves are reoriented before they become the footprint. The
                    // later slope search relies on the BottomSide and TopSide lists of this
                    // profile.
                    ProfileByVectorsAnalyzer.MakeCurvesGoToRightAndTop(fr);

                    CurveArray csNew = fr.ConvertContourCurvesToArray();

                    ModelCurveArray modelLineOut = null;

                    var level = ElementInfoCS.GetLevelByElementInfoCS(roofM.HostModel.HostElement);

                    var rType = (roofM.HostModel.HostElement as RoofBase).RoofType;

                    // For a roof in a linked document, the level is swapped for the host document
                    // level at the same or nearest elevation. The roof type is swapped for the
                    // host type with the same name, or copied in from the link if no such type
                    // exists.
                    if (roofM.HostModel.HostElement.IsElementLinked(roofM.DocH.Doc) == true)
                    {
                        level = LevelUtils.GetLevelByElevationOrNearest(level.Elevation, true, roofM.DocH.Doc);

                        var allRoofTypes = CollectorUtils.GetElementTypesOfClass(roofM.DocH.Doc, typeof(RoofType));
                        if (CollectionUtils.IsNullOrEmptyIList(allRoofTypes) || !allRoofTypes.Any(x => x.Name == rType.Name))
                        {
                            var copyPasteOptions = new CopyPasteOptions();
                            // The duplicate-names handler lets the copy go ahead when type names
                            // clash.
                            copyPasteOptions.SetDuplicateTypeNamesHandler(new HideAndAcceptDuplicateTypeNamesHandler());
                            var copyIds = ElementTransformUtils.CopyElements(roofM.HostModel.HostElement.Document,
                                new List<ElementId>() { rType.Id },
                                roofM.DocH.Doc,
                                Transform.Identity,
                                copyPasteOptions);

                            rType = CollectorUtils.GetElement(roofM.DocH.Doc, copyIds.FirstOrDefault()) as RoofType;
                        }
                        else
                        {
                            rType = allRoofTypes.Find(x => x.Name == rType.Name) as RoofType;
                        }
                    }

                    if (rType != null)
                    {
                        // Horizontal plane at the level's elevation, used to project the new
                        // roof's footprint points.
                        var plane = PlaneUtils.NewPlane(XYZ.BasisZ, new XYZ(0, 0, level.Elevation));

                        // The footprint roof is created flat from the profile curves. modelLineOut
                        // receives the model curves that make up its footprint.
                        var createdRoof = RoofUtilities.NewFootPrintRoof(roofM.DocH.Doc, csNew, level, rType, out modelLineOut);
                        if (createdRoof != null)
                        {
                            List<ModelCurve> csList = modelLineOut.ToList();

                            var roofCurvePoints = CurveUtils.GetPointsOfCurves(csList.Select(x => x.GeometryCurve).ToList(), true, false, false, false);
                            var firstPoint = ProjectionUtils.PointsProjectionOnPlane(plane, roofCurvePoints).FindPoint(XYZ.BasisZ);

                            if (firstPoint != null)
                            {
                                var tPlane = PlaneUtils.NewPlane(XYZ.BasisZ, firstPoint);

                                int multi = 1;
                                // Looks for the profile edge that is parallel to the face's
                                // left-to-right direction, in either sense, first on the bottom
                                // side. If none is there, it takes one from the top side and sets
                                // multi to -1 so the slope is negated. This is the eave edge that
                                // will carry the slope.
                                var curveForSlope = fr.BottomSide.Find(x => x.GetVectorOfCurve().IsAlmostEqualTo(hostFace.FaceVectors.LeftToRight)
                                || x.GetVectorOfCurve().IsAlmostEqualTo(hostFace.FaceVectors.LeftToRight.Negate()));
                                if (curveForSlope == null)
                                {
                                    curveForSlope = fr.TopSide.Find(x => x.GetVectorOfCurve().IsAlmostEqualTo(hostFace.FaceVectors.LeftToRight)
                                    || x.GetVectorOfCurve().IsAlmostEqualTo(hostFace.FaceVectors.LeftToRight.Negate()));
                                    multi = -1;
                                }

                                if (curveForSlope != null)
                                {
                                    var slopeCurveProjection = curveForSlope.CurveProjectionOnPlane(tPlane);
                                    // Finds the footprint curve matching that edge, either as it
                                    // is or after both are projected onto the horizontal plane
                                    // through firstPoint, within a tolerance of 0.0001.
                                    var curveBySlope = csList.Find(x => x.GeometryCurve.AreEqualInAnyDirection(slopeCurveProjection, 0.0001) ||
                                    x.GeometryCurve.CurveProjectionOnPlane(tPlane).AreEqualInAnyDirection(slopeCurveProjection, 0.0001));

                                    if (curveBySlope != null)
                                    {
                                        // The slope comes from the angle between the face's
                                        // bottom-to-top vector and its 2D version, and its tangent
                                        // is passed to Revit. For example, an angle of 30° gives
                                        // tan = 0.577. An edge taken from the top side gives
                                        // -0.577.
                                        var slAngle = hostFace.FaceVectors.BottomToTop.AngleTo(hostFace.FaceVectors.BottomToTop.Get2DVector());

                                        slAngle = Math.Tan(slAngle) * multi;

                                        createdRoof.set_DefinesSlope(curveBySlope, true);
                                        createdRoof.set_SlopeAngle(curveBySlope, slAngle);

                                        // Regeneration applies the new slope before the roof's
                                        // geometry is read below.
                                        roofM.DocH.RegenerateDocument();
                                    }
                                }

                                var moveMidPoint = CurveUtils.GetPointsOfCurves(fr.Profile.AllCurves, true, false, false, false).FindPoint(XYZ.BasisZ);

                                // z1 is +1 when the profile point lies in front of the level plane
                                // by its normal, within 0.017, and -1 otherwise. It is the sign of
                                // the level offset.
                                int z1 = PlaneUtils.IsPointInFrontOfPlaneByNormal(moveMidPoint, plane, false, 0.017) ? 1 : -1;

                                // When the slope came from the top side, a point behind the plane
                                // is still treated as a positive offset.
                                if (z1 == -1 && multi == -1)
                                {
                                    z1 = 1;
                                }

                                var roofMainFaces = createdRoof.GetPlanarFaces(LayerType.Top);
                                List<XYZ> newRoofTopFacePoints = new List<XYZ>();
                                roofMainFaces.ForEach(x => newRoofTopFacePoints.AddRange(x.GetPointsOfFaceEadges()));

                                var pointToMove = newRoofTopFacePoints.FindPoint(XYZ.BasisZ);

                                // For a bottom-side slope, the sign is flipped when the profile
                                // point is not above the new roof's reference point. It is flipped
                                // back to positive when the profile point is the higher one.
                                if (z1 == 1 && multi == 1 && moveMidPoint.Z.IsLessOrEqual(pointToMove.Z))
                                {
                                    z1 = -1;
                                }
                                else if (z1 == -1 && multi == 1 && pointToMove.Z.IsLessOrEqual(moveMidPoint.Z))
                                {
                                    z1 = 1;
                                }

                                // The offset is the vertical gap between the two points, signed by
                                // z1. For example, a profile point at Z = 10 and a roof point at Z
                                // = 7 with z1 = 1 give an offset of 3.
                                var moveDist = moveMidPoint.DistanceTo(new XYZ(moveMidPoint.X, moveMidPoint.Y, pointToMove.Z)) * z1;
                                createdRoof.SetParameterValue(BuiltInParameter.ROOF_LEVEL_OFFSET_PARAM, moveDist);

                                var cRMode = roofM.HostModel.HostElement.GetParameterValueAsInteger(BuiltInParameter.ROOF_EAVE_CUT_PARAM, 33615);
                                // Eave-cut settings are copied only when the source roof's value
                                // differs from the default passed to the read and the profile's
                                // bottom side has an edge collinear with left-to-right within
                                // 0.001. The height is copied before and after the cut mode.
                                if (cRMode != 33615 && !CollectionUtils.IsNullOrEmptyIList(fr.BottomSide) && fr.BottomSide.Any(x => hostFace.FaceVectors.LeftToRight
                                .IsCollinearVectors(x.GetVectorOfCurve(), 0.001)))
                                {
                                    roofM.DocH.RegenerateDocument();

                                    ParameterUtilsAc.CopyParameterValues(roofM.HostModel.HostElement, createdRoof, new List<BuiltInParameter>()
                                    {
                                        BuiltInParameter.ROOF_EAVE_CUT_HEIGHT,
                                    });
                                    ParameterUtilsAc.CopyParameterValues(roofM.HostModel.HostElement, createdRoof, new List<BuiltInParameter>()
                                    {
                                        BuiltInParameter.ROOF_EAVE_CUT_PARAM,
                                    });
                                    ParameterUtilsAc.CopyParameterValues(roofM.HostModel.HostElement, createdRoof, new List<BuiltInParameter>()
                                    {
                                        BuiltInParameter.ROOF_EAVE_CUT_HEIGHT,
                                    });
                                }

                                // Roof openings taken out of the profile are copied onto the new
                                // roof, and window instances are placed on its face.
                                if (!hostFace.SystemOpenigsOpenings.IsNullOrEmptyIList())
                                {
                                    InsertSystemOpenings(docH, createdRoof, hostFace.SystemOpenigsOpenings);
                                }

                                if (!hostFace.WindowsOpenigsOpenings.IsNullOrEmptyIList())
                                {
                                    ReinsertInstanceOpenings(hostFace.WindowsOpenigsOpenings, createdRoof);
                                }

                                // If no side panel can be made, the new roof is deleted and the
                                // face counts as not split.
                                var pQM = SidePanel.CreateFromMainPanel(panel, hostFace.Openings, roofM.DocH.Doc, hostFace.FaceI.R);
                                if (pQM == null)
                                {
                                    roofM.DocH.Doc.Delete(createdRoof.Id);
                                    continue;
                                }

                                panel.SidePanels = new List<SidePanel>() { pQM };

                                // The created roof's UniqueId is kept on the side panel and also
                                // written onto the roof itself. This is what lets
                                // RemovePanelsForUpdate find and delete it on a later run.
                                panel.SidePanels[0].CreatedElementGUID = createdRoof.UniqueId;
                                CreatedPanelPersistanceSchema.SaveInfo(createdRoof, panel.SidePanels[0]);

                                roofM.HostInfoPersistance?.AddSidePanelForHostSide(hostFace, SplitType.Regions, panel, true);
                                isValid = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Autodesk.Revit.UI.TaskDialog.Show(Localization.GetString("messageError", "Error"), ex.Message);
                }
            }

            return isValid;
        }

        /// <summary>
        /// Copies each opening element so that it lands on the new roof. The roof is first moved by
        /// a large horizontal offset, and each opening is copied with the same translation, so
        /// their relative position stays the same. The roof and all copies are then moved back
        /// together by the negated offset. Openings that are not Opening elements are ignored, and
        /// a failed copy is silently skipped.
        /// </summary>
        public static void InsertSystemOpenings(DocumentContainer docH, FootPrintRoof createdRoof, List<HostOpening> systemOpenigsOpenings)
        {
            ElementTransformUtils.MoveElement(docH.Doc, createdRoof.Id, new XYZ(1000000, 1000000, 0));
            var allIds = new List<ElementId>() { createdRoof.Id };
            foreach (var hostOpening in systemOpenigsOpenings)
            {
                try
                {
                    if (hostOpening.Opening is Opening opening)
                    {
                        var newIds = ElementTransformUtils.CopyElements(docH.Doc, new List<ElementId>() { opening.Id },
                            docH.Doc, Transform.CreateTranslation(new XYZ(1000000, 1000000, 0)), new CopyPasteOptions());
                        // Only the first id returned by the copy is collected for the move back.
                        allIds.Add(newIds.ElementAt(0));
                    }
                }
                catch (Exception)
                {
                }
            }
            ElementTransformUtils.MoveElements(docH.Doc, allIds, new XYZ(-1000000, -1000000, 0));
        }

        /// <summary>
        /// Проекция контура curveLoop на плоскость p
        /// </summary>
        private static List<Curve> ProjectOnPlaneByNormal(Plane p, XYZ normal, CurveLoop curveLoop)
        {
            // Each curve is replaced by a straight line between its endpoints, each endpoint
            // projected onto the plane along the given normal through an unbound line and plane
            // intersection. An arc therefore becomes its chord.
            List<Curve> projectedCurves = new List<Curve>();

            foreach (Curve c in curveLoop)
            {
                var p1 = CurveUtils.GetEndPoint(c, 0);
                var p2 = CurveUtils.GetEndPoint(c, 1);

                var l1 = Line.CreateUnbound(p1, normal);
                var l2 = Line.CreateUnbound(p2, normal);

                var newPoint1 = IntersectionUtils.CurvePlaneIntersection(l1, p, true);
                var newPoint2 = IntersectionUtils.CurvePlaneIntersection(l2, p, true);

                projectedCurves.Add(LineUtils.NewLineBound(newPoint1, newPoint2));
            }
            return projectedCurves;
        }

        /// <summary>
        /// Deletes, by stored GUID, every created element of each host side that still has a
        /// created panel in the document. An error on one side is swallowed, and the remaining
        /// sides are still processed.
        /// </summary>
        private static void RemovePanelsForUpdate(HostSplitM roofM)
        {
            if (!CollectionUtils.IsNullOrEmptyIList(roofM.HostInfoPersistance?.HostSides))
            {
                foreach (var hostSide in roofM.HostInfoPersistance.HostSides)
                {
                    try
                    {
                        if (hostSide.ContainsAnyCreatedPanel(roofM.DocH.Doc))
                        {
                            foreach (var panel in hostSide.SidePanels)
                            {
                                DocumentUtils.DeleteElements(roofM.DocH.Doc, new List<string> { panel.CreatedElementGUID });
                            }
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Rotates the new instance so its facing or hand orientation matches the original's. The
        /// original vectors are first mapped through the opening's applied transform when one
        /// exists. The rotation axis is the cross product of the new facing and hand vectors,
        /// passing through lp. Facing is compared first, and hand only when facing already matches.
        /// No rotation happens when the angle is zero.
        /// </summary>
        public static void CorrectRotation(HostOpening ho, FamilyInstance newFamilyInstance, XYZ lp, FamilyInstance opening)
        {

            XYZ originalFaceOrientation = opening.FacingOrientation;
            if (ho.AppliedTransform != null)
            {
                originalFaceOrientation = ho.AppliedTransform.OfVector(originalFaceOrientation);
            }
            XYZ originalHndOrientation = opening.HandOrientation;
            if (ho.AppliedTransform != null)
            {
                originalHndOrientation = ho.AppliedTransform.OfVector(originalHndOrientation);
            }

            var angle = 0d;
            var faceOr = newFamilyInstance.FacingOrientation;
            var hndOr = newFamilyInstance.HandOrientation;
            var newFaceOrientation = faceOr.CrossProduct(hndOr);

            if (!faceOr.IsAlmostEqualTo(originalFaceOrientation))
            {
                angle = faceOr.AngleOnPlaneTo(originalFaceOrientation, newFaceOrientation);
            }
            else if (!hndOr.IsAlmostEqualTo(originalHndOrientation))
            {
                angle = hndOr.AngleOnPlaneTo(originalHndOrientation, newFaceOrientation);
            }

            if (!angle.IsDoublesEqual(0))
            {
                newFamilyInstance.RotateElement(LineUtils.NewLineUnbound(lp, newFaceOrientation), angle);
            }
        }

        /// <summary>
        /// Places a copy of each window family instance on the new roof's top face. The symbol is
        /// looked up in the roof's document by symbol name and family name, and copied across if it
        /// is missing. Only a roof with exactly one top planar face is handled. Instances that are
        /// not work-plane based or one-level-based hosted are not placed. Each failure shows an
        /// error dialog and the loop moves on.
        /// </summary>
        public static void ReinsertInstanceOpenings(List<HostOpening> familyInstanceOpenigsForReinsert, FootPrintRoof createdRoof)
        {
            foreach (var fop in familyInstanceOpenigsForReinsert)
            {
                try
                {
                    FamilyInstance ni = null;
                    XYZ lp = fop.LocationPointTransformed;
                    if (fop.Opening is FamilyInstance tInstance)
                    {

                        var fs = CollectorUtils.GetFamilySymbolBySymbolNameFamilyNameAndCategory(createdRoof.Document, tInstance.Symbol.Name, tInstance.Symbol.Family.Name, null);
                        if (fs == null)
                        {
                            var copyPasteOptions = new CopyPasteOptions();

                            copyPasteOptions.SetDuplicateTypeNamesHandler(new HideAndAcceptDuplicateTypeNamesHandler());
                            var copyIds = ElementTransformUtils.CopyElements(tInstance.Document,
                                new List<ElementId>() { tInstance.Symbol.Id },
                                createdRoof.Document,
                                Transform.Identity,
                                copyPasteOptions);

                            fs = CollectorUtils.GetElement(createdRoof.Document, copyIds.FirstOrDefault()) as FamilySymbol;
                        }

                        if (fs != null)
                        {
                            var fPlanars = FaceInfo.GetPlanarFacesInfo(createdRoof, LayerType.Top);
                            if (fPlanars.Count == 1 && !familyInstanceOpenigsForReinsert.IsNullOrEmptyIList())
                            {
                                // The target point is the original location projected onto the
                                // face. If the projection fails, the face's middle point is used
                                // instead.
                                XYZ pt = fPlanars[0].F.GetPointProjected(lp);
                                if (pt == null)
                                {
                                    pt = fPlanars[0].F.GetMiddlePointOfFace();
                                }

                                if (pt != null)
                                {
                                    var familyPlacementType = tInstance.Symbol.Family.FamilyPlacementType;

                                    if (familyPlacementType == FamilyPlacementType.WorkPlaneBased)
                                    {
                                        var r = fPlanars[0].R;
                                        if (r != null)
                                        {
                                            // Work-plane based families are placed on the face
                                            // reference with a zero direction vector.
                                            ni = CreateFamilyInstanceUtils.NewFamilyInstance(createdRoof.Document, r,
                                                  pt,
                                                  new XYZ(0, 0, 0), fs);
                                        }
                                    }
                                    else if (familyPlacementType == FamilyPlacementType.OneLevelBasedHosted)
                                    {
                                        ni = CreateFamilyInstanceUtils.NewFamilyInstance(createdRoof.Document, pt, fs,
                                            createdRoof, createdRoof.GetLevel(), tInstance.StructuralType);
                                    }

                                    // Regeneration makes the new instance's location and
                                    // orientation up to date before it is moved and rotated.
                                    createdRoof.Document.Regenerate();

                                    if (ni != null)
                                    {
                                        // The instance is shifted from the projected point back to
                                        // the original location whenever the two differ.
                                        if (pt.DistanceTo(lp) > 0)
                                        {
                                            ni.MoveElement(lp - pt, true);
                                        }

                                        CorrectRotation(fop, ni, lp, tInstance);
                                        // Instance parameters are copied last, after position and
                                        // rotation are final.
                                        ParameterUtilsAc.CopyAllInstanceParameters(fop.Opening, ni, true, true);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Autodesk.Revit.UI.TaskDialog.Show(Localization.GetString("messageError", "Error"), ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns the openings inside the profile plus those crossing it, with no UniqueId
        /// repeated. Inner openings come first. A null result from either analyzer is treated as
        /// empty.
        /// </summary>
        public static List<HostOpening> FindInnerAndIntersectingOpeningsForReinsert(ProfileByVectors pca, List<HostOpening> openings)
        {
            var innerOpenings = ProfileByVectorsAnalyzer.FindInnerOpenings(pca, openings) ?? new List<HostOpening>();
            var intersectingOpenings = ProfileByVectorsAnalyzer.FindIntersectingHostOpenings(pca, openings) ?? new List<HostOpening>();
            if (!intersectingOpenings.IsNullOrEmptyIList())
            {
                foreach (var o in intersectingOpenings)
                {
                    // An intersecting opening is added only if no inner opening has the same
                    // UniqueId, so an opening found by both searches appears once.
                    if (innerOpenings.All(x => x.Opening?.UniqueId != o.Opening.UniqueId))
                    {
                        innerOpenings.Add(o);
                    }
                }
            }
            return innerOpenings;
        }
    }
}
