/*
 * Measures an assembly along its own transform axes and writes its depth, width, length, height,
 * volume and area as parameters on the assembly and on its frame hosts. Members are first filtered
 * by the caller's predicate, and then doors, gravity-point elements and the frame hosts themselves
 * are removed, so only the remaining geometry points set the extents. In floor/roof mode the
 * length and depth axes are swapped, and the area uses a different pair of dimensions. An area
 * calculator, if one is given, replaces the geometric area. The same values are then copied to the
 * frame hosts, which are found from the members, or else from the assembly as Frame, or else as
 * FramedPart.
 */
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.GravityPoint;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Area;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Services.Parameters
{
    public class AssemblyDimensionParametersCalculator
    {
        public void CalculateAssemblyDimensionParameters(AssemblyInstance assemblyInstance, IAssemblyAreaCalculator assemblyAreaCalculator, Predicate<Element> validToDimensionPredicate)
        {
            if (assemblyInstance != null)
            {
                List<Element> assemblyValidMembers = GetValidMembers(assemblyInstance, validToDimensionPredicate);
                List<Element> frameHosts = FrameAssemblyUtils.GetFrameHostFromMembers(assemblyValidMembers).Cast<Element>().ToList();

                assemblyValidMembers.RemoveAll(x => x.IsElementOfCategory(BuiltInCategory.OST_Doors));
                assemblyValidMembers.RemoveAll(GravityPointManager.IsElementPelreLiaGravityPoint);

                if (frameHosts.Any())
                {
                    // Hosts are matched by Id and removed so their own geometry does not count
                    // toward the assembly's extents.
                    assemblyValidMembers.RemoveAll(x=> frameHosts.Any(y=> y.Id == x.Id));
                }

                // dims
                List<XYZ> allPointsInAssembly = assemblyValidMembers.SelectMany(x => x.GetAllPointsInGeometry()).ToList();

                FrameVectorBase orientationVectors = FrameVectorBase.FromTransform(assemblyInstance.GetTransform(), false);
                double depth = allPointsInAssembly.GetDimensionInVector(orientationVectors.Normal);
                double height = allPointsInAssembly.GetDimensionInVector(orientationVectors.BottomToTop);
                double length = allPointsInAssembly.GetDimensionInVector(orientationVectors.LeftToRight);

                // Example: the extent along the normal is 0.5, bottom-to-top is 10 and
                // left-to-right is 20. For a wall this gives depth 0.5, height 10 and length 20.
                // In floor/roof mode it gives length 0.5, height 10 and depth 20.
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    length = allPointsInAssembly.GetDimensionInVector(orientationVectors.Normal);
                    height = allPointsInAssembly.GetDimensionInVector(orientationVectors.BottomToTop);
                    depth = allPointsInAssembly.GetDimensionInVector(orientationVectors.LeftToRight);
                }

                SetDimensions(assemblyInstance, depth, length, height);


                // area
                double area = length * height;
                // With the example above, a wall's area is 20 × 10 = 200. In floor/roof mode the
                // area is length × depth = 0.5 × 20 = 10.
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    area = length * depth;
                }

                // A supplied calculator replaces the geometric area completely; the dimensions
                // already written are not touched.
                if (assemblyAreaCalculator != null)
                {
                    area = assemblyAreaCalculator.Calculate(assemblyInstance);
                }

                // set area
                SetArea(assemblyInstance, area);


                // Fallback order for finding hosts: hosts among the members, then hosts found with
                // FrameAssemblyType.Frame, then with FramedPart. The first list that is not empty
                // is used.
                if (!frameHosts.Any())
                {
                    frameHosts = ExtractFrameRelatedDataFromElement.GetFrameHostFromAssemblie(assemblyInstance, FrameAssemblyType.Frame).Select(x => x.DirectFrameHost).ToList();
                    if (!frameHosts.Any())
                    {
                        frameHosts = ExtractFrameRelatedDataFromElement.GetFrameHostFromAssemblie(assemblyInstance, FrameAssemblyType.FramedPart).Select(x => x.DirectFrameHost).ToList();
                    }
                }

                if (frameHosts.Any())
                {
                    // Every host gets the same values as the assembly, not values measured from
                    // its own geometry.
                    frameHosts.ForEach(frameHost =>
                    {
                        SetDimensions(frameHost, depth, length, height);
                        SetArea(frameHost, area);
                    });
                }
            }
        }

        public static List<Element> GetValidMembers(AssemblyInstance assemblyInstance, Predicate<Element> validToDimensionPredicate)
        {
            // The predicate is called once for each element of the assembly; elements for which it
            // returns false are left out of all measurements.
            return assemblyInstance.GetAllAssemblyElements().Where(x => validToDimensionPredicate.Invoke(x)).ToList();
        }

        public static void SetDimensions(Element element, double depth, double length, double height)
        {
            // Width is given the same value as depth. With the wall example, volume = 20 × 10 ×
            // 0.5 = 100.
            element.SetParameterValue("Assembly Depth", depth);
            element.SetParameterValue("Assembly Width", depth);
            element.SetParameterValue("Assembly Length", length);
            element.SetParameterValue("Assembly Height", height);
            element.SetParameterValue("Assembly Volume", length *height*depth);
        }

        /// <summary>
        /// Adds up the computed host volume of each member whose core-layer materials include every
        /// core material of the assembly's main element. If the main element has no core layers,
        /// All is true for every member, so every member is counted. Any exception is swallowed,
        /// and the parameter is left as it was.
        /// </summary>
        public static void SetAssemblyMaterialVolume(AssemblyInstance assemblyInstance, List<Element> assemblyValidMembers)
        {
            try
            {
                List<Element> assemblyElements = new List<Element>();
                Element mainElementOfAssembly = assemblyInstance.GetMainElementOfAssembly(out assemblyElements);

                List<ElementId> materialIdsOfCoreLayer_AssemlyMainTypeElement = HostObjectProfileUtilities.GetAllLayersOfElement(mainElementOfAssembly).Where(x => x.IsInCoreBoundary).Select(x => x.Layer.MaterialId).ToList();
                double sum = 0;
                foreach (Element assembliValidMember in assemblyValidMembers)
                {
                    List<ElementId> materialIdsOfCoreLayer_assembliValidMember = HostObjectProfileUtilities.GetAllLayersOfElement(assembliValidMember).Where(x => x.IsInCoreBoundary).Select(x => x.Layer.MaterialId).ToList();
                    if (materialIdsOfCoreLayer_AssemlyMainTypeElement.All(materialIdsOfCoreLayer_assembliValidMember.Contains))
                    {
                        double wiidthOfAssembliValidMember = assembliValidMember.GetParameterValueAsDoubleNotNullable(BuiltInParameter.HOST_VOLUME_COMPUTED);
                        sum += wiidthOfAssembliValidMember;
                    }
                }

                assemblyInstance.SetParameterValue("Assembly Material Volume", sum);
            }
            catch {

            }
        }


        public static void SetArea(Element element, double area)
        {
            element.SetParameterValue("Assembly Area", area);
        }
    }
}
