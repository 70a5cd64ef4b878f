/*
 * Places detail family instances on the studs and plates of the current wall frame, once for each
 * additional settings tab, and returns the UniqueIds of what it created. The public Create runs
 * each tab config through the private overloads in turn. Each tab first collects and filters the
 * host members, then spaces the details along each member's largest face that faces the search
 * direction. The active config is held in the inherited _configuration field, which every lower
 * step reads, so the per-tab overload must set it before anything else runs.
 */
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CreateElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public class AdditionalDetailsCreator : AdditionalDetailsCreatorSimple
    {
        /// <summary>
        /// Gives access to the frame, its host wall and the current layer width, which every
        /// placement step needs.
        /// </summary>
        private readonly WallFramingManager _frameManager;

        /// <summary>
        /// The base class gets the host document and an initial config; the per-tab Create later
        /// swaps the config.
        /// </summary>
        public AdditionalDetailsCreator(WallFramingManager frameManager, DetailOnVerticalConfig configuration)
            : base(frameManager.FrameHost.Document, configuration)
        {
            _frameManager = frameManager;
        }
        public void Create(AdditionalDetailsManager additionalDetailsManager)
        {
            try
            {
                // The list is replaced on every call, so ids from an earlier run are dropped
                // rather than added to.
                additionalDetailsManager.AdditionalDetails = new List<string>();
                
                foreach (var additionalSettings in additionalDetailsManager.Settings.AdditionalTabs)
                {
                    // Ids from every tab go into one list in tab order; any exception is caught,
                    // so a failing run leaves the ids already added.
                    additionalDetailsManager.AdditionalDetails.AddRange(Create(additionalSettings));
                }
            }
            catch { }
        }

        private List<String> Create(DetailOnVerticalConfig config)
        {
            // Later steps read _configuration rather than config, so this assignment must come
            // first. The tab that ran last stays active afterwards.
            _configuration = config;

            List<string> result = new List<string>();
            try
            {
                // Studs are listed before plates, so the stud predicate below can tell them apart
                // inside the combined list.
                GetElementsToInsertTo(config, out List<FamilyInstance> studs, out List<FamilyInstance> plates);
                
                var elements = new List<FamilyInstance>();
                elements.AddRange(studs);
                elements.AddRange(plates);
                
                if (elements.Any())
                {
                    // The symbol depends on the current layer width, so one tab can resolve to
                    // different types on walls of different thickness.
                    FamilySymbol fs = config.GetSymbol(_frameManager.FrameHost.Document, _frameManager.CurrentLayerWidth);

                    // Compares by element Id against the stud list, so the nested face search can
                    // tell studs from other members.
                    Predicate<Element> isElementStud = (e) => { return studs.Any(el => { return el.Id == e.Id; }); };
                    // Only UniqueIds are kept; an empty element list or a caught failure returns
                    // an empty list.
                    result = Create(elements, fs, isElementStud).Select(x => x.UniqueId).ToList();
                }
            }
            catch { }

            return result;
        }

        private List<FamilyInstance> Create(List<FamilyInstance> studs, FamilySymbol fs, Predicate<Element> isElementStud)
        {
            List<FamilyInstance> familyInstances = new List<FamilyInstance>();

            try
            {
                // Returns nothing when there are no members or the config yields no symbol.
                if (studs != null && studs.Count>0 && fs!=null)
                {
                    var frame = _frameManager.Frame;
                    FramingHost frameHost = _frameManager.FrameHost;


                    foreach (FamilyInstance stud in studs)
                    {
                        List<FamilyInstance> detailsForElement = new List<FamilyInstance>();
                        // The plate flag picks the search direction, and the stud flag later
                        // controls spacing along the member.
                        bool isPlate = BeamAutoParameterFiller.IsPlate(stud);
                        bool isStud = BeamAutoParameterFiller.IsStud(stud);
                        var searchDirection = GetSearchDirection(stud, isPlate, frame.CommonWallFrameInfo.FrameV);
                        
                        try
                        {
                            var faces = GetBiggestFaceByDirectionIncludedNested(stud, searchDirection, isElementStud);

                            if (faces.Count > 0)
                            {
                                // Of all faces matching the search direction, the one with the
                                // largest area hosts the first detail.
                                var faceForInsert = faces.OrderBy(x => x.Face.Area).Last();

                                if (faceForInsert != null)
                                {
                                    try
                                    {
                                        frame.InitAdditionalManagerIfEmpty();
                                    }
                                    catch { }

                                    var originPointType = _configuration.DefaultOriginPointType;
                                    // For StartAndEndPoint, the first pass runs from the start
                                    // point; the end point gets its own pass below.
                                    if (originPointType == OriginPointType.StartAndEndPoint) originPointType = OriginPointType.StartPoint;
                                    var zeroPoint = GetInitialZeroPointAndPlacingVector(out XYZ placingVector, stud, null, originPointType);
                                    detailsForElement = Create(fs, zeroPoint, stud, isStud, faceForInsert, placingVector, faces, searchDirection);

                                    // The second pass reuses the same face set but starts from the
                                    // member's end, so details are placed from both ends.
                                    if(_configuration.DefaultOriginPointType == OriginPointType.StartAndEndPoint)
                                    {
                                        zeroPoint = GetInitialZeroPointAndPlacingVector(out placingVector, stud, null, OriginPointType.EndPoint);
                                        detailsForElement.AddRange(Create(fs, zeroPoint, stud, isStud, faceForInsert, placingVector, faces, searchDirection));
                                    }

                                    
                                }
                            }
                            
                            // Each detail cuts into the member it was placed on, even when the
                            // later marking step fails.
                            detailsForElement.ForEach(x => DetailsUpdaterBase.CutHole(_doc, stud, x));
                            
                            if (detailsForElement.Count > 0)
                            {
                                familyInstances.AddRange(detailsForElement);
                                try
                                {
                                    FrameMarker frameMarker = FrameMarker.GetFrameMarker(frame, frameHost);

                                    familyInstances.ForEach(x =>
                                    {
                                        frameMarker.SetFramingMark(x, StudType.DetailsOnVerticalFace);
                                    });
                                    detailsForElement.ForEach(x =>
                                    {
                                        // Copies the model-properties parameter group from the
                                        // host member onto each of its own details.
                                        ParameterCopier.CopyParametersFromConnectsToInsertedElement(GetDetailHost(x, stud), x, GroupTypeId.AdskModelProperties, true);
                                    });
                                }
                                catch{}
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }

            return familyInstances;
        }

        private List<FamilyInstance> Create(FamilySymbol fs, XYZ zeroPoint, FamilyInstance stud, bool isStud, FaceAndTransfom faceForInsert, XYZ placingVector, List<FaceAndTransfom> facesByFacing, XYZ searchDirection)
        {
            FramingHost frameHost= _frameManager.FrameHost;
            List<FamilyInstance> familyInstances = new List<FamilyInstance>();
            // The datum plane is taken from the unadjusted origin, before the three corrections
            // below move it.
            FrameDatumPlane frameDatumPlane = GetFrameDatumPlane(frameHost, zeroPoint);

            // The origin is corrected in order: a virtual intersection first, then a fit to the
            // chosen planar face and the member's location curve, then the configured start
            // offset.
            zeroPoint = RecalculateZeroPointFromVirtualIntersectionIfNeeded(zeroPoint, stud, out bool isIntersectionFound);
            zeroPoint = RecalculateZeroPoint(frameDatumPlane, zeroPoint, isStud, faceForInsert.Face as PlanarFace, stud.GetLocationCurveCurve(), placingVector);
            zeroPoint = frameDatumPlane.OffsetPointOnLayerSurface(zeroPoint, placingVector, _configuration.BottomStartOffset);
            
            XYZ zeroPointPlace = zeroPoint;
            // TotalAmount details are placed. For example, with BottomStartOffset 100 and
            // DistanceSpacing 300, the first detail sits at the origin moved 100 along
            // placingVector, and each next one a further 300 from the one before.
            for (int i = 0; i < _configuration.TotalAmount; i++)
            {
                 try
                 {
                    var currentFace = faceForInsert;
                    // Each position may move to another face of the set, picked from the current
                    // point and the search direction.
                    currentFace = GetMostDistantFaceToInsert(facesByFacing, zeroPointPlace, searchDirection, currentFace);
                        
                    // The point is mapped into the face's own coordinates with the inverse
                    // transform, projected there, and mapped back with T below.
                    XYZ projectPointOnFace = currentFace.Face.GetPointProjected(currentFace.T.Inverse.OfPoint(zeroPointPlace));
                    
                    if (projectPointOnFace != null)
                    {
                        Transform transform = currentFace.T;
                        XYZ point = transform.OfPoint(projectPointOnFace);
                        if (point != null)
                        {
                            XYZ value = XYZ.Zero;
                            // A zero reference direction is passed, so orientation comes from the
                            // face and the facing flip that follows.
                            FamilyInstance familyInstance = CreateFamilyInstanceUtils.NewFamilyInstance(_doc, currentFace.Face, point, value, fs);
                           if (familyInstance != null)
                            {
                                // Facing is turned toward the negated wall frame normal, so all
                                // details face the same side.
                                DetailsUpdaterBase.FlipFacingToDirection(familyInstance, frameHost.Fv.Normal.Negate());
                                familyInstances.Add(familyInstance);
                                 if (familyInstance.CanFlipWorkPlane && _configuration.FlipWorkPlane)
                                 {
                                     familyInstance.IsWorkPlaneFlipped = true;
                                 }
                                // Records the frame host's UniqueId on the detail, linking it to
                                // this wall.
                                StudInfo.PersistOn(familyInstance, frameHost.UniqueId, "");

                                if (!_configuration.RotateAngle.Is0Or360())
                                {
                                    // Regenerating first makes the location point reflect the
                                    // placement and flips just made before the rotation axis is
                                    // built.
                                    _doc.RegenerateDocument();
                                    // The axis runs through the detail's location point along the
                                    // face normal, so the rotation stays in the face plane.
                                    Line axis = familyInstance.GetLocationPointPoint().NewLineUnbound(currentFace.GetNormal());
                                    familyInstance.RotateElement(axis, _configuration.RotateAngle, true);
                                }
                            }
                        }
                    }
                 }
                 catch { }
                   
                // The position advances even when creating a detail failed, so the later details
                // keep their regular spacing.
                zeroPointPlace = frameDatumPlane.OffsetPointOnLayerSurface(zeroPointPlace, placingVector, _configuration.DistanceSpacing, isStud);
            }

            return familyInstances;
        }

        /// <summary>
        /// Returns the given host unchanged, and this host is the source for the parameter copy.
        /// </summary>
        public Element GetDetailHost(FamilyInstance detail, Element nonNestedHost)
        {
            return nonNestedHost;
        }

        private void GetElementsToInsertTo(DetailOnVerticalConfig config, out List<FamilyInstance> studs, out List<FamilyInstance> plates)
        {
            // Only the stud and plate types selected in the config are collected. Studs use the
            // additional-details beam options, while plates pass null options.
            studs = _frameManager.Frame.GetBeams(_frameManager.FrameHost.Document,
                config.StudTypes.SelectedStudTypes.Where(x => x.IsSelected).Select(x => x.Item).ToList(),
                FrameBeamsOptions.GetAdditionalDetailsStudOptions());
            
            plates = _frameManager.Frame.GetBeams(_frameManager.FrameHost.Document,
                config.PlateTypes.SelectedStudTypes.Where(x => x.IsSelected).Select(x => x.Item).ToList(), null);

            Filter(studs);
            Filter(plates);
        }

        private void Filter(List<FamilyInstance> elements)
        {
            elements?.RemoveAll((e) =>
            {
                // Drops members whose instance or type flag "Skip Additional Details" is true; a
                // null list is left as it is.
                return e.GetParameterValueAsBooleanNotNullableInstanceOrType("Skip Additional Details");
            });
        }
    }
}
